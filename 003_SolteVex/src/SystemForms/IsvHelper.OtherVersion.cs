/*
 * Installs ISV applications for the logged-in user and manages their icon files.
 * InstallApplication first screens the application: auto-installed ones get only a notice, system
 * ones are refused, and private ones must pass CanCreatePrivateApp. It then asks the message
 * service to create a site bound to the application, and on success reports the new instance to
 * the jump page on a background thread through PostUrlData. Icons live in two folders named by
 * AppConfig: WriteAppICO stages a PNG in the save folder, and MoveAppICO later moves every staged
 * file into the icon folder. GetAppICO reads the icon folder first, then the save folder, then the
 * Logo column of the local t_applications table.
 */
using SolteVex.MessageClient;
using System;
using System.Data;
using System.IO;
using System.Drawing;
using System.Data.SQLite;
using System.Threading;
using System.Collections.Generic;

using Shove;
using EimsNet;
using SolteVex;
using SolteVex.PublicClass;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 应用助手
    /// </summary>
    public class IsvHelper
    {
        /// <summary>
        /// 系统数据库连接
        /// </summary>
        static string conn = PublicValue.currentLoginedUser.SystemLevelConnectionString;

        private delegate void Methoddelegate(SortedDictionary<string, string> Spara);

        /// <summary>
        /// 安装应用
        /// </summary>
        /// <param name="appInfo">应用信息</param>
        public static bool InstallApplication(AppInformation appInfo)
        {
            bool bOK = true;
            if (appInfo != null)
            {
                // Application ids 0 and 1 are skipped entirely: no message is shown and nothing is
                // installed.
                if (appInfo.AppId > 1)
                {
                    // An auto-install application whose EimsId differs from the current user's ID
                    // is not installed here; the user gets a notice and both site dictionary
                    // version counters are reset to 0.
                    if (appInfo.IsAutoInstall && appInfo.EimsId != PublicValue.currentLoginedUser.ID.ToString())
                    {
                        ShoveMessageBox sBox = new ShoveMessageBox("这是一个对所有犀牛云用户开放的应用，因此不需要手动安装。系统已为您激活了此应用，请查看您的已经安装应用列表。", "应用已经激活");
                        sBox.ShowDialog();
                        AppConfig.Dict_Sites_Version = 0;
                        AppConfig.Dict_Siteslist_Version = 0;
                    }
                    else if (appInfo.IsSystem)
                    {
                        ShoveMessageBox sBox = new ShoveMessageBox("该应用为系统应用，已随犀牛云安装包一起发行，因此无需安装。", "创建失败");
                        sBox.ShowDialog();
                    }
                    else 
                    {
                        // Private applications go through a server-side ownership check; a refusal
                        // shows a message and returns without creating a site.
                        if (appInfo.IsPrivate)
                        {
                            if (!CanCreatePrivateApp(appInfo))
                            {
                                ShoveMessageBox sBox = new ShoveMessageBox("该应用为私有应用,且您不具有安装该应用的权限。", "创建失败");
                                sBox.ShowDialog();
                                return true;
                            }
                        }


                        // create_site fills site_id and msg through its ref parameters and returns
                        // a status; a fresh Guid is generated on every call, and appInfo.AppId is
                        // passed near the end of the argument list.
                        long site_id = -1;
                        string msg = "";
                        //创建站点并安装应用
                        long appId = PublicValue.messageLogics.create_site(PublicValue.currentLoginedUser.ID,
                            appInfo.Name, appInfo.Name, appInfo.Description, Guid.NewGuid().ToString(), appInfo.Company, 16, 440000, 440300, 440306, "", "", "",
                            21, "", "", "", appInfo.AppId,0, ref site_id, ref msg);

                        // Only a status of exactly 0 counts as installed; a negative status shows
                        // the server's msg, and a positive status shows nothing.
                        if (appId < 0)
                        {
                            ShoveMessageBox sBox = new ShoveMessageBox(msg, "安装失败");
                            sBox.ShowDialog();
                        }
                        else if (appId == 0)
                        {
                            ShoveMessageBox sBox = new ShoveMessageBox("应用安装成功", "系统提示");
                            sBox.ShowDialog();
                            bOK = true;
                            // The three ids travel to the worker as one comma-joined string, e.g.
                            // application 12, site 345 and user 678 give "12,345,678", which
                            // PostUrlData splits back by position.
                            string args = string.Format("{0},{1},{2}", appInfo.AppId, site_id, PublicValue.currentLoginedUser.ID);
                            Thread thread = new Thread(new ParameterizedThreadStart(PostUrlData));
                            // A background thread keeps the notification request off the UI thread
                            // and lets the process exit without waiting for it.
                            thread.IsBackground = true;
                            thread.Start(args);
                        }
                    }
                }
            }

            return bOK;
        }

        static void PostUrlData(object arg)
        {
            if (arg == null)
                return;

            // Expects the "appId,siteId,userId" form built by InstallApplication; the user id
            // fills both user_id and owner_id.
            string[] values = arg.ToString().Split(',');

            // SortedDictionary keeps the parameters ordered by key, so BuildUrl receives them
            // alphabetically (action, application_id, instance_id, owner_id, user_id, ver)
            // whatever the insertion order.
            SortedDictionary<string, string> sPara = new SortedDictionary<string, string>();
            sPara.Add("application_id", values[0].ToString());
            sPara.Add("instance_id", values[1].ToString());
            sPara.Add("user_id", values[2].ToString());
            sPara.Add("owner_id", values[2].ToString());
            sPara.Add("ver", "1.0");
            sPara.Add("action", "801");

            string url = EimsNet.PaySubmit.BuildUrl(PayConfig.IsvJumpPageUrl, sPara);
            // Only the request matters here; whatever GetURlHTML returns is not used.
            FrmDeskSiteAdmin.GetURlHTML(url);


        }

        /// <summary>
        /// 是否可以创建私有应用
        /// </summary>
        /// <param name="appInfo"></param>
        /// <returns></returns>
        public static bool CanCreatePrivateApp(AppInformation appInfo)
        {
            // Null yields false, and a public application yields true without a server call; for a
            // private one the answer is whatever check_user_is_apps_user sets in isPossessor, and
            // its message is discarded.
            if (appInfo == null) return false;
            if (!appInfo.IsPrivate) return true;

            bool isPossessor = false;
            string message = "";
            PublicValue.messageLogics.check_user_is_apps_user(appInfo.AppId, PublicValue.currentLoginedUser.ID, ref isPossessor, ref message);

            return isPossessor;
        }


        /// <summary>
        /// 根据应用ID取图片
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static Image GetAppICO(long appId)
        {
            // Both candidate paths are "<folder><appId>.png", e.g. id 57 looks for 57.png in the
            // icon folder and then in the save folder; the built-in client_desk_analysis image is
            // the result when neither file nor a database logo exists.
            string fileName = string.Format("{0}{1}.png", AppConfig.Isv_Application_ICO_Directory, appId.ToString());
            string saveFileName = string.Format("{0}{1}.png", AppConfig.Isv_Application_Save_ICO_Directory, appId.ToString());
            Image img = Properties.Resources.client_desk_analysis;

            if (File.Exists(fileName))
            {
                img = Image.FromFile(fileName);
            }
            else if (File.Exists(saveFileName))
            {
                img = Image.FromFile(saveFileName);
            }
            else
            {
                object objIcoSmall = null;
                // The Logo column is read as a Base64 string from the first row matching unifyid;
                // any further rows are ignored.
                DataTable dt = SQLiteHelper.GetDataTable(string.Format("select Logo from t_applications where unifyid = {0}",appId)); 
                if (dt != null && dt.Rows.Count > 0)
                {
                    objIcoSmall = dt.Rows[0][0];

                }
                if (objIcoSmall != null)
                {
                    // If decoding gives null, that null replaces the default image and is what the
                    // method returns.
                    img = SolteVex.PublicClass.IsvClientFunction.Base64StringToImage(objIcoSmall.ToString());
                    if (img != null)
                    {
                        try
                        {
                            // The decoded image is cached into the icon folder, not the save
                            // folder, so the next call finds it at the first File.Exists check; a
                            // failed save is ignored and the image is still returned.
                            img.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        catch { }
                    }
                }
            }                   

            return img;
        }

        /// <summary>
        /// 图片存储到本地
        /// </summary>
        /// <param name="appId"></param>
        public static void WriteAppICO(long appId, string imgSrc)
        {
            try
            {
                // The staged copy always goes to the save folder. A missing folder is created
                // first, and an existing file is deleted first; a failed delete is ignored so the
                // write is still attempted.
                string savePath = string.Format("{0}{1}.png", AppConfig.Isv_Application_Save_ICO_Directory, appId.ToString());
                if (!System.IO.File.Exists(savePath))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(savePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(savePath));
                    }
                    
                }
                else
                {
                    try
                    {
                        System.IO.File.Delete(savePath);
                    }
                    catch { }
                }
                    
                // Base64StringToImage with a path writes the decoded image to savePath; any
                // failure, including a null imgSrc, lands in the catch below.
                SolteVex.PublicClass.IsvClientFunction.Base64StringToImage(imgSrc.ToString(), savePath);
            }
            catch
            {
                ShoveMessageBox sBox = new ShoveMessageBox("应用图片未存储", "提示");
            }


        }

               
        /// <summary>
        /// 移动图片
        /// </summary>
        public static void MoveAppICO()
        {
            // Staged icons move from the save folder to the icon folder and keep their file names,
            // e.g. 57.png in the save folder becomes 57.png in the icon folder.
            string sourceDirName = AppConfig.Isv_Application_Save_ICO_Directory;
            string destDirName = AppConfig.Isv_Application_ICO_Directory;

            if (!Directory.Exists(sourceDirName))
            {
                // A source folder created here is empty, so the method then returns at the empty
                // check.
                Directory.CreateDirectory(sourceDirName);
            }

            string[] fileNames = Directory.GetFiles(sourceDirName);
            string destFileName = string.Empty;
            if (fileNames == null || fileNames.Length < 1)
                return;
            foreach (string sourceFileName in fileNames)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(sourceFileName);
                    destFileName = Path.Combine(destDirName, fileInfo.Name);

                    // An existing destination is deleted first because FileInfo.MoveTo throws if
                    // the target exists; a file that still cannot be moved is skipped and the loop
                    // goes on.
                    if (File.Exists(destFileName))
                    {
                        try
                        {
                            File.Delete(destFileName);
                        }
                        catch { }
                    }

                    fileInfo.MoveTo(destFileName);
                }
                catch { }
            }
        }

    }
} 
