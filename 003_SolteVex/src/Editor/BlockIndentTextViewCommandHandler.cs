/*
 * Reworks Tab and Shift+Tab on the hooked text box when the selection spans more than one line.
 * Every line the selection touches gets one tab added, or loses one tab or up to four spaces. The
 * rewritten block replaces the old one in a single step and is then selected again. Empty or
 * single-line selections fall through to the box's own Tab handling. Dispose unhooks the handler,
 * and a second call does nothing.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// Tab on a selection of several lines indents them all by one tab; Shift+Tab takes one tab
    /// (or up to four spaces) off each.
    /// </summary>
    public class BlockIndentTextViewCommandHandler : IDisposable
    {
        private TextView _view;

        public BlockIndentTextViewCommandHandler(TextView view)
        {
            _view = view;
            _view.TextBox.KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Tab)
            {
                return;
            }
            TextBoxBase box = _view.TextBox;
            string text = box.Text;
            int start = box.SelectionStart;
            int end = start + box.SelectionLength;
            // A selection with no newline inside it lies on one line, so the key is left alone.
            if (box.SelectionLength == 0 || text.IndexOf('\n', start, end - start) < 0)
            {
                return;
            }
            // Backs up to the start of the first line. With start 10 just after a newline at 9,
            // the search from 9 finds that newline and gives 10.
            int blockStart = text.LastIndexOf('\n', Math.Max(start - 1, 0)) + 1;
            // From 0, a newline at index 0 would give 1, so the block is pinned to the start of
            // the text.
            if (start == 0)
            {
                blockStart = 0;
            }
            string[] lines = text.Substring(blockStart, end - blockStart).Split('\n');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                if (e.Shift)
                {
                    if (line.StartsWith("\t"))
                    {
                        line = line.Substring(1);
                    }
                    else
                    {
                        int n = 0;
                        while (n < 4 && n < line.Length && line[n] == ' ')
                        {
                            n++;
                        }
                        line = line.Substring(n);
                    }
                }
                else if (line.Length > 0)
                {
                    // Empty lines get no tab, such as the piece after a selection that ends just
                    // past a newline.
                    line = "\t" + line;
                }
                sb.Append(line);
                if (i < lines.Length - 1)
                {
                    sb.Append('\n');
                }
            }
            box.Select(blockStart, end - blockStart);
            box.SelectedText = sb.ToString();
            // Selecting the rewritten block lets another Tab act on the same lines.
            // SuppressKeyPress stops a tab character from also being typed.
            box.Select(blockStart, sb.Length);
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        public void Dispose()
        {
            if (_view != null)
            {
                _view.TextBox.KeyDown -= OnKeyDown;
                _view = null;
            }
        }
    }
}
