/*
 * Drives the update form's progress bar from the size of a file being downloaded. Run records the
 * target path and starts a background thread that polls the file's length every 10 ms. It scales
 * that length against serverFileSize to a width out of 200 and posts the width to
 * FrmUpdateView.mInitialize.progressbar. All state lives in static fields, so every instance
 * shares one path, server size and error flag. If serverFileSize is left at 0, the step becomes 1
 * and the width equals the file length in bytes.
 */
using System;
using System.IO;
using System.Threading;


namespace SolteVex
{
    /// <summary>
    /// 控制新版本更新的ProState控件
    /// </summary>
    public class ThreadUpdateProgress
    {
        private Thread thread;              // 文件缓存到本地的进程

        /// <summary>
        /// 执行访问线程
        /// </summary>
        public void Run(string filePath)
        {
            IsError = false;
            FilePath = filePath;

            thread = new Thread(new ThreadStart(Do));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 线程方法
        /// </summary>
        private void Do()
        {
            UpCurrentValue(UpFileSize(), serverFileSize);
        }

        /// <summary>
        /// 获取或设置要写入的本地文件路径
        /// </summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        public static long FileSize
        {
            get { return UpFileSize(); }
        }

        /// <summary>
        /// 检测线程是否报错
        /// </summary>
        public static bool IsError
        {
            get { return isError; }
            set { isError = value; }
        }

        #region 静态方法定义

        private static bool isError = false;
        private static string filePath = "";
        public static long serverFileSize = 0;

        /// <summary>
        /// 获取指定文件存在的长度
        /// </summary>
        /// <returns></returns>
        private static long UpFileSize()
        {
            // A missing file counts as length 1, which gives width 0 once the server size is 400
            // bytes or more.
            if (File.Exists(FilePath))
            {
                FileInfo file = new FileInfo(FilePath);
                return file.Length;
            }
            else return 1;
        }

        /// <summary>
        /// 检测新版本更新窗口是否已经被关闭
        /// </summary>
        /// <returns></returns>
        private static bool UpExists()
        {
            if (FrmUpdateView.mInitialize != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 转换成每移动一步的大小
        /// </summary>
        /// <param name="serverSize">文件大小</param>
        /// <returns>移动宽度</returns>
        private static long UpOneWidth(long serverSize)
        {
            // This is the number of bytes per bar step for a 200-step bar. For example, a
            // 1,000,000-byte file gives 5000, so 500,000 bytes on disk map to width 100. Sizes
            // under 200 give 0, which is raised to 1 to avoid dividing by zero in UpCurrentValue.
            long oneWidth = serverSize / 200;
            if (oneWidth <= 0) oneWidth = 1;
            return oneWidth;
        }

        /// <summary>
        /// 更改进度条的长度
        /// </summary>
        public static void UpProgressFull()
        {
            UpGoWidth(200);
        }

        /// <summary>
        /// 检测文件是否已达到的文件大小
        /// </summary>
        /// <param name="ClientFileSize">本地文件长度</param>
        /// <param name="ServerFileSize">要缓存的文件大小</param>
        private static void UpCurrentValue(long ClientFileSize, long ServerFileSize)
        {
            // The loop runs until IsError turns true. Run resets it to false, and UpGoWidth sets
            // it when posting to the form throws.
            while (!IsError)
            {
                long width = UpFileSize() / UpOneWidth(ServerFileSize);
                UpGoWidth(width);
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// 修改ProgressBar的宽度
        /// </summary>
        /// <param name="width"></param>
        private static void UpGoWidth(long width)
        {
            try
            {
                if (FrmUpdateView.mInitialize != null)
                {
                    // BeginInvoke queues the change on the form's UI thread without waiting,
                    // because the bar is not changed directly from this worker thread.
                    FrmUpdateView.mInitialize.progressbar.BeginInvoke((EventHandler)delegate
                    {
                        FrmUpdateView.mInitialize.progressbar.GoWidth = (int)width;
                    });
                }
            }
            catch
            {
                IsError = true;
            }
        }
        #endregion
    }
}
