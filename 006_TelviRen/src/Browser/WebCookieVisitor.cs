using System;
using Xilium.CefGlue;

namespace TelviRen.Browser
{
    /// <summary>
    /// 读取Cookie的方式
    /// </summary>
    public enum WebCookieStyle
    {
        /// <summary>
        /// 当前网址的Cookie
        /// </summary>
        csVisitUrlCookie
    }

    /// <summary>
    /// Cookie访问器: collects the visited cookies into the document, as a list and as a
    /// "name=value; name=value" text.
    /// </summary>
    sealed class WebCookieVisitor : CefCookieVisitor
    {
        private WebCookieStyle style;
        private CefDocument document;

        public WebCookieVisitor(WebCookieStyle style, CefDocument document)
        {
            this.style = style;
            this.document = document;
            document._cookies.Clear();
            document._cookie = "";
        }

        protected override bool Visit(CefCookie cookie, int count, int total, out bool delete)
        {
            delete = false;
            document._cookies.Add(cookie);
            document._cookie += (document._cookie.Length > 0 ? "; " : "") + cookie.Name + "=" + cookie.Value;
            return true;
        }
    }
}
