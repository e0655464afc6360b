/*
 * A small topmost, borderless pale-yellow form that resizes its client area to fit the text set
 * through Tip, and opens without taking focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.ManageWebsite
{
    /// <summary>
    /// 网站下拉列表的鼠标提示：跟随鼠标显示网站所属企业名称的小窗体(无边框、不抢焦点、不显示在任务栏)。
    /// </summary>
    public class CtlCbListTip : Form
    {
        private Label labTip;

        public CtlCbListTip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 提示文字；窗体宽度随文字变化
        /// </summary>
        public string Tip
        {
            get { return this.labTip.Text; }
            set
            {
                this.labTip.Text = value;
                // The label sits at (4, 3), so adding 8 and 6 leaves the same margin on the far
                // sides.
                this.ClientSize = new Size(this.labTip.PreferredWidth + 8, this.labTip.PreferredHeight + 6);
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        private void InitializeComponent()
        {
            this.labTip = new Label();
            this.SuspendLayout();
            // 
            // labTip
            // 
            this.labTip.AutoSize = true;
            this.labTip.BackColor = Color.Transparent;
            this.labTip.Location = new Point(4, 3);
            this.labTip.Name = "labTip";
            // 
            // CtlCbListTip
            // 
            this.BackColor = Color.FromArgb(255, 255, 225);
            this.ClientSize = new Size(100, 20);
            this.Controls.Add(this.labTip);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CtlCbListTip";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
