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
            // The view shown is the one saved: the design view's page, or the code view's text
            // (a code file has the code view only).
            if (_page.TabDesign == null || _page.TabDesign.SelectedTab == null || _page.TabDesign.SelectedTab.Name != "设计")
            {
                _page.TextStoraty = _page.SourceView.Text;
            }
            else if (Document != null && DocumentText != null)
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
                // No browser engine shows the page: the markup goes at the end of its form (server
                // controls live there), or of its body.
                string text = _page.TextStoraty ?? "";
                int body = text.LastIndexOf("</form>", StringComparison.OrdinalIgnoreCase);
                body = body < 0 ? text.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase) : body;
                _page.TextStoraty = body < 0 ? text + html : text.Insert(body, html + "\n");
                _page.SourceView.Reload();
                _page.IsDirty = true;
                _page.UpdateDirty();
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
