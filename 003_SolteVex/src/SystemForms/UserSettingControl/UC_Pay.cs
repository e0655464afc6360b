/*
 * Recharge panel. Its button validates the amount, asks the message logic for a pay sequence and,
 * on success, opens the payment form modally over the hosting form. Two constructors accept either
 * settings form. Each sets only its own field, and the field that is non-null later picks the
 * payment form's constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 在线充值：向消息服务器申请充值序列号（create_user_pay_sequence），成功后打开支付窗体 FrmPayDisplay。
    /// </summary>
    public class UC_Pay : UserControl
    {
        private Label lbTitle;
        private Label lbMoney;
        private TextBox tbMoney;
        private Button btnPay;
        private Label lbMessage;
        private FrmApplicationDesk desk;
        private FrmDeskUserSetting userSetting;
        private FrmDeskSystemSetting systemSetting;

        public UC_Pay(FrmApplicationDesk desk, FrmDeskUserSetting frm)
        {
            InitializeComponent();
            this.desk = desk;
            this.userSetting = frm;
        }

        public UC_Pay(FrmApplicationDesk desk, FrmDeskSystemSetting frm)
        {
            InitializeComponent();
            this.desk = desk;
            this.systemSetting = frm;
        }

        private void btnPay_Click(object sender, EventArgs e)
        {
            double money;
            // Rejects text that is not a number and amounts of zero or below, so "abc", "0" and
            // "-5" all stop here with a message.
            if (!double.TryParse(tbMoney.Text.Trim(), out money) || money <= 0)
            {
                lbMessage.Text = "请输入正确的充值金额";
                return;
            }
            string sequence = "";
            string error = "";
            // A negative return counts as failure and shows the error text. Zero or above
            // continues to the payment form.
            if (PublicValue.messageLogics.create_user_pay_sequence(money, ref sequence, ref error) < 0)
            {
                lbMessage.Text = "充值失败：" + error;
                return;
            }
            lbMessage.Text = "";
            // The amount is passed on as the parsed double's text, so an input of "50.00" arrives
            // as "50".
            FrmPayDisplay pay = userSetting != null
                ? new FrmPayDisplay(desk, userSetting, money.ToString())
                : new FrmPayDisplay(desk, systemSetting, money.ToString());
            pay.ShowDialog(this.FindForm());
        }

        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.lbMoney = new Label();
            this.tbMoney = new TextBox();
            this.btnPay = new Button();
            this.lbMessage = new Label();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Text = "在线充值";
            // 
            // lbMoney
            // 
            this.lbMoney.AutoSize = true;
            this.lbMoney.Location = new Point(20, 58);
            this.lbMoney.Name = "lbMoney";
            this.lbMoney.Text = "充值金额（元）：";
            // 
            // tbMoney
            // 
            this.tbMoney.Location = new Point(130, 55);
            this.tbMoney.Name = "tbMoney";
            this.tbMoney.Size = new Size(120, 21);
            // 
            // btnPay
            // 
            this.btnPay.Location = new Point(260, 53);
            this.btnPay.Name = "btnPay";
            this.btnPay.Size = new Size(75, 25);
            this.btnPay.Text = "充 值";
            this.btnPay.Click += new EventHandler(this.btnPay_Click);
            // 
            // lbMessage
            // 
            this.lbMessage.ForeColor = Color.Red;
            this.lbMessage.Location = new Point(20, 90);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new Size(500, 40);
            // 
            // UC_Pay
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbMoney);
            this.Controls.Add(this.tbMoney);
            this.Controls.Add(this.btnPay);
            this.Controls.Add(this.lbMessage);
            this.Name = "UC_Pay";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
