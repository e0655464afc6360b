/*
 * Writes language text 20050 into the site test database, then calls TaxInvoice actions through
 * ActionHandler with no member cookie and expects refusals built from that text.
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
    /// The front end's invoice actions as AjaxMethod('TaxInvoice',...) reaches them through the
    /// dispatcher.
    /// </summary>
    public class TaxInvoiceActionTests
    {
        public TaxInvoiceActionTests()
        {
            AjaxDatabase.Create();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // The delete makes the insert repeatable and leaves exactly one 20050 row,
                    // whose CH text is what the reply carries.
                    cmd.CommandText = "delete from F8_Language where Number = 20050;"
                        + "insert into F8_Language (Number, [Group], IsCustom, CH, EN) values (20050, '发票', 0, '没有发票信息', 'No invoice');";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Run requires status 200, so an action must report failure in a result:0 body. The method
        /// name goes straight into the query string.
        /// </summary>
        private static string Run(string method, string form)
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=TaxInvoice&method=" + method, form);
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            Assert.Equal(200, context.Response.StatusCode);
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void WithoutAMemberThereIsNoInvoiceToGet()
        {
            // An empty form and no cookie mean there is no logged-in member, so Get answers with
            // the no-invoice text instead of any invoice.
            Assert.Equal("{result:0,msg:\"没有发票信息\"}", Run("Get", ""));
        }

    }
}
