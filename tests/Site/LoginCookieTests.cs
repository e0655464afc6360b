using System;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Tests.Ajax;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The front member's log-in cookie (CheckedId) as SiteFrontBaseLogic.User.IsLogined reads it
    /// on each request, and renews it for a member who chose how long to stay logged in.
    /// </summary>
    public class LoginCookieTests
    {
        [Fact]
        public void ARenewedLogInCookieKeepsItsValue()
        {
            NavigateDatabase.Create();
            string siteId = SitePublicFunction.GetSiteId().ToString();
            string value = HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("5", SitePublicFunction.m_Key, "utf-8"));
            HttpContext context = FakeRequest.Create("index.aspx", "", null, "CheckedId" + siteId + "=" + value
                + "; ExpiresMinutes" + siteId + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("60", SitePublicFunction.m_Key, "utf-8")));
            try
            {
                Assert.Equal(5L, new SiteFrontBaseLogic.User().IsLogined());
                HttpCookie renewed = context.Response.Cookies["CheckedId" + siteId];
                Assert.Equal(value, renewed.Value);
                Assert.True(renewed.Expires > DateTime.Now.AddMinutes(59));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
