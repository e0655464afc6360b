using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Xunit;

namespace SolteVex.Tests.Web
{
    public class WebRootTests
    {
        /// <summary>
        /// Serves the web root as build/web.sh makes it (bin/ from the build, the site database) on
        /// the port, and hands use the back office's login page once it answers.
        /// </summary>
        public static void Serve(int port, Action<string> use)
        {
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
            ProcessStartInfo start = new ProcessStartInfo("bash", "build/web.sh --no-build --no-cloud " + port)
            {
                WorkingDirectory = repo,
                UseShellExecute = false
            };
            using (Process host = Process.Start(start))
            {
                try
                {
                    string html = null;
                    for (int i = 0; i < 180 && html == null && !host.HasExited; i++)
                    {
                        try
                        {
                            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                            {
                                html = client.DownloadString("http://127.0.0.1:" + port + "/Admin/Login.aspx");
                            }
                        }
                        catch (WebException)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    Assert.NotNull(html);
                    use(html);
                }
                finally
                {
                    if (!host.HasExited)
                    {
                        host.Kill();
                        host.WaitForExit(5000);
                    }
                }
            }
        }

        /// <summary>
        /// The form of the back-office page at url as the owner (10001) logged in to the web root's
        /// site (web/Site.eims: 20001) opens it: its hidden and text inputs with their values, and
        /// okButton (保存). The login cookie is set again for the client's next request, the post.
        /// </summary>
        public static NameValueCollection OwnersForm(WebClient client, string url)
        {
            string cookie = "loginid20001=" + HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES("10001", SolteVex.Site.Business.SitePublicFunction.m_Key, "utf-8"));
            client.Headers[HttpRequestHeader.Cookie] = cookie;
            NameValueCollection form = new NameValueCollection { { "okButton", "保存" } };
            foreach (Match input in Regex.Matches(client.DownloadString(url), "<input[^>]*type=\"(hidden|text)\"[^>]*>"))
            {
                form[Regex.Match(input.Value, "name=\"([^\"]+)\"").Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            }
            client.Headers[HttpRequestHeader.Cookie] = cookie;
            return form;
        }

        [Fact]
        public void StartedByWebSh_TheLoginPageOpens()
        {
            Serve(8095, html =>
            {
                Assert.Contains("name=\"tbUserName\"", html);
                Assert.Contains("name=\"tbCheckCode\"", html);
                Assert.Contains("CheckCode.aspx", html);
            });
        }

        [Fact]
        public void AScriptIsSentAndAMissingOneIsNotFound()
        {
            Serve(8099, html =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    Assert.Contains("function", client.DownloadString("http://127.0.0.1:8099/Js/Control.js"));
                    WebException missing = Assert.Throws<WebException>(() => client.DownloadString("http://127.0.0.1:8099/Js/Missing.js"));
                    Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
                }
            });
        }
    }
}
