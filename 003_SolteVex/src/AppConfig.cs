/*
 * Process-wide static configuration and mutable state that the client's forms read and write
 * directly: local data, image, icon and control directories under the application base folder, the
 * service URLs, login and FTP publishing flags, and the notification-area icon. Nothing is
 * synchronized, so every reader sees whatever value was assigned last. The FTP flags are meant to
 * be cleared between transfers through App_System_Ftp_ReSet_State. The tray icon is built once by
 * InitializeNotify, whose menu and double-click bring back FrmApplicationDesk.m_FrmApp through
 * ShowMainForm.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 客户端全局配置：本机路径、服务器地址、登录与桌面状态，以及托盘通知图标。
    /// 服务地址都指向本机 (127.0.0.1) 的服务。
    /// </summary>
    public static partial class AppConfig
    {
        /// <summary>
        /// 通知区域图标的状态
        /// </summary>
        public enum NotifyState
        {
            /// <summary>
            /// ICO_From_Ftp builds the icon file name from the member name, so renaming a member
            /// changes which .ico file is loaded.
            /// </summary>
            appico,
            online,
            hide,
            exit
        }

        /// <summary>
        /// 站点来源（Sites.Source）
        /// </summary>
        public enum YunTypeInstance
        {
            /// <summary>
            /// The numbers are explicit, so reordering or inserting members does not change the
            /// values already stored as a site source.
            /// </summary>
            ZZCMS = 0,
            SELDATRO = 1,
            ECSHOP = 2
        }

        #region 本机路径

        /// <summary>
        /// 用户数据根目录（每个用户一个以编号命名的子目录，放 eims3.s3db、sites、controls）
        /// </summary>
        public static string Site_User_Sites_Default_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data") + Path.DirectorySeparatorChar;

        /// <summary>
        /// 登录窗体横幅图片：服务器地址、本机保存位置和下载时的临时文件
        /// </summary>
        public static string App_Pic_Login_Path = "http://127.0.0.1:8080/images/client_login_banner.png";
        /// <summary>
        /// The saved banner and its temporary download file share one directory under the
        /// application base folder.
        /// </summary>
        public static string App_Pic_Login_Path_Location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", "login_banner.png");
        public static string App_Pic_Login_Path_Location_Temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", "login_banner.tmp");

        /// <summary>
        /// 忘记密码页面
        /// </summary>
        public static string ForgetUrl = "http://isv.portal.example/Account/FindPassword.aspx";

        /// <summary>
        /// 把多段路径合成一个本机路径（斜杠和反斜杠都当作分隔符）
        /// </summary>
        public static string PathCombine(params string[] paths)
        {
            // An empty result marks that no part has been taken yet; if every part is null or
            // empty the method returns an empty string.
            string result = "";
            foreach (string p in paths)
            {
                if (string.IsNullOrEmpty(p)) continue;
                // Both slash styles become the platform separator. For example ("a/", "/b", null,
                // "c") on Windows gives "a\" first, then "a\b", then "a\b\c".
                string part = p.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                // Leading separators are trimmed from later parts because Path.Combine returns the
                // second argument unchanged when it is rooted, which would discard everything
                // gathered so far; the first part is not trimmed, so an absolute root is kept.
                result = result == "" ? part : Path.Combine(result, part.TrimStart(Path.DirectorySeparatorChar));
            }
            return result;
        }

        /// <summary>
        /// 应用图标：下载保存的目录与桌面使用的目录
        /// </summary>
        public static string Isv_Application_Save_ICO_Directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AppIco", "Save") + Path.DirectorySeparatorChar;
        /// <summary>
        /// Both icon directories end with a separator so callers can append a file name directly.
        /// </summary>
        public static string Isv_Application_ICO_Directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AppIco") + Path.DirectorySeparatorChar;

        #endregion

        #region 登录状态

        /// <summary>
        /// 密码框的提示文字
        /// </summary>
        public static string TbPWDDefaultStr = "密码";

        /// <summary>
        /// 服务器与本机记录的登录次数
        /// </summary>
        public static int App_Login_Count_Server = 0;
        /// <summary>
        /// The server and client counts are kept as separate fields.
        /// </summary>
        public static int App_Login_Count_Client = 0;

        /// <summary>
        /// 由桌面注销回到登录窗体（此时不再自动登录）
        /// </summary>
        public static bool App_Login_IsBack = false;

        /// <summary>
        /// 账号在别处登录，本机被挤下线
        /// </summary>
        public static bool App_Login_IsOut = false;

        /// <summary>
        /// 服务器返回的全部用户数
        /// </summary>
        public static string PublicStrEimsAllUsersCount = "";

        /// <summary>
        /// 本机网站列表、被授权网站列表的数据版本（置 0 时下次心跳重新取）
        /// </summary>
        public static long Dict_Sites_Version = 0;
        /// <summary>
        /// The two version numbers are independent, so resetting one leaves the other list's cached
        /// version in place.
        /// </summary>
        public static long Dict_Siteslist_Version = 0;

        /// <summary>
        /// 站点升级时复制文件出错
        /// </summary>
        public static bool Site_Update_Is_File_Copy_Error = false;

        /// <summary>
        /// FTP 遇到已有文件时：0 覆盖，1 续传，2 跳过；以及是否对所有文件使用这一选择
        /// </summary>
        public static short App_System_Ftp_Is_Append = 0;
        /// <summary>
        /// When this flag is true, the choice in App_System_Ftp_Is_Append is reused for every later
        /// existing file instead of being asked again.
        /// </summary>
        public static bool App_System_Ftp_Is_Allow = false;

        #endregion

        #region 网站、控件与 FTP 发布

        /// <summary>
        /// 网站工程的扩展名
        /// </summary>
        public static string SDExtension = ".eims";

        /// <summary>
        /// 新建网站的默认目录（用户数据目录下）
        /// </summary>
        public static string DefaultSitePath = Site_User_Sites_Default_Path.TrimEnd(Path.DirectorySeparatorChar);

        /// <summary>
        /// 控件：解压目录、下载的压缩包目录、解压临时目录；下载控件出错
        /// </summary>
        public static string App_System_Control_Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Controls") + Path.DirectorySeparatorChar;
        /// <summary>
        /// The zip and unzip directories are nested inside the control directory, each ending with
        /// a separator.
        /// </summary>
        public static string App_System_Control_Zipfile_Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Controls", "Zip") + Path.DirectorySeparatorChar;
        public static string App_System_Control_UnzipFile_Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Controls", "Unzip") + Path.DirectorySeparatorChar;
        public static bool App_System_Control_IsDown_Error = false;

        /// <summary>
        /// FTP 发布的状态：工程目录、当前进度文字、错误、是否取消、是否退出传输事件、站点库能否上传
        /// </summary>
        public static string App_System_Ftp_Project_Path = "";
        /// <summary>
        /// Progress text for the current transfer; it is emptied by App_System_Ftp_ReSet_State.
        /// </summary>
        public static string App_System_Ftp_Current_State = "";
        public static string App_System_Ftp_Error = "";
        public static bool App_System_Ftp_Cancel = false;
        public static bool App_System_Ftp_IsExitFtpEvent = false;
        public static bool App_System_Ftp_Is_Can_Sqlite = false;
        /// <summary>
        /// Unlike the transfer flags above, this one is not touched by either reset method.
        /// </summary>
        public static bool App_System_CanFtpEnable = true;

        /// <summary>
        /// Clears only the error text and leaves the cancel, progress and exit flags as they are.
        /// </summary>
        public static void App_System_Ftp_Error_Clear()
        {
            App_System_Ftp_Error = "";
        }

        /// <summary>
        /// Resets the per-transfer fields before a new transfer. It does not touch the project
        /// path, the SQLite upload flag or the overwrite and append choices, so those persist
        /// across transfers.
        /// </summary>
        public static void App_System_Ftp_ReSet_State()
        {
            App_System_Ftp_Error = "";
            App_System_Ftp_Cancel = false;
            App_System_Ftp_Current_State = "";
            App_System_Ftp_IsExitFtpEvent = false;
        }

        /// <summary>
        /// 控件有变化（下载、使用）后重新开始一轮控件下载：清除上次的下载出错标记
        /// </summary>
        public static void Initialize_Control_Version()
        {
            // Only the error flag is reset; no version number is kept in this class.
            App_System_Control_IsDown_Error = false;
        }

        #endregion

        #region 服务器地址（本机的服务）

        /// <summary>
        /// Most of the addresses below share one local host and port, so moving the service means
        /// editing each of them.
        /// </summary>
        public static string DesignUrl = "http://127.0.0.1:8080/Account/GeteWay.aspx";
        public static string SiteUpDateUrl = "http://isv.portal.example/update/site/";
        public static string http_UpdatePatch_Path = "http://127.0.0.1:8080/update/patch/";
        public static string UpdateLog_Link = "http://127.0.0.1:8080/update/log.aspx";
        public static string DownInstallUrl = "http://127.0.0.1:8080/update/SolteVexSetup.exe";
        public static string Message_ReviewUrl = "http://127.0.0.1:8080/message/Review.aspx";
        public static string Message_ReviewUrl_List = "http://127.0.0.1:8080/message/ReviewList.aspx";
        public static string SDUrlTransferFileAddr = "http://127.0.0.1:8080/sd/TransferFile.ashx";
        public static string SDUrlUpLoadFileAddr = "http://127.0.0.1:8080/sd/UpLoadFile.ashx";
        public static string SDUrlUpLoadFilePageView = "http://127.0.0.1:8080/sd/UpLoadView.aspx";
        public static string SDUrlBLHelpingAddr = "http://127.0.0.1:8080/sd/BLHelping.ashx";
        public static string SDUrlPageBlock = "http://127.0.0.1:8080/sd/PageBlock.ashx";
        public static string SDUrlBuildCreate = "http://127.0.0.1:8080/sd/BuildCreate.ashx";
        public static string SDUrlDownLoadDomain = "http://127.0.0.1:8080/sd/download/";
        public static string SDUrlDownLoadViewDomain = "http://127.0.0.1:8080/sd/view/";

        #endregion

        #region 本机环境

        /// <summary>
        /// 开机自动运行的注册表位置与项名；产品编号
        /// </summary>
        public static string SubAutoRunKey_Path32 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        /// <summary>
        /// This is the Wow6432Node key, the 32-bit registry view on 64-bit Windows, used alongside
        /// the plain Run key.
        /// </summary>
        public static string SubAutoRunKey_Path64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
        public static string SubAutoRunKey = "SolteVex";
        public static string SubKeyName = @"SOFTWARE\SolteVex";
        public static string ProductId = "SolteVex";

        /// <summary>
        /// 是 Windows XP；用系统自带浏览器（非 Windows 时没有其他浏览器引擎）
        /// </summary>
        public static bool IsWindowsXP = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major == 5;
        public static bool IsApplyBrowserIE = true;
        public static bool HideBrowserErrorMenu = true;
        public static bool App_Debug_IsShow_Menu = false;

        /// <summary>
        /// 取服务器版本出错时的提示
        /// </summary>
        public static string Desk_Get_Server_Version_Error = "获取服务器版本信息失败，请检查网络连接。";

        /// <summary>
        /// 桌面网站列表的宽度
        /// </summary>
        public static int Desk_Win_Width = 200;

        public static void Desk_Win_Width_Reset()
        {
            // This restores the same value as the field initializer, so the two numbers must be
            // changed together.
            Desk_Win_Width = 200;
        }

        /// <summary>
        /// 消息详细内容的模板（Data/Templates/Message.htm）
        /// </summary>
        public static string Msg_template_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "Message.htm");

        /// <summary>
        /// The template is read from disk on every call, so edits show up without a restart.
        /// </summary>
        public static string Msg_template_html()
        {
            try
            {
                // A missing or unreadable file yields an empty string, so callers cannot tell an
                // empty template from a missing one.
                return File.Exists(Msg_template_path) ? File.ReadAllText(Msg_template_path) : "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 把修改过的系统配置保存到本机
        /// </summary>
        public static void Initizlize_SSC()
        {
            PublicValue.systemConfig.Save();
        }

        /// <summary>
        /// 错误日志（记入 App_Log/Info.log）
        /// </summary>
        public static void WriteErrLog(string errTitle, Exception ex)
        {
            // When ex is null the entry is just the title followed by a colon, for example
            // "Upload:".
            PublicFunction.Record("错误", errTitle + ":" + (ex == null ? "" : ex.ToString()));
        }

        #endregion

        #region 界面

        /// <summary>
        /// 各状态的通知图标：Data/Images/&lt;状态&gt;.ico，没有该文件时用程序的占位图。
        /// </summary>
        public static Icon ICO_From_Ftp(NotifyState state)
        {
            // For NotifyState.online this resolves to Data/Images/online.ico under the application
            // base folder.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", state.ToString() + ".ico");
            try
            {
                // Load failures are swallowed, so a corrupt icon file also falls through to the
                // placeholder.
                if (File.Exists(file)) return new Icon(file);
            }
            catch { }
            // The placeholder is a blank 16×16 icon created from a new bitmap.
            using (Bitmap bmp = new Bitmap(16, 16))
            {
                return Icon.FromHandle(bmp.GetHicon());
            }
        }

        /// <summary>
        /// 窗体的统一外观：微软雅黑 9 号字，双缓冲绘制
        /// </summary>
        public static void InitializeUI(Form form)
        {
            form.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            // DoubleBuffered is a protected property of Control, so it is set through reflection
            // with NonPublic binding.
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, true, null);
        }

        /// <summary>
        /// 建立通知区域图标（PublicValue.notifyIcon1）：双击显示主窗体，菜单可显示主窗体或退出程序。
        /// </summary>
        public static void InitializeNotify()
        {
            // This guard makes repeated calls harmless; only the first call creates the icon and
            // its menu.
            if (PublicValue.notifyIcon1 != null) return;
            NotifyIcon notify = new NotifyIcon();
            notify.Icon = ICO_From_Ftp(NotifyState.appico);
            notify.Text = "应用桌面";
            ContextMenuStrip menu = new ContextMenuStrip();
            // Both the menu item and the double-click go through ShowMainForm, so the guard
            // against a missing or disposed main form applies to each.
            menu.Items.Add("打开主界面", null, delegate { ShowMainForm(); });
            menu.Items.Add("退出", null, delegate { PublicFunction.ApplicationExit(); });
            notify.ContextMenuStrip = menu;
            notify.DoubleClick += delegate { ShowMainForm(); };
            notify.Visible = true;
            // The icon is published only after it is fully configured and visible.
            PublicValue.notifyIcon1 = notify;
        }

        private static void ShowMainForm()
        {
            Form desk = FrmApplicationDesk.m_FrmApp;
            // If the main form has not been created yet or has already been closed, nothing is
            // shown.
            if (desk == null || desk.IsDisposed) return;
            desk.Show();
            // The form is restored from minimized before Activate so it actually comes to the
            // foreground.
            if (desk.WindowState == FormWindowState.Minimized) desk.WindowState = FormWindowState.Normal;
            desk.Activate();
        }

        #endregion
    }
}
