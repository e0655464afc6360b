// Small working replacement for the outside code editor control ICSharpCode.TextEditor (not
// served): a text box for source code with a fixed-width font, tabs, no wrapping, a line-number
// gutter and colouring of html/asp.net tags, attribute values and comments.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor
{
    public class TextEditorControl : UserControl
    {
        private static readonly Regex tags = new Regex(@"</?[A-Za-z][\w:.-]*|/?>|<%@?|%>");
        private static readonly Regex values = new Regex("\"[^\"\\n]*\"");
        private static readonly Regex comments = new Regex(@"<!--[\s\S]*?-->");

        private readonly RichTextBox box;
        private readonly Panel gutter;
        private bool colouring;

        public TextEditorControl()
        {
            box = new RichTextBox();
            box.AcceptsTab = true;
            box.WordWrap = false;
            box.DetectUrls = false;
            box.BorderStyle = BorderStyle.None;
            box.Font = new Font(FontFamily.GenericMonospace, 10f);
            box.Dock = DockStyle.Fill;
            box.TextChanged += delegate { Colour(); gutter.Invalidate(); OnTextChanged(EventArgs.Empty); };
            box.VScroll += delegate { gutter.Invalidate(); };
            gutter = new Panel();
            gutter.Width = 44;
            gutter.Dock = DockStyle.Left;
            gutter.BackColor = Color.WhiteSmoke;
            gutter.Paint += PaintLineNumbers;
            Controls.Add(box);
            Controls.Add(gutter);
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }

        private void PaintLineNumbers(object sender, PaintEventArgs e)
        {
            int first = box.GetLineFromCharIndex(box.GetCharIndexFromPosition(new Point(0, 0)));
            int lineHeight = box.Font.Height;
            for (int line = first, y = 0; y < gutter.Height; line++, y += lineHeight)
            {
                if (line >= box.Lines.Length && line > 0)
                {
                    break;
                }
                e.Graphics.DrawString((line + 1).ToString(), box.Font, Brushes.Gray, 2, y + 1);
            }
        }

        private void Colour()
        {
            if (colouring)
            {
                return;
            }
            colouring = true;
            int start = box.SelectionStart, length = box.SelectionLength;
            box.SuspendLayout();
            box.SelectAll();
            box.SelectionColor = Color.Black;
            string text = box.Text;
            Paint(tags, text, Color.Maroon);
            Paint(values, text, Color.Blue);
            Paint(comments, text, Color.Green);
            box.Select(start, length);
            box.SelectionColor = Color.Black;
            box.ResumeLayout();
            colouring = false;
        }

        private void Paint(Regex regex, string text, Color colour)
        {
            foreach (Match m in regex.Matches(text))
            {
                box.Select(m.Index, m.Length);
                box.SelectionColor = colour;
            }
        }
    }
}
