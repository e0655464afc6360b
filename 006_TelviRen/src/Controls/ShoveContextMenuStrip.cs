/*
 * Context menu whose whole look comes from colour, radius and corner-style properties held on the
 * menu. Both constructors install a renderer that keeps a reference back to the menu and reads the
 * current property values on every paint, so each setter only has to call Invalidate to show a
 * change. The background pass draws the fill and border together. Item fills appear only for
 * enabled hovered or pressed items, and text, arrows, separators and the image-margin line each
 * use their own colour property.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TelviRen.SkinHelper;

namespace TelviRen.Controls
{
    /// <summary>
    /// Skinned context menu: its renderer paints the background, border, items, text, arrows,
    /// separators and image margin in the colours and corner styles set on the menu.
    /// </summary>
    public class ShoveContextMenuStrip : ContextMenuStrip
    {
        public ShoveContextMenuStrip()
        {
            // The renderer is bound to this instance, so properties set later are used on the next
            // paint without creating a new renderer.
            this.Renderer = new ShoveContextMenuStripRenderer(this);
        }

        public ShoveContextMenuStrip(IContainer container)
            : base(container)
        {
            // The container overload must install the same renderer, otherwise menus built through
            // a container would paint with the stock professional look.
            this.Renderer = new ShoveContextMenuStripRenderer(this);
        }

        #region 属性

        /// <summary>
        /// Defaults are black text and arrows on white, grey (153,153,153) border, hover and
        /// pressed colours, a 4-pixel radius everywhere, background rounded on all corners, square
        /// items and title, and no gradients or item borders.
        /// </summary>
        private Color arrow = Color.Black;
        private Color back = Color.White;
        private int backRadius = 4;
        private Color baseColor = Color.FromArgb(153, 153, 153);
        private Color dropDownImageSeparator = Color.FromArgb(197, 197, 197);
        private Color fore = Color.Black;
        private Color hoverFore = Color.White;
        private bool itemAnamorphosis = false;
        private Color itemBorder = Color.FromArgb(153, 153, 153);
        private bool itemBorderShow = false;
        private Color itemHover = Color.FromArgb(153, 153, 153);
        private Color itemPressed = Color.FromArgb(153, 153, 153);
        private int itemRadius = 4;
        private RoundStyle itemRadiusStyle = RoundStyle.None;
        private Color itemSplitter = Color.FromArgb(153, 153, 153);
        private RoundStyle radiusStyle = RoundStyle.All;
        private bool skinAllColor = false;
        private bool titleAnamorphosis = false;
        private Color titleColor = Color.White;
        private int titleRadius = 4;
        private RoundStyle titleRadiusStyle = RoundStyle.None;

        /// <summary>箭头颜色</summary>
        public Color Arrow { get { return arrow; } set { arrow = value; Invalidate(); } }
        /// <summary>背景颜色</summary>
        public Color Back { get { return back; } set { back = value; Invalidate(); } }
        /// <summary>背景圆角大小</summary>
        public int BackRadius { get { return backRadius; } set { backRadius = value; Invalidate(); } }
        /// <summary>边框颜色</summary>
        public Color Base { get { return baseColor; } set { baseColor = value; Invalidate(); } }
        /// <summary>图片边距分隔线颜色</summary>
        public Color DropDownImageSeparator { get { return dropDownImageSeparator; } set { dropDownImageSeparator = value; Invalidate(); } }
        /// <summary>文字颜色</summary>
        public Color Fore { get { return fore; } set { fore = value; Invalidate(); } }
        /// <summary>悬停文字颜色</summary>
        public Color HoverFore { get { return hoverFore; } set { hoverFore = value; Invalidate(); } }
        /// <summary>项是否渐变</summary>
        public bool ItemAnamorphosis { get { return itemAnamorphosis; } set { itemAnamorphosis = value; Invalidate(); } }
        /// <summary>项边框颜色</summary>
        public Color ItemBorder { get { return itemBorder; } set { itemBorder = value; Invalidate(); } }
        /// <summary>是否绘制项边框</summary>
        public bool ItemBorderShow { get { return itemBorderShow; } set { itemBorderShow = value; Invalidate(); } }
        /// <summary>项悬停颜色</summary>
        public Color ItemHover { get { return itemHover; } set { itemHover = value; Invalidate(); } }
        /// <summary>项按下颜色</summary>
        public Color ItemPressed { get { return itemPressed; } set { itemPressed = value; Invalidate(); } }
        /// <summary>项圆角大小</summary>
        public int ItemRadius { get { return itemRadius; } set { itemRadius = value; Invalidate(); } }
        /// <summary>项圆角样式</summary>
        public RoundStyle ItemRadiusStyle { get { return itemRadiusStyle; } set { itemRadiusStyle = value; Invalidate(); } }
        /// <summary>分隔线颜色</summary>
        public Color ItemSplitter { get { return itemSplitter; } set { itemSplitter = value; Invalidate(); } }
        /// <summary>背景圆角样式</summary>
        public RoundStyle RadiusStyle { get { return radiusStyle; } set { radiusStyle = value; Invalidate(); } }
        /// <summary>背景是否也按项颜色渐变</summary>
        public bool SkinAllColor { get { return skinAllColor; } set { skinAllColor = value; Invalidate(); } }
        /// <summary>标题是否渐变</summary>
        public bool TitleAnamorphosis { get { return titleAnamorphosis; } set { titleAnamorphosis = value; Invalidate(); } }
        /// <summary>标题颜色</summary>
        public Color TitleColor { get { return titleColor; } set { titleColor = value; Invalidate(); } }
        /// <summary>标题圆角大小</summary>
        public int TitleRadius { get { return titleRadius; } set { titleRadius = value; Invalidate(); } }
        /// <summary>标题圆角样式</summary>
        public RoundStyle TitleRadiusStyle { get { return titleRadiusStyle; } set { titleRadiusStyle = value; Invalidate(); } }

        #endregion
    }

    /// <summary>
    /// Paints a ShoveContextMenuStrip from its colour properties.
    /// </summary>
    internal class ShoveContextMenuStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// The menu whose properties every render callback reads; the renderer stores no colours of
        /// its own.
        /// </summary>
        private readonly ShoveContextMenuStrip menu;

        public ShoveContextMenuStripRenderer(ShoveContextMenuStrip menu)
        {
            this.menu = menu;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Covers the whole strip from its origin. Base is passed beside Back, and the border
            // flag is a constant true, which is why OnRenderToolStripBorder draws nothing.
            Rectangle rect = new Rectangle(Point.Empty, e.ToolStrip.Size);
            RenderHelperStrip.RenderBackgroundInternal2(e.Graphics, rect, menu.Back, menu.Base, menu.Back, menu.RadiusStyle, menu.BackRadius, true, menu.SkinAllColor, LinearGradientMode.Vertical);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // The border is drawn with the background.
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            // AffectedBounds is the image column, and the line sits on its last pixel column,
            // inset 2 pixels at each end. Bounds at 0,0 that are 24 wide and 100 high give a line
            // at x=23 from y=2 to y=98.
            Rectangle margin = e.AffectedBounds;
            using (Pen pen = new Pen(menu.DropDownImageSeparator))
            {
                e.Graphics.DrawLine(pen, margin.Right - 1, margin.Top + 2, margin.Right - 1, margin.Bottom - 2);
            }
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripItem item = e.Item;
            // Disabled items, and items neither hovered nor pressed, keep the strip background;
            // only the other items get their own fill.
            if (!item.Enabled || !(item.Selected || item.Pressed))
            {
                return;
            }
            // Leaves a 2-pixel gap to the menu edge on each side: an item 120 wide is filled from
            // x=2 to x=118.
            Rectangle rect = new Rectangle(2, 0, item.Width - 4, item.Height);
            // Pressed takes precedence over hover when both are true.
            Color color = item.Pressed ? menu.ItemPressed : menu.ItemHover;
            RenderHelperStrip.RenderBackgroundInternal2(e.Graphics, rect, color, menu.ItemBorder, color, menu.ItemRadiusStyle, menu.ItemRadius, menu.ItemBorderShow, menu.ItemAnamorphosis, LinearGradientMode.Vertical);
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Only an item that is both enabled and selected uses HoverFore; every other item uses
            // Fore before the base class draws the text.
            e.TextColor = e.Item.Selected && e.Item.Enabled ? menu.HoverFore : menu.Fore;
            base.OnRenderItemText(e);
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // A new brush is made for each arrow and disposed once the helper has drawn into
            // ArrowRectangle.
            using (Brush brush = new SolidBrush(menu.Arrow))
            {
                RenderHelperStrip.RenderArrowInternal(e.Graphics, e.ArrowRectangle, e.Direction, brush);
            }
        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            Rectangle rect = e.Item.ContentRectangle;
            // The line runs through the vertical middle of the content area, found by integer
            // division: content at top 0 that is 7 high gives y=3. It starts after the strip's
            // left padding.
            int y = rect.Top + rect.Height / 2;
            using (Pen pen = new Pen(menu.ItemSplitter))
            {
                e.Graphics.DrawLine(pen, rect.Left + e.ToolStrip.Padding.Left, y, rect.Right, y);
            }
        }
    }
}
