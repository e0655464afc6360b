namespace SolteVex
{
    partial class UC_BaseInfo
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_BaseInfo));
            this.panel_C_BaseInfo = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.rbt_BaseInfo_girl = new TelviRen.Controls.SytazaRadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.rbt_BaseInfo_boy = new TelviRen.Controls.SytazaRadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.pl_BaseInfo_NeedActive_Show = new System.Windows.Forms.Panel();
            this.lbl_isEmailVerify = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tb_baseInfo_CompanyName = new TelviRen.ShoveTextBox2();
            this.lbCompanyName = new System.Windows.Forms.Label();
            this.label_eimssoftId = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pl_BaseInfo_NeedActive = new System.Windows.Forms.Panel();
            this.label37 = new System.Windows.Forms.Label();
            this.lb_BaseInfo_NoActive = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.lb_BaseInfo_Actived = new System.Windows.Forms.Label();
            this.tb_baseInfo_UserName = new TelviRen.ShoveTextBox2();
            this.lbUserName = new System.Windows.Forms.Label();
            this.bt_baseInfo_Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.bt_baseInfo_Submit = new SolteVex.UControl.Detail.WeldeTix();
            this.lb_baseInfo_EIMSID = new System.Windows.Forms.Label();
            this.lb_baseInfo_UserLimit = new System.Windows.Forms.Label();
            this.tb_baseInfo_Address = new TelviRen.ShoveTextBox2();
            this.tb_baseInfo_postCode = new TelviRen.ShoveTextBox2();
            this.tb_baseInfo_Mobile = new TelviRen.ShoveTextBox2();
            this.tb_baseInfo_faxNum = new TelviRen.ShoveTextBox2();
            this.tb_baseInfo_CooPhone = new TelviRen.ShoveTextBox2();
            this.tb_baseInfo_Email = new TelviRen.ShoveTextBox2();
            this.lbStatus = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.lbMobile = new System.Windows.Forms.Label();
            this.lbConPhone = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbCompany = new System.Windows.Forms.Label();
            this.lbEmail = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lbUserInfo = new System.Windows.Forms.Label();
            this.panel_spline = new System.Windows.Forms.Panel();
            this.label_default_loginsetting = new System.Windows.Forms.Label();
            this.panel_C_BaseInfo.SuspendLayout();
            this.pl_BaseInfo_NeedActive_Show.SuspendLayout();
            this.pl_BaseInfo_NeedActive.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_C_BaseInfo
            // 
            this.panel_C_BaseInfo.BackColor = System.Drawing.SystemColors.Window;
            this.panel_C_BaseInfo.Controls.Add(this.label9);
            this.panel_C_BaseInfo.Controls.Add(this.rbt_BaseInfo_girl);
            this.panel_C_BaseInfo.Controls.Add(this.label10);
            this.panel_C_BaseInfo.Controls.Add(this.rbt_BaseInfo_boy);
            this.panel_C_BaseInfo.Controls.Add(this.label8);
            this.panel_C_BaseInfo.Controls.Add(this.pl_BaseInfo_NeedActive_Show);
            this.panel_C_BaseInfo.Controls.Add(this.label7);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_CompanyName);
            this.panel_C_BaseInfo.Controls.Add(this.lbCompanyName);
            this.panel_C_BaseInfo.Controls.Add(this.label_eimssoftId);
            this.panel_C_BaseInfo.Controls.Add(this.label6);
            this.panel_C_BaseInfo.Controls.Add(this.label2);
            this.panel_C_BaseInfo.Controls.Add(this.pl_BaseInfo_NeedActive);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_UserName);
            this.panel_C_BaseInfo.Controls.Add(this.lbUserName);
            this.panel_C_BaseInfo.Controls.Add(this.bt_baseInfo_Cancel);
            this.panel_C_BaseInfo.Controls.Add(this.bt_baseInfo_Submit);
            this.panel_C_BaseInfo.Controls.Add(this.lb_baseInfo_EIMSID);
            this.panel_C_BaseInfo.Controls.Add(this.lb_baseInfo_UserLimit);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Address);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_postCode);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Mobile);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_faxNum);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_CooPhone);
            this.panel_C_BaseInfo.Controls.Add(this.tb_baseInfo_Email);
            this.panel_C_BaseInfo.Controls.Add(this.lbStatus);
            this.panel_C_BaseInfo.Controls.Add(this.label36);
            this.panel_C_BaseInfo.Controls.Add(this.lbMobile);
            this.panel_C_BaseInfo.Controls.Add(this.lbConPhone);
            this.panel_C_BaseInfo.Controls.Add(this.lbAddress);
            this.panel_C_BaseInfo.Controls.Add(this.label5);
            this.panel_C_BaseInfo.Controls.Add(this.lbCompany);
            this.panel_C_BaseInfo.Controls.Add(this.lbEmail);
            this.panel_C_BaseInfo.Controls.Add(this.label3);
            this.panel_C_BaseInfo.Controls.Add(this.lbUserInfo);
            this.panel_C_BaseInfo.Controls.Add(this.panel_spline);
            this.panel_C_BaseInfo.Controls.Add(this.label_default_loginsetting);
            this.panel_C_BaseInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_C_BaseInfo.Location = new System.Drawing.Point(0, 0);
            this.panel_C_BaseInfo.Name = "panel_C_BaseInfo";
            this.panel_C_BaseInfo.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.panel_C_BaseInfo.Size = new System.Drawing.Size(856, 554);
            this.panel_C_BaseInfo.TabIndex = 77;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label9.Location = new System.Drawing.Point(195, 120);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 17);
            this.label9.TabIndex = 70;
            this.label9.Text = "女";
            // 
            // rbt_BaseInfo_girl
            // 
            this.rbt_BaseInfo_girl.AutoSize = true;
            this.rbt_BaseInfo_girl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbt_BaseInfo_girl.BackgroundImage")));
            this.rbt_BaseInfo_girl.Checked = false;
            this.rbt_BaseInfo_girl.Location = new System.Drawing.Point(168, 120);
            this.rbt_BaseInfo_girl.Name = "rbt_BaseInfo_girl";
            this.rbt_BaseInfo_girl.Size = new System.Drawing.Size(16, 16);
            this.rbt_BaseInfo_girl.TabIndex = 69;
            this.rbt_BaseInfo_girl.Text = "男";
            this.rbt_BaseInfo_girl.Click += new System.EventHandler(this.rbt_BaseInfo_girl_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label10.Location = new System.Drawing.Point(142, 120);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(20, 17);
            this.label10.TabIndex = 68;
            this.label10.Text = "男";
            // 
            // rbt_BaseInfo_boy
            // 
            this.rbt_BaseInfo_boy.AutoSize = true;
            this.rbt_BaseInfo_boy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbt_BaseInfo_boy.BackgroundImage")));
            this.rbt_BaseInfo_boy.Checked = true;
            this.rbt_BaseInfo_boy.Location = new System.Drawing.Point(120, 120);
            this.rbt_BaseInfo_boy.Name = "rbt_BaseInfo_boy";
            this.rbt_BaseInfo_boy.Size = new System.Drawing.Size(16, 16);
            this.rbt_BaseInfo_boy.TabIndex = 67;
            this.rbt_BaseInfo_boy.Text = "男";
            this.rbt_BaseInfo_boy.Click += new System.EventHandler(this.rbt_BaseInfo_boy_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(54, 149);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 12);
            this.label8.TabIndex = 66;
            this.label8.Text = "*";
            // 
            // pl_BaseInfo_NeedActive_Show
            // 
            this.pl_BaseInfo_NeedActive_Show.Controls.Add(this.lbl_isEmailVerify);
            this.pl_BaseInfo_NeedActive_Show.Controls.Add(this.label11);
            this.pl_BaseInfo_NeedActive_Show.Location = new System.Drawing.Point(268, 144);
            this.pl_BaseInfo_NeedActive_Show.Name = "pl_BaseInfo_NeedActive_Show";
            this.pl_BaseInfo_NeedActive_Show.Size = new System.Drawing.Size(200, 22);
            this.pl_BaseInfo_NeedActive_Show.TabIndex = 60;
            // 
            // lbl_isEmailVerify
            // 
            this.lbl_isEmailVerify.AutoSize = true;
            this.lbl_isEmailVerify.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbl_isEmailVerify.Location = new System.Drawing.Point(2, 5);
            this.lbl_isEmailVerify.Name = "lbl_isEmailVerify";
            this.lbl_isEmailVerify.Size = new System.Drawing.Size(68, 17);
            this.lbl_isEmailVerify.TabIndex = 0;
            this.lbl_isEmailVerify.Text = "( 未激活 ）";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(4, 5);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(53, 12);
            this.label11.TabIndex = 58;
            this.label11.Text = "(已激活)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(33, 213);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(11, 12);
            this.label7.TabIndex = 65;
            this.label7.Text = "*";
            // 
            // tb_baseInfo_CompanyName
            // 
            this.tb_baseInfo_CompanyName.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_CompanyName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_CompanyName.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_CompanyName.Location = new System.Drawing.Point(118, 208);
            this.tb_baseInfo_CompanyName.MaxLength = 25;
            this.tb_baseInfo_CompanyName.Name = "tb_baseInfo_CompanyName";
            this.tb_baseInfo_CompanyName.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_CompanyName.Size = new System.Drawing.Size(186, 22);
            this.tb_baseInfo_CompanyName.TabIndex = 46;
            this.tb_baseInfo_CompanyName.Text = "";
            // 
            // lbCompanyName
            // 
            this.lbCompanyName.AutoSize = true;
            this.lbCompanyName.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbCompanyName.Location = new System.Drawing.Point(41, 210);
            this.lbCompanyName.Name = "lbCompanyName";
            this.lbCompanyName.Size = new System.Drawing.Size(68, 17);
            this.lbCompanyName.TabIndex = 47;
            this.lbCompanyName.Text = "公司名称：";
            // 
            // label_eimssoftId
            // 
            this.label_eimssoftId.AutoSize = true;
            this.label_eimssoftId.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_eimssoftId.Location = new System.Drawing.Point(115, 368);
            this.label_eimssoftId.Name = "label_eimssoftId";
            this.label_eimssoftId.Size = new System.Drawing.Size(43, 17);
            this.label_eimssoftId.TabIndex = 64;
            this.label_eimssoftId.Text = "label7";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(47, 180);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 63;
            this.label6.Text = "*";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(40, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 61;
            this.label2.Text = "*";
            // 
            // pl_BaseInfo_NeedActive
            // 
            this.pl_BaseInfo_NeedActive.Controls.Add(this.label37);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.lb_BaseInfo_NoActive);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.label13);
            this.pl_BaseInfo_NeedActive.Controls.Add(this.lb_BaseInfo_Actived);
            this.pl_BaseInfo_NeedActive.Location = new System.Drawing.Point(268, 144);
            this.pl_BaseInfo_NeedActive.Name = "pl_BaseInfo_NeedActive";
            this.pl_BaseInfo_NeedActive.Size = new System.Drawing.Size(200, 22);
            this.pl_BaseInfo_NeedActive.TabIndex = 59;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(125, 5);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(11, 12);
            this.label37.TabIndex = 2;
            this.label37.Text = ")";
            // 
            // lb_BaseInfo_NoActive
            // 
            this.lb_BaseInfo_NoActive.AutoSize = true;
            this.lb_BaseInfo_NoActive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_BaseInfo_NoActive.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_BaseInfo_NoActive.ForeColor = System.Drawing.Color.Red;
            this.lb_BaseInfo_NoActive.Location = new System.Drawing.Point(94, 5);
            this.lb_BaseInfo_NoActive.Name = "lb_BaseInfo_NoActive";
            this.lb_BaseInfo_NoActive.Size = new System.Drawing.Size(31, 12);
            this.lb_BaseInfo_NoActive.TabIndex = 1;
            this.lb_BaseInfo_NoActive.Text = "激活";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(2, 5);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 12);
            this.label13.TabIndex = 0;
            this.label13.Text = "( 未激活，点击";
            // 
            // lb_BaseInfo_Actived
            // 
            this.lb_BaseInfo_Actived.AutoSize = true;
            this.lb_BaseInfo_Actived.Location = new System.Drawing.Point(4, 5);
            this.lb_BaseInfo_Actived.Name = "lb_BaseInfo_Actived";
            this.lb_BaseInfo_Actived.Size = new System.Drawing.Size(53, 12);
            this.lb_BaseInfo_Actived.TabIndex = 58;
            this.lb_BaseInfo_Actived.Text = "(已激活)";
            // 
            // tb_baseInfo_UserName
            // 
            this.tb_baseInfo_UserName.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_UserName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_UserName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tb_baseInfo_UserName.Location = new System.Drawing.Point(118, 87);
            this.tb_baseInfo_UserName.MaxLength = 25;
            this.tb_baseInfo_UserName.Name = "tb_baseInfo_UserName";
            this.tb_baseInfo_UserName.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_UserName.Size = new System.Drawing.Size(130, 22);
            this.tb_baseInfo_UserName.TabIndex = 42;
            this.tb_baseInfo_UserName.Text = "";
            // 
            // lbUserName
            // 
            this.lbUserName.AutoSize = true;
            this.lbUserName.BackColor = System.Drawing.SystemColors.Window;
            this.lbUserName.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbUserName.Location = new System.Drawing.Point(53, 90);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(56, 17);
            this.lbUserName.TabIndex = 56;
            this.lbUserName.Text = "用户名：";
            // 
            // bt_baseInfo_Cancel
            // 
            this.bt_baseInfo_Cancel.BackColor = System.Drawing.SystemColors.Window;
            this.bt_baseInfo_Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgCenter")));
            this.bt_baseInfo_Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgCenterHover")));
            this.bt_baseInfo_Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgLeft")));
            this.bt_baseInfo_Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgLeftHover")));
            this.bt_baseInfo_Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgRight")));
            this.bt_baseInfo_Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Cancel.BgRightHover")));
            this.bt_baseInfo_Cancel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.bt_baseInfo_Cancel.FontHoverColor = System.Drawing.Color.Black;
            this.bt_baseInfo_Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.bt_baseInfo_Cancel.Location = new System.Drawing.Point(206, 411);
            this.bt_baseInfo_Cancel.Name = "bt_baseInfo_Cancel";
            this.bt_baseInfo_Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.bt_baseInfo_Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_baseInfo_Cancel.setFontColor = System.Drawing.Color.Black;
            this.bt_baseInfo_Cancel.Size = new System.Drawing.Size(60, 24);
            this.bt_baseInfo_Cancel.TabIndex = 53;
            this.bt_baseInfo_Cancel.Text = "取消";
            this.bt_baseInfo_Cancel.Visible = false;
            // 
            // bt_baseInfo_Submit
            // 
            this.bt_baseInfo_Submit.BackColor = System.Drawing.SystemColors.Window;
            this.bt_baseInfo_Submit.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgCenter")));
            this.bt_baseInfo_Submit.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgCenterHover")));
            this.bt_baseInfo_Submit.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgLeft")));
            this.bt_baseInfo_Submit.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgLeftHover")));
            this.bt_baseInfo_Submit.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgRight")));
            this.bt_baseInfo_Submit.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_baseInfo_Submit.BgRightHover")));
            this.bt_baseInfo_Submit.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.bt_baseInfo_Submit.FontHoverColor = System.Drawing.Color.White;
            this.bt_baseInfo_Submit.FontLeaveColor = System.Drawing.Color.White;
            this.bt_baseInfo_Submit.Location = new System.Drawing.Point(118, 411);
            this.bt_baseInfo_Submit.Name = "bt_baseInfo_Submit";
            this.bt_baseInfo_Submit.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.登录;
            this.bt_baseInfo_Submit.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_baseInfo_Submit.setFontColor = System.Drawing.Color.Black;
            this.bt_baseInfo_Submit.Size = new System.Drawing.Size(82, 24);
            this.bt_baseInfo_Submit.TabIndex = 52;
            this.bt_baseInfo_Submit.Text = "确定";
            // 
            // lb_baseInfo_EIMSID
            // 
            this.lb_baseInfo_EIMSID.AutoSize = true;
            this.lb_baseInfo_EIMSID.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lb_baseInfo_EIMSID.Location = new System.Drawing.Point(119, 61);
            this.lb_baseInfo_EIMSID.Name = "lb_baseInfo_EIMSID";
            this.lb_baseInfo_EIMSID.Size = new System.Drawing.Size(68, 17);
            this.lb_baseInfo_EIMSID.TabIndex = 45;
            this.lb_baseInfo_EIMSID.Text = "犀牛云账号";
            // 
            // lb_baseInfo_UserLimit
            // 
            this.lb_baseInfo_UserLimit.AutoSize = true;
            this.lb_baseInfo_UserLimit.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lb_baseInfo_UserLimit.Location = new System.Drawing.Point(304, 89);
            this.lb_baseInfo_UserLimit.Name = "lb_baseInfo_UserLimit";
            this.lb_baseInfo_UserLimit.Size = new System.Drawing.Size(92, 17);
            this.lb_baseInfo_UserLimit.TabIndex = 43;
            this.lb_baseInfo_UserLimit.Text = "在网站中的身份";
            // 
            // tb_baseInfo_Address
            // 
            this.tb_baseInfo_Address.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_Address.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_Address.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_Address.Location = new System.Drawing.Point(118, 304);
            this.tb_baseInfo_Address.MaxLength = 50;
            this.tb_baseInfo_Address.Name = "tb_baseInfo_Address";
            this.tb_baseInfo_Address.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_Address.Size = new System.Drawing.Size(256, 22);
            this.tb_baseInfo_Address.TabIndex = 50;
            this.tb_baseInfo_Address.Text = "";
            // 
            // tb_baseInfo_postCode
            // 
            this.tb_baseInfo_postCode.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_postCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_postCode.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_postCode.Location = new System.Drawing.Point(118, 336);
            this.tb_baseInfo_postCode.MaxLength = 10;
            this.tb_baseInfo_postCode.Name = "tb_baseInfo_postCode";
            this.tb_baseInfo_postCode.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_postCode.Size = new System.Drawing.Size(132, 22);
            this.tb_baseInfo_postCode.TabIndex = 51;
            this.tb_baseInfo_postCode.Text = "";
            // 
            // tb_baseInfo_Mobile
            // 
            this.tb_baseInfo_Mobile.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_Mobile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_Mobile.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_Mobile.Location = new System.Drawing.Point(118, 144);
            this.tb_baseInfo_Mobile.MaxLength = 25;
            this.tb_baseInfo_Mobile.Name = "tb_baseInfo_Mobile";
            this.tb_baseInfo_Mobile.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_Mobile.Size = new System.Drawing.Size(130, 22);
            this.tb_baseInfo_Mobile.TabIndex = 43;
            this.tb_baseInfo_Mobile.Text = "0123-000000000000";
            // 
            // tb_baseInfo_faxNum
            // 
            this.tb_baseInfo_faxNum.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_faxNum.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_faxNum.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_faxNum.Location = new System.Drawing.Point(118, 272);
            this.tb_baseInfo_faxNum.MaxLength = 25;
            this.tb_baseInfo_faxNum.Name = "tb_baseInfo_faxNum";
            this.tb_baseInfo_faxNum.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_faxNum.Size = new System.Drawing.Size(130, 22);
            this.tb_baseInfo_faxNum.TabIndex = 48;
            this.tb_baseInfo_faxNum.Text = "";
            // 
            // tb_baseInfo_CooPhone
            // 
            this.tb_baseInfo_CooPhone.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_CooPhone.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_CooPhone.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_CooPhone.Location = new System.Drawing.Point(118, 240);
            this.tb_baseInfo_CooPhone.MaxLength = 25;
            this.tb_baseInfo_CooPhone.Name = "tb_baseInfo_CooPhone";
            this.tb_baseInfo_CooPhone.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_CooPhone.Size = new System.Drawing.Size(130, 22);
            this.tb_baseInfo_CooPhone.TabIndex = 47;
            this.tb_baseInfo_CooPhone.Text = "";
            // 
            // tb_baseInfo_Email
            // 
            this.tb_baseInfo_Email.BackgroundImage = global::SolteVex.Properties.Resources.textbox0;
            this.tb_baseInfo_Email.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tb_baseInfo_Email.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_baseInfo_Email.Location = new System.Drawing.Point(118, 176);
            this.tb_baseInfo_Email.MaxLength = 25;
            this.tb_baseInfo_Email.Name = "tb_baseInfo_Email";
            this.tb_baseInfo_Email.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.tb_baseInfo_Email.Size = new System.Drawing.Size(186, 22);
            this.tb_baseInfo_Email.TabIndex = 45;
            this.tb_baseInfo_Email.Text = "";
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbStatus.Location = new System.Drawing.Point(264, 89);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(44, 17);
            this.lbStatus.TabIndex = 40;
            this.lbStatus.Text = "身份：";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label36.Location = new System.Drawing.Point(41, 274);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(68, 17);
            this.label36.TabIndex = 40;
            this.label36.Text = "传真号码：";
            // 
            // lbMobile
            // 
            this.lbMobile.AutoSize = true;
            this.lbMobile.BackColor = System.Drawing.SystemColors.Window;
            this.lbMobile.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbMobile.Location = new System.Drawing.Point(65, 146);
            this.lbMobile.Name = "lbMobile";
            this.lbMobile.Size = new System.Drawing.Size(44, 17);
            this.lbMobile.TabIndex = 40;
            this.lbMobile.Text = "手机：";
            // 
            // lbConPhone
            // 
            this.lbConPhone.AutoSize = true;
            this.lbConPhone.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbConPhone.Location = new System.Drawing.Point(41, 242);
            this.lbConPhone.Name = "lbConPhone";
            this.lbConPhone.Size = new System.Drawing.Size(68, 17);
            this.lbConPhone.TabIndex = 40;
            this.lbConPhone.Text = "办公电话：";
            // 
            // lbAddress
            // 
            this.lbAddress.AutoSize = true;
            this.lbAddress.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbAddress.Location = new System.Drawing.Point(65, 338);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(44, 17);
            this.lbAddress.TabIndex = 40;
            this.lbAddress.Text = "邮编：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label5.Location = new System.Drawing.Point(29, 367);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 17);
            this.label5.TabIndex = 40;
            this.label5.Text = "犀牛父账号：";
            // 
            // lbCompany
            // 
            this.lbCompany.AutoSize = true;
            this.lbCompany.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbCompany.Location = new System.Drawing.Point(41, 306);
            this.lbCompany.Name = "lbCompany";
            this.lbCompany.Size = new System.Drawing.Size(68, 17);
            this.lbCompany.TabIndex = 40;
            this.lbCompany.Text = "家庭住址：";
            // 
            // lbEmail
            // 
            this.lbEmail.AutoSize = true;
            this.lbEmail.BackColor = System.Drawing.SystemColors.Window;
            this.lbEmail.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbEmail.Location = new System.Drawing.Point(58, 178);
            this.lbEmail.Name = "lbEmail";
            this.lbEmail.Size = new System.Drawing.Size(51, 17);
            this.lbEmail.TabIndex = 40;
            this.lbEmail.Text = "Email：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.Window;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label3.Location = new System.Drawing.Point(65, 118);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 17);
            this.label3.TabIndex = 40;
            this.label3.Text = "性别：";
            // 
            // lbUserInfo
            // 
            this.lbUserInfo.AutoSize = true;
            this.lbUserInfo.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lbUserInfo.Location = new System.Drawing.Point(33, 61);
            this.lbUserInfo.Name = "lbUserInfo";
            this.lbUserInfo.Size = new System.Drawing.Size(80, 17);
            this.lbUserInfo.TabIndex = 39;
            this.lbUserInfo.Text = "犀牛云账号：";
            // 
            // panel_spline
            // 
            this.panel_spline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_spline.BackColor = System.Drawing.SystemColors.Window;
            this.panel_spline.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel_spline.Location = new System.Drawing.Point(93, 38);
            this.panel_spline.Name = "panel_spline";
            this.panel_spline.Size = new System.Drawing.Size(730, 1);
            this.panel_spline.TabIndex = 7;
            // 
            // label_default_loginsetting
            // 
            this.label_default_loginsetting.AutoSize = true;
            this.label_default_loginsetting.BackColor = System.Drawing.SystemColors.Window;
            this.label_default_loginsetting.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_default_loginsetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label_default_loginsetting.Location = new System.Drawing.Point(29, 29);
            this.label_default_loginsetting.Name = "label_default_loginsetting";
            this.label_default_loginsetting.Size = new System.Drawing.Size(61, 19);
            this.label_default_loginsetting.TabIndex = 6;
            this.label_default_loginsetting.Text = "基本资料";
            // 
            // UC_BaseInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel_C_BaseInfo);
            this.Name = "UC_BaseInfo";
            this.Size = new System.Drawing.Size(856, 554);
            this.panel_C_BaseInfo.ResumeLayout(false);
            this.panel_C_BaseInfo.PerformLayout();
            this.pl_BaseInfo_NeedActive_Show.ResumeLayout(false);
            this.pl_BaseInfo_NeedActive_Show.PerformLayout();
            this.pl_BaseInfo_NeedActive.ResumeLayout(false);
            this.pl_BaseInfo_NeedActive.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel_C_BaseInfo;
        private System.Windows.Forms.Label lb_BaseInfo_Actived;
        private System.Windows.Forms.Panel pl_BaseInfo_NeedActive;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label lb_BaseInfo_NoActive;
        private System.Windows.Forms.Label label13;
        private TelviRen.ShoveTextBox2 tb_baseInfo_UserName;
        private System.Windows.Forms.Label lbUserName;
        public SolteVex.UControl.Detail.WeldeTix bt_baseInfo_Cancel;
        public SolteVex.UControl.Detail.WeldeTix bt_baseInfo_Submit;
        private System.Windows.Forms.Label lb_baseInfo_EIMSID;
        public System.Windows.Forms.Label lb_baseInfo_UserLimit;
        private TelviRen.ShoveTextBox2 tb_baseInfo_Address;
        private TelviRen.ShoveTextBox2 tb_baseInfo_postCode;
        private TelviRen.ShoveTextBox2 tb_baseInfo_Mobile;
        private TelviRen.ShoveTextBox2 tb_baseInfo_faxNum;
        private TelviRen.ShoveTextBox2 tb_baseInfo_CooPhone;
        private TelviRen.ShoveTextBox2 tb_baseInfo_Email;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label lbMobile;
        private System.Windows.Forms.Label lbConPhone;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbCompany;
        private System.Windows.Forms.Label lbEmail;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbUserInfo;
        private System.Windows.Forms.Panel panel_spline;
        private System.Windows.Forms.Label label_default_loginsetting;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_eimssoftId;
        private System.Windows.Forms.Label label7;
        private TelviRen.ShoveTextBox2 tb_baseInfo_CompanyName;
        private System.Windows.Forms.Label lbCompanyName;
        private System.Windows.Forms.Panel pl_BaseInfo_NeedActive_Show;
        private System.Windows.Forms.Label lbl_isEmailVerify;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private TelviRen.Controls.SytazaRadioButton rbt_BaseInfo_girl;
        private System.Windows.Forms.Label label10;
        private TelviRen.Controls.SytazaRadioButton rbt_BaseInfo_boy;
    }
}
