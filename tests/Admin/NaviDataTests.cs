/*
 * Runs GetNaviData through the back-office AJAX handler on a fake request and reads back what it
 * wrote. Without a cookie the answer is empty; with the login cookie for 10001 it is a JSON array
 * of rows.
 */
using System;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// EIMS3_AjaxMethod.GetNaviData through /Admin/AjaxMethod.ashx on the seeded site: a column's
    /// contents as JSON, the request's Condition and Order going into the query.
    /// </summary>
    public class NaviDataTests : SolteVex.Tests.Site.SiteDatabaseTests
    {
        private static string Contents(string cookies)
        {
            // Posts column 10 as a 菜单模块 with empty Condition and Order and the first page of ten
            // rows.
            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=EIMS3_AjaxMethod&method=GetNaviData",
                "NavigateId=10&Option=" + (int)SitePublicEnum.Model.菜单模块 + "&Condition=&Order=&BeginIndex=0&PageSize=10", cookies);
            new EIMS3_AjaxHandler().ProcessRequest(context);
            context.Response.Flush();
            // The body is read from the FakeRequest that backs the context, so the Flush above
            // must run first.
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void OnlyABackOfficeUserReadsAColumnsContents()
        {
            // The cookie name carries the site id, and its value is 10001 encrypted with the
            // site's key and URL-encoded.
            string login = "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));

            Assert.Equal("", Contents(null));
            Assert.StartsWith("[{'Id':", Contents(login));
        }
    }
}
