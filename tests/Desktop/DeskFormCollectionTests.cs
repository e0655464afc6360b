/*
 * Checks that deleting a window after the current one in the static DeskFormCollection leaves the
 * current entry unchanged.
 */
using System.Windows.Forms;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// DeskFormCollection, the desk's back/forward list of open windows (FrmApplicationDesk.Forms
    /// adds them, closing one deletes it).
    /// </summary>
    public class DeskFormCollectionTests
    {
        [Fact]
        public void ClosingALaterWindowKeepsTheCurrentOne()
        {
            // The collection is static and shared, so it is emptied both before and after the
            // test.
            DeskFormCollection.Cleaar();
            try
            {
                Panel first = new Panel { Name = "first" }, second = new Panel { Name = "second" };
                DeskFormCollection.Add(first);
                DeskFormCollection.Add(second);
                DeskFormCollection.Index = 0;

                DeskFormCollection.Delete(second);

                Assert.Same(first, DeskFormCollection.Current);
            }
            finally
            {
                DeskFormCollection.Cleaar();
                // Index is reset to -1 along with emptying the list, so later tests start from
                // that state.
                DeskFormCollection.Index = -1;
            }
        }
    }
}
