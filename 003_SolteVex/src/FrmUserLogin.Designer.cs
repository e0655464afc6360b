namespace SolteVex
{
    partial class FrmUserLogin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUserLogin));
            this.lblRegister = new System.Windows.Forms.Label();
            this.lblFindPass = new System.Windows.Forms.Label();
            this.picBanner = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btChange = new System.Windows.Forms.Button();
            this.picBottom = new System.Windows.Forms.PictureBox();
            this.lbsitecomList = new System.Windows.Forms.Panel();
            this.lbkeyboard = new System.Windows.Forms.Panel();
            this.tbEIMSID = new TelviRen.ShoveCheckTextBox();
            this.MenuId = new TelviRen.Controls.ShoveContextMenuStrip();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lb_title_min = new System.Windows.Forms.Label();
            this.lblClose = new System.Windows.Forms.Label();
            this.cbRember = new TelviRen.Controls.SytazaCheckBox();
            this.cbAutoLogin = new TelviRen.Controls.SytazaCheckBox();
            this.lblLoading = new System.Windows.Forms.Label();
            this.tbPwd = new TelviRen.ShoveCustomTextBox();
            this.panelTitle = new System.Windows.Forms.PictureBox();
            this.weldeTix2 = new SolteVex.UControl.Detail.WeldeTix();
            this.btok = new SolteVex.UControl.Detail.WeldeTix();
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTitle)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblRegister
            // 
            this.lblRegister.AutoSize = true;
            this.lblRegister.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.lblRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRegister.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lblRegister.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblRegister.Location = new System.Drawing.Point(293, 192);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Size = new System.Drawing.Size(56, 17);
            this.lblRegister.TabIndex = 6;
            this.lblRegister.Text = "注册账号";
            this.lblRegister.Click += new System.EventHandler(this.lblRegister_Click);
            // 
            // lblFindPass
            // 
            this.lblFindPass.AutoSize = true;
            this.lblFindPass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.lblFindPass.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblFindPass.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lblFindPass.ForeColor = System.Drawing.Color.OrangeRed;
            this.lblFindPass.Location = new System.Drawing.Point(293, 229);
            this.lblFindPass.Name = "lblFindPass";
            this.lblFindPass.Size = new System.Drawing.Size(56, 17);
            this.lblFindPass.TabIndex = 7;
            this.lblFindPass.Text = "找回密码";
            this.lblFindPass.Click += new System.EventHandler(this.lblFindPass_Click);
            // 
            // picBanner
            // 
            this.picBanner.BackColor = System.Drawing.Color.Transparent;
            this.picBanner.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picBanner.ErrorImage = null;
            this.picBanner.InitialImage = null;
            this.picBanner.Location = new System.Drawing.Point(333, 232);
            this.picBanner.Name = "picBanner";
            this.picBanner.Size = new System.Drawing.Size(1, 1);
            this.picBanner.TabIndex = 16;
            this.picBanner.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label1.Location = new System.Drawing.Point(137, 258);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 19;
            this.label1.Text = "记住密码";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label2.Location = new System.Drawing.Point(218, 257);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 19;
            this.label2.Text = "自动登录";
            // 
            // btChange
            // 
            this.btChange.Location = new System.Drawing.Point(423, 411);
            this.btChange.Name = "btChange";
            this.btChange.Size = new System.Drawing.Size(12, 23);
            this.btChange.TabIndex = 22;
            this.btChange.UseVisualStyleBackColor = true;
            // 
            // picBottom
            // 
            this.picBottom.BackColor = System.Drawing.SystemColors.Window;
            this.picBottom.BackgroundImage = global::SolteVex.Properties.Resources.login_bg_bottom;
            this.picBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.picBottom.Location = new System.Drawing.Point(0, 168);
            this.picBottom.Name = "picBottom";
            this.picBottom.Size = new System.Drawing.Size(390, 153);
            this.picBottom.TabIndex = 23;
            this.picBottom.TabStop = false;
            // 
            // lbsitecomList
            // 
            this.lbsitecomList.BackColor = System.Drawing.SystemColors.Window;
            this.lbsitecomList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbsitecomList.BackgroundImage")));
            this.lbsitecomList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lbsitecomList.Location = new System.Drawing.Point(274, 192);
            this.lbsitecomList.Name = "lbsitecomList";
            this.lbsitecomList.Size = new System.Drawing.Size(14, 18);
            this.lbsitecomList.TabIndex = 25;
            this.lbsitecomList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbsitecomList_MouseDown);
            this.lbsitecomList.MouseHover += new System.EventHandler(this.lbsitecomList_MouseHover);
            // 
            // lbkeyboard
            // 
            this.lbkeyboard.BackColor = System.Drawing.SystemColors.Window;
            this.lbkeyboard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbkeyboard.BackgroundImage")));
            this.lbkeyboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lbkeyboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbkeyboard.Location = new System.Drawing.Point(268, 227);
            this.lbkeyboard.Name = "lbkeyboard";
            this.lbkeyboard.Size = new System.Drawing.Size(20, 18);
            this.lbkeyboard.TabIndex = 26;
            this.lbkeyboard.Click += new System.EventHandler(this.lbkeyboard_Click);
            // 
            // tbEIMSID
            // 
            this.tbEIMSID.BackColor = System.Drawing.SystemColors.Window;
            this.tbEIMSID.BgText = "犀牛云账号/手机";
            this.tbEIMSID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbEIMSID.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tbEIMSID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.tbEIMSID.IsPassWord = false;
            this.tbEIMSID.Location = new System.Drawing.Point(147, 192);
            this.tbEIMSID.Name = "tbEIMSID";
            this.tbEIMSID.OnlyNumber = false;
            this.tbEIMSID.PassWordValue = '●';
            this.tbEIMSID.Size = new System.Drawing.Size(125, 16);
            this.tbEIMSID.TabIndex = 20;
            this.tbEIMSID.Text = "犀牛云账号/手机";
            this.tbEIMSID.TextTypes = TelviRen.ShoveCheckTextBox.EnumTextTypes.默认;
            this.tbEIMSID.TextChanged += new System.EventHandler(this.tbEIMSID_TextChanged);
            // 
            // MenuId
            // 
            this.MenuId.Arrow = System.Drawing.Color.Black;
            this.MenuId.AutoSize = false;
            this.MenuId.Back = System.Drawing.Color.White;
            this.MenuId.BackRadius = 4;
            this.MenuId.Base = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.MenuId.DropDownImageSeparator = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(197)))), ((int)(((byte)(197)))));
            this.MenuId.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MenuId.Fore = System.Drawing.Color.Black;
            this.MenuId.HoverFore = System.Drawing.Color.White;
            this.MenuId.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.MenuId.ItemAnamorphosis = false;
            this.MenuId.ItemBorder = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.MenuId.ItemBorderShow = false;
            this.MenuId.ItemHover = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.MenuId.ItemPressed = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.MenuId.ItemRadius = 4;
            this.MenuId.ItemRadiusStyle = TelviRen.RoundStyle.None;
            this.MenuId.ItemSplitter = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.MenuId.Name = "MenuId";
            this.MenuId.RadiusStyle = TelviRen.RoundStyle.All;
            this.MenuId.Size = new System.Drawing.Size(170, 26);
            this.MenuId.SkinAllColor = false;
            this.MenuId.TitleAnamorphosis = false;
            this.MenuId.TitleColor = System.Drawing.Color.White;
            this.MenuId.TitleRadius = 4;
            this.MenuId.TitleRadiusStyle = TelviRen.RoundStyle.None;
            this.MenuId.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.MenuId_Closing);
            // 
            // lb_title_min
            // 
            this.lb_title_min.BackColor = System.Drawing.Color.Transparent;
            this.lb_title_min.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_title_min.Image = global::SolteVex.Properties.Resources.system_client_login_min_0;
            this.lb_title_min.Location = new System.Drawing.Point(338, 6);
            this.lb_title_min.Name = "lb_title_min";
            this.lb_title_min.Size = new System.Drawing.Size(20, 20);
            this.lb_title_min.TabIndex = 11;
            this.lb_title_min.Text = "  ";
            this.lb_title_min.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lb_title_min, "最小化");
            this.lb_title_min.Click += new System.EventHandler(this.lb_title_min_Click);
            this.lb_title_min.MouseLeave += new System.EventHandler(this.label3_MouseLeave);
            this.lb_title_min.MouseHover += new System.EventHandler(this.label3_MouseHover);
            // 
            // lblClose
            // 
            this.lblClose.BackColor = System.Drawing.Color.Transparent;
            this.lblClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblClose.Image = global::SolteVex.Properties.Resources.sc_1;
            this.lblClose.Location = new System.Drawing.Point(362, 6);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(20, 20);
            this.lblClose.TabIndex = 11;
            this.lblClose.Text = "  ";
            this.lblClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.lblClose, "关闭");
            this.lblClose.Click += new System.EventHandler(this.lblClose_Click);
            this.lblClose.MouseLeave += new System.EventHandler(this.lblClose_MouseLeave);
            this.lblClose.MouseHover += new System.EventHandler(this.lblClose_MouseHover);
            // 
            // cbRember
            // 
            this.cbRember.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.cbRember.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbRember.BackgroundImage")));
            this.cbRember.Checked = false;
            this.cbRember.IsHightLight = false;
            this.cbRember.Location = new System.Drawing.Point(119, 258);
            this.cbRember.Name = "cbRember";
            this.cbRember.Size = new System.Drawing.Size(15, 15);
            this.cbRember.TabIndex = 27;
            this.cbRember.Click += new System.EventHandler(this.cbRember_CheckedChanged);
            // 
            // cbAutoLogin
            // 
            this.cbAutoLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.cbAutoLogin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbAutoLogin.BackgroundImage")));
            this.cbAutoLogin.Checked = false;
            this.cbAutoLogin.IsHightLight = false;
            this.cbAutoLogin.Location = new System.Drawing.Point(198, 258);
            this.cbAutoLogin.Name = "cbAutoLogin";
            this.cbAutoLogin.Size = new System.Drawing.Size(15, 15);
            this.cbAutoLogin.TabIndex = 28;
            this.cbAutoLogin.Click += new System.EventHandler(this.cbAutoLogin_CheckedChanged);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.lblLoading.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLoading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.lblLoading.Location = new System.Drawing.Point(0, 171);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Padding = new System.Windows.Forms.Padding(140, 45, 0, 0);
            this.lblLoading.Size = new System.Drawing.Size(388, 0);
            this.lblLoading.TabIndex = 29;
            this.lblLoading.Text = "正在登录，请稍等 ...";
            this.lblLoading.Visible = false;
            // 
            // tbPwd
            // 
            this.tbPwd.BackColor = System.Drawing.SystemColors.Window;
            this.tbPwd.BgText = "密码";
            this.tbPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbPwd.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tbPwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.tbPwd.IsPassWord = true;
            this.tbPwd.Location = new System.Drawing.Point(147, 228);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.OnlyNumber = false;
            this.tbPwd.PassWordValue = '●';
            this.tbPwd.Size = new System.Drawing.Size(117, 16);
            this.tbPwd.TabIndex = 21;
            this.tbPwd.Text = "密码";
            this.tbPwd.TextTypes = TelviRen.ShoveCustomTextBox.EnumTextTypes.Password;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.Transparent;
            this.panelTitle.Controls.Add(this.lb_title_min);
            this.panelTitle.Controls.Add(this.lblClose);
            this.panelTitle.Image = global::SolteVex.Properties.Resources.login_bg_22top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(390, 168);
            this.panelTitle.TabIndex = 12;
            this.panelTitle.TabStop = false;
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
            this.weldeTix2.Location = new System.Drawing.Point(335, 285);
            this.weldeTix2.Name = "weldeTix2";
            this.weldeTix2.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.weldeTix2.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix2.setFontColor = System.Drawing.Color.Black;
            this.weldeTix2.Size = new System.Drawing.Size(19, 24);
            this.weldeTix2.TabIndex = 18;
            this.weldeTix2.Text = "取 消";
            this.weldeTix2.Visible = false;
            this.weldeTix2.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix2_HandleClick);
            // 
            // btok
            // 
            this.btok.BackColor = System.Drawing.SystemColors.Window;
            this.btok.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btok.BgCenter = global::SolteVex.Properties.Resources.btn_login_center;
            this.btok.BgCenterHover = global::SolteVex.Properties.Resources.btn_login_center_2;
            this.btok.BgLeft = global::SolteVex.Properties.Resources.btn_login_left;
            this.btok.BgLeftHover = global::SolteVex.Properties.Resources.btn_login_left_2;
            this.btok.BgRight = global::SolteVex.Properties.Resources.btn_login_right;
            this.btok.BgRightHover = global::SolteVex.Properties.Resources.btn_login_right_2;
            this.btok.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btok.FontHoverColor = System.Drawing.Color.White;
            this.btok.FontLeaveColor = System.Drawing.Color.White;
            this.btok.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btok.Location = new System.Drawing.Point(119, 285);
            this.btok.Name = "btok";
            this.btok.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btok.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btok.setFontColor = System.Drawing.Color.Black;
            this.btok.Size = new System.Drawing.Size(152, 24);
            this.btok.TabIndex = 17;
            this.btok.Text = "登 录";
            this.btok.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix1_HandleClick);
            // 
            // FrmUserLogin
            // 
            this.AcceptButton = this.btChange;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(390, 321);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.tbPwd);
            this.Controls.Add(this.lblLoading);
            this.Controls.Add(this.cbAutoLogin);
            this.Controls.Add(this.cbRember);
            this.Controls.Add(this.tbEIMSID);
            this.Controls.Add(this.lbkeyboard);
            this.Controls.Add(this.lbsitecomList);
            this.Controls.Add(this.picBanner);
            this.Controls.Add(this.btChange);
            this.Controls.Add(this.weldeTix2);
            this.Controls.Add(this.btok);
            this.Controls.Add(this.lblFindPass);
            this.Controls.Add(this.lblRegister);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picBottom);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmUserLogin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(240)))));
            this.Activated += new System.EventHandler(this.FrmUserLogin_Activated);
            this.Load += new System.EventHandler(this.UserLogin_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pTitle_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.picBanner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTitle)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected internal System.Windows.Forms.Label lblRegister;
        protected internal System.Windows.Forms.Label lblFindPass;
        protected internal System.Windows.Forms.PictureBox picBanner;
        protected internal SolteVex.UControl.Detail.WeldeTix btok;
        protected internal SolteVex.UControl.Detail.WeldeTix weldeTix2;
        protected internal System.Windows.Forms.Label label1;
        protected internal System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btChange;
        public System.Windows.Forms.PictureBox picBottom;
        protected internal TelviRen.ShoveCheckTextBox tbEIMSID;
        private System.Windows.Forms.Panel lbsitecomList;
        private System.Windows.Forms.Panel lbkeyboard;
        private TelviRen.Controls.ShoveContextMenuStrip MenuId;
        private System.Windows.Forms.ToolTip toolTip1;
        protected internal TelviRen.Controls.SytazaCheckBox cbRember;
        protected internal TelviRen.Controls.SytazaCheckBox cbAutoLogin;
        private System.Windows.Forms.Label lblLoading;
        protected internal TelviRen.ShoveCustomTextBox tbPwd;
        private System.Windows.Forms.PictureBox panelTitle;
        protected internal System.Windows.Forms.Label lb_title_min;
        protected internal System.Windows.Forms.Label lblClose;
    }
}
