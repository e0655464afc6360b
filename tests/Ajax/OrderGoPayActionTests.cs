/*
 * Writes language text 20057 into the site test database. It then posts UserGoPay for order 3 with
 * payWay 4, with no member cookie, and expects the refusal built from that text.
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
    /// Paying an unpaid order from the member's order list, as AjaxMethod('Order','UserGoPay',...)
    /// reaches it through the dispatcher.
    /// </summary>
    public class OrderGoPayActionTests
    {
        public OrderGoPayActionTests()
        {
            AjaxDatabase.Create();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // The delete comes before the insert, so 20057 stays a single row across runs.
                    // Its CH text is the message the assertion expects.
                    cmd.CommandText = "delete from F8_Language where Number = 20057;"
                        + "insert into F8_Language (Number, [Group], IsCustom, CH, EN) values (20057, '订单', 0, '未知的支付方式', 'Unknown way of payment');";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void OnlyBalanceCombinedOrCashOnDeliveryMayPayHere()
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Order&method=UserGoPay", "id=3&payWay=4&onlineMoney=10");
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            string answer = ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
            // The reply is the unknown-payment message, so payWay 4 is turned away before any
            // payment takes place.
            Assert.Equal("{result:0,msg:\"未知的支付方式\"}", answer);
        }
    }
}
