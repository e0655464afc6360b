/*
 * Shares one process-wide log4net wrapper through the static Write property. It holds four loggers
 * named "Error", "Warning", "Debug" and "Info", one for each level. Error and Warning messages are
 * prefixed with the current request URL when an HTTP context exists; Debug and Info are logged as
 * given. Every call swallows exceptions, so logging never throws into the caller.
 */
using System;
using log4net;
using log4net.Config;
using System.Web;


namespace SolteVex.Site.Log
{
    /// <summary>
    /// 运行时日志 Tracing
    /// </summary>
    public class RuntimeLog
    {
        /// <summary>
        /// The protected constructor runs first, loading the XML configuration, and the object
        /// initializer then fetches the four loggers; this order makes the loggers exist after
        /// configuration.
        /// </summary>
        private static readonly RuntimeLog log = new RuntimeLog
        {
            IError = log4net.LogManager.GetLogger("Error"),
            IWarning = log4net.LogManager.GetLogger("Warning"),
            IDebug = log4net.LogManager.GetLogger("Debug"),
            IInfo = log4net.LogManager.GetLogger("Info"),
        };

        private ILog IError;
        private ILog IWarning;
        private ILog IDebug;
        private ILog IInfo;

        /// <summary>
        /// The single shared instance; no other instance can be created, because the constructor is
        /// protected.
        /// </summary>
        public static RuntimeLog Write
        {
            get
            {
                return log;
            }
        }

        protected RuntimeLog()
        {
            XmlConfigurator.Configure();
        }

        /// <summary>
        /// 写入log信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="e">Exception异常</param>
        public void Error(string message, Exception e)
        {
            try
            {
                // Outside a request, HttpContext.Current is null and the message is logged without
                // a URL.
                if (HttpContext.Current != null)
                {
                    // If reading the request URL throws, the message stays unchanged and is still
                    // logged.
                    try
                    {
                        message = HttpContext.Current.Request.Url.ToString() + "\r\n" + message;
                    }
                    catch
                    {
                    }
                }

                IError.Error(message, e);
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
                if (HttpContext.Current != null)
                {
                    try
                    {
                        message = HttpContext.Current.Request.Url.ToString() + "\r\n" + message;
                    }
                    catch
                    {
                    }
                }

                IError.Error(message);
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
                if (HttpContext.Current != null)
                {
                    try
                    {
                        message = HttpContext.Current.Request.Url.ToString() + "\r\n" + message;
                    }
                    catch
                    {
                    }
                }

                IWarning.Warn(message, exception);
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
                if (HttpContext.Current != null)
                {
                    try
                    {
                        message = HttpContext.Current.Request.Url.ToString() + "\r\n" + message;
                    }
                    catch
                    {
                    }
                }

                IWarning.Warn(message);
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
        public void Debug(string message, Exception exception)
        {
            try
            {
                // Debug and Info skip the URL prefix and pass the message through as given.
                IDebug.Debug(message, exception);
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
        public void Debug(string message)
        {
            try
            {
                IDebug.Debug(message);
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
                IInfo.Info(message, exception);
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
                IInfo.Info(message);
            }
            catch
            {
                return;
            }
        }
    }
}
