using System;
using System.Windows.Forms;
using System.Threading;
using SolteVex;

namespace ElbeMex
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {

            #region 解析传入参数

            if (args != null && args.Length > 0 && !string.IsNullOrEmpty(args[0]))
            {
                #region web登录

                string url = args[0];

                if (url.StartsWith("eims://message/"))
                {
                    url = url.Substring(url.LastIndexOf("/") + 1);
                    PublicValue.systemConfig.Is_Web_Login = true;
                    PublicValue.systemConfig.Web_Login_Parames = url;
                }


                #endregion
            }

            #endregion

            Application.EnableVisualStyles();

            try
            {
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                Application.SetCompatibleTextRenderingDefault(false);
            }
            catch { }

            //开启提示服务
            SolteVex.AppConfig.InitializeNotify();

            //打开主窗口
            Application.Run(new SolteVex.FrmApplicationDesk());

        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PublicFunction.Record("未处理异常", e.ExceptionObject.ToString());
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Only the message is recorded here, unlike the app-domain handler, which logs the
            // full exception text including its stack trace.
            PublicFunction.Record("未处理线程异常:", e.Exception.Message);
        }
    }
}
