/*
 * Handles an admin upload of one voice file. It checks that a file was posted, that it is at most
 * 262144 bytes, and that its name is not already in the voice save folder. It then saves the file
 * and adds a Voice-type WXMaterial. If the record cannot be added, the saved file is deleted and
 * the error is shown; on success a script tells the parent dialog the upload completed.
 */
using System;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using System.IO;
using SolteVex.Site.Service;


public partial class WeiXinUploadVoice : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// 提交点击
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void submit_Click(object sender, EventArgs e)
    {
        string err = string.Empty;
        long ContentLengthMax = 262144;
        if (!fileUploadVoice.HasFile)
        {
            SitePublicFunction.Alert(Page, "无效的链接！");
            return;
        }
        if (fileUploadVoice.PostedFile.ContentLength > ContentLengthMax)
        {
            SitePublicFunction.Alert(Page, "上传的语音大小不能超过256K！");
            return;
        }
        WXMaterialCollection wxMaterials = WXMaterialCollection.Create();
        SitePublicFunction.FormatDateTimeToString(DateTime.Now);
        string filePath = wxMaterials.GetWXMaterialSavePath(SitePublicEnum.WXMessageType.Voice);
        string fileName = fileUploadVoice.FileName;
        FileInfo fi = new FileInfo(fileName);
        // The path joins the application base directory, the voice folder from
        // GetWXMaterialSavePath and the client's file name, so a second upload with the same name
        // is refused below.
        string absoluteFilePath = AppDomain.CurrentDomain.BaseDirectory + filePath + fileName;

        // 文件存在
        if (File.Exists(absoluteFilePath))
        {
            SitePublicFunction.Alert(Page, "此语音已存在！");
            return;
        }

        fileUploadVoice.SaveAs(absoluteFilePath);
        // Dropping the last four characters removes a three-letter extension and its dot, for
        // example hello.mp3 becomes hello.
        string title = fileName.Substring(0, fileName.Length - 4);
        WXMaterial wx = WXMaterial.Create();
        wx.Type = SitePublicEnum.WXMessageType.Voice;
        wx.FileName = fileName;    //媒体文件名
        wx.Title = title;                     //标题
        wx = WXMaterialCollection.Create().Add(wx, out err);   
        if (wx == null || wx.ID < 1)
        {
            try
            {
                // Any error from the delete is ignored so that the add error still reaches the
                // user.
                File.Delete(absoluteFilePath);  //保存失败删掉上传文件
            }
            catch
            { }
            SitePublicFunction.Alert(Page, err);
            return;
        }
        Response.Write("<script type=\"text/javascript\" language=\"javascript\">window.parent.JqueryDialog.SubmitCompleted ('上传成功', 'true', 'true');</script>");
    }
}
