/*
 * Checks that a stored page save time goes stale once CachePage.Refresh runs. The test uses a fake
 * list.aspx request with a 300-second cache setting and a save time written under the request's
 * key.
 */
using System.Threading;
using System.Web;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.Base;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The page cache's view of a request (Cache/PageUtilitiy) over the page store of CachePage.
    /// </summary>
    public class PageUtilitiyTests
    {
        [Fact]
        public void AStoredPageGoesOutOfDateWhenThePageCacheIsRefreshed()
        {
            HttpContext context = FakeRequest.Create("list.aspx", "b=2&a=1", null);
            PageUtilitiy page = new PageUtilitiy(context);
            PageUtilitiy.CachePageSettings.Settings["/list.aspx"] = new PageSettingItem { CacheTime = 300 };

            CachePage.CachePages.Set(page.RequestUrlKey + "_SaveTime", System.DateTime.Now);
            Assert.False(page.CurrentPageIsOutOfDate);

            // The pause puts the refresh time after the stored save time.
            Thread.Sleep(20);
            CachePage.Refresh();
            Assert.True(page.CurrentPageIsOutOfDate);
            // Clears the current context so later tests do not see this request.
            HttpContext.Current = null;
        }
    }
}
