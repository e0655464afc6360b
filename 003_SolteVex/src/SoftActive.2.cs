/*
 * A popup that lets the logged-in user send a verification code to their stored mobile number and
 * then activate the account with it. The constructor builds the controls and copies the current
 * user's mobile into a read-only box. The get-code handler validates that number, asks
 * messageLogics to send a code, shows how many sends remain today and starts a one-second
 * countdown that keeps the send button disabled. The activate handler submits the typed code and,
 * on success, flags the user as verified, reports it and closes with DialogResult.OK.
 */
using System;
 
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UControl.Detail;
using ICSharpCode.TextEditor.Document;
using System.Drawing.Drawing2D;
using System.Threading;
namespace SolteVex
{
    /// <summary>
    /// 软件激活及用户绑定手机号
    /// </summary>
    public class SoftActive : FrmPopupWindowBase
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Countdown seconds shown on weldeTix1 while resending is blocked; timer1_Tick resets it
        /// to 120 when it reaches zero.
        /// </summary>
        int i = 120;        //计时
        //该账号每天发送验证码的总次数
        int totalCount = 3;
        #region 控件
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox tbmobile;
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        /// <summary>
        /// The visible send and activate actions are weldeTix1 and weldeTix2, whose HandleClick
        /// events go to the two click handlers; pEdit and panel3 start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftActive));
            this.label1 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tbmobile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbActiveCode = new System.Windows.Forms.TextBox();
            this.lblActiveTip = new System.Windows.Forms.Label();
            this.lblSendTip = new System.Windows.Forms.Label();
            this.pEdit = new System.Windows.Forms.Panel();
            this.lblGetActiveCode = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblActive = new System.Windows.Forms.Label();
            this.weldeTix1 = new SolteVex.UControl.Detail.WeldeTix();
            this.weldeTix2 = new SolteVex.UControl.Detail.WeldeTix();
            this.panel1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pEdit.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Location = new System.Drawing.Point(-461, 15);
            this.labTitle.Size = new System.Drawing.Size(95, 12);
            this.labTitle.Text = "犀牛云账号 激活";
            // 
            // pContentTop
            // 
            this.pContentTop.Size = new System.Drawing.Size(456, 31);
            // 
            // pContentButtom
            // 
            this.pContentButtom.Location = new System.Drawing.Point(7, 197);
            this.pContentButtom.Size = new System.Drawing.Size(436, 45);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pClient_left_center.Size = new System.Drawing.Size(27, 217);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pBottom.Location = new System.Drawing.Point(7, 242);
            this.pBottom.Size = new System.Drawing.Size(450, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pLeftBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pLeftBottom.Location = new System.Drawing.Point(0, 242);
            this.pLeftBottom.Size = new System.Drawing.Size(27, 9);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightBottom.Location = new System.Drawing.Point(436, 242);
            this.pRightBottom.Size = new System.Drawing.Size(27, 9);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pRightContent.Location = new System.Drawing.Point(436, 31);
            this.pRightContent.Size = new System.Drawing.Size(27, 212);
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(401, 0);
            this.pbClose.Size = new System.Drawing.Size(42, 34);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pTitle.Controls.Add(this.label3);
            this.pTitle.Size = new System.Drawing.Size(443, 41);
            this.pTitle.Controls.SetChildIndex(this.pbLog, 0);
            this.pTitle.Controls.SetChildIndex(this.labTitle, 0);
            this.pTitle.Controls.SetChildIndex(this.pbClose, 0);
            this.pTitle.Controls.SetChildIndex(this.label3, 0);
            // 
            // btnCencel
            // 
            this.btnCencel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnCencel.Location = new System.Drawing.Point(344, 15);
            this.btnCencel.Size = new System.Drawing.Size(86, 24);
            this.btnCencel.Text = "关　闭";
            this.btnCencel.HandleClick += new System.EventHandler<System.EventArgs>(this.btnCencel_HandleClick);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnConfirm.Location = new System.Drawing.Point(235, 15);
            this.btnConfirm.Size = new System.Drawing.Size(86, 24);
            this.btnConfirm.Visible = false;
            // 
            // pbLog
            // 
            this.pbLog.Location = new System.Drawing.Point(-459, 8);
            this.pbLog.Size = new System.Drawing.Size(36, 16);
            // 
            // pContent
            // 
            this.pContent.Controls.Add(this.panel1);
            this.pContent.Controls.Add(this.weldeTix2);
            this.pContent.Controls.Add(this.weldeTix1);
            this.pContent.Controls.Add(this.label1);
            this.pContent.Controls.Add(this.panel4);
            this.pContent.Controls.Add(this.label2);
            this.pContent.Controls.Add(this.panel2);
            this.pContent.Controls.Add(this.lblActiveTip);
            this.pContent.Controls.Add(this.lblSendTip);
            this.pContent.Controls.Add(this.pEdit);
            this.pContent.Controls.Add(this.panel3);
            this.pContent.Location = new System.Drawing.Point(0, 33);
            this.pContent.Size = new System.Drawing.Size(443, 173);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label1.Location = new System.Drawing.Point(39, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "手机号码：";
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::SolteVex.Properties.Resources.client_textbox_back;
            this.panel4.Controls.Add(this.tbmobile);
            this.panel4.Location = new System.Drawing.Point(120, 21);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(191, 22);
            this.panel4.TabIndex = 25;
            // 
            // tbmobile
            // 
            this.tbmobile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbmobile.Enabled = false;
            this.tbmobile.Location = new System.Drawing.Point(3, 4);
            this.tbmobile.Name = "tbmobile";
            this.tbmobile.ReadOnly = true;
            this.tbmobile.Size = new System.Drawing.Size(185, 14);
            this.tbmobile.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label2.Location = new System.Drawing.Point(49, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 28;
            this.label2.Text = "激活码：";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.client_textbox_back;
            this.panel2.Controls.Add(this.tbActiveCode);
            this.panel2.Location = new System.Drawing.Point(120, 94);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(191, 22);
            this.panel2.TabIndex = 29;
            // 
            // tbActiveCode
            // 
            this.tbActiveCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbActiveCode.Location = new System.Drawing.Point(3, 5);
            this.tbActiveCode.Name = "tbActiveCode";
            this.tbActiveCode.Size = new System.Drawing.Size(187, 14);
            this.tbActiveCode.TabIndex = 1;
            // 
            // lblActiveTip
            // 
            this.lblActiveTip.AutoSize = true;
            this.lblActiveTip.ForeColor = System.Drawing.Color.Crimson;
            this.lblActiveTip.Location = new System.Drawing.Point(124, 121);
            this.lblActiveTip.Name = "lblActiveTip";
            this.lblActiveTip.Size = new System.Drawing.Size(0, 12);
            this.lblActiveTip.TabIndex = 31;
            // 
            // lblSendTip
            // 
            this.lblSendTip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSendTip.AutoSize = true;
            this.lblSendTip.ForeColor = System.Drawing.Color.Crimson;
            this.lblSendTip.Location = new System.Drawing.Point(69, 51);
            this.lblSendTip.Name = "lblSendTip";
            this.lblSendTip.Size = new System.Drawing.Size(0, 12);
            this.lblSendTip.TabIndex = 32;
            // 
            // pEdit
            // 
            this.pEdit.BackgroundImage = global::SolteVex.Properties.Resources.lan_1;
            this.pEdit.Controls.Add(this.lblGetActiveCode);
            this.pEdit.Location = new System.Drawing.Point(317, 19);
            this.pEdit.Name = "pEdit";
            this.pEdit.Size = new System.Drawing.Size(93, 22);
            this.pEdit.TabIndex = 39;
            this.pEdit.Visible = false;
            // 
            // lblGetActiveCode
            // 
            this.lblGetActiveCode.AutoSize = true;
            this.lblGetActiveCode.BackColor = System.Drawing.Color.Transparent;
            this.lblGetActiveCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblGetActiveCode.ForeColor = System.Drawing.Color.White;
            this.lblGetActiveCode.Location = new System.Drawing.Point(4, 5);
            this.lblGetActiveCode.Name = "lblGetActiveCode";
            this.lblGetActiveCode.Size = new System.Drawing.Size(65, 12);
            this.lblGetActiveCode.TabIndex = 0;
            this.lblGetActiveCode.Text = "获取激活码";
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::SolteVex.Properties.Resources.lan_1;
            this.panel3.Controls.Add(this.lblActive);
            this.panel3.Location = new System.Drawing.Point(317, 94);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(93, 22);
            this.panel3.TabIndex = 40;
            this.panel3.Visible = false;
            // 
            // lblActive
            // 
            this.lblActive.AutoSize = true;
            this.lblActive.BackColor = System.Drawing.Color.Transparent;
            this.lblActive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblActive.ForeColor = System.Drawing.Color.White;
            this.lblActive.Location = new System.Drawing.Point(11, 5);
            this.lblActive.Name = "lblActive";
            this.lblActive.Size = new System.Drawing.Size(53, 12);
            this.lblActive.TabIndex = 0;
            this.lblActive.Text = "立即激活";
            // 
            // weldeTix1
            // 
            this.weldeTix1.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix1.BgCenter = global::SolteVex.Properties.Resources.btn_center;
            this.weldeTix1.BgCenterHover = global::SolteVex.Properties.Resources.btn_center_2;
            this.weldeTix1.BgLeft = global::SolteVex.Properties.Resources.btn_left;
            this.weldeTix1.BgLeftHover = global::SolteVex.Properties.Resources.btn_left_2;
            this.weldeTix1.BgRight = global::SolteVex.Properties.Resources.btn_login_right;
            this.weldeTix1.BgRightHover = global::SolteVex.Properties.Resources.btn_login_right_2;
            this.weldeTix1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.weldeTix1.FontHoverColor = System.Drawing.Color.White;
            this.weldeTix1.FontLeaveColor = System.Drawing.Color.White;
            this.weldeTix1.ForeColor = System.Drawing.Color.Black;
            this.weldeTix1.Location = new System.Drawing.Point(317, 19);
            this.weldeTix1.Name = "weldeTix1";
            this.weldeTix1.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.weldeTix1.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix1.setFontColor = System.Drawing.Color.Black;
            this.weldeTix1.Size = new System.Drawing.Size(114, 24);
            this.weldeTix1.TabIndex = 41;
            this.weldeTix1.Text = "获取激活码";
            this.weldeTix1.HandleClick += new System.EventHandler<System.EventArgs>(this.lblGetActiveCode_Click);
            // 
            // weldeTix2
            // 
            this.weldeTix2.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix2.BgCenter = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgCenter")));
            this.weldeTix2.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgCenterHover")));
            this.weldeTix2.BgLeft = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgLeft")));
            this.weldeTix2.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgLeftHover")));
            this.weldeTix2.BgRight = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgRight")));
            this.weldeTix2.BgRightHover = ((System.Drawing.Image)(resources.GetObject("weldeTix2.BgRightHover")));
            this.weldeTix2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.weldeTix2.FontHoverColor = System.Drawing.Color.Black;
            this.weldeTix2.FontLeaveColor = System.Drawing.Color.Black;
            this.weldeTix2.ForeColor = System.Drawing.Color.Black;
            this.weldeTix2.Location = new System.Drawing.Point(317, 94);
            this.weldeTix2.Name = "weldeTix2";
            this.weldeTix2.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.weldeTix2.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix2.setFontColor = System.Drawing.Color.Black;
            this.weldeTix2.Size = new System.Drawing.Size(114, 24);
            this.weldeTix2.TabIndex = 41;
            this.weldeTix2.Text = "立即激活";
            this.weldeTix2.HandleClick += new System.EventHandler<System.EventArgs>(this.lblActive_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Image = global::SolteVex.Properties.Resources.client_vr_bgline;
            this.panel1.InitialImage = null;
            this.panel1.Location = new System.Drawing.Point(6, 68);
            this.panel1.Margin = new System.Windows.Forms.Padding(17, 0, 0, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(305, 2);
            this.panel1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.panel1.TabIndex = 7;
            this.panel1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(14, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 17);
            this.label3.TabIndex = 7;
            this.label3.Text = "账号激活";
            // 
            // SoftActive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(12)))), ((int)(((byte)(86)))), ((int)(((byte)(133)))));
            this.ClientSize = new System.Drawing.Size(443, 251);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoftActive";
            this.Text = "犀牛云账号 激活";
            this.Load += new System.EventHandler(this.SoftActive_Load);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pEdit.ResumeLayout(false);
            this.pEdit.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.ResumeLayout(false);

        }

        private Users user;

        #region
        public SoftActive()
        {

            InitializeComponent();
            try
            {

                // Any failure while reading the user or its mobile is shown in a message box with
                // the exception text, and the form is still created.
                user = PublicValue.currentLoginedUser;
                tbmobile.Text = user.mobile;
            }
            catch (Exception ex)
            {
                ShoveMessageBox message = new ShoveMessageBox(ex.ToString());
                message.ShowDialog();
            }

        }
        #endregion

        private void SoftActive_Load(object sender, EventArgs e)
        {
            if (user.mobile_verified)
            {
                tbmobile.Enabled = false;
                tbActiveCode.Enabled = false;
                lblGetActiveCode.Enabled = false;
                lblActive.Enabled = false;
                lblActiveTip.Text = "您已经是激活状态，不需要再次激活。";
            }

        }

        private void lblGetActiveCode_Click(object sender, EventArgs e)
        {
            string sSucceeful = string.Empty;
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
            string sMessage="";
            // A negative result means the code was not sent, and sMessage holds the reason;
            // otherwise the result drives the remaining-count text below.
            int _return = PublicValue.messageLogics.try_mobile_verify(user.ID, tbmobile.Text.Trim(), ref sMessage);
            if (_return < 0)
            {
                lblSendTip.Text = sMessage;
                return;
            }
            PublicFunction.Record("手机激活", "验证码已发送");
            if (_return == 2)
            {
                sSucceeful = "此账号今日剩余可发送验证码次数已用完";
            }
            else 
            {
                // For example, a result of 0 gives 3 - (0 + 1) = 2 sends left and 1 gives 1, while
                // 2 is handled above as the limit being reached.
                sSucceeful = "此账号今日剩余可发送验证码次数为" + (totalCount - (_return + 1)) + "次";
            }
            lblSendTip.Text = string.Format("验证码已发送到您的手机，{0}",sSucceeful);
            user.mobile = tbmobile.Text.Trim();
            // The button stays disabled until timer1_Tick counts i down to zero, which is about
            // 121 one-second ticks.
            weldeTix1.Enabled = false;
            timer1.Interval = 1000;
            timer1.Start();

        }

        private void lblActive_Click(object sender, EventArgs e)
        {
            if (tbActiveCode.Text.Trim() == "")
            {
                lblActiveTip.Text = "验证码不能为空！";
                return;
            }
            string message = "";
            // A negative result means the code was rejected, and message holds the text shown
            // under the code box.
            int _return = PublicValue.messageLogics.mobile_verify(user.ID, tbActiveCode.Text.Trim(), ref message);
            if (_return < 0)
            {
                lblActiveTip.Text = message;
                return;
            }
            user.mobile = tbmobile.Text.Trim();
            user.mobile_verified = true;
            this.DialogResult = DialogResult.OK;
            ShoveMessageBox box = new ShoveMessageBox("恭喜您！犀牛云账号 激活成功，您可以使用本系统的全部功能了。", "系统信息", MessageBoxButtons.OK);
            box.ShowDialog();

            if (FrmApplicationDesk.m_FrmApp != null)
            {
                bool mobileVerified = PublicValue.currentLoginedUser.mobile_verified;
            }
            this.Close();
        }

        private void btnCencel_HandleClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private Label label2;
        private Panel panel2;
        private TextBox tbActiveCode;
        private Label lblActiveTip;
        private Label lblSendTip;
        private Panel pEdit;
        private Label lblGetActiveCode;
        private Panel panel3;
        private Label lblActive;
        private UControl.Detail.WeldeTix weldeTix2;
        private UControl.Detail.WeldeTix weldeTix1;
        private PictureBox panel1;
        private System.Windows.Forms.Timer timer1;
        private Label label3;
        //倒计时
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each tick shows the current value before decrementing, so the display runs from 120
            // down to 0 and then changes to "重新获取".
            weldeTix1.Text = i.ToString() + "秒";
            if (i == 0)
            {
                timer1.Stop();
                i = 120;
                weldeTix1.Enabled = true;
                weldeTix1.Text = "重新获取";

            }
            else
            {
                i--;
            }
        }

     
    }
}
