/*
 * Checks the favourite Add action through ActionHandler, the Ajax dispatcher, by posting a form
 * and reading the JSON-like text it writes back. Each case runs in a fresh instance with its own
 * Ajax database, and Dispose tears down the factory, the cache and the connection pools before it
 * deletes the file. Run is the single path into the handler, with member cookies added only where
 * a logged-in member is needed.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Web;
using SolteVex.Ajax.ASHX;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using SolteVex.Tests.Navigate;
using SolteVex.Tests.Site;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The front end's favourite action as the page's AjaxMethod('Favorite','Add',...) reaches it
    /// through the dispatcher: a form post answered with {result:..,msg:".."}.
    /// </summary>
    public class FavoriteActionTests : IDisposable
    {
        public FavoriteActionTests()
        {
            // xUnit builds a new instance for every case, so each case starts on a newly created
            // database.
            AjaxDatabase.Create();
        }

        /// <summary>The site database a case lays out goes afterwards, as SiteDatabaseTests leaves it.</summary>
        public void Dispose()
        {
            // The factory and the pooled SQLite connections are closed first, so that no open
            // connection still holds the file when File.Delete runs.
            DBFactory.Create(false).CloseFactory(true);
            // Cached site data from one case would otherwise carry over into the next.
            SolteVex.Site.Cache.CacheData.Clear();
            SQLiteConnection.ClearAllPools();
            File.Delete(NavigateDatabase.File);
        }

        /// <summary>
        /// Both refusals and successes come back with status 200, so the outcome can only be told
        /// from the body, which is read after the buffered response is flushed.
        /// </summary>
        private static string Run(string form, string cookies = null)
        {
            HttpContext context = FakeRequest.Create("Ajax/AjaxMethod.ashx", "class=Favorite&method=Add", form, cookies);
            new ActionHandler().ProcessRequest(context);
            context.Response.Flush();
            Assert.Equal(200, context.Response.StatusCode);
            return ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString();
        }

        [Fact]
        public void AddingAFavouriteWithoutLogInIsRefused()
        {
            Assert.Equal("{result:0,msg:\"请先登录\"}", Run("Id=5&desc=a"));
        }

        [Fact]
        public void AnInvalidProductIsRefusedBeforeTheLogInCheck()
        {
            // A non-numeric Id fails on the product check even though no login cookie is sent.
            Assert.Equal("{result:0,msg:\"无效的商品\"}", Run("Id=x&desc=a"));
        }

        [Fact]
        public void AMemberMayAddAProductOthersHaveButNotTwice()
        {
            SiteSeedTests.CreateSiteDatabase();
            // Users 2 and 3 already hold product 11, so the duplicate check must be per user.
            // Member 1's first add succeeds, the second is refused, and the count for UserId 1
            // stays at 1.
            NavigateDatabase.Execute("insert into F8_Favorites (ProductId, UserId) values (11, 2), (11, 3)");
            string siteId = SitePublicFunction.GetSiteId().ToString();
            // Each cookie is named with the site's Id, and its value is encrypted with the site
            // key and then URL-encoded.
            Func<string, string> secure = v => HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(v, SitePublicFunction.m_Key, "utf-8"));
            string member = "_current" + siteId + "=" + secure("1,member") + "; CheckedId" + siteId + "=" + secure("1");

            Assert.Equal("{result:1,msg:\"商品收藏成功\"}", Run("Id=11&desc=a", member));
            Assert.Equal("{result:0,msg:\"该商品已被收藏\"}", Run("Id=11&desc=a", member));
            Assert.Equal(1L, NavigateDatabase.Scalar("select count(*) from F8_Favorites where UserId = 1"));
        }
    }
}
