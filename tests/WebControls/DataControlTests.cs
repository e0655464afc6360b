/*
 * Binds CyteNex_Data to rows read from a SQLite table and checks the HTML it renders. LoadedData
 * exposes the protected load step, so the page's OnLoad can run. TitleTemplate writes each row's
 * Title in a span. Articles recreates and fills T_WebControlArticles for every call. The tests
 * cover row order, the no-data tip shown for an empty source after loading, and that no tip
 * appears when the load step never ran.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove.DatabaseFactory;
using SolteVex.Web.UI.WebControls;
using Xunit;

namespace SolteVex.Tests.WebControls
{
    /// <summary>
    /// CyteNex_Data as a page uses it with its own data: the rows of a SQLite table go in as the
    /// data source, the control binds them when it loads and writes one template item per row.
    /// </summary>
    public class DataControlTests
    {
        /// <summary>Lets the test run the control's load step as the page would.</summary>
        private class LoadedData : CyteNex_Data
        {
            public void Load()
            {
                // OnLoad is protected, so this subclass is the only way a test can start the
                // control's binding.
                OnLoad(EventArgs.Empty);
            }
        }

        /// <summary>An item template writing the row's Title in a span.</summary>
        private class TitleTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
                Literal literal = new Literal();
                // Text is set only when the item is data-bound, because DataItem is set only for
                // binding.
                literal.DataBinding += delegate
                {
                    literal.Text = "<span>" + DataBinder.Eval(((RepeaterItem)container).DataItem, "Title") + "</span>";
                };
                container.Controls.Add(literal);
            }
        }

        public DataControlTests()
        {
            // Runs before each test so that FactoryManager has a site database to open.
            Site.SiteDatabase.Create();
        }

        private static DataTable Articles(params string[] titles)
        {
            Factory factory = new FactoryManager().factory;
            // The create succeeds if the table already exists, and the delete empties it, so each
            // call returns only the titles passed in.
            factory.ExecuteNonQuery("create table if not exists T_WebControlArticles (Id integer primary key autoincrement, Title nvarchar(50)); delete from T_WebControlArticles;");
            foreach (string title in titles)
            {
                factory.Insert("T_WebControlArticles", new Factory.FieldCollect("Title"), new Factory.FieldValueCollect(title));
            }
            // Ordered by the autoincrement Id, so rows come back in the order they were inserted.
            DataTable dt = factory.Open("T_WebControlArticles", new Factory.FieldCollect("Id", "Title"), "", "[Id]", 0, 0);
            // The rows are already in the DataTable, so the connection can be closed before the
            // control reads them.
            factory.Close();
            return dt;
        }

        private static string Render(LoadedData data)
        {
            StringWriter sw = new StringWriter();
            data.RenderControl(new HtmlTextWriter(sw));
            return sw.ToString();
        }

        [Fact]
        public void RowsOfTheTableAreWrittenInOrder()
        {
            LoadedData data = new LoadedData();
            data.ItemTemplate = new TitleTemplate();
            data.DataSource = Articles("第一条", "第二条");
            data.Load();

            string html = Render(data);
            Assert.Contains("<span>第一条</span>", html);
            // The first title appears before the second, matching the Id order.
            Assert.True(html.IndexOf("第一条") < html.IndexOf("第二条"));
        }

        [Fact]
        public void EmptyListShowsTheNoDataTip()
        {
            LoadedData data = new LoadedData();
            data.ItemTemplate = new TitleTemplate();
            // The tip is written only when ND.Eanbled is on.
            data.ND.Eanbled = true;
            // An empty list, not a DataTable, shows that the tip also applies to service lists.
            data.DataSource = new List<SolteVex.Site.Business.Navigate.Base.IService>();
            data.Load();

            Assert.Contains(data.ND.Tip, Render(data));
        }

        [Fact]
        public void ControlThatNeverLoadedWritesNoTip()
        {
            LoadedData data = new LoadedData();
            data.ItemTemplate = new TitleTemplate();
            data.ND.Eanbled = true;
            data.DataSource = new List<SolteVex.Site.Business.Navigate.Base.IService>();

            // Without Load nothing is bound, so even an enabled tip stays out of the output.
            Assert.DoesNotContain(data.ND.Tip, Render(data));
        }
    }
}
