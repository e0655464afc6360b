using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TelviRen.SkinHelper
{
    /// <summary>补充绘制: glass highlight for skinned backgrounds.</summary>
    internal class ControlPaintEx
    {
        /// <summary>
        /// Fills the ellipse in glassRect with white that fades from alphaCenter in the middle
        /// to alphaSurround at the edge.
        /// </summary>
        internal static void DrawGlass(Graphics g, RectangleF glassRect, int alphaCenter, int alphaSurround)
        {
            if (glassRect.Width <= 0 || glassRect.Height <= 0)
            {
                return;
            }
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddEllipse(glassRect);
                using (PathGradientBrush brush = new PathGradientBrush(path))
                {
                    brush.CenterColor = Color.FromArgb(alphaCenter, Color.White);
                    brush.SurroundColors = new Color[] { Color.FromArgb(alphaSurround, Color.White) };
                    brush.CenterPoint = new PointF(glassRect.X + glassRect.Width / 2, glassRect.Y + glassRect.Height / 2);
                    g.FillPath(brush, path);
                }
            }
        }
    }
}
