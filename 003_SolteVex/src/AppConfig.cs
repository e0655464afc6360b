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
    public static class AppConfig
    {
        /// <summary>
        /// 通知区域图标的状态
        /// </summary>
        public enum NotifyState
        {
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
        public static string App_Pic_Login_Path_Location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", "login_banner.png");
        public static string App_Pic_Login_Path_Location_Temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", "login_banner.tmp");

        /// <summary>
        /// 忘记密码页面
        /// </summary>
        public static string ForgetUrl = "http://127.0.0.1:8080/Account/FindPassword.aspx";

        /// <summary>
        /// 把多段路径合成一个本机路径（斜杠和反斜杠都当作分隔符）
        /// </summary>
        public static string PathCombine(params string[] paths)
        {
            string result = "";
            foreach (string p in paths)
            {
                if (string.IsNullOrEmpty(p)) continue;
                string part = p.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                result = result == "" ? part : Path.Combine(result, part.TrimStart(Path.DirectorySeparatorChar));
            }
            return result;
        }

        /// <summary>
        /// 应用图标：下载保存的目录与桌面使用的目录
        /// </summary>
        public static string Isv_Application_Save_ICO_Directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AppIco", "Save") + Path.DirectorySeparatorChar;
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
        public static long Dict_Siteslist_Version = 0;

        /// <summary>
        /// 站点升级时复制文件出错
        /// </summary>
        public static bool Site_Update_Is_File_Copy_Error = false;

        /// <summary>
        /// FTP 遇到已有文件时：0 覆盖，1 续传，2 跳过；以及是否对所有文件使用这一选择
        /// </summary>
        public static short App_System_Ftp_Is_Append = 0;
        public static bool App_System_Ftp_Is_Allow = false;

        #endregion

        #region 界面

        /// <summary>
        /// 各状态的通知图标：Data/Images/&lt;状态&gt;.ico，没有该文件时用程序的占位图。
        /// </summary>
        public static Icon ICO_From_Ftp(NotifyState state)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Images", state.ToString() + ".ico");
            try
            {
                if (File.Exists(file)) return new Icon(file);
            }
            catch { }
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
            typeof(Control).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, true, null);
        }

        /// <summary>
        /// 建立通知区域图标（PublicValue.notifyIcon1）：双击显示主窗体，菜单可显示主窗体或退出程序。
        /// </summary>
        public static void InitializeNotify()
        {
            if (PublicValue.notifyIcon1 != null) return;
            NotifyIcon notify = new NotifyIcon();
            notify.Icon = ICO_From_Ftp(NotifyState.appico);
            notify.Text = "应用桌面";
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("打开主界面", null, delegate { ShowMainForm(); });
            menu.Items.Add("退出", null, delegate { PublicFunction.ApplicationExit(); });
            notify.ContextMenuStrip = menu;
            notify.DoubleClick += delegate { ShowMainForm(); };
            notify.Visible = true;
            PublicValue.notifyIcon1 = notify;
        }

        private static void ShowMainForm()
        {
            Form desk = FrmApplicationDesk.m_FrmApp;
            if (desk == null || desk.IsDisposed) return;
            desk.Show();
            if (desk.WindowState == FormWindowState.Minimized) desk.WindowState = FormWindowState.Normal;
            desk.Activate();
        }

        #endregion
    }
}
