/*
 * Seeds one finished order with two goods for member 1. It sends GetBuyProducts as that member by
 * building the site's encrypted cookies, then counts ProductName in the reply to check that the
 * second page holds exactly one item.
 */
using System;
using System.Web;
using SolteVex.Ajax.ASHX;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The seeded member's goods bought for points, as AjaxMethod('Order','GetBuyProducts',...) pages
    /// them through the dispatcher: one finished order (Status 5) with two goods.
    /// </summary>
    public class OrderBuyProductsActionTests : SiteDatabaseTests
    {
        [Fact]
        public void ThePageAskedForHoldsItsGoodsOnly()
        {
            NavigateDatabase.Execute("insert into F8_Orders (Id, UserId, OrderNo, Status, OrderType) values (903, 1, 'ORDER-DONE-903', 5, 1);"
                + "insert into F8_OrderDetails (OrderId, ProductId, ProductName, Quantity) values (903, 1, '积分商品一', 1), (903, 2, '积分商品二', 1)");
            // The cookie names end with the site id. Their values are encrypted with
            // SitePublicFunction.m_Key and then URL-encoded so they are valid in a Cookie header.
            string siteId = SitePublicFunction.GetSiteId().ToString();
            Func<string, string> secure = v => HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(v, SitePublicFunction.m_Key, "utf-8"));
            // With a page size of 1, page 2 of the two goods should hold exactly one of them.
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Order&method=GetBuyProducts", "pageIndex=2&pagesize=1",
                "_current" + siteId + "=" + secure("1,member") + "; CheckedId" + siteId + "=" + secure("1"));
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            string answer = ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();

            // Splitting on ProductName gives one more piece than there are occurrences, so
            // subtracting 1 counts them. Here 2 pieces means one item.
            Assert.Equal(1, answer.Split(new[] { "ProductName" }, StringSplitOptions.None).Length - 1);
        }
    }
}
