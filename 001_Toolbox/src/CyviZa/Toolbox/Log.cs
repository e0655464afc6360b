/*
 * Appends text messages to daily log files under an App_Log folder beside the application's base
 * directory. Every public method builds a message and hands it to the private two-argument
 * WriteLog, which picks the subfolder, creates it if needed, and writes the text under a shared
 * lock. The title-based overloads wrap the message in a block between underscore rule lines with
 * the current time and optional user and site ids. WriteRequestLog records the absolute URL of the
 * current HTTP request.
 */
using System;
using System.IO;
using System.Text;
using System.Web;

namespace CyviZa.Toolbox
{
    /// <summary>
    /// Log 日志
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Static lock shared by every call in this AppDomain, so writes from concurrent requests
        /// to the same daily file happen one at a time.
        /// </summary>
        private static readonly object writeLock = new object();
        /// <summary>
        /// 写入Log文件中
        /// </summary>
        /// <param name="Message">要写入的信息</param>
        private static void Write(string Message)
        {
            WriteLog("Log", Message);
        }
        /// <summary>
        /// 写入请求的URL
        /// </summary>
        public static void WriteRequestLog()
        {
            // The request comes from the ambient HTTP context, so this method is meant to be
            // called while a request is being handled.
            HttpRequest req = HttpContext.Current.Request;
            string url = string.Empty;
            // If reading the URL throws, url stays empty and the line is still written with an
            // empty URL.
            try
            {
                url = req.Url.AbsoluteUri;
            }
            catch
            {
            }
            WriteLog("Log", "\r\n请求的URL：" + url);
        }
        /// <summary>
        /// 创建Log文件
        /// </summary>
        /// <param name="dirName">日志存放的文件夹名称</param>
        /// <param name="Message">要写入的信息</param>
        private static void WriteLog(string dirName, string Message)
        {
            // A null or empty message writes nothing, and the folder is not created either.
            if (string.IsNullOrEmpty(Message))
            {
                return;
            }
            string Dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Log\\" + dirName);
            if (!Directory.Exists(Dir))
            {
                Directory.CreateDirectory(Dir);
            }
            // One file per local calendar day, named by year-month-day with a .log extension, so
            // each day's messages collect in one file per subfolder.
            string Path = Dir + @"\" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
            lock (writeLock)
            {
                FileStream fs = null;
                // The first write of the day creates the file and later writes append to it.
                if (!File.Exists(Path))
                {
                    fs = File.Open(Path, FileMode.Create, FileAccess.Write);

                }
                else
                {
                    fs = File.Open(Path, FileMode.Append, FileAccess.Write);
                }
                StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("UTF-8"));
                // Only failures of the write itself are swallowed; an exception from creating the
                // folder or opening the file reaches the caller.
                try
                {
                    sw.WriteLine(Message);
                }
                catch { }
                finally
                {
                    sw.Close();
                    sw.Dispose();
                    fs.Close();
                    fs.Dispose();
                }
            }
        }
        /// <summary>
        /// 写日志
        /// </summary>
        public static void WriteLog(string dirName, string title, string Message, long userId, long siteId)
        {
            // The ids are appended in their default decimal text form below the title and content
            // lines.
            StringBuilder strb = new StringBuilder();
            strb.Append("________________________________________________________________________________________________________________\r\n");
            strb.Append("日期:" + DateTime.Now.ToString() + "\r\n");
            strb.Append("错误标题:" + title + "\r\n");
            strb.Append("错误内容:" + Message + "\r\n");
            strb.Append("用户Id:" + userId + "\r\n");
            strb.Append("站点Id:" + siteId + "\r\n");
            strb.Append("________________________________________________________________________________________________________________\r\n");
            // dirName becomes the subfolder under App_Log that receives this block.
            WriteLog(dirName, strb.ToString());
        }
        /// <summary>
        /// 写入日志
        /// </summary>
        public static void WriteLog(string dirName, string title, string Message)
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("________________________________________________________________________________________________________________\r\n");
            strb.Append("日期:" + DateTime.Now.ToString() + "\r\n");
            strb.Append("错误标题:" + title + "\r\n");
            strb.Append("错误内容:" + Message + "\r\n");
            strb.Append("________________________________________________________________________________________________________________\r\n");
            WriteLog(dirName, strb.ToString());
        }
    }

}
