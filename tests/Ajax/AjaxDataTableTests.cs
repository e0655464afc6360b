/*
 * Calls EIMS3_GetDataTable through AjaxPro's handler to read T_Users' Name column, once without
 * and once with a login cookie. The call without a login answers a null value, while the logged-in
 * call returns rows that include the seeded name.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using SolteVex.Site.Business;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The AjaxPro method EIMS3_GetDataTable (SolteVex.Ajax.Ajax) as AjaxPro's handler runs it, on the
    /// seeded site database: a t_ table's columns for a back-office user.
    /// </summary>
    public class AjaxDataTableTests : SiteDatabaseTests
    {
        /// <summary>
        /// The fake request is created before the invocation so the call sees these cookies. The
        /// answer's error must be null, so any refusal appears only in the returned value.
        /// </summary>
        private static object Users(string cookies)
        {
            FakeRequest.Create("ajaxpro/SolteVex.Ajax.Ajax,SolteVex.Ajax.ashx", "", "{}", cookies);
            string json = AjaxPro.AjaxHandler.Invoke(typeof(SolteVex.Ajax.Ajax).AssemblyQualifiedName, "EIMS3_GetDataTable",
                "{\"tbname\":\"T_Users\",\"columns\":\"Name\",\"condition\":\"\",\"order\":\"\",\"startindex\":0,\"endindex\":0}", null, null);
            var answer = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(json);
            Assert.Null(answer["error"]);
            return answer["value"];
        }

        [Fact]
        public void OnlyABackOfficeUserReadsATable()
        {
            string login = "loginid" + SitePublicFunction.GetSiteId() + "=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));

            Assert.Null(Users(null));
            // Serializing the value and searching the text checks for the seeded name without
            // depending on the shape AjaxPro gives the table.
            Assert.Contains("member", new JavaScriptSerializer().Serialize(Users(login)));
        }
    }
}
