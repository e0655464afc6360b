/*
 * Backs the change-password panel. Whichever settings form constructs it becomes the owner and
 * receives the Cancel click through its GoBack handler. The confirm click validates the old, new
 * and repeated passwords in a fixed order, and each failed check shows a modal notice and returns
 * at once. When all checks pass, set_password is called with the current logged-in user's ID. Its
 * result decides between an error notice that carries the returned text and a success notice
 * followed by clearing the inputs.
 */
using System;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class UC_SetPwd : UserControl
    {
        /// <summary>
        /// Set only by the user-settings constructor; it is null when the control was built from
        /// system settings.
        /// </summary>
        private FrmDeskUserSetting _frmDeskUserSetting = null;

        /// <summary>
        /// Set only by the system-settings constructor; it is null when the control was built from
        /// user settings.
        /// </summary>
        private FrmDeskSystemSetting _frmDeskSystemSettting = null;

         /// <summary>
         /// 从用户设置面板加载密码修改
         /// </summary>
         /// <param name="frm"></param>
        public UC_SetPwd(FrmDeskUserSetting frm)
        {
            this._frmDeskUserSetting = frm;

            InitializeComponent();

            this.tbOldPass.PasswordChar = '*';
            this.tbNewPass.PasswordChar = '*';
            this.tbConfirmPass.PasswordChar = '*';

            this.bt_change_password.HandleClick += new EventHandler<EventArgs>(bt_change_password_HandleClick);
            // Cancel closes nothing itself; going back is left to the owner's GoBack. A null frm
            // would throw here, when its method is bound.
            this.bt_SetPwd_Cancel.HandleClick += new EventHandler<EventArgs>(this._frmDeskUserSetting.GoBack);
        }

        /// <summary>
        /// 系统设置中加载密码修改
        /// </summary>
        /// <param name="frm"></param>
        public UC_SetPwd(FrmDeskSystemSetting frm)
        {
            this._frmDeskSystemSettting = frm;

            InitializeComponent();

            this.tbOldPass.PasswordChar = '*';
            this.tbNewPass.PasswordChar = '*';
            this.tbConfirmPass.PasswordChar = '*';

            this.bt_change_password.HandleClick += new EventHandler<EventArgs>(bt_change_password_HandleClick);
            this.bt_SetPwd_Cancel.HandleClick += new EventHandler<EventArgs>(this._frmDeskSystemSettting.GoBack);
        }

        private void bt_change_password_HandleClick(object sender, EventArgs e)
        {
            // Only the plain space character is removed; tabs and other whitespace stay in the
            // value.
            string oldpass = this.tbOldPass.Text.Replace(" ", "");
            string newpass = this.tbNewPass.Text.Replace(" ", "");
            string confirmpass = this.tbConfirmPass.Text.Replace(" ", "");

            ShoveMessageBox xSytazaMessageBox;
            if (string.IsNullOrEmpty(oldpass))
            {
                xSytazaMessageBox = new ShoveMessageBox("原密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            if (string.IsNullOrEmpty(newpass))
            {
                xSytazaMessageBox = new ShoveMessageBox("新密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            // If the new password is empty the check above has already returned, so this format
            // test always sees at least one character.
            if (!PublicFunction.IsValidPassWord(newpass))
            {
                xSytazaMessageBox = new ShoveMessageBox("密码由6-16位字母+数字组成,区分大小写!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            if (string.IsNullOrEmpty(confirmpass))
            {
                xSytazaMessageBox = new ShoveMessageBox("确认密码不能为空!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            // Both values have already lost their spaces, so "abc 123" typed in one box matches
            // "abc123" in the other.
            if (confirmpass != newpass)
            {
                xSytazaMessageBox = new ShoveMessageBox("确认密码和新密码不一致!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            string outErr = "";
            int result = PublicValue.messageLogics.set_password(PublicValue.currentLoginedUser.ID, oldpass, newpass, ref outErr);
            // The text in outErr is shown unchanged. The inputs are left filled, so the user can
            // correct them and try again.
            if (result < 0)
            {
                xSytazaMessageBox = new ShoveMessageBox(outErr, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                xSytazaMessageBox.ShowDialog();
                return;
            }

            xSytazaMessageBox = new ShoveMessageBox("修改成功!", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.success);
            xSytazaMessageBox.ShowDialog();

            // Clearing happens only after the success notice is closed, because ShowDialog blocks
            // until then.
            this.tbConfirmPass.Text = "";
            this.tbOldPass.Text = "";
            this.tbNewPass.Text = "";

            return;
        }  
    }
}
