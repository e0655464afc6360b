/*
 * Draws a horizontal progress bar from four image panels: fixed caps on the left and right, a
 * middle track that fills the rest, and inside the track a left-docked panel whose width is the
 * filled part. GoWidth sets that width and rewrites a percentage label, moving the label inside
 * the filled panel in white once the value passes 80%. Resizing the control recomputes GoWidth
 * from the percentage currently shown, so the bar keeps its proportion.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using TelviRen.SkinHelper;

namespace TelviRen
{
    public class Shove_ProState : Panel
    {
        Panel p1;
        Panel p2;
        Panel p3;
        Panel p4;
        Label transfer_value;
        bool is_ok = false;

        public Shove_ProState()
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

            // The caps are 2 pixels wide; the middle widths set here are overridden below by
            // p2.Width = 1 and by p3's Fill docking.
            P_Left = 2;
            P_Right = 2;
            P_Left_Mid = this.Width - P_Left - P_Right;
            P_Right_Mid = this.Width - P_Left - P_Right;

            this.Controls.Add(p1);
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
            transfer_value.BackColor = Color.Transparent;
            transfer_value.ForeColor = Color.Black;

            p2.Width = 1;
            this.Width = 360;
            this.Height = 9;

            // The handler is attached after the initial 360 by 9 size is set, so those assignments
            // do not trigger a recalculation.
            this.Resize += new EventHandler(Shove_ProState_Resize);
        }

        private void Shove_ProState_Resize(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(transfer_value.Text))
            {
                GoWidth = 0;
                return;
            }

            if (Shove._Convert.StrToDouble(transfer_value.Text.TrimEnd(new char[] { '%' }), 0) >= 100)
            {
                GoWidth = this.Width;
                return;
            }

            try
            {
                // Rounds up to whole pixels: at 37% and Width 360, 37 * 360 = 13320, which leaves
                // remainder 20 modulo 100, so GoWidth becomes 133 + 1 = 134.
                double my_pv = Shove._Convert.StrToDouble(transfer_value.Text.TrimEnd(new char[] { '%' }), 0) * this.Width;

                if (my_pv % 100 > 0)
                    GoWidth = (int)(my_pv / 100) + 1;
                else
                    GoWidth = (int)(my_pv / 100);
            }
            catch { }
        }

        #region Pronperty值操作

        public int GoWidth
        {
            get { return p2.Width; }
            set
            {
                p2.Width = value;

                // Guards the percentage division below against a zero-width control.
                if (this.Width == 0)
                    return;

                // Integer percent, truncated: 134 * 100 / 360 gives 37.
                int real_value = p2.Width * 100 / this.Width;

                // These tests read the label text before it is updated. A reading of 0% reattaches
                // the label to the track in black and clears Is_Ok, while a reading of 100% hides
                // the label, sets Is_Ok and returns, so later calls only change the bar width and
                // keep the label hidden.
                if (transfer_value.Text == "0%")
                {
                    transfer_value.Visible = true;
                    p3.Controls.Add(transfer_value);
                    transfer_value.Top = Top_Value;
                    transfer_value.ForeColor = Color.Black;
                    is_ok = false;
                }

                if (transfer_value.Text == "100%")
                {
                    transfer_value.Visible = false;
                    is_ok = true;
                    return;
                }

                // Above 80% the label moves into the filled panel, 20 pixels left of its right
                // edge, in white; otherwise it sits p3.Left + 6 pixels to the right of the fill
                // and its visibility follows Display_Progress.
                if (real_value > 80)
                {
                    transfer_value.Text = real_value.ToString() + "%";
                    transfer_value.Left = GoWidth - 20;
                    transfer_value.Top = Top_Value;
                    transfer_value.ForeColor = Color.White;
                    p2.Controls.Add(transfer_value);
                }
                else
                {
                    transfer_value.Visible = Display_Progress;
                    transfer_value.Text = real_value.ToString() + "%";
                    transfer_value.Left = p3.Left + this.GoWidth + 6;
                }
            }
        }

        public int Top_Value
        {
            // Vertical offset that centers the label within the control's height.
            get { return (this.Height - transfer_value.Height) / 2; }
        }

        public bool Is_Ok
        {
            get { return is_ok; }
        }

        public int P_Left                        //左侧尺寸。
        {
            get { return p1.Width; }
            set { p1.Width = value; }
        }
        public int P_Left_Mid                    //左侧中间。
        {
            get { return p2.Width; }
            set { p2.Width = value; }
        }
        public int P_Right_Mid                    //右侧中间。
        {
            get { return p3.Width; }
            set { p3.Width = value; }
        }
        public int P_Right                        //右侧尺寸。
        {
            get { return p4.Width; }
            set { p4.Width = value; }
        }

        bool display_progress = true;
        [DisplayName("Display Percent"), Category("样式控制")]
        public bool Display_Progress
        {
            get { return display_progress; }
            set { display_progress = value; }
        }

        #endregion

        public void Initialize()
        {
        }

    }
}
