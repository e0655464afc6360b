namespace SolteVex
{
    partial class SoftActive
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pClient_left_center.Size = new System.Drawing.Size(27, 217);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pBottom.Location = new System.Drawing.Point(7, 242);
            this.pBottom.Size = new System.Drawing.Size(450, 9);
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pLeftBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pLeftBottom.Location = new System.Drawing.Point(0, 242);
            this.pLeftBottom.Size = new System.Drawing.Size(27, 9);
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
            this.pRightBottom.Location = new System.Drawing.Point(436, 242);
            this.pRightBottom.Size = new System.Drawing.Size(27, 9);
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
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
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(249, 249, 248);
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
            this.btnCencel.Text = "关\u3000闭";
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
            this.label1.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.label1.Location = new System.Drawing.Point(7, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "请输入手机号码：";
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = SolteVex.Properties.Resources.client_textbox_back;
            this.panel4.Controls.Add(this.tbmobile);
            this.panel4.Location = new System.Drawing.Point(120, 21);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(191, 22);
            this.panel4.TabIndex = 25;
            // 
            // tbmobile
            // 
            this.tbmobile.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbmobile.Location = new System.Drawing.Point(3, 4);
            this.tbmobile.Name = "tbmobile";
            this.tbmobile.Size = new System.Drawing.Size(185, 14);
            this.tbmobile.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.label2.Location = new System.Drawing.Point(19, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 17);
            this.label2.TabIndex = 28;
            this.label2.Text = "请输入激活码：";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = SolteVex.Properties.Resources.client_textbox_back;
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
            this.lblSendTip.AutoSize = true;
            this.lblSendTip.ForeColor = System.Drawing.Color.Crimson;
            this.lblSendTip.Location = new System.Drawing.Point(69, 51);
            this.lblSendTip.Name = "lblSendTip";
            this.lblSendTip.Size = new System.Drawing.Size(0, 12);
            this.lblSendTip.TabIndex = 32;
            // 
            // pEdit
            // 
            this.pEdit.BackgroundImage = SolteVex.Properties.Resources.lan_1;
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
            this.panel3.BackgroundImage = SolteVex.Properties.Resources.lan_1;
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
            this.weldeTix1.BgCenter = SolteVex.Properties.Resources.btn_center;
            this.weldeTix1.BgCenterHover = SolteVex.Properties.Resources.btn_center_2;
            this.weldeTix1.BgLeft = SolteVex.Properties.Resources.btn_left;
            this.weldeTix1.BgLeftHover = SolteVex.Properties.Resources.btn_left_2;
            this.weldeTix1.BgRight = SolteVex.Properties.Resources.btn_login_right;
            this.weldeTix1.BgRightHover = SolteVex.Properties.Resources.btn_login_right_2;
            this.weldeTix1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.weldeTix1.FontHoverColor = System.Drawing.Color.White;
            this.weldeTix1.FontLeaveColor = System.Drawing.Color.White;
            this.weldeTix1.ForeColor = System.Drawing.Color.White;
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
            this.panel1.Image = SolteVex.Properties.Resources.client_vr_bgline;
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
            this.BackColor = System.Drawing.Color.FromArgb(12, 86, 133);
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

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox tbmobile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox tbActiveCode;
        private System.Windows.Forms.Label lblActiveTip;
        private System.Windows.Forms.Label lblSendTip;
        private System.Windows.Forms.Panel pEdit;
        private System.Windows.Forms.Label lblGetActiveCode;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblActive;
        private SolteVex.UControl.Detail.WeldeTix weldeTix2;
        private SolteVex.UControl.Detail.WeldeTix weldeTix1;
        private System.Windows.Forms.PictureBox panel1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label label3;
    }
}
