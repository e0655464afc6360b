/*
 * Receives uploaded images and writes them to disk in one of three modes chosen by action.
 * saveName is SES-decrypted with the public key and becomes the target file name, or its base in
 * modes 0 and 1. Modes 0 and 1 write under Private/Files in the site root. Mode 2 writes to a
 * directory given by an encrypted uploadPath under SiteRoot, keeps a one-time .bak of the first
 * upload, and copies every upload to the edited-file backup root. Replies are numeric codes: 1
 * success, -1 undecryptable name, -2 missing parameter, -3 save failure, -4 no files, -9
 * disallowed extension.
 */
using SolteVex.Site.Business;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// 上传文件
/// </summary>
public class UploadFile : System.Web.UI.Page
{
    /// <summary>
    /// 页面缓存
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)Context.Profile); }
    }
    /// <summary>
    /// 页面状态
    /// </summary>
    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        string saveName = Request["saveName"];              // 保存名称
        string action = Request["action"];                  // 动作编号  0 用于客户端压缩图片上传(本地合成路径),1 用于j-query上传不压缩（本地合成路径），2 用于flash上传图片到服务器（服务器合成路径）

        string username = "";

        // 1：参数验证
        if (string.IsNullOrEmpty(saveName))
        {
            Response.Write("-2");
            return;
        }

        if (string.IsNullOrEmpty(action))
        {
            Response.Write("-2");
            return;
        }

        // 2：解密账户
        try
        {
            // A name that cannot be decrypted is reported as -1 before any file work.
            username = Shove._Security.Encrypt.DecryptSES(saveName, SitePublicFunction.PublicKey, "gb2312");
        }
        catch
        {
            Response.Write("-1");
            return;
        }

        // 3；逻辑处理
        string savePath = HttpContext.Current.Server.MapPath("/") + "/Private/Files/";                 // 必须使用站点根目录绝对路径

        // 客户端压缩
        if (action == "0")
        {
            // Mode 0 takes the whole request body as the image and always names it username.jpg.
            // FileMode.Create replaces any earlier file of that name.
            System.IO.Stream s = Request.InputStream;
            byte[] bytes = new byte[s.Length];
            s.Read(bytes, 0, bytes.Length);

            System.IO.FileStream fs = new System.IO.FileStream(savePath + username + ".jpg", System.IO.FileMode.Create, System.IO.FileAccess.Write);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
            Response.Write("1");
            return;
        }
        // 非压缩    
        if (action == "1")
        {
            System.Web.HttpFileCollection files = Request.Files;
            if (files.Count == 0)
            {
                Response.Write("-4");               // 没有要上传的文件
                return;
            }
            // Only the first non-empty posted file is handled, and the method returns after it. If
            // every posted file is empty, no code is written.
            for (int i = 0; i < files.Count; i++)
            {
                System.Web.HttpPostedFile postedFile = files[i];
                if (files[i] != null && postedFile.ContentLength > 0)
                {
                    // 上传文件格式判断
                    if (!IsImageFileName(postedFile.FileName))
                    {
                        Response.Write("-9");
                        return;
                    }

                    // 上传文件
                    try
                    {
                        // The saved name keeps the client file's extension from its last dot. For
                        // example, user7 with photo.PNG becomes user7.PNG.
                        postedFile.SaveAs(savePath + username + postedFile.FileName.Substring(postedFile.FileName.LastIndexOf(".")));
                        Response.Write("1");
                    }
                    catch
                    {
                        Response.Write("-3");           // 上传文件出错
                    }
                    return;
                }
            }
        }

        //flash上传图片到服务器
        if (action == "2")
        {
            //获取要上传到的目录
            if (Request["uploadPath"] != null)
            {
                // UrlDecode turns '+' into spaces, so spaces are turned back into '+' before the
                // value is decrypted.
                savePath = HttpUtility.UrlDecode(Request["uploadPath"].ToString());

                savePath = savePath.Replace(" ", "+");
            }

            // 参数验证
            if (string.IsNullOrEmpty(action))
            {
                SitePublicFunction.RecordMsg("Flash上传图片日志参数错误返回！ -2");
                Response.Write("-2");
                Response.End();
                return;
            }

            if (string.IsNullOrEmpty(savePath))
            {
                SitePublicFunction.RecordMsg("Flash上传图片日志参数错误返回。 -2");
                Response.Write("-2");
                return;
            }
            //对文件路径解密
            savePath = Shove._Security.Encrypt.DecryptSES(savePath, SitePublicFunction.m_Key, "gb2312");
            //去除前缀"/"
            savePath = savePath.StartsWith("/") ? savePath.TrimStart('/') : savePath;
            //备份路径
            string backupPath = System.IO.Path.Combine(SiteConfig.SiteEditedFileBackUpRoot(), savePath + username);
            //获取私有路由
            savePath = System.IO.Path.Combine(SiteConfig.SiteRoot, savePath);
            // 上传文件格式判断
            if (!System.IO.Path.GetFileName(username).ToLower().EndsWith(".png")
                && !System.IO.Path.GetFileName(username).ToLower().EndsWith(".jpg")
                 && !System.IO.Path.GetFileName(username).ToLower().EndsWith(".gif")
                 )
            {
                SitePublicFunction.RecordMsg("Flash上传图片日志文件格式错误");
                Response.Write("-9");
                return;
            }

            System.Web.HttpFileCollection files = Request.Files;
            if (files.Count == 0)
            {
                SitePublicFunction.RecordMsg("Flash上传图片日志没有要上传的文件");
                Response.Write("-4");               // 没有要上传的文件
                return;
            }
            for (int i = 0; i < files.Count; i++)
            {
                System.Web.HttpPostedFile postedFile = files[i];
                if (files[i] != null && postedFile.ContentLength > 0)
                {
                    // 上传文件
                    try
                    {
                        if (!System.IO.Directory.Exists(savePath))
                        {
                            System.IO.Directory.CreateDirectory(savePath);
                        }

                        // The directory and the file name are concatenated, not combined, so the
                        // decrypted path must end with a separator for the file to land inside it.
                        postedFile.SaveAs(savePath + username);
                        Response.Write("1");
                        //备份原始文件（上传文件）
                        string oldFilePath = savePath + username + ".bak";
                        if (!System.IO.File.Exists(oldFilePath))
                        {
                            try
                            {
                                System.IO.File.Copy(savePath + username, oldFilePath, true);
                            }
                            catch (Exception ec)
                            {
                                SitePublicFunction.RecordMsg("Flash上传图片日志备份还原文件异常：" + ec.ToString());
                            }
                        }
                        //备份差异文件
                        try
                        {
                            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(backupPath)))
                            {
                                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(backupPath));
                            }

                            // This backup copy is overwritten on every upload. Backup failures are
                            // only logged, because 1 has already been written.
                            System.IO.File.Copy(savePath + username, backupPath, true); //复制该文件到备份路径下
                        }
                        catch (Exception eb)
                        {
                            SitePublicFunction.RecordMsg("Flash上传图片日志备份差异化文件异常：" + eb.ToString());
                        }

                    }
                    catch (Exception ex)
                    {
                        SitePublicFunction.RecordMsg("Flash上传图片日志上传文件异常：" + ex.ToString());
                        Response.Write("-3");           // 上传文件出错
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 判断是否为允许上传的图片格式
    /// </summary>
    private static bool IsImageFileName(string fileName)
    {
        // The extension is compared lower-cased, so .JPG passes, and a null name becomes empty and
        // fails.
        string extension = System.IO.Path.GetExtension(fileName ?? string.Empty).ToLower();
        return extension == ".png" || extension == ".jpg" || extension == ".gif";
    }
}
