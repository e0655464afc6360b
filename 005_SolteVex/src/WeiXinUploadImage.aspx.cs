/*
 * Admin page that takes one uploaded image and stores it as image material. On submit it checks,
 * in order, that a file was sent, that it is at most 128 KB, that it has an image extension and
 * that no file of that name exists yet. Only then does it save the file under the image material
 * folder of the application base directory and add a WXMaterial record for it. If the record
 * cannot be added, the saved file is removed again and the returned message is shown. On success
 * it writes a script that tells the parent dialog the upload completed.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;


using SolteVex.Site.Business;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business.WeiXin;

public class WeiXinUploadImage : AdminBasePage
{
    protected FileUpload fileUploadImage;
    protected Button submit;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void submit_Click(object sender, EventArgs e)
    {
        string info = string.Empty;

        if (!fileUploadImage.HasFile)
        {
            SitePublicFunction.Alert(this.Page, "无效的链接！");
            return;
        }
        int length = fileUploadImage.PostedFile.ContentLength;

        // 1024 << 7 is 131072 bytes (128 KB), so a file of exactly that size is still accepted.
        if (length > (1024 << 7))
        {
            SitePublicFunction.Alert(this.Page, "上传的图片大小不能超过128K！");
            return;
        }

        WXMaterialCollection materialCollection = WXMaterialCollection.Create();

        string savetodayName = SitePublicFunction.FormatDateTimeToString(DateTime.Now);

        string relativePath = materialCollection.GetWXMaterialSavePath(SitePublicEnum.WXMessageType.image);

        string fileName = Path.GetFileName(fileUploadImage.FileName);

        if (!IsImageExtension(Path.GetExtension(fileName)))
        {
            SitePublicFunction.Alert(this.Page, "只能上传图片文件！");
            return;
        }

        FileInfo fileInfo = new FileInfo(fileName);
        // The title is the file name with its last four characters removed, so "photo.png" gives
        // "photo".
        string name = fileName.Substring(0, fileName.Length - 4);

        string savePath = AppDomain.CurrentDomain.BaseDirectory + relativePath + fileName;

        // A name that is already on disk is refused, so an existing file is never overwritten.
        if (File.Exists(savePath))
        {
            SitePublicFunction.Alert(this.Page, "此文件已存在！");
            return;
        }

        fileUploadImage.SaveAs(savePath);

        WXMaterial wxMaterial = WXMaterial.Create();

        wxMaterial.Type = SitePublicEnum.WXMessageType.image;
        wxMaterial.FileName = fileName;
        wxMaterial.Title = name;

        wxMaterial = WXMaterialCollection.Create().Add(wxMaterial, out info);

        // A null result or an ID below 1 means the record was not stored. The file saved above is
        // deleted so that no file is left without a record, and any error from the delete is
        // ignored so the alert still appears.
        if (wxMaterial == null || wxMaterial.ID < 1)
        {
            try
            {
                File.Delete(savePath);
            }
            catch { }
            SitePublicFunction.Alert(this.Page, info);

            return;
        }

        Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('上传成功', 'true', 'true');</script>");
    }

    private static bool IsImageExtension(string extension)
    {
        // A null extension becomes empty and is rejected, and the lower-casing means ".JPG" is
        // accepted as well.
        switch ((extension ?? string.Empty).ToLowerInvariant())
        {
            case ".jpg":
            case ".jpeg":
            case ".png":
            case ".gif":
            case ".bmp":
                return true;
            default:
                return false;
        }
    }
}
