/*
 * Static help panel with a bold title and a three-point text about completing payment, delayed
 * balance updates and retrying. It has no event handlers and builds its two labels directly in the
 * constructor.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 充值帮助：支付遇到问题时的说明。
    /// </summary>
    public class UC_PayHelp : UserControl
    {
        private Label lbTitle;
        private Label lbHelp;

        public UC_PayHelp()
        {
            this.lbTitle = new Label();
            this.lbHelp = new Label();
            // Layout is suspended while the labels are configured and added, then resumed at the
            // end so the control lays out once.
            this.SuspendLayout();
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Text = "充值帮助";
            this.lbHelp.Location = new Point(20, 50);
            this.lbHelp.Name = "lbHelp";
            this.lbHelp.Size = new Size(540, 150);
            this.lbHelp.Text = "1. 充值在打开的支付页面中完成，完成后请回到本窗口点击“已完成支付”。\r\n"
                + "2. 支付成功后账户余额可能稍后才更新，请在“账户信息”中查看。\r\n"
                + "3. 支付未完成时账户不会扣款，可以重新充值。";
            this.BackColor = Color.White;
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbHelp);
            this.Name = "UC_PayHelp";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
