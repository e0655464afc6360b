/*
 * Wraps a borderless TextBox inside a Panel whose stretched background image serves as the visible
 * frame, and swaps that image when the inner box gains or loses focus. Text, MaxLength and
 * PasswordChar pass straight through to the inner box, so the panel holds no text state of its
 * own.
 */
using System;
using System.Windows.Forms;
using Shove.Components;
using System.ComponentModel;
using System.Windows.Forms.Design;
using Shove.Windows;
using Shove;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace TelviRen
{
    public class ShoveTextBox2 : System.Windows.Forms.Panel
    {
        private TextBox tbText;

        public ShoveTextBox2()
            : base()
        {
            this.BackgroundImage = Properties.Resources.textbox0;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            tbText = new TextBox();
            // These handlers are attached to the focus events, so the frame image follows keyboard
            // focus, not the mouse pointer.
            tbText.GotFocus += new EventHandler(tbText_MouseHover);
            tbText.LostFocus += new EventHandler(tbText_MouseLeave);
            tbText.Dock = DockStyle.Fill;
            tbText.BorderStyle = BorderStyle.None;
            tbText.Text = "";
            tbText.TextAlign = HorizontalAlignment.Left;
            this.Controls.Add(tbText);
            // The padding insets the filled text box so it sits inside the border drawn by the
            // background image.
            this.Padding = new Padding(6, 3, 6, 6);
            this.Height = 22;
            this.Width = 100;
        }

        private void tbText_MouseHover(object sender, System.EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.textbox;
        }
        private void tbText_MouseLeave(object sender, System.EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.textbox0;
        }

        [DefaultValue("Text"), Category("Alignment"), Browsable(true)]
        public override string Text
        {
            // Both accessors go to the inner box, so typed text and text set through the panel are
            // one value.
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }
        [Browsable(true), Category("Alignment"), DefaultValue(32767), Description("字符最大长度")]
        public int MaxLength
        {
            get { return tbText.MaxLength; }
            set { tbText.MaxLength = value; }
        }
        [Browsable(true), Category("加密显示"), DefaultValue("")]
        public char PasswordChar
        {
            // The property has only a setter, so the designer and code can assign the mask
            // character but cannot read it back.
            set { tbText.PasswordChar = value; }
        }
    }
}
