/*
 * Starts the three search-engine ranking workers once the data source initializes. Each handler's
 * Initialize is queued on the thread pool again and again by its own low-priority background loop,
 * which waits until the passed event is signalled before queueing the next round. Any exception
 * during setup makes getConsle return false.
 */
using System;
using System.Threading;
using Shove;
using System.Windows.Forms;

namespace BrareLin
{
    public class ConsoleTotal
    {
        public ConsoleTotal()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        private void NewThread(WaitCallback callback)
        {
            // Each round makes a fresh unsignalled event and blocks on it, so at most one round
            // per handler is pending at a time; the loop never exits and ends with the process
            // because the thread is marked as background.
            Thread thread; thread = new Thread(delegate()
             {
                 while (true)
                 {
                     ManualResetEvent doneEvent; doneEvent = new ManualResetEvent(false);
                     new HandleBaidu();
                     ThreadPool.QueueUserWorkItem(callback, doneEvent);
                     doneEvent.WaitOne();
                     doneEvent.Close(); doneEvent = null;
                 }
             });
            thread.IsBackground = true;
            thread.Start();
            thread.Priority = ThreadPriority.Lowest;
        }
        
        public bool getConsle()
        {
            try
            {
                DataSource ds = new DataSource();
                bool b = ds.Initialize();
                // When Initialize returns false no worker is started, yet the method still returns
                // true; only an exception yields false.
                if (b == true)
                {
                    HandleBaidu baiduprogram = new HandleBaidu();
                    NewThread(new WaitCallback(baiduprogram.Initialize));

                    Handle360 hsgprogram360 = new Handle360();
                    NewThread(new WaitCallback(hsgprogram360.Initialize));

                    HandleSoGou sogouprogram = new HandleSoGou();
                    NewThread(new WaitCallback(sogouprogram.Initialize));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
