/*
 * Label that paints its own text. It wraps the text to the padded client width and draws one line
 * at a time, with LineDistance extra pixels between lines. OnPaint measures with the same flags it
 * draws with, so the wrap width matches what is shown. TextAlign places the whole block vertically
 * and each line horizontally.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelviRen
{
    /// <summary>
    /// Label that wraps its text to its width and leaves LineDistance pixels between lines.
    /// TextAlign places the block of lines in the label.
    /// </summary>
    public class ShoveSpacingLabel : Label
    {
        int lineDistance = 0;

        public ShoveSpacingLabel()
        {
            // UserPaint hands all text drawing to OnPaint, and ResizeRedraw repaints on every
            // resize, because the line breaks depend on the width.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public ShoveSpacingLabel(IContainer container)
            : this()
        {
            container.Add(this);
        }

        #region 属性

        /// <summary>
        /// 行间距
        /// </summary>
        [Browsable(true), DefaultValue(0), Category("行间距")]
        public int LineDistance
        {
            get { return lineDistance; }
            set { lineDistance = value; Invalidate(); }
        }

        #endregion

        /// <summary>
        /// Splits the text into lines no wider than width: at each line break, and otherwise
        /// before the character that would overflow (a single character always fits).
        /// </summary>
        internal static System.Collections.Generic.List<string> SplitLines(string text, int width, Func<string, int> measure)
        {
            var lines = new System.Collections.Generic.List<string>();
            // Null text is treated as empty and yields one empty line. CRLF is normalised first so
            // each hard break splits once, and an empty paragraph still adds an empty line.
            foreach (string paragraph in (text ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                foreach (char c in paragraph)
                {
                    // Breaks before c when adding it would exceed width. The length check lets the
                    // first character of a line stay even if it alone is too wide. With width 20
                    // and 8-pixel characters, "abc" becomes "ab" and "c".
                    if (line.Length > 0 && measure(line + c) > width)
                    {
                        lines.Add(line);
                        line = "";
                    }
                    line += c;
                }
                lines.Add(line);
            }
            return lines;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle area = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding | TextFormatFlags.SingleLine;
            var lines = SplitLines(Text, area.Width, s => TextRenderer.MeasureText(e.Graphics, s, Font, Size.Empty, flags).Width);

            // The block has no gap after its last line: 3 lines of font height 13 with
            // LineDistance 2 give 3*15-2 = 43.
            int lineHeight = Font.Height + lineDistance;
            int blockHeight = lines.Count * lineHeight - lineDistance;
            int top = area.Top;
            if (TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.MiddleRight)
                top += (area.Height - blockHeight) / 2;
            else if (TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.BottomCenter || TextAlign == ContentAlignment.BottomRight)
                top += area.Height - blockHeight;

            if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.BottomCenter)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.BottomRight)
                flags |= TextFormatFlags.Right;

            Color color = Enabled ? ForeColor : SystemColors.GrayText;
            foreach (string line in lines)
            {
                // Each line gets a box exactly one font height tall at the running top, which then
                // moves down by font height plus LineDistance.
                TextRenderer.DrawText(e.Graphics, line, Font, new Rectangle(area.Left, top, area.Width, Font.Height), color, flags);
                top += lineHeight;
            }
        }
    }
}
