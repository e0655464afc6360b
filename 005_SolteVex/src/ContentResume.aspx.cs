/*
 * Shows one resume read-only and lets the admin download the file attached to it. On the first
 * load, Page_Load needs a positive nId, which it keeps in hfNId, and accepts an optional positive
 * id, which it keeps in hfId. A missing or invalid value is reported through SysError and stops
 * the load. BindData reads the resume named by hfId and fills the labels. btnDownFile_Click loads
 * the resume again from the request and streams its file from ~/Private/Files.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

public partial class ContentResume : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request["nId"] != null)
            {
                // A missing or non-numeric value becomes -1, so it fails the check below in the
                // same way as 0 or a negative number.
                int nId = Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
                if (nId < 1)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("参数错误！"));
                    return;
                }
                this.hfNId.Value = nId.ToString();
            }
            else
            {
                SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("参数错误！"));
                return;
            }

            // id is optional: without it hfId stays empty and BindData returns before touching any
            // label.
            if (Request["id"] != null)
            {
                int id = Shove._Convert.StrToInt(Request["id"].ToString(), -1);
                if (id < 1)
                {
                    SolteVex.Site.Business.SitePublicFunction.SysError(new Exception("参数错误！"));
                    return;
                }
                this.hfId.Value = id.ToString();
            }
            this.BindData();
        }
    }

    private void BindData()
    {
        if (string.IsNullOrEmpty(this.hfId.Value)) { return; }
        string pictureUrl = "";
        SolteVex.Site.Business.Navigate.Public.Resume r = SolteVex.Site.Business.Navigate.Public.Resume.Create(Shove._Convert.StrToLong(this.hfId.Value, -1));
        this.lbName.Text = HttpUtility.HtmlEncode(r.Name);
        // Sex is stored as text. "1" or "true" in any case shows 男, "0" or "false" shows 女, and
        // any other value is shown unchanged; for example "True" lowercases to "true" and gives 男.
        this.lbSex.Text = (r.Sex == "1" || r.Sex.ToLower() == "true" ? "男" : (r.Sex == "0" || r.Sex.ToLower() == "false" ? "女" : r.Sex));
        this.lbAge.Text = r.Age.ToString();
        this.lbHeight.Text = r.Height.ToString();
        if (r.IsMarry)
        {
            this.lbIsMarry.Text = "已婚";
        }
        else
        {
            this.lbIsMarry.Text = "未婚";
        }
        this.lbTelephone.Text = HttpUtility.HtmlEncode(r.Telephone);
        this.lbMobile.Text = HttpUtility.HtmlEncode(r.Mobile);
        this.lbEmail.Text = HttpUtility.HtmlEncode(r.Email);
        this.lbAddress.Text = HttpUtility.HtmlEncode(r.Address);
        this.lbPostCode.Text = HttpUtility.HtmlEncode(r.PostCode);
        this.lbSchool.Text = HttpUtility.HtmlEncode(r.School);
        this.lbNativePlace.Text = HttpUtility.HtmlEncode(r.NativePlace);
        this.lbArea.Text = HttpUtility.HtmlEncode(r.Area);
        this.lbEducation.Text = HttpUtility.HtmlEncode(r.Education);
        this.lbProfessional.Text = HttpUtility.HtmlEncode(r.Professional);
        this.lbGradution.Text = HttpUtility.HtmlEncode(r.Gradution);
        // These extended properties are HTML-encoded before being written to InnerHtml, so any
        // markup they contain is displayed as literal text.
        this.lbEduEx.InnerHtml = HttpUtility.HtmlEncode(r.GetPropertyToString("EduEx"));
        this.lbWorkEx.InnerHtml = HttpUtility.HtmlEncode(r.GetPropertyToString("WorkEx"));
        this.lbSelfEvaluation.InnerHtml = HttpUtility.HtmlEncode(r.GetPropertyToString("SelfEvaluation"));
        this.lbWorkIntention.InnerHtml = HttpUtility.HtmlEncode(r.GetPropertyToString("WorkIntention"));
        pictureUrl = r.PictureUrl;
        this.lbPresentSalary.Text = HttpUtility.HtmlEncode(r.PresentSalary);
        this.lbExpectedSalary.Text = HttpUtility.HtmlEncode(r.ExpectedSalary);
        // The photo is shown only when a picture name exists: its display style is replaced with
        // inline and its source points into ~/Private/ResumesImgs/.
        if (pictureUrl != "")
        {
            this.photo.Style.Remove("display");
            this.photo.Style.Add("display", "inline");
            this.photo.Src = "~/Private/ResumesImgs/" + pictureUrl;
        }
        // The label shows the numeric JobId as it is stored.
        this.lbNavigateName.Text = r.JobId.ToString();
        // Without an attached file the download button is hidden, so the click handler below runs
        // only for resumes that have one.
        if (string.IsNullOrEmpty(r.FileUrl))
        {
            this.btnDownFile.Visible = false;
        }
    }
    protected void btnDownFile_Click(object sender, EventArgs e)
    {
        // The id is read again from the request, because the resume object from BindData is not
        // kept between postbacks; request keys are matched case-insensitively, so "Id" finds the
        // same value as "id".
        long id = Shove._Convert.StrToLong(Request["Id"], -1);
        SolteVex.Site.Business.Navigate.Public.Resume r = SolteVex.Site.Business.Navigate.Public.Resume.Create(id);

        FileInfo fileInfo = new FileInfo(Path.Combine(Server.MapPath("~/Private/Files/"), r.FileUrl));
        // If the file is gone from disk, the postback ends quietly with the page unchanged.
        if (!fileInfo.Exists) { return; }

        Response.Clear();
        Response.ClearHeaders();
        // With buffering off, the file is streamed; the name is URL-encoded so that non-ASCII
        // names survive the header, and Response.End stops the page before it renders any markup.
        Response.Buffer = false;
        Response.ContentType = "application/octet-stream";
        Response.AppendHeader("Content-Disposition", "attachment;filename=" + System.Web.HttpUtility.UrlEncode(fileInfo.Name));
        Response.AppendHeader("Content-Length", fileInfo.Length.ToString());
        Response.WriteFile(fileInfo.FullName);
        Response.Flush();
        Response.End();
    }
}
