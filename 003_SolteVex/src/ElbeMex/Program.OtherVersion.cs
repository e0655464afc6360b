using System;
using System.Windows.Forms;

namespace ElbeMex
{
    /// <summary>
    /// 应用程序的主入口类。
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 程序主入口函数
        /// </summary>
        /// <param name="args"></param>
        [STAThread]
        static void Main(string[] args)
        {
            //参数不为空时判断启动来源是否是网站推送消息启动
            if(args != null && args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                var parames = args[0];
                if (parames.StartsWith("eims://message/"))
                {
                    //解析消息编号
                    parames = parames.Substring(parames.LastIndexOf("/") + 1);
                    //标记为通过Web页面消息启动
                    SolteVex.PublicValue.systemConfig.Is_Web_Login = true;
                    SolteVex.PublicValue.systemConfig.Web_Login_Parames = parames;
                }                
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //全局推送消息通知初始化
            SolteVex.AppConfig.InitializeNotify();
            // Run blocks until the desk form closes, and the launch values above are set before
            // the form is built.
            Application.Run(new SolteVex.FrmApplicationDesk());
        }
    }
}
