// Small working replacement for the outside code editor control ICSharpCode.TextEditor (not
// served): a plain text box for source code (its RichTextBox is the child that the designer
// inserts into and selects in) with a fixed-width font, tabs and no wrapping.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : UserControl
    {
        private readonly RichTextBox box;

        public TextEditorControl()
        {
            box = new RichTextBox();
            box.AcceptsTab = true;
            box.WordWrap = false;
            box.DetectUrls = false;
            box.BorderStyle = BorderStyle.None;
            box.Font = new Font(FontFamily.GenericMonospace, 10f);
            box.Dock = DockStyle.Fill;
            box.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
            Controls.Add(box);
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }
    }
}
