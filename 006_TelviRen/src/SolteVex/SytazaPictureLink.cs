/*
 * A user control that pairs a small picture with a link label and exposes them as public fields
 * and as two designer-visible properties. When the pointer enters the picture, the label or the
 * control itself, the link turns red, and when it leaves, the link turns black. After the first
 * click the link is marked visited, and from then on the hover handlers recolor VisitedLinkColor
 * instead of LinkColor. The control sizes itself to fit the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    public class SytazaPictureLink : UserControl
    {
        private IContainer components;
        public PictureBox pbImage;
        public LinkLabel lklabMenu;

        public SytazaPictureLink()
        {
            this.InitializeComponent();
            // Because the visited color starts red, the text stays red right after the click while
            // the pointer is still on it, until MouseLeave sets it to black.
            this.lklabMenu.VisitedLinkColor = Color.Red;
        }

        private void lklabMenu_MouseEnter(object sender, EventArgs e)
        {
            // Only the color currently drawn is changed: LinkColor before the first click,
            // VisitedLinkColor once LinkVisited is true.
            if (this.lklabMenu.LinkVisited)
            {
                this.lklabMenu.VisitedLinkColor = Color.Red;
                return;
            }
            this.lklabMenu.LinkColor = Color.Red;
        }

        private void lklabMenu_MouseLeave(object sender, EventArgs e)
        {
            if (this.lklabMenu.LinkVisited)
            {
                this.lklabMenu.VisitedLinkColor = Color.Black;
                return;
            }
            this.lklabMenu.LinkColor = Color.Black;
        }

        private void lklabMenu_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.lklabMenu.LinkVisited = true;
        }

        [Category("外观"), Browsable(true), DefaultValue("文本")]
        public string linkText
        {
            get
            {
                return this.lklabMenu.Text;
            }
            set
            {
                this.lklabMenu.Text = value;
            }
        }

        [Browsable(true), DefaultValue(""), Category("外观")]
        public Image ControlIamge
        {
            get
            {
                return this.pbImage.Image;
            }
            set
            {
                this.pbImage.Image = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The same enter and leave handlers are attached to the picture, the label and the
        /// control, so the color reacts wherever the pointer is. The GrowAndShrink auto-size lets
        /// the width follow the label text.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbImage = new PictureBox();
            this.lklabMenu = new LinkLabel();
            ((ISupportInitialize)this.pbImage).BeginInit();
            base.SuspendLayout();
            this.pbImage.BackColor = Color.Transparent;
            this.pbImage.Cursor = Cursors.Hand;
            this.pbImage.Location = new Point(7, 4);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new Size(15, 15);
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            this.pbImage.MouseLeave += lklabMenu_MouseLeave;
            this.pbImage.MouseEnter += lklabMenu_MouseEnter;
            this.lklabMenu.AutoSize = true;
            this.lklabMenu.BackColor = Color.Transparent;
            this.lklabMenu.LinkBehavior = LinkBehavior.NeverUnderline;
            this.lklabMenu.LinkColor = Color.Black;
            this.lklabMenu.Location = new Point(23, 5);
            this.lklabMenu.Name = "lklabMenu";
            this.lklabMenu.Size = new Size(53, 12);
            this.lklabMenu.TabIndex = 1;
            this.lklabMenu.TabStop = true;
            this.lklabMenu.Text = "链接菜单";
            this.lklabMenu.MouseLeave += lklabMenu_MouseLeave;
            this.lklabMenu.LinkClicked += lklabMenu_LinkClicked;
            this.lklabMenu.MouseEnter += lklabMenu_MouseEnter;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Transparent;
            this.MouseLeave += lklabMenu_MouseLeave;
            this.MouseEnter += lklabMenu_MouseEnter;
            base.Controls.Add(this.lklabMenu);
            base.Controls.Add(this.pbImage);
            base.Cursor = Cursors.Hand;
            base.Name = "SytazaPictureLink";
            base.Size = new Size(79, 22);
            ((ISupportInitialize)this.pbImage).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
