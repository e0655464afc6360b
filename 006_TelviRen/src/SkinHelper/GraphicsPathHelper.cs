using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TelviRen.SkinHelper
{
    /// <summary>圆角路径: builds the outline of a rectangle whose chosen corners are rounded.</summary>
    public class GraphicsPathHelper
    {
        /// <summary>
        /// Returns the closed outline of rect with the corners named by style rounded by arcs of
        /// the given diameter. With correction the right and bottom edges move in by one pixel,
        /// so that an outline drawn with a pen stays inside rect.
        /// </summary>
        public static GraphicsPath CreatePath(Rectangle rect, int radius, RoundStyle style, bool correction)
        {
            GraphicsPath path = new GraphicsPath();
            int fix = correction ? 1 : 0;
            int d = Math.Max(1, Math.Min(radius, Math.Min(rect.Width, rect.Height)));

            bool topLeft = style == RoundStyle.All || style == RoundStyle.Left || style == RoundStyle.Top;
            bool topRight = style == RoundStyle.All || style == RoundStyle.Right || style == RoundStyle.Top;
            bool bottomRight = style == RoundStyle.All || style == RoundStyle.Right || style == RoundStyle.Bottom || style == RoundStyle.BottomRight;
            bool bottomLeft = style == RoundStyle.All || style == RoundStyle.Left || style == RoundStyle.Bottom || style == RoundStyle.BottomLeft;

            int right = rect.Right - fix;
            int bottom = rect.Bottom - fix;

            if (topLeft)
                path.AddArc(rect.X, rect.Y, d, d, 180, 90);
            else
                path.AddLine(rect.X, rect.Y, rect.X, rect.Y);

            if (topRight)
                path.AddArc(right - d, rect.Y, d, d, 270, 90);
            else
                path.AddLine(right, rect.Y, right, rect.Y);

            if (bottomRight)
                path.AddArc(right - d, bottom - d, d, d, 0, 90);
            else
                path.AddLine(right, bottom, right, bottom);

            if (bottomLeft)
                path.AddArc(rect.X, bottom - d, d, d, 90, 90);
            else
                path.AddLine(rect.X, bottom, rect.X, bottom);

            path.CloseFigure();
            return path;
        }
    }
}
