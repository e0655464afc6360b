// Plain stand-in for Xilium.CefGlue (browser engine, not served): cookies, cookie visitors and
// the cookie store, which stays empty as no engine loads pages.
using System;

namespace Xilium.CefGlue
{
    public sealed class CefCookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
    }

    public abstract class CefCookieVisitor
    {
        /// <summary>
        /// Called once per cookie; return false to stop the visit.
        /// </summary>
        protected abstract bool Visit(CefCookie cookie, int count, int total, out bool delete);
    }

    public abstract class CefCompletionCallback
    {
    }

    public sealed class CefCookieManager
    {
        private static readonly CefCookieManager global = new CefCookieManager();

        public static CefCookieManager GetGlobal(CefCompletionCallback callback)
        {
            return global;
        }

        /// <summary>
        /// No engine runs, so no page has set a cookie: the visit ends at once with no cookie.
        /// False for a url that is not absolute or for no visitor.
        /// </summary>
        public bool VisitUrlCookies(string url, bool includeHttpOnly, CefCookieVisitor visitor)
        {
            Uri uri;
            return visitor != null && Uri.TryCreate(url, UriKind.Absolute, out uri);
        }
    }
}
