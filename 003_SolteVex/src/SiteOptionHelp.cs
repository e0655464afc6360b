/*
 * Runs the desktop client's per-site actions. A static hit test turns a pointer position over a
 * toolbar image into an action code. Instance methods open a local or remote site's admin page,
 * open the template designer, show a site in a browser, hand a site to another owner, or sync site
 * files with the site's FTP server. InitializeData must run first: it stores the Sites record,
 * builds or keeps the FtpClass object through ConnectionFTP, and derives _rootDir, which the path
 * mapping in the transfer methods relies on. DataTransfer and StartDownLoadSiteAllFile fill
 * FilePathCollection and DirectoryCollection, and the upload and download methods then walk those
 * lists. Progress and running state live in static fields and AppConfig flags, so all instances
 * and the download worker thread share them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Data;
using System.Net;
using System.Threading;
using SolteVex.MessageClient;
using System.Data.Common;
using SolteVex.MessageTrans;
using System.Collections;
using SolteVex.ManageWebsite;
using SolteVex.SystemForms;
using LumiSoft.Net.FTP.Client;

namespace SolteVex
{
    /// <summary>
    /// 站点管理帮助类
    /// </summary>
    public partial class SiteOptionHelp
    {
        #region GetOptionItem 相关
        /// <summary>
        /// Designer window this helper drives. SiteDesign assigns it, either from the shared
        /// FrmDesigner.mInitialize or as a new FrmDesigner, before calling Show and OpenProject on
        /// it. The Cancel path of the missing-project dialog sets it back to null.
        /// </summary>
        private FrmDesigner _frmDesigner;
        /// <summary>
        /// Hit-test inputs written by SetLocation and read by X, Y and GetOptionItem. They are
        /// static, so one SetLocation call is seen by every instance, and the most recent call
        /// wins.
        /// </summary>
        private static int xblank;
        private static int yblank;
        private static int xcurrent;
        private static int ycurrent;
        private static int imagetype;
        /// <summary>
        /// Main desktop window passed in by InitializeData. OpenAdmin and SiteDesign embed child
        /// forms in its p_Main panel, and ShowFtpSelect uses it as the owner of the transfer-method
        /// dialog.
        /// </summary>
        private FrmApplicationDesk Frm_ApplicationDesk;
        private int currType;

        private static int x = 0;
        private static int y = 0;
        //获取当前鼠标所在图片的位置
        public static void SetLocation(int x_blank, int y_blank, int x_current, int y_current, int image_type)
        {
            // Stores the image origin and the pointer position. X and Y are later computed as
            // current minus blank, so both pairs must be in the same coordinate space. Example:
            // blank (100, 50) and current (140, 68) give X = 40 and Y = 18.
            xblank = x_blank;
            yblank = y_blank;
            xcurrent = x_current;
            ycurrent = y_current;
            imagetype = image_type;
        }
        /// <summary>
        /// Horizontal offset of the pointer from the image origin. It is negative when the pointer
        /// is left of the origin, and a negative value falls outside every hit span in
        /// GetOptionItem.
        /// </summary>
        private static int X
        {
            get { return xcurrent - xblank; }
        }
        private static int Y
        {
            get { return ycurrent - yblank; }
        }
        /// <summary>
        /// Static mode flags that callers set before SiteDesign runs. When a site's folder or
        /// project file is missing and the user confirms FrmPopupWebsiteDesign, SiteDesign checks
        /// BrowserLocFile first, then DownLoadSiteFromServer, then this flag, and takes the first
        /// branch whose flag is true.
        /// </summary>
        private static bool _openDesignerNosite = false;
        public static bool OpenDesignerNoSite
        {
            get { return SiteOptionHelp._openDesignerNosite; }
            set { SiteOptionHelp._openDesignerNosite = value; }
        }
        /// <summary>
        /// When true, SiteDesign prepares the local folder for an FTP download: it asks for a path
        /// if none is set, creates the folder and checks the FTP fields. It then returns without
        /// opening the designer.
        /// </summary>
        private static bool _downLoadSiteFromServer = false;
        public static bool DownLoadSiteFromServer
        {
            get { return _downLoadSiteFromServer; }
            set { _downLoadSiteFromServer = value; }
        }
        /// <summary>
        /// When true, SiteDesign lets the user pick a project file and opens that file in the
        /// designer.
        /// </summary>
        private static bool _browserLocFile = false;
        public static bool BrowserLocFile
        {
            get { return _browserLocFile; }
            set { _browserLocFile = value; }
        }
        //获取在操作图片的哪一个位置
        public static int GetOptionItem
        {
            // Maps the recorded offset to an action code for the current image type, and returns 0
            // on a miss. X bounds are exclusive. Row bounds are inclusive for types 0 to 2. Within
            // a row the spans are tested left to right, and the first one that contains X decides
            // the result.
            get
            {
                switch (imagetype)
                {
                    case 0:
                        // Example for image type 0: SetLocation(100, 50, 190, 66, 0) gives X = 90
                        // and Y = 16. That lies in the local row and inside 77 < X < 125, so the
                        // result is 2.
                        if (Y >= 12 && Y <= 25) //本地
                        {
                            if (X > 3 && X < 65)//新建网站
                            {
                                return 1;
                            }
                            if (X > 77 && X < 125)//打开站点
                            {
                                return 2;
                            }
                            if (X > 135 && X < 183)//删除站点
                            {
                                return 3;
                            }
                        }
                        // The remote row starts at 27, so Y = 26 lies between the two rows and
                        // falls through to 0. The rows do not overlap, so a point that misses
                        // every span in the local row cannot match here.
                        if (Y >= 27 && Y <= 40)//远程
                        {
                            if (X > 3 && X < 29)//首页
                            {
                                return 8;
                            }
                            if (X > 40 && X < 64)//修改
                            {
                                return 6;
                            }
                            if (X > 74 && X < 98)//访问
                            {
                                return 7;
                            }
                            if (X > 110 && X < 158)//管理
                            {
                                return 4;
                            }
                            // The last remote span covers X 169 to 215. X values in the gaps
                            // between spans, such as 65 to 77, reach the break and the method
                            // returns 0.
                            if (X > 168 && X < 216)//手机网站
                            {
                                return 5;
                            }
                        }
                        break;
                    // Type 1 has the same local row as type 0, but only the first two remote spans
                    // respond. For example, X = 80 in the remote row returns 0 here, while it
                    // returns 7 for type 0.
                    case 1:
                        if (Y >= 12 && Y <= 25) //本地
                        {
                            if (X > 3 && X < 65)//新建网站
                            {
                                return 1;
                            }
                            if (X > 77 && X < 125)//打开站点
                            {
                                return 2;
                            }
                            if (X > 135 && X < 183)//删除站点
                            {
                                return 3;
                            }
                        }
                        if (Y >= 27 && Y <= 40)//远程
                        {
                            if (X > 3 && X < 29)//首页
                            {
                                return 8;
                            }
                            if (X > 40 && X < 64)//修改
                            {
                                return 6;
                            }
                        }
                        break;
                    case 2:
                        // Type 2 uses three rows joined by else-if: 7 to 18, 20 to 31 and 33 to
                        // 44. Both the remote row's last span and the third row's only span return
                        // 10.
                        if (Y >= 7 && Y <= 18)// 本地
                        {
                            if (X > 3 && X < 65)//新建网站
                            {
                                return 1;
                            }
                            if (X > 77 && X < 125)//打开站点
                            {
                                return 2;
                            }
                            if (X > 135 && X < 183)//删除站点
                            {
                                return 3;
                            }
                        }
                        else if (Y >= 20 && Y <= 31)//远程
                        {
                            if (X > 3 && X < 29)//首页
                            {
                                return 8;
                            }
                            if (X > 40 && X < 64)//修改
                            {
                                return 6;
                            }
                            if (X > 74 && X < 98)//访问
                            {
                                return 7;
                            }
                            if (X > 110 && X < 158)//管理
                            {
                                return 4;
                            }
                            // This span is narrower than the type 0 span at the same place: it
                            // covers X 169 to 181 only.
                            if (X > 168 && X < 182)//库
                            {
                                return 10;
                            }
                        }
                        else if (Y >= 33 && Y <= 44)//手机
                        {
                            if (X > 3 && X < 40)//申请域名
                            {
                                return 10;
                            }
                        }
                        break;
                    // Type 3 has no hot spots, so it always returns 0. Any image type outside 0 to
                    // 4 also skips every case and returns 0.
                    case 3:
                        break;
                    case 4:
                        // Type 4 tests three boxes with exclusive bounds on both axes. For
                        // example, X 30 with Y 30 returns 1, while Y 23 or Y 43 returns 0 for any
                        // X.
                        if (X > 10 && X < 57 && Y > 23 && Y < 43)//新建网站
                        {
                            return 1;
                        }
                        if (X > 69 && X < 116 && Y > 23 && Y < 43)//打开站点
                        {
                            return 2;
                        }
                        if (X > 128 && X < 175 && Y > 23 && Y < 43)//删除站点
                        {
                            return 3;
                        }
                        break;
                }

                return 0;
            }
        }
        #endregion
        #region 加载网站信息方法
        /// <summary>
        /// 加载网站信息
        /// </summary>
        /// <param name="sites">当前要加载的网站对象</param>
        public void InitializeData(Sites sites, FrmApplicationDesk frmapplication, int currtype)
        {
            // The site must be stored before ConnectionFTP runs, because ConnectionFTP reads this
            // field to build the connection key.
            site = sites;
            if (site != null)
            {
                ConnectionFTP();//得到FTP的链接字符串
                // A non-blank FtpRootDir gets a trailing '/' appended. For example, "www" becomes
                // "www/". This prefix is what ShoveFtpDownloadFilesList strips by length and what
                // the upload methods insert after the leading separator.
                if (site.FtpRootDir.Trim() != "")
                    _rootDir = (site.FtpRootDir + "/").Trim();
                else
                    _rootDir = "";//ftp 网站的根目录 （不被操作的目录）
            }
            else
            {
                // With no site, the root is cleared, but ftp_class keeps any connection object
                // built by an earlier call.
                _rootDir = "";
            }
            // Stored for OpenAdmin, SiteDesign and ShowFtpSelect, which use this window to host
            // child forms or to own dialogs.
            Frm_ApplicationDesk = frmapplication;
            currType = currtype;
        }
        #endregion

        #region 判断类 是否需要重新实例化
        /// <summary>
        /// Remote root prefix for path mapping. The download methods remove it from remote paths,
        /// and the upload methods insert it into remote paths. It is empty when the site has no FTP
        /// root.
        /// </summary>
        private string _rootDir = "";
        /// <summary>
        /// SingleClass holds the key of the FtpClass last built by ConnectionFTP. Is_ReNew_Class
        /// compares it with CurrentClass.
        /// </summary>
        private string SingleClass = "";
        private string CurrentClass = "";
        /// <summary>
        /// Connection object built by ConnectionFTP. DataTransfer stops with an error message when
        /// it is null. GetRemotPathCollection and the queueing methods do nothing when it is null.
        /// </summary>
        public SolteVex.SystemForms.FtpClass ftp_class = null;
        /// <summary>
        /// Paths that failed the post-transfer comparison. Each verification pass clears it first.
        /// When the user agrees to a retry, its entries replace the contents of FilePathCollection.
        /// </summary>
        public List<string> FilePathTransferError = new List<string>();//传输失败的文件列表
        /// <summary>
        /// Shared work list of file paths. GetDirectory adds local files and GetRemotPathCollection
        /// adds remote names. Entries build up across calls until a caller clears the list, as
        /// DataTransfer and StartDownLoadSiteAllFile do before listing.
        /// </summary>
        public List<string> FilePathCollection = new List<string>();
        /// <summary>
        /// Folders recorded by GetDirectory, one absolute path per visited folder. The download
        /// methods create matching local folders from it, and FtpUpDateCheck, FtpUpDateCheck3 and
        /// CreateFtpDirectory create matching remote folders from it.
        /// </summary>
        public List<string> DirectoryCollection = new List<string>();
        internal Sites site = null;
        private bool isdownftpforemptysite = false;

        /// <summary>
        /// Label for the chosen transfer scope. DataTransfer's switch sets it, and it is passed to
        /// FrmPopupFtpThread together with the direction flag.
        /// </summary>
        public string TransferType = "";
        /// <summary>
        /// 判断类 是否需要重新实例化
        /// </summary>
        /// <returns>需要重新实例化</returns>
        public bool Is_ReNew_Class()
        {
            // Returns true when no key has been stored yet, or when the stored key differs from
            // CurrentClass.
            if (SingleClass == "" || SingleClass != CurrentClass)
            {
                return true;
            }
            else
                return false;
        }
        #endregion

        #region EIMS 2.5
        /// <summary>
        /// Ftp 连接关闭 设置
        /// </summary>
        public void ConnectionFTP()
        {
            if (site != null)
            {
                try
                {
                    // The key is the site id, an underscore, and the lowercase MD5 of the id,
                    // host, user, password and port joined without separators. Changing any of
                    // these fields therefore gives a different key.
                    string c = site.UnifyId.ToString() + "_" + Security.MD5(site.UnifyId + site.FtpIp + site.FtpUser + site.FtpPass + site.FtpPort.ToString()).ToLower();
                    // Whether a new FtpClass is built depends on Is_ReNew_Class, not on comparing
                    // this key with the stored one. The key is stored first and then handed to the
                    // new object.
                    if (Is_ReNew_Class())
                    {
                        SingleClass = c;
                        ftp_class = new SolteVex.SystemForms.FtpClass(c, site.FtpIp, site.FtpPort, site.FtpRootDir, site.FtpUser, site.FtpPass, false);
                    }
                }
                catch (Exception error)
                {
                    // Any failure while hashing or constructing is shown as a message box.
                    // ftp_class then keeps its previous value, because the assignment did not
                    // happen.
                    MessageBox.Show(error.ToString());
                }
            }
        }
        /// <summary>
        /// 简单模式打开本地站点
        /// </summary>
        public void SiteLocalData()
        {
            // Opens the admin view of a local site. It refreshes the project version data, reloads
            // the site row, and then either opens the admin page directly or asks for a project
            // file when the stored folder is missing. A catch-all handler at the end swallows
            // every exception, so a failure leaves the window as it was.
            try
            {
                if (site == null)
                    return;

                //更新工程文件内的最新版本
                FtpHelper.ReSetClientProject(ref site);
                FtpHelper.UpProjectVersionToString(ref site);
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                if (site == null)
                    return;
                // Page name passed to every ClientSiteDataManager call in this method.
                string currenturl = "Default.aspx";

                //当目录不存在时，重新选择工程文件
                if (!Directory.Exists(site.DirectoryPath))
                {
                    // Reached only when the stored folder no longer exists. The user is asked to
                    // point at the project file instead.
                    ShoveMessageBox _messageBoxp = new ShoveMessageBox("网站路径不存在，请选择网站路径！", "系统提示",
                                    MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    _messageBoxp.ShowDialog();
                    // SelectSitePath returns an empty string when the dialog is not confirmed. It
                    // has already run UpDateProj on the chosen file, and the result is run through
                    // UpDateProj again here.
                    string newsitepath = SelectSitePath();
                    newsitepath = PublicFunction.UpDateProj(newsitepath);
                    // A project file that exists becomes the new source. Its version is saved
                    // first, the record is reloaded, and the version is compared against the
                    // chosen file's folder before the admin page opens.
                    if (newsitepath != "" && File.Exists(newsitepath))//指向新的路径
                    {
                        FtpHelper.UpProjectVersionToString(newsitepath);
                        site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);

                        // The check uses the folder of the chosen file. For example,
                        // "D:\s\shop.eims" is checked in "D:\s".
                        if (!CheckSiteVersion(site, site.UnifyId, site.Name, System.IO.Path.GetDirectoryName(newsitepath)))
                            return;
                        string _error = "";
                        // On success, _error holds the value that OpenAdmin loads as the admin
                        // URL. The new path is written to the project file and the tables only
                        // after the admin page has been opened.
                        if (PublicFunction.ClientSiteDataManager(ref _error, currenturl, site.UnifyId, newsitepath, PublicValue.currentLoginedUser.ID))
                        {
                            OpenAdmin(_error, site.Company, false);
                            UpdateSiteDriectoryPath(newsitepath, site);
                        }
                    }
                    else
                    {
                        if (newsitepath != "")
                        {
                            if (!UpdateSiteDriectoryPath(newsitepath, site))
                                return;
                            if (!CheckSiteVersion(site, site.UnifyId, site.Name, System.IO.Path.GetDirectoryName(newsitepath)))
                                return;
                            _frmDesigner._sitePath = newsitepath;
                            _frmDesigner.Show();
                            _frmDesigner.OpenProject(newsitepath, "");
                            site.DirectoryPath = newsitepath.Substring(0, newsitepath.LastIndexOf("\\"));
                            ReadRencentProject(newsitepath);

                            AppConfig.Initizlize_SSC();
                            return;
                        }
                    }
                }
                else
                {
                    // Folder exists: the version check runs against it. The project path is then
                    // built as folder plus site name plus ".eims", and a backslash is inserted
                    // only when the folder lacks one. Example: "D:\sites\shop" with name "shop"
                    // gives "D:\sites\shop\shop.eims", while "D:\sites\shop\" gives the same
                    // result without a doubled separator.
                    if (!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                        return;

                    string _error = "";
                    bool b
                        = false;
                    if (PublicValue.currentLoginedUser.ID == site.OwnerId)
                    {
                        b = PublicFunction.ClientSiteDataManager(ref _error, currenturl, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    }
                    else
                    {
                        b = PublicFunction.ClientSiteDataManager(ref _error, currenturl, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    }

                    // ClientSiteDataManager fills _error through ref, and that string is handed to
                    // OpenAdmin as the page URL. OpenAdmin does nothing when the string is empty.
                    if (b)
                    {
                        OpenAdmin(_error, site.Company, false);
                    }

                }
                // Reached after the folder-exists branch, and after the missing-folder branch when
                // the chosen file existed or was left empty.
                AppConfig.Initizlize_SSC();
            }
            catch
            {
            }
        }
        private string SelectSitePath()
        {
            // Returns an empty string unless the user confirms a file with OK.
            string projpath = "";
            OpenFileDialog openproj = new OpenFileDialog();
            openproj.Filter = "配置文件 3.2(*.eims)|*.eims|配置文件 3.2以下(*.ienproj)|*.ienproj";
            // The filter offers the current .eims project files and the older .ienproj files. Both
            // kinds are passed to UpDateProj.
            if (openproj.ShowDialog() == DialogResult.OK)
            {
                projpath = openproj.FileName;

                projpath = PublicFunction.UpDateProj(projpath);//转换工程文件 
            }
            return projpath;
        }

        /// <summary>
        /// Returns true only when the project file exists in site_path and the site's builder
        /// version is neither lower nor higher than the client's. Missing files, either mismatch
        /// and any exception return false after a message.
        /// </summary>
        public bool CheckSiteVersion(Sites site, long site_id, string site_name, string site_path)
        {
            try
            {
                // The expected file is site_path plus "\", site.Name and ".eims", converted by
                // UpDateProj before the existence test. For example, "D:\s" with name "shop" gives
                // "D:\s\shop.eims".
                string site_proj_path = PublicFunction.UpDateProj(site_path + "\\" + site.Name + ".eims"); ;

                if (!File.Exists(site_proj_path))
                {
                    ShoveMessageBox _message = new ShoveMessageBox("您选择的路径：" + site_path + "\n不存在工程文件"+site.Name+".eims",
                        "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    _message.ShowDialog();
                    return false;
                }
                // Version strings are split on commas. One part is parsed directly; with two parts
                // the second part is used, so "3,45" gives 45. Any other count keeps -1, and so
                // does StrToInt's fallback for text that is not a number.
                int outer_site_version_number = -1;
                if (site.SiteBuilderVersion.Split(',').Length == 1)
                {
                    outer_site_version_number = Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[0], -1);
                }
                else
                {
                    if (site.SiteBuilderVersion.Split(',').Length == 2)
                    {
                        outer_site_version_number = Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1], -1);
                    }
                }

                int client_version_number = -1;
                // Sites from source 2 compare against the server version string through
                // GetVersion. Any other source uses the local version_num with the same
                // one-or-two-part rule.
                if (site.Source == 2)
                {
                    if (!string.IsNullOrEmpty(PublicValue.systemConfig.server_version_num))
                    {
                        client_version_number = GetVersion(PublicValue.systemConfig.server_version_num);
                    }
                }
                else
                {
                    if (PublicValue.systemConfig.version_num.Split(',').Length == 1)
                    {
                        client_version_number = Shove._Convert.StrToInt(PublicValue.systemConfig.version_num.Split(',')[0], -1);
                    }
                    else
                    {
                        if (PublicValue.systemConfig.version_num.Split(',').Length == 2)
                        {
                            client_version_number = Shove._Convert.StrToInt(PublicValue.systemConfig.version_num.Split(',')[1], -1);
                        }
                    }
                }

                // Both comparisons require values of at least 1, so a side that parsed to -1 or 0
                // skips them and the method returns true. Example: site 40 and client 45 means the
                // site is older than the client. The user is offered the upgrade window, and
                // either answer returns false, so the site does not open.
                if (outer_site_version_number >= 1 && client_version_number >= 1 && outer_site_version_number < client_version_number)
                {
                    ShoveMessageBox _message = new ShoveMessageBox("当前站点版本不是最新版本升级后才能使用。", "系统提示", MessageBoxButtons.OKCancel, ShoveMessageBoxIcon.Information);
                    if (_message.ShowDialog() == DialogResult.OK)
                    {
                        FrmUpgradeFirst _frmu = new FrmUpgradeFirst();
                        _frmu.ShowDialog();
                        return false;
                    }
                    return false;
                }
                // Site newer than the client, for example 50 against 45. Yes opens the upgrade
                // window first. Every answer ends in false.
                if (outer_site_version_number >= 1 && client_version_number >= 1 && outer_site_version_number > client_version_number)
                {
                    ShoveMessageBox _message = new ShoveMessageBox("该网站是较高版本创建的，是否升级系统版本！是否升级您正在使用的EIMS版本?", "请升级系统版本", MessageBoxButtons.YesNo, ShoveMessageBoxIcon.Information);
                    switch (_message.ShowDialog())
                    {
                        case DialogResult.Yes:
                            FrmUpgradeFirst _frmu = new FrmUpgradeFirst();
                            _frmu.ShowDialog();
                            break;
                        case DialogResult.Cancel:
                            return false;
                        case DialogResult.No:
                            return false;
                    }
                    return false;
                }
            }
            catch (Exception error)
            {
                // Errors are reported with the exception text and count as a failed check. A null
                // version string, for example, throws on Split.
                MessageBox.Show(error.ToString(), "检查站点版本错误");
                return false;
            }
            return true;
        }

        public static int GetVersion(string strValue)
        {
            // Static form of the version parsing in CheckSiteVersion. "7" gives 7, "3,45" gives
            // 45, and "1,2,3" gives -1.
            int versionNum = -1;
            try
            {
                // Whitespace-only input gives -1. A null input throws on Trim inside the try, and
                // the catch also turns that into -1.
                if (strValue.Trim() == "")
                    return -1;
                if (strValue.Split(',').Length == 1)
                {
                    versionNum = Shove._Convert.StrToInt(strValue.Split(',')[0], -1);
                }
                else
                {
                    if (strValue.Split(',').Length == 2)
                    {
                        versionNum = Shove._Convert.StrToInt(strValue.Split(',')[1], -1);
                    }
                }
            }
            catch
            {
                versionNum = -1;
            }
            return versionNum;
        }
        /// <summary>
        /// 指定FTP类动态窗体是否复原
        /// </summary>
        /// <returns></returns>
        public static bool CheckFtpForm()
        {
            // Looks through the open forms for one named "FrmPopupFtpThread". The first match is
            // restored to normal size, shown and activated, and the method returns true. It
            // returns false when no such form is open.
            FrmPopupFtpThread frmfpt = null;
            foreach (Form item in Application.OpenForms)
            {
                frmfpt = item as FrmPopupFtpThread;
                if (item != null)
                {
                    if (item.Name == "FrmPopupFtpThread")
                    {
                        frmfpt.WindowState = FormWindowState.Normal;
                        frmfpt.Show();
                        item.Activate();
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal. For
            // example, O'Neil becomes O''Neil. Null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// 判断本地路径是否位于指定目录之内
        /// </summary>
        private static bool IsPathInDirectory(string baseDir, string path)
        {
            try
            {
                // Both paths are made absolute, which resolves ".." segments, and the base gets
                // exactly one trailing backslash before a case-insensitive prefix test. So
                // "C:\site" does not contain "C:\site2\a.txt", and the base folder itself does not
                // count as inside. An empty base becomes the root of the current drive. Any path
                // error returns false.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "\\" : baseDir).TrimEnd('\\', '/') + "\\";
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 调用更新网站工程文件地址
        /// </summary>
        /// <param name="projPath">目标工程文件</param>
        /// <param name="site">站点</param>
        /// <returns></returns>
        public bool UpdateSiteDriectoryPath(string projPath, Sites site)
        {
            // Points a site at a project file. It checks the file's Project element against the
            // site, writes the folder into the file's directoryPath attribute, tidies FtpRootDir,
            // saves both values in t_sites and t_usesites, and reloads the record. It returns
            // false for a missing file, a mismatch or any exception. Reassignments go to the site
            // parameter, which hides the field, so the helper's own site field is not changed
            // here.
            try
            {
                if (projPath.Trim() != "" && !string.IsNullOrEmpty(projPath) && File.Exists(projPath))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(projPath);

                    // Only the first Project element is read. A file without one leaves ele null,
                    // and the attribute read below then throws, which the catch turns into false.
                    XmlElement ele = (XmlElement)doc.GetElementsByTagName("Project").Item(0);
                    // A missing site, or one with UnifyId -1, is looked up by its project file
                    // instead.
                    if (site == null || site.UnifyId == -1)
                    {
                        site = Sites.GetSiteInformationByGuid(projPath, PublicValue.currentLoginedUser.ID);
                    }
                    string message = "";
                    if (site == null)
                    {
                        message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：获取网站异常,网站对象为NULL。\r\n";
                    }
                    // An empty stored folder is first filled from the project file's folder in
                    // both tables. The site is then looked up by the file again, so the id check
                    // below sees the saved value.
                    if (site.DirectoryPath.Trim() == "")
                    {
                        SQLiteHelper.ExecuteNonQuery("update t_sites set DirectoryPath = '" + SqlText(Path.GetDirectoryName(projPath)) + "' where UnifyId =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                        SQLiteHelper.ExecuteNonQuery("update t_usesites set DirectoryPath = '" + SqlText(Path.GetDirectoryName(projPath)) + "' where UnifyId =" + site.UnifyId, PublicValue.currentLoginedUser.ID);
                        site = Sites.GetSiteInformationByGuid(projPath, PublicValue.currentLoginedUser.ID);
                    }
                    if (site.DirectoryPath.Trim() == "")
                    {
                        message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：工程文件路径不存在。\r\n";
                    }
                    // The file's unifyId attribute must equal the site id as text. For example, id
                    // 1024 needs unifyId="1024". Otherwise the change is refused.
                    if (site.UnifyId.ToString() != ele.GetAttribute("unifyId"))
                    {
                        message = "正在进行的操作：修改工程文件路径。\r\n 异常情况：网站ID不匹配。\r\n";
                    }
                    // Each failed check overwrites message, so only the last failing check is
                    // shown.
                    if (message.Trim() != "")
                    {
                        ShoveMessageBox message_box =
                            new ShoveMessageBox(message, "工程文件路径修改错误",
                            MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        message_box.ShowDialog();
                        return false;
                    }
                    // Example: "D:\sites\shop\shop.eims" gives "D:\sites\shop". That value is
                    // written into the project file and into both tables.
                    string path = Path.GetDirectoryName(projPath);
                    ele.SetAttribute("directoryPath", path);
                    doc.Save(projPath);
                    // Doubled backslashes collapse, and one trailing backslash is removed unless
                    // the value is a single character. For example, "web\\data\" becomes
                    // "web\data", while "\" stays as it is.
                    site.FtpRootDir = site.FtpRootDir.Replace("\\\\", "\\");
                    if (site.FtpRootDir.Length > 1 && site.FtpRootDir.EndsWith("\\"))
                    {
                        site.FtpRootDir = site.FtpRootDir.Substring(0, site.FtpRootDir.Length - 1);
                    }
                    // Both tables get the same folder and root, so the owner's site list and the
                    // shared-site list stay in step.
                    SQLiteHelper.ExecuteNonQuery("update t_sites set DirectoryPath = '" + SqlText(path) + "', FtpRootDir ='" + SqlText(site.FtpRootDir) + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                    SQLiteHelper.ExecuteNonQuery("update t_usesites set DirectoryPath = '" + SqlText(path) + "', FtpRootDir ='" + SqlText(site.FtpRootDir) + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);
                    // The record is reloaded so that the false return below reports a row that can
                    // no longer be read back.
                    site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                    if (site == null)
                    {
                        ShoveMessageBox _message = new ShoveMessageBox("获取网站信息失败，Site为Null",
                            "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                        _message.ShowDialog();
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
        /// 打开站点管理
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="company">公司</param>
        /// <param name="isserver"></param>
        private void OpenAdmin(string url, string company, bool isserver)
        {
            // Builds the admin form only for a non-empty URL. The form is registered through
            // DeskFormCollection.Delete, made a non-top-level child that fills the desk's p_Main
            // panel, and passed to LoadAppForm, which is required before the browser refresh and
            // loading indicator. Exceptions are shown as a message box.
            try
            {
                if (url != "")
                {
                    FrmDeskSiteAdmin frmadmin = new FrmDeskSiteAdmin(url, site, isserver, Frm_ApplicationDesk);
                    DeskFormCollection.Delete(frmadmin);
                    frmadmin.TopLevel = false;
                    frmadmin.Dock = DockStyle.Fill;
                    Frm_ApplicationDesk.p_Main.Controls.Add(frmadmin);
                    frmadmin.Dock = DockStyle.Fill;

                    Frm_ApplicationDesk.LoadAppForm(frmadmin);
                    frmadmin.wbadmin.Refresh();
                    Frm_ApplicationDesk.Activate();
                    frmadmin.webLoading.Visible = true;

                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }

        /// <summary>
        /// 服务器站点管理
        /// </summary>
        public void SiteServerData()
        {
            // Opens the remote admin view for the site named by PublicValue.nowSite.SiteId. A site
            // without a URL can first be completed in the site information dialog. After a
            // successful save with a non-empty domain, the version check runs and the admin page
            // opens. A catch-all handler at the end swallows every exception.
            try
            {
                // SiteId is parsed with -1 as the fallback, so an id that is not a number looks up
                // UnifyId -1 and normally finds nothing.
                site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    ShoveMessageBox _messageBoxp = new ShoveMessageBox("对不起，您要管理的站点不存在！\n\n请选择需要管理的站点。",
                            "提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    _messageBoxp.ShowDialog();
                    return;
                }
                string strURL = site.Url;
                string currenturl = "Default.aspx";
                // strURL starts as the stored URL. When it is empty, the user is offered the site
                // information dialog instead.
                if (site.Url != "")
                {
                    bool b
                        = false;
                    // When FtpClient.conn_error is set, the older ".ienproj" project name is
                    // passed instead of ".eims".
                    if (!FtpClient.conn_error)
                    {
                        // strURL is passed by ref, and the value it holds afterwards is the page
                        // OpenAdmin loads.
                        b = PublicFunction.ClientSiteDataManager(ref strURL, currenturl, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID);
                    }
                    else
                    {
                        b = PublicFunction.ClientSiteDataManager(ref strURL, currenturl, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".ienproj" : site.DirectoryPath + "\\" + site.Name + ".ienproj", PublicValue.currentLoginedUser.ID);
                    }
                    if (b)
                    {
                        OpenAdmin(strURL, site.Company, true);
                    }
                }
                else
                {
                    ShoveMessageBox message =
                       new ShoveMessageBox("您的域名资料没有完善，不能管理远程数据，您现在要完善吗？", "系统提示",
                           MessageBoxButtons.OKCancel, ShoveMessageBoxIcon.Information);
                    // Only OK opens the information dialog. Cancel leaves the site unchanged and
                    // goes on to Initizlize_SSC.
                    if (message.ShowDialog() == DialogResult.OK)
                    {
                        FrmPopupWebsiteInformation form =
                             new FrmPopupWebsiteInformation(site.UnifyId, false, Frm_ApplicationDesk, site.OwnerId == PublicValue.currentLoginedUser.ID ? true : false);
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            site.Name = form.SiteName;
                            site.Alias = form.SiteAlias;
                            site.Company = form.SiteCompany;
                            site.SiteType = form.Industy;
                            site.ProvinceId = form.ProvinceId;
                            site.CityId = form.CityId;
                            site.AreaId = form.AreaId;
                            site.DirectoryPath = form.SitePath;
                            site.Url = form.SiteDomain;
                            site.FtpIp = form.FTP_IP;
                            site.FtpUser = form.FTP_User;
                            site.FtpPass = form.FTP_Pass;
                            site.FtpPort = form.FTP_Port;
                            site.FtpRootDir = form.FTP_RootDir;
                            string error = "";
                            // EidtSiteInformation writes the edited fields to the project file at
                            // the site path. On failure its error text is shown and the method
                            // stops before any admin page opens.
                            if (site.EidtSiteInformation(site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", ref error))
                            {
                                message = new ShoveMessageBox("站点信息更新成功!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                                message.ShowDialog();
                            }
                            else
                            {
                                message = new ShoveMessageBox(error, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                                message.ShowDialog();
                                return;
                            }
                            // The admin page opens only when a domain was entered and the version
                            // check passes.
                            if (form.SiteDomain != "")
                            {
                                if (!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                                    return;
                                site.Url = form.SiteDomain;
                                if (PublicFunction.ClientSiteDataManager(ref strURL, currenturl, site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", PublicValue.currentLoginedUser.ID))
                                {
                                    OpenAdmin(strURL, site.Company, true);
                                }
                            }
                        }
                    }
                }
                AppConfig.Initizlize_SSC();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 模板设计
        /// </summary>
        public void SiteDesign()
        {
            // Opens the template designer in one of four ways. With no site record it opens an
            // empty designer. A cloud-source site opens a browser panel. A site with UnifyId -1 is
            // looked up by the current site id. Otherwise the shared designer opens the project,
            // and the user is asked what to do when the folder or project file is missing.
            FtpHelper.ReSetClientProject(ref site);
            FtpHelper.UpProjectVersionToString(ref site);
            // With no site record, the designer is created with a null site in both branches.
            if (site == null)
            {
                if (PublicValue.nowSite.SiteId == "-1")
                {
                    /* 加载全局的模板设计器 */

                    FrmDesigner fd = new FrmDesigner(site, Frm_ApplicationDesk);
                    fd.Show();
                }
                else
                {
                    FrmDesigner fd = new FrmDesigner(site, Frm_ApplicationDesk);
                    fd.Show();
                }
            }
            else if (site != null && site.Source == (int)AppConfig.YunTypeInstance.SELDATRO)
            {
                // The configured design address is used when set. Otherwise a fixed fallback
                // address is used.
                string url = AppConfig.DesignUrl;
                if (string.IsNullOrEmpty(url))
                {
                    url = "http://design.example/Account/GeteWay.aspx";
                }
                // The query parameter p carries EncryptString of "userId,siteId". For example,
                // user 15 and site 230 encrypt the text "15,230".
                url = string.Format("{0}?p={1}", url, PublicFunction.EncryptString(string.Format("{0},{1}", PublicValue.currentLoginedUser.ID, PublicValue.nowSite.SiteId)));
                SolteVex.SystemForms.FrmISVBrowse fisv = new SystemForms.FrmISVBrowse(url);//创建ISV浏览窗口
                // The browser form is embedded in p_Main the same way OpenAdmin embeds the admin
                // form.
                fisv.FormBorderStyle = FormBorderStyle.None;
                fisv.Dock = DockStyle.Fill;
                fisv.TopLevel = false;
                Frm_ApplicationDesk.p_Main.Controls.Add(fisv);
                Frm_ApplicationDesk.LoadAppForm(fisv);
            }
            else
            {
                // UnifyId -1 marks a record with no id, so the site is looked up by the current
                // site id instead.
                if (site.UnifyId == -1)
                {
                    // If nothing is found, a blank Sites object is created and IsAutoCreateSite is
                    // set before the designer opens. An empty alias is set on it.
                    site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                    if (site == null)
                    {
                        site = new Sites();
                        site.Alias = "";//排除冲突
                        FrmDesigner.IsAutoCreateSite = true;
                        _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                        _frmDesigner.Show();
                    }
                    else
                    {
                        FrmDesigner fd = new FrmDesigner(site, Frm_ApplicationDesk);
                        fd.Show();
                    }
                }
                else
                {
                    // The shared FrmDesigner.mInitialize is reused when it exists and is not
                    // disposed, so repeated calls bring up the same designer window.
                    _frmDesigner = FrmDesigner.mInitialize;

                    try
                    {
                        if (_frmDesigner == null || _frmDesigner.IsDisposed)
                        {
                            _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                        }

                        if (site == null || site.UnifyId == -1)
                        {
                            //自动创建站点
                            FrmDesigner.IsAutoCreateSite = true;
                            _frmDesigner.Show();
                            return;
                        }

                        // IsAutoCreateSite is static on FrmDesigner, so it is cleared here before
                        // an existing project is opened.
                        FrmDesigner.IsAutoCreateSite = false;
                        if (site.DirectoryPath.EndsWith("\\"))
                        {
                            // UpDateProj runs on the expected project path before the existence
                            // test below.
                            PublicFunction.UpDateProj(site.DirectoryPath + site.Name + ".eims");
                        }
                        else
                        {
                            PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims");
                        }

                        // The designer opens directly only when both the folder and
                        // folder\<Name>.eims exist. Otherwise FrmPopupWebsiteDesign lets the user
                        // choose between browsing for a file, downloading from the server, or
                        // opening without a site, and the three static flags then decide the
                        // branch.
                        if (!Directory.Exists(site == null ? "" : site.DirectoryPath) || !File.Exists((site == null ? "" : site.DirectoryPath) + (site == null ? "" : "\\" + site.Name + ".eims")))
                        {
                            FrmPopupWebsiteDesign design = new FrmPopupWebsiteDesign(PublicValue.nowSite.SiteName);
                            design.ShowDialog();
                            // The desk's shovegif1 is hidden once the dialog closes, whatever the
                            // result.
                            Frm_ApplicationDesk.shovegif1.Visible = false;
                            // Cancel keeps the designer closed and drops the cached reference.
                            if (design.DialogResult == DialogResult.Cancel)
                            {
                                //没有选择路径，维持空白的设计器窗口
                                _frmDesigner = null;
                                return;
                            }

                            if (design.DialogResult == DialogResult.OK)
                            {
                                // Browse mode: the chosen project is first saved as the site's
                                // path, then version-checked, then opened and added to the recent
                                // list. An empty choice falls through to the final Show.
                                if (BrowserLocFile)
                                {
                                    string newsitepath = SelectSitePath();
                                    if (newsitepath != "")//指向新的路径
                                    {
                                        if (!UpdateSiteDriectoryPath(newsitepath, site))
                                            return;
                                        if (!CheckSiteVersion(site, site.UnifyId, site.Name, System.IO.Path.GetDirectoryName(newsitepath)))
                                            return;
                                        _frmDesigner._sitePath = newsitepath;
                                        _frmDesigner.Show();
                                        _frmDesigner.OpenProject(newsitepath, "");
                                        // The in-memory folder is cut at the last backslash. For
                                        // example, "D:\s\shop.eims" sets DirectoryPath to "D:\s".
                                        site.DirectoryPath = newsitepath.Substring(0, newsitepath.LastIndexOf("\\"));
                                        ReadRencentProject(newsitepath);
                                        AppConfig.Initizlize_SSC();
                                        return;
                                    }
                                }
                                else
                                {
                                    // Download mode only prepares the local side and then returns.
                                    // Nothing is opened or transferred in this branch.
                                    if (DownLoadSiteFromServer)
                                    {
                                        isdownftpforemptysite = false;
                                        if (site != null)
                                        {
                                            if (site.DirectoryPath == "")
                                            {
                                                ShoveMessageBox message = new ShoveMessageBox("网站路径不能为空,请指定网站路径。", "系统提示",
                                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                message.ShowDialog();
                                                if (!SiteInformation(true))
                                                    return;
                                                if (site.DirectoryPath.Trim() == "")
                                                    return;
                                            }
                                            // The folder is created if it does not exist, so a
                                            // later download has a target.
                                            if (!Directory.Exists(site.DirectoryPath))
                                            {
                                                System.IO.Directory.CreateDirectory(site.DirectoryPath);
                                            }
                                            // Blank FTP host, user or password stops the method
                                            // with a message.
                                            if (site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "")
                                            {
                                                ShoveMessageBox message = new ShoveMessageBox("该网站FTP信息不完整，请正确填写FTP信息。",
                                                     "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                message.ShowDialog();
                                                return;
                                            }
                                        }
                                        // Every path through download mode returns here or
                                        // earlier.
                                        return;
                                    }
                                    else
                                    {
                                        // With none of the three flags set, control reaches the
                                        // Initizlize_SSC, Show and Activate calls after this
                                        // block.
                                        if (OpenDesignerNoSite)
                                        {
                                            FrmDesigner.IsAutoCreateSite = true;
                                            _frmDesigner = new FrmDesigner(site, Frm_ApplicationDesk);
                                            _frmDesigner.Show();
                                            return;
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            // Existing project: version check, then show and activate the
                            // designer, then open folder\<Name>.eims. A backslash is inserted only
                            // when the folder lacks one.
                            if (!CheckSiteVersion(site, site.UnifyId, site.Name, site.DirectoryPath))
                                return;
                            _frmDesigner.Show();
                            _frmDesigner.Activate();
                            _frmDesigner.OpenProject(site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".eims" : site.DirectoryPath + "\\" + site.Name + ".eims", "");
                            AppConfig.Initizlize_SSC();
                            return;
                        }
                        // Reached when the dialog result was neither OK nor Cancel, when browse
                        // mode got an empty path, or when no mode flag was set. The designer is
                        // shown without opening a project.
                        AppConfig.Initizlize_SSC();

                        _frmDesigner.Show();
                        _frmDesigner.Activate();
                    }
                    catch (Exception error)
                    {
                        MessageBox.Show(error.ToString());
                    }
                }
            }


        }

        /// <summary>
        /// 读取最近工程
        /// </summary>
        /// <param name="path">工程路径</param>
        private void ReadRencentProject(string path)
        {
            // Keeps the per-user RecentSites.xml list under Site_User_Sites_Default_Path, in the
            // logged-in user's subfolder. Existing entries for the path are removed, the oldest
            // entry is dropped when the list is full, and the path is appended as a Site element.
            // Any error, such as a missing file, is ignored and nothing is saved.
            XmlDocument doc = new XmlDocument();
            try
            {
                // The file must already exist with a root element. Its children are the Site
                // entries.
                doc.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID.ToString() + "\\RecentSites.xml");
                XmlNodeList xmllist = doc.ChildNodes[0].ChildNodes;
                XmlElement ele = null;

                bool isRepeatPath = false;
                for (int i = 0; i < xmllist.Count; i++)
                {
                    ele = (XmlElement)xmllist[i];
                    if (((XmlElement)xmllist[i]).GetAttribute("path") == path)
                    {
                        isRepeatPath = true;
                        doc.DocumentElement.RemoveChild(ele);
                    }
                }
                // When seven entries remain and the path was not already listed, the first, oldest
                // entry is removed before appending, so the list stays at seven.
                if (xmllist.Count == 7)
                {
                    if (!isRepeatPath)
                    {
                        doc.DocumentElement.RemoveChild(xmllist[0]);
                    }
                }
                // The new entry goes last, so the newest path is the final child and the oldest is
                // first.
                ele = doc.CreateElement("Site");
                ele.SetAttribute("path", path);
                doc.DocumentElement.AppendChild(ele);
                doc.Save(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID.ToString() + "\\RecentSites.xml");
            }
            catch
            {
            }
        }
        #region 网站浏览 和 转移
        /// <summary>
        /// 调用浏览器打开站点
        /// </summary>
        public void SiteViewInBrowser()
        {
            // Source 0 marks a local site, which opens its URL in the default browser. Any other
            // source shows FrmSiteInformation once the network check passes. An empty URL only
            // shows a message.
            ShoveMessageBox message;
            if (site.Source == 0)//如果是本地站点
            {
                if (string.IsNullOrEmpty(site.Url))
                {
                    message = new ShoveMessageBox("当前网站的域名为空", "系统提示", MessageBoxButtons.OK);
                    message.ShowDialog();
                }
                else if (site.Url.Contains("http://") || site.Url.Contains("https://"))
                {
                    System.Diagnostics.Process.Start(site.Url);
                }
                else
                {
                    System.Diagnostics.Process.Start("http://" + site.Url);
                }
            }
            else//如果是云站点
            {
                // Cloud sites need a working network before the information window opens. Without
                // one, only a message is shown.
                if (!PublicFunction.ClientNetWorkIsConnected())
                {
                    message = new ShoveMessageBox("请检查当前网路是否正常", "系统提示", MessageBoxButtons.OK);
                    message.ShowDialog();
                }
                else
                {

                    FrmSiteInformation frmSI = new FrmSiteInformation(site);
                    frmSI.ShowDialog();
                    return;
                }
            }
        }
        /// <summary>
        /// 转移站点
        /// </summary>
        public void SiteTranfer()
        {
            //检查用户是否是站点的拥有者
            DataTable dt = SQLiteHelper.GetDataTable("select UnifyId,OwnerId from t_sites where [UnifyId] = " + site.UnifyId.ToString() +
                  " and OwnerId =" + PublicValue.currentLoginedUser.ID, PublicValue.currentLoginedUser.ID);
            // The owner check queries t_sites for a row with this site id whose OwnerId is the
            // logged-in user. With a row, FrmPopupWebsiteTransfer gets that row's id and owner id,
            // parsed to long with -1 as the fallback. Otherwise an error message names the user
            // id. Initizlize_SSC runs only when the transfer dialog returns OK.
            if (dt != null && dt.Rows.Count > 0)
            {
                FrmPopupWebsiteTransfer frmpwt = new FrmPopupWebsiteTransfer(Shove._Convert.StrToLong(dt.Rows[0][0].ToString(), -1),
                    Shove._Convert.StrToLong(dt.Rows[0][1].ToString(), -1), site.Company);
                if (frmpwt.ShowDialog() == DialogResult.OK)
                {
                    AppConfig.Initizlize_SSC();
                }
            }
            else
            {
                ShoveMessageBox message =
               new ShoveMessageBox("网站不存在或者，犀牛云账号：" + PublicValue.currentLoginedUser.ID.ToString()
               + " 不是该网站的拥有者", "网站转让错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                message.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// DataTransfer casts these members to int to get its command flag, so their order matters.
        /// 0 opens the command dialog, 1 to 4 are uploads in the order whole site, pages, admin
        /// files, database, and 5 to 8 are the matching downloads.
        /// </summary>
        public enum TransfType
        {
            弹出命令选择窗口,
            上传整站文件,
            上传网页文件,
            上传后台管理文件,
            上传数据库文件,
            下载整站文件,
            下载页面文件,
            下载后台管理文件,
            下载数据库文件,
        }

        /// <summary>
        /// 传输网站文件数据
        /// </summary>
        public void DataTransfer(TransfType transf_type)
        {
            // Runs one sync. It picks a command from the dialog or from transf_type, checks that
            // the FTP login works, builds the file list for the chosen direction and scope, queues
            // each file on ftp_class, and opens FrmPopupFtpThread to carry out the queue. Flag 11
            // deletes remote files directly instead. Exceptions mark the FTP event as ended, store
            // an error text, bring any open transfer window forward and reset state.
            bool is_suspend = false;
            try
            {
                // No site means nothing to transfer. This check runs before the record is
                // reloaded.
                if (site == null)
                    return;
                //更新工程文件内的最新版本
                FtpHelper.UpProjectVersionToString(ref site);
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);

                bool isrun = false;

                FrmPopupSynchronousData frmpopup = new FrmPopupSynchronousData();
                // From the menu, the user picks the command in FrmPopupSynchronousData and its
                // flag field is read below. From the list menu, the enum value is written into
                // that flag directly. For example, 下载数据库文件 sets flag 8.
                if (transf_type == TransfType.弹出命令选择窗口)//命令从菜单启动
                {
                    if (frmpopup.ShowDialog() == DialogResult.OK)
                        isrun = true;
                }
                else//命令从列表右键启动
                {
                    frmpopup.flag = (int)transf_type;

                    isrun = true;
                }

                if (isrun)
                {
                    #region  获取FTP相关信息
                    // Progress and error state are reset before listing, so values from an earlier
                    // run do not show.
                    IsRun = true;

                    GoWidth = 0;
                    // Clears the exit flag set at the end of a previous run, so the new run starts
                    // as not finished.
                    AppConfig.App_System_Ftp_IsExitFtpEvent = false;
                    AppConfig.App_System_Ftp_Error_Clear();

                    // Both lists are cleared, so files from an earlier listing are not queued
                    // again.
                    FilePathCollection.Clear();
                    DirectoryCollection.Clear();
                    FtpStartOrther("获取FTP相关信息...");
                    // A server that refuses the login (wrong user or password) is reported before
                    // any transfer is queued.
                    if (ftp_class == null || !ftp_class.OpenConnect())
                    {
                        new ShoveMessageBox("EIMS Error NO:501  FTP连接失败!请检查FTP信息是否填写正确，网络设备工作是否正常。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error).ShowDialog();
                        FtpEndOrther();
                        return;
                    }
                    // The probe connection is closed at once. The cases below open their own
                    // connection when they need the server.
                    ftp_class.CloseConnect();

                    // Scope by flag. 1 walks the whole local site, 2 the same tree without admin,
                    // bin and private folders, 3 only Js, Images and Private, and 4 only App_Data.
                    // 5 to 8 list the server side with matching scopes. Every flag from 1 to 8
                    // first asks the user to confirm.
                    switch (frmpopup.flag)
                    {
                        #region 上传
                        case 1:
                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步整站文件？", "犀牛云 5 系统提示！",
                                MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//上传整站
                            {
                                FtpEndOrther();
                                return;
                            }
                            ftp_class.OpenConnect();
                            // For a whole-site upload, App_System_Ftp_Is_Can_Sqlite is true unless
                            // FileExists returns 1 for App_Data\#sd.asmx on the server.
                            // GetDirectory includes that file only while the flag is true, and
                            // GetFilePathCollection clears the flag after the walk.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = !(ftp_class.FileExists("\\App_Data\\#sd.asmx") == 1);
                            ftp_class.CloseConnect();
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地整个站点目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            TransferType = "整站文件";
                            // The second argument false walks every subfolder. Case 2 passes true
                            // to skip the admin, bin and private subtrees.
                            GetFilePathCollection(site.DirectoryPath, false);
                            break;
                        case 2:
                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步网页文件？", "犀牛云 5 系统提示！",
                                MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//上传网页
                            {
                                FtpEndOrther();
                                return;
                            }
                            // Page uploads never include the #sd.asmx file, because the flag is
                            // forced off before the walk.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点网页文件目录";

                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            TransferType = "网页文件";
                            GetFilePathCollection(site.DirectoryPath, true);
                            break;

                        case 3:
                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步网站数据？", "犀牛云 5 系统提示！",
                                MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//上传网站数据
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点后台管理文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // The three folders are walked in turn, and each walk adds to the same
                            // lists. A missing folder throws, and the outer catch reports it.
                            GetFilePathCollection(site.DirectoryPath + "\\Js", false);
                            GetFilePathCollection(site.DirectoryPath + "\\Images", false);
                            GetFilePathCollection(site.DirectoryPath + "\\Private", false);
                            TransferType = "网站数据";

                            break;
                        case 4:
                            if (new ShoveMessageBox("请确认是否，从本地向服务器同步数据库文件？", "犀牛云 5 系统提示！",
                                    MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//上传数据库
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Current_State = "正在获取本地站点数据库文件";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);

                            GetFilePathCollection(site.DirectoryPath + "\\App_Data", false);

                            TransferType = "数据库文件";
                            break;
                        //下载
                        case 5:
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步整站文件？", "犀牛云 5 系统提示！",
                                           MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//下载全站
                            {
                                FtpEndOrther();
                                return;
                            }
                            // For downloads, the flag is true only when UpFileSizeZero returns 0
                            // or less for the local App_Data\#sd.asmx. A non-empty local copy
                            // therefore keeps the server copy out of the list.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = _FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + "\\App_Data\\#sd.asmx")) > 0 ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的所有文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // "" lists from the connection's starting folder. Case 6 passes true
                            // to skip entries under the root's admin/, bin/ and private/.
                            GetRemotPathCollection("", false);

                            TransferType = "整站文件";
                            break;
                        case 6:
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步网页文件？", "犀牛云 5 系统提示！",
                                    MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//下载页面文件
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = _FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + "\\App_Data\\#sd.asmx")) > 0 ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的网页文件文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            GetRemotPathCollection("", true);
                            TransferType = "网页文件";
                            break;
                        case 7:
                            if (new ShoveMessageBox("请确认是否，从服务器 向本地同步网站数据？", "犀牛云 5 系统提示！",
                                    MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//下载网站数据
                            {
                                FtpEndOrther();
                                return;
                            }
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = _FtpC.UpFileSizeZero(Path.GetFullPath(site.DirectoryPath + "\\App_Data\\#sd.asmx")) > 0 ? false : true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的后台管理文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            // Each call adds to the same list, so the order of the three folders
                            // is the order of the queued downloads.
                            GetRemotPathCollection("Private", false);
                            GetRemotPathCollection("Images", false);
                            GetRemotPathCollection("Js", false);
                            TransferType = "网站数据";
                            break;
                        case 8:
                            if (new ShoveMessageBox("请确认是否，从服务器向本地同步数据库文件？", "犀牛云 5 系统提示！",
                                     MessageBoxButtons.YesNo).ShowDialog() != DialogResult.Yes)//下载数据库
                            {
                                FtpEndOrther();
                                return;
                            }
                            // A database download always includes the #sd.asmx file.
                            AppConfig.App_System_Ftp_Is_Can_Sqlite = true;
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的数据库文件";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            GetRemotPathCollection("App_Data", false);
                            TransferType = "数据库文件";
                            break;
                        #endregion
                        #region 删除FTP服务器上的所有文件，不删除目录
                        // Flag 11 lists everything under FtpRootDir and deletes it at once. There
                        // is no confirmation prompt and no transfer window. Project files are kept
                        // by FtpDelete.
                        case 11:
                            AppConfig.App_System_Ftp_Current_State = "正在获取FTP上站点的所有文件目录";
                            FtpStartOrther(AppConfig.App_System_Ftp_Current_State);
                            GetRemotPathCollection(site.FtpRootDir, false);

                            // DirectoryCollection is not refilled by the remote listing, so
                            // FtpDelete's folder loop sees only what is already in it.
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

                        // Any other flag, including a dialog that left the flag at 0, ends the run
                        // without transferring.
                        default:
                            FtpEndOrther();
                            return;
                    }
                    #endregion
                    #region 创建传输进度条和传输窗口

                    // Only one sync may run at a time. If PublicValue.FtpTask already holds tasks,
                    // the method returns after a message.
                    if (PublicValue.FtpTask != null && PublicValue.FtpTask.Count > 0)
                    {
                        ShoveMessageBox message1 = new ShoveMessageBox("程序中已经有一个网站正在进行数据同步，请等待或者取消同步", "请稍后!");
                        message1.ShowDialog();
                        return;
                    }
                    // Replaces FilePathCollection with a new list holding the same paths in the
                    // same order.
                    ReSetFtpCharset();
                    //当是上传的时候获取文件，并且更新文件
                    if (frmpopup.flag > 0 && frmpopup.flag < 5)
                    {
                        // Flags 1 to 4 queue uploads and 5 to 8 queue downloads. Option_Is_Update
                        // records the direction and is passed to the transfer window.
                        ShoveFtpUpdateFilesList(FilePathCollection);
                        Option_Is_Update = true;
                    }
                    //当是下载的时候获取文件，并且更新文件
                    if (frmpopup.flag > 4 && frmpopup.flag < 9)
                    {
                        // Queued download targets are local paths under site.DirectoryPath. Paths
                        // that would land outside it are dropped while queueing.
                        ShoveFtpDownloadFilesList(FilePathCollection);
                        Option_Is_Update = false;
                    }

                    // The transfer window receives the same ftp_class, the site and user ids, the
                    // direction and the scope label.
                    FrmPopupFtpThread frmFPT = new FrmPopupFtpThread(ftp_class, site.UnifyId, PublicValue.currentLoginedUser.ID,Option_Is_Update, TransferType);
                    // Only the whole-site flags, 1 and 5, turn on Is_Merge_Table_Column_Thread_On.
                    if (frmpopup.flag == 1 || frmpopup.flag == 5)
                    {
                        frmFPT.Is_Merge_Table_Column_Thread_On = true;
                    }
                    else
                    {
                        frmFPT.Is_Merge_Table_Column_Thread_On = false;
                    }
                    frmFPT.Show();
                    is_suspend = true;
                    frmFPT.Activate();
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Marks the FTP event as ended, so code that watches this flag does not wait for a
                // transfer that never started.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = ex.Message + "EIMS Error NO:504   网站管理操作异常，请重试.";
                ShowFtpMsgBox();
                FtpEndOrther();
            }
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="client_file_path_lists"></param>
        public void ShoveFtpUpdateFilesList(List<string> client_file_path_lists)
        {
            // Queues each local file on ftp_class. The remote path is the local path with
            // site.DirectoryPath removed, so "D:\s\Js\a.js" with folder "D:\s" gives "\Js\a.js".
            // web.config files are moved to the end of the list first. An exception stops the loop
            // silently.
            try
            {
                // Reordering happens before queueing, so every web.config is queued after all
                // other files.
                SetWebConfigIsLast(ref client_file_path_lists);
                foreach (string path in client_file_path_lists)
                {
                    if (ftp_class == null)
                        return;
                    // Replace removes every occurrence of the site folder, not only the leading
                    // one.
                    ftp_class.UploadFile(path.Replace(site.DirectoryPath, ""), path);
                }
            }
            catch
            {

            }
        }
        private void SetWebConfigIsLast(ref List<string> str_list)
        {
            // Stable partition: every file named web.config, in any letter case, moves to the end,
            // and the other files keep their order. Example: [web.config, a.htm, Admin\Web.config]
            // becomes [a.htm, web.config, Admin\Web.config]. The new list is handed back through
            // ref.
            List<string> webconfig_list = new List<string>();
            List<string> new_str_list = new List<string>();
            foreach (string path in str_list)
            {
                if (Path.GetFileName(path).ToLower() == "web.config")
                {
                    webconfig_list.Add(path);
                    continue;
                }
                new_str_list.Add(path);
            }
            str_list = new_str_list;
            foreach (string s in webconfig_list)
            {
                str_list.Add(s);
            }
        }
        private void SetWebConfigIsLast(List<string> str_list)
        {
            List<string> webconfig_list = str_list;
        }
        /// <summary>
        /// Queues a whole local folder through UploadDir. The remote path is derived the same way
        /// as for single files. Errors are ignored.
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

        /// <summary>
        /// 下载数据
        /// </summary>
        /// <param name="path_on_ftp_list"></param>
        public void ShoveFtpDownloadFilesList(List<string> path_on_ftp_list)
        {
            // Queues downloads. Each remote path loses _rootDir by length, unless the root is
            // empty, "\" or "/". The rest is joined to the site folder, and paths that would land
            // outside that folder are skipped. Example: root "www/", remote "www/Js/a.js" and
            // folder "D:\s" give "D:\s\Js/a.js". A remote path shorter than the root throws, which
            // ends the loop silently.
            try
            {
                foreach (string path_on_ftp in path_on_ftp_list)
                {
                    if (ftp_class == null)
                        return;

                    string c_path = site.DirectoryPath;
                    string f_path = path_on_ftp;
                    if (_rootDir.Trim() != "" && _rootDir!="\\" && _rootDir != "/")
                        f_path = f_path.Substring(_rootDir.Length);//去掉FTP的根路径之后
                    c_path = c_path + "\\" + f_path;
                    // Guards against remote names with ".." segments writing outside the site
                    // folder. Such entries are skipped, not queued.
                    if (!IsPathInDirectory(site.DirectoryPath, c_path))
                        continue;
                    ftp_class.DownFile(path_on_ftp, c_path);
                }
            }
            catch
            {

            }
        }
        public static bool FtpOptionVersionCheck(ref string error)
        {
            // Returns true when UpgradeClass reports the three versions equal. Otherwise, with no
            // current site id it sets error and returns false, and with a site it opens the
            // upgrade window modally and returns false. Exceptions also return false.
            try
            {
                SolteVex.PublicClass.UpgradeClass.GetVersionErrorMsg geverr;
                if (!SolteVex.PublicClass.UpgradeClass.CheckThreeVersionEquals(out geverr))
                {
                    if (String.IsNullOrEmpty(PublicValue.nowSite.SiteId))
                    {
                        error = "未指定网站";
                        return false;
                    }
                    FrmUpgradeFirst _frmu = new FrmUpgradeFirst();
                    _frmu.TopLevel = true;
                    _frmu.ShowDialog();
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 设置模板设计器中FTP运行提示链接是否可见
        /// </summary>
        public static void CheckFtpLink(bool value)
        {
            // Shows or hides the FTP link label on the shared designer, if one is open. Errors are
            // ignored.
            try
            {
                if (FrmDesigner.mInitialize != null && !FrmDesigner.mInitialize.IsDisposed)
                {
                    FrmDesigner.mInitialize.ffile.linkLabel1.Visible = value;
                }
            }
            catch
            {
                return;
            }
        }

        #region FtpStart()
        /// <summary>
        /// 全局的FTP是否运行中
        /// </summary>
        public static bool IsRun
        {
            // The setter takes m_Mutex around the write and releases it in finally. The getter
            // reads the field directly.
            get
            {
                return is_run;
            }
            set
            {
                m_Mutex.WaitOne();
                try
                {
                    is_run = value;
                }
                catch
                {
                }
                finally
                {
                    m_Mutex.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Static, so one running flag is shared by every instance and by the download thread.
        /// </summary>
        private static bool is_run = false;
        /// <summary>
        /// Progress counter. The transfer loops advance it by 1000 divided by the file count, with
        /// at least 1 per file. For example, 3 files add 333 each and end at 999, while 2000 files
        /// add 1 each and end at 2000.
        /// </summary>
        public static int GoWidth = 0;
        /// <summary>
        /// Status text shown during a run. FtpStartOrther and the transfer loops overwrite it.
        /// FtpEndOrther leaves it as it is.
        /// </summary>
        public static string GoWidthStr = "";
        /// <summary>
        /// Unnamed Mutex, so it orders threads within this process only.
        /// </summary>
        private static Mutex m_Mutex = new Mutex();
        /// <summary>
        /// Static direction flag: true for upload, false for download. DataTransfer passes it to
        /// the transfer window, and FtpUpdate and FtpDownload set it on entry.
        /// </summary>
        private static bool Option_Is_Update = false;
        /// <summary>
        /// 开始站点操作（Start,Stop)
        /// </summary>
        public void FtpStartOrther(string strLabel)
        {
            // Marks a run as active, sets the status text and shows the designer's FTP link. The
            // transfer methods call it repeatedly just to update the text.
            IsRun = true;
            GoWidthStr = strLabel;
            CheckFtpLink(true);

        }
        public void FtpEndOrther()
        {
            // Clears the running flag, progress, the #sd.asmx inclusion flag and the cancel flag,
            // and hides the designer link.
            IsRun = false;
            GoWidth = 0;
            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
            AppConfig.App_System_Ftp_Cancel = false;
            CheckFtpLink(false);
            bool b
                = false;
        }
        #endregion
        #region 下载全站

        internal void FtpDownload()
        {
            // Thread entry started by StartDownLoadSiteAllFile. It reloads the site, asks
            // FtpHelper.IsCanDownload, downloads FilePathCollection with resume support, then
            // re-points the project file, records the client version and stores a completion text
            // in App_System_Ftp_Error. The finally block marks the event ended and resets state,
            // including after a swallowed exception.
            Option_Is_Update = false;
            AppConfig.App_System_Ftp_Cancel = false;
            try
            {
                FtpStartOrther("正在进行文件下载操作：系统即将验证网站版本");

                // The record is reloaded so the permission check and the paths below use stored
                // values.
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);

                // A refusal only stores an explanatory text. Nothing is downloaded in that case.
                bool isok = FtpHelper.IsCanDownload(site);
                if (isok)
                {
                    AppConfig.App_System_Ftp_Error_Clear();
                    try
                    {
                        FtpDownloadCheck2(FilePathCollection, _rootDir);
                    }
                    catch (FTP_ClientException fex)
                    {
                        AppConfig.App_System_Ftp_Error = fex.ToString();
                    }
                    string error = "";

                    // Post-processing runs when the exit flag is still false or no error text was
                    // recorded.
                    if (!AppConfig.App_System_Ftp_IsExitFtpEvent || AppConfig.App_System_Ftp_Error.Trim() == "")
                    {

                        #region 将工程文件更改到正确的站点里面
                        // The project file is expected in the site folder as <Name>.eims, and a
                        // backslash is inserted only when the folder lacks one.
                        string project_path;
                        if (site.DirectoryPath.EndsWith("\\"))
                        {
                            project_path = PublicFunction.UpDateProj(site.DirectoryPath + site.Name + ".eims");
                        }
                        else
                        {
                            project_path = PublicFunction.UpDateProj(site.DirectoryPath + "\\" + site.Name + ".eims");
                        }
                        UpdateSiteDriectoryPath(project_path, site);

                        int ftp_version_num = FtpHelper.GetClientVersionForFTP(site);

                        // The site is looked up by its downloaded project file. When found, its
                        // client version is set to the builder version, so server and client
                        // compare equal.
                        Sites s_site = Sites.GetSiteInformationByGuid(project_path, PublicValue.currentLoginedUser.ID);
                        if (s_site != null)
                        {
                            //下载之后，服务器与客户端版本一致
                            SiteUpdate.ChangeClientVersion(s_site.UnifyId.ToString(), s_site.Name, s_site.DirectoryPath + "\\", PublicValue.currentLoginedUser.ID, s_site.SiteBuilderVersion);
                        }
                        // Overwrites any error text with the completion message once
                        // post-processing finishes.
                        AppConfig.App_System_Ftp_Error = "文件下载完成";
                        #endregion
                    }
                }
                else
                {
                    //拒绝下载，返回错误信息
                    AppConfig.App_System_Ftp_Error = "正在进行下载操作：\r对不起，您不能下载该网站。请排查以下错误：1.FTP上的工程文件不存在，请注意工程文件和数据库文件必须存储在根路径下。2.本地的网站版本高于FTP上的网站版本。3.您不是该网站的拥有者。";
                }
            }
            catch
            {
            }
            finally
            {
                // Set in finally, so watchers of this flag see the run end even when the download
                // threw.
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                FtpEndOrther();
            }
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="file_collection"></param>
        /// <param name="_rootDir"></param>
        private void FtpDownloadCheck(List<string> file_collection, string _rootDir)
        {
            // Download without resume. It creates local folders from DirectoryCollection,
            // downloads each FilePathCollection entry, compares each with FtpTransferFileError,
            // and offers to retry the failed ones by calling itself with the reduced list.
            // file_collection is used only for the empty test; the loops read the fields. The
            // cancel flag stops each loop at the next item.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                // A null or empty list returns before any connection is made. The finally block
                // still runs Disconnect on the unused client object.
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return;
                }
                FtpStartOrther("正在获取FTP文件目录");

                // The connection starts in _rootDir. If Connect fails, nothing is transferred and
                // no error is recorded here.
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);

                if (c.Connect(ref _ftpclient))
                {
                    string str
                        = "";
                    //先创建目录
                    foreach (string c_file_path in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        // The remote root is removed with Replace, which strips every occurrence.
                        // The rest is joined to the site folder with exactly one backslash, and
                        // folders that resolve outside it are skipped. Example: root "www/", entry
                        // "www/img" and folder "D:\s" give "D:\s\img".
                        str = _rootDir.Trim() != "" ? c_file_path.Replace(_rootDir, "") : c_file_path;
                        if (!IsPathInDirectory(site.DirectoryPath, site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)))
                            continue;
                        if (!Directory.Exists(site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)))
                        {
                            FtpStartOrther("正在获取FTP目录: " + str);
                            Directory.CreateDirectory((site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)).Replace("\\\\", "\\"));
                        }
                    }
                    string client_file, client_directory_name;
                    foreach (string remot_file_path in FilePathCollection)
                    {
                        #region

                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        // If the site folder already ends in a backslash, the remainder is
                        // appended as is. Otherwise one separator is added when missing.
                        str = _rootDir.Trim() != "" ? remot_file_path.Replace(_rootDir, "") : remot_file_path;
                        if (site.DirectoryPath.EndsWith("\\"))
                            client_file = site.DirectoryPath + str;
                        else
                            client_file = site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str);
                        // Collapses doubled separators before the containment check, so
                        // "D:\s\\a.htm" is tested as "D:\s\a.htm".
                        client_file = client_file.Replace("\\\\", "\\");
                        if (!IsPathInDirectory(site.DirectoryPath, client_file))
                            continue;

                        // The parent folder is created on demand for files whose folder was not in
                        // DirectoryCollection.
                        client_directory_name = Path.GetDirectoryName(client_file);
                        if (!Directory.Exists(client_directory_name))
                        {
                            FtpStartOrther("正在创建本地文件路径: " + remot_file_path);
                            Directory.CreateDirectory(client_directory_name);
                        }
                        // Progress step per file, with the same arithmetic as the other transfer
                        // loops.
                        int fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = "正在下载：" + str;
                        c.DownFile(remot_file_path, client_file, _ftpclient);

                        #endregion
                    }
                    //检查文件是否一致
                    FilePathTransferError.Clear();
                    //获取本地的对象
                    string c_file = "";
                    string vsitepath;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        vsitepath = path;
                        c_file = path.Replace(_rootDir, "");
                        if (!IsPathInDirectory(site.DirectoryPath, site.DirectoryPath + "\\" + c_file))
                            continue;
                        // Verification gets the local file and the host joined to the remote path
                        // with a backslash. A true result puts the file on the retry list.
                        if (_FtpC.FtpTransferFileError(site.DirectoryPath + "\\" + c_file, site.FtpIp + "\\" + vsitepath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    // Retrying is offered once per pass, and each accepted retry runs another full
                    // pass over the failed files only.
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox message = new ShoveMessageBox("部分文件下载失败,是否重新下载失败的文件", "部分文件下载失败", MessageBoxButtons.YesNo);
                        DialogResult dr = message.ShowDialog();
                        if (dr == DialogResult.Yes)
                        {
                            GoWidth = 0;
                            GoWidthStr = "";
                            FilePathCollection.Clear();
                            foreach (string path in FilePathTransferError)
                                FilePathCollection.Add(path);
                            // FtpEndOrther resets progress before the retry. The retry opens its
                            // own connection, and this call's client is disconnected in finally
                            // after the retry returns.
                            FtpEndOrther();
                            FtpDownloadCheck(FilePathCollection, _rootDir);
                        }
                    }
                }
            }
            catch (FTP_ClientException)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:506   网站下载过程中出现错误!";
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
        }

        private void FtpDownloadCheck2(List<string> file_collection, string _rootDir)
        {
            // Resume-capable form of FtpDownloadCheck. For each file, get_ftp_offect_for_download
            // returns -3 to skip, 0 to download from the start, or the local file's length to
            // continue, and DownFile2 gets that offset. Errors inside the file loop are swallowed,
            // so the verification pass still runs. The retry resets AppConfig transfer state
            // before calling itself.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return;
                }
                FtpStartOrther("正在获取FTP文件目录");

                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);

                if (c.Connect(ref _ftpclient))
                {
                    string str
                        = "";
                    //先创建目录
                    foreach (string c_file_path in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        str = _rootDir.Trim() != "" ? c_file_path.Replace(_rootDir, "") : c_file_path;
                        if (!IsPathInDirectory(site.DirectoryPath, site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)))
                            continue;
                        if (!Directory.Exists(site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)))
                        {
                            FtpStartOrther("正在获取FTP目录: " + str);
                            Directory.CreateDirectory((site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str)).Replace("\\\\", "\\"));
                        }
                    }
                    string client_file, client_directory_name;

                    try
                    {
                        foreach (string remot_file_path in FilePathCollection)
                        {
                            #region

                            if (AppConfig.App_System_Ftp_Cancel)
                            {
                                break;
                            }
                            str = _rootDir.Trim() != "" ? remot_file_path.Replace(_rootDir, "") : remot_file_path;
                            if (site.DirectoryPath.EndsWith("\\"))
                                client_file = site.DirectoryPath + str;
                            else
                                client_file = site.DirectoryPath + (str.StartsWith("\\") ? str : "\\" + str);
                            client_file = client_file.Replace("\\\\", "\\");
                            if (!IsPathInDirectory(site.DirectoryPath, client_file))
                                continue;

                            client_directory_name = Path.GetDirectoryName(client_file);
                            if (!Directory.Exists(client_directory_name))
                            {
                                FtpStartOrther("正在创建本地文件路径: " + remot_file_path);
                                Directory.CreateDirectory(client_directory_name);
                            }
                            int fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                            GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                            GoWidthStr = "正在下载：" + str;
                            // The offset may depend on a user choice in the transfer-method
                            // dialog, which is shown when the local file already exists.
                            long ftp_pointer = get_ftp_offect_for_download(site.FtpIp, site.FtpUser, site.FtpPass, client_file, remot_file_path);
                            if (ftp_pointer == -3)
                                continue;

                            bool ftp_continue_transfer = false;
                            // The offset is passed through to DownFile2.
                            c.DownFile2(remot_file_path, client_file, _ftpclient, ftp_pointer);

                            #endregion
                        }
                    }
                    catch
                    {
                    }
                    //检查文件是否一致
                    FilePathTransferError.Clear();
                    //获取本地的对象
                    string c_file = "";
                    string vsitepath;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        vsitepath = path;
                        // The remote root is stripped only when one is set. Otherwise the remote
                        // path is used as the local remainder.
                        if (_rootDir != "")
                            c_file = path.Replace(_rootDir, "");
                        else
                            c_file = path;
                        if (!IsPathInDirectory(site.DirectoryPath, site.DirectoryPath + "\\" + c_file))
                            continue;
                        if (_FtpC.FtpTransferFileError(site.DirectoryPath + "\\" + c_file, site.FtpIp + "\\" + vsitepath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox message = new ShoveMessageBox("部分文件下载失败,是否重新下载失败的文件", "部分文件下载失败", MessageBoxButtons.YesNo);
                        DialogResult dr = message.ShowDialog();
                        if (dr == DialogResult.Yes)
                        {
                            // Clears the AppConfig transfer state before the retry pass, so
                            // answers and errors from the first pass do not carry over.
                            AppConfig.App_System_Ftp_ReSet_State();
                            GoWidth = 0;
                            GoWidthStr = "";
                            FilePathCollection.Clear();
                            foreach (string path in FilePathTransferError)
                                FilePathCollection.Add(path);
                            FtpEndOrther();
                            FtpDownloadCheck2(FilePathCollection, _rootDir);
                        }
                    }
                }
            }
            catch (FTP_ClientException)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:506   网站下载过程中出现错误!";
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
        }
        #endregion
        #region 上传全站

        /// <summary>
        /// 上传全部目录和文件
        /// </summary>
        public void FtpUpdate()
        {
            // Upload entry. It checks FtpHelper.IsCanUpDate, uploads FilePathCollection with
            // resume through FtpUpDateCheck2, records the site's builder version through
            // messageLogics and stores a completion text. A refused check stores an explanatory
            // text instead. Exceptions store their message, and finally resets state and marks the
            // event ended.
            Option_Is_Update = true;
            AppConfig.App_System_Ftp_Cancel = false;

            try
            {
                FtpStartOrther("正在进行文件上传操作：系统即将验证网站版本");
                //判断是否可以上传
                bool isok = FtpHelper.IsCanUpDate(site);
                // isok comes from FtpHelper.IsCanUpDate. When it is false, nothing is uploaded and
                // only the refusal text is stored.
                if (isok)
                {
                    AppConfig.App_System_Ftp_Error_Clear();
                    //开始上传
                    FtpUpDateCheck2(FilePathCollection, true);
                    //设定此网站版本与FTP网站版本
                    string error = "";
                    // The version from GetTrueBuilderVersion is sent for the owner and site. Any
                    // error text returned through ref is not shown here.
                    PublicValue.messageLogics.set_site_builder_version(site.OwnerId, site.UnifyId,
                        ThreadTask.GetTrueBuilderVersion(site.UnifyId), ref error);

                    AppConfig.App_System_Ftp_Error = "文件上传完成";
                }
                else //不能上传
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
        /// <summary>
        /// 上传全部目录和文件
        /// </summary>
        public void FtpUpdate(string basePath)
        {
            // Same flow as the parameterless FtpUpdate, but local paths are made relative to
            // basePath instead of site.DirectoryPath. Failed files are collected without a retry
            // prompt.
            Option_Is_Update = true;
            AppConfig.App_System_Ftp_Cancel = false;

            try
            {
                FtpStartOrther("正在进行文件上传操作：系统即将验证网站版本");
                //判断是否可以上传
                bool isok = FtpHelper.IsCanUpDate(site);
                if (isok)
                {
                    AppConfig.App_System_Ftp_Error_Clear();                    
                    FtpUpDateCheck2(FilePathCollection, true, basePath);
                    //设定此网站版本与FTP网站版本
                    string error = "";
                    PublicValue.messageLogics.set_site_builder_version(site.OwnerId, site.UnifyId,
                        ThreadTask.GetTrueBuilderVersion(site.UnifyId), ref error);

                    AppConfig.App_System_Ftp_Error = "文件上传完成";
                }
                else //不能上传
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

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="file_collection">文件列表</param>
        /// <param name="IsCreateDirectory">是否创建目录</param>
        /// <returns>是否成功</returns>
        public bool FtpUpDateCheck(List<string> file_collection, bool IsCreateDirectory)
        {
            // Plain upload. It can first create every DirectoryCollection folder on the server,
            // ignoring failures such as a folder that already exists. It then uploads each file,
            // compares each with the server, and offers to retry the failed ones by calling itself
            // without creating folders. It returns false only for an empty list. Otherwise it
            // returns true, including when files failed or the connection did not open.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return false;
                }
                FtpStartOrther("正在更新FTP目录");
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);
                int nindex;
                if (c.Connect(ref _ftpclient))
                {
                    if (IsCreateDirectory)
                    {
                        foreach (string new_child_directory in DirectoryCollection)
                        {
                            if (AppConfig.App_System_Ftp_Cancel)
                            {
                                break;
                            }

                            // Remote paths insert _rootDir after the leading separator. With
                            // folder "D:\s" and root "www/", "D:\s\Js" gives the remainder "\Js",
                            // which becomes "\www/Js". A remainder of one character or less gets
                            // the root at index 0, so the site folder itself maps to "www/".
                            nindex = 0;
                            if (new_child_directory.Replace(site.DirectoryPath, "").Length > 1)
                                nindex = 1;
                            string ftp_directory_path = new_child_directory.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);

                            #region  //在当前工作目录下新建一个文件夹
                            try
                            {
                                if (ftp_directory_path != "")
                                {
                                    FtpStartOrther("正在更新目录" + ftp_directory_path);
                                    // Failures for single folders are ignored, so one rejected
                                    // folder does not stop the rest.
                                    _ftpclient.CreateDirectory(ftp_directory_path);
                                }
                            }
                            catch { }
                            #endregion
                        }
                    }
                    FilePathTransferError.Clear();
                    int fileCount;
                    string score_path;
                    foreach (string score_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = "正在上传 " + score_file_path.Replace(site.DirectoryPath, "..\\");

                        nindex = 0;
                        if (score_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        // Example: "D:\s\Js\a.js" with root "www/" gives "\www/Js\a.js" as the
                        // target on the server.
                        score_path = score_file_path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);
                        c.UpLoadFile(score_file_path, score_path, _ftpclient);
                    }
                    //检查文件是否一致
                    FilePathTransferError.Clear();
                    //获取本地的对象
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        nindex = 0;
                        if (path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        // The comparison uses the host name followed by the same mapped path.
                        string ftpFilePath = site.FtpIp + path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);
                        if (_FtpC.FtpTransferFileError(path, ftpFilePath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    // A Yes answer runs another pass over the failed files only, without creating
                    // folders.
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox message = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult dr = message.ShowDialog();
                        if (dr == DialogResult.Yes)
                        {


                            FilePathCollection.Clear();
                            foreach (string path in FilePathTransferError)
                                FilePathCollection.Add(path);
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            FtpUpDateCheck(FilePathCollection, false);
                        }
                    }
                }
            }
            catch (FTP_ClientException ex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + ex.Message;
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
            // The result reports only that the list was not empty. It does not mean every file was
            // uploaded.
            return true;
        }
        /// <summary>
        /// 上传客户端文件目录
        /// </summary>
        /// <param name="file_collection">FTP当前需要上传的本地文件文件路径</param>
        /// <returns></returns>
        public void CreateFtpDirectory(List<string> file_collection)
        {
            // Creates each DirectoryCollection folder on the server, using the same path mapping
            // as uploads. file_collection only gates the run: null or empty means nothing happens.
            // Errors for single folders are ignored, and the connection is closed in finally.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return;
                }
                FtpStartOrther("正在更新FTP目录");
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);
                int nindex;
                if (c.Connect(ref _ftpclient))
                {
                    foreach (string new_child_directory in DirectoryCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        nindex = 0;
                        if (new_child_directory.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        string ftp_directory_path = new_child_directory.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);

                        #region  //在当前工作目录下新建一个文件夹
                        try
                        {
                            if (ftp_directory_path != "")
                            {
                                FtpStartOrther("正在更新目录" + ftp_directory_path);
                                _ftpclient.CreateDirectory(ftp_directory_path);
                            }
                        }
                        catch { }
                        #endregion
                    }
                }

            }
            catch
            {
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
        }

        /// <summary>
        /// 创建单一的文件的客户端文件目录
        /// </summary>
        /// <param name="file_collection"></param>
        public void CreateFtpDirectory(string file_collection, FTP_Client ftp_client)
        {
            // Creates one remote folder for a local path on an FTP_Client that the caller has
            // already connected. The caller keeps ownership, so it is not disconnected here.
            // Nothing happens when the global cancel flag is set.
            try
            {
                if (file_collection == null)
                {
                    return;
                }
                FtpStartOrther("正在更新FTP目录");
                if (AppConfig.App_System_Ftp_Cancel)
                {
                    return;
                }

                // Same mapping as the other upload paths. For example, "D:\s\Js" with root "www/"
                // gives "\www/Js".
                int nindex = 0;
                if (file_collection.Replace(site.DirectoryPath, "").Length > 1)
                    nindex = 1;
                string ftp_directory_path = file_collection.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);

                #region  //在当前工作目录下新建一个文件夹
                try
                {
                    if (ftp_directory_path != "")
                    {
                        FtpStartOrther("正在更新目录" + ftp_directory_path);
                        ftp_client.CreateDirectory(ftp_directory_path);
                    }
                }
                catch { }
                #endregion

            }
            catch
            {
            }
        }

        /// <summary>
        /// 上传文件（断点续上传）
        /// </summary>
        /// <param name="file_collection">文件列表</param>
        /// <param name="IsCreateDirectory">是否创建目录</param>
        /// <returns>是否成功</returns>
        public bool FtpUpDateCheck2(List<string> file_collection, bool IsCreateDirectory)
        {
            // Resume-capable upload used by FtpUpdate. For each file it opens the local file, asks
            // get_ftp_offect_for_update for an offset (-3 skip, 0 restart, positive resume), and
            // calls UpLoadFile2. A -4 result means the remote folder is missing, so that folder is
            // created and the upload repeated once. Afterwards each file is compared with the
            // server, and the failed ones can be retried.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return false;
                }
                FtpStartOrther("正在更新FTP目录");
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);

                if (c.Connect(ref _ftpclient))
                {
                    #region 20140221

                    // The failure list is emptied before uploading, so it only reflects the
                    // comparison pass below.
                    FilePathTransferError.Clear();
                    string client_file_path;

                    int fileCount;
                    int nindex;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = "正在上传 " + path.Replace(site.DirectoryPath, "..\\");

                        nindex = 0;
                        if (path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        client_file_path = path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);


                        // The local file is opened before the inner try. A file that cannot be
                        // opened throws here, and this method's FTP_ClientException handler does
                        // not catch it.
                        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                        try
                        {
                            // The offset is taken per file, and the transfer-method dialog may
                            // appear while it is being worked out.
                            long ftp_pointer = get_ftp_offect_for_update(site.FtpIp, site.FtpUser, site.FtpPass, path, client_file_path);
                            if (ftp_pointer == -3)
                            {
                                fs.Close();
                                continue;
                            }

                            bool ftp_continue_transfer = false;
                            // UpLoadFile2 gets the already opened local stream together with the
                            // offset.
                            if (c.UpLoadFile2(path, client_file_path, _ftpclient, fs, ftp_pointer) == -4)//上传目录不存在的情况
                            {
                                // Example: "\www/Js\a.js" creates "\www/Js" before the second
                                // attempt. The second attempt's result is not checked.
                                _ftpclient.CreateDirectory(client_file_path.Substring(0, client_file_path.LastIndexOf("\\")));
                                c.UpLoadFile2(path, client_file_path, _ftpclient, fs, ftp_pointer);
                            }
                        }
                        catch (FTP_ClientException cex)
                        {
                            // An FTP error for one file is shown in a message box, and the loop
                            // continues with the next file.
                            MessageBox.Show(cex.ToString());
                        }
                        finally
                        {
                            // The stream is closed for every file, including skipped ones, which
                            // also close it before continue.
                            fs.Close();
                        }
                    }
                    FilePathTransferError.Clear();
                    string ftpFilePath;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        nindex = 0;
                        if (path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        // The comparison target is the host name followed by the mapped remote
                        // path.
                        ftpFilePath = site.FtpIp + path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);
                        if (_FtpC.FtpTransferFileError(path, ftpFilePath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox message = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult dr = message.ShowDialog();
                        if (dr == DialogResult.Yes)
                        {
                            // Resets AppConfig transfer state before retrying, so the next pass
                            // starts with fresh answers.
                            AppConfig.App_System_Ftp_ReSet_State();
                            FilePathCollection.Clear();
                            foreach (string path in FilePathTransferError)
                                FilePathCollection.Add(path);
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            FtpUpDateCheck2(FilePathCollection, false);
                        }
                    }
                    #endregion
                }
            }
            catch (FTP_ClientException ex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + ex.Message;
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
            return true;
        }
        /// <summary>
        /// 上传文件（断点续上传）
        /// </summary>
        /// <param name="file_collection">文件列表</param>
        /// <param name="IsCreateDirectory">是否创建目录</param>
        /// <param name="basePath">本地基准路径</param>
        /// <returns>是否成功</returns>
        public bool FtpUpDateCheck2(List<string> file_collection, bool IsCreateDirectory,string basePath)
        {
            // Same as the other FtpUpDateCheck2, but relative paths are built from basePath.
            // Failed files stay in FilePathTransferError, with no retry prompt.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return false;
                }
                FtpStartOrther("正在更新FTP目录");
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);

                if (c.Connect(ref _ftpclient))
                {
                    #region 20140221

                    FilePathTransferError.Clear();
                    string client_file_path;

                    int fileCount;
                    int nindex;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = "正在上传 " + path.Replace(basePath, "..\\");

                        nindex = 0;
                        // Example: basePath "D:\s\Js" and file "D:\s\Js\a.js" give "\a.js", which
                        // becomes "\www/a.js" with root "www/".
                        if (path.Replace(basePath, "").Length > 1)
                            nindex = 1;
                        client_file_path = path.Replace(basePath, "").Insert(nindex, _rootDir);


                        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                        try
                        {
                            long ftp_pointer = get_ftp_offect_for_update(site.FtpIp, site.FtpUser, site.FtpPass, path, client_file_path);
                            if (ftp_pointer == -3)
                            {
                                fs.Close();
                                continue;
                            }

                            bool ftp_continue_transfer = false;
                            if (c.UpLoadFile2(path, client_file_path, _ftpclient, fs, ftp_pointer) == -4)//上传目录不存在的情况
                            {
                                _ftpclient.CreateDirectory(client_file_path.Substring(0, client_file_path.LastIndexOf("\\")));
                                c.UpLoadFile2(path, client_file_path, _ftpclient, fs, ftp_pointer);
                            }
                        }
                        catch (FTP_ClientException cex)
                        {
                            MessageBox.Show(cex.ToString());
                        }
                        finally
                        {
                            fs.Close();
                        }
                    }
                    // Comparison pass. The caller can read FilePathTransferError afterwards to see
                    // which files differ.
                    FilePathTransferError.Clear();
                    string ftpFilePath;
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        nindex = 0;
                        if (path.Replace(basePath, "").Length > 1)
                            nindex = 1;
                        ftpFilePath = site.FtpIp + path.Replace(basePath, "").Insert(nindex, _rootDir);
                        if (_FtpC.FtpTransferFileError(path, ftpFilePath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    #endregion
                }
            }
            catch (FTP_ClientException ex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + ex.Message;
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
            return true;
        }
        #endregion

        public bool FtpUpDateCheck3(List<string> file_collection, bool IsCreateDirectory)
        {
            // Same steps as FtpUpDateCheck: optional folder creation, plain upload and comparison.
            // Its retry calls FtpUpDateCheck rather than itself.
            FTP_Client _ftpclient = new FTP_Client();
            try
            {
                if (file_collection == null || file_collection.Count <= 0)
                {
                    return false;
                }
                FtpStartOrther("正在更新FTP目录");
                FtpClient c = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);
                int nindex;
                if (c.Connect(ref _ftpclient))
                {
                    if (IsCreateDirectory)
                    {
                        foreach (string new_child_directory in DirectoryCollection)
                        {
                            if (AppConfig.App_System_Ftp_Cancel)
                            {
                                break;
                            }

                            nindex = 0;
                            if (new_child_directory.Replace(site.DirectoryPath, "").Length > 1)
                                nindex = 1;
                            string ftp_directory_path = new_child_directory.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);

                            #region  //在当前工作目录下新建一个文件夹
                            try
                            {
                                if (ftp_directory_path != "")
                                {
                                    FtpStartOrther("正在更新目录" + ftp_directory_path);
                                    _ftpclient.CreateDirectory(ftp_directory_path);
                                }
                            }
                            catch { }
                            #endregion
                        }
                    }
                    FilePathTransferError.Clear();
                    int fileCount;
                    string score_path;
                    foreach (string score_file_path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }

                        fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = "正在上传 " + score_file_path.Replace(site.DirectoryPath, "..\\");

                        nindex = 0;
                        if (score_file_path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        score_path = score_file_path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);
                        c.UpLoadFile(score_file_path, score_path, _ftpclient);
                    }
                    //检查文件是否一致
                    FilePathTransferError.Clear();
                    //获取本地的对象
                    foreach (string path in FilePathCollection)
                    {
                        if (AppConfig.App_System_Ftp_Cancel)
                        {
                            break;
                        }
                        nindex = 0;
                        if (path.Replace(site.DirectoryPath, "").Length > 1)
                            nindex = 1;
                        string ftpFilePath = site.FtpIp + path.Replace(site.DirectoryPath, "").Insert(nindex, _rootDir);
                        if (_FtpC.FtpTransferFileError(path, ftpFilePath, site.FtpUser, site.FtpPass, site.FtpPort.ToString()))
                        {
                            FilePathTransferError.Add(path);
                        }
                    }
                    if (FilePathTransferError.Count > 0)
                    {
                        ShoveMessageBox message = new ShoveMessageBox("部分文件上传失败,是否重传失败的文件", "部分文件上传失败", MessageBoxButtons.YesNo);
                        DialogResult dr = message.ShowDialog();
                        if (dr == DialogResult.Yes)
                        {


                            FilePathCollection.Clear();
                            foreach (string path in FilePathTransferError)
                                FilePathCollection.Add(path);
                            FtpStartOrther("正在重传上一次传输失败的文件");
                            // The retry pass creates no folders, because it passes false.
                            FtpUpDateCheck(FilePathCollection, false);
                        }
                    }
                }
            }
            catch (FTP_ClientException ex)
            {
                AppConfig.App_System_Ftp_IsExitFtpEvent = true;
                AppConfig.App_System_Ftp_Error = "EIMS Error NO:505   网站上传过程中出现错误!" + ex.Message;
            }
            finally
            {
                if (_ftpclient != null)
                {
                    _ftpclient.Disconnect();
                }
            }
            return true;
        }
        /// <summary>
        /// 获取FTP技术偏移量，也就是获取上传点
        /// </summary>
        ///<param name="site_ip">远程IP</param>
        ///<param name="site_user">用户名</param>
        ///<param name="site_password">密码</param>
        ///<param name="fileCollectionElement">当前正在上传的文件</param>
        ///<param name="remot_file">远程文件</param>
        private long get_ftp_offect_for_update(string site_ip, string site_user, string site_password, string fileCollectionElement, string remot_file)
        {
            // Decides where an upload resumes. 0 means upload from the start, -3 means skip the
            // file, and a positive value is the byte offset already on the server. While
            // App_System_Ftp_Is_Allow is false, the remote file is probed first, and depending on
            // the login and existence results the method either returns 0 or shows the
            // transfer-method dialog. App_System_Ftp_Is_Append then picks the mode.
            try
            {
                bool fileexits
                 = false;
                bool islogin = false;
                string ftpfilePath
                    = site_ip + "\\" + remot_file.Replace("\\\\", "\\");
                // '#' is encoded as %23 in the path passed to GetFileSize. For example,
                // "App_Data\#sd.asmx" becomes "App_Data\%23sd.asmx".
                ftpfilePath = ftpfilePath.Replace("#", "%23");
                long ftp_pointer = 0;
                // Once App_System_Ftp_Is_Allow is set, the probe and the dialog are skipped and
                // only the stored mode decides.
                if (!AppConfig.App_System_Ftp_Is_Allow)
                {
                    ftp_pointer = _FtpC.GetFileSize(ftpfilePath, site_user, site_password, ref fileexits, ref islogin);

                    if (!islogin || fileexits)
                    {
                        return 0;//不匹配上传
                    }

                    if (!fileexits && islogin)
                    {
                        ShowFtpSelect(fileCollectionElement, remot_file);
                    }
                }

                // Append mode 0 restarts, 1 resumes, 2 skips. Any other value skips as well.
                switch (AppConfig.App_System_Ftp_Is_Append)
                {
                    case 0://重传
                        return 0;
                    case 1://续传
                        // Resume re-reads the remote size. A local file shorter than the server
                        // copy is skipped with -3. Example: local 800 bytes and remote 1200 give
                        // -3, while local 1200 and remote 800 give 800.
                        ftp_pointer = _FtpC.GetFileSize(ftpfilePath, site_user, site_password, ref fileexits, ref islogin);
                        //通过查询文件是否存在去找到本地的文件信息
                        if (File.Exists(fileCollectionElement))
                        {
                            FileInfo fileinfoclient = new FileInfo(fileCollectionElement);
                            if (fileinfoclient.Length < ftp_pointer)
                            {
                                return -3;
                            }
                        }
                        return ftp_pointer;
                    // Skip mode. It also covers any value outside 0 to 2 through the default case.
                    case 2://忽略
                        return -3;
                    default:
                        return -3;
                }
            }
            catch
            {
                // Any error falls back to 0, so the file is uploaded from the start.
                return 0;
            }
        }
        /// <summary>
        /// 弹出传输方式选择窗口
        /// </summary>
        /// <param name="client_file"></param>
        /// <param name="remot_file"></param>
        private void ShowFtpSelect(string client_file, string remot_file)
        {
            // Shows FrmFtpTransferMethod modally over the desk window with the remote and local
            // names. It is skipped once App_System_Ftp_Is_Allow is set. Afterwards ShowFtpMsgBox
            // brings any open transfer window back to the front.
            if (!AppConfig.App_System_Ftp_Is_Allow)
            {
                FrmFtpTransferMethod c_FtpSelect = new FrmFtpTransferMethod();

                string str = "";
                // A name longer than 100 characters is shortened to its first four characters,
                // "...\" and the file name. For example, a long "D:\l..." path ending in a.js
                // shows as "D:\l...\a.js".
                if (client_file.Length > 100)
                {
                    str = client_file.Substring(0, 4) + "...\\";
                    str += System.IO.Path.GetFileName(client_file);
                }
                else
                {
                    str = client_file;
                }
                c_FtpSelect.lb_old_filename.Text = remot_file;
                c_FtpSelect.lb_new_filename.Text = str;
                // The desk window owns the dialog, so the dialog stays above it until it is
                // closed.
                c_FtpSelect.ShowDialog(Frm_ApplicationDesk);
                c_FtpSelect.Activate();
                ShowFtpMsgBox();
            }
        }

        /// <summary>
        /// 获取下载文件的偏移量，用于断点续下载
        /// </summary>
        /// <param name="site_ip"></param>
        /// <param name="site_user"></param>
        /// <param name="site_password"></param>
        /// <param name="client_file"></param>
        /// <param name="remot_file"></param>
        /// <returns></returns>
        private long get_ftp_offect_for_download(string site_ip, string site_user, string site_password, string client_file, string remot_file)
        {
            // Download resume offset. With no local file it returns 0, so the file downloads from
            // the start. With a local file, the method dialog may appear while Is_Allow is false,
            // and Is_Append then picks 0, the local length, or -3. Any error returns -3, so the
            // file is skipped.
            try
            {
                long file_size = 0;

                // The local length is the resume point. For example, a 4096-byte partial file in
                // resume mode continues at byte 4096.
                if (File.Exists(client_file))
                {
                    if (!AppConfig.App_System_Ftp_Is_Allow)
                    {
                        ShowFtpSelect(remot_file, client_file);
                    }
                    FileInfo cinfo = new FileInfo(client_file);
                    file_size = cinfo.Length;
                }
                else
                {
                    return 0;
                }

                // Same mode numbers as the upload offset: 0 restarts, 1 resumes, 2 and any other
                // value skip.
                switch (AppConfig.App_System_Ftp_Is_Append)
                {
                    case 0://重传  返回0 就是先删除，后下载
                        return 0;
                    case 1://续传
                        return file_size;
                    case 2://忽略
                        return -3;
                    default:
                        return -3;
                }
            }
            catch
            {
                // Unlike the upload offset, an error here skips the file instead of restarting it.
                return -3;
            }
        }

        /// <summary>
        /// 重置通信信道的字符集
        /// </summary>
        public void ReSetFtpCharset()
        {
            // Rebuilds FilePathCollection as a new list holding the same paths in the same order.
            // References to the old list no longer see later changes.
            if (FilePathCollection != null)
            {
                List<string> str_list = new List<string>();
                string path;
                foreach (string str in FilePathCollection)
                {
                    path = str;
                    str_list.Add(path);
                }
                FilePathCollection = str_list;
            }
        }

        /// <summary>
        /// 获取远程文件列表
        /// </summary>
        public void GetRemotPathCollection(string remote_path, bool isonlysitepage)
        {
            // Lists remote files under remote_path through ftp_class and appends each non-empty
            // entry's FullName to FilePathCollection. Errors are swallowed, keeping whatever was
            // added before the failure.
            try
            {
                if (ftp_class != null)
                {
                    //具有缓存的方式
                    string message = "";
                    ftp_class.OpenConnect();
                    IList<Shove._Net.Ftp.FtpFileInfo> fileInfoList = ftp_class.GetFilesDetailList(remote_path, out message);

                    ftp_class.CloseConnect();

                    if (fileInfoList != null)
                    {
                        string fullName;
                        foreach (Shove._Net.Ftp.FtpFileInfo fileInfo in fileInfoList)
                        {
                            if (isonlysitepage)
                            {

                                fullName = fileInfo.FullName.ToLower().Trim();
                                // Page-only mode skips entries whose lowercase full name starts
                                // with _rootDir followed by admin/, bin/ or private/. For example,
                                // with root "www/", "www/admin/a.aspx" is left out.
                                if (fullName.StartsWith(_rootDir + "admin/")
                               || fullName.StartsWith(_rootDir + "bin/")
                               || fullName.StartsWith(_rootDir + "private/".Trim()))
                                {
                                    continue;
                                }
                            }

                            // A name containing "#sd.asmx" is added only while
                            // App_System_Ftp_Is_Can_Sqlite is true. Other names are always
                            // eligible.
                            if (AppConfig.App_System_Ftp_Is_Can_Sqlite || fileInfo.Name.IndexOf("#sd.asmx") < 0)
                            {
                                // Zero-size entries are never added, so empty remote files are not
                                // downloaded.
                                if (fileInfo.Size != 0)
                                {
                                    FilePathCollection.Add(fileInfo.FullName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// 获取FTP上的文件列表
        /// </summary>
        private string[] GetFtpFileList(string ftp_ip, string ftp_user, string ftp_password, int ftp_port, string remot_path)
        {
            // Lists the FTP server's starting folder with a LIST request in active mode and
            // returns the names. The size is read as the fifth space-separated field from the end
            // and the name as the last field. An empty listing makes the final Remove throw, which
            // is shown in a message box and returns null.
            string[] files = null;
            StringBuilder result = new StringBuilder();
            try
            {
                string uri = string.Format("ftp://{0}:{1}", ftp_ip, ftp_port.ToString());
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(uri));
                request.UseBinary = true;
                // UsePassive false makes the server connect back to the client for the data
                // transfer.
                request.UsePassive = false;
                request.Credentials = new NetworkCredential(ftp_user, ftp_password);
                request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                WebResponse response = request.GetResponse();
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("UTF-8")))
                {
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        string[] parts = line.Split(' ');
                        long size = Shove._Convert.StrToLong(parts[parts.Length - 5], 0);
                        string name = parts[parts.Length - 1];
                        // Entries with size 0 whose name has a dot after the first character are
                        // dropped. Entries with size 0 and no such dot are kept.
                        if (!(size == 0 && name.IndexOf(".") > 0))
                        {
                            result.Append(name);
                            result.Append("\n");
                        }
                        line = reader.ReadLine();
                    }
                    // Removes the trailing newline, so Split does not produce an empty last
                    // element.
                    result.Remove(result.ToString().LastIndexOf('\n'), 1);
                }
                response.Close();
                return result.ToString().Split('\n');
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                files = null;
            }
            return files;
        }
        /// <summary>
        /// 判断文件是否为数据库文件，是则通知远程网站设置数据库状态
        /// </summary>
        public bool DataBaseReadOnly(string file_name, bool read_only, ref bool is_database)
        {
            // When App_System_Ftp_Is_Can_Sqlite is set and the name contains "sd.asmx", it sets
            // is_database and returns the result of PostBankOfHelp(true). Otherwise is_database is
            // false and the result is true. An exception returns false.
            try
            {
                if (AppConfig.App_System_Ftp_Is_Can_Sqlite)
                {
                    if (file_name.IndexOf("sd.asmx") >= 0)
                    {
                        is_database = true;
                        return PostBankOfHelp(true);
                    }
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
        //获取所有文件列表和文件夹列表
        public void GetFilePathCollection(string strPath, bool isonlysitepage)
        {
            // Walks the local tree into the shared lists. It then clears
            // App_System_Ftp_Is_Can_Sqlite, so the flag DataTransfer set applies to this one walk
            // only.
            GetDirectory(strPath, FilePathCollection, isonlysitepage);
            AppConfig.App_System_Ftp_Is_Can_Sqlite = false;
        }
        /// <summary>
        /// 获取本地的所有文件列表和文件夹列表
        /// </summary>
        /// <param name="strFromPath"></param>
        /// <param name="fileCollection"></param>
        public void GetDirectory(string strFromPath, List<string> fileCollection, bool isonlysitepage)
        {
            // Recursive walk. It lists the folder's files, adds those with a positive
            // UpFileSizeZero result, keeps any "#sd.asmx" aside to append after the folder's other
            // files, records the folder in DirectoryCollection, then recurses into each subfolder.
            string[] strFileCollection = Directory.GetFiles(strFromPath);
            string sd_filepath = "";
            for (int i = 0; i < strFileCollection.Length; i++)
            {
                if (isonlysitepage)
                {
                    // In page-only mode, a folder whose path contains siteFolder\admin, \bin or
                    // \private (case-insensitive) returns from inside the file loop. It then
                    // contributes no files, is not recorded, and its subfolders are not visited. A
                    // matching folder with no files of its own skips the loop, so it is still
                    // recorded and walked.
                    if (strFromPath.ToLower().IndexOf(site.DirectoryPath.ToLower() + "\\admin") > -1)
                    {
                        return;
                    }
                    if (strFromPath.ToLower().IndexOf(site.DirectoryPath.ToLower() + "\\bin") > -1)
                    {
                        return;
                    }
                    if (strFromPath.ToLower().IndexOf(site.DirectoryPath.ToLower() + "\\private") > -1)
                    {
                        return;
                    }
                }

                string fileName
                    = strFileCollection[i].Substring(strFileCollection[i].LastIndexOf("\\") + 1, strFileCollection[i].Length - strFileCollection[i].LastIndexOf("\\") - 1);
                string clientFile
                    = Path.GetFullPath(strFileCollection[i]);

                // "#sd.asmx" passes only while App_System_Ftp_Is_Can_Sqlite is true. Every other
                // name passes.
                if (AppConfig.App_System_Ftp_Is_Can_Sqlite || Path.GetFileName(clientFile) != "#sd.asmx")
                {
                    // The #sd.asmx file is held back so it is appended after the folder's other
                    // files.
                    if (Path.GetFileName(clientFile) == "#sd.asmx") //最后更新
                    {
                        sd_filepath = clientFile;
                    }
                    else
                    {
                        // UpFileSizeZero must return more than 0 for the file to be listed.
                        if (_FtpC.UpFileSizeZero(clientFile) > 0)
                            FilePathCollection.Add(clientFile);
                    }
                }
            }
            // Example: a folder with a.htm and #sd.asmx adds a.htm first and #sd.asmx last.
            if (sd_filepath.Trim() != "")
            {
                FilePathCollection.Add(sd_filepath);
            }
            // The folder is recorded after its own files and before its subfolders, so parents
            // come before children in DirectoryCollection.
            DirectoryCollection.Add(Path.GetFullPath(strFromPath));
            DirectoryInfo dInfo = new DirectoryInfo(strFromPath);
            DirectoryInfo[] dInfoChild = dInfo.GetDirectories();
            for (int j = 0; j < dInfoChild.Length; j++)
            {
                string strChildPath
                    = strFromPath + "\\" + dInfoChild[j].Name;
                string strDirectoryName
                    = strChildPath.Substring(strChildPath.LastIndexOf("\\") + 1, strChildPath.Length - strChildPath.LastIndexOf("\\") - 1);
                // Child paths are built by joining with "\", so the recursion keeps the spelling
                // of strFromPath rather than a normalised path.
                GetDirectory(strChildPath, FilePathCollection, isonlysitepage);
            }
        }

        /// <summary>
        /// 类UploadFile的上传辅助函数(代替FtpWebRequest方法)
        /// </summary>
        /// <param name="fileName">源文件名绝对路径</param>
        /// <param name="uploadUrl">上传到目的URL</param>
        /// <returns>服务端返回的response信息</returns>
        private FtpStatusCode UploadFun(string fileName, string uploadUrl)
        {
            // Uploads one file with FtpWebRequest using the site's FTP user and password and no
            // proxy, and returns the server's status code. URI, I/O and web errors return
            // FtpStatusCode.Undefined. The response and both streams are closed in finally.
            Stream sReader = null;
            FileStream fRead = null;
            FtpWebResponse response = null;

            try
            {
                FtpWebRequest sender = (FtpWebRequest)WebRequest.Create(uploadUrl);
                sender.Method = WebRequestMethods.Ftp.UploadFile;
                sender.Proxy = null;

                NetworkCredential cre = new NetworkCredential();
                cre.UserName = site.FtpUser;
                cre.Password = site.FtpPass;

                sender.Credentials = cre;

                sReader = sender.GetRequestStream();
                // The local file is opened after the request stream. If opening fails, the
                // IOException handler applies and the request stream is closed in finally.
                fRead = File.Open(fileName, FileMode.Open);

                // Copies in 1 KB chunks until Read returns 0 at the end of the file.
                byte[] bytes = new byte[1024];

                while (true)
                {
                    int len = fRead.Read(bytes, 0, bytes.Length);
                    if (len == 0)
                    {
                        break;
                    }
                    sReader.Write(bytes, 0, len);
                }

                sReader.Close();

                // The status is read only after the request stream is closed, which completes the
                // upload.
                response = ((FtpWebResponse)sender.GetResponse());
                return response.StatusCode;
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
                if (response != null)
                    response.Close();
                if (fRead != null)
                    fRead.Close();
                if (sReader != null)
                    sReader.Close();
            }
            // Reached only through one of the three caught exception types.
            return FtpStatusCode.Undefined;
        }

        /// <summary>
        /// 检查FTP中是否存在数据库文件
        /// </summary>
        /// <returns></returns>
        public bool Ftp_DataBase_Exists()
        {
            // Returns true only when the FTP host, user and password are filled in and GetFileSize
            // reports a non-zero size with f set for FtpRootDir\App_Data\#sd.asmx. Doubled
            // backslashes are collapsed before the call. For example, root "\" gives
            // "\App_Data\#sd.asmx".
            if (site == null || site.FtpIp.Trim() == "" || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == "")
                return false;
            bool l = false;
            bool f = false;
            long size = _FtpC.GetFileSize(site.FtpIp, (site.FtpRootDir + "\\App_Data\\#sd.asmx").Replace("\\\\", "\\"),
            site.FtpUser, site.FtpPass, site.FtpPort, ref l, ref f);
            if (size != 0 && f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //设置FTP按钮是否可用
        public static bool FtpEnable
        {
            // Write-only switch for the designer's four FTP toolbar buttons. It is ignored when no
            // designer instance exists.
            set
            {
                if (FrmDesigner.mInitialize == null)
                    return;
                FrmDesigner.mInitialize.ffile.tsbUpFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbUpAllFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbDownFile.Enabled = value;
                FrmDesigner.mInitialize.ffile.tsbDownAllFile.Enabled = value;
            }
        }



        /// <summary>
        /// 查询服务器端站点的全部文件,并同步
        /// 开始下载网站文件
        /// </summary>
        /// <param name="client_project_path">工程文件路径</param>
        public void StartDownLoadSiteAllFile(string client_project_path)
        {  //先获取服务器端全部文件
            // Clears both lists, lists the server in page-only mode from FtpRootDir, then runs
            // FtpDownload on a new thread and returns at once. The download reads
            // FilePathCollection and DirectoryCollection from that thread.
            FilePathCollection.Clear();
            DirectoryCollection.Clear();
            // DirectoryCollection stays empty after this call, because the remote listing adds
            // only files.
            GetRemotPathCollection(site.FtpRootDir, true);
            #region ....
            FtpStartOrther("正在启动FTP下载线程");
            Thread ftplogin_thread = new Thread(this.FtpDownload);
            // Turns off the cross-thread check for every control in the application, so UI calls
            // made by FtpDownload's thread are not rejected.
            Control.CheckForIllegalCrossThreadCalls = false;
            ftplogin_thread.Start();
            #endregion
        }


        public static bool ShowFtpMsgBox()
        {
            // Brings the form named FrmPopupFtpThread forward and returns whether one was open.
            FormCollection fc = Application.OpenForms;
            foreach (Form frm in fc)
            {
                if (frm.Name == "FrmPopupFtpThread")
                {
                    // Hide followed by Show re-shows the form before Activate puts it in front.
                    frm.Hide();
                    frm.Show();
                    frm.Activate();
                    return true;
                }
            }
            return false;
        }
        #region 设置站点信息
        /// <summary>
        /// 设置站点信息
        /// </summary>
        public bool SiteInformation(bool IsCanFtpDownload)
        {
            // Edits the site through FrmPopupWebsiteInformation. On OK it copies every field back,
            // sends them with edit_site_infomation, re-points the project path, and writes the
            // project file with EidtSiteInformation. Returns true only after a successful write.
            // Cancel and write failures return false.
            FrmPopupWebsiteInformation form =
                             new FrmPopupWebsiteInformation(site.UnifyId, false, Frm_ApplicationDesk, site.OwnerId == PublicValue.currentLoginedUser.ID ? true : false);
            // Tells the dialog whether it is being used to prepare an empty project for a
            // download.
            form.IsEmptyProject = IsCanFtpDownload;
            if (form.ShowDialog() == DialogResult.OK)
            {
                site.Name = form.SiteName;
                site.Alias = form.SiteAlias;
                site.Company = form.SiteCompany;
                site.SiteType = form.Industy;
                site.ProvinceId = form.ProvinceId;
                site.CityId = form.CityId;
                site.AreaId = form.AreaId;
                site.DirectoryPath = form.SitePath;
                site.Url = form.SiteDomain;
                site.m_Domain = form.MobileDomain;
                site.FtpIp = form.FTP_IP;
                site.FtpUser = form.FTP_User;
                site.FtpPass = form.FTP_Pass;
                site.FtpPort = form.FTP_Port;
                site.FtpRootDir = form.FTP_RootDir;
                string error = "";
                // The server-side update runs before any local file work. Its error text is not
                // checked before the local steps go ahead.
                PublicValue.messageLogics.edit_site_infomation
                    (PublicValue.currentLoginedUser.ID,
                    site.UnifyId, site.Name, site.Alias, site.Description, site.Company, (int)site.SiteType, (int)site.ProvinceId,
                    (int)site.CityId, (int)site.AreaId, site.Url, site.m_Domain, site.FtpIp, site.FtpPort, site.FtpUser, site.FtpPass, site.FtpRootDir, ref error);

                string edit_error = "";
                // Project path is the chosen folder plus site name plus ".eims". For example,
                // "D:\s" with "shop" gives "D:\s\shop.eims". UpDateProj then converts it.
                string _project_path = form.SitePath.EndsWith("\\") ? form.SitePath + site.Name + ".eims" : form.SitePath + "\\" + site.Name + ".eims";
                _project_path = PublicFunction.UpDateProj(_project_path);
                UpdateSiteDriectoryPath(_project_path, site);
                ShoveMessageBox messageBox;
                // A missing project file means a new local site. The folder is stored in the
                // tables before the file is written.
                if (!File.Exists(_project_path))
                {
                    isdownftpforemptysite = true;

                    #region {Site Information}  创建网站名称文件夹

                    // Only a path with a drive colon after the first character is stored. For
                    // example, "D:\s\shop.eims" qualifies, while a bare file name does not.
                    if (_project_path.Trim() != "" && _project_path.IndexOf(":") > 0)
                    {
                        SQLiteHelper.ExecuteNonQuery("update t_sites set DirectoryPath = '"
                            + SqlText(Path.GetDirectoryName(_project_path)) + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);

                        SQLiteHelper.ExecuteNonQuery("update t_usesites set DirectoryPath = '"
                    + SqlText(Path.GetDirectoryName(_project_path)) + "' where [UnifyId] =" + site.UnifyId.ToString(), PublicValue.currentLoginedUser.ID);

                        // Checks the project file on the FTP server and refreshes the version
                        // string for the site, which is passed by ref.
                        FtpHelper.CheckFtPProjectFile(site);
                        FtpHelper.UpProjectVersionToString(ref site);
                    }
                    #endregion
                    if (!site.EidtSiteInformation(_project_path, ref edit_error))
                    {
                        messageBox = new ShoveMessageBox(edit_error, "系统提示");
                        messageBox.ShowDialog();
                        return false;
                    }
                    else
                    {
                        messageBox = new ShoveMessageBox("站点信息编辑成功。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        messageBox.ShowDialog();
                        // The record is reloaded so the helper's site field reflects the saved
                        // values.
                        site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID);
                        return true;
                    }
                }
                else
                {
                    if (!site.EidtSiteInformation(_project_path, ref edit_error))
                    {
                        messageBox = new ShoveMessageBox(edit_error, "系统提示");
                        messageBox.ShowDialog();
                        return false;
                    }
                    else
                    {
                        // The designer's toolbar buttons follow the saved FTP fields: all four are
                        // enabled when host, user, password and root are filled, and disabled
                        // otherwise.
                        if (FrmDesigner.mInitialize != null)
                        {
                            if (site.FtpIp != ""
                            && site.FtpUser != ""
                            && site.FtpPass != ""
                            && site.FtpPort.ToString() != ""
                            && site.FtpRootDir != "")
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
                        messageBox = new ShoveMessageBox("站点信息编辑成功。", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        messageBox.ShowDialog();
                        AppConfig.Initizlize_SSC();
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        #endregion

        #region 移动站点设定
        /// <summary>
        /// 移动站点设定
        /// </summary>
        public void SiteForMobileApply()
        {

        }
        #endregion

        #region 远程重置系统数据库事件
        /// <summary>
        /// 远程重置系统数据库事件
        /// </summary>
        /// <returns>是否重置成功</returns>
        public bool PostBankOfHelp(bool DatabaseReadOnly)//返回Post是否成功
        {
            // Calls the site's /Admin/Others/BankOfHelp.aspx page with webcon=true or false and
            // reads the reply. Null, empty or "errorpost" gives false, and "passpost" gives true.
            // Any other reply, no site or an empty URL gives true. Exceptions give false.
            if (site != null && site.Url != "")
            {
                try
                {
                    string webip = "";
                    if (site.Url.ToLower().StartsWith("http://")
                        || site.Url.ToLower().StartsWith("https://"))
                    {
                        webip = site.Url;
                    }
                    else
                    {
                        webip = "http://" + site.Url;
                    }

                    string realip = webip.TrimEnd(new char[] { '/' });

                    string resul = FrmDeskSiteAdmin.GetURlHTML(realip + "/Admin/Others/BankOfHelp.aspx?webcon="
                         + (DatabaseReadOnly ? "true" : "false"));

                    // "errorpost" is checked before "passpost", so a reply that contains both
                    // counts as a failure.
                    if (resul == null || resul == "" || resul.IndexOf("errorpost") >= 0)
                    {
                        return false;
                    }
                    //passpost 推送成功
                    if (resul.IndexOf("passpost") >= 0)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            // Also reached when the reply contains neither marker.
            return true;
        }
        #endregion

        #region 检查远程网站是否可以运行
        /// <summary>
        /// 检查远程网站是否可以运行
        /// </summary>
        /// <returns>是否可以运行</returns>
        public static bool Is_WWW_Can_Run(string site_url)
        {
            try
            {
                if (site_url == null || site_url == "")
                    return false;

                // The reply is then searched for "errorpost", and the method returns true only
                // when IndexOf finds it at index 1 or later.
                string resul = FrmDeskSiteAdmin.GetURlHTML("http://" + site_url.Replace("http://", "") + "/Admin/Others/BankOfHelp.aspx");
                if (resul == null || resul == "" || resul.IndexOf("errorpost") <= 0)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        #endregion
        #region 删除所有FTP文件
        /// <summary>
        /// 删除所有FTP文件
        /// </summary>
        private bool FtpDelete(List<string> DirectoryCollection, List<string> FileCollection)
        {
            // Deletes each listed remote file except .eims and .ienproj project files, compared
            // without regard to case. It then deletes each folder in DirectoryCollection. Progress
            // uses FilePathCollection's count. Returns true when no exception escapes and false
            // otherwise. FtpEndOrther runs only on the success path.
            try
            {
                FtpStartOrther("正在删除FTP上除工程文件之外的所有文件");
                FtpClient ftpclient = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, _rootDir);
                FTP_Client temp = new FTP_Client();
                if (ftpclient.Connect(ref temp))
                {
                    foreach (string file in FileCollection)
                    {
                        // The step uses the field's count, which here is the same list
                        // DataTransfer passes in.
                        int fileCount = FilePathCollection.Count <= 0 ? 1 : FilePathCollection.Count;
                        GoWidth += 1000 / fileCount <= 0 ? 1 : 1000 / fileCount;
                        GoWidthStr = file;
                        // Example: "www/Shop.EIMS" ends in ".eims" after lowercasing, so it is
                        // kept. A name shorter than the suffix is never matched.
                        if (file.Length >= 5 && file.Substring(file.Length - 5).ToLower() == ".eims")
                        {
                            continue;
                        }
                        if (file.Length >= 8 && file.Substring(file.Length - 8).ToLower() == ".ienproj")
                        {
                            continue;
                        }
                        temp.DeleteFile(file);
                    }
                    // Folders are deleted after all files, so a folder whose files were removed
                    // may be empty by then.
                    foreach (string Dir in DirectoryCollection)
                        temp.DeleteDirectory(Dir);
                }
                // Resets the running flag and progress once the deletes finish.
                FtpEndOrther();
                return true;
            }
            catch
            {
                return false;
            }

        }
        #endregion

    }
}
