// Stand-in for the outside code editor control SyntaxEditor (not served): a rich text box with a
// fixed-width font that inserts tabs and colours C# keywords, strings and comments as one types.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SyntaxEditing
{
    public class SyntaxEditor : RichTextBox
    {
        private static readonly Regex keywords = new Regex(@"\b(using|namespace|class|public|private|protected|internal|static|void|return|if|else|for|foreach|while|do|switch|case|break|continue|new|null|true|false|this|base|string|int|long|bool|double|object|var|try|catch|finally|throw|in|out|ref)\b");
        private static readonly Regex strings = new Regex("\"(\\\\.|[^\"\\\\])*\"");
        private static readonly Regex comments = new Regex(@"//[^\n]*");
        private bool colouring;

        public SyntaxEditor()
        {
            AcceptsTab = true;
            Font = new Font(FontFamily.GenericMonospace, 10f);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Colour();
        }

        private void Colour()
        {
            if (colouring)
            {
                return;
            }
            colouring = true;
            int start = SelectionStart, length = SelectionLength;
            string text = Text;
            SelectAll();
            SelectionColor = ForeColor;
            Paint(keywords, text, Color.Blue);
            Paint(strings, text, Color.Brown);
            Paint(comments, text, Color.Green);
            Select(start, length);
            SelectionColor = ForeColor;
            colouring = false;
        }

        private void Paint(Regex regex, string text, Color color)
        {
            foreach (Match m in regex.Matches(text))
            {
                Select(m.Index, m.Length);
                SelectionColor = color;
            }
        }
    }
}
