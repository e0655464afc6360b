/*
 * Tests the site's update web service over raw SOAP: a hand-built envelope is posted for a method,
 * and CancelUpdateDataVersion must answer with number 1 only when it gets a timestamp and a
 * matching sign. The check runs against the web root that WebRootTests.Serve hosts on port 8094.
 */
using System;
using System.Net;
using System.Text;
using SolteVex.Site.Business;
using SolteVex.Tests.Web;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The site's update service (Admin/WebService/APITorneniaUpdate.asmx) on the web root that
    /// build/web.sh serves, called over SOAP as the desktop's update window calls it.
    /// </summary>
    public class APITorneniaUpdateTests
    {
        /// <summary>
        /// Wraps the inner XML in an element named after the method, inside a SOAP 1.1 envelope,
        /// and returns the raw response text.
        /// </summary>
        private static string Call(WebClient client, string url, string method, string inner)
        {
            client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
            // The SOAPAction value is the service namespace followed by the method name, in double
            // quotes.
            client.Headers["SOAPAction"] = "\"http://service.example/" + method + "\"";
            return client.UploadString(url, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><"
                + method + " xmlns=\"http://service.example/\">" + inner + "</" + method + "></soap:Body></soap:Envelope>");
        }

        [Fact]
        public void OnlyASignedCancelStopsTheUpdate()
        {
            WebRootTests.Serve(8094, login =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    string url = "http://127.0.0.1:8094/Admin/WebService/APITorneniaUpdate.asmx";
                    // Without a timestamp and sign, the cancel must not report success.
                    Assert.DoesNotContain("<number>1</number>", Call(client, url, "CancelUpdateDataVersion", ""));
                    Assert.Contains("name=\"tbUserName\"", client.DownloadString("http://127.0.0.1:8094/Admin/Login.aspx"));

                    // The sign is an MD5 of this exact timestamp string followed by the site's
                    // public key. The format and the appended key must match for the call to
                    // return number 1.
                    string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    Assert.Contains("<number>1</number>", Call(client, url, "CancelUpdateDataVersion", "<timestamp>" + timestamp + "</timestamp><sign>"
                        + Shove._Security.Encrypt.MD5(timestamp + SitePublicFunction.PublicKey) + "</sign>"));
                }
            });
        }
    }
}
