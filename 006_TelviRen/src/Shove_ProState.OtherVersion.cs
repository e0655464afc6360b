/*
 * Draws a horizontal progress bar from four stretched image panels: fixed-width caps on the left
 * and right, a middle panel that fills the space between them, and a left-docked panel inside the
 * middle one whose width is the filled part. Setting GoWidth resizes the fill and rewrites a
 * percentage label, which moves into the fill and turns white past 80 percent. On every resize the
 * percentage is parsed back out of that label and turned into a new fill width, so the label text
 * is the only stored progress value.
 */
using System;
using System.Drawing;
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
    public class Shove_ProState: System.Windows.Forms.Panel
    {
        Panel p1;
        Panel p2;
        Panel p3;
        Panel p4;
        Label transfer_value;
        bool display_progress = true;
        bool is_ok;

        public Shove_ProState()
            : base()
        {
            p1 = new Panel();
            p2 = new Panel();
            p3 = new Panel();
            p4 = new Panel();
            transfer_value = new Label();
            transfer_value.Visible = Display_Progress;
            p1.BackgroundImage = Properties.Resources.Going_1;
            p2.BackgroundImage = Properties.Resources.Going_2;
            p3.BackgroundImage = Properties.Resources.Going_3;
            p4.BackgroundImage = Properties.Resources.Going_4;
            p1.BackgroundImageLayout = ImageLayout.Stretch;
            p2.BackgroundImageLayout = ImageLayout.Stretch;
            p3.BackgroundImageLayout = ImageLayout.Stretch;
            p4.BackgroundImageLayout = ImageLayout.Stretch;
            this.P_Left = 2;
            this.P_Right = 2;
            this.P_Left_Mid = this.Width - P_Left - P_Right;
            this.P_Right_Mid = this.Width - P_Left - P_Right;
            this.Controls.Add(p1);
            // p2 is nested inside p3, so the fill grows from p3's left edge.
            p3.Controls.Add(p2);
            this.Controls.Add(p3);
            this.Controls.Add(p4);
            p1.Dock = DockStyle.Left;
            p2.Dock = DockStyle.Left;
            p3.Dock = DockStyle.Fill;
            p4.Dock = DockStyle.Right;
            transfer_value.Text = "0%";
            p3.Controls.Add(transfer_value);
            transfer_value.AutoSize = true;
            transfer_value.Top = Top_Value;
            transfer_value.BackColor = System.Drawing.Color.Transparent;
            transfer_value.ForeColor = System.Drawing.Color.Black;
            // This overrides the mid widths set above; the fill starts at 1 pixel and p3 is sized
            // by Fill docking.
            p2.Width = 1;
            this.Width = 360;
            this.Height = 9;

            this.Resize += new EventHandler(Shove_ProState_Resize);
        }

        void Shove_ProState_Resize(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(transfer_value.Text))
            {
                this.GoWidth = 0;
                return;
            }
            if (_Convert.StrToDouble(transfer_value.Text.TrimEnd('%'), 0) >= 100)
            {
                this.GoWidth = this.Width;
                return;
            }
            try
            {
                // Rounds up. At 37% and a width of 360, h is 13320, which leaves remainder 20, so
                // the width becomes 133 + 1 = 134. Any exception here or in the setter is ignored.
                double h = _Convert.StrToDouble(transfer_value.Text.TrimEnd('%'), 0) * this.Width;
                if (h % 100 > 0)
                    this.GoWidth = (int)(h / 100) + 1;
                else
                    this.GoWidth = (int)(h / 100);
            }
            catch
            { }
        }

        public int GoWidth
        {
            set
            {
                p2.Width = value;
                // This is an integer percent of the whole control width, not of p3. For example,
                // 134 * 100 / 360 gives 37, so a resize keeps the same label.
                int evl = this.Width > 0 ? (p2.Width * 100) / this.Width : 0;
                if (transfer_value.Text == "0%")
                {
                    transfer_value.Visible = true;
                    p3.Controls.Add(transfer_value);
                    transfer_value.Top = Top_Value;
                    transfer_value.ForeColor = System.Drawing.Color.Black;
                    is_ok = false;
                }
                // This tests the text left by the previous set. Once the label reads 100%, each
                // later set only resizes the fill and keeps the label hidden.
                if (transfer_value.Text == "100%")
                {
                    transfer_value.Visible = false;
                    is_ok = true;
                    return;
                }
                // At 85% with a width of 360, the fill is 306 pixels wide. The label moves into p2
                // at Left 286 and turns white to show against the fill.
                if (evl > 80)
                {
                    transfer_value.Text = evl.ToString() + "%";
                    transfer_value.Left = this.GoWidth - 20;
                    transfer_value.Top = Top_Value;
                    transfer_value.ForeColor = System.Drawing.Color.White;
                    p2.Controls.Add(transfer_value);
                }
                else
                {
                    transfer_value.Visible = Display_Progress;
                    transfer_value.Text = evl.ToString() + "%";
                    // The label sits 6 pixels past the end of the fill, offset by p3's left
                    // position.
                    transfer_value.Left = p3.Left + this.GoWidth + 6;
                }
            }
            get { return p2.Width; }
        }

        /// <summary>
        /// Vertically centres the label within the control's height.
        /// </summary>
        public int Top_Value { get { return (this.Height - transfer_value.Height) / 2; } }

        public bool Is_Ok
        {
            get { return is_ok; }
        }

        /// <summary>
        /// Each of these four maps directly to one panel's width; P_Left_Mid reads the same value
        /// as GoWidth.
        /// </summary>
        public int P_Left
        {
            get { return p1.Width; }
            set { p1.Width = value; }
        }
        public int P_Left_Mid
        {
            get { return p2.Width; }
            set { p2.Width = value; }
        }
        public int P_Right_Mid
        {
            get { return p3.Width; }
            set { p3.Width = value; }
        }
        public int P_Right
        {
            get { return p4.Width; }
            set { p4.Width = value; }
        }


        /// <summary>
        /// This is read only in the constructor and in the at-or-below-80% path, so a change shows
        /// at the next GoWidth set.
        /// </summary>
        [DisplayName("Display Percent"), Category("样式控制")]
        public bool Display_Progress
        {
            get { return display_progress; }
            set { display_progress = value; }
        }

        public void Initialize()
        { }
    }
}
