/*
 * Builds a fake AjaxPro request whose cookies hold two values encrypted with the site key, then
 * calls GetCookice through AjaxHandler.Invoke and reads the JSON answer. The city cookie comes
 * back decrypted. The loginid cookie comes back as an empty string.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using SolteVex.Site.Business;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The front page's Ajax.GetCookice as AjaxPro's handler runs it for a request carrying the
    /// site's encrypted cookies.
    /// </summary>
    public class AjaxCookieMethodTests
    {
        public AjaxCookieMethodTests()
        {
            AjaxDatabase.Create();
        }

        private static object GetCookie(string name)
        {
            string siteId = SitePublicFunction.GetSiteId().ToString();
            // Each cookie name is the name plus the site id. Each value is encrypted with
            // SitePublicFunction.m_Key and then URL-encoded, as a browser would send it.
            string cookies = "city" + siteId + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("Wuhan", SitePublicFunction.m_Key, "utf-8"))
                + "; loginid" + siteId + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("7", SitePublicFunction.m_Key, "utf-8"));
            FakeRequest.Create("ajaxpro/SolteVex.Ajax.Ajax,SolteVex.Ajax.ashx", "", "{}", cookies);
            // The method is found by name on the assembly-qualified type, and its argument goes in
            // as a JSON object.
            string json = AjaxPro.AjaxHandler.Invoke(typeof(SolteVex.Ajax.Ajax).AssemblyQualifiedName, "GetCookice", "{\"name\":\"" + name + "\"}", null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            // A null error means the call ran, and value holds what it returned.
            Assert.Null(answer["error"]);
            return answer["value"];
        }

        [Fact]
        public void ASiteCookieIsReadBackDecrypted()
        {
            Assert.Equal("Wuhan", GetCookie("city"));
        }

        [Fact]
        public void TheLogInCookieIsNotHandedToScript()
        {
            Assert.Equal("", GetCookie("loginid"));
        }
    }
}
