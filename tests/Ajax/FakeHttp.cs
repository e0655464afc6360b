/*
 * Lets an ASP.NET handler run without a web server. FakeRequest gives HttpContext a preloaded form
 * body, a cookie header, a host and page paths. Create sets the application path data and installs
 * the new context as HttpContext.Current. Everything the handler writes goes to the StringWriter
 * passed as Output, and tests read it after calling Response.Flush.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// A request as the web server hands it to a handler: a form POST (or GET) with cookies, its
    /// answer written into Output.
    /// </summary>
    public class FakeRequest : SimpleWorkerRequest
    {
        /// <summary>
        /// The form as UTF-8 bytes. For a GET it is empty, so Content-Length then reports 0.
        /// </summary>
        private readonly byte[] _body;
        private readonly string _verb;
        private readonly string _cookies;
        private readonly string _page;

        /// <summary>
        /// The same writer that is handed to the base class, kept here so tests can read back what
        /// was written.
        /// </summary>
        public StringWriter Output { get; private set; }

        public FakeRequest(string page, string query, string form, string cookies, StringWriter output)
            : base("/", AppDomain.CurrentDomain.BaseDirectory, page, query, output)
        {
            Output = output;
            _page = page;
            // A null form means GET. Any other form, even an empty one, makes the request a POST.
            _verb = form == null ? "GET" : "POST";
            _body = Encoding.UTF8.GetBytes(form ?? "");
            _cookies = cookies;
        }

        public static HttpContext Create(string page, string query, string form, string cookies = null)
        {
            return Create(new FakeRequest(page, query, form, cookies, new StringWriter()));
        }

        /// <summary>The request as the current one of the web host's application.</summary>
        public static HttpContext Create(FakeRequest request)
        {
            // What the web host sets for its application: the virtual root and its folder.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            HttpContext context = new HttpContext(request);
            // Setting Current lets code that reads HttpContext.Current see this request. Each call
            // to Create replaces the previous one.
            HttpContext.Current = context;
            return context;
        }

        public override string GetHttpVerbName() { return _verb; }

        public override byte[] GetPreloadedEntityBody() { return _body; }

        /// <summary>
        /// Because the whole body counts as preloaded, ASP.NET takes the form from
        /// GetPreloadedEntityBody and expects nothing more from ReadEntityBody.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }

        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            switch (index)
            {
                // The urlencoded content type is what makes ASP.NET parse a POST body into
                // Request.Form. A GET sends no content type.
                case HeaderContentType: return _verb == "POST" ? "application/x-www-form-urlencoded; charset=utf-8" : null;
                case HeaderContentLength: return _body.Length.ToString();
                case HeaderCookie: return _cookies;
                case HeaderHost: return "127.0.0.1";
            }
            return base.GetKnownRequestHeader(index);
        }

        /// <summary>
        /// The URI and file path are both the page rooted at /, so Ajax/AjaxMethod.ashx becomes
        /// /Ajax/AjaxMethod.ashx, and there is no extra path info.
        /// </summary>
        public override string GetUriPath() { return "/" + GetPage(); }

        public override string GetFilePath() { return "/" + GetPage(); }

        public override string GetPathInfo() { return ""; }

        public override string MapPath(string virtualPath)
        {
            // Leading tildes and slashes are trimmed so that Path.Combine does not treat the rest
            // as a rooted path. For example, ~/App_Data/a.db maps to App_Data/a.db under the base
            // directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (virtualPath ?? "").TrimStart('~', '/'));
        }

        private string GetPage() { return _page; }

        public override string GetServerName() { return "127.0.0.1"; }
    }
}
