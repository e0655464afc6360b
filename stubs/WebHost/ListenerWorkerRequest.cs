// Part of the xsp4 stand-in: one HTTP request of HttpListener as System.Web sees it. The response
// is buffered and sent when the runtime ends the request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly MemoryStream body = new MemoryStream();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private int status = 200;
        private string statusText = "OK";
        private bool ended;

        public ListenerWorkerRequest(HttpListenerContext context)
        {
            this.context = context;
        }

        private HttpListenerRequest Req { get { return context.Request; } }

        public override string GetUriPath() { return Uri.UnescapeDataString(Req.Url.AbsolutePath); }
        public override string GetQueryString() { string q = Req.Url.Query; return q.Length > 0 ? q.Substring(1) : string.Empty; }
        public override byte[] GetQueryStringRawBytes() { return System.Text.Encoding.UTF8.GetBytes(GetQueryString()); }
        public override string GetRawUrl() { return Req.RawUrl; }
        public override string GetHttpVerbName() { return Req.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + Req.ProtocolVersion; }
        public override string GetProtocol() { return "http"; }
        public override string GetServerName() { return Req.Url.Host; }
        public override string GetRemoteAddress() { return Req.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return Req.RemoteEndPoint.Port; }
        public override string GetRemoteName() { return GetRemoteAddress(); }
        public override string GetLocalAddress() { return Req.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return Req.LocalEndPoint.Port; }
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetFilePathTranslated() { return MapPath(GetFilePath()); }
        public override string GetPathInfo() { return string.Empty; }
        public override bool IsSecure() { return false; }

        public override string MapPath(string virtualPath)
        {
            string app = HttpRuntime.AppDomainAppVirtualPath.TrimEnd('/');
            string rel = virtualPath.StartsWith(app, StringComparison.Ordinal) ? virtualPath.Substring(app.Length) : virtualPath;
            // IIS finds a path in any case: a part that is not on disk as written is taken in the case it has there.
            string path = HttpRuntime.AppDomainAppPath;
            foreach (string part in rel.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(path, part);
                if (!File.Exists(next) && !Directory.Exists(next) && Directory.Exists(path))
                {
                    foreach (string entry in Directory.GetFileSystemEntries(path))
                    {
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                    }
                }
                path = next;
            }
            return rel.EndsWith("/", StringComparison.Ordinal) ? path.TrimEnd('/') + "/" : path;
        }

        public override string GetKnownRequestHeader(int index)
        {
            return Req.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return Req.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> list = new List<string[]>();
            foreach (string name in Req.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    list.Add(new[] { name, Req.Headers[name] });
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Any variable other than these two gives an empty string here, where HttpWorkerRequest's
        /// own GetServerVariable gives null.
        /// </summary>
        public override string GetServerVariable(string name)
        {
            // IIS names CGI/1.1 as the gateway; System.Web then frames no chunks of its own into a
            // flushed response's body (the whole body is sent with its length).
            return name == "SERVER_SOFTWARE" ? "WebHost" : name == "GATEWAY_INTERFACE" ? "CGI/1.1" : string.Empty;
        }

        public override byte[] GetPreloadedEntityBody() { return null; }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return Req.HasEntityBody ? Req.InputStream.Read(buffer, 0, size) : 0;
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            status = statusCode;
            statusText = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream f = File.OpenRead(filename))
            {
                SendResponseFromFile(f.SafeFileHandle.DangerousGetHandle(), offset, length, f);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            using (FileStream f = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(handle, false), FileAccess.Read))
            {
                SendResponseFromFile(handle, offset, length, f);
            }
        }

        private void SendResponseFromFile(IntPtr handle, long offset, long length, FileStream f)
        {
            if (length < 0) length = f.Length - offset;
            f.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[8192];
            while (length > 0)
            {
                int n = f.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                if (n <= 0) break;
                body.Write(buffer, 0, n);
                length -= n;
            }
        }

        /// <summary>
        /// Unlike the HttpWorkerRequest contract, where a flush sends the pending response data to
        /// the client, a flush that is not final sends nothing here. The body stays in memory until
        /// the final flush, EndOfRequest or CloseConnection, whichever comes first, and the ended
        /// flag in Send makes every later call do nothing.
        /// </summary>
        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush) Send();
        }

        public override void EndOfRequest()
        {
            Send();
        }

        public override void CloseConnection()
        {
            Send();
        }

        private void Send()
        {
            if (ended) return;
            ended = true;
            HttpListenerResponse resp = context.Response;
            try
            {
                resp.StatusCode = status;
                resp.StatusDescription = statusText ?? string.Empty;
                foreach (KeyValuePair<string, string> h in headers)
                {
                    switch (h.Key.ToLowerInvariant())
                    {
                        case "content-length":
                        case "transfer-encoding":
                        case "connection":
                        case "keep-alive":
                            break;
                        case "content-type":
                            // A plain text/html is answered with the site's response encoding, utf-8, named.
                            resp.ContentType = h.Value == "text/html" ? "text/html; charset=utf-8" : h.Value;
                            break;
                        case "location":
                            resp.RedirectLocation = EncodeUrl(h.Value);
                            break;
                        default:
                            resp.Headers.Add(h.Key, h.Value);
                            break;
                    }
                }
                resp.ContentLength64 = body.Length;
                body.WriteTo(resp.OutputStream);
                resp.Close();
            }
            catch
            {
                try { resp.Abort(); } catch { }
            }
        }

        // ASP.NET on IIS sends a redirect's non-ASCII characters percent-encoded (UTF-8); the
        // listener refuses them in a header as they are.
        private static string EncodeUrl(string url)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < url.Length; i++)
            {
                int n = char.IsSurrogatePair(url, i) ? 2 : 1;
                string c = url.Substring(i, n);
                sb.Append(url[i] > 0x7E || url[i] == ' ' ? Uri.EscapeDataString(c) : c);
                i += n - 1;
            }
            return sb.ToString();
        }
    }
}
