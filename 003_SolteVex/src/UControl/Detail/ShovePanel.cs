/*
 * Double-buffered panel that paints an inset border of SetOutWidth pixels in SetOutColor over its
 * normal background, and repaints whenever either value or the size changes; IsCurrentColor is
 * only stored and does not affect drawing.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.UControl.Detail
{
    /// <summary>
    /// 带外框的面板：外框宽 SetOutWidth、颜色 SetOutColor；IsCurrentColor 记录外框当前是否为高亮色（由使用者切换）。
    /// </summary>
    public class ShovePanel : Panel
    {
        private int setOutWidth;
        private Color setOutColor = Color.FromArgb(127, 127, 127);
        private bool isCurrentColor;

        public ShovePanel()
        {
            this.DoubleBuffered = true;
            // Repaints on every resize so the border follows the new edges instead of leaving a
            // stale one behind.
            this.ResizeRedraw = true;
        }

        /// <summary>
        /// 外框宽度（0 为无外框）
        /// </summary>
        public int SetOutWidth
        {
            get { return setOutWidth; }
            set
            {
                setOutWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 外框颜色
        /// </summary>
        public Color SetOutColor
        {
            get { return setOutColor; }
            set
            {
                setOutColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 外框当前是否为高亮色
        /// </summary>
        public bool IsCurrentColor
        {
            get { return isCurrentColor; }
            set { isCurrentColor = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A width of zero or below draws no border at all.
            if (setOutWidth > 0)
            {
                using (Pen pen = new Pen(setOutColor, setOutWidth))
                {
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }
    }
}
