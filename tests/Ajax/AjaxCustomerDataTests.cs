/*
 * Runs UpdateCustomerData and DeleteCustomerData through AjaxPro's handler, once without a login
 * cookie and once with one. It then reads the T_News row straight from the database. Invoke builds
 * the fake request first, so the call sees that request's cookies, and then unwraps AjaxPro's JSON
 * answer. A refusal therefore shows up as a false value with an unchanged row, not as an error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using SolteVex.Site.Business;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The AjaxPro methods UpdateCustomerData and DeleteCustomerData (SolteVex.Ajax.Ajax) as AjaxPro's
    /// handler runs them, on the seeded site database: the news of table 10 (sent as 10010) changed
    /// for a back-office user.
    /// </summary>
    public class AjaxCustomerDataTests : SiteDatabaseTests
    {
        /// <summary>
        /// Cookie pair "loginid" plus the site id, whose value is the id 10001 encrypted with the
        /// site key and then URL-encoded, so it stays valid inside a cookie header.
        /// </summary>
        private static string Login
        {
            get { return "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8")); }
        }

        /// <summary>
        /// The fake request must exist before AjaxHandler.Invoke, because the method reads the
        /// login from the current request. The answer's error must be null, so the caller gets only
        /// the returned value.
        /// </summary>
        private static object Invoke(string method, string args, string cookies)
        {
            FakeRequest.Create("ajaxpro/SolteVex.Ajax.Ajax,SolteVex.Ajax.ashx", "", "{}", cookies);
            string json = AjaxPro.AjaxHandler.Invoke(typeof(SolteVex.Ajax.Ajax).AssemblyQualifiedName, method, args, null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Null(answer["error"]);
            return answer["value"];
        }

        private static long ClickCount()
        {
            return Convert.ToInt64(NavigateDatabase.Scalar("select ClickCount from T_News where Id = 1"));
        }

        [Fact]
        public void OnlyABackOfficeUserUpdatesANumberOrCountsItUp()
        {
            // With no cookie the update is refused: the answer is false and ClickCount stays at
            // its seeded 0.
            Assert.Equal(false, Invoke("UpdateCustomerData", "{\"tableId\":10010,\"fields\":\"ClickCount\",\"values\":\"5\",\"condition\":\"Id:1\"}", null));
            Assert.Equal(0L, ClickCount());

            Assert.Equal(true, Invoke("UpdateCustomerData", "{\"tableId\":10010,\"fields\":\"ClickCount\",\"values\":\"5\",\"condition\":\"Id:1\"}", Login));
            // An expression over the same column is accepted: after the value is set to 5,
            // ClickCount+1 gives 6.
            Assert.Equal(true, Invoke("UpdateCustomerData", "{\"tableId\":10010,\"fields\":\"ClickCount\",\"values\":\"ClickCount+1\",\"condition\":\"Id:1\"}", Login));
            Assert.Equal(6L, ClickCount());
            // Another column is no value: the count stays.
            Assert.Equal(false, Invoke("UpdateCustomerData", "{\"tableId\":10010,\"fields\":\"ClickCount\",\"values\":\"TypeId\",\"condition\":\"Id:1\"}", Login));
            Assert.Equal(6L, ClickCount());
        }

        [Fact]
        public void OnlyABackOfficeUserDeletes()
        {
            // With no cookie the delete is refused and row 3 is still there; with the login it is
            // gone.
            Assert.Equal(false, Invoke("DeleteCustomerData", "{\"tableId\":10010,\"condition\":\"Id:3\"}", null));
            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_News where Id = 3")));

            Assert.Equal(true, Invoke("DeleteCustomerData", "{\"tableId\":10010,\"condition\":\"Id:3\"}", Login));
            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_News where Id = 3")));
        }
    }
}
