// Stand-in for Shove._IO.Log (outside library, not served): a named log that appends one
// time-stamped line per Write to <application folder>/Logs/<name>/<yyyy-MM-dd>.log.
using System;
using System.IO;
using System.Text;

namespace Shove._IO
{
    public class Log
    {
        private static readonly object locker = new object();
        private readonly string name;

        public Log(string name)
        {
            this.name = string.IsNullOrEmpty(name) ? "Log" : name;
        }

        public void Write(string message)
        {
            try
            {
                string dir = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"), name);
                lock (locker)
                {
                    Directory.CreateDirectory(dir);
                    System.IO.File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + message + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch
            {
            }
        }
    }
}
