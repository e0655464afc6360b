using System.Web;
using SolteVex.Ajax.Admin.PageAjax;
using SolteVex.Tests.Admin;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The group list's 群发消息 (Admin.js HerdGroupMessage) through PageAjax.ashx: the posted Type 2 sends
    /// the text to the group's WeChat group on the WeChat stand-in (the query's type names the class).
    /// </summary>
    public class WeiXinGroupMessageTests : SiteDatabaseTests
    {
        [Fact]
        public void AGroupsMessageGoesToTheGroup()
        {
            NavigateDatabase.Execute("insert into T_WXUserGroup (Id, Name, WeiXinGroupId) values (7, '北京客户', 101)");
            WeiXinCallbackTests.WithGateway("wxgroups", () =>
            {
                HttpContext context = FakeRequest.Create("Admin/PageAjax.ashx", "type=weixinajax&method=SendHerdTextMessage", "Type=2&GroupIdMaybeUsers=Id%3D7&TextContent=hi");
                new PageAjaxHandler().ProcessRequest(context);
                context.Response.Flush();

                Assert.Equal("true", ((FakeRequest)((System.IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString());
            });
        }
    }
}
