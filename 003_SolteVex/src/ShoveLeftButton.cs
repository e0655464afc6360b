/*
 * A clickable left-menu item: a Panel with a child Label that shows the text and handles all mouse
 * input. Hovering, pressing and releasing over the label change the panel's border, and releasing
 * raises HandleLeftButton with the current Text. The background image depends on _BackImage and
 * IsDetail, and setting either one reapplies it.
 */
namespace SolteVex
{
    using SolteVex.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using TelviRen;

    public class ShoveLeftButton : Panel
    {
        private System.Windows.Forms.Label text;
        private BackImage backimage;
        private bool isdetail;
        /// <summary>
        /// Event HandleLeftButton: 完成左侧菜单项的点击事件.
        /// </summary>
        public event EventHandler<LeftButtonEventArgs> HandleLeftButton;

        /// <summary>
        /// ShoveLeftButton.
        /// </summary>
        public ShoveLeftButton()
        {
            Width = 138;
            Height = 30;
            BackgroundImageLayout = ImageLayout.Stretch;
            text = new Label();
            text.Text = @"Text";
            text.TextAlign = ContentAlignment.MiddleLeft;
            text.AutoSize = true;
            text.BackColor = Color.Transparent;
            text.TextAlign = ContentAlignment.MiddleLeft;
            // The label is centred vertically: with Height 30 and a 13-pixel font, y = (30 - 13) /
            // 2 = 8 in integer division.
            text.Location = new Point(10, (Height - text.Font.Height) / 2);
            text.BorderStyle = BorderStyle.None;
            Controls.Add(text);
            // Handlers sit on the label, not the panel, so a click on the panel area outside the
            // text raises nothing.
            text.MouseHover += text_MouseHover;
            text.MouseLeave += text_MouseLeave;
            text.MouseDown += text_MouseDown;
            text.MouseUp += text_MouseUp;
            text.Cursor = Cursors.Hand;
            _BackImage = BackImage.未选中;
            SetBackGroundImage();
        }

        /// <summary>
        /// text_MouseUp.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void text_MouseUp(object sender, MouseEventArgs e)
        {
            // Fires on release of any mouse button over the label and passes the label's caption,
            // since Text reads the label.
            BorderStyle = BorderStyle.FixedSingle;
            if (HandleLeftButton != null)
            {
                HandleLeftButton(this, new LeftButtonEventArgs(Text));
            }
        }

        /// <summary>
        /// text_MouseDown.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">MouseEventArgs.</param>
        private void text_MouseDown(object sender, MouseEventArgs e)
        {
            BorderStyle = BorderStyle.Fixed3D;
        }

        /// <summary>
        /// text_MouseLeave.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void text_MouseLeave(object sender, EventArgs e)
        {
            BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// text_MouseHover.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void text_MouseHover(object sender, EventArgs e)
        {
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// Gets or sets Text.
        /// </summary>
        [Browsable(true)]
        public override string Text
        {
            // Text reads and writes the label, so the panel's own Text is never used.
            get { return text.Text; }
            set { text.Text = value; }
        }

        public enum BackImage
        {
            未选中 = 0,
            选中 = 1
        }

        [Browsable(true)]
        [Description("图片背景")]
        [DisplayName("SetBackGroundImage")]
        [Category("背景图")]
        public BackImage _BackImage
        {
            get { return backimage; }
            set
            {
                backimage = value;
                SetBackGroundImage();
            }
        }

        [DisplayName("是否为明细按钮")]
        [DefaultValue(false)]
        [Description("是否为明细按钮")]
        [Browsable(true)]
        [Category("背景图")]
        public bool IsDetail
        {
            get { return isdetail; }
            set
            {
                isdetail = value;
                SetBackGroundImage();
            }
        }

        /// <summary>
        /// Picks one of four images from detail or not, combined with the two BackImage values. An
        /// exception while loading a resource is swallowed and leaves the previous background in
        /// place.
        /// </summary>
        public void SetBackGroundImage()
        {
            try
            {
                if (_BackImage == BackImage.未选中)
                {
                    if (IsDetail)
                    {
                        this.BackgroundImage = SolteVex.Properties.Resources.ShopDetailButton_Static;
                    }
                    else
                    {
                        this.BackgroundImage = SolteVex.Properties.Resources.ShopLeftButton;
                    }
                }
                else
                {
                    if (IsDetail)
                    {
                        this.BackgroundImage = SolteVex.Properties.Resources.ShopDetailButton_Select;
                    }
                    else
                    {
                        this.BackgroundImage = SolteVex.Properties.Resources.ShopLeftButton2;
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Places the picture 10 pixels right of the label, at the label's top. It uses the label's
        /// width at call time, so set Text first, because later AutoSize width changes will not
        /// move the picture.
        /// </summary>
        public void AddNewImg(PictureBox newImg)
        {
            newImg.Location = new Point(text.Location.X + text.Width + 10, text.Location.Y);
            this.Controls.Add(newImg);
        }
    }
}
