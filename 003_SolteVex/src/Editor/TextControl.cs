using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// A code editing box: fixed-width text with tabs; its host adds the language's key handling
    /// to the view it makes.
    /// </summary>
    public class TextControl : RichTextBox
    {
        private ITextControlHost _host;
        private TextView _view;

        public TextControl()
        {
            AcceptsTab = true;
            WordWrap = false;
            DetectUrls = false;
            Font = new Font(FontFamily.GenericMonospace, 10f);
        }

        public ITextControlHost Host
        {
            get { return _host; }
            set
            {
                _host = value;
                if (_host != null)
                {
                    _view = new TextView(this);
                    _host.OnTextViewCreated(_view);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _host != null)
            {
                _host.Dispose();
                _host = null;
            }
            base.Dispose(disposing);
        }
    }
}
