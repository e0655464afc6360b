/*
 * Serves one HttpListener on Root from a background thread. Requests to /web get the HTML that
 * ResultPage builds for the page query value. Every other request is treated as a SOAP call, with
 * its action taken from the SOAPAction header. Actions and PageRequests record what arrived and
 * are locked while written, and SetRankingResult keeps the posted list in RankingResult. Tests set
 * HasRankingPath and ResultPage before the code under test runs, and dispose the object to stop
 * listening.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Linq;
using System.Xml.Linq;

namespace SolteVex.Tests.BrareLin
{
    /// <summary>
    /// Test stand-in on 127.0.0.1:8090 (the proxies' default address) for the cloud grab web
    /// service (SOAP) and for a search engine whose result pages the test supplies.
    /// </summary>
    public sealed class SearchServiceStandIn : IDisposable
    {
        public const string Root = "http://127.0.0.1:8090/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";

        /// <summary>
        /// Only one listener can hold the Root prefix at a time, so each test disposes its instance
        /// before the next one starts.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread loop;

        /// <summary>
        /// Read on the serving thread for each GetRankingPath call.
        /// </summary>
        public bool HasRankingPath = true;
        public Func<int, string> ResultPage = page => "<html><body></body></html>";
        public readonly List<string> Actions = new List<string>();
        public XElement RankingResult;
        public readonly List<string> PageRequests = new List<string>();

        public SearchServiceStandIn()
        {
            WebRequest.DefaultWebProxy = null;
            listener.Prefixes.Add(Root);
            listener.Start();
            // IsBackground keeps this thread from holding the test process open.
            loop = new Thread(Serve) { IsBackground = true };
            loop.Start();
        }

        public void Dispose()
        {
            // Closing the listener makes a pending GetContext throw, and the catch in Serve then
            // ends the loop.
            listener.Close();
        }

        private void Serve()
        {
            // Requests are handled one at a time: each is read in full and answered before the
            // next GetContext.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string reply;
                string contentType = "text/xml; charset=utf-8";
                if (context.Request.Url.AbsolutePath == "/web")
                {
                    // The raw query is recorded, for example ?query=...&page=2, and that request
                    // is answered with ResultPage(2).
                    lock (PageRequests) { PageRequests.Add(context.Request.Url.Query); }
                    reply = ResultPage(int.Parse(context.Request.QueryString["page"]));
                    contentType = "text/html; charset=utf-8";
                }
                else
                {
                    string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"').Replace("http://tempuri.org/", "");
                    lock (Actions) { Actions.Add(action); }
                    reply = Envelope(Answer(action, XDocument.Parse(body)));
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = contentType;
                // The exact byte length is set before writing, and Close then completes the
                // response.
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(string action, XDocument request)
        {
            // A null result leaves the Response element empty. That is how GetRankingPath reports
            // no path when HasRankingPath is false, and actions not listed are answered the same
            // way.
            string result = null;
            switch (action)
            {
                case "GetRankingPath":
                    if (HasRankingPath)
                    {
                        // Url points back at this listener's /web path. NodePath and TitlePath are
                        // XPaths that match the div and h3 markup of the tests' pages.
                        result = "<Url>" + Root + "web?query=</Url><NodePath>//div[@class='vrwrap']</NodePath><TitlePath>//h3/a</TitlePath>";
                    }
                    break;
                case "GetKeyWordMD":
                    result = "<LId>7</LId><StrName>防水涂料</StrName><StrReleaseSiteId>3</StrReleaseSiteId>"
                        + "<StrSiteUrl>http://www.client-shop.example</StrSiteUrl><StrCompanyName>客户公司</StrCompanyName>"
                        + "<StrCompanyShortName>客户</StrCompanyShortName><IIsShort>1</IIsShort><StrProduct_Id>5</StrProduct_Id>"
                        + "<StrTrademark /><StrSerialNumber>SN-1</StrSerialNumber><StrStrSiteId>9</StrStrSiteId>";
                    break;
                case "GetResoucesList":
                    result = ReleaseSites();
                    break;
                case "SetRankingResult":
                    // Descendants finds the list element anywhere in the posted envelope. Single
                    // throws if there is none, or more than one.
                    RankingResult = request.Root.Descendants(Tempuri + "list").Single();
                    result = "1";
                    break;
                case "RemoveSearchRelease":
                    result = "1";
                    break;
            }
            // Each action is wrapped as an {action}Response element holding an {action}Result
            // element, in the tempuri namespace. For example, GetKeyWordMD becomes
            // GetKeyWordMDResponse holding GetKeyWordMDResult.
            string inner = result == null ? "" : "<" + action + "Result>" + result + "</" + action + "Result>";
            return "<" + action + "Response xmlns=\"http://tempuri.org/\">" + inner + "</" + action + "Response>";
        }

        /// <summary>
        /// The release sites table as the service sends it: DataSet XML with schema, gzipped.
        /// </summary>
        private static string ReleaseSites()
        {
            // A single release site row with an id and a url. The schema is written along with it,
            // so a DataSet reader gets the typed columns back.
            DataTable table = new DataTable("release");
            table.Columns.Add("id", typeof(long));
            table.Columns.Add("url", typeof(string));
            table.Rows.Add(1L, "http://release.example.com");
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true, so disposing the GZipStream flushes its last block while ms
                // stays open for ToArray.
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    ds.WriteXml(zip, XmlWriteMode.WriteSchema);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        private static string Envelope(string inner)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\""
                + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body>" + inner + "</soap:Body></soap:Envelope>";
        }
    }
}
