/*
 * Panel-based button that stretches an image behind a label filling its client area, switches to
 * HoverImage while the pointer is over it, and can draw an inset border. The label's click and
 * mouse events are routed into the panel's own overrides. OnClick raises HandleClick with the
 * button text, and OnMouseEnter/OnMouseLeave drive the image swap. In left-menu mode a click marks
 * the button selected, and the hover image stays after the pointer leaves. Nothing here clears
 * other buttons' selection, so callers reset IsSelected themselves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelviRen;

namespace SolteVex.UControl.Detail
{
    /// <summary>
    /// 图片按钮：背景图（BackImage，鼠标移入时 HoverImage）上显示文字，可带外框（SetOutWidth、SetOutColor）；
    /// 点击时以按钮文字触发 HandleClick。作左侧菜单（IsLeftButton）时，选中的按钮保持 HoverImage。
    /// </summary>
    public class ShoveButton : Panel
    {
        /// <summary>
        /// Docked to fill the panel, so it receives nearly all mouse input; the constructor
        /// forwards its events to the panel.
        /// </summary>
        private Label lbText;
        private Image backImage;
        private Image hoverImage;
        private bool isSelected;
        private bool isLeftButton;
        private int setOutWidth;
        /// <summary>
        /// Border color used by OnPaint when setOutWidth is above zero; defaults to mid gray.
        /// </summary>
        private Color setOutColor = Color.FromArgb(127, 127, 127);
        /// <summary>
        /// LeftSpaces and TopSpaces are only stored; nothing in this class reads them for layout.
        /// </summary>
        private int leftSpaces;
        private int topSpaces;

        /// <summary>
        /// 点击按钮（参数的 Text 为按钮文字）
        /// </summary>
        public event EventHandler<LeftButtonEventArgs> HandleClick;

        public ShoveButton()
            : this(false)
        {
        }

        public ShoveButton(bool isLeftButton)
        {
            this.isLeftButton = isLeftButton;
            this.DoubleBuffered = true;
            this.Size = new Size(100, 24);
            this.Cursor = Cursors.Hand;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.BackColor = Color.Transparent;

            lbText = new Label();
            lbText.AutoSize = false;
            lbText.Dock = DockStyle.Fill;
            lbText.BackColor = Color.Transparent;
            lbText.TextAlign = ContentAlignment.MiddleCenter;
            lbText.Cursor = Cursors.Hand;
            // The label covers the whole panel, so without these forwards the panel would not see
            // clicks or hovers over the text, and HandleClick would never fire from a click on it.
            lbText.Click += delegate { OnClick(EventArgs.Empty); };
            lbText.MouseEnter += delegate { OnMouseEnter(EventArgs.Empty); };
            lbText.MouseLeave += delegate { OnMouseLeave(EventArgs.Empty); };
            this.Controls.Add(lbText);
        }

        /// <summary>
        /// 平时的背景图
        /// </summary>
        public Image BackImage
        {
            get { return backImage; }
            set
            {
                backImage = value;
                // While selected, the current background is left alone, so a selected left button
                // keeps showing HoverImage; the new image appears once the button is no longer
                // selected and the mouse leaves.
                if (!isSelected) this.BackgroundImage = value;
            }
        }

        /// <summary>
        /// 鼠标移入（和左侧菜单选中）时的背景图
        /// </summary>
        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            // Setting this does not touch BackgroundImage: after setting false on a selected
            // button, the hover image stays until the next mouse leave restores BackImage.
            set { isSelected = value; }
        }

        /// <summary>
        /// 是否作左侧菜单按钮
        /// </summary>
        public bool IsLeftButton
        {
            get { return isLeftButton; }
            set { isLeftButton = value; }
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
                // Padding equal to the border width keeps the docked label inside the border; with
                // width 2 the label starts 2 pixels in from each edge.
                this.Padding = new Padding(value);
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
        /// 按钮排列时的左间距
        /// </summary>
        public int LeftSpaces
        {
            get { return leftSpaces; }
            set { leftSpaces = value; }
        }

        /// <summary>
        /// 按钮排列时的上间距
        /// </summary>
        public int TopSpaces
        {
            get { return topSpaces; }
            set { topSpaces = value; }
        }

        /// <summary>
        /// 文字的对齐方式
        /// </summary>
        public ContentAlignment ShoeButtonTextAlign
        {
            get { return lbText.TextAlign; }
            set { lbText.TextAlign = value; }
        }

        /// <summary>
        /// 文字颜色
        /// </summary>
        public Color ShoveButtonForeColor
        {
            get { return lbText.ForeColor; }
            set { lbText.ForeColor = value; }
        }

        public override string Text
        {
            // lbText is null until the constructor has created it, so earlier calls fall back to
            // the base Text.
            get { return lbText == null ? base.Text : lbText.Text; }
            set
            {
                // Also stored in base.Text, so both copies match once the label exists.
                base.Text = value;
                if (lbText != null) lbText.Text = value;
            }
        }

        /// <summary>
        /// 在文字右边加一个“新”标记图片
        /// </summary>
        public void AddNewImg(PictureBox pb)
        {
            pb.BackColor = Color.Transparent;
            pb.Dock = DockStyle.Right;
            this.Controls.Add(pb);
            // Brought to the front so the picture is drawn above the full-size label instead of
            // behind it.
            pb.BringToFront();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            if (hoverImage != null) this.BackgroundImage = hoverImage;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Moving from the panel onto its label raises MouseLeave even though the pointer is
            // still over the button; this check keeps the hover image in that case.
            if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition))) return;
            // A selected left-menu button returns to HoverImage rather than BackImage; if the
            // image that would be used is null, the background is left unchanged.
            if (isLeftButton && isSelected && hoverImage != null)
                this.BackgroundImage = hoverImage;
            else if (backImage != null)
                this.BackgroundImage = backImage;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (isLeftButton)
            {
                // Selection is only ever set to true here and stays set until a caller changes
                // IsSelected.
                isSelected = true;
                if (hoverImage != null) this.BackgroundImage = hoverImage;
            }
            if (HandleClick != null)
            {
                // Handlers receive the label text, the same value Text returns.
                HandleClick(this, new LeftButtonEventArgs(this.Text));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (setOutWidth > 0)
            {
                using (Pen pen = new Pen(setOutColor, setOutWidth))
                {
                    // Inset alignment draws the whole pen width inside the rectangle. A 3-pixel
                    // border on a 100x24 button covers pixels 0 to 2 on each side and is not
                    // clipped at the edges.
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }
    }
}
