/*
 * Starts three endless background loops, one each for FlowKeywordCountBaidu, FlowKeywordCountSo
 * and FlowKeywordCountSoGou, and offers a helper that finds the Sunday starting a date's week.
 * Each loop creates a fresh collector object, queues its search method on the thread pool with a
 * ManualResetEvent as the state argument, and blocks until that event is set. It then sleeps ten
 * seconds and repeats. getConsle launches all three loops, and each launcher first aborts whatever
 * thread its field still holds.
 */
using System;
using System.Threading;
using HtmlAgilityPack;

namespace BrareLin
{
    /// <summary>
    /// 控制台
    /// </summary>
    public class ConsoleTotal
    {

        #region 百度关键词采集线程（每天跑一次）
        /// <summary>
        /// 百度关键词采集线程（每天跑一次）
        /// </summary>
        private Thread thread_FlowKeywordCountBaidu = null;
        /// <summary>
        /// 获取百度关键词采集线程
        /// </summary>
        private void getThread_FlowKeywordCountBaidu()
        {
            // On the first call the field is still null, so Abort throws and the empty catch
            // swallows it. On later calls it stops the earlier loop before the field is replaced.
            try
            {
                thread_FlowKeywordCountBaidu.Abort();
            }
            catch
            {
            }
            thread_FlowKeywordCountBaidu = new Thread(new ThreadStart(_getThread_FlowKeywordCountBaidu));
            thread_FlowKeywordCountBaidu.IsBackground = true;
            thread_FlowKeywordCountBaidu.Start();
            // Priority is lowered only after Start, so the thread may briefly run at normal
            // priority.
            thread_FlowKeywordCountBaidu.Priority = ThreadPriority.Lowest;
        }
        /// <summary>
        /// 百度关键词采集线程
        /// </summary>
        private void _getThread_FlowKeywordCountBaidu()
        {
            // Any exception, including the ThreadAbortException raised by a relaunch, leaves the
            // loop and ends the thread silently.
            try
            {
                while (true)
                {
                    // A new unsignalled event is made on every pass, so a Set from an earlier run
                    // cannot release this wait.
                    ManualResetEvent manualEvent = new ManualResetEvent(false);
                    FlowKeywordCountBaidu flowKeywordCountBaidu = new FlowKeywordCountBaidu();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(flowKeywordCountBaidu.getHttpSearchBaidu), manualEvent);
                    // This wait has no timeout: the loop only moves on once the queued work sets
                    // this event.
                    manualEvent.WaitOne();
                    // This 10000 ms pause means each new run starts ten seconds after the previous
                    // one signalled.
                    Thread.Sleep(10000);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 360关键词采集线程（每天跑一次）
        /// <summary>
        /// 360关键词采集线程（每天跑一次）
        /// </summary>
        private Thread thread_FlowKeywordCountSo = null;
        /// <summary>
        /// 获取360关键词采集线程
        /// </summary>
        private void getThread_FlowKeywordCountSo()
        {
            try
            {
                // This follows the same pattern as the Baidu launcher: it throws on null the first
                // time, otherwise stops the old loop.
                thread_FlowKeywordCountSo.Abort();
            }
            catch
            {
            }
            thread_FlowKeywordCountSo = new Thread(new ThreadStart(_getThread_FlowKeywordCountSo));
            thread_FlowKeywordCountSo.IsBackground = true;
            thread_FlowKeywordCountSo.Start();
            thread_FlowKeywordCountSo.Priority = ThreadPriority.Lowest;
        }
        /// <summary>
        /// 360关键词采集线程
        /// </summary>
        private void _getThread_FlowKeywordCountSo()
        {
            try
            {
                while (true)
                {
                    // This is the same wait-then-sleep cycle as the Baidu loop, using
                    // FlowKeywordCountSo.getHttpSearchSo.
                    ManualResetEvent manualEvent = new ManualResetEvent(false);
                    FlowKeywordCountSo flowKeywordCountSo = new FlowKeywordCountSo();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(flowKeywordCountSo.getHttpSearchSo), manualEvent);
                    manualEvent.WaitOne();

                    Thread.Sleep(10000);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 搜狗关键词采集线程（每天跑一次）
        /// <summary>
        /// 搜狗关键词采集线程（每天跑一次）
        /// </summary>
        private Thread thread_FlowKeywordCountSoGou = null;
        /// <summary>
        /// 获取搜狗关键词采集线程
        /// </summary>
        private void getThread_FlowKeywordCountSoGou()
        {
            try
            {
                // The first call aborts a null field, and the catch ignores the resulting
                // exception.
                thread_FlowKeywordCountSoGou.Abort();
            }
            catch
            {
            }
            thread_FlowKeywordCountSoGou = new Thread(new ThreadStart(_getThread_FlowKeywordCountSoGou));
            thread_FlowKeywordCountSoGou.IsBackground = true;
            thread_FlowKeywordCountSoGou.Start();
            thread_FlowKeywordCountSoGou.Priority = ThreadPriority.Lowest;
        }
        /// <summary>
        /// 搜狗关键词采集线程
        /// </summary>
        private void _getThread_FlowKeywordCountSoGou()
        {
            try
            {
                while (true)
                {
                    // This is the same cycle again, using
                    // FlowKeywordCountSoGou.getHttpSearchSoGou.
                    ManualResetEvent manualEvent = new ManualResetEvent(false);
                    FlowKeywordCountSoGou flowKeywordCountSoGou = new FlowKeywordCountSoGou();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(flowKeywordCountSoGou.getHttpSearchSoGou), manualEvent);
                    manualEvent.WaitOne();
                    Thread.Sleep(10000);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 日期方法
        /// <summary>
        /// 求一个时间所在周的周日 
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public DateTime GetWeekFirstDaySun(DateTime datetime)
        {
            //星期天为第一天 
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            // DayOfWeek counts Sunday as 0, so a Wednesday (3) gives -3 and steps back three days,
            // while a Sunday gives 0 and stays put.
            int daydiff = (-1) * weeknow;
            //本周第一天
            string firstdayweek = datetime.AddDays(daydiff).ToString("yyyy-MM-dd 00:00:00");
            // Formatting at midnight and parsing the string back drops the time of day. Parsing
            // uses the current culture.
            return Convert.ToDateTime(firstdayweek);
        }

        #endregion

        #region 控制器启动
        /// <summary>
        /// 控制器启动
        /// </summary>
        /// <returns></returns>
        public bool getConsle()
        {
            // Returns true once all three launchers have run. If one throws, it returns false, but
            // any loops already started keep running.
            try
            {
                getThread_FlowKeywordCountBaidu();
                getThread_FlowKeywordCountSo();
                getThread_FlowKeywordCountSoGou();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
