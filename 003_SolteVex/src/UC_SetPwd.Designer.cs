namespace SolteVex
{
    partial class UC_SetPwd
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_SetPwd));
            this.panel_C_SetPwd = new System.Windows.Forms.Panel();
            this.tbConfirmPass = new TelviRen.ShoveTextBox2();
            this.tbNewPass = new TelviRen.ShoveTextBox2();
            this.tbOldPass = new TelviRen.ShoveTextBox2();
            this.bt_SetPwd_Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.bt_change_password = new SolteVex.UControl.Detail.WeldeTix();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panel_C_SetPwd.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_C_SetPwd
            // 
            this.panel_C_SetPwd.Controls.Add(this.tbConfirmPass);
            this.panel_C_SetPwd.Controls.Add(this.tbNewPass);
            this.panel_C_SetPwd.Controls.Add(this.tbOldPass);
            this.panel_C_SetPwd.Controls.Add(this.bt_SetPwd_Cancel);
            this.panel_C_SetPwd.Controls.Add(this.bt_change_password);
            this.panel_C_SetPwd.Controls.Add(this.label9);
            this.panel_C_SetPwd.Controls.Add(this.label8);
            this.panel_C_SetPwd.Controls.Add(this.label7);
            this.panel_C_SetPwd.Controls.Add(this.panel6);
            this.panel_C_SetPwd.Controls.Add(this.label4);
            this.panel_C_SetPwd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_C_SetPwd.Location = new System.Drawing.Point(0, 0);
            this.panel_C_SetPwd.Name = "panel_C_SetPwd";
            this.panel_C_SetPwd.Size = new System.Drawing.Size(914, 557);
            this.panel_C_SetPwd.TabIndex = 42;
            // 
            // tbConfirmPass
            // 
            this.tbConfirmPass.BackgroundImage = SolteVex.Properties.Resources.textbox0;
            this.tbConfirmPass.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbConfirmPass.Location = new System.Drawing.Point(158, 134);
            this.tbConfirmPass.MaxLength = 50;
            this.tbConfirmPass.Name = "tbConfirmPass";
            this.tbConfirmPass.Padding = new System.Windows.Forms.Padding(6, 5, 6, 6);
            this.tbConfirmPass.Size = new System.Drawing.Size(158, 22);
            this.tbConfirmPass.TabIndex = 56;
            this.tbConfirmPass.Text = "";
            // 
            // tbNewPass
            // 
            this.tbNewPass.BackgroundImage = SolteVex.Properties.Resources.textbox0;
            this.tbNewPass.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbNewPass.Location = new System.Drawing.Point(158, 98);
            this.tbNewPass.MaxLength = 50;
            this.tbNewPass.Name = "tbNewPass";
            this.tbNewPass.Padding = new System.Windows.Forms.Padding(6, 5, 6, 6);
            this.tbNewPass.Size = new System.Drawing.Size(158, 22);
            this.tbNewPass.TabIndex = 55;
            this.tbNewPass.Text = "";
            // 
            // tbOldPass
            // 
            this.tbOldPass.BackgroundImage = SolteVex.Properties.Resources.textbox0;
            this.tbOldPass.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tbOldPass.Location = new System.Drawing.Point(158, 62);
            this.tbOldPass.MaxLength = 16;
            this.tbOldPass.Name = "tbOldPass";
            this.tbOldPass.Padding = new System.Windows.Forms.Padding(6, 5, 6, 6);
            this.tbOldPass.Size = new System.Drawing.Size(158, 22);
            this.tbOldPass.TabIndex = 54;
            this.tbOldPass.Text = "";
            // 
            // bt_SetPwd_Cancel
            // 
            this.bt_SetPwd_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.bt_SetPwd_Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgCenter")));
            this.bt_SetPwd_Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgCenterHover")));
            this.bt_SetPwd_Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgLeft")));
            this.bt_SetPwd_Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgLeftHover")));
            this.bt_SetPwd_Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgRight")));
            this.bt_SetPwd_Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_SetPwd_Cancel.BgRightHover")));
            this.bt_SetPwd_Cancel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.bt_SetPwd_Cancel.FontHoverColor = System.Drawing.Color.Black;
            this.bt_SetPwd_Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.bt_SetPwd_Cancel.Location = new System.Drawing.Point(265, 182);
            this.bt_SetPwd_Cancel.Name = "bt_SetPwd_Cancel";
            this.bt_SetPwd_Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.bt_SetPwd_Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_SetPwd_Cancel.setFontColor = System.Drawing.Color.Black;
            this.bt_SetPwd_Cancel.Size = new System.Drawing.Size(50, 20);
            this.bt_SetPwd_Cancel.TabIndex = 58;
            this.bt_SetPwd_Cancel.Text = "取  消";
            this.bt_SetPwd_Cancel.Visible = false;
            // 
            // bt_change_password
            // 
            this.bt_change_password.BackColor = System.Drawing.Color.Transparent;
            this.bt_change_password.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgCenter")));
            this.bt_change_password.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgCenterHover")));
            this.bt_change_password.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgLeft")));
            this.bt_change_password.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgLeftHover")));
            this.bt_change_password.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgRight")));
            this.bt_change_password.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_change_password.BgRightHover")));
            this.bt_change_password.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.bt_change_password.FontHoverColor = System.Drawing.Color.White;
            this.bt_change_password.FontLeaveColor = System.Drawing.Color.White;
            this.bt_change_password.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bt_change_password.Location = new System.Drawing.Point(158, 182);
            this.bt_change_password.Name = "bt_change_password";
            this.bt_change_password.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.bt_change_password.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_change_password.setFontColor = System.Drawing.Color.Black;
            this.bt_change_password.Size = new System.Drawing.Size(65, 25);
            this.bt_change_password.TabIndex = 57;
            this.bt_change_password.Text = "确  定";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(31, 135);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(113, 19);
            this.label9.TabIndex = 48;
            this.label9.Text = "再次输入新密码：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(83, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(61, 19);
            this.label8.TabIndex = 47;
            this.label8.Text = "新密码：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(83, 63);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(61, 19);
            this.label7.TabIndex = 46;
            this.label7.Text = "旧密码：";
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel6.Location = new System.Drawing.Point(99, 38);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(700, 1);
            this.panel6.TabIndex = 43;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.label4.Location = new System.Drawing.Point(29, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 19);
            this.label4.TabIndex = 42;
            this.label4.Text = "修改密码";
            // 
            // UC_SetPwd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel_C_SetPwd);
            this.Name = "UC_SetPwd";
            this.Size = new System.Drawing.Size(914, 557);
            this.panel_C_SetPwd.ResumeLayout(false);
            this.panel_C_SetPwd.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel_C_SetPwd;
        private TelviRen.ShoveTextBox2 tbConfirmPass;
        private TelviRen.ShoveTextBox2 tbNewPass;
        private TelviRen.ShoveTextBox2 tbOldPass;
        public SolteVex.UControl.Detail.WeldeTix bt_SetPwd_Cancel;
        public SolteVex.UControl.Detail.WeldeTix bt_change_password;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label4;
    }
}
