using System;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// One view on the text of a TextControl: the handlers of a language hook its keys.
    /// </summary>
    public class TextView
    {
        private TextBoxBase _box;

        public TextView(TextBoxBase box)
        {
            _box = box;
        }

        public TextBoxBase TextBox
        {
            get { return _box; }
        }

        /// <summary>The text of the line holding the caret.</summary>
        public string CurrentLine
        {
            get
            {
                int line = _box.GetLineFromCharIndex(_box.SelectionStart);
                string[] lines = _box.Lines;
                return line >= 0 && line < lines.Length ? lines[line] : "";
            }
        }
    }
}
