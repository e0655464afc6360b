/*
 * Starts the cloud fixture and serves the web root on port 8097, then works ReplaceImages.aspx as
 * its owner does. Each test first GETs the page with the owner's cookies, then posts back its
 * hidden inputs plus the one submit button it clicks. The download tests compare the posted
 * response with files under web/: the named picture must come back byte for byte, and a hidden
 * path changed to web.config must not return that file. The upload test posts a picture while p
 * names index.aspx and checks that no index_eplusnew.aspx appears. xUnit runs the facts of one
 * class one after another, so they can share the port.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using CyviZa.Toolbox;
using SolteVex.Site.Business;
using SolteVex.Tests.Web;
using Xunit;

namespace SolteVex.Tests.Toolbox
{
    /// <summary>
    /// The site editor's picture page (StandardSite/SubPage/ReplaceImages.aspx) on the served web
    /// root: its 下载 sends the picture (TransmitFile, a flushed response without a length) as it is.
    /// </summary>
    public class ReplaceImagesTests
    {
        [Fact]
        public void DownloadGivesThePicture()
        {
            // the site's owner and id (SitePublicValue.SiteInfo), which the page checks the cookies against, come from the cloud
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            // Serve waits for the login page to answer, then runs the lambda, and kills the host
            // afterwards.
            WebRootTests.Serve(8097, login =>
            {
                // UTF-8 decoding lets the scraped button text match 下载.
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    // the editor's cookies (SiteView) of the owner 10001 on the web root's site 20001
                    string cookie = SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号) + "20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("20001", SitePublicFunction.m_Key, "utf-8"))
                        + "; " + SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID) + "20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));
                    // p gives the picture path the page opens, here web/Images/ad.png.
                    string url = "http://127.0.0.1:8097/Admin/StandardSite/SubPage/ReplaceImages.aspx?p=/Images/ad.png";
                    client.Headers[HttpRequestHeader.Cookie] = cookie;
                    NameValueCollection form = new NameValueCollection();
                    // Every hidden input is kept, view state included. Among submit inputs, only
                    // the one whose decoded value is 下载 is posted, so the post acts as a click on
                    // that button.
                    foreach (Match input in Regex.Matches(client.DownloadString(url), "<input[^>]*type=\"(hidden|submit)\"[^>]*>"))
                    {
                        // Values are HTML-encoded in the markup and are decoded before the
                        // comparison and the post.
                        string value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                        if (input.Groups[1].Value == "hidden" || value == "下载")
                            form[Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value] = value;
                    }

                    // The owner's cookies go with the post as they did with the GET.
                    client.Headers[HttpRequestHeader.Cookie] = cookie;
                    // The repository root is three folders above the test binaries.
                    string repo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..");
                    // UploadValues posts the form, and its response body must equal the picture's
                    // bytes.
                    Assert.Equal(File.ReadAllBytes(Path.Combine(repo, "web", "Images", "ad.png")), client.UploadValues(url, form));
                }
            });
        }

        [Fact]
        public void DownloadSendsNoFileButAPicture()
        {
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            WebRootTests.Serve(8097, login =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    string url = "http://127.0.0.1:8097/Admin/StandardSite/SubPage/ReplaceImages.aspx?p=/Images/ad.png";
                    // Same GET-and-scrape as the first test, with the 下载 button.
                    NameValueCollection form = OwnersForm(client, url, "下载");
                    // the page's hidden picture path, changed to the site's settings file
                    form["hidImageurl"] = "/web.config";

                    string repo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..");
                    // Only requires that the response is not the settings file's content.
                    Assert.NotEqual(File.ReadAllBytes(Path.Combine(repo, "web", "web.config")), client.UploadValues(url, form));
                }
            });
        }

        [Fact]
        public void UploadKeepsAPageNamedInPFromBeingWritten()
        {
            SolteVex.Tests.MessageClient.CloudFixture.Start();
            string repo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..");
            // The file a write through p would produce from index.aspx.
            string written = Path.Combine(repo, "web", "index_eplusnew.aspx");
            // The finally deletes the file even when the assertion fails, so it can't affect a
            // later run; File.Delete does nothing if the file is absent.
            try
            {
                WebRootTests.Serve(8097, login =>
                {
                    using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    {
                        // p names the home page (a page, not a picture) and the upload is a picture
                        string url = "http://127.0.0.1:8097/Admin/StandardSite/SubPage/ReplaceImages.aspx?p=/index.aspx";
                        NameValueCollection form = OwnersForm(client, url, "上传");
                        // Ticks make a boundary unlikely to occur in the picture's bytes.
                        string boundary = "----b" + DateTime.Now.Ticks;
                        StringBuilder body = new StringBuilder();
                        // Each scraped field becomes one form-data part.
                        foreach (string name in form)
                        {
                            body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"\r\n\r\n" + form[name] + "\r\n");
                        }
                        // The file part's header; its content, the picture, follows as raw bytes.
                        body.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"fileUpload\"; filename=\"new.png\"\r\nContent-Type: image/png\r\n\r\n");
                        byte[] head = Encoding.UTF8.GetBytes(body.ToString());
                        byte[] picture = File.ReadAllBytes(Path.Combine(repo, "web", "Images", "ad.png"));
                        byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                        // The body is head, then picture, then tail, each copied at the offset
                        // where the previous one ends.
                        byte[] data = new byte[head.Length + picture.Length + tail.Length];
                        head.CopyTo(data, 0);
                        picture.CopyTo(data, head.Length);
                        tail.CopyTo(data, head.Length + picture.Length);
                        // The boundary in the content type must match the one in the body;
                        // UploadData posts it.
                        client.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + boundary;
                        client.UploadData(url, data);

                        Assert.False(File.Exists(written));
                    }
                });
            }
            finally
            {
                File.Delete(written);
            }
        }

        /// <summary>
        /// The page's form as the owner opens it at url (its hidden inputs and the named button), with
        /// the editor's cookies set again for the client's next request, the post.
        /// </summary>
        private static NameValueCollection OwnersForm(WebClient client, string url, string button)
        {
            // the editor's cookies (SiteView) of the owner 10001 on the web root's site 20001
            string cookie = SiteEnum.GetCookieName(SiteEnum.CookieParaments.当前站点编号) + "20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("20001", SitePublicFunction.m_Key, "utf-8"))
                + "; " + SiteEnum.GetCookieName(SiteEnum.CookieParaments.登录者EIMSID) + "20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SitePublicFunction.m_Key, "utf-8"));
            client.Headers[HttpRequestHeader.Cookie] = cookie;
            NameValueCollection form = new NameValueCollection();
            foreach (Match input in Regex.Matches(client.DownloadString(url), "<input[^>]*type=\"(hidden|submit)\"[^>]*>"))
            {
                string value = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
                // Among submit inputs, only the button named by the caller is posted, so one
                // helper serves both download and upload.
                if (input.Groups[1].Value == "hidden" || value == button)
                    form[Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value] = value;
            }
            // Set again so the caller's post carries the cookies too.
            client.Headers[HttpRequestHeader.Cookie] = cookie;
            return form;
        }
    }
}
