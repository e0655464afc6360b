/*
 * Builds a button-like panel from three docked child panels: fixed 4-pixel left and right caps
 * with a stretched centre that holds a label filling it. Each of the three images has a normal and
 * a hover variant. ButtonLeave and ButtonHover swap all three images and the label's colour
 * together, driven by MouseHover and MouseLeave from every child. SetButtonType replaces all six
 * images with one preset resource set, while the Bg properties replace single images. Only clicks
 * on the label are forwarded, as HandleClick with the control itself as sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolteVex.Properties;

namespace SolteVex.UControl.Detail
{
    public class WeldeTix : Panel
    {
        /// <summary>
        /// Selects a preset image set in SetButtonType; 自定义 has no case there, so it keeps whatever
        /// images are already set.
        /// </summary>
        public enum ButtonType
        {
            自定义 = 0,
            登录,
            是,
            否
        }

        private Color setfontcolor = Color.Black;
        private ContentAlignment setfontalign = ContentAlignment.MiddleCenter;

        /// <summary>
        /// Normal-state images start from the default button resources until SetButtonType or the
        /// Bg setters replace them.
        /// </summary>
        private Image bgLeft = Resources.btn_left;
        private Image bgCenter = Resources.btn_center;
        private Image bgRight = Resources.btn_right;

        private Image bgLeftHover = Resources.btn_left_2;
        private Image bgCenterHover = Resources.btn_center_2;
        private Image bgRightHover = Resources.btn_right_2;

        private Color fontLeaveColor = Color.Black;
        private Color fontHoverColor = Color.White;

        /// <summary>
        /// Public backing field for SetButtonType; writing it directly changes no images.
        /// </summary>
        public ButtonType _SetButtonType;

        Label lb_text;
        Panel p0_left, p1_center, p2_right;

        public WeldeTix()
        {
            this.Initialize_UI();
        }

        private void Initialize_UI()
        {
            this.lb_text = new Label();
            this.lb_text.BackColor = Color.Transparent;
            this.p0_left = new Panel();
            this.p1_center = new Panel();
            this.p2_right = new Panel();
            this.p0_left.BackgroundImageLayout = ImageLayout.Stretch;
            this.p1_center.BackgroundImageLayout = ImageLayout.Stretch;
            this.p2_right.BackgroundImageLayout = ImageLayout.Stretch;
            // With 68 pixels of width and two 4-pixel caps, the centre panel gets 60 pixels; only
            // the caps have fixed widths, so resizing the control stretches the centre alone.
            this.Width = 68;
            this.Height = 24;
            this.p0_left.Width = 4;
            this.p2_right.Width = 4;


            this.p0_left.Cursor = System.Windows.Forms.Cursors.Hand;
            this.p1_center.Cursor = System.Windows.Forms.Cursors.Hand;
            this.p2_right.Cursor = System.Windows.Forms.Cursors.Hand;


            // Every child subscribes to the same pair of handlers because the docked children
            // cover the whole surface; moving from one child to another raises a leave and then,
            // after the hover delay, another hover.
            this.p0_left.MouseHover += new System.EventHandler(this.p0_MouseHover);
            this.p0_left.MouseLeave += new System.EventHandler(this.p0_MouseLeave);

            this.p1_center.MouseHover += new System.EventHandler(this.p0_MouseHover);
            this.p1_center.MouseLeave += new System.EventHandler(this.p0_MouseLeave);

            this.p2_right.MouseHover += new System.EventHandler(this.p0_MouseHover);
            this.p2_right.MouseLeave += new System.EventHandler(this.p0_MouseLeave);

            this.lb_text.MouseHover += new System.EventHandler(this.p0_MouseHover);
            this.lb_text.MouseLeave += new System.EventHandler(this.p0_MouseLeave);

            // Applies the normal images and the leave colour before anything is shown, so the
            // panels never start without a background.
            this.ButtonLeave();


            this.lb_text.AutoSize = false;
            this.lb_text.Text = "SHOVE";


            this.lb_text.TextAlign = setFontAlign;
            this.lb_text.ForeColor = setFontColor;

            // The label's starting colour ends up as the leave colour, matching what ButtonLeave
            // applies.
            this.lb_text.ForeColor = this.FontLeaveColor;

            this.p1_center.Controls.Add(lb_text);
            this.p1_center.BringToFront();

            this.lb_text.Dock = DockStyle.Fill;
            this.BackColor = Color.Transparent;


            this.Controls.Add(this.p0_left);
            this.Controls.Add(this.p1_center);
            this.Controls.Add(this.p2_right);

            // WinForms docks controls from the back of the z-order forward. Bringing the Fill
            // panel to the front below makes it docked last, so it takes only the space left
            // between the two caps.
            this.p0_left.Dock = DockStyle.Left;

            this.p1_center.Dock = DockStyle.Fill;
            this.p2_right.Dock = DockStyle.Right;

            this.p1_center.BringToFront();

            // Only the label raises HandleClick; clicks on the 4-pixel caps go unhandled.
            this.lb_text.Click += lb_text_Click;
        }

        /// <summary>
        /// 事件处理
        /// </summary>
        [Category("Event"), Description("clicking to trigger affairs")]
        public event EventHandler<EventArgs> HandleClick;

        private void lb_text_Click(object sender, EventArgs e)
        {
            // Null when no handler is attached; the event is raised with this control as sender,
            // not the label, and with empty args.
            if (HandleClick != null)
            {
                HandleClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hover images are read through the properties, so values set via BgLeftHover and the
        /// others appear on the next hover.
        /// </summary>
        private void ButtonHover()
        {
            p0_left.BackgroundImage = BgLeftHover;
            p1_center.BackgroundImage = BgCenterHover;
            p2_right.BackgroundImage = BgRightHover;

            lb_text.ForeColor = FontHoverColor;
        }

        /// <summary>
        /// Also called by SetButtonType to repaint with the freshly chosen normal images.
        /// </summary>
        private void ButtonLeave()
        {
            p0_left.BackgroundImage = BgLeft;
            p1_center.BackgroundImage = BgCenter;
            p2_right.BackgroundImage = BgRight;

            lb_text.ForeColor = FontLeaveColor;
        }

        private void p0_MouseLeave(object sender, EventArgs e)
        {
            this.ButtonLeave();
        }

        /// <summary>
        /// MouseHover fires only after the pointer rests on a child for the system hover time, so
        /// the hover look appears with a delay, while MouseLeave restores the normal look at once.
        /// </summary>
        private void p0_MouseHover(object sender, EventArgs e)
        {
            this.ButtonHover();
        }

        /// <summary>
        /// 按钮背景
        /// </summary>
        public Image BgLeft
        {
            get { return bgLeft; }
            // Shows the new normal image immediately, even while the hover image is displayed; the
            // next leave or hover swaps it again.
            set
            {
                bgLeft = value;
                this.p0_left.BackgroundImage = bgLeft;
            }
        }

        public Image BgCenter
        {
            get { return bgCenter; }
            set
            {
                bgCenter = value;
                this.p1_center.BackgroundImage = bgCenter;
            }
        }

        public Image BgRight
        {
            get { return bgRight; }
            set
            {
                bgRight = value;
                this.p2_right.BackgroundImage = bgRight;
            }
        }

        /// <summary>
        /// 按钮Hover时的背景
        /// </summary>
        public Image BgLeftHover
        {
            get { return bgLeftHover; }
            // Hover setters only store the image; it is shown at the next MouseHover.
            set { bgLeftHover = value; }
        }

        public Image BgCenterHover
        {
            get { return bgCenterHover; }
            set { bgCenterHover = value; }
        }

        public Image BgRightHover
        {
            get { return bgRightHover; }
            set { bgRightHover = value; }
        }

        /// <summary>
        /// 按钮文字属性
        /// </summary>
        [Browsable(true), Description("Font Color"), Category("Exterior")]
        public Color setFontColor
        {
            get { return setfontcolor; }
            set { setfontcolor = value; }
        }

        [Category("Exterior"), Browsable(true), Description("Font Color For Hover")]
        public Color FontLeaveColor
        {
            get { return fontLeaveColor; }
            set
            {
                fontLeaveColor = value;
                // Updates the label at once even if the pointer is over the button; the next hover
                // replaces it with FontHoverColor.
                lb_text.ForeColor = fontLeaveColor;
            }
        }

        [Category("Exterior"), Description("Font Color For Hover"), Browsable(true)]
        public Color FontHoverColor
        {
            get { return fontHoverColor; }
            set { fontHoverColor = value; }
        }

        [Browsable(true), Category("Exterior"), Description("Font ContentAlignment")]
        public ContentAlignment setFontAlign
        {
            get { return setfontalign; }
            set
            {
                setfontalign = value;
                // Applies to the docked label, so alignment is measured within the centre panel,
                // not the full control width.
                lb_text.TextAlign = setfontalign;
            }
        }

        public ButtonType SetButtonType
        {
            get { return _SetButtonType; }
            set
            {
                _SetButtonType = value;

                // The cases write the backing fields, not the properties. The panels are
                // refreshed once the switch has run.
                switch (_SetButtonType)
                {
                    case ButtonType.登录:

                        bgLeft = Resources.btn_login_left;
                        bgCenter = Resources.btn_login_center;
                        bgRight = Resources.btn_login_right;

                        bgLeftHover = Resources.btn_login_left_2;
                        bgCenterHover = Resources.btn_login_center_2;
                        bgRightHover = Resources.btn_login_right_2;
                        break;

                    case ButtonType.是:

                        bgLeft = Resources.msg_btn_ok_left;
                        bgCenter = Resources.msg_btn_ok_middle;
                        bgRight = Resources.msg_btn_ok_right;

                        bgLeftHover = Resources.msg_btn_ok_left_2;
                        bgCenterHover = Resources.msg_btn_ok_middle_2;
                        bgRightHover = Resources.msg_btn_ok_right_2;

                        break;

                    case ButtonType.否:

                        bgLeft = Resources.msg_btn_cancel_left;
                        bgCenter = Resources.msg_btn_cancel_middle;
                        bgRight = Resources.msg_btn_cancel_right;

                        bgLeftHover = Resources.msg_btn_cancel__left_2;
                        bgCenterHover = Resources.msg_btn_cancel_middle_2;
                        bgRightHover = Resources.msg_btn_cancel_right_2;

                        break;
                }

                // Resets to the normal images and FontLeaveColor; for 自定义 this only repaints the
                // current images.
                this.ButtonLeave();
            }
        }


        bool isdetail = false;
        /// <summary>
        /// Write-only. True disables the whole control and its children, so hover and click stop,
        /// and false enables it again.
        /// </summary>
        public bool IsDetail
        {
            set
            {
                isdetail = value;
                if (isdetail)
                    this.Enabled = false;
                else
                    this.Enabled = true;
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get
            {
                // Text lives in the label rather than the panel, so text set in the designer shows
                // in the centre; it starts as SHOVE from Initialize_UI.
                return lb_text.Text;
            }
            set
            {
                lb_text.Text = value;
            }
        }

    }
}
