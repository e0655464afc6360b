using System;
using System.Web;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The authorised-user list's 删除 (Admin.js DelSiteUsers: EIMS3_AjaxMethod.DelSiteUser with the rows'
    /// account ids as EimsIds) on the seeded site, the cloud stand-in answering.
    /// </summary>
    public class SiteUserDeleteTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        [Fact]
        public void AnIdThatIsNoNumberReachesNoSql()
        {
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=EIMS3_AjaxMethod&method=DelSiteUser", "EimsIds=abc");
            new EIMS3_AjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            string answer = ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
            // A mistaken id is one account the site cannot take off, not an SQL error.
            Assert.Equal("删除 犀牛账号 abc 失败", answer);
        }
    }
}
