/*
 * Provides one shared set of four log4net loggers, named Error, Warning, Debug and Info, reached
 * through RuntimeLog.Write. Each write method passes its message, and an optional exception, to
 * the matching logger and swallows any exception that logger throws.
 */
using System;
using log4net;

namespace SolteVex.Site.Log
{
    public class RuntimeLog
    {
        /// <summary>
        /// The object initializer runs after the constructor, so XmlConfigurator.Configure has
        /// loaded the log4net configuration before the four loggers are fetched by name.
        /// </summary>
        private static readonly RuntimeLog log = new RuntimeLog
        {
            IError = LogManager.GetLogger("Error"),
            IWarning = LogManager.GetLogger("Warning"),
            IDebug = LogManager.GetLogger("Debug"),
            IInfo = LogManager.GetLogger("Info"),
        };
        /// <summary>
        /// Returns the same instance on every call; it is created once, when the class is first
        /// used.
        /// </summary>
        public static RuntimeLog Write
        {
            get
            {
                return log;
            }
        }
        /// <summary>
        /// The constructor is protected, so outside this class and its subclasses the only instance
        /// is the one behind Write.
        /// </summary>
        protected RuntimeLog()
        {
            log4net.Config.XmlConfigurator.Configure();
        }

        ILog IError;
        ILog IWarning;
        ILog IDebug;
        ILog IInfo;

        /// <summary>
        /// 写错误日志
        /// </summary>
        public void Error(string message, Exception e)
        {
            // Every write method wraps its logger call in an empty catch, so a failing logger
            // never throws back into the caller and the entry is simply lost.
            try
            {
                IError.Error(message, e);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 写错误日志
        /// </summary>
        public void Error(string message)
        {
            try
            {
                IError.Error(message);
            }
            catch
            {
            }
        }



        /// <summary>
        /// 写警告日志
        /// </summary>
        public void Warning(string message, Exception exception)
        {
            try
            {
                IWarning.Warn(message, exception);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 写警告日志
        /// </summary>
        public void Warning(string message)
        {
            try
            {
                IWarning.Warn(message);
            }
            catch
            {
            }
        }



        /// <summary>
        /// 写调试日志
        /// </summary>
        public void Debug(string message, Exception exception)
        {
            try
            {
                IDebug.Debug(message, exception);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 写调试日志
        /// </summary>
        public void Debug(string message)
        {
            try
            {
                IDebug.Debug(message);
            }
            catch
            {
            }
        }



        /// <summary>
        /// 写普通日志
        /// </summary>
        public void Info(string message, Exception exception)
        {
            try
            {
                IInfo.Info(message, exception);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 写普通日志
        /// </summary>
        public void Info(string message)
        {
            try
            {
                IInfo.Info(message);
            }
            catch
            {
            }
        }
    }
}
