/*
 * Holds application-wide state as static fields: thread handles, a tray notify icon, message and
 * configuration objects built from PublicFunction.m_Key when the class is initialized, the working
 * site, the logged-in user and an FTP task.
 */
using System.Windows.Forms;
using Shove;
using SolteVex;
using SolteVex.ListControl;
using SolteVex.ListControl.DataPanels;
using SolteVex.ListControl.Panels;
using SolteVex.MessageClient;
using System.Web;
using SolteVex.Site.Business;
using ICSharpCode;


namespace SolteVex
{
    public static class PublicValue
    {
        /// <summary>
        /// These three thread fields have no initializer, so they stay null until code assigns
        /// them; check for null before use.
        /// </summary>
        internal static ThreadUpdate threadUpdate;
        internal static ThreadTask threadTask;
        internal static ThreadSeo threadSeo;

        /// <summary>
        /// No initializer, so this stays null until a NotifyIcon is assigned.
        /// </summary>
        internal static NotifyIcon notifyIcon1;

        /// <summary>
        /// 信息客户端处理类
        /// </summary>
        internal static SolteVex.MessageClient.Logics messageLogics = new SolteVex.MessageClient.Logics(PublicFunction.m_Key);

        /// <summary>
        /// 系统配置
        /// </summary>
        internal static SolteVex.MessageClient.SystemConfig systemConfig = new SolteVex.MessageClient.SystemConfig(PublicFunction.m_Key);

        /// <summary>
        /// 工作站点
        /// </summary>
        internal static NowSite nowSite = new NowSite();

        /// <summary>
        /// 是否显示所有网站
        /// </summary>
        internal static bool isShowAllSite = false;

        /// <summary>
        /// 当前登录用户类
        /// </summary>
        internal static Users currentLoginedUser = new Users();

        /// <summary>
        /// FTP上传和下载任务
        /// </summary>
        internal static Shove._Net.Ftp.Task FtpTask = null;
    }
}
