using System;

namespace SolteVex.Site.Log
{
    /// <summary>
    /// 网上支付专用 Log4Net
    /// </summary>
    public class OnlinePayLog
    {
        /// <summary>
        /// 日志实体
        /// </summary>
        log4net.ILog ilog;

        /// <summary>
        /// Each call builds a new instance and reapplies the configuration.
        /// </summary>
        public static OnlinePayLog Create(string loger)
        {
            return new OnlinePayLog(loger);
        }

        /// <summary>
        /// 日志记录器
        /// </summary>
        /// <param name="loger"></param>
        protected OnlinePayLog(string loger)
        {
            //将配置xml信息应用于当前的日志仓库中
            log4net.Config.XmlConfigurator.Configure();
            ilog = log4net.LogManager.GetLogger(loger);
        }

        public void Error(string message, Exception e)
        {
            // Any logging exception is swallowed here and in every method below, so a logging
            // failure never reaches the caller.
            try { ilog.Error(message, e); }
            catch { }
        }

        public void Error(string message)
        {
            try
            {
                ilog.Error(message);
            }
            catch { }
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public void Info(string message, Exception exception)
        {
            try { ilog.Info(message, exception); }
            catch { }
        }

        /// <summary>
        /// 详细
        /// </summary>
        /// <param name="message"></param>
        public void Info(string message)
        {
            try { ilog.Info(message); }
            catch { }
        }

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public void Warning(string message, Exception exception)
        {
            try { ilog.Warn(message, exception); }
            catch { }
        }

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="message"></param>
        public void Warning(string message)
        {
            try { ilog.Warn(message); }
            catch { }
        }

        /// <summary>
        /// 致命的
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public void Fatal(string message, Exception exception)
        {
            try { ilog.Fatal(message, exception); }
            catch { }
        }

        /// <summary>
        /// 致命的
        /// </summary>
        /// <param name="message"></param>
        public void Fatal(string message)
        {
            try { ilog.Fatal(message); }
            catch { }
        }
    }
}
