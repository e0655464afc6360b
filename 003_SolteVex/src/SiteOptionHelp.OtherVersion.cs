/*
 * Drives site management from the desktop shell. It turns clicks on command images into transfer
 * commands, opens a site's local or server admin page or its designer after version checks, and
 * runs FTP upload, download and delete jobs. InitializeData must run first, because it stores the
 * site and the desk form, builds the shared FtpClass and normalizes the FTP root. DataTransfer
 * gathers local or remote paths into FilePathCollection and DirectoryCollection, and the upload
 * and download methods walk those lists while moving GoWidth and GoWidthStr. The static IsRun and
 * GoWidth, and the AppConfig cancel, exit, error and database flags, are shared between the worker
 * code and the progress window.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Shove.SQLite;
using System.Data;
using SolteVex.SystemForms;
using System.Xml;
using SolteVex.MessageClient;
using System.Threading;
using LumiSoft.Net.FTP.Client;
using SolteVex.ManageWebsite;
using SolteVex.PublicClass;
using System.Collections;
using System.Net;
using SolteVex.Job;
using Shove.Database;
using Shove;
using Shove._IO;


namespace SolteVex
{    
    #region 网站操作类
    /// <summary>
    /// Static members hold the last clicked point, the three startup choices read by SiteDesign and
    /// the progress state, so every instance sees the same values. Per-site data and the path lists
    /// live on each instance.
    /// </summary>
    public class SiteOptionHelp
    {        
        #region 右键菜单选项
        /// <summary>
        /// Values count up from 0 in declaration order, so uploads are 1 to 4 and downloads are 5
        /// to 8. DataTransfer's range tests depend on that, so adding or reordering members would
        /// send commands into the wrong branch.
        /// </summary>
        public enum TransfType
        {
            弹出命令选择窗口 = 0,
            上传整站文件,
            上传网页文件,
            上传后台管理文件,
            上传数据库文件,
            下载整站文件,
            下载页面文件,
            下载后台管理文件,
            下载数据库文件,
        }
        private static int x = 0;
        private static int y = 0;
        /// <summary>
        /// SetLocation writes these together, and X, Y and GetOptionItem read them. Because they
        /// are static, SetLocation has to run for each click before GetOptionItem is read, and the
        /// last click made anywhere wins.
        /// </summary>
        private static int xblank;
        private static int yblank;
        private static int xcurrent;
        private static int ycurrent;
        private static int imagetype;        
        
        /// <summary>
        /// 设置可操作图片的起始点，位置,及图片类型
        /// </summary>
        /// <param name="x_blank">起始X坐标</param>
        /// <param name="y_blank">起始Y坐标</param>
        /// <param name="x_current">当前X坐标</param>
        /// <param name="y_current">当前Y坐标</param>
        /// <param name="image_type">图片ID</param>
        public static void SetLocation(int x_blank, int y_blank, int x_current, int y_current, int image_type)
        {
            // Only the raw values are kept. The offsets are worked out again each time X or Y is
            // read.
            xblank = x_blank;
            yblank = y_blank;
            xcurrent = x_current;
            ycurrent = y_current;
            imagetype = image_type;
        }
        /// <summary>
        /// 返回当前点X
        /// </summary>
        private static int X
        {
            // X and Y are offsets from the image origin passed to SetLocation. Example: origin 100
            // and click at 140 gives X = 40.
            get { return xcurrent - xblank; }
        }

        /// <summary>
        /// 返回当前点Y
        /// </summary>
        private static int Y
        {
            // Example: origin 50 and a click at 70 give Y = 20, which lies in the first row (12 to
            // 25) of image type 0.
            get { return ycurrent - yblank; }
        }

        /// <summary>
        /// 是否打开图设计器，没有载入站点
        /// </summary>
        private static bool _openDesignerNosite = false;

        /// <summary>
        /// SiteDesign reads this only after the project chooser returns OK and both BrowserLocFile
        /// and DownLoadSiteFromServer are false. It then opens a new designer with IsAutoCreateSite
        /// set.
        /// </summary>
        public static bool OpenDesignerNoSite
        {
            get { return _openDesignerNosite; }
            set { _openDesignerNosite = value; }
        }

        /// <summary>
        /// 是否从服务器载入站点(模板The)，本地创建/或者从服务器上创建
        /// </summary>
        private static bool _downLoadSiteFromServer = false;
        /// <summary>
        /// SiteDesign tests this second after the chooser returns OK. When BrowserLocFile is false
        /// and this is true, the site folder and FTP details are checked and SiteDesign returns.
        /// </summary>
        public static bool DownLoadSiteFromServer
        {
            get { return _downLoadSiteFromServer; }
            set { _downLoadSiteFromServer = value; }
        }


        /// <summary>
        /// 是否浏览本地工程文件
        /// </summary>
        private static bool _browserLocFile = false;

        /// <summary>
        /// SiteDesign tests this first after the chooser returns OK. When it is true the user picks
        /// a project file with SelectSitePath and the designer opens that file.
        /// </summary>
        public static bool BrowserLocFile
        {
            get { return _browserLocFile; }
            set { _browserLocFile = value; }
        }

        /// <summary>
        /// 获取选项（右键菜单选项）
        /// </summary>
        public static int GetOptionItem
        {
            // Read after SetLocation. The result is an int rather than TransfType because some
            // boxes return 10 or 11, which the enum does not name.
            get
            {
                // Turns a click offset inside the menu image into a command, using hit boxes for
                // each image type. X bounds exclude their ends. A click outside every box, or an
                // unknown image type, returns 0, which opens the chooser window.
                switch (imagetype)
                {
                    // Image type 0 has two rows, Y 12 to 25 and Y 27 to 40, both inclusive.
                    // Example: X = 50, Y = 20 is in the first row and 3 < 50 < 65, so the result
                    // is 上传整站文件 (1).
                    case 0:/*命令选择窗口窗口-0*/
                        if (Y >= 12 && Y <= 25)
                        {
                            //第一排
                            if (X > 3 && X < 65) return (int)TransfType.上传整站文件; //本地向FTP上传整站文件
                            if (X > 77 && X < 125) return (int)TransfType.上传网页文件; //本地向FTP上传模板文件
                            if (X > 135 && X < 183) return (int)TransfType.上传后台管理文件; //本地向FTP上传其它文件
                        }
                        // Y = 26 sits between the rows, so like any gap it reaches break and
                        // returns the chooser value 0.
                        if (Y >= 27 && Y <= 40)
                        {
                            //第二排
                            if (X > 3 && X < 29) return (int)TransfType.下载数据库文件; //从FTP备份到本地工程的数据库
                            if (X > 40 && X < 64) return (int)TransfType.下载页面文件; //从FTP下载网页文件
                            // 11 is not part of TransfType. DataTransfer handles it as "delete
                            // remote files except project files".
                            if (X > 74 && X < 98) return 11; //删除FTP上除工程文件之外的所有文件
                            if (X > 110 && X < 134) return (int)TransfType.下载后台管理文件; //从FTP备份到本地工程的其它文件
                            // Here the upload-database box spans 144 to 192. Image type 2 puts the
                            // same command at 110 to 158.
                            if (X > 144 && X < 192) return (int)TransfType.上传数据库文件; //本地向FTP上传数据库
                        }
                        break;
                    // Type 1 shares type 0's first row, but its second row has only the first two
                    // boxes, so clicks further right give 0.
                    case 1:/*整站上传窗口-1*/
                        if (Y >= 12 && Y <= 25)
                        {
                            //第一排
                            if (X > 3 && X < 65) return (int)TransfType.上传整站文件; //本地向FTP上传整站文件
                            if (X > 77 && X < 125) return (int)TransfType.上传网页文件; //本地向FTP上传模板文件
                            if (X > 135 && X < 183) return (int)TransfType.上传后台管理文件; //本地向FTP上传其它文件
                        }
                        if (Y >= 27 && Y <= 40)
                        {
                            //第二排
                            if (X > 3 && X < 29) return (int)TransfType.下载数据库文件; //从FTP备份到本地工程的数据库
                            if (X > 40 && X < 64) return (int)TransfType.下载页面文件; //从FTP下载网页文件
                        }
                        break;
                    // Type 2's rows sit higher (7 to 18, 20 to 31, 33 to 44) and are joined by
                    // else-if, so at most one row is tested. Example: Y = 25, X = 120 lands in the
                    // second row's 110 to 158 box and gives 上传数据库文件 (4).
                    case 2:/*FTP修改-2*/
                        if (Y >= 7 && Y <= 18)
                        {
                            //第一排
                            if (X > 3 && X < 65) return (int)TransfType.上传整站文件; //本地向FTP上传整站文件
                            if (X > 77 && X < 125) return (int)TransfType.上传网页文件; //本地向FTP上传模板文件
                            if (X > 135 && X < 183) return (int)TransfType.上传后台管理文件; //本地向FTP上传其它文件
                        }
                        else if (Y >= 20 && Y <= 31)
                        {
                            //第二排
                            if (X > 3 && X < 29) return (int)TransfType.下载数据库文件; //从FTP备份到本地工程的数据库
                            if (X > 40 && X < 64) return (int)TransfType.下载页面文件; //从FTP下载网页文件
                            if (X > 74 && X < 98) return (int)TransfType.下载后台管理文件; //从FTP备份到本地工程的其它文件
                            if (X > 110 && X < 158) return (int)TransfType.上传数据库文件; //本地向FTP上传数据库
                            // 10 is not part of TransfType. DataTransfer sends it to the default
                            // branch, which only resets state.
                            if (X > 168 && X < 182) return 10;
                        }
                        else if (Y >= 33 && Y <= 44)
                        {
                            //第三排
                            if (X > 3 && X < 40) return 10;
                        }
                        break;
                    // Type 4 is a single row of three boxes with Y strictly between 23 and 43.
                    // There is no case 3, so image type 3 and any other unlisted number always
                    // give 0.
                    case 4:
                        if ((X > 10 && X < 57) && (Y > 23 && Y < 43)) return (int)TransfType.上传整站文件;
                        if ((X > 69 && X < 116) && (Y > 23 && Y < 43)) return (int)TransfType.上传网页文件;
                        if ((X > 128 && X < 175) && (Y > 23 && Y < 43)) return (int)TransfType.上传后台管理文件;
                        break;
                }
                return (int)TransfType.弹出命令选择窗口; //默认弹出窗口
            }
        }
        #endregion        

        /// <summary>
        /// 初始化网站数据
        /// </summary>
        /// <param name="sites"></param>
        public void InitializeData(Sites sites, FrmApplicationDesk frmapplication, int currtype)
        {
            // Sets the state the other instance methods rely on: site, ftp_class (through
            // ConnectionFTP), _rootDir, Frm_ApplicationDesk and currType. Call it before
            // DataTransfer, SiteDesign or the FTP methods.
            site = sites;

            // Trim runs after the "/" is appended, so outer spaces go but inner ones stay.
            // Example: FtpRootDir " www " becomes "www /".
            if (site != null)
            {
                //创建FTP管理线程类
                ConnectionFTP();

                // Any root is stored with a trailing "/" so it can be used directly as a prefix
                // ("www" becomes "www/"). A blank root gives "", which means the FTP login folder.
                if (site.FtpRootDir.Trim() != "")
                    _rootDir = (site.FtpRootDir + "/").Trim();
                else
                    _rootDir = "";
            }
            else
            {
                // With no site the root is empty. Downloads then use remote paths unchanged, and
                // uploads insert nothing in front of the relative path.
                _rootDir = "";
            }
            // The desk form is used later as the panel host in OpenAdmin and SiteDesign, and as
            // the owner of the transfer-method dialog.
            Frm_ApplicationDesk = frmapplication;
            currType = currtype;
        }

        #region 站点管理主程序        
        /// <summary>
        /// 创建一个新的FTP连接
        /// </summary>
        private string SingleClass = "";
        private string CurrentClass = "";
        public bool Is_ReNew_Class()
        {
            if (SingleClass == "" || SingleClass != CurrentClass)
                return true;
            return false;
        }
        /// <summary>
        /// The shared client. DataTransfer uses it for the remote database check and listings, and
        /// ShoveFtpUpdateFilesList and ShoveFtpDownloadFilesList use it for transfers. It stays
        /// null if ConnectionFTP never ran or threw. Those upload and download loops then stop at
        /// once, and GetRemotPathCollection adds nothing.
        /// </summary>
        public FtpClass ftp_class;
        /// <summary>
        /// Does nothing without a site. Any exception while building the key or the client is shown
        /// in a message box and leaves ftp_class unchanged.
        /// </summary>
        public void ConnectionFTP()
        {
            if (site != null)
            {
                try
                {
                    string class_description;
                    // This key changes whenever the site id or any FTP setting changes, so a
                    // changed IP, user, password or port leads to a new FtpClass.
                    class_description = site.UnifyId.ToString() + "_" + Security.MD5(site.UnifyId + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort);
                    // Lower-casing makes the key text independent of the letter case of the
                    // digest.
                    class_description = class_description.ToLower();
                    // A new FtpClass is built when no key is recorded yet or when the recorded key
                    // differs from CurrentClass. Otherwise the existing instance is kept.
                    if (Is_ReNew_Class())
                    {
                        SingleClass = class_description;
                         // The last argument is false here. SiteInformation builds a separate
                         // instance with true for its cache refresh.
                         ftp_class = new FtpClass(class_description, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, false);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Many methods replace this with a fresh copy from Sites.GetSiteInformationByUnifyId, so
        /// it can become null after such a read. A reference taken before the read keeps the older
        /// values.
        /// </summary>
        internal Sites site;
        private FrmApplicationDesk Frm_ApplicationDesk;
        /// <summary>
        /// Holds the designer used by SiteDesign. SiteLocalData's path-chooser branch also calls
        /// it, and SiteDesign sets it to null when the project chooser is cancelled.
        /// </summary>
        private FrmDesigner _frmDesigner;
        private int currType;
        /// <summary>
        /// SiteInformation sets this to true when the project file does not exist. SiteDesign
        /// clears it in its download-from-server branch.
        /// </summary>
        private bool isdownftpforemptysite;
        /// <summary>
        /// 本地网站后台管理页面
        /// </summary>
        public void SiteLocalData()
        {
            // The empty catch at the end swallows every exception, so a failure just leaves no
            // admin page open.
            try
            {
                if (site == null)
                    return;
                //更新工程文件当前版本号
                FtpHelper.ReSetClientProject(ref site);
                FtpHelper.UpProjectVersionToString(ref site);
                // The site is read again after the version update so that the folder and version
                // checks below see the stored values. A null result ends the method.
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                if (site == null)
                    return;
                // Passed to ClientSiteDataManager on every call, together with the site id and
                // project path. siteUrl comes back by ref.
                string defaultPostUrl1 = "Default.aspx";

                //网站路径错误
                if (!Directory.Exists(site.DirectoryPath))
                {
                    // When the stored folder is missing, the user must pick a project file.
                    // Cancelling yields an empty path, both branches below are skipped, and
                    // control falls through to Initizlize_SSC.
                    ShoveMessageBox smb = new ShoveMessageBox(
                        "网站路径不存在，请选择网站路径！",
                        "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    smb.ShowDialog();

                    string sitePath = SelectSitePath();
                    // The chosen path is passed through UpDateProj again before the existence
                    // test.
                    sitePath = PublicFunction.UpDateProj(sitePath);
                    // An existing project file opens the admin page and then records the new
                    // folder. Any other non-empty path goes to the designer branch.
                    if (sitePath != "" && File.Exists(sitePath))
                    {
                        //检查版本,更新版本号
                        FtpHelper.UpProjectVersionToString(sitePath);
                        // The site is read again because UpProjectVersionToString may have changed
                        // its stored version.
                        site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                        //站点版本是否正确
                        if (!CheckSiteVersion(site, site.UnifyId, site.Name, Path.GetDirectoryName(sitePath)))
                            return;

                        //打开站点
                        string siteUrl = "";
                        // The folder is written back only after the admin page could be opened.
                        if (PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, sitePath, PublicValue.currentLoginedUser.ID))
                        {
                            OpenAdmin(siteUrl, site.Company, false);
                            UpdateSiteDriectoryPath(sitePath, site);
                        }
                    }
                    else if(sitePath != "")
                    {
                        if (!UpdateSiteDriectoryPath(sitePath, site)) return;

                        //站点版本是否正确
                        if (!CheckSiteVersion(site, site.UnifyId, site.Name, Path.GetDirectoryName(sitePath)))
                            return;

                        _frmDesigner._sitePath = sitePath;
                        _frmDesigner.Show();
                        _frmDesigner.OpenProject(sitePath, "");
                        // The site folder is the part of the project path before its last
                        // backslash.
                        site.DirectoryPath = sitePath.Substring(0, sitePath.LastIndexOf("\\"));
                        this.ReadRencentProject(sitePath);

                        //启动远程其它线程
                        AppConfig.Initizlize_SSC();                        
                        return;
                    }
                }

                //打开站点
                else
                {
                    //站点版本是否正确
                    if (!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                        return;

                    // Filled by ClientSiteDataManager through ref. OpenAdmin runs only when that
                    // call returns true.
                    string siteUrl = "";
                    bool IsOK_Admin = false;
                    if (PublicValue.currentLoginedUser.ID == site.OwnerId)
                    {
                        // The project path gets exactly one separator between folder and name,
                        // whether or not DirectoryPath ends with "\".
                        IsOK_Admin = PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    }
                    else
                    {
                        IsOK_Admin = PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    }
                    if (IsOK_Admin)
                        OpenAdmin(siteUrl, site.Company, false);
                }

                //启动远程其它线程
                AppConfig.Initizlize_SSC();
            }
            catch { }
        }
        #endregion
        #region 本地管理支持函数
        private string SelectSitePath()
        {
            string filePath = "";
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            // Both project formats can be chosen. SelectSitePath returns "" when the dialog is
            // cancelled.
            openFileDialog1.Filter = "配置文件 3.2(*.eims)|*.eims|配置文件 3.2以下(*.ienproj)|*.ienproj";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                filePath = openFileDialog1.FileName;
                // Callers receive what UpDateProj returns, which may differ from the file the user
                // picked.
                filePath = PublicFunction.UpDateProj(filePath);
            }
            return filePath;
        }
        /// <summary>
        /// Returns true only when the project file exists, the server version text is present, and
        /// the two versions are equal or at least one of them is below 1. Every other outcome shows
        /// a dialog and returns false. Any exception also returns false and is shown with its full
        /// text.
        /// </summary>
        public bool CheckSiteVersion(Sites site,long site_id,string site_name,string site_path)
        {
            try
            {
                // The project path is site_path plus the site's name with .eims, passed through
                // UpDateProj before the existence test.
                string proj_path = PublicFunction.UpDateProj(site_path + "\\" + site.Name + ".eims");
                if (!File.Exists(proj_path))
                {
                    ShoveMessageBox smb = new ShoveMessageBox("您选择的路径：" + site_path + "\n不存在工程文件" + site.Name + ".eims", 
                        "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    smb.ShowDialog();
                    return false;
                }
                // A version string "a,b" uses its second part and a single value uses itself;
                // anything else stays -1. Example: "3,12" gives 12, "7" gives 7, "x" gives -1.
                int site_version = -1;
                // Only the number of comma parts selects the branch. Three or more parts leave the
                // version at -1; for example "1,2,3" gives -1.
                if (site.SiteBuilderVersion.Split(',').Length == 1)
                    site_version = _Convert.StrToInt(site.SiteBuilderVersion.Split(',')[0].ToString(), -1);
                else if (site.SiteBuilderVersion.Split(',').Length == 2)
                    site_version = _Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1].ToString(), -1);
                int up_version = -1;
                // An empty server version stops here, before the two sides are compared, so no
                // site opens while that value is missing.
                if (string.IsNullOrEmpty(PublicValue.systemConfig.siteServer_version_num))
                {
                    ShoveMessageBox s = new ShoveMessageBox("连接服务器异常,请联系管理员!。", "系统提示", MessageBoxButtons.OKCancel, ShoveMessageBoxIcon.Error);
                    s.ShowDialog();
                    return false;
                }
                // Sites with Source 2 take the server version as GetVersion reads it: the second
                // part of "a,b", or the single number.
                if (site.Source == 2)
                {
                    up_version = GetVersion(PublicValue.systemConfig.siteServer_version_num);
                }
                else if (PublicValue.systemConfig.siteServer_version_num.Split(',').Length == 1)
                    up_version = _Convert.StrToInt(PublicValue.systemConfig.siteServer_version_num.Split(',')[0].ToString(), -1);
                else if (PublicValue.systemConfig.siteServer_version_num.Split(',').Length == 2)
                    up_version = _Convert.StrToInt(PublicValue.systemConfig.siteServer_version_num.Split(',')[1].ToString(), -1);
                // The versions are compared only when both are at least 1, so an unknown version
                // on either side lets the site open. A lower site version always returns false,
                // even after the upgrade dialog.
                if (site_version >= 1 && up_version >= 1 && site_version < up_version)
                {
                    ShoveMessageBox smb = new ShoveMessageBox("当前站点版本不是最新版本升级后才能使用。", "系统提示", MessageBoxButtons.OKCancel, ShoveMessageBoxIcon.Information);
                    if (smb.ShowDialog() == DialogResult.OK)
                    {
                        FrmUpgradeFirst ss = new FrmUpgradeFirst();
                        ss.ShowDialog();
                        return false;
                    }
                    else
                        return false;

                }
                else if (site_version >= 1 && up_version >= 1 && site_version > up_version)
                {
                    ShoveMessageBox smb = new ShoveMessageBox("该网站是较高版本创建的，是否升级系统版本！是否升级您正在使用的EIMS版本?",
                        "请升级系统版本", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);

                    DialogResult r = smb.ShowDialog();
                    switch (r)
                    {
                        case DialogResult.Yes:
                            FrmUpgradeFirst ss = new FrmUpgradeFirst();
                            ss.ShowDialog();
                            break;

                        case DialogResult.Cancel: return false;

                        case DialogResult.No: return false;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "检查站点版本错误");
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取网站版本号
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static int GetVersion(string strValue)
        {
            // Returns -1 for blank input, for three or more comma parts, and for text StrToInt
            // cannot read. A null argument throws inside the try and also gives -1.
            int version = -1;
            try
            {
                if (strValue.Trim() == "")
                    return -1;

                // Same parsing as in CheckSiteVersion. A blank or whitespace string, or any
                // exception, gives -1.
                if (strValue.Split(',').Length == 1)
                    version = _Convert.StrToInt(strValue.Split(',')[0].ToString(), -1);
                else if (strValue.Split(',').Length == 2)
                    version = _Convert.StrToInt(strValue.Split(',')[1].ToString(), -1);
            }
            catch
            {
                version = -1;
            }

            return version;
        }
        /// <summary>
        /// Restores and activates an open FrmPopupFtpThread and returns true, or returns false when
        /// none is open.
        /// </summary>
        public static bool CheckFtpForm()
        {
            FrmPopupFtpThread fpft = null;
            foreach (Form mdiChild in Application.OpenForms)
            {
                fpft = mdiChild as FrmPopupFtpThread;
                if (mdiChild!=null && mdiChild.Name == "FrmPopupFtpThread")
                {
                    fpft.WindowState = FormWindowState.Normal;
                    fpft.Show();
                    mdiChild.Activate();
                    return true;
                }
                
            }
            return false;
            
        }
        /// <summary>
        /// 更新本地网站目录
        /// </summary>
        /// <param name="projPath"></param>
        /// <returns></returns>
        public bool UpdateSiteDriectoryPath(string projPath, Sites site)
        {
            // Returns true only after the project file's directoryPath attribute, both table rows
            // and a fresh read of the site have all succeeded. A blank or missing file, a failed
            // check or any exception gives false. site is passed by value, so the fresh copies
            // read here reach neither the caller nor the site field.
            try
            {
                // Trim is called before the null test, so a null projPath throws and the catch
                // returns false.
                if (projPath.Trim() != "" && !string.IsNullOrEmpty(projPath) && File.Exists(projPath))
                {
                    XmlDocument doc = new XmlDocument();
                    // The first Project element of the file carries the unifyId and directoryPath
                    // attributes used below.
                    doc.Load(projPath);

                    XmlElement element = (XmlElement)doc.GetElementsByTagName("Project").Item(0);

                    // UnifyId -1 marks a site without a stored record. It is then looked up from
                    // the project path.
                    if (site == null || site.UnifyId == -1)
                        site = Sites.GetSiteInformationByGuid(projPath, PublicValue.currentLoginedUser.ID);

                    string error_message = "";
                    if (site == null)
                        error_message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：获取网站异常,网站对象为NULL。\r\n";
                    // An empty stored folder is filled from the project file's location first,
                    // then the site is read again before validation.
                    if (site.DirectoryPath.Trim() == "")
                    {
                        // Both tables get the same folder. Single quotes in the path are doubled
                        // for the SQL literal.
                        SQLiteHelper.ExecuteNonQuery(
                        "update t_sites set DirectoryPath = '" + Path.GetDirectoryName(projPath).Replace("'", "''") + "' where UnifyId =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                        SQLiteHelper.ExecuteNonQuery(
                        "update t_usesites set DirectoryPath = '" + Path.GetDirectoryName(projPath).Replace("'", "''") + "' where UnifyId =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                        site = Sites.GetSiteInformationByGuid(projPath, PublicValue.currentLoginedUser.ID);
                    }
                    if (site.DirectoryPath.Trim() == "")
                        error_message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：工程文件路径不存在。\r\n";
                    // The project file's unifyId attribute must match the site. Otherwise nothing
                    // is written.
                    if (site.UnifyId.ToString() != element.GetAttribute("unifyId"))
                        error_message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：网站ID不匹配。\r\n";

                    if (error_message.Trim() != "")
                    {
                        ShoveMessageBox smb = new ShoveMessageBox(error_message, "工程文件路径修改错误",
                            MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        smb.ShowDialog();
                        return false;
                    }

                    string curPath = Path.GetDirectoryName(projPath);
                    // directoryPath becomes the folder holding the project file. Example:
                    // "D:\Site\demo.eims" gives "D:\Site".
                    element.SetAttribute("directoryPath", curPath);
                    doc.Save(projPath);

                    // Double backslashes are collapsed and one trailing backslash is dropped,
                    // except for a lone "\". Example: "www\\sub\" becomes "www\sub".
                    site.FtpRootDir = site.FtpRootDir.Replace("\\\\", "\\");
                    if (site.FtpRootDir.Length > 1 && site.FtpRootDir.EndsWith(@"\"))
                    {
                        site.FtpRootDir = site.FtpRootDir.Substring(0, site.FtpRootDir.Length - 1);
                    }
                    // t_sites and t_usesites receive the same folder and the normalized FTP root,
                    // matched by UnifyId.
                    SQLiteHelper.
                        ExecuteNonQuery(
                        "update t_sites set DirectoryPath = '" + curPath.Replace("'", "''") + "', FtpRootDir ='" + site.FtpRootDir.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);

                    SQLiteHelper.
                        ExecuteNonQuery(
                        "update t_usesites set DirectoryPath = '" + curPath.Replace("'", "''") + "', FtpRootDir ='" + site.FtpRootDir.Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId, PublicValue.currentLoginedUser.ID);

                    // The site is read back after the writes. A null result is reported and counts
                    // as failure.
                    site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                    if (site == null)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        smb.ShowDialog();
                        return false;
                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// 打开后台
        /// </summary>
        /// <param name="url"></param>
        /// <param name="company"></param>
        private void OpenAdmin(string url, string company,bool isserver)
        {
            // An empty url does nothing. Any exception while building or placing the form is shown
            // with its full text.
            try
            {
                if (url != "")
                {
                    FrmDeskSiteAdmin mForm = new FrmDeskSiteAdmin(url, site, isserver, Frm_ApplicationDesk);
                    DeskFormCollection.Delete(mForm);
                    // A form must stop being top-level before it can be added to another control's
                    // Controls collection; WinForms throws otherwise.
                    mForm.TopLevel = false;
                    mForm.Dock = DockStyle.Fill;
                    Frm_ApplicationDesk.p_Main.Controls.Add(mForm);
                    mForm.Dock = DockStyle.Fill;
                    Frm_ApplicationDesk.LoadAppForm(mForm);
                    mForm.wbadmin.Refresh();
                    Frm_ApplicationDesk.Activate();
                    // The loading indicator is shown after the browser refresh is requested.
                    mForm.webLoading.Visible = true;
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region 服务器站点管理
        public void SiteServerData()
        {
            try
            {
                // The site comes from PublicValue.nowSite. A SiteId that is not a number becomes
                // -1 before the lookup.
                site = Sites.GetSiteInformationByUnifyId(_Convert.StrToLong(PublicValue.nowSite.SiteId, -1),
                    PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    ShoveMessageBox smb = new ShoveMessageBox("对不起，您要管理的站点不存在！\n\n请选择需要管理的站点。",
                        "提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    smb.ShowDialog();
                    return;
                }

                // An empty Url takes the else branch, which offers to complete the site details
                // before anything opens.
                string siteUrl = site.Url;
                string defaultPostUrl1 = "Default.aspx";
                if (siteUrl != "")
                {
                    bool is_open = false;
                    // When FtpClient.conn_error is set, the .ienproj project path is passed
                    // instead of the .eims one. The folder is joined the same way in both cases.
                    if (!FtpClient.conn_error)
                        is_open=PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    else
                        is_open=PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".ienproj" : site.DirectoryPath + "\\" + site.Name + ".ienproj", PublicValue.currentLoginedUser.ID);

                    if (is_open)
                    {
                        #region 记录服务器后台操作日志

                        PublicFunction.Record("网站管理", "请求网站管理后台网址:" + siteUrl);

                        #endregion

                        #region 判断本机时间是否正确
                        string serverTime = PublicFunction.Get_Site_ServerData(site.UnifyId, PublicValue.currentLoginedUser.ID); 
                        
                        if (!String.IsNullOrEmpty(serverTime))
                        {
                            // DateTime.Parse throws on text it cannot read. The outer empty catch
                            // then ends the method with nothing opened.
                            DateTime serverdate = DateTime.Parse(serverTime);
                            DateTime nowdate = DateTime.Now;
                                                       
                            TimeSpan sp = (serverdate - nowdate);
                            if (sp.Minutes >= 5)
                            {
                                ShoveMessageBox shove = new ShoveMessageBox("请检查您电脑的本地时间是否正确", "系统提示",
                                    MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                                shove.ShowDialog();
                                return;
                            }
                        } 
                        #endregion

                        OpenAdmin(siteUrl, site.Company, true);
                    }

                }
                else
                {
                    ShoveMessageBox smb = new ShoveMessageBox("您的域名资料没有完善，不能管理远程数据，您现在要完善吗？",
                        "系统提示", MessageBoxButtons.OKCancel, ShoveMessageBoxIcon.Information);
                    // Only an OK answer opens the details dialog. Its values overwrite the site in
                    // memory before EidtSiteInformation saves them.
                    if (smb.ShowDialog() == DialogResult.OK)
                    {
                        FrmPopupWebsiteInformation window = new FrmPopupWebsiteInformation(site.UnifyId, false, Frm_ApplicationDesk, site.OwnerId == PublicValue.currentLoginedUser.ID);
                        if (window.ShowDialog() == DialogResult.OK)
                        {
                            site.Name = window.SiteName;
                            site.Alias = window.SiteAlias;
                            site.Company = window.SiteCompany;
                            site.SiteType = window.Industy;
                            site.ProvinceId = window.ProvinceId;
                            site.CityId = window.CityId;
                            site.AreaId = window.AreaId;
                            site.DirectoryPath = window.SitePath;
                            site.Url = window.SiteDomain;
                            site.FtpIp = window.FTP_IP;
                            site.FtpUser = window.FTP_User;
                            site.FtpPass = window.FTP_Pass;
                            site.FtpPort = window.FTP_Port;
                            site.FtpRootDir = window.FTP_RootDir;
                            string error_news = "";
                            // The project path uses the name just entered, joined to the folder
                            // with exactly one backslash. A failed save shows error_news and
                            // stops.
                            if (site.EidtSiteInformation(site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", ref error_news))
                            {
                                smb = new ShoveMessageBox("站点信息更新成功!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                                smb.ShowDialog();
                            }
                            else
                            {
                                smb = new ShoveMessageBox(error_news, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                                smb.ShowDialog();
                                return;
                            }

                            // The admin page is opened only when a domain was entered and the
                            // version check passes.
                            if (window.SiteDomain != "")
                            {
                                if(!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                                    return;

                                site.Url = window.SiteDomain;
                                if (PublicFunction.ClientSiteDataManager(ref siteUrl, defaultPostUrl1, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID))
                                    OpenAdmin(siteUrl, site.Company, true);
                            }
                        }
                    }
                }

                //启动远程其它线程
                AppConfig.Initizlize_SSC();
            }
            catch
            {
            }
        }
        #endregion 
        #region 站点操作
        /// <summary>
        /// 站点设计器
        /// </summary>
        public void SiteDesign()
        {
            //更新工程文件当前版本号
            FtpHelper.ReSetClientProject(ref site);
            // Both FtpHelper calls take the site by ref, so site may be a different object
            // afterwards. The null test below sees the result.
            FtpHelper.UpProjectVersionToString(ref site);
            //如果没有站点
            if (site == null)
            {
                // With no site loaded, a designer is opened for a null site whatever nowSite
                // holds.
                if (PublicValue.nowSite.SiteId == "-1")
                {
                    FrmDesigner searchForm = new FrmDesigner(site, Frm_ApplicationDesk);
                    searchForm.Show();
                    return;
                }
                else
                {
                    FrmDesigner frm = new FrmDesigner(site, Frm_ApplicationDesk);
                    frm.Show();
                    return;
                }
            }

            // Sites with Source 1 are designed online. An embedded browser opens at the design
            // gateway and no local designer is used.
            if (site != null && site.Source == 1)
            {
                string designer_url = AppConfig.DesignUrl;
                if (string.IsNullOrEmpty(designer_url))
                    designer_url = "http://portal.example/Account/GeteWay.aspx";

                // The p parameter carries the user id and the current site id, joined by a comma
                // and passed through EncryptString.
                designer_url = String.Format("{0}?p={1}", designer_url,
                    PublicFunction.EncryptString(String.Format("{0},{1}", PublicValue.currentLoginedUser.ID, PublicValue.nowSite.SiteId)));

                FrmISVBrowse from = new FrmISVBrowse(designer_url);
                from.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                from.Dock = System.Windows.Forms.DockStyle.Fill;
                from.TopLevel = false;
                Frm_ApplicationDesk.p_Main.Controls.Add(from);
                Frm_ApplicationDesk.LoadAppForm(from);

                return;
            }

            // UnifyId -1 means there is no stored record. The site is looked up by nowSite's id,
            // and if that also fails, a blank site is created from the empty template.
            if (site.UnifyId == -1)
            {
                site = Sites.GetSiteInformationByUnifyId(_Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    // The empty template is searched for under the application's base folder.
                    // Without it no site can be created and the method stops.
                    string site_path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data\\Templates\\Sites\\System\\Empty");
                    if (!System.IO.Directory.Exists(site_path))
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("未找到空模板暂不能创建站点！", "系统提示",
                            MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        smb.ShowDialog();
                        return;
                    }
                    site = new Sites();
                    site.Alias = "";
                    //不弹出选择框
                    FrmDesigner.IsAutoCreateSite = true;
                    _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                    _frmDesigner.Show();
                    return;
                }
                FrmDesigner frm1 = new FrmDesigner(site, Frm_ApplicationDesk);
                frm1.Show();
                return;
            }
            // Reuses the designer's static instance when there is one. A null or disposed instance
            // is replaced below.
            _frmDesigner = FrmDesigner.mInitialize;
            try
            {
                //如果没有设计器,重新创建
                if (_frmDesigner == null || _frmDesigner.IsDisposed)
                {
                    _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                }

                //没有启动站点
                if (site == null || site.UnifyId == -1)
                {
                    //不弹出选择框
                    FrmDesigner.IsAutoCreateSite = true;
                    _frmDesigner.Show();
                    return;
                }
                else
                {
                    FrmDesigner.IsAutoCreateSite = false;

                    // The UpDateProj result is not used here; the call is made for its effect on
                    // the project file.
                    if (site.DirectoryPath.EndsWith("\\"))
                        PublicFunction.UpDateProj(site.DirectoryPath + site.Name + ".eims");
                    else
                        PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims");

                    //弹出工程选择窗口
                    if (!Directory.Exists(site == null ? "" : site.DirectoryPath) ||
                        !File.Exists((site == null ? "" : site.DirectoryPath) + (site == null ? "" :
                                                                                 "\\" + site.Name + ".eims")))
                    {
                        // The chooser is shown when the site folder or its .eims file is missing.
                        // Its result and the three static choices decide the next step.
                        FrmPopupWebsiteDesign frmwd = new FrmPopupWebsiteDesign(PublicValue.nowSite.SiteName);
                        frmwd.ShowDialog();
                        Frm_ApplicationDesk.shovegif1.Visible = false;
                        // Cancel drops the designer reference and ends without showing anything.
                        if (frmwd.DialogResult == DialogResult.Cancel)
                        {
                            _frmDesigner = null;
                            return;
                        }
                        else if (frmwd.DialogResult == DialogResult.OK)
                        {
                            //修改工程文件的路径
                            if (BrowserLocFile)
                            {
                                string projPath = SelectSitePath();
                                // A cancelled file dialog leaves projPath empty. Control then
                                // falls out of this chain and reaches the Initizlize_SSC and Show
                                // at the end, so the designer appears with no project opened.
                                if (projPath != "")
                                {
                                    if (!UpdateSiteDriectoryPath(projPath, site))
                                    {
                                        return;
                                    }

                                    //站点版本是否正确
                                    if (!CheckSiteVersion(site, site.UnifyId, site.Name, Path.GetDirectoryName(projPath)))
                                        return;

                                    _frmDesigner._sitePath = projPath;
                                    _frmDesigner.Show();
                                    _frmDesigner.OpenProject(projPath, "");
                                    site.DirectoryPath = projPath.Substring(0, projPath.LastIndexOf("\\"));
                                    this.ReadRencentProject(projPath);
                                    //启动远程其它线程
                                    AppConfig.Initizlize_SSC();
                                    return;
                                }
                            }
                            //更新
                            else if (DownLoadSiteFromServer)
                            {
                                // This branch only prepares. It makes sure the site has a folder
                                // and complete FTP details, then returns in every case without
                                // starting a download.
                                isdownftpforemptysite = false;
                                if (site != null)
                                {
                                    if (site.DirectoryPath == "")
                                    {
                                        ShoveMessageBox shoveMessage = new ShoveMessageBox("网站路径不能为空,请指定网站路径。",
                                            "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        shoveMessage.ShowDialog();
                                        // SiteInformation(true) lets the user fill in the folder.
                                        // A cancelled dialog, or a folder that is still empty,
                                        // ends the method.
                                        if (!this.SiteInformation(true))
                                            return;
                                        if (site.DirectoryPath.Trim() == "")
                                            return;
                                    }

                                    // A missing local folder is created before the FTP details are
                                    // checked.
                                    if (!Directory.Exists(site.DirectoryPath))
                                    {
                                        Directory.CreateDirectory(site.DirectoryPath);
                                    }
                                    //FTP参数检查
                                    if (site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "")
                                    {
                                        ShoveMessageBox shoveMessage = new ShoveMessageBox("该网站FTP信息不完整，请正确填写FTP信息。",
                                            "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        shoveMessage.ShowDialog();
                                        return;
                                    }
                                }

                                return;
                            }
                            //在线创建
                            else if (OpenDesignerNoSite)
                            {
                                //不弹出选择框
                                FrmDesigner.IsAutoCreateSite = true;
                                // A fresh designer is created even if one already existed, with
                                // IsAutoCreateSite set beforehand.
                                _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                                _frmDesigner.Show();
                                return;
                            }
                        }
                    }

                    //启动窗口
                    else
                    {
                        //站点版本是否正确
                        if (!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                            return;

                        // The project file is present, so after the version check the existing
                        // designer opens it, with folder and name joined by one backslash.
                        _frmDesigner.Show();
                        _frmDesigner.Activate();
                        _frmDesigner.OpenProject(
                            site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", "");

                        AppConfig.Initizlize_SSC();

                        return;
                    }
                }

                // Reached when the chooser branch did not return: a result other than OK or
                // Cancel, an empty file choice, or OK with all three static choices false.
                AppConfig.Initizlize_SSC();
                _frmDesigner.Show();
                _frmDesigner.Activate();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return;
        }
        /// <summary>
        /// 保存最近的工程记录
        /// </summary>
        /// <param name="path"></param>
        private void ReadRencentProject(string path)
        {
            // The recent list is stored per user under Site_User_Sites_Default_Path. A missing or
            // unreadable file, or any other error, is ignored and the list stays as it was.
            XmlDocument dom = new XmlDocument();

            try
            {
                dom.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID.ToString() + "\\RecentSites.xml");
                XmlNodeList list = dom.ChildNodes[0].ChildNodes;
                bool isExists = false;
                for (int i = 0; i < list.Count; i++)
                {
                    if (((XmlElement)list[i]).GetAttribute("path") == path)
                    {
                        isExists = true;
                        dom.DocumentElement.RemoveChild(list[i]);
                    }
                }

                // The recent list holds at most 7 entries. An existing entry for the path is
                // removed and appended again, so the newest is always last. When the list is full
                // and the path is new, the oldest (first) entry is removed.
                if (list.Count == 7 && !isExists)
                {
                    dom.DocumentElement.RemoveChild(list[0]);
                }

                XmlElement element;
                // The new entry is a Site element whose path attribute holds the project file
                // path, appended at the end of the root element.
                element = dom.CreateElement("Site");
                element.SetAttribute("path", path);
                dom.DocumentElement.AppendChild(element);
                dom.Save(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID.ToString() + "\\RecentSites.xml");
            }
            catch
            {
            }
        }

        /// <summary>
        /// 浏览当前网站
        /// </summary>
        public void SiteViewInBrowser()
        {
            //联动平台：打开域名地址
            if (site.Source == 0)
            {
                //判断域名是否为空 
                if (String.IsNullOrEmpty(site.Url))
                {
                    ShoveMessageBox smb = new ShoveMessageBox("当前网站的域名为空", "系统提示",
                        MessageBoxButtons.OK);
                    smb.ShowDialog();
                    return;
                }

                if (site.Url.Contains("http://") || site.Url.Contains("https://"))
                {
                    System.Diagnostics.Process.Start(site.Url);
                }
                else
                {
                    System.Diagnostics.Process.Start("http://" + site.Url);
                }
            }
            else
            {
                // Other sources show the site information window instead, and only when the
                // network check passes.
                if (!PublicFunction.ClientNetWorkIsConnected())
                {
                    ShoveMessageBox smb = new ShoveMessageBox("请检查当前网路是否正常", "系统提示",
                        MessageBoxButtons.OK);
                    smb.ShowDialog();
                    return;
                }
                FrmSiteInformation frmSiteInformation = new FrmSiteInformation(site);
                frmSiteInformation.ShowDialog();
            }
        }

        /// <summary>
        /// 转让站点
        /// </summary>
        public void SiteTranfer()
        {
            //联动平台计算
            if (site.Source == 1)
            {
                string errormess = string.Empty;
                // The published state is read for the current nowSite id and the site's creator. A
                // null row ends the transfer.
                DataRow sitedata = PublicFunction.DB_Get_Site_SiteInfo(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), site.CreaterId, out errormess);
                if (sitedata == null)
                {
                    ShoveMessageBox shove = new ShoveMessageBox("获取站点信息失败");
                    shove.ShowDialog();
                    return;
                }
                string pc_on = sitedata["pc_on"].ToString();
                string m_on = sitedata["m_on"].ToString();
                string weixin_on = sitedata["weixin_on"].ToString();
                string app_on = sitedata["app_on"].ToString();
                // Transfer is refused unless at least one publishing flag equals "1".
                if (!pc_on.Equals("1") && !m_on.Equals("1") && !weixin_on.Equals("1") && !app_on.Equals("1"))
                {
                    ShoveMessageBox smb = new ShoveMessageBox("站点还未发布，不允许转让！",
                                    "网站转让", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    smb.ShowDialog();
                    return;
                }
            }

            // Ownership is checked against the local t_sites table for the logged-in user.
            DataTable dt = SQLiteHelper.GetDataTable(
                "select UnifyId,OwnerId from t_sites where [UnifyId] = " + site.UnifyId +
                " and OwnerId =" + PublicValue.currentLoginedUser.ID, PublicValue.currentLoginedUser.ID);
            // A matching row means the current user owns the site. The dialog gets the row's
            // UnifyId and OwnerId, each -1 if it cannot be parsed, and Initizlize_SSC reruns only
            // when the dialog returns OK.
            if (dt != null && dt.Rows.Count > 0)
            {
                FrmPopupWebsiteTransfer frmWebsiteTransfer =
                    new FrmPopupWebsiteTransfer(
                        _Convert.StrToLong(dt.Rows[0][0].ToString(), -1),
                        _Convert.StrToLong(dt.Rows[0][1].ToString(), -1), site.Company);
                if (frmWebsiteTransfer.ShowDialog() == DialogResult.OK)
                {
                    AppConfig.Initizlize_SSC();
                }
            }
            else
            {
                ShoveMessageBox smb = new ShoveMessageBox(
                    "网站不存在或者，犀牛云账号：" + PublicValue.currentLoginedUser.ID + " 不是该网站的拥有者",
                    "网站转让错误", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                smb.ShowDialog();
            }
        }

        
        #endregion 

        #region FTP网站管理
        /// <summary>
        /// FTP管理入口
        /// </summary>
        /// <param name="transf_type"></param>
        public void DataTransfer(TransfType transf_type)
        {
            // The site is read again each time so the transfer uses the current FTP details. Every
            // exception lands in the catch below, which reports it and resets the state.
            try
            {
                if (site == null)
                    return;
                //更新工程文件当前版本号
                FtpHelper.UpProjectVersionToString(ref site);
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);

                bool IsBeginOptionFtp = false;
                // The chooser form is created even when it is not shown, because its flag field
                // carries the command into the switch.
                FrmPopupSynchronousData frm_sendermsg = new FrmPopupSynchronousData();
                if (transf_type == TransfType.弹出命令选择窗口)
                {
                    if (frm_sendermsg.ShowDialog() == DialogResult.OK)
                        IsBeginOptionFtp = true;
                    else
                        IsBeginOptionFtp = false;
                }
                else
                {
                    // A command passed in directly skips the chooser dialog, and its enum value
                    // becomes the flag.
                    frm_sendermsg.flag = Convert.ToInt32(transf_type);
                    IsBeginOptionFtp = true;
                }


                if (IsBeginOptionFtp)
                {
                    IsRun = true;
                    // The progress counter, the error text and both path lists are reset before
                    // gathering, so no leftovers from an earlier transfer get mixed in.
                    SiteOptionHelp.GoWidth = 0;
                    //能否中断FTP上传下载操作线程
                    AppConfig.App_System_Ftp_IsExitFtpEvent = false;
                    // Clears the error text so that a message from an earlier job is not reported
                    // for this one.
                    AppConfig.App_System_Ftp_Error_Clear();
                    FilePathCollection.Clear();
                    DirectoryCollection.Clear();
                    // Marks the job running and shows the first progress text before any
                    // confirmation dialog.
                    FtpStartOrther("获取FTP相关信息...");
                    switch (frm_sendermsg.flag)
                    {
                        // Every command asks for confirmation first. Any answer other than Yes
                        // resets the state with FtpEndOrther and returns.
                        case (int)TransfType.上传整站文件:
                            #region 整站文件

                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步整站文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            // The connection is opened only for this single existence check and is
                            // closed right after.
                            ftp_class.OpenConnect();
                            // FileExists returning 1 means the remote database file is present. In
                            // that case the database is not part of the whole-site upload.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = !(ftp_class.FileExists("\\App_Data\\#sd.asmx") == 1);
                            ftp_class.CloseConnect();
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地整个站点目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            TransferType = "整站文件";
                            // Walks the whole local site. Because of the flag set above, #sd.asmx
                            // is included only when the server does not report it present. A
                            // missing local folder makes Directory.GetFiles throw, which ends in
                            // the catch below.
                            this.GetFilePathCollection(site.DirectoryPath, false);
                            #endregion
                            break;

                        case (int)TransfType.上传网页文件:
                            #region 网页文件

                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步网页文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            // The page-only upload never includes the database file, and
                            // GetDirectory skips files in the admin, bin and private folders.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点网页文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            TransferType = "网页文件";
                            this.GetFilePathCollection(site.DirectoryPath, true);
                            #endregion
                            break;

                        case (int)TransfType.上传后台管理文件:
                            #region 后台管理文件

                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步网站数据？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            // The database flag is not set in this branch, so the three folders
                            // are gathered with whatever value it currently holds.
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点后台管理文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // Each call adds its folder and subfolders to DirectoryCollection and
                            // their files to FilePathCollection, in the order Js, Images, Private.
                            this.GetFilePathCollection(site.DirectoryPath + "\\Js", false);
                            this.GetFilePathCollection(site.DirectoryPath + "\\Images", false);
                            this.GetFilePathCollection(site.DirectoryPath + "\\Private", false);
                            TransferType = "网站数据";
                            #endregion
                            break;

                        case (int)TransfType.上传数据库文件:

                            #region 数据库文件
                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步数据库文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点数据库文件";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            this.GetFilePathCollection(site.DirectoryPath + "\\App_Data", false);

                            TransferType = "数据库文件";
                            #endregion
                            break;
                        // The download branches set the database flag from the local #sd.asmx
                        // before listing the server, and GetRemotPathCollection reads the flag
                        // while filtering.
                        case (int)TransfType.下载整站文件:
                            #region 整站更新
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步整站文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            // If the local database file has content it is left out of the
                            // download; it is included only when the file is missing or empty.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = (_FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + @"\App_Data\#sd.asmx")) > 0) ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的所有文件目录";

                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            GetRemotPathCollection("",false);
                            TransferType = "整站文件";
                            #endregion
                            break;

                        case (int)TransfType.下载页面文件:
                            #region 页面更新
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步网页文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = (_FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + @"\App_Data\#sd.asmx")) > 0) ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的网页文件文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // true limits the listing to page files, dropping entries under
                            // admin/, bin/ and private/ below the root.
                            GetRemotPathCollection("", true);
                            TransferType = "网页文件";
                            #endregion
                            break;

                        case (int)TransfType.下载后台管理文件:
                            #region 后台更新
                            if (new ShoveMessageBox("请确认是否，从服务器 向本地同步网站数据？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = (_FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + @"\App_Data\#sd.asmx")) > 0) ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的后台管理文件目录";

                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // Three separate listings are appended to FilePathCollection in the
                            // order Private, Images, Js.
                            GetRemotPathCollection("Private",false);
                            GetRemotPathCollection("Images", false);
                            GetRemotPathCollection("Js", false);
                            TransferType = "网站数据";
                            #endregion
                            break;

                        case (int)TransfType.下载数据库文件:
                            #region 数据库文件更新
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步数据库文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            // Only the database download always includes the database file.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的数据库文件";

                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            GetRemotPathCollection("App_Data",false);
                            TransferType = "数据库文件";
                            #endregion
                            break;
                            
                        case 11:
                            #region 删除FTP上除工程文件之外的所有文件

                            if (new ShoveMessageBox("请确认是否，删除服务器上除工程文件之外的所有文件？", "犀牛云 5 系统提示！", MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的所有文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // Paths collected here are only deleted; they are never downloaded.
                            // Project files are kept by FtpDelete.
                            GetRemotPathCollection(site.FtpRootDir,false);
                            // The delete runs on the calling thread and the method ends here. No
                            // progress window is opened for it.
                            if (FtpDelete(DirectoryCollection, FilePathCollection))
                            {
                                MessageBox.Show("删除成功");
                            }
                            else
                            {
                                MessageBox.Show("删除失败");
                            }

                            FtpEndOrther();
                            return;

                            #endregion
                        default:
                            FtpEndOrther();
                            return;
                    }

                    #region 判断是否已有同步任务
                    // Only one sync may run at a time. The check runs after the path lists are
                    // filled, so those lists stay filled on this return.
                    if ((PublicValue.FtpTask != null) && PublicValue.FtpTask.Count > 0)
                    {
                        ShoveMessageBox shove = new ShoveMessageBox("程序中已经有一个网站正在进行数据同步，请等待或者取消同步", "请稍后!");
                        shove.ShowDialog();
                        return;
                    }
                    #endregion

                    // Replaces FilePathCollection with a copy before the transfer starts.
                    this.ReSetFtpCharset();
                    // Flags 1–4 are the upload commands and 5–8 the download commands, following
                    // the enum order. 0 and 11 already returned in the switch.
                    if (frm_sendermsg.flag > 0 && frm_sendermsg.flag < 5)
                    {
                        // The upload through ftp_class runs right here, before the progress window
                        // is created.
                        this.ShoveFtpUpdateFilesList(this.FilePathCollection);
                        Option_Is_Update = true;
                    }

                    if (frm_sendermsg.flag > 4 && frm_sendermsg.flag < 9)
                    {
                        // The download through ftp_class also runs here. Option_Is_Update records
                        // the direction for the window.
                        ShoveFtpDownloadFilesList(FilePathCollection);
                        Option_Is_Update = false;
                    }

                    // The window receives the shared client, the site and user ids, the direction
                    // and the TransferType label set in the switch.
                    FrmPopupFtpThread frm_Ftp_Work = new FrmPopupFtpThread(ftp_class, site.UnifyId, PublicValue.currentLoginedUser.ID, Option_Is_Update, this.TransferType);
                    // Flags 1 and 5 are the whole-site upload and download; only these turn on the
                    // column-merge thread.
                    if (frm_sendermsg.flag == 1 || frm_sendermsg.flag == 5)
                        frm_Ftp_Work.Is_Merge_Table_Column_Thread_On = true;
                    else
                        frm_Ftp_Work.Is_Merge_Table_Column_Thread_On = false;
                    frm_Ftp_Work.Show();
                    frm_Ftp_Work.Activate();
                    return;
                }
            }
            catch (Exception ex)
            {
                // The exit flag is set so the progress window stops waiting, and the error text is
                // shown before the state is reset.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                // The fixed error text is appended to the exception message.
                AppConfig.App_System_Ftp_Error = ex.Message + "EIMS Error NO:504   网站管理操作异常，请重试.";
                ShowFtpMsgBox();
                FtpEndOrther();
            }

        }

        public void ShoveFtpUpdateFilesList(List<string> client_file_path_lists)
        {
            // Remote names are the local paths with the site folder removed, so "D:\Site\Js\a.js"
            // becomes "\Js\a.js". A null ftp_class stops the loop, and any exception ends it
            // silently, leaving the remaining files unsent.
            try
            {
                SetWebConfigIsLast(ref client_file_path_lists);
                foreach (var item in client_file_path_lists)
                {
                    if (ftp_class == null)
                        return;
                    ftp_class.UploadFile(item.Replace(site.DirectoryPath, ""), item);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Moves every file named web.config (in any case) to the end of the list. The other files
        /// keep their relative order: [a\web.config, b.js, web.config] becomes [b.js, a\web.config,
        /// web.config]. Changing web.config restarts an ASP.NET application, so sending it last has
        /// the restart happen after the other files are on the server.
        /// </summary>
        private void SetWebConfigIsLast(ref List<string> str_list)
        {
            List<string> nofolderlist = new List<string>();
            List<string> folderlist = new List<string>();
            foreach (string s in str_list)
            {
                if (Path.GetFileName(s).ToLower() == "web.config")
                    nofolderlist.Add(s);
                else
                    folderlist.Add(s);
            }
            // The caller's list reference is replaced through ref, not edited in place.
            str_list = folderlist;
            foreach (string s in nofolderlist)
            {
                str_list.Add(s);
            }
        }

        private void SetWebConfigIsLast(List<string> str_list)
        {
        }

        /// <summary>
        /// Uploads one folder through ftp_class, using the local path without the site folder as
        /// the remote name. A null client or any exception does nothing more.
        /// </summary>
        private void ShoveFtpUpdateFile(string client_ftp_path)
        {
            try
            {
                if (ftp_class == null)
                    return;
                ftp_class.UploadDir(client_ftp_path.Replace(site.DirectoryPath, ""), client_ftp_path);
            }
            catch
            {

            }
        }

        public void ShoveFtpDownloadFilesList(List<string> path_on_ftp_list)
        {
            try
            {

                // Each item is a remote full name as collected by GetRemotPathCollection.
                foreach (string item in path_on_ftp_list)
                {
                    if (ftp_class == null)
                        return;
                    string path_local = site.DirectoryPath;
                    string path_ftp = item;
                    // No root is stripped when _rootDir is empty or is a bare "\" or "/". In those
                    // cases the remote path is used as the relative path unchanged.
                    if (_rootDir.Trim() != "" && _rootDir != "\\" && _rootDir != "/")
                    {
                        // The root prefix is cut by length only, so every item here is expected to
                        // begin with _rootDir. With _rootDir "www/", the item "www/Js/a.js"
                        // becomes "Js/a.js".
                        path_ftp = path_ftp.Substring(_rootDir.Length);                        
                    }
                    // Forward slashes left in path_ftp are kept. GetFullPath in
                    // IsUnderSiteDirectory treats them as separators.
                    path_local += @"\" + path_ftp;
                    // A remote entry whose joined local path resolves outside the site folder is
                    // skipped. It is not written anywhere else.
                    if (!IsUnderSiteDirectory(path_local))
                        continue;
                    ftp_class.DownFile(item, path_local);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Both paths are fully resolved, so ".." segments are collapsed before the check. The
        /// trailing separator on the base keeps a sibling folder from matching: "D:\Site2\a.txt"
        /// does not start with "D:\Site\". The comparison ignores case, as Windows paths do.
        /// </summary>
        private bool IsUnderSiteDirectory(string local_path)
        {
            string base_dir = Path.GetFullPath(site.DirectoryPath + "\\");
            string full_path = Path.GetFullPath(local_path);
            return full_path.StartsWith(base_dir, StringComparison.OrdinalIgnoreCase);
        }

        public static bool FtpOptionVersionCheck(ref string error)
        {
            // Returns true when CheckThreeVersionEquals passes. Otherwise it returns false, either
            // with error set when no site is selected or after the modal upgrade window. Any
            // exception also gives false.
            try
            {
                UpgradeClass.GetVersionErrorMsg errorMsg;
                if (!UpgradeClass.CheckThreeVersionEquals(out errorMsg))
                {
                    if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                    {
                        error = "未指定网站";
                        return false;
                    }
                    FrmUpgradeFirst frm_upgradefirst = new FrmUpgradeFirst();
                    frm_upgradefirst.TopLevel = true;
                    frm_upgradefirst.ShowDialog();
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void CheckFtpLink(bool value)
        {
            try
            {
                // The designer's link is changed only while its single instance exists and is not
                // disposed. Errors are ignored.
                if (FrmDesigner.mInitialize!=null && !FrmDesigner.mInitialize.IsDisposed)
                    FrmDesigner.mInitialize.ffile.linkLabel1.Visible = value;
            }
            catch
            {

            }
            
        }

        private static bool is_run = false;
        /// <summary>
        /// Static, so all instances share one running flag.
        /// </summary>
        public static bool IsRun
        {
            get
            {
                return is_run;
            }
            set
            {
                // The setter is serialized through the shared mutex; the getter reads the field
                // directly.
                m_Mutex.WaitOne();
                try
                {
                    is_run = value;
                }
                catch { }
                finally
                {
                    m_Mutex.ReleaseMutex();
                }
            }
        }

        public void FtpStartOrther(string strLabel)
        {
            // Called many times during a job to change the progress text. It does not touch
            // GoWidth.
            IsRun = true;
            GoWidthStr = strLabel;
            CheckFtpLink(true);
        }

        public void FtpEndOrther()
        {
            // Clears the running state, progress, database flag and cancel flag, and hides the
            // designer's FTP link.
            IsRun = false;
            SiteOptionHelp.GoWidth = 0;
            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
            AppConfig.App_System_Ftp_Cancel = false;
            CheckFtpLink(false);
        }

        internal void FtpDownload()
        {
            // Runs on the worker thread started by StartDownLoadSiteAllFile. The direction and
            // cancel flags are reset before anything else.
            Option_Is_Update = false;
            AppConfig.App_System_Ftp_Cancel = false;
            try
            {
                FtpStartOrther("正在进行文件下载操作：系统即将验证网站版本");
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                //版本检查
                bool can_download = FtpHelper.IsCanDownload(site);
                if (can_download)
                {
                    AppConfig.App_System_Ftp_Error_Clear();
                    try
                    {
                        // FTP client errors become the error text instead of ending the method, so
                        // the project updates below can still run.
                        FtpDownloadCheck2(FilePathCollection, _rootDir);
                    }
                    catch (FTP_ClientException ftp_client_ex)
                    {
                        AppConfig.App_System_Ftp_Error = ftp_client_ex.ToString();
                    }
                    // Project path, version and "done" text are updated unless a cancel or exit
                    // came together with an error message.
                    if (!AppConfig.App_System_Ftp_IsExitFtpEvent || AppConfig.App_System_Ftp_Error.Trim() == "")
                    {
                        //修改工程文件路径
                        String projPath;
                        // Folder and name are joined with exactly one backslash before UpDateProj.
                        if (site.DirectoryPath.EndsWith("\\"))
                        {
                            projPath = PublicFunction.UpDateProj(site.DirectoryPath + site.Name + ".eims");
                        }
                        else
                        {
                            projPath = PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims");
                        }
                        // The project file is rewritten with the local folder, and the database
                        // rows are updated to match.
                        UpdateSiteDriectoryPath(projPath, site);
                        //修改保存版本号                         
                        FtpHelper.GetClientVersionForFTP(site);
                        // The site is looked up again from the project path to pass its id, name,
                        // folder and builder version to ChangeClientVersion.
                        Sites ss = Sites.GetSiteInformationByGuid(projPath, PublicValue.currentLoginedUser.ID);
                        if (ss != null)
                            SiteUpdate.ChangeClientVersion(ss.UnifyId.ToString(), ss.Name, ss.DirectoryPath + "\\", PublicValue.currentLoginedUser.ID, ss.SiteBuilderVersion);

                        // The error field also carries the success message.
                        AppConfig.App_System_Ftp_Error = "文件下载完成";
                    }
                }
                else
                {
                    AppConfig.App_System_Ftp_Error = "正在进行下载操作：\r对不起，您不能下载该网站。请排查以下错误：1.FTP上的工程文件不存在，请注意工程文件和数据库文件必须存储在根路径下。2.本地的网站版本高于FTP上的网站版本。3.您不是该网站的拥有者。";
                }                
            }
            catch { }
            finally
            {                
                // Setting the exit flag in finally tells the progress window the worker has ended,
                // whatever the result.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;              
                FtpEndOrther();
            }
        }

        private void FtpDownloadCheck(List<string> file_collection, string _rootDir)
        {
            // Downloads without resuming. It creates local folders from DirectoryCollection,
            // downloads every file, checks each file with FtpTransferFileError and offers one
            // retry pass over the failures. Only the empty test uses file_collection; the loops
            // read the FilePathCollection field.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return;
                FtpStartOrther("正在获取FTP文件目录");
                // A second client, separate from ftp_class, is opened here with the site's details
                // and _rootDir.
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    //遍历目标FTP上的所有目录
                    string local_ftp_path = "";
                    foreach (string s_dir in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        // Replace removes every occurrence of _rootDir, not only a leading one.
                        // With "www/", "www/Js" becomes "Js".
                        if (_rootDir.Trim() != "")
                            local_ftp_path = s_dir.Replace(_rootDir, "");
                        else
                            local_ftp_path = s_dir;

                        // A separator is added when the remainder has no leading backslash.
                        // Example: folder "D:\Site" and "Js" give "D:\Site\Js".
                        string cur_dir = site.DirectoryPath + (local_ftp_path.StartsWith("\\") ? local_ftp_path : "\\" + local_ftp_path);
                        if (!IsUnderSiteDirectory(cur_dir))
                            continue;

                        // Existing folders are left alone. Only missing ones are created, after
                        // doubled backslashes are collapsed.
                        if (!Directory.Exists(cur_dir))
                        {
                            FtpStartOrther("正在获取FTP目录: " + local_ftp_path);
                            Directory.CreateDirectory(cur_dir.Replace("\\\\", "\\"));
                        }
                    }
                    //遍历目标FTP上的所有文件,并从FTP上将文件流读取到本地
                    string s_ftp_file_path2;

                    string local_full_file_path;
                    string local_dir;
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        if (_rootDir.Trim() != "")
                            local_ftp_path = s_ftp_file_path.Replace(_rootDir, "");
                        else
                            local_ftp_path = s_ftp_file_path;

                        // A site folder ending in a backslash is joined directly. Otherwise one
                        // backslash is ensured, and doubled backslashes are collapsed afterwards.
                        if (site.DirectoryPath.EndsWith("\\"))
                        {
                            local_full_file_path = site.DirectoryPath + local_ftp_path;
                        }
                        else
                            local_full_file_path = site.DirectoryPath + (local_ftp_path.StartsWith("\\") ? local_ftp_path : "\\" + local_ftp_path);

                        //替换转义字符
                        local_full_file_path = local_full_file_path.Replace("\\\\", "\\");
                        if (!IsUnderSiteDirectory(local_full_file_path))
                            continue;
                        local_dir = Path.GetDirectoryName(local_full_file_path);
                        if (!Directory.Exists(local_dir))
                        {
                            FtpStartOrther("正在创建本地文件路径: " + s_ftp_file_path);
                            Directory.CreateDirectory(local_dir);
                        }

                        // Each file adds 1000/count to the bar, and at least 1. Example: 250 files
                        // add 4 each and end at 1000. 3 files add 333 each and end at 999. With
                        // 2000 files each adds 1, ending at 2000.
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        GoWidthStr = "正在下载：" + local_ftp_path;

                        // The file is fetched over the connection opened above.
                        ftpc.DownFile(s_ftp_file_path, local_full_file_path, ftp_client);
                    }

                    #region 下载验证
                    // Verification runs after all downloads, checking each local file against its
                    // remote copy and collecting the failures.
                    FilePathTransferError.Clear();
                    foreach (string item in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        s_ftp_file_path2 = item;
                        if (_rootDir.Trim() != "")
                            local_ftp_path = item.Replace(_rootDir, "");
                        else
                            local_ftp_path = item;
                        // The remote side is named as FtpIp, a backslash and the remote path.
                        if (_FtpC.FtpTransferFileError(site.DirectoryPath + "\\" + local_ftp_path, site.FtpIp + "\\" + s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(item);
                        }
                    }
                    // Only a Yes answer retries, and the retry covers only the files that failed.
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("部分文件下载失败,是否重新下载失败的文件", "部分文件下载失败", MessageBoxButtons.YesNo);
                        DialogResult result = smb.ShowDialog();
                        if (result == DialogResult.Yes)
                        {
                            SiteOptionHelp.GoWidth = 0;
                            SiteOptionHelp.GoWidthStr = "";
                            FilePathCollection.Clear();
                            foreach (string item in FilePathTransferError)
                            {
                                FilePathCollection.Add(item);
                            }
                            FtpEndOrther();
                            // The retry is a recursive call on just the failed files. FtpEndOrther
                            // runs first so the state is reset before the new pass.
                            FtpDownloadCheck(FilePathCollection, _rootDir);
                        }
                    }

                    #endregion
                }
            }
            catch (FTP_ClientException)
            {
                // Sets the exit flag and an error text instead of rethrowing. Other exception
                // types are not caught here.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:506   网站下载过程中出现错误!";
            }

            finally
            {
                // The finally also disconnects when the method returned early for an empty list.
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }
        }

        //断点续传下载
        private void FtpDownloadCheck2(List<string> file_collection, string _rootDir)
        {
            // Same flow as FtpDownloadCheck, but each file starts at an offset from
            // get_ftp_offect_for_download, and exceptions inside the file loop are swallowed so
            // that verification still runs.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return;
                FtpStartOrther("正在获取FTP文件目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    //遍历目标FTP上的所有目录
                    string local_ftp_path = "";
                    foreach (string s_dir in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        if (_rootDir.Trim() != "")
                            local_ftp_path = s_dir.Replace(_rootDir, "");
                        else
                            local_ftp_path = s_dir;

                        string cur_dir = site.DirectoryPath + (local_ftp_path.StartsWith("\\") ? local_ftp_path : "\\" + local_ftp_path);
                        if (!IsUnderSiteDirectory(cur_dir))
                            continue;

                        if (!Directory.Exists(cur_dir))
                        {
                            FtpStartOrther("正在获取FTP目录: " + local_ftp_path);
                            Directory.CreateDirectory(cur_dir.Replace("\\\\", "\\"));
                        }
                    }
                    //遍历目标FTP上的所有文件,并从FTP上将文件流读取到本地
                    string s_ftp_file_path2;

                    string local_full_file_path;
                    string local_dir;
                    // This try has an empty catch, so one failing file ends the loop but not the
                    // method.
                    try
                    {
                        foreach (string s_ftp_file_path in FilePathCollection)
                        {
                            if (AppConfig.App_System_Ftp_Cancel)
                                break;
                            if (_rootDir.Trim() != "")
                                local_ftp_path = s_ftp_file_path.Replace(_rootDir, "");
                            else
                                local_ftp_path = s_ftp_file_path;

                            if (site.DirectoryPath.EndsWith("\\"))
                            {
                                local_full_file_path = site.DirectoryPath + local_ftp_path;
                            }
                            else
                                local_full_file_path = site.DirectoryPath + (local_ftp_path.StartsWith("\\") ? local_ftp_path : "\\" + local_ftp_path);

                            //替换转义字符
                            local_full_file_path = local_full_file_path.Replace("\\\\", "\\");
                            if (!IsUnderSiteDirectory(local_full_file_path))
                                continue;
                            local_dir = Path.GetDirectoryName(local_full_file_path);
                            if (!Directory.Exists(local_dir))
                            {
                                FtpStartOrther("正在创建本地文件路径: " + s_ftp_file_path);
                                Directory.CreateDirectory(local_dir);
                            }
                            //获取文件长度 替换为进度条计数
                            int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                            SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                            GoWidthStr = "正在下载：" + local_ftp_path;
                            //附加
                            long offset = get_ftp_offect_for_download(site.FtpIp, site.FtpUser, site.FtpPass, local_full_file_path, s_ftp_file_path);

                            // -3 from the offset lookup means skip. Any other value, including 0,
                            // starts or resumes the download at that offset.
                            if (offset != -3)
                                ftpc.DownFile2(s_ftp_file_path, local_full_file_path, ftp_client, offset);
                        }
                    }
                    catch { }
                    #region 下载验证
                    // Failures are gathered into FilePathTransferError, which is cleared first so
                    // earlier results do not mix in.
                    FilePathTransferError.Clear();
                    foreach (string item in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        s_ftp_file_path2 = item;
                        local_ftp_path = item;
                        if (_rootDir != "")
                            local_ftp_path = item.Replace(_rootDir, "");
                        if (_FtpC.FtpTransferFileError(site.DirectoryPath + "\\" + local_ftp_path, site.FtpIp + "\\" + s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(item);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("部分文件下载失败,是否重新下载失败的文件", "部分文件下载失败", MessageBoxButtons.YesNo);
                        DialogResult result = smb.ShowDialog();
                        if (result == DialogResult.Yes)
                        {
                            // Before a retry the AppConfig state is reset and the progress returns
                            // to 0. FilePathCollection is then refilled with only the failed
                            // files.
                            AppConfig.App_System_Ftp_ReSet_State();
                            SiteOptionHelp.GoWidth = 0;
                            SiteOptionHelp.GoWidthStr = "";
                            FilePathCollection.Clear();
                            foreach (string item in FilePathTransferError)
                            {
                                FilePathCollection.Add(item);
                            }
                            FtpEndOrther();
                            FtpDownloadCheck2(FilePathCollection, _rootDir);
                        }
                    }

                    #endregion
                }
            }
            catch (FTP_ClientException)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:506   网站下载过程中出现错误!";
            }

            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }
        }

        //上传

        public void FtpUpdate()
        {
            // Uploads FilePathCollection with resume support after FtpHelper.IsCanUpDate. The
            // finally resets the state and only then sets the exit flag.
            Option_Is_Update = true;
            AppConfig.App_System_Ftp_Cancel = false;
            try
            {
                FtpStartOrther("正在进行文件上传操作：系统即将验证网站版本");
                bool can_update = FtpHelper.IsCanUpDate(site);
                if (can_update)
                {
                    AppConfig.App_System_Ftp_Error_Clear();
                    FtpUpDateCheck2(FilePathCollection, true); //添加文件
                    string builderVersion = "0";
                    // After an upload the server is told the site's builder version as worked out
                    // from the local site.
                    PublicValue.messageLogics.set_site_builder_version(site.OwnerId, site.UnifyId, ThreadTask.GetTrueBuilderVersion(site.UnifyId), ref builderVersion);
                    AppConfig.App_System_Ftp_Error = "文件上传完成";
                }
                else
                {
                    // A refused upload leaves the files untouched and stores the reason as the
                    // error text.
                    AppConfig.App_System_Ftp_Error = "正在进行文件上传操作：文件上传   网站版本信息不匹配，或者FTP上的网站版本高于本地的网站版本,请将网站下载到本地。";
                }
            }
            catch (Exception ex)
            {
                AppConfig.App_System_Ftp_Error = ex.Message;
            }
            finally
            {
                FtpEndOrther();             
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
            }
        }

        public void FtpUpdate(string basePath)
        {
            // Same as FtpUpdate, except that basePath, not the site folder, is removed from each
            // local path to form the remote one.
            Option_Is_Update = true;
            AppConfig.App_System_Ftp_Cancel = false;
            try
            {
                FtpStartOrther("正在进行文件上传操作：系统即将验证网站版本");
                bool can_update = FtpHelper.IsCanUpDate(site);
                if (can_update)
                {
                    AppConfig.App_System_Ftp_Error_Clear();
                    FtpUpDateCheck2(FilePathCollection, true, basePath); //添加文件
                    string builderVersion = "0";
                    PublicValue.messageLogics.set_site_builder_version(site.OwnerId, site.UnifyId, ThreadTask.GetTrueBuilderVersion(site.UnifyId), ref builderVersion);
                    AppConfig.App_System_Ftp_Error = "文件上传完成";
                }
                else
                {
                    AppConfig.App_System_Ftp_Error = "正在进行文件上传操作：文件上传   网站版本信息不匹配，或者FTP上的网站版本高于本地的网站版本,请将网站下载到本地。";
                }
            }
            catch (Exception ex)
            {
                AppConfig.App_System_Ftp_Error = ex.Message;
            }
            finally
            {
                FtpEndOrther();
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
            }
        }

        public bool FtpUpDateCheck(List<string> file_collection, bool IsCreateDirectory)
        {
            // Uploads whole files without resuming. When IsCreateDirectory is true, folders from
            // DirectoryCollection are created first; the retry pass passes false. Returns false
            // only for an empty list, and true otherwise, even after errors.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return false;
                FtpStartOrther("正在更新FTP目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    if (IsCreateDirectory)
                    {
                        foreach (string s_dir in DirectoryCollection)
                        {
                            if (AppConfig.App_System_Ftp_Cancel)
                                break;
                            // str decides where _rootDir goes: at index 1, after the leading
                            // separator, when more than one character remains, and at index 0 for
                            // an empty or one-character remainder.
                            int str = 0;
                            if (s_dir.Replace(site.DirectoryPath, "").Length > 1)
                                str = 1;
                            // Maps a local path to a remote one: remove the site folder, then put
                            // _rootDir right after the leading separator. Example: DirectoryPath
                            // "D:\Site", _rootDir "www/", "D:\Site\Js" gives "\Js", which becomes
                            // "\www/Js". For the site folder itself the remainder is "" and the
                            // result is just _rootDir.
                            string layer_dir = s_dir.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                            try
                            {
                                if (layer_dir != "")
                                {
                                    FtpStartOrther("正在更新目录" + layer_dir);
                                    // Errors for a single folder, such as one that already exists,
                                    // are ignored so the loop goes on.
                                    ftp_client.CreateDirectory(layer_dir);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                    //遍历本地所有文件,并进行FTP上传操作
                    FilePathTransferError.Clear();
                    // Each file adds to GoWidth before its upload starts.
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        GoWidthStr = "正在上传 " + s_ftp_file_path.Replace(site.DirectoryPath, "..\\");
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        // Same mapping as for folders: "D:\Site\Js\a.js" with root "www/" becomes
                        // "\www/Js\a.js".
                        string layer_file_path = s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);

                        // Uploads the file whole over the connection opened above.
                        ftpc.UpLoadFile(s_ftp_file_path, layer_file_path, ftp_client);
                    }

                    #region 上传验证

                    // Verification compares each local file with FtpIp followed by the mapped
                    // remote path.
                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        string s_ftp_file_path2 = site.FtpIp + s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                        if (_FtpC.FtpTransferFileError(s_ftp_file_path, s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(s_ftp_file_path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult result = smb.ShowDialog();
                        if (result == DialogResult.Yes)
                        {
                            // Yes replaces FilePathCollection with the failed files. GoWidth is
                            // not reset for this retry.
                            FilePathCollection.Clear();
                            foreach (string item in FilePathTransferError)
                            {
                                FilePathCollection.Add(item);
                            }
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            // The retry is a recursive call over the failed files only, without
                            // creating folders.
                            FtpUpDateCheck(FilePathCollection, false);
                        }
                    }
                    #endregion
                }
            }
            catch (FTP_ClientException fcex)
            {
                // An FTP client error sets the exit flag and the error text. Other exception types
                // leave the method after the finally.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;               
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + fcex.Message;
            }

            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }

            return true;
        }

        public void CreateFtpDirectory(List<string> file_collection) //创建FTP目录
        {
            // Creates every folder in DirectoryCollection on the server, using the same mapping as
            // the uploads. The list argument only guards against empty input, and all errors are
            // swallowed.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return;
                FtpStartOrther("正在更新FTP目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    foreach (string s_dir in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int str = 0;
                        if (s_dir.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        string layer_dir = s_dir.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                        try
                        {
                            if (layer_dir != "")
                            {
                                FtpStartOrther("正在更新目录" + layer_dir);
                                ftp_client.CreateDirectory(layer_dir);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }
        }
        //实现单层创建
        public void CreateFtpDirectory(string file_collection, FTP_Client ftp_client)
        {
            // Creates one remote folder over a client the caller has already connected. The
            // connection is not closed here, and all errors are swallowed.
            try
            {
                if (file_collection == null)
                    return;
                FtpStartOrther("正在更新FTP目录");
                if (AppConfig.App_System_Ftp_Cancel) { return; }
                int str = 0;
                if (file_collection.Replace(site.DirectoryPath, "").Length > 1)
                    str = 1;
                // Example: DirectoryPath "D:\Site", _rootDir "www/" and folder "D:\Site\Images"
                // give "\www/Images".
                string layer_dir = file_collection.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                try
                {
                    if (layer_dir != "")
                    {
                        FtpStartOrther("正在更新目录" + layer_dir);
                        ftp_client.CreateDirectory(layer_dir);
                    }
                }
                catch
                {
                }
            }
            catch { }
        }
        //上传添加断点续传
        public bool FtpUpDateCheck2(List<string> file_collection, bool IsCreateDirectory)
        {
            // Resume-capable upload. Each file's offset comes from get_ftp_offect_for_update,
            // where -3 skips the file, and a -4 from UpLoadFile2 creates the parent folder and
            // retries. Verification and a retry over the failures, run only on Yes, follow.
            // Returns false only for an empty list.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return false;
                FtpStartOrther("正在更新FTP目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        GoWidthStr = "正在上传 " + s_ftp_file_path.Replace(site.DirectoryPath, "..\\");
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        // Same local-to-remote mapping as the folder loop. Directories are not
                        // created ahead of time here; a missing folder is handled by the -4 retry
                        // below.
                        string layer_file_path = s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                        //FTP断点代码 

                        FileStream localfile = new FileStream(s_ftp_file_path, FileMode.Open, FileAccess.Read);
                        // The local stream is opened just above, outside this try. An error while
                        // opening it leaves the method after the finally disconnects, and
                        // FtpUpdate stores the message.
                        try
                        {

                            long offset = get_ftp_offect_for_update(site.FtpIp, site.FtpUser, site.FtpPass, s_ftp_file_path, layer_file_path);
                            // The stream is closed before continue; the finally closes it again,
                            // and a second Close on a FileStream has no effect.
                            if (offset == -3)
                            {
                                localfile.Close();
                                continue;
                            }
                            // -4 from UpLoadFile2 is treated as a missing remote folder. The
                            // parent path is created and the upload is retried once with the same
                            // stream and offset.
                            if (ftpc.UpLoadFile2(s_ftp_file_path, layer_file_path, ftp_client, localfile, offset) == -4)
                            {
                                // LastIndexOf("\\") expects at least one backslash in
                                // layer_file_path; the mapped path always begins with one because
                                // the local prefix is removed.
                                ftp_client.CreateDirectory(layer_file_path.Substring(0, layer_file_path.LastIndexOf("\\")));
                                ftpc.UpLoadFile2(s_ftp_file_path, layer_file_path, ftp_client, localfile, offset);
                            }
                        }
                        catch (FTP_ClientException fcex)
                        {
                            // Per-file FTP errors are shown in a message box, and the loop moves
                            // on to the next file.
                            MessageBox.Show(fcex.ToString());
                        }
                        finally
                        {
                            localfile.Close();
                        }                       
                    }
               
                    #region 上传验证

                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        string s_ftp_file_path2 = site.FtpIp + s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                        if (_FtpC.FtpTransferFileError(s_ftp_file_path, s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(s_ftp_file_path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult result = smb.ShowDialog();
                        if (result == DialogResult.Yes)
                        {
                            AppConfig.App_System_Ftp_ReSet_State();
                            FilePathCollection.Clear();
                            foreach (string item in FilePathTransferError)
                            {
                                FilePathCollection.Add(item);
                            }
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            // The retry recursion runs after the AppConfig state is reset. GoWidth
                            // is not reset, so the bar continues from its current value.
                            FtpUpDateCheck2(FilePathCollection, false);
                        }
                    }
                    #endregion
                }
            }
            catch (FTP_ClientException fcex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + fcex.Message;
            }

            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }

            return true;
        }

        public bool FtpUpDateCheck2(List<string> file_collection, bool IsCreateDirectory,string basePath)
        {
            // Unlike the two-argument form, this overload gathers the failures but asks no retry
            // question, so FilePathTransferError is left holding them.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return false;
                FtpStartOrther("正在更新FTP目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        // The progress text shows the path relative to basePath, prefixed with
                        // "..\".
                        GoWidthStr = "正在上传 " + s_ftp_file_path.Replace(basePath, "..\\");
                        int str = 0;
                        if (s_ftp_file_path.Replace(basePath, "").Length > 1)
                            str = 1;
                        // basePath takes the place of the site folder as the part removed from
                        // each local path, so files outside the site folder can be mapped under
                        // _rootDir.
                        string layer_file_path = s_ftp_file_path.Replace(basePath, "").Insert(str, _rootDir);
                        //FTP断点代码 

                        FileStream localfile = new FileStream(s_ftp_file_path, FileMode.Open, FileAccess.Read);
                        try
                        {

                            long offset = get_ftp_offect_for_update(site.FtpIp, site.FtpUser, site.FtpPass, s_ftp_file_path, layer_file_path);
                            if (offset == -3)
                            {
                                localfile.Close();
                                continue;
                            }
                            if (ftpc.UpLoadFile2(s_ftp_file_path, layer_file_path, ftp_client, localfile, offset) == -4)
                            {
                                ftp_client.CreateDirectory(layer_file_path.Substring(0, layer_file_path.LastIndexOf("\\")));
                                ftpc.UpLoadFile2(s_ftp_file_path, layer_file_path, ftp_client, localfile, offset);
                            }
                        }
                        catch (FTP_ClientException fcex)
                        {
                            MessageBox.Show(fcex.ToString());
                        }
                        finally
                        {
                            localfile.Close();
                        }
                    }

                    #region 上传验证

                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int str = 0;
                        if (s_ftp_file_path.Replace(basePath, "").Length > 1)
                            str = 1;
                        string s_ftp_file_path2 = site.FtpIp + s_ftp_file_path.Replace(basePath, "").Insert(str, _rootDir);
                        if (_FtpC.FtpTransferFileError(s_ftp_file_path, s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(s_ftp_file_path);
                        }
                    }
                    
                    #endregion
                }
            }
            catch (FTP_ClientException fcex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + fcex.Message;
            }

            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }

            return true;
        }

        public bool FtpUpDateCheck3(List<string> file_collection, bool IsCreateDirectory)
        {
            // Same steps as FtpUpDateCheck, including the optional folder creation. Its retry pass
            // calls FtpUpDateCheck, not itself.
            FTP_Client ftp_client = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                    return false;
                FtpStartOrther("正在更新FTP目录");
                FtpClient ftpc = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir); //用户名密码

                if (ftpc.Connect(ref ftp_client))
                {
                    if (IsCreateDirectory)
                    {
                        foreach (string s_dir in DirectoryCollection)
                        {
                            if (AppConfig.App_System_Ftp_Cancel)
                                break;
                            int str = 0;
                            if (s_dir.Replace(site.DirectoryPath, "").Length > 1)
                                str = 1;
                            string layer_dir = s_dir.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                            try
                            {
                                if (layer_dir != "")
                                {
                                    FtpStartOrther("正在更新目录" + layer_dir);
                                    ftp_client.CreateDirectory(layer_dir);
                                }
                            }
                            catch
                            {

                            }
                        }
                    }

                    //遍历本地所有文件,并进行FTP上传操作
                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        GoWidthStr = "正在上传 " + s_ftp_file_path.Replace(site.DirectoryPath, "..\\");
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        string layer_file_path = s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);

                        ftpc.UpLoadFile(s_ftp_file_path, layer_file_path, ftp_client);
                    }

                    #region 上传验证

                    FilePathTransferError.Clear();
                    foreach (string s_ftp_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                            break;
                        int str = 0;
                        if (s_ftp_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            str = 1;
                        string s_ftp_file_path2 = site.FtpIp + s_ftp_file_path.Replace(site.DirectoryPath, "").Insert(str, _rootDir);
                        if (_FtpC.FtpTransferFileError(s_ftp_file_path, s_ftp_file_path2, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(s_ftp_file_path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox smb = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult result = smb.ShowDialog();
                        if (result == DialogResult.Yes)
                        {
                            FilePathCollection.Clear();
                            foreach (string item in FilePathTransferError)
                            {
                                FilePathCollection.Add(item);
                            }
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            FtpUpDateCheck(FilePathCollection, false);
                        }
                    }
                    #endregion
                }
            }
            catch (FTP_ClientException fcex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + fcex.Message;
            }

            finally
            {
                if (ftp_client != null)
                    ftp_client.Disconnect();
            }

            return true;
        }

        //取附加偏移量
        private long get_ftp_offect_for_update(string site_ip, string site_user, string site_password, string fileCollectionElement, string remot_file)
        {
            // Return values are 0 = send from the start, a positive value = resume at that byte
            // offset (the remote size), and -3 = skip this file. Any exception also gives 0, so
            // the file is sent whole.
            try
            {
                bool IsDir = false;
                bool er = false;
                // Doubled backslashes are collapsed only inside remot_file, before the ip and
                // separator are put in front.
                string site_file = site_ip + "\\" + remot_file.Replace("\\\\", "\\");
                //文件名中的#转义为%23
                site_file = site_file.Replace("#", "%23");

                long FtpFileLength = 0;
                // The user is asked only while no answer is stored for all files. If the remote
                // file does not exist (er false) or is a directory, the file is sent from the
                // start without asking.
                if (!AppConfig.App_System_Ftp_Is_Allow)
                {
                    // The size query runs only while no stored answer applies to all files.
                    FtpFileLength = _FtpC.GetFileSize(site_file, site_user, site_password, ref IsDir, ref er);
                    if (IsDir || !er)
                        return 0;
                    // The dialog's answer is read from App_System_Ftp_Is_Append in the switch
                    // below.
                    ShowFtpSelect(fileCollectionElement, remot_file);
                }
                // App_System_Ftp_Is_Append holds the user's choice: 0 overwrite, 1 append/resume,
                // 2 skip. Any other value also skips.
                switch (AppConfig.App_System_Ftp_Is_Append)
                {
                    case 0:
                        return 0;
                    case 1:
                        // The remote size is queried again here, because the first query runs only
                        // when the dialog is shown.
                        FtpFileLength = _FtpC.GetFileSize(site_file, site_user, site_password, ref IsDir, ref er);
                        if (System.IO.File.Exists(fileCollectionElement))
                        {
                            FileInfo clinetFileInfo = new FileInfo(fileCollectionElement);
                            // When resuming, a local file shorter than the remote copy is skipped.
                            // Example: local 800 bytes, remote 1000 gives -3; local 1500, remote
                            // 1000 resumes at offset 1000.
                            if (clinetFileInfo.Length < FtpFileLength)
                                return -3; //放弃
                        }
                        return FtpFileLength;
                    case 2:
                        return -3;
                    default:
                        return -3;
                }
            }
            catch
            {
                return 0; //无需附加操作
            }
        }

        private void ShowFtpSelect(string client_file, string remot_file)
        {
            // Asks how to transfer one file pair. Nothing is shown once an answer applies to all
            // files.
            if (!AppConfig.App_System_Ftp_Is_Allow)
            {
                FrmFtpTransferMethod frm_add_choose = new FrmFtpTransferMethod();
                string file = "";
                // Paths longer than 100 characters are shortened to their first 4 characters plus
                // the file name. Example: "D:\S...\a.js".
                if (client_file.Length > 100)
                {
                    file = client_file.Substring(0, 4) +"...\\";
                    file += System.IO.Path.GetFileName(client_file);
                }
                else
                    file = client_file;
                     
                frm_add_choose.lb_old_filename.Text = remot_file;
                frm_add_choose.lb_new_filename.Text = file;

                // The desk form owns the modal dialog. Afterwards ShowFtpMsgBox brings the
                // progress window, if open, forward again.
                frm_add_choose.ShowDialog((IWin32Window)Frm_ApplicationDesk);
                frm_add_choose.Activate();
                ShowFtpMsgBox();
            }
        }

        /// <summary>
        /// The resume offset for a download is the current length of the local file. If there is no
        /// local file it returns 0 with no prompt, and any exception returns -3, which skips the
        /// file.
        /// </summary>
        private long get_ftp_offect_for_download(string site_ip, string site_user, string site_password, string client_file, string remot_file)
        {
            try
            {
                long FtpFileLength = 0;
                if (System.IO.File.Exists(client_file))
                {
                    if (!AppConfig.App_System_Ftp_Is_Allow)
                    {
                        // The arguments are in the opposite order to the upload call, so the
                        // dialog's "old" label shows the local file and its "new" label shows the
                        // remote one.
                        ShowFtpSelect(remot_file, client_file);
                    }
                    FileInfo clinetFileInfo = new FileInfo(client_file);
                    // Example: with a local file of 4096 bytes, choice 1 resumes at 4096, choice 0
                    // restarts at 0, and choice 2 skips.
                    FtpFileLength = clinetFileInfo.Length;
                }
                else
                    return 0;
                switch (AppConfig.App_System_Ftp_Is_Append)
                {
                    case 0:
                        return 0;
                    case 1:
                        return FtpFileLength;
                    case 2:
                        return -3;
                    default:
                        return -3;
                }
            }
            catch
            {
               return -3;
            }
        }

        /// <summary>
        /// Afterwards FilePathCollection is a different List object holding the same paths in the
        /// same order. Code that kept the old reference will not see later changes.
        /// </summary>
        public void ReSetFtpCharset()
        {
            if (FilePathCollection != null)
            {
                List<string> list = new List<string>();
                string s;
                foreach (string item in FilePathCollection)
                {
                    s = item;
                    list.Add(s);
                }
                FilePathCollection = list;
            }
        }

        //获取站点所有的文件路径，除去数据库文件(#sd.asmx文件)

        public void GetRemotPathCollection(string remote_path, bool isonlysitepage)
        {
            // Appends to FilePathCollection without clearing it, from one listing through
            // ftp_class. DirectoryCollection is not filled. A null ftp_class adds nothing, and any
            // exception keeps what was added before it.
            try
            {
                #region 远程路径方式

                if (ftp_class != null)
                {
                    string str = "";
                    ftp_class.OpenConnect();
                    IList<Shove._Net.Ftp.FtpFileInfo> Listinfo = ftp_class.GetFilesDetailList(remote_path, out str);
                    ftp_class.CloseConnect();

                    if (Listinfo != null)
                    {                        
                        foreach (Shove._Net.Ftp.FtpFileInfo item in Listinfo)
                        {
                            //前缀过滤
                            if (isonlysitepage)
                            {
                                string n = item.FullName.ToLower().Trim();
                                // Remote filtering matches the local one: admin/, bin/ and
                                // private/ under the root are skipped when only page files are
                                // wanted. The name is lower-cased before the compare.
                                if (n.StartsWith(_rootDir + "admin/")
                                    || n.StartsWith(_rootDir + "bin/")
                                    || n.StartsWith(_rootDir + "private/".Trim()))
                                    continue;
                            }
                            // The database file is listed only when the database flag is set.
                            if (AppConfig.App_System_Ftp_Is_Can_Sqlite || item.Name.IndexOf("#sd.asmx") < 0)
                            {
                                // Entries of size 0 are never collected, whether empty files or
                                // folders that report no size.
                                if (item.Size != 0) FilePathCollection.Add(item.FullName);
                            }

                        }
                    }
                }

                #endregion
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Lists the server's top folder with FtpWebRequest in binary, active mode and returns the
        /// names. Any error is shown in a message box and gives null.
        /// </summary>
        private string[] GetFtpFileList(string ftp_ip, string ftp_user, string ftp_password, int ftp_port, string remot_path)
        {
            string[] result = null;
            StringBuilder sbFile = new StringBuilder();
            try
            {
                //文件
                string ftpPath = String.Format("ftp://{0}:{1}", ftp_ip, ftp_port.ToString());
                FtpWebRequest fr;
                fr = (FtpWebRequest)WebRequest.Create(new Uri(ftpPath));

                fr.UseBinary = true;
                // UsePassive false selects active mode, in which the server opens the data
                // connection back to the client.
                fr.UsePassive = false;
                fr.Credentials = new NetworkCredential(ftp_user, ftp_password);
                fr.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                WebResponse wr = fr.GetResponse();

                // In each LIST line the size is read as the 5th field from the end and the name as
                // the last field. Zero-size names containing a dot are skipped.
                using (StreamReader stream = new StreamReader(wr.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")))
                {
                    string line = stream.ReadLine();
                    while (line != null)
                    {
                        string[] parts = line.Split(new char[] { ' ' });
                        // Counting from the end skips the permission, link, owner and group
                        // columns at the front. The last five fields are size, month, day, time
                        // and name.
                        long size = _Convert.StrToLong(parts[parts.Length - 5], 0);
                        string name = parts[parts.Length - 1];
                        if (size == 0 && name.IndexOf(".") > 0)
                        {
                            line = stream.ReadLine();
                            continue;
                        }                        
                        sbFile.Append(name);
                        sbFile.Append("\n");
                        line = stream.ReadLine();
                    }
                    // Removes the final newline. With no accepted lines, LastIndexOf returns -1,
                    // Remove throws, and the catch returns null.
                    sbFile.Remove(sbFile.ToString().LastIndexOf('\n'), 1);
                }
                wr.Close();
                return sbFile.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                result = null;
            }

            return result;
        }

        //是否是数据库文件,返回的是允许返回,还是不允许返回.
        public bool DataBaseReadOnly(string file_name, bool read_only, ref bool is_database)
        {
            // Returns whether the file may be transferred, and is_database reports whether it was
            // treated as the database. Any exception gives false and leaves is_database unchanged.
            try
            {
                // With the database flag off, every file is allowed and none counts as the
                // database.
                if (AppConfig.App_System_Ftp_Is_Can_Sqlite)
                {
                    // IndexOf matches any name containing "sd.asmx", not only "#sd.asmx".
                    if (file_name.IndexOf("sd.asmx") >= 0)
                    {
                        is_database = true;
                        // A database file is allowed only if the site's help page accepts the
                        // read-only notice.
                        return PostBankOfHelp(true);
                    }
                    else
                        is_database = false;
                }
                else
                {
                    is_database = false;
                    return true;
                }
            }
            catch
            {
                return false;
            }
            is_database = false;
            return true;

        }

        /// <summary>
        /// 删除FTP上除工程文件和解决方案文件之外的所有文件
        /// </summary>
        private bool FtpDelete(List<string> DirectoryCollection, List<string> FileCollection)
        {
            // Deletes the listed files, skipping project files, then the listed folders.
            // FtpEndOrther resets the state on success; any exception returns false without it.
            try
            {
                FtpStartOrther("正在删除FTP上除工程文件之外的所有文件");
                //建立连接
                FtpClient ftpC = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);
                FTP_Client ftpClient = new FTP_Client();
                if (ftpC.Connect(ref ftpClient))
                {
                    //删除文件
                    foreach (string item in FileCollection)
                    {                        
                        // The progress step is divided by FilePathCollection's count, which is the
                        // same list DataTransfer passes as FileCollection.
                        int percent = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        SiteOptionHelp.GoWidth += (1000 / percent) <= 0 ? 1 : 1000 / percent;
                        GoWidthStr = item;
                        // Project files ending in .eims or .ienproj are never deleted. The length
                        // checks keep Substring from going past the start of short names.
                        if ((item.Length >= 5) && (item.ToLower().Substring(item.Length-5) == ".eims"
                            || (item.Length>= 8 && item.ToLower().Substring(item.Length-8) == ".ienproj")))
                            continue;
                        // Deletion goes through the FTP_Client opened above, not through
                        // ftp_class.
                        ftpClient.DeleteFile(item);
                    }

                    //删除目录
                    foreach (string item in DirectoryCollection)
                    {
                        // Folders are removed after all files, in list order.
                        ftpClient.DeleteDirectory(item);
                    }
                }
                FtpEndOrther();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取站点路径下所有文件路径
        /// </summary>
        /// <param name="strPath"></param>
        public void GetFilePathCollection(string strPath, bool isonlysitepage)
        {
            // Appends to FilePathCollection and DirectoryCollection. Callers clear them first, as
            // DataTransfer does.
            GetDirectory(strPath, this.FilePathCollection, isonlysitepage);
            // The database flag is cleared after local files are collected, so a decision made by
            // the caller applies only to this collection.
            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
        }

        /// <summary>
        /// 获取本地目录中文件名称
        /// </summary>
        /// <param name="strFromPath"></param>
        /// <param name="fileCollection"></param>
        public void GetDirectory(string strFromPath, List<string> fileCollection, bool isonlysitepage)
        {
            // Recursive depth-first walk. Files are taken folder by folder, and subfolders are
            // visited in the order GetDirectories returns them.
            string[] strFiles = Directory.GetFiles(strFromPath);
            string sqlitePath = "";

            for (int i = 0; i < strFiles.Length; i++)
            {
                if (isonlysitepage)
                {
                    // Folders under admin, bin and private are left out when only page files are
                    // wanted. The check runs inside the file loop, so it applies only to folders
                    // that contain files.
                    if (strFromPath.ToLower().IndexOf(this.site.DirectoryPath.ToLower() + "\\admin") > -1) return;
                    if (strFromPath.ToLower().IndexOf(this.site.DirectoryPath.ToLower() + "\\bin") > -1) return;
                    if (strFromPath.ToLower().IndexOf(this.site.DirectoryPath.ToLower() + "\\private") > -1) return;
                }

                string fileName = strFiles[i].Substring(strFiles[i].LastIndexOf("\\") + 1, strFiles[i].Length - (strFiles[i].LastIndexOf("\\") + 1));

                // Files are stored as full paths.
                string file_path = Path.GetFullPath(strFiles[i]);

                // The database file is put aside and added after the folder's other files, so
                // within its folder it is always sent last.
                if (AppConfig.App_System_Ftp_Is_Can_Sqlite || Path.GetFileName(file_path) != "#sd.asmx")
                {
                    if (Path.GetFileName(file_path) == "#sd.asmx")
                    {
                        sqlitePath = file_path;
                    }
                    else
                    {
                        //防止因为几个文本框输入错误而产生的空文件
                        if (_FtpC.UpFileSizeZero(file_path) > 0)
                            FilePathCollection.Add(file_path);
                    }
                }                                
            }
            // After the loop, the database file, if it was set aside, is appended last for this
            // folder.
            if (sqlitePath.Trim() != "")
                FilePathCollection.Add(sqlitePath);

            // Each visited folder is recorded before its subfolders, so parents come before
            // children when folders are created remotely.
            DirectoryCollection.Add(Path.GetFullPath(strFromPath));

            DirectoryInfo directoryInfo = new DirectoryInfo(strFromPath);
            DirectoryInfo[] directoryArray = directoryInfo.GetDirectories();
            for (int i = 0; i < directoryArray.Length; i++)
            {
                // Child paths are built from strFromPath before any GetFullPath, so the recursion
                // follows the form the caller gave for the root.
                string directoryPath = strFromPath + "\\" + directoryArray[i].ToString();
                string directoryName = directoryPath.Substring(directoryPath.LastIndexOf("\\") + 1, directoryPath.Length - (directoryPath.LastIndexOf("\\") + 1));
                GetDirectory(directoryPath, this.FilePathCollection,isonlysitepage);
            }

        }

        #region 远程网址上传文件
        /// <summary>
        /// Uploads one file to uploadUrl with FtpWebRequest in 1024-byte chunks and returns the
        /// server's status code. URI, I/O and web errors give FtpStatusCode.Undefined, and the
        /// finally closes whatever was opened.
        /// </summary>
        private FtpStatusCode UploadFun(string fileName, string uploadUrl)
        {
            Stream requestStream = null;
            FileStream fileStream = null;
            FtpWebResponse uploadResponse = null;
            try
            {
                FtpWebRequest uploadRequest = (FtpWebRequest)WebRequest.Create(uploadUrl);
                uploadRequest.Method = WebRequestMethods.Ftp.UploadFile;
                // A null Proxy makes the request go straight to the server.
                uploadRequest.Proxy = null;
                NetworkCredential credential = new NetworkCredential();
                credential.UserName = site.FtpUser;
                credential.Password = site.FtpPass;
                uploadRequest.Credentials = credential;
                requestStream = uploadRequest.GetRequestStream();
                fileStream = File.Open(fileName, FileMode.Open);
                byte[] buffer = new byte[1024];
                int bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                while (bytesRead != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                    bytesRead = fileStream.Read(buffer, 0, buffer.Length);
                }
                // Closing the request stream completes the upload, and GetResponse then returns
                // the final status.
                requestStream.Close();
                uploadResponse = (FtpWebResponse)uploadRequest.GetResponse();
                return uploadResponse.StatusCode;
            }
            catch (UriFormatException)
            {
            }
            catch (IOException)
            {
            }
            catch (WebException)
            {
            }
            finally
            {
                if (uploadResponse != null) uploadResponse.Close();
                if (fileStream != null) fileStream.Close();
                if (requestStream != null) requestStream.Close();
            }
            return FtpStatusCode.Undefined;
        }
        #endregion

        #region Ftp 本地不可用
        /// <summary>
        /// FTP可用性检测
        /// </summary>
        public bool Ftp_DataBase_Exists()
        {
            // Incomplete FTP details give false without contacting the server.
            if (site == null || site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "")
                return false;

            bool IsDir = false;
            bool error = false;
            // The remote path is the FTP root followed by \App_Data\#sd.asmx, with doubled
            // backslashes collapsed. Example: root "www\" gives "www\App_Data\#sd.asmx".
            long file_length = _FtpC.GetFileSize(site.FtpIp, (site.FtpRootDir + "\\App_Data\\#sd.asmx").Replace("\\\\", "\\"), site.FtpUser, site.FtpPass, site.FtpPort, ref IsDir, ref error);
            // True only when a non-zero length comes back and the error flag is set by the size
            // query.
            if (file_length != 0)
            {
                if (error)
                {
                    return true;
                }                
            }
            return false;            
        }
        #endregion

        /// <summary>
        /// Set-only. It enables or disables the designer's four upload and download buttons, and
        /// does nothing when no designer instance exists.
        /// </summary>
        public static bool FtpEnable
        {
            set
            {
                if (FrmDesigner.mInitialize==null)
                    return;
                FrmDesigner.mInitialize.ffile.tsbUpFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbUpAllFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbDownFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbDownAllFile.Enabled = value;
            }
        }

        public void StartDownLoadSiteAllFile(string client_project_path)
        {
            FilePathCollection.Clear();
            // Both lists are cleared so only the remote listing below is downloaded.
            DirectoryCollection.Clear();

            //获取FTP上的所有文件
            GetRemotPathCollection(site.FtpRootDir, true);
            FtpStartOrther("正在启动FTP下载线程");
            //创建线程进行下载操作 
            Thread th = new Thread(FtpDownload);
            // Turns off, for all controls in the process, the check that reports access from a
            // thread other than the one that created the control, so the worker can touch forms.
            Control.CheckForIllegalCrossThreadCalls = false;
            th.Start();
            return;
        }

        public static bool ShowFtpMsgBox()
        {
            // Returns whether the progress window is open. Hide followed by Show brings it
            // forward.
            FormCollection ftpWindow = Application.OpenForms;
            foreach (Form open_form in ftpWindow)
            {
                if (open_form.Name == "FrmPopupFtpThread")
                {
                    open_form.Hide();
                    open_form.Show();                    
                    open_form.Activate();
                    return true;
                }
            } 
            return false;
        }

        //刷新虚拟目录
        private void RefreshCache(FtpClass ftp)
        {
            // Nothing happens if OpenConnect fails.
            if (ftp.OpenConnect())
            {
                try
                {
                    // Renaming web.config away and back, with a 500 ms pause, makes the server
                    // reload the site. On failure the name is put back.
                    ftp.ReNameFile("web.config", "web.config.back");
                    Thread.Sleep(500);
                    ftp.ReNameFile("web.config.back", "web.config");
                }
                catch
                {
                    ftp.ReNameFile("web.config.back", "web.config");
                }
            }
        }

        //修改工程文件
        public bool SiteInformation(bool IsCanFtpDownload)
        {
            // Edits the site through a modal dialog, saves the details to the server and the local
            // tables, and refreshes the FTP state. Returns false when the dialog is cancelled or
            // saving fails.
            FrmPopupWebsiteInformation window = new FrmPopupWebsiteInformation(site.UnifyId, false, Frm_ApplicationDesk, site.OwnerId == PublicValue.currentLoginedUser.ID);
            //不是工程
            window.IsEmptyProject = IsCanFtpDownload;
            // Nothing on the site changes unless the dialog returns OK.
            if (window.ShowDialog() != DialogResult.OK)
                return false;

            site.Name = window.SiteName;
            site.Alias = window.SiteAlias;
            site.Company = window.SiteCompany;
            site.SiteType = window.Industy;
            site.ProvinceId = window.ProvinceId;
            site.CityId = window.CityId;
            site.AreaId = window.AreaId;            
            site.DirectoryPath = window.SitePath;
            site.Url = window.SiteDomain;
            site.m_Domain = window.MobileDomain;
            site.FtpIp = window.FTP_IP;
            site.FtpUser = window.FTP_User;
            site.FtpPass = window.FTP_Pass;
            site.FtpPort = window.FTP_Port;
            site.FtpRootDir = window.FTP_RootDir;

            string error = "";
            // The edited details are sent to the server before the project file is touched.
            PublicValue.messageLogics.edit_site_infomation(PublicValue.currentLoginedUser.ID, site.UnifyId,
                site.Name, site.Alias, site.Description,
                site.Company, site.SiteType, site.ProvinceId, site.CityId, site.AreaId, site.Url, site.m_Domain,
                site.FtpIp, site.FtpPort, site.FtpUser, site.FtpPass, site.FtpRootDir, ref error);

            string edit_error = "";
            // The project path is built from the new folder and name, then passed through
            // UpDateProj.
            string projPath = window.SitePath.EndsWith("\\") ? window.SitePath + site.Name + ".eims" : window.SitePath + "\\" + site.Name + ".eims";
            projPath = PublicFunction.UpDateProj(projPath);
            // The project file's folder is updated before checking whether it exists.
            UpdateSiteDriectoryPath(projPath, site);

            //工程文件不存在
            if (!File.Exists(projPath))
            {
                // The project file is missing. The folder is stored, the project and version files
                // are checked on FTP, the details are saved, and the server cache is refreshed.
                isdownftpforemptysite = true;
                // Only absolute drive paths, with ":" after the first character, are written to
                // the database here.
                if (projPath.Trim() != "" && projPath.IndexOf(":") > 0)
                {
                    SQLiteHelper.ExecuteNonQuery(
                        "update t_sites set DirectoryPath = '" + Path.GetDirectoryName(projPath).Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                    SQLiteHelper.ExecuteNonQuery(
                        "update t_usesites set DirectoryPath = '" + Path.GetDirectoryName(projPath).Replace("'", "''") + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                    FtpHelper.CheckFtPProjectFile(site);
                    FtpHelper.UpProjectVersionToString(ref site);
                }

                if (!site.EidtSiteInformation(projPath, ref edit_error))
                {
                    ShoveMessageBox esmb = new ShoveMessageBox(edit_error, "系统提示");
                    esmb.ShowDialog();
                    return false;
                }

                ShoveMessageBox ssmb = new ShoveMessageBox("站点信息编辑成功。", "系统提示",
                    MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                ssmb.ShowDialog();

                // The site is read again so that the new client uses the FTP details just saved.
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                // The key is built the same way as in ConnectionFTP. The extra true argument is
                // the only difference from the shared instance.
                string class_description = site.UnifyId.ToString() + "_" + Security.MD5(site.UnifyId + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort).ToLower();
                FtpClass ftp = new FtpClass(class_description, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, true);
                RefreshCache(ftp);
                return true;
            }

            if (!site.EidtSiteInformation(projPath, ref edit_error))
            {
                ShoveMessageBox smb = new ShoveMessageBox(edit_error, "系统提示");
                smb.ShowDialog();
                return false;
            }

            // With a designer open, its FTP buttons are enabled only when the IP, user, password,
            // port text and root are all non-empty.
            if (FrmDesigner.mInitialize != null)
            {
                if (site.FtpIp != "" && site.FtpUser != "" && site.FtpPass != ""
                    && site.FtpPort.ToString() != "" && site.FtpRootDir != "")
                {
                    FrmDesigner.mInitialize.ffile.tsbUpFile.Enabled = true;
                    FrmDesigner.mInitialize.ffile.tsbUpAllFile.Enabled = true;
                    FrmDesigner.mInitialize.ffile.tsbDownFile.Enabled = true;
                    FrmDesigner.mInitialize.ffile.tsbDownAllFile.Enabled = true;
                }
                else
                {
                    FrmDesigner.mInitialize.ffile.tsbUpFile.Enabled = false;
                    FrmDesigner.mInitialize.ffile.tsbUpAllFile.Enabled = false;
                    FrmDesigner.mInitialize.ffile.tsbDownFile.Enabled = false;
                    FrmDesigner.mInitialize.ffile.tsbDownAllFile.Enabled = false;
                }
            }

            ShoveMessageBox sssmb = new ShoveMessageBox("站点信息编辑成功。", "系统提示",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            sssmb.ShowDialog();
            // Initizlize_SSC runs only on this path, not after the missing-project branch.
            AppConfig.Initizlize_SSC();

            return true;
        }

        /// <summary>
        /// 站点在线申请
        /// </summary>
        public void SiteForMobileApply()
        {
        }


        /// <summary>
        /// 通知资源管理平台建立新的站点/修改新的站点/
        /// </summary>
        /// <returns></returns>
        public bool PostBankOfHelp(bool  DatabaseReadOnly)
        {
            // Returns true without contacting anything when there is no site or no Url.
            if (site != null && site.Url != "")
            {
                try
                {
                    // A scheme is added when missing and a trailing "/" is removed before the path
                    // is appended.
                    string WW = site.Url.ToLower().StartsWith("http://") || site.Url.ToLower().StartsWith("https://") ? site.Url : "http://"+site.Url;
                    string EIMS = WW.TrimEnd('/');
                    string ww = FrmDeskSiteAdmin.GetURlHTML(EIMS + "/Admin/Others/BankOfHelp.aspx?webcon=" + (DatabaseReadOnly ? "true" : "false"));
                    // An empty reply or one containing "errorpost" gives false. "passpost" gives
                    // true, and any other reply also gives true.
                    if (ww == null || ww == "" || ww.IndexOf("errorpost") >= 0)
                    {
                        return false;
                    }
                    else if (ww.IndexOf("passpost") >= 0)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 通知源管理平台,用于判断一个空项的是否能跳转,跳转意味着资源管理平台上的信息是完整的。
        /// </summary>
        /// <param name="site_url">网站域名，eg www.example.com</param>
        /// <returns></returns>
        public static bool Is_WWW_Can_Run(string site_url)
        {
            try
            {
                if (site_url == null || site_url == "")
                    return false;

                string ww = FrmDeskSiteAdmin.GetURlHTML("http://" + site_url.Replace("http://", "") + "/Admin/Others/BankOfHelp.aspx");
                if (ww == null || ww == "" || ww.IndexOf("errorpost") <= 0)
                    return false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Set by InitializeData. It is either empty or the FTP root followed by "/".
        /// </summary>
        private string _rootDir = "";

        /// <summary>
        /// Filled by the verification passes. The retry paths copy it into FilePathCollection.
        /// </summary>
        public List<string> FilePathTransferError = new List<string>();        // FTP传输过程中出现错误的文件列表
        /// <summary>
        /// Written by GetDirectory and GetRemotPathCollection, and read by every transfer loop.
        /// DataTransfer and StartDownLoadSiteAllFile clear it before gathering.
        /// </summary>
        public List<string> FilePathCollection = new List<string>();            // 站点文件路径集合
        /// <summary>
        /// Local folders from GetDirectory, with parents before children. The download and
        /// folder-creation loops read it.
        /// </summary>
        public List<string> DirectoryCollection = new List<string>();           // 目录集合
        /// <summary>
        /// Static progress counter. Each file adds 1000 / count, at least 1, so a full pass ends
        /// near 1000. FtpEndOrther sets it back to 0.
        /// </summary>
        public static int GoWidth = 0;
        /// <summary>
        /// Static text shown with the progress. FtpStartOrther and each transfer loop replace it.
        /// </summary>
        public static string GoWidthStr = "";
        /// <summary>
        /// Only IsRun's setter takes this mutex. ReleaseMutex in the finally must run on the same
        /// thread that waited.
        /// </summary>
        private static Mutex m_Mutex = new Mutex();
        //当前操作传输的类型，是文件还是目录的标示。
        public string TransferType = "";
        /// <summary>
        /// Static direction flag, true for uploads. DataTransfer, FtpDownload and FtpUpdate set it,
        /// and it is passed to the progress window.
        /// </summary>
        private static bool Option_Is_Update = false;
        #endregion
    }
    #endregion
}
