/*
 * Form for creating a user under the signed-in account. The create button validates the inputs in
 * order, calls the message logic with the owner's id and company name, and reports the new id or
 * the error in a red label. The back button is wired in the constructor straight to the host
 * form's GoBack handler, for either settings form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex
{
    /// <summary>
    /// 创建用户：在当前账户下建一个软件使用者（消息服务器 create_soft_user）。
    /// </summary>
    public class UC_AddUser : UserControl
    {
        private Label lbTitle;
        private Label lbName;
        private Label lbPass;
        private Label lbConfirm;
        private Label lbEmail;
        private Label lbMobile;
        private TextBox tbName;
        private TextBox tbPass;
        private TextBox tbConfirm;
        private TextBox tbEmail;
        private TextBox tbMobile;
        private Button btnAdd;
        private Button btnBack;
        private Label lbMessage;
        private FrmApplicationDesk desk;

        public UC_AddUser(FrmDeskUserSetting frm, FrmApplicationDesk frmDesk)
        {
            InitializeComponent();
            desk = frmDesk;
            btnBack.Click += new EventHandler(frm.GoBack);
        }

        public UC_AddUser(FrmDeskSystemSetting frm, FrmApplicationDesk frmDesk)
        {
            InitializeComponent();
            desk = frmDesk;
            btnBack.Click += new EventHandler(frm.GoBack);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The name is checked trimmed but the password is not, so a password of only spaces
            // passes.
            if (tbName.Text.Trim() == "" || tbPass.Text == "")
            {
                lbMessage.Text = "请填写用户名和密码";
                return;
            }
            if (tbPass.Text != tbConfirm.Text)
            {
                lbMessage.Text = "两次输入的密码不一致";
                return;
            }
            // Email is optional, and only non-blank input is format-checked.
            if (tbEmail.Text.Trim() != "" && !Shove._String.Valid.isEmail(tbEmail.Text.Trim()))
            {
                lbMessage.Text = "email格式错误";
                return;
            }
            Users owner = PublicValue.currentLoginedUser;
            long newUserId = -1;
            string error = "";
            // Blank strings and the value 1 fill the remaining parameters as given. newUserId
            // receives the created id.
            int result = PublicValue.messageLogics.create_soft_user(owner.ID, tbName.Text.Trim(), tbPass.Text, owner.company_name, tbEmail.Text.Trim(),
                "", tbMobile.Text.Trim(), 1, "", "", "", "", ref newUserId, ref error);
            if (result < 0)
            {
                lbMessage.Text = "创建用户失败：" + error;
                return;
            }
            lbMessage.Text = "用户创建成功，用户编号：" + newUserId;
            // Fields are cleared only after success, so a failed attempt can be corrected without
            // retyping.
            tbName.Text = tbPass.Text = tbConfirm.Text = tbEmail.Text = tbMobile.Text = "";
        }

        /// <summary>
        /// Places one caption and box pair at the given top, with the caption 3 pixels lower so its
        /// text lines up with the box.
        /// </summary>
        private void AddRow(Label label, TextBox box, string text, int top, bool password)
        {
            label.AutoSize = true;
            label.Location = new Point(20, top + 3);
            label.Text = text;
            box.Location = new Point(110, top);
            box.Size = new Size(200, 21);
            if (password) box.PasswordChar = '*';
            this.Controls.Add(label);
            this.Controls.Add(box);
        }

        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.lbName = new Label();
            this.lbPass = new Label();
            this.lbConfirm = new Label();
            this.lbEmail = new Label();
            this.lbMobile = new Label();
            this.tbName = new TextBox();
            this.tbPass = new TextBox();
            this.tbConfirm = new TextBox();
            this.tbEmail = new TextBox();
            this.tbMobile = new TextBox();
            this.btnAdd = new Button();
            this.btnBack = new Button();
            this.lbMessage = new Label();
            this.SuspendLayout();
            this.lbTitle.AutoSize = true;
            this.lbTitle.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.lbTitle.ForeColor = Color.FromArgb(0, 53, 100);
            this.lbTitle.Location = new Point(20, 15);
            this.lbTitle.Text = "创建用户";
            this.Controls.Add(this.lbTitle);
            AddRow(this.lbName, this.tbName, "用户名：", 50, false);
            AddRow(this.lbPass, this.tbPass, "密码：", 80, true);
            AddRow(this.lbConfirm, this.tbConfirm, "确认密码：", 110, true);
            AddRow(this.lbEmail, this.tbEmail, "邮箱：", 140, false);
            AddRow(this.lbMobile, this.tbMobile, "手机：", 170, false);
            this.btnAdd.Location = new Point(110, 205);
            this.btnAdd.Size = new Size(75, 25);
            this.btnAdd.Text = "创 建";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnBack.Location = new Point(200, 205);
            this.btnBack.Size = new Size(75, 25);
            this.btnBack.Text = "返 回";
            this.lbMessage.ForeColor = Color.Red;
            this.lbMessage.Location = new Point(20, 240);
            this.lbMessage.Size = new Size(500, 40);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.lbMessage);
            this.BackColor = Color.White;
            this.Name = "UC_AddUser";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
