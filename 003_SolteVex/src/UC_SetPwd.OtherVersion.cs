/*
 * Runs the password-change panel. Either settings form can construct it; that form is kept as the
 * owner and handles the Cancel click through its GoBack method. The confirm click runs a chain of
 * checks over the three masked text boxes. Only when every check passes is the change sent through
 * PublicValue.messageLogics for the logged-in user, and the boxes are emptied only when that call
 * reports success.
 */
using System;
using System.Windows.Forms;
using SolteVex.UControl;

namespace SolteVex
{
    public partial class UC_SetPwd : UserControl
    {
        public UC_SetPwd(FrmDeskUserSetting frm)
        {
            // Only the field for the form passed in is set; the other owner field stays null. The
            // Cancel wiring below reads this field, so it has to be assigned first.
            _frmDeskUserSetting = frm;           
            InitializeComponent();
            // Masking is set after InitializeComponent because the text boxes do not exist until
            // it has run.
            tbOldPass.PasswordChar = '*';
            tbNewPass.PasswordChar = '*';
            tbConfirmPass.PasswordChar = '*';
            bt_change_password.HandleClick += new EventHandler<EventArgs>(bt_change_password_HandleClick);
            bt_SetPwd_Cancel.HandleClick += new EventHandler<EventArgs>(_frmDeskUserSetting.GoBack);
        }
        public UC_SetPwd(FrmDeskSystemSetting frm)
        {
            _frmDeskSystemSettting = frm;
            InitializeComponent();
            tbOldPass.PasswordChar = '*';
            tbNewPass.PasswordChar = '*';
            tbConfirmPass.PasswordChar = '*';
            bt_change_password.HandleClick += new EventHandler<EventArgs>(bt_change_password_HandleClick);
            bt_SetPwd_Cancel.HandleClick += new EventHandler<EventArgs>(_frmDeskSystemSettting.GoBack);
        }
        /// <summary>
        /// Every space character is removed before checking, so " ab c1 23" is treated as "abc123".
        /// The checks run in a fixed order, and the first failure shows a modal notice and stops.
        /// </summary>
        private void bt_change_password_HandleClick(object sender, EventArgs e)
        {
            //设置密码
            string oldpassword = tbOldPass.Text.Replace(" ", "");
            string newpassword = tbNewPass.Text.Replace(" ", "");
            string confirmpassword = tbConfirmPass.Text.Replace(" ", "");
            ShoveMessageBox myMessageBox = null;
            if (string.IsNullOrEmpty(oldpassword))
            {
                myMessageBox = new ShoveMessageBox("原密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                myMessageBox.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(newpassword))
            {
                myMessageBox = new ShoveMessageBox("新密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                myMessageBox.ShowDialog();
                return;
            }

            // The new password's format is checked before the confirmation, so an invalid new
            // password is reported even when the confirmation box is empty.
            if (!PublicFunction.IsValidPassWord(newpassword))
            {
                myMessageBox = new ShoveMessageBox("密码由6-16位字母+数字组成,区分大小写!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                myMessageBox.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(confirmpassword))
            {
                myMessageBox = new ShoveMessageBox("确认密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                myMessageBox.ShowDialog();
                return;
            }

            if (confirmpassword != newpassword)
            {
                myMessageBox = new ShoveMessageBox("确认密码和新密码不一致!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                myMessageBox.ShowDialog();
                return;
            }

            string message = "";
            // A negative return means failure, and the reason comes back through message. Zero or
            // any positive value is taken as success.
            int re = PublicValue.messageLogics.set_password(PublicValue.currentLoginedUser.ID, oldpassword, newpassword, ref message);
            if (re < 0)
            {
                myMessageBox = new ShoveMessageBox(message, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                myMessageBox.ShowDialog();
            }
            else
            {
                myMessageBox = new ShoveMessageBox("修改成功!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
                myMessageBox.ShowDialog();
                // The boxes are cleared only here, so after a failed change the user's entries
                // stay for correction.
                tbConfirmPass.Text = "";
                tbOldPass.Text = "";
                tbNewPass.Text = "";
            }
        }
    }
}
