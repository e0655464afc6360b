/*
 * Lets the logged-in user verify a mobile number in two steps: request a code sent to the phone,
 * then submit that code. The constructor takes the current user and prefills the phone box, and
 * Load disables every input when the number is already verified. A sent code starts a one-second
 * timer that counts the field i down and keeps the send button disabled until it reaches zero. A
 * successful verification updates the in-memory user, sets DialogResult to OK and closes the form.
 */
using System;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class SoftActive : FrmPopupWindowBase
    {
        /// <summary>
        /// Set once in the constructor and read by every handler below.
        /// </summary>
        Users user = null;

        public SoftActive()
        {
            InitializeComponent();
            try
            {
                user = PublicValue.currentLoginedUser;
                tbmobile.Text = user.mobile;
            }
            catch (Exception ex)
            {
                ShoveMessageBox box = new ShoveMessageBox(ex.ToString());
                box.ShowDialog();
            }
        }
        private void SoftActive_Load(object sender, EventArgs e)
        {
            // Verified users only see the notice, because both boxes and both buttons are
            // disabled.
            if (user.mobile_verified == true)
            {
                tbmobile.Enabled = false;
                tbActiveCode.Enabled = false;
                lblGetActiveCode.Enabled = false;
                lblActive.Enabled = false;
                weldeTix1.Enabled = false;
                weldeTix2.Enabled = false;
                lblActiveTip.Text = "您已经是激活状态，不需要再次激活。";
            }

        }

        private void lblGetActiveCode_Click(object sender, EventArgs e)
        {
            if (tbmobile.Text.Trim() == "")
            {
                lblSendTip.Text = "手机号码不能为空!";
                return;
            }
            if (!PublicFunction.IsValidMobileNo(tbmobile.Text.Trim()))
            {
                lblSendTip.Text = "输入的手机号码格式不正确!";
                return;
            }
            string message = "";
            // A negative return means failure, with the reason written into message; any other
            // value counts as sent.
            int iReturn = PublicValue.messageLogics.try_mobile_verify(this.user.ID, tbmobile.Text.Trim(), ref message);
            if (iReturn < 0)
            {
                lblSendTip.Text = message;
            }
            else
            {
                lblSendTip.Text = "激活码已发送到您的手机，请查收并在下面的文本框中进行激活验证。";
                //更新一下内存中的用户手机号码
                this.user.mobile = tbmobile.Text.Trim();
                weldeTix1.Enabled = false;
                // One tick per second drives the countdown shown on the send button.
                this.timer1.Interval = 1000;
                this.timer1.Start();
            }
        }
        /// <summary>
        /// Seconds left before another code can be requested; reset to 120 when the countdown ends.
        /// </summary>
        int i = 120;

        private void lblActive_Click(object sender, EventArgs e)
        {
            if (tbActiveCode.Text.Trim() == "")
            {
                lblActiveTip.Text = "激活码不能为空！";
                return;
            }
            string message = "";
            int iReturn = PublicValue.messageLogics.mobile_verify(this.user.ID, tbActiveCode.Text.Trim(), ref message);
            if (iReturn < 0)
            {
                lblActiveTip.Text = message;
            }
            else
            {
                //更改用户在内存中的手机验证标志。
                this.user.mobile = tbmobile.Text.Trim();
                this.user.mobile_verified = true;
                // The caller gets OK once the form closes.
                this.DialogResult = DialogResult.OK;
                ShoveMessageBox box = new ShoveMessageBox("恭喜您！犀牛云账号 激活成功，您可以使用本系统的全部功能了。", "系统信息", MessageBoxButtons.OK);
                box.ShowDialog();
                this.Close();
            }
        }
        private void btnCencel_HandleClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The text shows i before it is decremented, so the ticks read 120秒, 119秒 … 0秒, and
            // the 0 tick re-enables the button, 121 ticks in all.
            weldeTix1.Text = i.ToString() + "秒";
            if (i == 0)
            {
                this.timer1.Stop();
                i = 120;
                weldeTix1.Enabled = true;
                weldeTix1.Text = "重新获取";
                return;
            }
            else
            {
                i--;
            }
        }


    }
}
