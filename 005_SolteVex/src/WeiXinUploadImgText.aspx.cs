/*
 * Edits or creates a multi-article WeChat image-text message. All rows travel between server and
 * browser as one string in the media_content hidden field. Rows are joined by ### and fields by
 * ***, each row being index***title***file name***description. On first load with op=edit,
 * BindData encodes the stored parent and its children into that string and binds the children to
 * the repeater. On confirm, the string is parsed and the old message removed; row 0 is saved as
 * the new parent, the rest as its children, and the result is uploaded to WeChat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using Shove;
using Shove._Web;
using LitJson;

public partial class WeiXinUploadImgText : AdminBasePage
{
    //====================重写基类函数====================
    #region

    /// ***********************************************************************************
    /// 名    称：Page_Load
    /// 功    能：
    /// 入口参数：sender：对象
    ///           e：事件变量
    /// 出口参数：无
    /// 创建日期：2012/2/17
    /// 调用提示：
    /// ***********************************************************************************
    protected void Page_Load (object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }

   

    #endregion

    //===================== ====================

    #region
    /// ***********************************************************************************
    /// 名    称：BindData
    /// 功    能：绑定
    /// 入口参数：
    /// 出口参数：无
    /// 创建日期：2012/2/18
    /// 调用提示：
    /// ***********************************************************************************
    private void BindData ()
    {
        // Any op other than "edit" leaves the form empty for a new message.
        string op = Page.Request["op"] == null ? string.Empty : Page.Request["op"].ToString();
        if (op == "edit")
        {
            long id = _Convert.StrToLong(Page.Request["Id"], -1);
            WXMaterial dmp = WXMaterial.Create(id);

            // The parent's cover image is shown from the shared WeChat image folder by its stored
            // file name.
            this.media_top_img.InnerHtml = "<img src='/Private/WeiXin/Image/" + dmp.FileName + "' />";
            this.media_title.InnerHtml = dmp.Title;

            List<WXMaterial> lstrows = dmp.Childrens;

            // The parent is always row 0, e.g. a parent with two children encodes as
            // "0***T***a.jpg***D###1***...###2***...".
            string strcontent = "0***" + dmp.Title + "***" + dmp.FileName + "***" + dmp.Description;

            int index = 1;

            foreach (WXMaterial dr in lstrows)
            {
                strcontent = strcontent + "###" + index + "***" + dr.Title + "***" + dr.FileName + "***" + dr.Description;
                // Each child stores the same row number the string uses, so repeater rows line up
                // with the encoded rows.
                dr.SetProperty("__Index", index);
                index++;
            }

            this.media_content.Value = strcontent;

            media_repeaterow.DataSource = lstrows;
            media_repeaterow.DataBind();
        }

    }

    /// ***********************************************************************************
    /// 名    称：showError
    /// 功    能：提示错误信息
    /// 入口参数：message 提示信息
    /// 出口参数：无
    /// 创建日期：2012/2/17
    /// 调用提示：
    /// ***********************************************************************************
    private void showError(string message)
    {
        // Writes {"error":1,"message":...} as the whole response as JSON, then ends the response
        // so nothing after the call runs.
        Hashtable hash = new Hashtable();

        hash["error"] = 1;
        hash["message"] = message;

        this.Page.Response.AddHeader("Content-Type", "text/html; charset=UTF-8");
        this.Page.Response.Write(JsonMapper.ToJson(hash) );
        this.Page.Response.End();
    }
    #endregion

    protected void confirm_Click(object sender,EventArgs e)
    {
        string imgsandtext = media_content.Value;

        SitePublicFunction.FormatDateTimeToString(DateTime.Now);

        // Empty rows are dropped, so doubled or trailing ### separators add no rows, and an empty
        // string gives no rows at all.
        string[] arrContent = imgsandtext.Split(new string[] { "###" },StringSplitOptions.RemoveEmptyEntries);

        long parentid = -1;

        // A positive Id means an existing message is being replaced; any other value means a new
        // one is created.
        long id = _Convert.StrToInt(Page.Request["Id"],-1);

        WXMaterial parentmaterial = WXMaterial.Create(id);

        string strerr = string.Empty;

        // Each row gets its own copy of the picture it names: the removal below, as a 图文's delete,
        // deletes its items' files, which a picture material or another 图文 may still use.
        string imagePath = AppDomain.CurrentDomain.BaseDirectory + "Private/WeiXin/Image/";
        string[] fileNames = new string[arrContent.Length];
        for (int i = 0; i < arrContent.Length; i++)
        {
            // Field 2 of each row is the file name; fields 1 and 3, the title and description, are
            // read in the save loop below.
            string fileName = arrContent[i].Split(new string[] { "***" }, StringSplitOptions.None)[2];
            fileNames[i] = fileName;
            if (System.IO.File.Exists(imagePath + fileName))
            {
                // The copy is named with the current time to the millisecond, then the row index,
                // then the original extension. For example, row 1 of a.jpg becomes the 17-digit
                // timestamp followed by 1.jpg. The index suffix keeps names apart when rows are
                // copied within the same millisecond. A file that does not exist keeps its
                // original name.
                fileNames[i] = DateTime.Now.ToString("yyyyMMddHHmmssfff") + i + System.IO.Path.GetExtension(fileName);
                System.IO.File.Copy(imagePath + fileName, imagePath + fileNames[i]);
            }
        }

        // This is opened with true before any database work. Every failure path below closes it
        // with true, and only a complete save closes it with false.
        SolteVex.Site.Service.Base.DBFactory factory = SolteVex.Site.Service.Base.DBFactory.Create(true);

        if (id > 0)
        {
            try
            {
                // This runs only when replacing an existing message. Its rows were already given
                // copied files above, so the delete cannot take pictures the new rows use.
                WXMaterialCollection.Create().Remove(parentmaterial, out strerr);
            }
            catch(Exception ex)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.Alert(this.Page, "保存失败");
                return;
            }
        }

        for (int i = 0; i < arrContent.Length; i++)
        {
            string[] arrvalues = arrContent[i].Split(new string[] { "***" }, StringSplitOptions.None);
            try
            {
                // Each row gets its own thumbnail record, added with type 2 on that row's file,
                // and the material stores that thumbnail's ID.
                WXThumbnail thumbnail = WXThumbnail.Create();
                thumbnail.FileName = fileNames[i];
                if (!thumbnail.Add(2, out strerr))
                {
                    factory.CloseFactory(true);
                    SitePublicFunction.Alert(Page, strerr);
                    return;
                }

                WXMaterial child = WXMaterial.Create();
                child.DateTime = DateTime.Now;
                child.Title = arrvalues[1];
                child.Type = SitePublicEnum.WXMessageType.Material;
                child.ThumbnailId = thumbnail.ID;
                child.FileName = fileNames[i];
                child.Description = arrvalues[3];
                child.DetailUrl = string.Empty;
                // Row 0 must be saved first, because its new ID becomes the ParentId of every
                // later row.
                if (i == 0)
                {
                    child = WXMaterialCollection.Create().Add(child, out strerr);
                    // A null result or an ID below 1 means the add failed, with the reason in
                    // strerr.
                    if (child == null || child.ID < 1)
                    {
                        factory.CloseFactory(true);
                        SitePublicFunction.Alert(this.Page, strerr);
                        return;
                    }
                    parentid = child.ID;
                }
                else
                {
                    child.ParentId = parentid;
                    child = WXMaterialCollection.Create().Add(child, out strerr);
                    if (child == null || child.ID < 1)
                    {
                        factory.CloseFactory(true);
                        SitePublicFunction.Alert(this.Page, strerr);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and ends the save with a generic failure message. This
                // includes a row with fewer than four fields, which fails on index 1 or 3.
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                SitePublicFunction.Alert(this.Page, "保存失败");
                return;
            }


        }

        // This line is reached only when every row was saved.
        factory.CloseFactory(false);

        // The whole message is uploaded by its parent ID, which stays -1 when there were no rows.
        // On success the alert sends the user to the image-text manager page.
        if (WeiXinFactory.Create().UploaMassImageTextMessage(parentid, out strerr))
        {
            SitePublicFunction.Alert(this.Page, "保存成功", "/Admin/Weixin/WeiXinManagerImgText.aspx?option=weixin&nId=-12&dataType=3");
            return;
        }
        else
        {
            SitePublicFunction.Alert(this.Page, "保存失败");
        }
    }
}
