/*
 * Shows read-only text over a stretched background image: a transparent Label docked to fill the
 * panel carries the text, and the overridden Text property reads and writes that label instead of
 * the panel.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TelviRen.SkinHelper;

namespace TelviRen
{
    public class ShoveTextBox : Panel
    {
        private Label lbText;

        public ShoveTextBox()
        {
            this.BackgroundImage = Properties.Resources.textbox;
            this.BackgroundImageLayout = ImageLayout.Stretch;

            lbText = new Label();
            lbText.BackColor = Color.Transparent;

            this.Controls.Add(lbText);
            lbText.Dock = DockStyle.Fill;
            lbText.TextAlign = ContentAlignment.MiddleLeft;
            lbText.Text = "Text";
        }

        [Browsable(true), Category("Alignment"), DefaultValue("Text")]
        public override string Text
        {
            get { return lbText.Text; }
            set { lbText.Text = value; }
        }
    }
}
