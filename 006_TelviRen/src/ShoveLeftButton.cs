/*
 * A clickable button built on a Panel, with a transparent Label filling it as the caption; all
 * mouse handlers are attached to that label. Pressing moves the panel 2 pixels right and down and
 * shrinks it by 2; releasing undoes this and raises HandleLeftButton with the caption. Setting
 * IsLogo, IsLogoUser, IsDetail, IsFilePath or _BackImage calls SetBackGroundImage, which picks a
 * resource image and caption colour from those flags. Hover and leave swap the hover and static
 * images, or on logo and user buttons toggle IsDetail to show the selected image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace TelviRen
{
    public class ShoveLeftButton : Panel
    {
        public event EventHandler<LeftButtonEventArgs> HandleLeftButton;
        int fontsize = 9;

        #region 构造函数
        public ShoveLeftButton()
        {

            this.Width = 138;
            this.Height = 30;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            text = new Label();
            text.Text = "Text";
            // FontSize still returns the field's initial 9 here, because field initializers run
            // before the constructor body.
            text.Font = new Font("宋体", FontSize);
            text.ForeColor = Color.White;
            text.BackColor = Color.Transparent;
            text.TextAlign = ContentAlignment.MiddleCenter;
            text.Dock = DockStyle.Fill;
            // With Dock set to Fill, layout sizes and places the label over the panel's whole
            // client area.
            text.Location = new Point((this.Width - text.Width) / 2, (this.Height - text.Height) / 2);
            text.BorderStyle = BorderStyle.None;
            this.Controls.Add(text);

            // The docked label covers the panel and receives the mouse input, so the handlers go
            // on the label.
            text.MouseHover += new EventHandler(text_MouseHover);
            text.MouseLeave += new EventHandler(text_MouseLeave);
            text.MouseDown += new MouseEventHandler(text_MouseDown);
            text.MouseUp += new MouseEventHandler(text_MouseUp);
            text.Cursor = Cursors.Hand;
            _BackImage = BackImage.未选中;
            SetBackGroundImage();
            this.BackColor = Color.Transparent;
            // Double buffering reduces flicker when the background image changes.
            this.DoubleBuffered = true;
        }
        #endregion

        #region MouseUp 鼠标抬起与 MouseDown 鼠标按下
        private void text_MouseUp(object sender, MouseEventArgs e)
        {
            // Detail buttons that are neither logo nor user buttons ignore clicks. text_MouseDown
            // uses the same guard, so a press it skipped is not reversed here.
            if (IsDetail && !IsLogo && !IsLogoUser) return;
            // This undoes the press shift. Example: a press moves the panel from (10,10) at 138x30
            // to (12,12) at 136x28; release restores (10,10) at 138x30.
            Point p = this.Location;
            p.X -= 2;
            p.Y -= 2;
            this.Location = p;
            this.Width += 2;
            this.Height += 2;
            BorderStyle = BorderStyle.None;
            // The event is raised only after the geometry is restored. Its argument carries the
            // label's caption and a null Msg.
            if (HandleLeftButton != null)
                HandleLeftButton(this, new LeftButtonEventArgs(this.Text));

        }

        private void text_MouseDown(object sender, MouseEventArgs e)
        {
            if (IsDetail && !IsLogo && !IsLogoUser) return;
            BorderStyle = BorderStyle.None;
            Point p = this.Location;
            p.X += 2;
            p.Y += 2;
            this.Location = p;
            this.Width -= 2;
            this.Height -= 2;
        }

        #endregion
        #region MouseLeave 鼠标离开与 MouseHover 鼠标悬停


        private void text_MouseLeave(object sender, EventArgs e)
        {
            // On logo and user buttons, leaving clears IsDetail, and its setter switches back to
            // the static enterprise or personal image.
            if (IsLogo || IsLogoUser)
            {
                IsDetail = false;
                return;
            }
            // Detail and file-path buttons keep the image SetBackGroundImage chose. Every other
            // button returns to button_static.
            if (!IsDetail && !IsFilePath)
            {
                this.BackgroundImage = Properties.Resources.button_static;
            }
        }

        private void text_MouseHover(object sender, EventArgs e)
        {
            // On logo and user buttons, hovering sets IsDetail, which shows the selected
            // enterprise or personal image.
            if (IsLogo || IsLogoUser)
            {
                IsDetail = true;
                return;
            }
            if (!IsDetail && !IsFilePath)
            {
                this.BackgroundImage = Properties.Resources.button_hover;
            }


        }

        #endregion

        #region 属性
        /// <summary>
        /// Text is kept in the label, so the overridden Text property reads and writes the label's
        /// caption.
        /// </summary>
        Label text;
        [Browsable(true)]
        public override string Text
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        [Category("文字字号")]
        [Description("文字字号")]
        [DisplayName("SetFontSize")]
        [Browsable(true)]
        public int FontSize
        {
            get { return fontsize; }
            set
            {
                fontsize = value;
                // Sizes below 8 become 9. For example, 5 gives 9, while 8 stays 8. Each set builds
                // a new Font for the label.
                if (fontsize < 8)
                {
                    fontsize = 9;
                }
                text.Font = new Font("宋体", FontSize);
            }
        }
        BackImage backimage;
        [Category("背景图")]
        [Description("图片背景")]
        [DisplayName("SetBackGroundImage")]
        [Browsable(true)]
        public BackImage _BackImage
        {
            get { return backimage; }
            set
            {
                // Each assignment re-runs SetBackGroundImage so the image follows the new value.
                backimage = value;
                SetBackGroundImage();
            }
        }
        bool isdetail = false;

        [Category("背景图")]
        [DefaultValue(false)]
        [DisplayName("是否为明细按钮")]
        [Description("是否为明细按钮")]
        [Browsable(true)]
        public bool IsDetail
        {
            get { return isdetail; }
            set
            {
                isdetail = value;
                SetBackGroundImage();
            }
        }
        bool isfilepath = false;
        [Category("背景图")]
        [DisplayName("是否是文件选取按钮")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("是否是文件选取按钮")]
        public bool IsFilePath
        {
            get { return isfilepath; }
            set
            {
                isfilepath = value;
                SetBackGroundImage();
            }
        }

        bool islogo = false;
        [Category("背景图")]
        [DisplayName("是否是企业按钮")]

        [DefaultValue(false)]
        [Browsable(true)]
        [Description("是否是企业按钮")]
        public bool IsLogo
        {
            get { return islogo; }
            set
            {
                islogo = value;
                // Setting either IsLogo or IsLogoUser sets the other to the opposite value. After
                // any assignment to one of them, exactly one is true, so IsLogo = false turns the
                // control into a user button.
                islogouser = !value;
                SetBackGroundImage();
            }
        }

        bool islogouser = false;
        [Category("背景图")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("是否是用户按钮")]
        [DisplayName("是否是用户按钮")]
        public bool IsLogoUser
        {
            get { return islogouser; }
            set
            {
                islogouser = value;
                islogo = !value;
                SetBackGroundImage();
            }
        }
        bool isfileselect = false;

        #endregion

        #region 枚举
        public enum BackImage
        {
            未选中, 选中
        }
        #endregion

        /// <summary>
        /// Rules apply in order of precedence: logo and user buttons first, then file-path buttons,
        /// then the detail flag. Any exception during the update is swallowed, leaving the previous
        /// image in place.
        /// </summary>
        public void SetBackGroundImage()
        {
            try
            {
                // The logo and user branch picks the image only and leaves the caption colour
                // unchanged.
                if (IsLogo || IsLogoUser)
                {
                    if (IsLogo)
                    {
                        if (IsDetail)
                        {
                            this.BackgroundImage = Properties.Resources.enterprise_select;
                        }
                        else
                        {
                            this.BackgroundImage = Properties.Resources.enterprise_static;
                        }
                    }
                    else
                    {

                        if (IsDetail)
                        {
                            this.BackgroundImage = Properties.Resources.personal_select;
                        }
                        else
                        {
                            this.BackgroundImage = Properties.Resources.personal_static;
                        }
                    }
                    return;
                }


                // The file-path image wins over IsDetail and _BackImage.
                if (IsFilePath)
                {
                    this.BackgroundImage = Properties.Resources.button_path;
                    text.ForeColor = System.Drawing.Color.White;
                    return;
                }

                if (_BackImage == BackImage.未选中)
                {
                    // A detail button shows the disabled image with grey text; otherwise it shows
                    // the static image with white text.
                    if (IsDetail)
                    {
                        this.BackgroundImage = Properties.Resources.button_disable;
                        text.ForeColor = System.Drawing.Color.Gray;
                    }
                    else
                    {

                        this.BackgroundImage = Properties.Resources.button_static;
                        text.ForeColor = System.Drawing.Color.White;
                    }
                }
                else
                {
                    if (IsDetail)
                    {
                        this.BackgroundImage = Properties.Resources.button_disable;
                        text.ForeColor = System.Drawing.Color.Gray;
                    }
                    else
                    {

                        this.BackgroundImage = Properties.Resources.button_static;
                        text.ForeColor = System.Drawing.Color.White;
                    }
                }
            }
            catch (Exception)
            {


            }
        }
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // After default handling of every message, a FixedSingle border is drawn as a 1-pixel
            // outline in RGB (50,85,211). Subtracting 1 from the width and height keeps the right
            // and bottom edges inside the client area. The mouse handlers set BorderStyle to None,
            // which stops this outline.
            if (this.BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
            {
                Graphics g = Graphics.FromHwnd(this.Handle);
                g.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(50, 85, 211)), 1), this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                g.Dispose();
            }
        }
    }
}
