/*
 * Installs an app for the logged-in user through messageLogics.create_site and reports each
 * outcome in a dialog. On success it sends a notification URL on a background thread. Private apps
 * first need the server to confirm that the user may use them. App icons go through a
 * two-directory file cache: GetAppICO checks the final directory, then the staging directory, and
 * then decodes the Logo stored in the local SQLite table, saving it to the final directory.
 * WriteAppICO puts base64 icons into staging, and MoveAppICO moves them into the final directory.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using SolteVex.PublicClass;
using System.IO;
using System.Threading;
using System.Drawing;

namespace SolteVex.SystemForms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using SolteVex.PublicClass;

    public class IsvHelper
    {
        /// <summary>
        /// Read once, when IsvHelper is first touched, so a user must already be logged in. A later
        /// change of user is not picked up.
        /// </summary>
        private static string conn = PublicValue.currentLoginedUser.SystemLevelConnectionString;

        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        public static bool InstallApplication(AppInformation appInfo)
        {
            // No path sets this to false, so callers get true whatever outcome the dialogs report.
            bool isInstall = true;
            // A null app or an AppId of 0 or 1 does nothing and still returns true.
            if (appInfo != null && appInfo.AppId > 1)
            {
                // 虚拟应用，已经激活
                if (appInfo.IsAutoInstall && appInfo.EimsId != PublicValue.currentLoginedUser.ID.ToString())
                {
                    ShoveMessageBox frmMsgBox = new ShoveMessageBox("这是一个对所有犀牛云用户开放的应用，因此不需要手动安装。系统已为您激活了此应用，请查看您的已经安装应用列表。", "应用已经激活", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    frmMsgBox.ShowDialog();
                    //若是所有用户应用，则激活应用时，刷新AppConfig..Dict_Sites_Version
                    AppConfig.Dict_Sites_Version = 0;
                    AppConfig.Dict_Siteslist_Version = 0;
                }
                // 系统应用
                else if (appInfo.IsSystem)
                {
                    ShoveMessageBox frmMsgBox = new ShoveMessageBox("该应用为系统应用，已随犀牛云安装包一起发行，因此无需安装。", "创建失败", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    frmMsgBox.ShowDialog();
                }
                else
                {
                    #region  //私有应用
                    // This branch runs only for private apps, so CanCreatePrivateApp always asks
                    // the server here.
                    if (appInfo.IsPrivate && !CanCreatePrivateApp(appInfo))
                    {
                        ShoveMessageBox frmMsgBox = new ShoveMessageBox("该应用为私有应用,且您不具有安装该应用的权限。", "创建失败", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        frmMsgBox.ShowDialog();
                        return true;
                    }
                    #endregion

                    //安装应用
                    long site_another_id = -1;
                    // Both values start as -1 and empty and are passed by ref for create_site to
                    // fill. A fresh Guid string is generated for every attempt.
                    string site_another_id_txt = "";
                    // A negative result means site_another_id_txt holds the error text to show.
                    // Zero means success and site_another_id holds the new instance id. A positive
                    // result shows nothing.
                    int ret = PublicValue.messageLogics.create_site(PublicValue.currentLoginedUser.ID, appInfo.Name,
                                                                   appInfo.Name, appInfo.Description, Guid.NewGuid().ToString(),
                                                                   appInfo.Company, 16, 440000, 440300,
                                                                  440306, "", "", "", 21, "", "", "", appInfo.AppId, 0, ref site_another_id, ref site_another_id_txt);
                    if (ret < 0)
                    {
                        ShoveMessageBox frmMsgBox = new ShoveMessageBox(site_another_id_txt, "安装失败", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        frmMsgBox.ShowDialog();
                    }
                    else if (ret == 0)
                    {
                        ShoveMessageBox frmMsgBox = new ShoveMessageBox("应用安装成功", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
                        frmMsgBox.ShowDialog();
                        isInstall = true;

                        //调用URL接收数据
                        string args = string.Format("{0},{1},{2}", appInfo.AppId, site_another_id, PublicValue.currentLoginedUser.ID);
                        // The comma-joined string passes through Thread.Start as the single object
                        // argument.
                        System.Threading.Thread t = new System.Threading.Thread(PostUrlData);
                        // A background thread so a pending notification does not keep the process
                        // alive on exit.
                        t.IsBackground = true;
                        t.Start(args);
                    }
                }
            }
            return isInstall;
        }

        private static void PostUrlData(object arg)
        {
            if (arg == null) return;
            // Expects exactly the three comma-separated parts built in InstallApplication. Fewer
            // parts make the indexing below throw on this thread.
            string[] temp_list = arg.ToString().Split(',');
            // Keys are kept sorted, so the parameters reach BuildUrl in key order no matter the
            // order they are added.
            System.Collections.Generic.SortedDictionary<string, string> hs = new System.Collections.Generic.SortedDictionary<string, string>();
            hs.Add("application_id", temp_list[0].ToString());
            hs.Add("instance_id", temp_list[1].ToString());
            hs.Add("user_id", temp_list[2].ToString());
            // The installing user is sent as both user and owner.
            hs.Add("owner_id", temp_list[2].ToString());
            hs.Add("ver", "1.0");
            hs.Add("action", "801");
            string strRedirectUrl = EimsNet.PaySubmit.BuildUrl(EimsNet.PayConfig.IsvJumpPageUrl, hs);
            // Requests the built URL. The response is not used.
            FrmDeskSiteAdmin.GetURlHTML(strRedirectUrl);    
        }

        /// <summary>
        /// 是否可以创建应用
        /// </summary>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        public static bool CanCreatePrivateApp(AppInformation appInfo)
        {
            if (appInfo == null)
            {
                return false;
            }
            // Public apps pass without asking the server.
            if (!appInfo.IsPrivate)
            {
                return true;
            }
            bool pass = false;
            string result = "";
            // The server's result text is discarded; only the pass flag decides.
            PublicValue.messageLogics.check_user_is_apps_user(appInfo.AppId, PublicValue.currentLoginedUser.ID, ref pass, ref result);
            return pass;
        }

        delegate void Methoddelegate(SortedDictionary<string, string> Spara);


        public static Image GetAppICO(long appId)
        {
            //先判断Images目录下是否有对应的图片，有则读取，无则检测是否有本地存储的图片，有则读取，无则从云端读取后再缓存。
            string savePath = string.Format("{0}{1}.png", AppConfig.Isv_Application_ICO_Directory, appId.ToString());
            // Both paths are "<appId>.png" appended straight to the directory strings, so the
            // configured directories must end with a separator. Example: appId 42 gives "…42.png".
            string tempPath = string.Format("{0}{1}.png", AppConfig.Isv_Application_Save_ICO_Directory, appId.ToString());
            Image appico = SolteVex.Properties.Resources.client_desk_analysis;
            try
            {
                if (System.IO.File.Exists(savePath))
                {
                    // Image.FromFile keeps the file open until the image is disposed.
                    appico = Image.FromFile(savePath);

                }
                else if (System.IO.File.Exists(tempPath))
                {
                    // A staged icon is served from the staging directory before MoveAppICO has
                    // moved it.
                    appico = Image.FromFile(tempPath);
                }
                else
                {
                    // Neither file exists, so the result of the database lookup is returned, which
                    // may be null.
                    appico = CloudsGetAppIco(appId);
                }
            }
            catch (Exception)
            {
                // Any read failure falls back to the database copy. That call can return null,
                // replacing the default icon.
                return CloudsGetAppIco(appId);
            }
            finally
            {
                // Runs on every call, including the early return from the catch.
                System.GC.Collect();
            }

            return appico;
        }

        /// <summary>
        /// 从云端获取应用图片
        /// </summary>
        /// <returns></returns>
        public static Image CloudsGetAppIco(long appId)
        {
            object imgobj = null;
            Image saveimg = null;
            // This is the same final-directory path GetAppICO checks first, so a later call finds
            // the cached file.
            string savePath = string.Format("{0}{1}.png", AppConfig.Isv_Application_ICO_Directory, appId.ToString());

            // appId is a long, so the formatted query only ever holds digits.
            DataTable dt = SQLiteHelper.GetDataTable(string.Format("select Logo from t_applications where unifyid = {0}", appId));
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only the first column of the first matching row is used.
                imgobj = dt.Rows[0][0];
            }
            if (imgobj != null)
            {
                // The Logo column is expected to hold a base64 image; null comes back when there
                // is no row or decoding fails.
                saveimg = SolteVex.PublicClass.IsvClientFunction.Base64StringToImage(imgobj.ToString());
                if (saveimg != null)
                { 
                    try
                    {
                        // The icon is written to the final directory so GetAppICO finds it next
                        // time. A failed save still returns the decoded image.
                        saveimg.Save(savePath, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    catch { }
                }
            }
            return saveimg;
        }

        public static void WriteAppICO(long appId, string imgSrc)
        {
            try
            {
                // Writes go to the staging directory; MoveAppICO later moves them into the
                // directory GetAppICO checks first.
                string savePath = string.Format("{0}{1}.png", AppConfig.Isv_Application_Save_ICO_Directory, appId.ToString());
                // The directory is created only when the file is missing. An existing file means
                // the directory already exists.
                if (!System.IO.File.Exists(savePath))
                {
                    if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(savePath)))
                    {
                        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(savePath));
                    }
                }
                else
                {
                    try
                    {
                        // If the delete fails, the write below is still tried. Any failure from it
                        // is caught by the outer handler.
                        System.IO.File.Delete(savePath);
                    }
                    catch
                    {
                        //如果文件删除失败
                    }
                }

                // The two-argument overload is given the staging path to write the decoded image
                // to.
                SolteVex.PublicClass.IsvClientFunction.Base64StringToImage(imgSrc.ToString(), savePath);
            }
            catch
            {
                new ShoveMessageBox("应用图片未存储", "提示");
            }
        }


        /// <summary>
        /// Moves every staged file into the icon directory under the same name, replacing any
        /// existing one. A file that cannot be moved is skipped and stays staged for the next call.
        /// </summary>
        public static void MoveAppICO()
        {
            string path = AppConfig.Isv_Application_Save_ICO_Directory;
            string resultPath = AppConfig.Isv_Application_ICO_Directory;
            // Creating the directory lets GetFiles run. A directory that was just created is
            // empty, so the method returns next.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string[] files = Directory.GetFiles(path);
            string destFileName = string.Empty;
            if (files == null || files.Length < 1)
            {
                return;
            }
            foreach (string srcFileName in files)
            {             
                try
                {
                    FileInfo fileInfo = new FileInfo(srcFileName);
                    // Keeps the file name. Example: staging "42.png" becomes resultPath\42.png.
                    destFileName = Path.Combine(resultPath, fileInfo.Name);
                    if (File.Exists(destFileName))
                    {
                        try
                        {
                            // FileInfo.MoveTo throws if the destination exists, so the old icon is
                            // deleted first. If that delete fails, for example because
                            // Image.FromFile still holds the file open, MoveTo throws and the file
                            // stays staged.
                            File.Delete(destFileName);
                        }
                        catch { 
                        }
                    }
                    fileInfo.MoveTo(destFileName);               
                }
                catch {
                }
            }
        }
    }
}
