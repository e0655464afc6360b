using System;

namespace SolteVex
{
    /// <summary>
    /// 本机后台服务（Windows 服务 SIUS）的检查与安装。
    /// 这里没有 Windows 服务管理器：服务总是“未安装、未运行”，安装只记入日志。
    /// </summary>
    partial class PublicFunction
    {
        /// <summary>
        /// 后台服务名称
        /// </summary>
        public static string ServiceName
        {
            get { return PublicValue.ServiceName; }
        }

        /// <summary>
        /// 服务是否在运行、是否是云服务
        /// </summary>
        public static void CheckWindowsServerState(string serviceName, ref bool isRunning, ref bool isCloud)
        {
            isRunning = false;
            isCloud = false;
        }

        /// <summary>
        /// 安装并启动后台服务
        /// </summary>
        public static void InstallStartWindowsService()
        {
            Record("云赞服务", "本系统没有 Windows 服务管理器，服务 " + ServiceName + " 未安装");
        }
    }
}
