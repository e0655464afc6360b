using System;
using System.Web;
using SolteVex.Ajax.ASHX;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The click counter as a text control's AjaxMethod('Common','UpdateClickCount',...) reaches it
    /// through the dispatcher, on the seeded site database: the news of table 10 (sent as tid 10010).
    /// </summary>
    public class ClickCountActionTests : SiteDatabaseTests
    {
        private static string Count(string field)
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Common&method=UpdateClickCount", "field=" + field + "&nid=-1&tid=10010&id=1");
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void OnlyTheClickCountIsCountedUp()
        {
            Assert.Equal("1", Count("ClickCount"));
            Assert.Equal("", Count("TypeId"));

            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select ClickCount from T_News where Id = 1")));
            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select TypeId from T_News where Id = 1")));
        }
    }
}
