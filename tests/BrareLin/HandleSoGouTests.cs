/*
 * Runs HandleSoGou.Initialize against a SearchServiceStandIn that answers both the SOAP calls and
 * the search result pages. It then inspects what the handler sent back. Page builds the result
 * HTML for each page number, with the client's link only on page 1. The tests check the ranking
 * row posted through SetRankingResult, the gzipped page stored inside it, and that no page is
 * fetched when the service has no result path.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using global::BrareLin;
using SolteVex.Tests.TelviRen;
using Xunit;

namespace SolteVex.Tests.BrareLin
{
    public class HandleSoGouTests
    {
        /// <summary>
        /// SOAP elements in the posted ranking list live in this namespace, so every element lookup
        /// below needs it.
        /// </summary>
        private static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>
        /// The markup matches what the service's NodePath and TitlePath select: a div of class
        /// vrwrap around an h3 link, followed by a paragraph.
        /// </summary>
        private static string Item(string href, string title, string text)
        {
            return "<div class=\"vrwrap\"><h3><a href=\"" + href + "\">" + title + "</a></h3><p>" + text + "</p></div>";
        }

        private static string Page(int page)
        {
            // Page 1 holds three results, with the client's link second. Every later page holds
            // one unrelated result, so the client is found only on page 1.
            string items = page == 1
                ? Item("http://www.other-site.example/a.html", "防水涂料 价格", "其他公司")
                  + Item("http://www.client-shop.example/product/1.html", "防水涂料 厂家", "客户公司")
                  + Item("http://www.third.example/", "无关结果", "")
                : Item("http://www.other-site.example/p" + page + ".html", "涂料", "其他公司");
            return "<html><head><script>var a = 1;</script></head><body><div id=\"main\">" + items + "</div></body></html>";
        }

        [Fact]
        public void ResultPagesAreReportedAsTheClientsRanking()
        {
            TestDisplay.Ensure();
            using (SearchServiceStandIn service = new SearchServiceStandIn())
            {
                service.ResultPage = Page;
                ManualResetEvent done = new ManualResetEvent(false);

                new HandleSoGou().Initialize(done);

                // WaitOne(0) does not wait, so this passes only if done was already set when
                // Initialize returned.
                Assert.True(done.WaitOne(0));
                // Three requests reach /web, even though the client is found on the first page, so
                // this count pins how many pages the handler reads.
                Assert.Equal(3, service.PageRequests.Count);
                Assert.NotNull(service.RankingResult);
                XElement row = service.RankingResult.Elements(Tempuri + "t_title_search_count").Single();
                // V reads one child of the ranking row by name, or null when the child is missing.
                string V(string name) => (string)row.Element(Tempuri + name);
                Assert.Equal("防水涂料", V("key_word_name"));
                Assert.Equal("3", V("release_site_id"));
                // The expected ranking of 2 is the client link's place among page 1's results.
                Assert.Equal("2", V("ranking"));
                Assert.Equal("1", V("position"));
                Assert.Equal("http://www.client-shop.example/product/1.html", V("url"));
                Assert.Equal("3", V("search_type"));
                Assert.Equal("true", V("is_release_site_data"));
                Assert.Equal("1", V("count"));
                Assert.Equal("2", V("overall_count"));
                Assert.Equal("2,", V("label_position"));
                // StrSerialNumber echoes the SN-1 sent in the service's GetKeyWordMD answer.
                Assert.Equal("SN-1", V("StrSerialNumber"));

                // The stored page holds every result of page 1, the client's link boxed in green.
                string stored;
                // Results holds the page as UTF-8 text that was gzipped and then base64 encoded,
                // so it is decoded in the reverse order.
                using (GZipStream zip = new GZipStream(new MemoryStream(System.Convert.FromBase64String(V("Results"))), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                {
                    stored = reader.ReadToEnd();
                }
                Assert.Contains("<span style='border: 2px solid green;'>防水涂料 厂家</span>", stored);
                Assert.Contains("www.third.example", stored);
                // Actions records every SOAP call, so this shows RemoveSearchRelease was never
                // sent once a ranking was found.
                Assert.DoesNotContain("RemoveSearchRelease", service.Actions);
            }
        }

        [Fact]
        public void AnHttpsLinkToTheClientsSiteIsRanked()
        {
            TestDisplay.Ensure();
            using (SearchServiceStandIn service = new SearchServiceStandIn())
            {
                // Only the scheme of the client link changes. The service still gives the site as
                // http, so the match has to accept https as well.
                service.ResultPage = page => Page(page).Replace("http://www.client-shop", "https://www.client-shop");

                new HandleSoGou().Initialize(new ManualResetEvent(false));

                Assert.NotNull(service.RankingResult);
                XElement row = service.RankingResult.Elements(Tempuri + "t_title_search_count").Single();
                Assert.Equal("https://www.client-shop.example/product/1.html", (string)row.Element(Tempuri + "url"));
            }
        }

        [Fact]
        public void WithoutAResultPathNoKeywordIsTaken()
        {
            using (SearchServiceStandIn service = new SearchServiceStandIn())
            {
                // Without a GetRankingPath result the handler stops after that first call. No
                // keyword is fetched and no page is requested.
                service.HasRankingPath = false;
                ManualResetEvent done = new ManualResetEvent(false);

                new HandleSoGou().Initialize(done);

                Assert.True(done.WaitOne(0));
                Assert.Equal(new[] { "GetRankingPath" }, service.Actions.ToArray());
                Assert.Empty(service.PageRequests);
            }
        }
    }
}
