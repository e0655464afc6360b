/*
 * Registration dialog that builds a two-column form of captions and text boxes, checks that both
 * password entries match, and asks PublicValue.messageLogics.create_soft_owner to create the
 * account. On success it copies the new ID, name and password into its public fields and closes
 * with OK. On failure the returned description is shown in red and the dialog stays open; Cancel
 * closes with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 注册新帐号：填写用户名、密码、公司、邮箱和手机，由消息服务器创建软件拥有者帐号。
    /// 成功后 eimsid、userName、password 是新帐号的资料，窗体返回 OK。
    /// </summary>
    public class UserRegister : FrmPopupWindowBase
    {
        /// <summary>
        /// Stays -1, and the two strings stay empty, unless registration succeeds, so callers read
        /// these only after DialogResult.OK.
        /// </summary>
        public long eimsid = -1;
        public string userName = "";
        public string password = "";

        private TextBox tbName;
        private TextBox tbPassword;
        private TextBox tbPassword2;
        private TextBox tbCompany;
        private TextBox tbEmail;
        private TextBox tbMobile;
        private Label lbError;

        public UserRegister()
        {
            this.labTitle.Text = "注册帐号";
            this.Text = "注册帐号";
            this.ClientSize = new Size(400, 330);
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.Dock = DockStyle.Fill;
            table.Padding = new Padding(20, 10, 20, 0);
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tbName = AddRow(table, "用户名");
            tbPassword = AddRow(table, "密码");
            tbPassword.PasswordChar = '●';
            tbPassword2 = AddRow(table, "确认密码");
            tbPassword2.PasswordChar = '●';
            tbCompany = AddRow(table, "公司名称");
            tbEmail = AddRow(table, "Email");
            tbMobile = AddRow(table, "手机");
            lbError = new Label();
            lbError.ForeColor = Color.Red;
            lbError.AutoSize = true;
            // Six AddRow calls leave RowCount at 6, so the error label goes in row 6, column 1,
            // under the text boxes.
            table.Controls.Add(lbError, 1, table.RowCount);
            this.pContent.Controls.Add(table);
            table.BringToFront();
            this.btnConfirm.Text = "注册";
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnConfirm_HandleClick);
            this.btnCencel.HandleClick += delegate { this.DialogResult = DialogResult.Cancel; this.Close(); };
        }

        private TextBox AddRow(TableLayoutPanel table, string caption)
        {
            Label lb = new Label();
            lb.Text = caption;
            lb.TextAlign = ContentAlignment.MiddleRight;
            lb.Dock = DockStyle.Fill;
            TextBox tb = new TextBox();
            tb.Dock = DockStyle.Fill;
            // Both controls go into the current last row before RowCount is raised: the first call
            // fills row 0, the second row 1, and so on.
            table.Controls.Add(lb, 0, table.RowCount);
            table.Controls.Add(tb, 1, table.RowCount);
            table.RowCount++;
            return tb;
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            // Only the password pair is compared here; empty or malformed values in the other
            // fields are left to the server call.
            if (tbPassword.Text != tbPassword2.Text)
            {
                lbError.Text = "两次输入的密码不一致。";
                return;
            }
            long soft_owner_id = -1;
            string error_description = "";
            // tbCompany.Text is passed in two argument positions. A negative return means failure,
            // and error_description then carries the message shown to the user.
            int re = PublicValue.messageLogics.create_soft_owner(tbName.Text, tbPassword.Text, tbCompany.Text, tbEmail.Text, "", tbMobile.Text,
                1, 0, tbCompany.Text, "", "", "", ref soft_owner_id, ref error_description);
            if (re < 0)
            {
                lbError.Text = error_description;
                return;
            }
            eimsid = soft_owner_id;
            userName = tbName.Text;
            password = tbPassword.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
