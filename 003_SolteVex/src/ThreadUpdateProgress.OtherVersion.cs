/*
 * Drives the progress bar of the update form while a download grows a local file. Run clears
 * IsError, stores the path and starts a background thread. Every 10 ms the thread divides the
 * local file size by one two-hundredth of serverFileSize and posts the result to the form's bar.
 * All state is static and shared by every instance, so serverFileSize must be set before Run. The
 * loop ends only once IsError becomes true.
 */
using System;
using System.Threading;
using SolteVex;
using System.Windows.Forms;
using System.IO;
using TelviRen;
using SolteVex.PublicClass;

namespace SolteVex
{
    /// <summary>
    /// ThreadUpdateProgress 的摘要说明
    /// </summary>
    public class ThreadUpdateProgress
    {
        /// <summary>
        /// 工作线程
        /// </summary>
        private Thread thread;

        /// <summary>
        /// 接受文件路径
        /// </summary>
        private static string filePath = "";

        /// <summary>
        ///  初始化线程
        /// </summary>  
        /// <param name="filePath">下载文件存放路径</param>
        public void Run(string filePath)
        {
            // Cleared first so that a stop left over from an earlier run does not end the new loop
            // at once.
            IsError = false;
            FilePath = filePath; //传递 下载文件路径
            thread = new Thread(this.Do);  //工作线程的指挥部，启动
            // A background thread does not keep the process alive after the form closes.
            thread.IsBackground = true;  //后台线程
            thread.Start();  //启动线程
        }

        //工作线程  启动
        private void Do() // 工作线程 core  
        {
            // The whole polling loop runs on the worker thread.
            UpCurrentValue(UpFileSize(), serverFileSize);
        }

        /// <summary>
        /// 下载文件实际路径
        /// </summary>
        public static string FilePath
        {
            set { filePath = value; }
            get { return filePath; }
        }

        /// <summary>
        /// 下载文件大小
        /// </summary>
        public static long FileSize
        {
            get
            {
                return UpFileSize();
            }
        }

        /// <summary>
        /// 是否出错
        /// </summary>
        private static bool isError = false;
        /// <summary>
        /// 是否出错
        /// </summary>
        public static bool IsError
        {
            get { return isError; }
            set { isError = value; }
        }

        /// <summary>
        /// 下载文件大小
        /// </summary>
        /// <returns>文件大小</returns>
        private static long UpFileSize()
        {
            if (File.Exists(FilePath))
            {
                FileInfo fileInfo = new FileInfo(FilePath);
                return fileInfo.Length;
            }
            // A missing file counts as 1 byte, which gives a width of 0 for any server size of 400
            // bytes or more.
            return 1;
        }

        /// <summary>
        /// 窗体是否已经加载
        /// </summary>
        /// <returns>是否已加载</returns>
        private static bool UpExists()
        {
            if (FrmUpdateView.mInitialize != null)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 获取服务器文件的大小
        /// </summary>
        public static long serverFileSize = 0;

        /// <summary>
        /// 块大小
        /// </summary>
        /// <param name="serverSize">服务器文件大小</param>
        /// <returns>块大小</returns>
        private static long UpOneWidth(long serverSize)
        {
            // A full bar is 200 units; e.g. a server size of 1,000,000 gives 5,000 bytes per unit,
            // so a 500,000-byte file shows as 100. Sizes below 200 are clamped to 1 so the
            // division in UpCurrentValue never divides by zero.
            long width = serverSize / 200;
            if (width <= 0)
            {
                width = 1;
            }
            return width;
        }
        /// <summary>
        /// 进度条显示更新
        /// </summary>
        public static void UpProgressFull()
        {
            UpGoWidth(200);
        }
        /// <summary>
        /// 更改文件下载大小
        /// </summary>
        /// <param name="ServerFileSize">服务器文件下载</param>
        /// <param name="ClientFileSize">客户端文件下载</param>
        private static void UpCurrentValue(long ClientFileSize, long ServerFileSize)
        {
            // Only the catch in UpGoWidth or an outside assignment to IsError stops this loop.
            while (!IsError)
            {
                long increment = UpFileSize() / UpOneWidth(ServerFileSize);
                UpGoWidth(increment);
                Thread.Sleep(10);
            }
        }
        /// <summary>
        ///更改进度
        /// </summary>
        /// <param name="width">进度宽度</param>
        private static void UpGoWidth(long width)
        {
            try
            {
                //检查是否有值
                if (FrmUpdateView.mInitialize != null)
                {
                    // BeginInvoke runs the update on the form's UI thread. If the call throws,
                    // e.g. because the bar's handle is not available, IsError ends the loop.
                    FrmUpdateView.mInitialize.progressbar.BeginInvoke(new EventHandler(delegate
                    {
                        // Values above 200 are passed as they are, e.g. when the local file grows
                        // past serverFileSize.
                        FrmUpdateView.mInitialize.progressbar.GoWidth = (int)width;
                    }));
                }
            }
            catch
            {
                IsError = true;
            }
        }
    }
}
