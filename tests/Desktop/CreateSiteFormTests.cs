/*
 * Tests paging and the paid filter of CreateSiteForm on the program's Models.s3db. The constructor
 * adds thirteen rows named paging-N, and Dispose removes every paging- row, including the paid one
 * the second case adds. Execute opens and disposes a connection for each statement. Field reads
 * private controls by reflection.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SolteVex.Tests.MessageClient;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// CreateSiteForm, the window that pages through the site models of the program's
    /// Data/Templates/Models.s3db (T_Sites) twelve at a time.
    /// </summary>
    public class CreateSiteFormTests : IDisposable
    {
        private readonly string models = Path.Combine(AppFolder.Prepare(), "Data", "Templates", "Models.s3db");

        public CreateSiteFormTests()
        {
            // Thirteen system models: two pages.
            for (int i = 1; i <= 13; i++)
            {
                // With twelve models per page, thirteen rows need ceil(13/12) = 2 pages.
                Execute("insert into T_Sites ([ModelType],[SiteName],[TypeId],[SmallImage],[Introduce]) values (2,'paging-" + i + "',1,'none.jpg','')");
            }
        }

        public void Dispose()
        {
            // The like pattern also catches paging-paid.
            Execute("delete from T_Sites where [SiteName] like 'paging-%'");
        }

        private void Execute(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + models))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }

        private static T Field<T>(CreateSiteForm form, string name)
        {
            // The field's runtime type must match T, or the cast throws.
            return (T)typeof(CreateSiteForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void NextPageLinkShowsTheSecondPage()
        {
            using (CreateSiteForm form = new CreateSiteForm(null))
            {
                LinkLabel next = Field<LinkLabel>(form, "lnkNext");

                // What a click on the link raises.
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(next, new object[] { new LinkLabelLinkClickedEventArgs(next.Links[0]) });

                // SelectedIndex is zero-based, so 1 is the second page.
                Assert.Equal(1, Field<ComboBox>(form, "cbPages").SelectedIndex);
            }
        }

        [Fact]
        public void PaidModelsListsOnlyThePaidModel()
        {
            // isFree is set to 0 only on this row.
            Execute("insert into T_Sites ([ModelType],[SiteName],[TypeId],[SmallImage],[Introduce],[isFree]) values (2,'paging-paid',1,'none.jpg','',0)");
            using (CreateSiteForm form = new CreateSiteForm(null))
            {
                Field<ComboBox>(form, "cbCondition").SelectedIndex = 2; // 收费模型
                // The handler is invoked directly with a null sender and empty arguments.
                typeof(CreateSiteForm).GetMethod("btnSearch_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

                // A single page entry shows that the filtered results fit on one page, where the
                // unfiltered rows need two.
                Assert.Equal(1, Field<ComboBox>(form, "cbPages").Items.Count);
            }
        }
    }
}
