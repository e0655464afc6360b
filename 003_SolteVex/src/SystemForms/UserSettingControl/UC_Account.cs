/*
 * Shows the signed-in user's number, name, identity and balance as four lines of one label. The
 * label is filled once, when the control loads, from a cloud lookup of the user's record.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 账户信息：当前用户的编号、名称、身份和云端账户余额。
    /// </summary>
    public class UC_Account : UserControl
    {
        private Label lbTitle;
        private Label lbInfo;

        public UC_Account()
        {
            InitializeComponent();
            this.Load += new EventHandler(UC_Account_Load);
        }

        private void UC_Account_Load(object sender, EventArgs e)
        {
            Users user = PublicValue.currentLoginedUser;
            string error;
            DataRow row = PublicFunction.Cloud_Get_User_UserInformation(user.ID, out error);
            // Balance is empty when the row is missing or has no balance column. A found row with
            // an empty balance shows 0, while a missing row shows the error text instead.
            string balance = row != null && row.Table.Columns.Contains("balance") ? row["balance"].ToString() : "";
            lbInfo.Text = "账户编号：" + user.ID + Environment.NewLine
                + "用户名：" + user.name + Environment.NewLine
                + "身份：" + PublicFunction.GetUserIdentity(user.default_identity) + Environment.NewLine
                + "账户余额：" + (row == null ? "获取失败 " + error : (string.IsNullOrEmpty(balance) ? "0" : balance) + " 元");
        }

        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.lbInfo = new Label();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Text = "账户信息";
            // 
            // lbInfo
            // 
            this.lbInfo.Font = new Font("微软雅黑", 9F);
            this.lbInfo.ForeColor = Color.FromArgb(114, 114, 114);
            this.lbInfo.Location = new Point(20, 50);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new Size(500, 120);
            // 
            // UC_Account
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbInfo);
            this.Name = "UC_Account";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
