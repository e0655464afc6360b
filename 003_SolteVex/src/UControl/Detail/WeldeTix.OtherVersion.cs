/*
 * A custom button built from three docked child panels: fixed-width left and right slices and a
 * center slice, each showing a stretched background image, with a label filling the center. Moving
 * the mouse over any child switches all three slices to the hover images and the text to the hover
 * color. Leaving a child restores the normal images and color. A click on the label raises
 * HandleClick. SetButtonType replaces all six images with a preset set from the project resources,
 * and the other properties change single images, colors, alignment, text or the enabled state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace SolteVex.UControl.Detail
{
    /// <summary>
    /// 登录按钮
    /// </summary>
    public class WeldeTix : Panel
    {
        private bool isdetail = false;
         private System.Drawing.Color setfontcolor = System.Drawing.Color.Black;
         /// <summary>
         /// The default image set comes from the project resources and is shown by the ButtonLeave
         /// call in Initialize_UI.
         /// </summary>
         private Image bgLeft = SolteVex.Properties.Resources.btn_left;
         private Image bgCenter = SolteVex.Properties.Resources.btn_center;
         private Image bgRight = SolteVex.Properties.Resources.btn_right;
         /// <summary>
         /// The hover images are painted only by ButtonHover, so changing them has no visible
         /// effect until the pointer moves over the button.
         /// </summary>
         private Image bgLeftHover = SolteVex.Properties.Resources.btn_left_2;
         private Image bgCenterHover = SolteVex.Properties.Resources.btn_center_2;
         private Image bgRightHover = SolteVex.Properties.Resources.btn_right_2;
         private System.Drawing.ContentAlignment setfontalign = System.Drawing.ContentAlignment.MiddleCenter;
         private Label lb_text;
         private Color fontLeaveColor = Color.Black;
         private Color fontHoverColor = Color.White;
         private Panel p0_left;
         private Panel p1_center;
         private Panel p2_right;

        public WeldeTix()
        {
            // Every property setter that touches lb_text or the panels depends on the objects
            // created here. Field initializers run before this constructor, so the images and
            // colors are already set when Initialize_UI uses them.
            Initialize_UI();
        }
      
            /// <summary>
        /// 中间按钮内容点击事件
        /// </summary>
        [Category("Event"), Description("clicking to trigger affairs")]
        public event EventHandler<EventArgs> HandleClick;

        #region ==Event==
        /// <summary>
        /// Only lb_text.Click is wired to this handler. A click therefore has to land on the label,
        /// which fills the center slice; clicks on the 4-pixel side slices raise nothing.
        /// </summary>
        private void lb_text_Click(object sender, EventArgs e)
        {      
            // The event is null when there are no subscribers, so the check prevents a
            // NullReferenceException.
            if (HandleClick != null)
                this.HandleClick(this, EventArgs.Empty);
        }
        #endregion

        #region ==Methods==

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void Initialize_UI()
        {
            lb_text = new Label();
             lb_text.BackColor = System.Drawing.Color.Transparent;
            p0_left = new Panel();
            p1_center = new Panel();
            p2_right = new Panel();
            // The chained assignment gives all three slices Stretch layout, so each image is
            // scaled to its panel's size.
            p0_left.BackgroundImageLayout = p1_center.BackgroundImageLayout = p2_right.BackgroundImageLayout = ImageLayout.Stretch;
            this.Width = 68;
            this.Height = 24;
            // With the default width of 68 and two 4-pixel sides, the center slice gets the
            // remaining 60 pixels.
            p0_left.Width = 4;
            p2_right.Width = 4;

            p0_left.Cursor = Cursors.Hand;
            p1_center.Cursor = Cursors.Hand;
            p2_right.Cursor = Cursors.Hand;

            // MouseMove is used, and it repeats while the pointer moves. When the pointer goes
            // from one child to another, the first child's MouseLeave restores the normal look and
            // the next child's MouseMove sets the hover look again.
            p0_left.MouseMove += new MouseEventHandler(p0_MouseHover);
            p0_left.MouseLeave += new EventHandler(p0_MouseLeave);

            p1_center.MouseMove += new MouseEventHandler(p0_MouseHover);
            p1_center.MouseLeave += new EventHandler(p0_MouseLeave);

            p2_right.MouseMove += new MouseEventHandler(p0_MouseHover);
            p2_right.MouseLeave += new EventHandler(p0_MouseLeave);

            lb_text.MouseMove += new MouseEventHandler(p0_MouseHover);
            lb_text.MouseLeave += new EventHandler(p0_MouseLeave);
            // This shows the normal images and the leave color from the start, before any mouse
            // event arrives.
            ButtonLeave();
            lb_text.AutoSize = false;
            lb_text.Text = "BUTTON";
            lb_text.TextAlign = setFontAlign;
            lb_text.ForeColor = setFontColor;
            // This overrides the line above, so the label starts in FontLeaveColor rather than
            // setFontColor.
            lb_text.ForeColor = FontLeaveColor;
            p1_center.Controls.Add(lb_text);
            p1_center.BringToFront();
            lb_text.Dock = DockStyle.Fill;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(p0_left);
            this.Controls.Add(p1_center);
            this.Controls.Add(p2_right);
            p0_left.Dock = DockStyle.Left;
            p1_center.Dock = DockStyle.Fill;
            p2_right.Dock = DockStyle.Right;
            // WinForms docks controls from the back of the z-order to the front. Bringing the
            // Fill-docked center to the front makes it dock last, so it takes only the space left
            // between the side slices.
            p1_center.BringToFront();
            lb_text.Click += new EventHandler(lb_text_Click);
        }


        #endregion

        #region ==Window==

        private void p0_MouseLeave(object sender, EventArgs e)
        {
            ButtonLeave();
        }

        /// <summary>
        /// The parameter is typed EventArgs, but the method can still subscribe as a
        /// MouseEventHandler because delegate parameters are contravariant.
        /// </summary>
        private void p0_MouseHover(object sender, EventArgs e)
        {
            ButtonHover();
        }

        private void ButtonHover()
        {
            p0_left.BackgroundImage = BgLeftHover;
            p1_center.BackgroundImage = BgCenterHover;
            p2_right.BackgroundImage = BgRightHover;
            lb_text.ForeColor = FontHoverColor;
        }

        private void ButtonLeave()
        {
            p0_left.BackgroundImage = BgLeft;
            p1_center.BackgroundImage = BgCenter;
            p2_right.BackgroundImage = BgRight;
            lb_text.ForeColor = FontLeaveColor;
        }
        #endregion

        #region ==Properites==
        /// <summary>
        /// Setting any of the three normal images repaints its slice at once, even while the button
        /// is hovered; the next ButtonHover call overwrites it.
        /// </summary>
        public Image BgLeft
        {
            get
            {
                return bgLeft;
            }
            set
            {
                bgLeft = value;
                p0_left.BackgroundImage = bgLeft;
            }
        }

        public Image BgCenter
        {
            get
            {
                return bgCenter;
            }
            set
            {
                bgCenter = value;
                p1_center.BackgroundImage = bgCenter;
            }
        }

        public Image BgRight
        {
            get
            {
                return bgRight;
            }
            set
            {
                bgRight = value;
                p2_right.BackgroundImage = bgRight;
            }
        }

        /// <summary>
        /// The hover setters only store the image; it appears on the next ButtonHover call.
        /// </summary>
        public Image BgLeftHover
        {
            get
            {
                return bgLeftHover;
            }
            set
            {
                bgLeftHover = value;
            }
        }

        public Image BgCenterHover
        {
            get
            {
                return bgCenterHover;
            }
            set
            {
                bgCenterHover = value;
            }
        }

        public Image BgRightHover
        {
            get
            {
                return bgRightHover;
            }
            set
            {
                bgRightHover = value;
            }
        }
        /// <summary>
        /// This is a public field. Assigning it directly skips the image swap that the
        /// SetButtonType setter performs.
        /// </summary>
        public ButtonType _SetButtonType = ButtonType.自定义;

        public enum ButtonType
        {
            自定义 = 0,
            登录 = 1,
            是 = 2,
            否 = 3,
        }
        /// <summary>
        /// 文字颜色
        /// </summary>
        [Description("Font Color"), Browsable(true), Category("Exterior")]
        public System.Drawing.Color setFontColor
        {
            // The value is read only once, in Initialize_UI, and the next assignment there
            // overrides it, so later changes do not reach the label.
            get { return this.setfontcolor; }
            set { this.setfontcolor =value; }
        }
        /// <summary>
        /// 未激活状态下文字颜色
        /// </summary>
        [Browsable(true), Category("Exterior"), Description("Font Color For Hover")]
        public Color FontLeaveColor
        {
            get
            {
                return this.fontLeaveColor;
            }
            set
            {
                // The leave color is applied at once, even while the button is hovered; the next
                // mouse move sets FontHoverColor again.
                this.fontLeaveColor = value;
                this.lb_text.ForeColor = this.fontLeaveColor;
            }
        }
         /// <summary>
        /// 激活状态字体颜色
        /// </summary>
        [Browsable(true), Category("Exterior"), Description("Font Color For Hover")]
        public Color FontHoverColor
        {
            get
            {
                return this.fontHoverColor; ;
            }
            set
            {
                // This only stores the color; it takes effect on the next ButtonHover call.
                this.fontHoverColor = value;
            }
        }
        /// <summary>
        /// 字体对齐方式
        /// </summary>
        [Description("Font ContentAlignment"), Browsable(true), Category("Exterior")]
        public System.Drawing.ContentAlignment setFontAlign
        {
            set
            {
               
                this.setfontalign = value;
                // The alignment is pushed to the label at once, and Initialize_UI also applies the
                // starting value.
                this.lb_text.TextAlign = this.setfontalign;
              
            }
            get { return this.setfontalign; }            
        }
         /// <summary>
        /// 获取或设置按钮的类型，如登录按钮或是否按钮
        /// </summary>
        public ButtonType SetButtonType
        {
            get
            {
                return this._SetButtonType;
            }
            set
            {
                this._SetButtonType = value;
                // Each case writes the backing fields, not the properties, so the panels keep
                // their old images until the next ButtonLeave or ButtonHover call. 自定义 and any
                // unlisted value leave the current images in place.
                switch (_SetButtonType)
                {
                    case WeldeTix.ButtonType.登录:
                        this.bgLeft = SolteVex.Properties.Resources.btn_login_left;
                        this.bgCenter = SolteVex.Properties.Resources.btn_login_center;
                        this.bgRight = SolteVex.Properties.Resources.btn_login_right;
                        this.bgLeftHover = SolteVex.Properties.Resources.btn_login_left_2;
                        this.bgCenterHover = SolteVex.Properties.Resources.btn_login_center_2;
                        this.bgRightHover = SolteVex.Properties.Resources.btn_login_right_2;
                        break;
                    case WeldeTix.ButtonType.是:
                        this.bgLeft = SolteVex.Properties.Resources.msg_btn_ok_left;
                        this.bgCenter = SolteVex.Properties.Resources.msg_btn_ok_middle;
                        this.bgRight = SolteVex.Properties.Resources.msg_btn_ok_right;
                        this.bgLeftHover = SolteVex.Properties.Resources.msg_btn_ok_left_2;
                        this.bgCenterHover = SolteVex.Properties.Resources.msg_btn_ok_middle_2;
                        this.bgRightHover = SolteVex.Properties.Resources.msg_btn_ok_right_2;

                        break;
                    case WeldeTix.ButtonType.否:
                        this.bgLeft = SolteVex.Properties.Resources.msg_btn_cancel_left;
                        this.bgCenter = SolteVex.Properties.Resources.msg_btn_cancel_middle;
                        this.bgRight = SolteVex.Properties.Resources.msg_btn_cancel_right;
                        this.bgLeftHover = SolteVex.Properties.Resources.msg_btn_cancel__left_2;
                        this.bgCenterHover = SolteVex.Properties.Resources.msg_btn_cancel_middle_2;
                        this.bgRightHover = SolteVex.Properties.Resources.msg_btn_cancel_right_2;
                        break;

                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// This property is write-only. True disables the button, which also stops the child
        /// controls' clicks and mouse events; false enables it again.
        /// </summary>
        public bool IsDetail
        {
            set
            {
                isdetail = value;
                if (isdetail)
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                }
            }
        }
        [Browsable(true)]
        public override string Text
        {
            // Text goes straight through to the label, which starts as "BUTTON". No separate value
            // is stored on the panel itself.
            get
            {
                return this.lb_text.Text;
            }
            set
            {
                this.lb_text.Text = value;
            }
        }
        #endregion
      
    }
}
