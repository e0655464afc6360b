using System;
using System.IO;
using SolteVex.MessageClient;
using SolteVex.PublicClass;
using WeifenLuo.WinFormsUI.Docking;
using System.Windows.Forms;
using System.Data.SQLite;

namespace SolteVex
{
    /// <summary>
    /// Public_Value 的摘要说明
    /// </summary>
    public static partial class PublicValue
    {
        /// <summary>
        /// 后台服务器下载新版本线程操作
        /// </summary>
        internal static ThreadUpdate threadUpdate;
        /// <summary>
        /// 用于识别到达发布时间后，进行静态页面生成任务线程操作
        /// </summary>
        internal static ThreadTask threadTask;
        /// <summary>
        /// 统计代码服务线程类
        /// </summary>
        internal static ThreadSeo threadSeo;
        /// <summary>
        /// 系统自己消息定义类
        /// </summary>
        internal static Logics messageLogics = new Logics(PublicFunction.m_Key);
        /// <summary>
        /// 系统配置文件
        /// </summary>
        internal static SystemConfig systemConfig = new SystemConfig(PublicFunction.m_Key);
        /// <summary>
        /// 当前系统所打开的站点
        /// </summary>
        internal static NowSite nowSite = new NowSite();
        /// <summary>
        /// 主窗体对象
        /// </summary>
        internal static FrmApplicationDesk frmapplicationdesk = null;
        /// <summary>
        /// 是否显示所有站点
        /// </summary>
        internal static bool isShowAllSite = false;
        /// <summary>
        /// 任务不用持续运行，只需运行一次
        /// </summary>
        internal static bool onlyRunOnce = false;
        /// <summary>
        /// 当前登录用户
        /// </summary>
        internal static Users currentLoginedUser = new Users();
        /// <summary>
        /// FTP 任务
        /// </summary>
        internal static Shove._Net.Ftp.Task FtpTask = null;
        /// <summary>
        /// 前台通知图标
        /// </summary>
        internal static NotifyIcon notifyIcon1;
        /// <summary>
        /// 提示信息
        /// </summary>
        internal static ToolTip toolTip1;

        /// <summary>
        /// 文件总大小
        /// </summary>
        public static Int64 FileTotallSize = 0;

        /// <summary>
        /// 服务名称
        /// </summary>
        public static string ServiceName = "SIUS";

        /// <summary>
        /// 自动更新服务器地址
        /// </summary>
        public static string ServiceUrl = string.Format("http://update.example/sius_setup.exe");
        /// <summary>
        /// 本地软件下载地址
        /// </summary>
        public static string StartupPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sius_setup.exe");

        /// <summary>
        /// 服务结果
        /// </summary>
        public static CheckServiceResult CheckResult = CheckServiceResult.CheckBefore;
    }
}
