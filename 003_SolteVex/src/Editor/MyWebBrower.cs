using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// The design view of an open page: the page shown in a browser; Save writes the shown page
    /// back to the page's file, Refresh shows the page's current source again.
    /// </summary>
    public class MyWebBrower : WebBrowser
    {
        private ObviVia _page;

        public MyWebBrower(ObviVia page)
        {
            _page = page;
            AllowWebBrowserDrop = false;
            ScriptErrorsSuppressed = true;
            IsWebBrowserContextMenuEnabled = false;
            DocumentText = page.TextStoraty ?? "";
        }

        public void Save(bool isUpdateVersion)
        {
            if (Document != null && DocumentText != null)
            {
                _page.TextStoraty = DocumentText;
            }
            _page.Save(isUpdateVersion);
            _page.IsDirty = false;
            _page.UpdateDirty();
        }

        public override void Refresh()
        {
            DocumentText = _page.TextStoraty ?? "";
        }

        /// <summary>
        /// Inserts a piece of markup (a menu's html) into the element holding the caret.
        /// </summary>
        public void MenuCmd(string html)
        {
            if (Document == null)
            {
                return;
            }
            HtmlElement element = Document.ActiveElement ?? Document.Body;
            if (element != null)
            {
                element.InnerHtml = element.InnerHtml + html;
                _page.IsDirty = true;
                _page.UpdateDirty();
            }
        }
    }
}
