/*
 * Paints control backgrounds with GDI+: a linear gradient or solid fill, optionally clipped to a
 * rounded path, with a glass highlight and a two-pixel double border, plus small filled triangle
 * arrows. The background entry points form a chain in which each adds a default and calls the
 * next, so RenderBackgroundInternal1 ends in RenderBackgroundInternal3 with round width 8 and turn
 * point 0.45. FillBrush sets the gradient colors using GetColor, which lightens the base color
 * channel by channel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace TelviRen.SkinHelper
{
    /// <summary>提供控件、窗体等的界面背景绘制方式</summary>
    internal class RenderHelperStrip
    {
        /// <summary>以基础颜色为基础，使用默认样式等输出背景，由指定的<seealso cref="Graphics"/>对象绘制</summary>
        /// <param name="g">绘制对象</param>
        /// <param name="rect">需要绘制的坐标范围</param>
        /// <param name="baseColor">背景颜色</param>
        /// <param name="borderColor">边框颜色</param>
        /// <param name="innerBorderColor">内边框颜色</param>
        /// <param name="style">控制显示的圆角类型</param>
        /// <param name="drawBorder">是否绘制外边框</param>
        /// <param name="drawGlass">是否绘制高光</param>
        /// <param name="mode">渐变样式</param>
        internal static void RenderBackgroundInternal1(Graphics g, Rectangle rect, Color baseColor, Color borderColor, Color innerBorderColor, RoundStyle style, bool drawBorder, bool drawGlass, LinearGradientMode mode)
        {
            // Supplies the default round width of 8.
            RenderBackgroundInternal2
                    (g, rect, baseColor, borderColor, innerBorderColor, style, 8, drawBorder, drawGlass, mode);
        }

        /// <summary>以基础颜色为基础，使用默认样式等输出背景，由指定的<seealso cref="Graphics"/>对象绘制</summary>
        /// <param name="g">绘制对象</param>
        /// <param name="rect">需要绘制的坐标范围</param>
        /// <param name="baseColor">背景颜色</param>
        /// <param name="borderColor">边框颜色</param>
        /// <param name="innerBorderColor">内边框颜色</param>
        /// <param name="style">控制显示的圆角类型</param>
        /// <param name="roundWidth">圆角弧度长度</param>
        /// <param name="drawBorder">是否绘制外边框</param>
        /// <param name="drawGlass">是否绘制高光</param>
        /// <param name="mode">渐变样式</param>
        internal static void RenderBackgroundInternal2(Graphics g, Rectangle rect, Color baseColor, Color borderColor, Color innerBorderColor, RoundStyle style, int roundWidth, bool drawBorder, bool drawGlass, LinearGradientMode mode)
        {
            // Supplies 0.45 as the fraction of the rect where the gradient turns and the glass
            // highlight begins.
            RenderBackgroundInternal3
                    (g, rect, baseColor, borderColor, innerBorderColor, style, roundWidth, 0.45f, drawBorder, drawGlass, mode);
        }
        private static void FillBrush(LinearGradientBrush brush, Color baseColor, Color borderColor, float basePosition, bool gradual)
        {
            // With gradual set, the brush runs through four stops: a lighter tint (+35, +24, +9 on
            // R, G, B) at 0, a slight tint (+13, +8, +3) at basePosition, the plain base color
            // just after it, and the lighter tint again at 1. With 0.45 the positions are 0, 0.45,
            // 0.5 and 1; they stay ascending only while basePosition lies between 0 and 0.95.
            if (gradual)
            {
                var factColors = new[]{
                                         GetColor(baseColor, 0, 35, 24, 9),
                                         GetColor(baseColor, 0, 13, 8, 3),

                                         baseColor,
                                         GetColor(baseColor, 0, 35, 24, 9)};

                var info = new ColorBlend();
                info.Positions = new[] { 0, basePosition, basePosition + 0.05f, 1 };
                info.Colors = factColors;

                brush.InterpolationColors = info;

            }
            else//单色填充
            {
                // Without gradual, both ends get the base color, giving a solid fill.
                brush.LinearColors = new[] { baseColor, baseColor };
            }
        }

        /// <summary>以基础颜色为基础，使用默认样式等输出背景，由指定的<seealso cref="Graphics"/>对象绘制</summary>
        /// <param name="g">绘制对象</param>
        /// <param name="rect">需要绘制的坐标范围</param>
        /// <param name="baseColor">背景颜色</param>
        /// <param name="borderColor">边框颜色</param>
        /// <param name="innerBorderColor">内边框颜色</param>
        /// <param name="style">控制显示的圆角类型</param>
        /// <param name="roundWidth">圆角弧度长度</param>
        /// <param name="basePosition">正常渐变转折点的位置设定</param>
        /// <param name="drawBorder">是否绘制外边框</param>
        /// <param name="drawGlass">是否绘制玻璃阴影样式</param>
        /// <param name="mode">渐变样式</param>
        internal static void RenderBackgroundInternal3(Graphics g, Rectangle rect,
            Color baseColor, Color borderColor, Color innerBorderColor,
            RoundStyle style, int roundWidth, float basePosition, bool drawBorder, bool drawGlass, LinearGradientMode mode)
        {
            if (drawBorder)
            {
                // A pen outline of a rect covers Width + 1 by Height + 1 pixels, so shrinking by
                // one keeps the border inside the area passed in.
                rect.Width -= 1;
                rect.Height -= 1;
            }
            // There is nothing to paint; returning here also avoids building a LinearGradientBrush
            // over an empty rect, which GDI+ rejects.
            if (rect.Width < 1 || rect.Height < 1)
            {
                return;
            }

            // The brush takes its gradient direction from mode and its extent from the
            // border-adjusted rect; FillBrush sets its colors right after.
            using (var brush = new LinearGradientBrush(rect, Color.Transparent, Color.Transparent, mode))
            {
                // drawGlass doubles as the gradient switch, so only glass backgrounds get the
                // four-stop blend.
                FillBrush(brush, baseColor, borderColor, basePosition, drawGlass);
                if (style != RoundStyle.None)
                {
                    // The rounded path is rebuilt separately for the fill and for each border
                    // line, and each path is disposed after use.
                    using (var path = GraphicsPathHelper.CreatePath(rect, roundWidth, style, false))
                    {
                        g.FillPath(brush, path);
                    }
                    if (drawGlass)//自定义阴影样式
                    {
                        // The glass band starts at the turn point and is twice the remaining
                        // length, so it reaches past the far edge: for Height 20 and 0.45, Y =
                        // rect.Y + 9 and Height = 22.
                        RectangleF bottomPath = rect;
                        if (mode == LinearGradientMode.Vertical)
                        {
                            bottomPath.Y = rect.Y + rect.Height * basePosition;
                            bottomPath.Height = (rect.Height - rect.Height * basePosition) * 2;
                        }
                        else
                        {
                            bottomPath.X = rect.X + rect.Width * basePosition;
                            bottomPath.Width = (rect.Width - rect.Width * basePosition) * 2;
                        }
                        ControlPaintEx.DrawGlass(g, bottomPath, 170, 0);
                        // The white top highlight (alpha 128) covers the part before the turn
                        // point, truncated to whole pixels (20 * 0.45 = 9 rows); it is drawn with
                        // a top-rounded path and skipped when the base color is fully transparent.
                        if (baseColor.A > 0)
                        {
                            Rectangle topRect = rect;
                            if (mode == LinearGradientMode.Vertical)
                            {
                                topRect.Height = (int)(topRect.Height * basePosition);
                            }
                            else
                            {
                                topRect.Width = (int)(rect.Width * basePosition);
                            }
                            using (var topPath = GraphicsPathHelper.CreatePath(topRect, roundWidth, RoundStyle.Top, false))
                            {
                                using (var topBrush = new SolidBrush(Color.FromArgb(128, 255, 255, 255)))
                                {
                                    g.FillPath(topBrush, topPath);
                                }
                            }
                        }
                    }
                    // The outer border is drawn on the rect, then Inflate(-1, -1) shrinks the rect
                    // by one pixel on every side for the inner border, so the two lines sit next
                    // to each other.
                    if (drawBorder)
                    {
                        using (var path = GraphicsPathHelper.CreatePath(rect, roundWidth, style, false))
                        {
                            using (var pen = new Pen(borderColor))
                            {
                                g.DrawPath(pen, path);
                            }
                        }
                        rect.Inflate(-1, -1);

                        using (var path = GraphicsPathHelper.CreatePath(rect, roundWidth, style, false))
                        {
                            using (var pen = new Pen(innerBorderColor))
                            {
                                g.DrawPath(pen, path);
                            }
                        }
                    }
                }
                else//style == RoundStyle.None，保留的矩形渲染方式
                {
                    // Same steps without rounding, except that the glass is drawn with 200 instead
                    // of 170 and the top highlight needs a base alpha above 80.
                    g.FillRectangle(brush, rect);
                    if (drawGlass)
                    {
                        RectangleF bottomPath = rect;
                        if (mode == LinearGradientMode.Vertical)
                        {
                            bottomPath.Y = rect.Y + rect.Height * basePosition;
                            bottomPath.Height = (rect.Height - rect.Height * basePosition) * 2;
                        }
                        else
                        {
                            bottomPath.X = rect.X + rect.Width * basePosition;
                            bottomPath.Width = (rect.Width - rect.Width * basePosition) * 2;
                        }
                        ControlPaintEx.DrawGlass(g, bottomPath, 200, 0);
                        if (baseColor.A > 80)
                        {
                            Rectangle topPath = rect;
                            if (mode == LinearGradientMode.Vertical)
                            {
                                topPath.Height = (int)(topPath.Height * basePosition);
                            }
                            else
                            {
                                topPath.Width = (int)(rect.Width * basePosition);
                            }
                            using (var topBrush = new SolidBrush(Color.FromArgb(128, 255, 255, 255)))
                            {
                                g.FillRectangle(topBrush, topPath);
                            }
                        }
                    }
                    if (drawBorder)
                    {
                        using (var pen = new Pen(borderColor))
                        {
                            g.DrawRectangle(pen, rect);
                        }

                        rect.Inflate(-1, -1);

                        using (var pen = new Pen(innerBorderColor))
                        {
                            g.DrawRectangle(pen, rect);
                        }
                    }
                }
            }
        }


        /// <summary>使用指定的箭头绘制参数进行箭头绘制</summary>
        /// <param name="g">绘制对象</param>
        /// <param name="dropDownRect">箭头图形绘制范围</param>
        /// <param name="direction">箭头方向</param>
        /// <param name="brush">图形材质</param>
        internal static void RenderArrowInternal(Graphics g, Rectangle dropDownRect, ArrowDirection direction, Brush brush)
        {
            // Integer center of the rect: for (0,0,16,16) it is (8,8).
            Point middle = new Point(dropDownRect.Left + dropDownRect.Width / 2, dropDownRect.Top + dropDownRect.Height / 2);

            Point[] arrow = null;
            // Each case lists a small triangle around the center; for Up with center (8,8) the
            // points are (5,10), (11,10) and (8,6). Down and any other value fall to the default,
            // which points downward.
            switch (direction)
            {
                case ArrowDirection.Left:
                    arrow = new[] { new Point(middle.X + 2, middle.Y - 3), new Point(middle.X + 2, middle.Y + 3), new Point(middle.X - 1, middle.Y) };
                    break;
                case ArrowDirection.Up:
                    arrow = new[] { new Point(middle.X - 3, middle.Y + 2), new Point(middle.X + 3, middle.Y + 2), new Point(middle.X, middle.Y - 2) };
                    break;
                case ArrowDirection.Right:
                    arrow = new[] { new Point(middle.X - 2, middle.Y - 3), new Point(middle.X - 2, middle.Y + 3), new Point(middle.X + 1, middle.Y) };
                    break;
                default:
                    arrow = new[] { new Point(middle.X - 3, middle.Y - 1), new Point(middle.X + 3, middle.Y - 1), new Point(middle.X, middle.Y + 2) };
                    break;
            }
            // FillPolygon closes the three points into a filled triangle using the caller's brush,
            // which this method does not dispose.
            g.FillPolygon(brush, arrow);
        }

        /// <summary>
        /// Adds each offset to the matching channel of colorBase and clamps the sum to 0..255: base
        /// RGB (200, 240, 250) with offsets (35, 24, 9) gives (235, 255, 255), and alpha is
        /// unchanged when a is 0.
        /// </summary>
        internal static Color GetColor(Color colorBase, int a, int r, int g, int b)
        {
            int a0 = colorBase.A;
            int r0 = colorBase.R;
            int g0 = colorBase.G;
            int b0 = colorBase.B;

            if (a + a0 > 255) { a = 255; } else { a = Math.Max(0, a + a0); }
            if (r + r0 > 255) { r = 255; } else { r = Math.Max(0, r + r0); }
            if (g + g0 > 255) { g = 255; } else { g = Math.Max(0, g + g0); }
            if (b + b0 > 255) { b = 255; } else { b = Math.Max(0, b + b0); }

            return Color.FromArgb(a, r, g, b);
        }
    }
}
