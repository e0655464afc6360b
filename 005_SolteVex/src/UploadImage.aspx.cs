/*
 * Replaces a site image with an uploaded file and then copies the new bytes over every other image
 * that has the same file name and the same dimensions. On the first load, Page_Load reads virPath
 * and dataType and reports a missing parameter or a missing file to the parent dialog's
 * SubmitCompleted. On upload, btUpLoad_Click checks the file, records the old image's size,
 * overwrites it, and scans /Images or /m/Images for copies to rewrite. It finishes by registering
 * a call to RefreshImage on the client. The fields are set only on the first load, so the click
 * handler reads the request again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using Shove;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using _Web = Shove._Web;

/// <summary>
/// 替换多个地方的文件
/// </summary>
public partial class Admin_Edit_UploadImage : AdminBasePage
{
    /// <summary>
    /// 要替换的图片url路径
    /// </summary>
    private string virPath = "";
    /// <summary>
    /// The click handler does not use this field; it reads Request["DataType"] on its own.
    /// </summary>
    private int dataType = 1;

    protected void Page_Load(object sender, EventArgs e)
    {


        if (!IsPostBack)
        {
            if (Request["virPath"] != null && Request["virPath"] != "")
            {

                this.dataType = string.IsNullOrEmpty(Request["dataType"]) ? 1 : _Convert.StrToInt(Request["dataType"], 1);
                this.virPath = Request["virPath"];

            }
            else
            {
                Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('参数错误！', 'true', 'false');</script>");

            }
            // checkFile runs even after the missing-parameter message, so both messages can be
            // written.
            checkFile(this.virPath);
        }
    }

    /// <summary>
    /// 替换文件之前判断是否符合替换的规则
    /// </summary>
    /// <param name="virPath">文件url路径</param>
    /// <returns></returns>
    public bool checkFile(string virPath)
    {
        virPath = Server.MapPath(virPath);
        if (!System.IO.File.Exists(virPath))
        {
            Response.Write("<script type='text/javascript'>window.parent.JqueryDialog.SubmitCompleted ('要替换的文件不存在！', 'true', 'false');</script>");

        }
        // The return value is always false; only the message written when the file is missing has
        // an effect.
        return false;
    }

    /// <summary>
    /// 对批量上传断进行处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btUpLoad_Click(object sender, EventArgs e)
    {

        if (string.IsNullOrEmpty(fUpload.FileName))
        {
            _Web.JavaScript.Alert(this.Page, "请选择文件！");
            return;
        }
        int iWatermark = _Convert.StrToInt(this.Page.Request["index"], -1);

        string fExt = System.IO.Path.GetExtension(fUpload.FileName).ToLower();

        if (!SitePublicFunction.LegalUploadFile(
            fUpload.FileName, ""))
        {
            _Web.JavaScript.Alert(this.Page, "文件格式不正确");
            return;
        }
        string fileExt = System.IO.Path.GetExtension(fUpload.FileName).ToLower();
        // The size limit depends on the file extension and is looked up through DataListFunction.
        long fMaxFileSize = DataListFunction.GetUploadFileSize(fileExt);
        if (fUpload.PostedFile.ContentLength > fMaxFileSize)
        {
            _Web.JavaScript.Alert(this.Page, "上传的图片超过了512KB");
            return;
        }
        string fileName = Server.MapPath(Request["virPath"]);
        string bkfileName = fileName + "_tempBackFile";

        string virPathSize = string.Empty;
        string currentSize = string.Empty;
        #region // 文件保护
        try
        {
            // The old image's size is recorded as "width*height", for example "120*80". The image
            // is disposed before SaveAs, because Image.FromFile keeps the file locked until then
            // and the save would fail.
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(fileName))
            {
                virPathSize = string.Format("{0}*{1}", img.Width, img.Height);
                try
                {
                    img.Dispose();

                }
                catch { }
            }

            fUpload.SaveAs(fileName);
            fUpload.PostedFile.InputStream.Flush();
            fUpload.PostedFile.InputStream.Close();
            fUpload.PostedFile.InputStream.Dispose();
            try
            {
                fUpload.Dispose();
            }
            catch { }
            GC.Collect();

        }
        catch (Exception ex)
        {
            fUpload.PostedFile.InputStream.Flush();
            fUpload.PostedFile.InputStream.Close();
            fUpload.PostedFile.InputStream.Dispose();
            fUpload.Dispose();
            GC.Collect();

            SitePublicFunction.Alert(this.Page, "保存文件失败，可能原因：权限不足！ 错误描述：" + ex.Message);
            return;
        }
        #endregion
        int type = _Convert.StrToInt(Request["DataType"], 1);
        List<FileInfo> images = new List<FileInfo>();
        string PictureUrl = string.Empty;
        // DataType 1 scans the desktop /Images folder, and any other value scans /m/Images.
        if (type == 1)
        {
            PictureUrl = HttpContext.Current.Server.MapPath("/Images");
        }
        else
        {
            PictureUrl = HttpContext.Current.Server.MapPath("/m/Images");
        }
        EIMS3_BPublicFunction.GetFolderImg(ref images, PictureUrl, type, 2);



        // The target's bare file name is the last segment of its physical path and is used to find
        // same-named copies.
        string[] arr = fileName.Split('\\');
        string fileN = arr[arr.Length - 1];
        //替换相同的文件
        foreach (FileInfo f in images)
        {

            try
            {
                using (System.Drawing.Image img2 = System.Drawing.Image.FromFile(f.FullName))
                {
                    currentSize = string.Format("{0}*{1}", img2.Width, img2.Height);
                    img2.Dispose();
                }
            }
            catch (Exception ex)
            {
                // An unreadable candidate is logged and the loop goes on.
                SitePublicFunction.RecordError(ex);
            }
          
           
            // Only other files with the same name are candidates; the target itself was already
            // overwritten.
            if (f.Name != fileN||f.FullName == fileName)
            {
                continue;
            }
            // A copy is replaced only if its size matches the old image: with an old size of
            // 120*80, a 120*80 copy is rewritten and a 240*160 copy is kept.
            if (virPathSize != currentSize)
            {
               
                continue;//是否等专区设置的尺寸
            }
            try
            {
                // The newly saved target is read back and written over the copy, with a 50 ms
                // pause after each copy. The first failure alerts and stops, leaving copies
                // already replaced as they are.
                byte[] data = File.ReadAllBytes(fileName);
                System.IO.File.WriteAllBytes(f.FullName, data);
                System.Threading.Thread.Sleep(50);

            }
            catch (Exception ex)
            {
                GC.Collect();
                SitePublicFunction.Alert(this.Page, "替换文件失败，可能原因：权限不足！ 错误描述：" + ex.Message);
                return;
            }

        }
        GC.Collect();
        // The RefreshImage call is registered only after every match has been processed without
        // error.
        Page.ClientScript.RegisterStartupScript(GetType(), "key",
        "<script type='text/javascript' defer='defer'>RefreshImage();</script>");
    }

}
