/*
 * Wraps a log4net logger named by the caller, for the payment pages. Each instance reloads the XML
 * logging configuration and then takes the named logger. Every level method wraps its call in a
 * catch-all, so a logging failure never reaches the caller.
 */
using System;
using log4net;
using log4net.Config;


namespace SolteVex.Site.Log
{
    /// <summary>
    /// 在线支付日志
    /// </summary>
    public class OnlinePayLog
    {
        private ILog ilog;

        /// <summary>
        /// The only way to create an instance, since the constructor is protected; each payment
        /// page holds one as a field.
        /// </summary>
        public static OnlinePayLog Create(string loger)
        {
            return new OnlinePayLog(loger);
        }

        /// <summary>
        /// OnlinePayLog
        /// </summary>
        /// <param name="loger">记录者的名称</param>
        protected OnlinePayLog(string loger)
        {
            // Configuration is reloaded every time an instance is built, which means once per page
            // object that holds one of these loggers.
            XmlConfigurator.Configure();
            ilog = LogManager.GetLogger(loger);
        }

        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="e">Exception异常</param>
        public void Error(string message, Exception e)
        {
            // Exceptions thrown by the logger are swallowed here and in every method below.
            try
            {
                ilog.Error(message, e);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        public void Error(string message)
        {
            try
            {
                ilog.Error(message);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="exception">Exception异常</param>
        public void Info(string message, Exception exception)
        {
            try
            {
                ilog.Info(message, exception);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        public void Info(string message)
        {
            try
            {
                ilog.Info(message);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="exception">Exception异常</param>
        public void Warning(string message, Exception exception)
        {
            try
            {
                // Warning maps to log4net's Warn level.
                ilog.Warn(message, exception);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        public void Warning(string message)
        {
            try
            {
                ilog.Warn(message);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="exception">Exception异常</param>
        public void Fatal(string message, Exception exception)
        {
            try
            {
                ilog.Fatal(message, exception);
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        public void Fatal(string message)
        {

            try
            {
                ilog.Fatal(message);
            }
            catch
            {
                return;
            }

        }
    }
}
