using System;
using ICSharpCode.TextEditor;

namespace SolteVex
{
    /// <summary>
    /// The code view of an open page: its source in an editor; Save writes the text back to the
    /// page's file, Reload reloads it from the page (where the designer asks; the toolkit's own
    /// Refresh, e.g. when a dialog disables the form, keeps what was typed).
    /// </summary>
    public class SourceView : TextEditorControl
    {
        private ObviVia _page;

        public SourceView(ObviVia page)
        {
            _page = page;
            Text = page.TextStoraty;
            TextChanged += delegate
            {
                if (_page.TextStoraty != Text)
                {
                    _page.UpdateCodeDirty(true);
                }
            };
        }

        public void Save(bool isUpdateVersion)
        {
            _page.TextStoraty = Text;
            _page.Save(isUpdateVersion);
            _page.IsDirty = false;
            _page.UpdateCodeDirty(false);
        }

        public void Reload()
        {
            if (Text != _page.TextStoraty)
            {
                Text = _page.TextStoraty;
            }
            Refresh();
        }
    }
}
