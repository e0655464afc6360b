/*
 * Uploads a video and its thumbnail as a new WeChat video material. Both files are required; the
 * video may be at most 1048576 bytes and the thumbnail at most 65536 bytes. Files are saved under
 * their client names and rejected if either name already exists. A group thumbnail record is then
 * added, followed by a video material that points to it and is titled from the file name. Success
 * notifies the parent dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.WeiXin;
using System.IO;
using SolteVex.Site.Business;

public partial class WeiXinUploadVideo : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void submit_Click(object sender, EventArgs e)
    {
        string strInfo = string.Empty;
        if (!this.fileUploadVideo.HasFile || !this.fileUploadThumb.HasFile)
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "无效的文件！");
            return;
        }
        if (fileUploadVideo.PostedFile.ContentLength > (1048576))
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "上传的视频大小不能超过1M！");
            return;
        }
        if (fileUploadThumb.PostedFile.ContentLength > (65536))
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "上传的缩略图大小不能超过64K！");
            return;
        }

        WXMaterialCollection wxmc = WXMaterialCollection.Create();

        string videoPath = wxmc.GetWXMaterialSavePath(SitePublicEnum.WXMessageType.Video);
        // The video folder comes from GetWXMaterialSavePath while the thumbnail folder is fixed;
        // both sit under the application root.
        string thumbPath = "Private/WeiXin/Thumb/";
        string fvname = this.fileUploadVideo.FileName;
        string ftname = this.fileUploadThumb.FileName;
        string videoUploadPath = AppDomain.CurrentDomain.BaseDirectory + videoPath + fvname;
        string thumbUploadPath = AppDomain.CurrentDomain.BaseDirectory + thumbPath + ftname;
        //重复不允许
        if (File.Exists(videoUploadPath) || File.Exists(thumbUploadPath))
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "此文件已存在！");
            return;
        }
        // Both files are written only after every size and name check has passed.
        this.fileUploadVideo.SaveAs(videoUploadPath);
        this.fileUploadThumb.SaveAs(thumbUploadPath);

        WXThumbnail wxTB = WXThumbnail.Create();
        wxTB.FileName = ftname;
        if (!wxTB.Add(SitePublicEnum.WXThumbnailType.Group, out strInfo))
        {
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, strInfo);
            return;
        }
        // The title drops the last four characters, e.g. "clip.mp4" gives "clip"; a name shorter
        // than four characters makes Substring throw.
        string vTitle = fvname.Substring(0, fvname.Length - 4);
        WXMaterial wxm = WXMaterial.Create();
        wxm.Type = SitePublicEnum.WXMessageType.Video;
        wxm.FileName = fvname;
        wxm.ThumbnailId = wxTB.ID;
        wxm.Title = vTitle;

        wxm = wxmc.Add(wxm, out strInfo);
        if ((wxm == null) || (wxm.ID < 1))
        {
            try
            {
                // Only the video file is removed when the material cannot be added. A failure to
                // delete it is ignored so the error message still shows.
                File.Delete(videoUploadPath);
            }
            catch
            { }
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, strInfo);
            return;
        }
        Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('上传成功', 'true', 'true');</script>");
    }
}
