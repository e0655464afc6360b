/*
 * Static helpers for rectangle arithmetic; Rectangle is a struct, so each method changes its own
 * copy and returns it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TelviRen.SkinHelper
{
    public class LayoutUtils
    {
        public static Rectangle DeflateRect(Rectangle rect, Padding padding)
        {
            // For example, (0,0,100,20) deflated by Padding(6,3,6,6) becomes (6,3,88,11).
            rect.X += padding.Left;
            rect.Y += padding.Top;
            rect.Width -= padding.Horizontal;
            rect.Height -= padding.Vertical;

            return rect;
        }

        public static Rectangle RTLTranslate(Rectangle bounds, Rectangle withinBounds)
        {
            // Mirrors horizontally using only withinBounds.Width: X 10 with width 20 inside width
            // 100 becomes X 70.
            bounds.X = withinBounds.Width - bounds.Right;
            return bounds;
        }
        public static bool IsEmptyRect(Rectangle rect)
        {
            return rect.Width <= 0 || rect.Height <= 0;
        }
    }
}
