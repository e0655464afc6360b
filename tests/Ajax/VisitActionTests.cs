/*
 * Makes sure T_Visits exists and is empty in the site test database, posts Common Visit for pages
 * given by name, and then counts the stored rows per Page number. Every request is built the same
 * way, so all visits share one client address, and a repeated page on the same day tests the
 * once-per-day rule.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Web;
using SolteVex.Ajax.ASHX;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The page-visit counter as a page's AjaxMethod('Common','Visit',...) reaches it through the
    /// dispatcher: a visit is recorded in T_Visits once per IP and page on a day.
    /// </summary>
    public class VisitActionTests
    {
        /// <summary>
        /// Both the setup and the row counts use this one database file.
        /// </summary>
        private static readonly string Db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db");

        public VisitActionTests()
        {
            AjaxDatabase.Create();
            // Creating the table only if it is missing, and then deleting its rows, keeps any
            // existing schema and starts each test at zero rows.
            Execute("create table if not exists T_Visits ([Id] INTEGER PRIMARY KEY AUTOINCREMENT, [DateTime] DateTime, [IP] NVARCHAR(50), [Page] INTEGER, [Params] NVARCHAR(200)); delete from T_Visits;");
        }

        /// <summary>
        /// Opens a fresh connection for each statement and returns the first column of the first
        /// row. For the setup statements that result is unused.
        /// </summary>
        private static object Execute(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Db))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    return cmd.ExecuteScalar();
                }
            }
        }

        private static string Visit(string page)
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Common&method=Visit", "page=" + page);
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void AVisitIsRecordedOncePerPageAndDay()
        {
            // Every call answers ok, even when the visit is not stored again, so only the table
            // counts below show the repeat was dropped.
            Assert.Equal("{result:1,msg:\"ok\"}", Visit("WapIndex"));
            Assert.Equal("{result:1,msg:\"ok\"}", Visit("WapIndex"));
            Assert.Equal("{result:1,msg:\"ok\"}", Visit("other"));

            // Three visits leave two rows: WapIndex is stored as Page 3 and other as Page 1, one
            // row each.
            Assert.Equal(1L, Convert.ToInt64(Execute("select count(1) from T_Visits where Page = 3")));
            Assert.Equal(1L, Convert.ToInt64(Execute("select count(1) from T_Visits where Page = 1")));
        }
    }
}
