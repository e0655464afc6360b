/*
 * Checks that loading the update popup starts the update task held in the shared
 * PublicValue.threadUpdate. The test puts a fresh ThreadUpdate there and runs the form's private
 * Load handler by reflection. It then waits for the task's RunState to reach 3.
 */
using System.Reflection;
using System.Threading;
using SolteVex.Tests.MessageClient;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// FrmUpdateView, the popup that shows the update task's progress (PublicValue.threadUpdate).
    /// </summary>
    public class UpdateViewTests
    {
        public UpdateViewTests()
        {
            // CloudFixture starts the host only on the first call, so every later test constructor
            // gets the same running host.
            CloudFixture.Start();
        }

        [Fact]
        public void OpeningThePopupStartsAnUpdateTaskNotYetStarted()
        {
            ThreadUpdate task = new ThreadUpdate();
            PublicValue.threadUpdate = task;
            try
            {
                using (FrmUpdateView view = new FrmUpdateView())
                {
                    typeof(FrmUpdateView).GetMethod("FrmUpdateView_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { view, System.EventArgs.Empty });
                }
                // The loop polls at most 300 times with 100 ms between polls, so the wait ends
                // after about 30 seconds even if RunState never reaches 3. The assert below then
                // reports the stall.
                for (int i = 0; i < 300 && task.RunState < 3; i++) Thread.Sleep(100);

                Assert.Equal(1, task.ThreadState);
                Assert.True(task.RunState >= 3);
            }
            finally
            {
                // The task is cleared from the shared static in finally, so later tests never see
                // it, even when an assert fails.
                PublicValue.threadUpdate = null;
            }
        }
    }
}
