using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Tests.Web;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The content editor (Edit/ContentEdit.aspx) on the served web root: the seeded product with
    /// pictures (11, its 多图 list in EIMS_MultiImage) is opened and saved with 保存 as it stands.
    /// </summary>
    public class MultiImageTests
    {
        [Fact]
        public void AProductWithPicturesIsSaved()
        {
            WebRootTests.Serve(8096, login =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    // the owner (10001) logged in to the web root's site (web/Site.eims: 20001)
                    string cookie = "loginid20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));
                    string url = "http://127.0.0.1:8096/Admin/Edit/ContentEdit.aspx?option=18&nId=10&op=1&id=11&typeId=10&dataType=1";
                    client.Headers[HttpRequestHeader.Cookie] = cookie;
                    NameValueCollection form = new NameValueCollection { { "okButton", "保存" } };
                    foreach (Match input in Regex.Matches(client.DownloadString(url), "<input[^>]*type=\"(hidden|text)\"[^>]*>"))
                    {
                        form[Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                    }
                    Assert.Equal("p1.png,p2.png", form["EIMS_MultiImage9$hddImages"]);

                    client.Headers[HttpRequestHeader.Cookie] = cookie;
                    Assert.Contains("操作成功", Encoding.UTF8.GetString(client.UploadValues(url, form)));
                }
            });
        }
    }
}
