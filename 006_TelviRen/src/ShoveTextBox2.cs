/*
 * Wraps a borderless TextBox in a panel whose stretched background image forms the visible frame,
 * and swaps that image while the mouse rests over the inner box. Text and MaxLength are passed
 * straight through to the inner TextBox.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TelviRen.SkinHelper;

namespace TelviRen
{
    public class ShoveTextBox2 : Panel
    {
        TextBox tbText;

        public ShoveTextBox2()
        {
            this.BackgroundImage = Properties.Resources.textbox0;
            this.BackgroundImageLayout = ImageLayout.Stretch;

            tbText = new TextBox();

            tbText.MouseHover += new EventHandler(tbText_MouseHover);
            tbText.MouseLeave += new EventHandler(tbText_MouseLeave);

            tbText.Dock = DockStyle.Fill;
            tbText.BorderStyle = BorderStyle.None;
            tbText.Text = "";
            tbText.TextAlign = HorizontalAlignment.Left;
            this.Controls.Add(tbText);

            // The padding insets the docked TextBox by 6 pixels left and right, 3 at the top and 6
            // at the bottom, so the image's edges stay visible around it.
            this.Padding = new Padding(6, 3, 6, 6);
            this.Height = 22;
            this.Width = 100;
        }

        /// <summary>
        /// MouseHover fires only after the pointer has rested on the TextBox, so the highlight
        /// image appears with a delay; MouseLeave restores textbox0.
        /// </summary>
        void tbText_MouseHover(object sender, EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.textbox;
        }

        void tbText_MouseLeave(object sender, EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.textbox0;
        }

        #region 属性

        [Browsable(true), Category("Alignment"), DefaultValue("Text")]
        public override string Text
        {
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }

        [Browsable(true), DefaultValue(32767), Category("Alignment")]
        [Description("字符最大长度")]
        public int MaxLength
        {
            get { return tbText.MaxLength; }
            set { tbText.MaxLength = value; }
        }

        [Browsable(true), DefaultValue(""), Category("加密显示")]
        public char PasswordChar
        {
            // Write-only: the mask character can be set but not read back.
            set { tbText.PasswordChar = value; }
        }
        #endregion


    }
}
