/*
 * On a plain Enter, replaces the selection with a newline plus the current line's leading spaces
 * and tabs. One more tab is added when that line ends with an opening brace, and the key's own
 * newline is suppressed.
 */
using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// C# typing help: Enter keeps the indentation of the line and adds one tab after an
    /// opening brace.
    /// </summary>
    public class CSharpTextViewCommandHandler : IDisposable
    {
        private TextView _view;

        public CSharpTextViewCommandHandler(TextView view)
        {
            _view = view;
            _view.TextBox.KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter with any modifier keeps the text box's default behaviour.
            if (e.KeyCode != Keys.Enter || e.Modifiers != Keys.None)
            {
                return;
            }
            string line = _view.CurrentLine;
            int n = 0;
            while (n < line.Length && (line[n] == ' ' || line[n] == '\t'))
            {
                n++;
            }
            string indent = line.Substring(0, n);
            // Example: "\tif (x) {  " gives indent "\t" and then "\t\t", because trailing blanks
            // are trimmed before the test.
            if (line.TrimEnd().EndsWith("{"))
            {
                indent += "\t";
            }
            _view.TextBox.SelectedText = "\n" + indent;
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
