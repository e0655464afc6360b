/*
 * Shows a four-digit code and closes with DialogResult.Yes only when the user types that code, or
 * with Cancel from the cancel button. The constructor builds the labels and text box inside the
 * base pContent panel and wires the base confirm and cancel buttons. btnConfirm_HandleClick does
 * the comparison and keeps the dialog open on a mismatch.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 重要操作（如删除网站）前的确认：显示一个随机验证码，输入一致时返回 DialogResult.Yes，取消时为 Cancel。
    /// </summary>
    public class SoftVerify : FrmPopupWindowBase
    {
        private Label lbTip;
        private Label lbCode;
        private TextBox tbCode;
        private string code;

        public SoftVerify()
        {
            this.Text = "操作确认";
            // Random.Next excludes its upper bound, so the code runs from 1000 to 9999 and is
            // always four digits, matching MaxLength 4 on tbCode.
            code = new Random().Next(1000, 10000).ToString();

            lbTip = new Label();
            lbTip.AutoSize = false;
            lbTip.Location = new Point(30, 16);
            lbTip.Size = new Size(340, 40);
            lbTip.Text = "此操作不可恢复。请输入右边的验证码确认：";
            lbCode = new Label();
            lbCode.AutoSize = true;
            lbCode.Font = new Font("Arial", 14F, FontStyle.Bold);
            lbCode.ForeColor = Color.FromArgb(200, 60, 40);
            lbCode.Location = new Point(200, 60);
            lbCode.Text = code;
            tbCode = new TextBox();
            tbCode.Location = new Point(30, 62);
            tbCode.Size = new Size(150, 22);
            tbCode.MaxLength = 4;
            this.pContent.Controls.Add(lbTip);
            this.pContent.Controls.Add(lbCode);
            this.pContent.Controls.Add(tbCode);
            // Brought to the front so they draw above anything the base form already placed in
            // pContent.
            lbTip.BringToFront();
            lbCode.BringToFront();
            tbCode.BringToFront();

            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnConfirm_HandleClick);
            this.btnCencel.HandleClick += delegate { this.DialogResult = DialogResult.Cancel; this.Close(); };
            // With no AcceptButton, pressing Enter does not confirm; the code must be confirmed by
            // clicking.
            this.AcceptButton = null;
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            // Leading and trailing spaces are trimmed before the exact string comparison, e.g. "
            // 4821 " matches 4821.
            if (tbCode.Text.Trim() != code)
            {
                ShoveMessageBox box = new ShoveMessageBox("验证码输入错误，请重新输入。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                box.ShowDialog(this);
                tbCode.Focus();
                return;
            }
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }
    }
}
