/*
 * Collects a user name, password and email and creates the account on Add. A missing field or a
 * failed call shows a red message and keeps the form open, and the role call runs only after
 * creation succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 添加用户弹窗：kind 1 建软件使用者，kind 2 建网站拥有者（都在 owner 的账户下，消息服务器 create_soft_user；
    /// siteId 大于 0 时再把新用户设为该网站的这一身份）。成功时 DialogResult 为 OK。
    /// </summary>
    public class FrmPopupUserAdd : FrmPopupWindowBase
    {
        private Users owner;
        private int kind;
        private long siteId;
        private TextBox tbName;
        private TextBox tbPass;
        private TextBox tbEmail;
        private Label lbMessage;

        public FrmPopupUserAdd(Users owner, int kind, long siteId)
        {
            this.owner = owner;
            this.kind = kind;
            this.siteId = siteId;
            InitializeComponent();
            this.Text = kind == 2 ? "添加网站拥有者" : "添加软件使用者";
            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnConfirm_HandleClick);
            this.btnCencel.HandleClick += new EventHandler<EventArgs>(btnCencel_HandleClick);
        }

        private void btnCencel_HandleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            // Only the name is trimmed, so a password made of spaces passes this check and is sent
            // as typed.
            if (tbName.Text.Trim() == "" || tbPass.Text == "")
            {
                lbMessage.Text = "请填写用户名和密码";
                return;
            }
            long newUserId = -1;
            string error = "";
            // A negative result means failure, with the reason returned through error; newUserId
            // is used only after success.
            if (PublicValue.messageLogics.create_soft_user(owner.ID, tbName.Text.Trim(), tbPass.Text, owner.company_name, tbEmail.Text.Trim(),
                "", "", 1, "", "", "", "", ref newUserId, ref error) < 0)
            {
                lbMessage.Text = "创建用户失败：" + error;
                return;
            }
            if (siteId > 0)
            {
                string xml = "";
                // 身份编号见 PublicFunction.GetUserIdentity：3 网站拥有者，2 软件使用者
                PublicValue.messageLogics.set_user_role(newUserId, siteId, (short)(kind == 2 ? 3 : 2), ref xml, ref error);
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Rows sit 30 pixels apart starting at top 15: name at 15, password at 45, email at 75,
        /// leaving the message label at 105.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbName = new TextBox();
            this.tbPass = new TextBox();
            this.tbEmail = new TextBox();
            this.lbMessage = new Label();
            this.pContent.SuspendLayout();
            this.SuspendLayout();
            int top = 15;
            foreach (object[] row in new object[][] { new object[] { "用户名：", this.tbName }, new object[] { "密码：", this.tbPass }, new object[] { "邮箱：", this.tbEmail } })
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new Point(60, top + 3);
                label.Text = (string)row[0];
                TextBox box = (TextBox)row[1];
                box.Location = new Point(140, top);
                box.Size = new Size(200, 21);
                this.pContent.Controls.Add(label);
                this.pContent.Controls.Add(box);
                top += 30;
            }
            this.tbPass.PasswordChar = '*';
            this.lbMessage.ForeColor = Color.Red;
            this.lbMessage.Location = new Point(60, top);
            this.lbMessage.Size = new Size(300, 20);
            this.pContent.Controls.Add(this.lbMessage);
            this.btnConfirm.Text = "添 加";
            this.Name = "FrmPopupUserAdd";
            this.pContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
