namespace SolteVex
{
    partial class FrmDeskSystemSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeskSystemSetting));
            this.panel_left = new System.Windows.Forms.Panel();
            this.panel_user_option = new System.Windows.Forms.Panel();
            this.label_create_user = new System.Windows.Forms.Label();
            this.label_user_myCreate_list = new System.Windows.Forms.Label();
            this.label_user_All_list = new System.Windows.Forms.Label();
            this.panel_user_account = new System.Windows.Forms.Panel();
            this.lb_account_pay = new System.Windows.Forms.Label();
            this.lb_account_detail = new System.Windows.Forms.Label();
            this.lb_account_information = new System.Windows.Forms.Label();
            this.panel_user_info = new System.Windows.Forms.Panel();
            this.label_base_info = new System.Windows.Forms.Label();
            this.label_update_pwd = new System.Windows.Forms.Label();
            this.panel_title_account = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.lb_account_manage = new System.Windows.Forms.Label();
            this.panel_title_info = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.label_button_my = new System.Windows.Forms.Label();
            this.panel_title_option = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label_button_user = new System.Windows.Forms.Label();
            this.panel_left_button_contactuc = new System.Windows.Forms.Panel();
            this.lbContact = new System.Windows.Forms.Label();
            this.panel_left_button = new System.Windows.Forms.Panel();
            this.pic_new = new System.Windows.Forms.PictureBox();
            this.label_left_button = new System.Windows.Forms.Label();
            this.label_default_loginsetting = new System.Windows.Forms.Label();
            this.panel_spline = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label_login_desk = new System.Windows.Forms.Label();
            this.label_login_design = new System.Windows.Forms.Label();
            this.label_login_manage = new System.Windows.Forms.Label();
            this.label_auto_application = new System.Windows.Forms.Label();
            this.label_login_busy = new System.Windows.Forms.Label();
            this.label_login_hide = new System.Windows.Forms.Label();
            this.label_login_default = new System.Windows.Forms.Label();
            this.label_auto_update = new System.Windows.Forms.Label();
            this.label_Close_min = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label_Close_Closed = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.check_login_desk = new TelviRen.Controls.SytazaRadioButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.check_login_design = new TelviRen.Controls.SytazaRadioButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.check_auto_application = new TelviRen.Controls.SytazaCheckBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.check_login_default = new TelviRen.Controls.SytazaRadioButton();
            this.panel11 = new System.Windows.Forms.Panel();
            this.check_login_hide = new TelviRen.Controls.SytazaRadioButton();
            this.panel12 = new System.Windows.Forms.Panel();
            this.check_login_busy = new TelviRen.Controls.SytazaRadioButton();
            this.panel13 = new System.Windows.Forms.Panel();
            this.check_auto_update = new TelviRen.Controls.SytazaCheckBox();
            this.panel14 = new System.Windows.Forms.Panel();
            this.ckeck_Close_min = new TelviRen.Controls.SytazaRadioButton();
            this.panel15 = new System.Windows.Forms.Panel();
            this.check_Close_Closed = new TelviRen.Controls.SytazaRadioButton();
            this.panel16 = new System.Windows.Forms.Panel();
            this.check_login_manage = new TelviRen.Controls.SytazaRadioButton();
            this.panel_right_contactuc = new System.Windows.Forms.Panel();
            this.panel_right = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbMail = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lbQiwang = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lb_contact_phone2 = new System.Windows.Forms.Label();
            this.lb_contact_phone1 = new System.Windows.Forms.Label();
            this.lb_contact_1 = new System.Windows.Forms.Label();
            this.lb_contact_company_short = new System.Windows.Forms.Label();
            this.lb_contact_company_name = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panel17 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_auto_Open_application = new System.Windows.Forms.Label();
            this.check_open_application = new TelviRen.Controls.SytazaCheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.panel19 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.radio_auto_update = new TelviRen.Controls.SytazaRadioButton();
            this.lb_auto_update = new System.Windows.Forms.Label();
            this.panel21 = new System.Windows.Forms.Panel();
            this.radio_newversion_update = new TelviRen.Controls.SytazaRadioButton();
            this.lable_newVersion_update = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.ECVersion = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.btnSlientInstall = new SolteVex.UControl.Detail.WeldeTix();
            this.btn_check_update = new SolteVex.UControl.Detail.WeldeTix();
            this.panel_left.SuspendLayout();
            this.panel_user_option.SuspendLayout();
            this.panel_user_account.SuspendLayout();
            this.panel_user_info.SuspendLayout();
            this.panel_title_account.SuspendLayout();
            this.panel_title_info.SuspendLayout();
            this.panel_title_option.SuspendLayout();
            this.panel_left_button_contactuc.SuspendLayout();
            this.panel_left_button.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_new)).BeginInit();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel15.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel_right_contactuc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel21.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_left
            // 
            this.panel_left.BackColor = System.Drawing.SystemColors.Window;
            this.panel_left.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_left_background_app;
            this.panel_left.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_left.Controls.Add(this.panel_user_option);
            this.panel_left.Controls.Add(this.panel_user_account);
            this.panel_left.Controls.Add(this.panel_user_info);
            this.panel_left.Controls.Add(this.panel_title_account);
            this.panel_left.Controls.Add(this.panel_title_info);
            this.panel_left.Controls.Add(this.panel_title_option);
            this.panel_left.Controls.Add(this.panel_left_button_contactuc);
            this.panel_left.Controls.Add(this.panel_left_button);
            this.panel_left.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_left.Location = new System.Drawing.Point(0, 0);
            this.panel_left.Name = "panel_left";
            this.panel_left.Size = new System.Drawing.Size(141, 560);
            this.panel_left.TabIndex = 1;
            // 
            // panel_user_option
            // 
            this.panel_user_option.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_option.Controls.Add(this.label_create_user);
            this.panel_user_option.Controls.Add(this.label_user_myCreate_list);
            this.panel_user_option.Controls.Add(this.label_user_All_list);
            this.panel_user_option.Location = new System.Drawing.Point(1, 143);
            this.panel_user_option.Name = "panel_user_option";
            this.panel_user_option.Size = new System.Drawing.Size(138, 85);
            this.panel_user_option.TabIndex = 7;
            this.panel_user_option.Visible = false;
            // 
            // label_create_user
            // 
            this.label_create_user.BackColor = System.Drawing.Color.Transparent;
            this.label_create_user.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_create_user.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_create_user.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_create_user.Location = new System.Drawing.Point(0, 56);
            this.label_create_user.Name = "label_create_user";
            this.label_create_user.Size = new System.Drawing.Size(140, 25);
            this.label_create_user.TabIndex = 2;
            this.label_create_user.Tag = "label_create_user";
            this.label_create_user.Text = "     创建犀牛云账号";
            this.label_create_user.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_create_user.MouseLeave += new System.EventHandler(this.subMouseLeave);
            this.label_create_user.MouseHover += new System.EventHandler(this.subMouseHover);
            // 
            // label_user_myCreate_list
            // 
            this.label_user_myCreate_list.BackColor = System.Drawing.Color.Transparent;
            this.label_user_myCreate_list.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_user_myCreate_list.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_user_myCreate_list.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_user_myCreate_list.Location = new System.Drawing.Point(0, 26);
            this.label_user_myCreate_list.Name = "label_user_myCreate_list";
            this.label_user_myCreate_list.Size = new System.Drawing.Size(140, 25);
            this.label_user_myCreate_list.TabIndex = 1;
            this.label_user_myCreate_list.Tag = "label_user_myCreate_list";
            this.label_user_myCreate_list.Text = "     我创建的用户列表 ";
            this.label_user_myCreate_list.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_user_myCreate_list.MouseLeave += new System.EventHandler(this.subMouseLeave);
            this.label_user_myCreate_list.MouseHover += new System.EventHandler(this.subMouseHover);
            // 
            // label_user_All_list
            // 
            this.label_user_All_list.BackColor = System.Drawing.Color.Transparent;
            this.label_user_All_list.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_user_All_list.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_user_All_list.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_user_All_list.Location = new System.Drawing.Point(1, -2);
            this.label_user_All_list.Name = "label_user_All_list";
            this.label_user_All_list.Size = new System.Drawing.Size(155, 25);
            this.label_user_All_list.TabIndex = 0;
            this.label_user_All_list.Tag = "label_user_All_list";
            this.label_user_All_list.Text = "     我家族犀牛云账号列表";
            this.label_user_All_list.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_user_account
            // 
            this.panel_user_account.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_account.Controls.Add(this.lb_account_pay);
            this.panel_user_account.Controls.Add(this.lb_account_detail);
            this.panel_user_account.Controls.Add(this.lb_account_information);
            this.panel_user_account.Location = new System.Drawing.Point(1, 261);
            this.panel_user_account.Name = "panel_user_account";
            this.panel_user_account.Size = new System.Drawing.Size(138, 85);
            this.panel_user_account.TabIndex = 6;
            this.panel_user_account.Visible = false;
            // 
            // lb_account_pay
            // 
            this.lb_account_pay.BackColor = System.Drawing.Color.Transparent;
            this.lb_account_pay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_pay.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lb_account_pay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_pay.Location = new System.Drawing.Point(0, 55);
            this.lb_account_pay.Name = "lb_account_pay";
            this.lb_account_pay.Size = new System.Drawing.Size(140, 25);
            this.lb_account_pay.TabIndex = 2;
            this.lb_account_pay.Tag = "label_apy";
            this.lb_account_pay.Text = "     在线充值";
            this.lb_account_pay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lb_account_pay.MouseLeave += new System.EventHandler(this.subMouseLeave);
            this.lb_account_pay.MouseHover += new System.EventHandler(this.subMouseHover);
            // 
            // lb_account_detail
            // 
            this.lb_account_detail.BackColor = System.Drawing.Color.Transparent;
            this.lb_account_detail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_detail.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lb_account_detail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_detail.Location = new System.Drawing.Point(0, 28);
            this.lb_account_detail.Name = "lb_account_detail";
            this.lb_account_detail.Size = new System.Drawing.Size(140, 25);
            this.lb_account_detail.TabIndex = 1;
            this.lb_account_detail.Tag = "lable_account_detail";
            this.lb_account_detail.Text = "     消费记录";
            this.lb_account_detail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lb_account_detail.MouseLeave += new System.EventHandler(this.subMouseLeave);
            this.lb_account_detail.MouseHover += new System.EventHandler(this.subMouseHover);
            // 
            // lb_account_information
            // 
            this.lb_account_information.BackColor = System.Drawing.Color.Transparent;
            this.lb_account_information.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_information.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.lb_account_information.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_information.Location = new System.Drawing.Point(0, 1);
            this.lb_account_information.Name = "lb_account_information";
            this.lb_account_information.Size = new System.Drawing.Size(140, 25);
            this.lb_account_information.TabIndex = 0;
            this.lb_account_information.Tag = "lable_account";
            this.lb_account_information.Text = "     账户信息";
            this.lb_account_information.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lb_account_information.MouseLeave += new System.EventHandler(this.subMouseLeave);
            this.lb_account_information.MouseHover += new System.EventHandler(this.subMouseHover);
            // 
            // panel_user_info
            // 
            this.panel_user_info.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_info.Controls.Add(this.label_base_info);
            this.panel_user_info.Controls.Add(this.label_update_pwd);
            this.panel_user_info.Location = new System.Drawing.Point(0, 57);
            this.panel_user_info.Name = "panel_user_info";
            this.panel_user_info.Size = new System.Drawing.Size(140, 56);
            this.panel_user_info.TabIndex = 4;
            this.panel_user_info.Visible = false;
            // 
            // label_base_info
            // 
            this.label_base_info.BackColor = System.Drawing.Color.Transparent;
            this.label_base_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_base_info.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_base_info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_base_info.Location = new System.Drawing.Point(2, -2);
            this.label_base_info.Name = "label_base_info";
            this.label_base_info.Size = new System.Drawing.Size(140, 25);
            this.label_base_info.TabIndex = 0;
            this.label_base_info.Tag = "label_base_info";
            this.label_base_info.Text = "     基本资料";
            this.label_base_info.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_update_pwd
            // 
            this.label_update_pwd.BackColor = System.Drawing.Color.Transparent;
            this.label_update_pwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_update_pwd.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label_update_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_update_pwd.Location = new System.Drawing.Point(1, 25);
            this.label_update_pwd.Name = "label_update_pwd";
            this.label_update_pwd.Size = new System.Drawing.Size(140, 25);
            this.label_update_pwd.TabIndex = 1;
            this.label_update_pwd.Tag = "label_update_pwd";
            this.label_update_pwd.Text = "     修改密码";
            this.label_update_pwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_title_account
            // 
            this.panel_title_account.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_title_account.Controls.Add(this.label13);
            this.panel_title_account.Controls.Add(this.lb_account_manage);
            this.panel_title_account.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_account.Location = new System.Drawing.Point(0, 232);
            this.panel_title_account.Name = "panel_title_account";
            this.panel_title_account.Size = new System.Drawing.Size(140, 28);
            this.panel_title_account.TabIndex = 3;
            this.panel_title_account.Tag = "manage";
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Image = global::SolteVex.Properties.Resources.client_desk_dropdown1;
            this.label13.Location = new System.Drawing.Point(11, 8);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(11, 11);
            this.label13.TabIndex = 1;
            // 
            // lb_account_manage
            // 
            this.lb_account_manage.AutoSize = true;
            this.lb_account_manage.BackColor = System.Drawing.Color.Transparent;
            this.lb_account_manage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_manage.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.lb_account_manage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_manage.Location = new System.Drawing.Point(24, 4);
            this.lb_account_manage.Name = "lb_account_manage";
            this.lb_account_manage.Size = new System.Drawing.Size(65, 19);
            this.lb_account_manage.TabIndex = 0;
            this.lb_account_manage.Tag = "manage";
            this.lb_account_manage.Text = "账户管理";
            // 
            // panel_title_info
            // 
            this.panel_title_info.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_title_info.Controls.Add(this.label9);
            this.panel_title_info.Controls.Add(this.label_button_my);
            this.panel_title_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_info.Location = new System.Drawing.Point(0, 28);
            this.panel_title_info.Name = "panel_title_info";
            this.panel_title_info.Size = new System.Drawing.Size(140, 28);
            this.panel_title_info.TabIndex = 3;
            this.panel_title_info.Tag = "info";
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Image = global::SolteVex.Properties.Resources.client_desk_dropdown1;
            this.label9.Location = new System.Drawing.Point(11, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(11, 11);
            this.label9.TabIndex = 1;
            // 
            // label_button_my
            // 
            this.label_button_my.AutoSize = true;
            this.label_button_my.BackColor = System.Drawing.Color.Transparent;
            this.label_button_my.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_button_my.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_my.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_button_my.Location = new System.Drawing.Point(24, 4);
            this.label_button_my.Name = "label_button_my";
            this.label_button_my.Size = new System.Drawing.Size(65, 19);
            this.label_button_my.TabIndex = 0;
            this.label_button_my.Tag = "info";
            this.label_button_my.Text = "账户资料";
            // 
            // panel_title_option
            // 
            this.panel_title_option.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_title_option.Controls.Add(this.label8);
            this.panel_title_option.Controls.Add(this.label_button_user);
            this.panel_title_option.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_option.Location = new System.Drawing.Point(0, 114);
            this.panel_title_option.Name = "panel_title_option";
            this.panel_title_option.Size = new System.Drawing.Size(140, 28);
            this.panel_title_option.TabIndex = 2;
            this.panel_title_option.Tag = "Account";
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Image = global::SolteVex.Properties.Resources.client_desk_dropdown1;
            this.label8.Location = new System.Drawing.Point(11, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(11, 11);
            this.label8.TabIndex = 1;
            // 
            // label_button_user
            // 
            this.label_button_user.AutoSize = true;
            this.label_button_user.BackColor = System.Drawing.Color.Transparent;
            this.label_button_user.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_button_user.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_user.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_button_user.Location = new System.Drawing.Point(24, 4);
            this.label_button_user.Name = "label_button_user";
            this.label_button_user.Size = new System.Drawing.Size(65, 19);
            this.label_button_user.TabIndex = 0;
            this.label_button_user.Tag = "Account";
            this.label_button_user.Text = "账户操作";
            // 
            // panel_left_button_contactuc
            // 
            this.panel_left_button_contactuc.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_left_button_contactuc.Controls.Add(this.lbContact);
            this.panel_left_button_contactuc.Location = new System.Drawing.Point(1, 344);
            this.panel_left_button_contactuc.Name = "panel_left_button_contactuc";
            this.panel_left_button_contactuc.Size = new System.Drawing.Size(138, 28);
            this.panel_left_button_contactuc.TabIndex = 1;
            this.panel_left_button_contactuc.Tag = "contactuc";
            // 
            // lbContact
            // 
            this.lbContact.BackColor = System.Drawing.Color.Transparent;
            this.lbContact.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.lbContact.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lbContact.Location = new System.Drawing.Point(3, 4);
            this.lbContact.Name = "lbContact";
            this.lbContact.Size = new System.Drawing.Size(132, 19);
            this.lbContact.TabIndex = 0;
            this.lbContact.Tag = "contactuc";
            this.lbContact.Text = "     联系我们";
            // 
            // panel_left_button
            // 
            this.panel_left_button.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_leftbutton;
            this.panel_left_button.Controls.Add(this.pic_new);
            this.panel_left_button.Controls.Add(this.label_left_button);
            this.panel_left_button.Location = new System.Drawing.Point(0, 0);
            this.panel_left_button.Name = "panel_left_button";
            this.panel_left_button.Size = new System.Drawing.Size(140, 28);
            this.panel_left_button.TabIndex = 0;
            this.panel_left_button.Tag = "setting";
            // 
            // pic_new
            // 
            this.pic_new.BackColor = System.Drawing.Color.Transparent;
            this.pic_new.Image = global::SolteVex.Properties.Resources.ico_new;
            this.pic_new.Location = new System.Drawing.Point(94, 8);
            this.pic_new.Name = "pic_new";
            this.pic_new.Size = new System.Drawing.Size(17, 12);
            this.pic_new.TabIndex = 1;
            this.pic_new.TabStop = false;
            // 
            // label_left_button
            // 
            this.label_left_button.BackColor = System.Drawing.Color.Transparent;
            this.label_left_button.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_left_button.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.label_left_button.Location = new System.Drawing.Point(1, 4);
            this.label_left_button.Name = "label_left_button";
            this.label_left_button.Size = new System.Drawing.Size(138, 19);
            this.label_left_button.TabIndex = 0;
            this.label_left_button.Tag = "setting";
            this.label_left_button.Text = "     常规设置";
            // 
            // label_default_loginsetting
            // 
            this.label_default_loginsetting.AutoSize = true;
            this.label_default_loginsetting.BackColor = System.Drawing.Color.Transparent;
            this.label_default_loginsetting.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_default_loginsetting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label_default_loginsetting.Location = new System.Drawing.Point(171, 29);
            this.label_default_loginsetting.Name = "label_default_loginsetting";
            this.label_default_loginsetting.Size = new System.Drawing.Size(87, 19);
            this.label_default_loginsetting.TabIndex = 2;
            this.label_default_loginsetting.Text = "默认登录设置";
            // 
            // panel_spline
            // 
            this.panel_spline.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_spline.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel_spline.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_spline.Location = new System.Drawing.Point(264, 39);
            this.panel_spline.Name = "panel_spline";
            this.panel_spline.Size = new System.Drawing.Size(2352, 1);
            this.panel_spline.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label1.Location = new System.Drawing.Point(171, 151);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "是否开机登录";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Location = new System.Drawing.Point(264, 162);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(2352, 1);
            this.panel2.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label2.Location = new System.Drawing.Point(171, 243);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 19);
            this.label2.TabIndex = 2;
            this.label2.Text = "默认状态设置";
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Location = new System.Drawing.Point(268, 246);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(2352, 1);
            this.panel3.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label3.Location = new System.Drawing.Point(173, 341);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 19);
            this.label3.TabIndex = 2;
            this.label3.Text = "通讯设置";
            this.label3.Visible = false;
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Location = new System.Drawing.Point(242, 351);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(2372, 1);
            this.panel4.TabIndex = 3;
            this.panel4.Visible = false;
            // 
            // label_login_desk
            // 
            this.label_login_desk.AutoSize = true;
            this.label_login_desk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_desk.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_login_desk.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_desk.Location = new System.Drawing.Point(19, 5);
            this.label_login_desk.Name = "label_login_desk";
            this.label_login_desk.Size = new System.Drawing.Size(87, 19);
            this.label_login_desk.TabIndex = 5;
            this.label_login_desk.Text = "登录应用桌面";
            // 
            // label_login_design
            // 
            this.label_login_design.AutoSize = true;
            this.label_login_design.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_design.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_login_design.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_design.Location = new System.Drawing.Point(18, 3);
            this.label_login_design.Name = "label_login_design";
            this.label_login_design.Size = new System.Drawing.Size(87, 19);
            this.label_login_design.TabIndex = 5;
            this.label_login_design.Text = "登录设计平台";
            // 
            // label_login_manage
            // 
            this.label_login_manage.AutoSize = true;
            this.label_login_manage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_manage.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_login_manage.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_manage.Location = new System.Drawing.Point(19, 3);
            this.label_login_manage.Name = "label_login_manage";
            this.label_login_manage.Size = new System.Drawing.Size(113, 19);
            this.label_login_manage.TabIndex = 5;
            this.label_login_manage.Text = "登录网站管理平台";
            // 
            // label_auto_application
            // 
            this.label_auto_application.AutoSize = true;
            this.label_auto_application.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_auto_application.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_auto_application.ForeColor = System.Drawing.Color.DimGray;
            this.label_auto_application.Location = new System.Drawing.Point(19, 3);
            this.label_auto_application.Name = "label_auto_application";
            this.label_auto_application.Size = new System.Drawing.Size(87, 19);
            this.label_auto_application.TabIndex = 5;
            this.label_auto_application.Text = "是否自动登录";
            // 
            // label_login_busy
            // 
            this.label_login_busy.AutoSize = true;
            this.label_login_busy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_busy.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_login_busy.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_busy.Location = new System.Drawing.Point(19, 1);
            this.label_login_busy.Name = "label_login_busy";
            this.label_login_busy.Size = new System.Drawing.Size(35, 19);
            this.label_login_busy.TabIndex = 9;
            this.label_login_busy.Text = "离线";
            // 
            // label_login_hide
            // 
            this.label_login_hide.AutoSize = true;
            this.label_login_hide.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_hide.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_login_hide.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_hide.Location = new System.Drawing.Point(19, 4);
            this.label_login_hide.Name = "label_login_hide";
            this.label_login_hide.Size = new System.Drawing.Size(35, 19);
            this.label_login_hide.TabIndex = 10;
            this.label_login_hide.Text = "隐身";
            // 
            // label_login_default
            // 
            this.label_login_default.AutoSize = true;
            this.label_login_default.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_login_default.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_login_default.ForeColor = System.Drawing.Color.DimGray;
            this.label_login_default.Location = new System.Drawing.Point(18, 4);
            this.label_login_default.Name = "label_login_default";
            this.label_login_default.Size = new System.Drawing.Size(35, 19);
            this.label_login_default.TabIndex = 11;
            this.label_login_default.Text = "在线";
            // 
            // label_auto_update
            // 
            this.label_auto_update.AutoSize = true;
            this.label_auto_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_auto_update.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_auto_update.ForeColor = System.Drawing.Color.DimGray;
            this.label_auto_update.Location = new System.Drawing.Point(18, 4);
            this.label_auto_update.Name = "label_auto_update";
            this.label_auto_update.Size = new System.Drawing.Size(87, 19);
            this.label_auto_update.TabIndex = 13;
            this.label_auto_update.Text = "自动更新设置";
            // 
            // label_Close_min
            // 
            this.label_Close_min.AutoSize = true;
            this.label_Close_min.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_Close_min.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_Close_min.ForeColor = System.Drawing.Color.DimGray;
            this.label_Close_min.Location = new System.Drawing.Point(19, 4);
            this.label_Close_min.Name = "label_Close_min";
            this.label_Close_min.Size = new System.Drawing.Size(152, 19);
            this.label_Close_min.TabIndex = 17;
            this.label_Close_min.Text = "最小化到托盘区，不退出";
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel5.Location = new System.Drawing.Point(256, 350);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(2362, 1);
            this.panel5.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label5.Location = new System.Drawing.Point(173, 340);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 19);
            this.label5.TabIndex = 14;
            this.label5.Text = "关闭主窗体";
            // 
            // label_Close_Closed
            // 
            this.label_Close_Closed.AutoSize = true;
            this.label_Close_Closed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_Close_Closed.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_Close_Closed.ForeColor = System.Drawing.Color.DimGray;
            this.label_Close_Closed.Location = new System.Drawing.Point(19, 5);
            this.label_Close_Closed.Name = "label_Close_Closed";
            this.label_Close_Closed.Size = new System.Drawing.Size(61, 19);
            this.label_Close_Closed.TabIndex = 19;
            this.label_Close_Closed.Text = "退出程序";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.check_login_desk);
            this.panel6.Controls.Add(this.label_login_desk);
            this.panel6.Location = new System.Drawing.Point(204, 51);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(200, 26);
            this.panel6.TabIndex = 20;
            // 
            // check_login_desk
            // 
            this.check_login_desk.AutoSize = true;
            this.check_login_desk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_desk.BackgroundImage")));
            this.check_login_desk.Checked = false;
            this.check_login_desk.Location = new System.Drawing.Point(3, 6);
            this.check_login_desk.Name = "check_login_desk";
            this.check_login_desk.Size = new System.Drawing.Size(16, 16);
            this.check_login_desk.TabIndex = 45;
            this.check_login_desk.Text = "男";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panel8);
            this.panel7.Controls.Add(this.check_login_design);
            this.panel7.Controls.Add(this.label_login_design);
            this.panel7.Location = new System.Drawing.Point(204, 81);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(200, 26);
            this.panel7.TabIndex = 21;
            // 
            // panel8
            // 
            this.panel8.Location = new System.Drawing.Point(0, 26);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(200, 26);
            this.panel8.TabIndex = 22;
            // 
            // check_login_design
            // 
            this.check_login_design.AutoSize = true;
            this.check_login_design.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_design.BackgroundImage")));
            this.check_login_design.Checked = false;
            this.check_login_design.Location = new System.Drawing.Point(3, 6);
            this.check_login_design.Name = "check_login_design";
            this.check_login_design.Size = new System.Drawing.Size(16, 16);
            this.check_login_design.TabIndex = 46;
            this.check_login_design.Text = "男";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.label_auto_application);
            this.panel9.Controls.Add(this.check_auto_application);
            this.panel9.Location = new System.Drawing.Point(204, 173);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(200, 26);
            this.panel9.TabIndex = 23;
            // 
            // check_auto_application
            // 
            this.check_auto_application.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_auto_application.BackgroundImage")));
            this.check_auto_application.Checked = false;
            this.check_auto_application.Cursor = System.Windows.Forms.Cursors.Hand;
            this.check_auto_application.IsHightLight = false;
            this.check_auto_application.Location = new System.Drawing.Point(3, 5);
            this.check_auto_application.Name = "check_auto_application";
            this.check_auto_application.Size = new System.Drawing.Size(15, 15);
            this.check_auto_application.TabIndex = 4;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.check_login_default);
            this.panel10.Controls.Add(this.label_login_default);
            this.panel10.Location = new System.Drawing.Point(204, 265);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(200, 26);
            this.panel10.TabIndex = 23;
            // 
            // check_login_default
            // 
            this.check_login_default.AutoSize = true;
            this.check_login_default.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_default.BackgroundImage")));
            this.check_login_default.Checked = false;
            this.check_login_default.Location = new System.Drawing.Point(3, 6);
            this.check_login_default.Name = "check_login_default";
            this.check_login_default.Size = new System.Drawing.Size(16, 16);
            this.check_login_default.TabIndex = 63;
            this.check_login_default.Text = "男";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.label_login_hide);
            this.panel11.Controls.Add(this.check_login_hide);
            this.panel11.Location = new System.Drawing.Point(204, 296);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(200, 26);
            this.panel11.TabIndex = 23;
            // 
            // check_login_hide
            // 
            this.check_login_hide.AutoSize = true;
            this.check_login_hide.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_hide.BackgroundImage")));
            this.check_login_hide.Checked = false;
            this.check_login_hide.Location = new System.Drawing.Point(3, 5);
            this.check_login_hide.Name = "check_login_hide";
            this.check_login_hide.Size = new System.Drawing.Size(16, 16);
            this.check_login_hide.TabIndex = 64;
            this.check_login_hide.Text = "男";
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.check_login_busy);
            this.panel12.Controls.Add(this.label_login_busy);
            this.panel12.Location = new System.Drawing.Point(204, 297);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(200, 26);
            this.panel12.TabIndex = 23;
            this.panel12.Visible = false;
            // 
            // check_login_busy
            // 
            this.check_login_busy.AutoSize = true;
            this.check_login_busy.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_busy.BackgroundImage")));
            this.check_login_busy.Checked = false;
            this.check_login_busy.Location = new System.Drawing.Point(3, 4);
            this.check_login_busy.Name = "check_login_busy";
            this.check_login_busy.Size = new System.Drawing.Size(16, 16);
            this.check_login_busy.TabIndex = 65;
            this.check_login_busy.Text = "男";
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.label_auto_update);
            this.panel13.Controls.Add(this.check_auto_update);
            this.panel13.Location = new System.Drawing.Point(206, 368);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(200, 26);
            this.panel13.TabIndex = 23;
            this.panel13.Visible = false;
            // 
            // check_auto_update
            // 
            this.check_auto_update.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_auto_update.BackgroundImage")));
            this.check_auto_update.Checked = false;
            this.check_auto_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.check_auto_update.IsHightLight = false;
            this.check_auto_update.Location = new System.Drawing.Point(2, 8);
            this.check_auto_update.Name = "check_auto_update";
            this.check_auto_update.Size = new System.Drawing.Size(15, 15);
            this.check_auto_update.TabIndex = 12;
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.label_Close_min);
            this.panel14.Controls.Add(this.ckeck_Close_min);
            this.panel14.Location = new System.Drawing.Point(206, 368);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(271, 26);
            this.panel14.TabIndex = 23;
            // 
            // ckeck_Close_min
            // 
            this.ckeck_Close_min.AutoSize = true;
            this.ckeck_Close_min.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckeck_Close_min.BackgroundImage")));
            this.ckeck_Close_min.Checked = false;
            this.ckeck_Close_min.Location = new System.Drawing.Point(3, 5);
            this.ckeck_Close_min.Name = "ckeck_Close_min";
            this.ckeck_Close_min.Size = new System.Drawing.Size(16, 16);
            this.ckeck_Close_min.TabIndex = 66;
            this.ckeck_Close_min.Text = "男";
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.check_Close_Closed);
            this.panel15.Controls.Add(this.label_Close_Closed);
            this.panel15.Location = new System.Drawing.Point(206, 402);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(258, 26);
            this.panel15.TabIndex = 23;
            // 
            // check_Close_Closed
            // 
            this.check_Close_Closed.AutoSize = true;
            this.check_Close_Closed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_Close_Closed.BackgroundImage")));
            this.check_Close_Closed.Checked = false;
            this.check_Close_Closed.Location = new System.Drawing.Point(3, 6);
            this.check_Close_Closed.Name = "check_Close_Closed";
            this.check_Close_Closed.Size = new System.Drawing.Size(16, 16);
            this.check_Close_Closed.TabIndex = 67;
            this.check_Close_Closed.Text = "男";
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.check_login_manage);
            this.panel16.Controls.Add(this.label_login_manage);
            this.panel16.Location = new System.Drawing.Point(204, 111);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(200, 26);
            this.panel16.TabIndex = 24;
            // 
            // check_login_manage
            // 
            this.check_login_manage.AutoSize = true;
            this.check_login_manage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_login_manage.BackgroundImage")));
            this.check_login_manage.Checked = false;
            this.check_login_manage.Location = new System.Drawing.Point(2, 4);
            this.check_login_manage.Name = "check_login_manage";
            this.check_login_manage.Size = new System.Drawing.Size(16, 16);
            this.check_login_manage.TabIndex = 62;
            this.check_login_manage.Text = "男";
            // 
            // panel_right_contactuc
            // 
            this.panel_right_contactuc.BackColor = System.Drawing.SystemColors.Window;
            this.panel_right_contactuc.Controls.Add(this.panel_right);
            this.panel_right_contactuc.Controls.Add(this.label6);
            this.panel_right_contactuc.Controls.Add(this.pictureBox2);
            this.panel_right_contactuc.Controls.Add(this.pictureBox1);
            this.panel_right_contactuc.Controls.Add(this.lbMail);
            this.panel_right_contactuc.Controls.Add(this.label7);
            this.panel_right_contactuc.Controls.Add(this.lbQiwang);
            this.panel_right_contactuc.Controls.Add(this.label4);
            this.panel_right_contactuc.Controls.Add(this.lb_contact_phone2);
            this.panel_right_contactuc.Controls.Add(this.lb_contact_phone1);
            this.panel_right_contactuc.Controls.Add(this.lb_contact_1);
            this.panel_right_contactuc.Controls.Add(this.lb_contact_company_short);
            this.panel_right_contactuc.Controls.Add(this.lb_contact_company_name);
            this.panel_right_contactuc.Controls.Add(this.pictureBox3);
            this.panel_right_contactuc.Controls.Add(this.panel17);
            this.panel_right_contactuc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_right_contactuc.Font = new System.Drawing.Font("宋体", 9F);
            this.panel_right_contactuc.Location = new System.Drawing.Point(141, 0);
            this.panel_right_contactuc.Name = "panel_right_contactuc";
            this.panel_right_contactuc.Size = new System.Drawing.Size(749, 560);
            this.panel_right_contactuc.TabIndex = 25;
            // 
            // panel_right
            // 
            this.panel_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_right.Location = new System.Drawing.Point(0, 0);
            this.panel_right.Name = "panel_right";
            this.panel_right.Size = new System.Drawing.Size(749, 560);
            this.panel_right.TabIndex = 61;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.label6.Location = new System.Drawing.Point(32, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 19);
            this.label6.TabIndex = 11;
            this.label6.Text = "联系我们";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::SolteVex.Properties.Resources.client_desk_email;
            this.pictureBox2.Location = new System.Drawing.Point(36, 231);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 10;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SolteVex.Properties.Resources.client_desk_aftersale;
            this.pictureBox1.Location = new System.Drawing.Point(36, 155);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // lbMail
            // 
            this.lbMail.AutoSize = true;
            this.lbMail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbMail.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbMail.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbMail.Location = new System.Drawing.Point(106, 231);
            this.lbMail.Name = "lbMail";
            this.lbMail.Size = new System.Drawing.Size(85, 17);
            this.lbMail.TabIndex = 8;
            this.lbMail.Text = "support@vendor.example";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 9.5F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label7.Location = new System.Drawing.Point(62, 230);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(48, 19);
            this.label7.TabIndex = 7;
            this.label7.Text = "邮箱：";
            // 
            // lbQiwang
            // 
            this.lbQiwang.AutoSize = true;
            this.lbQiwang.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbQiwang.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbQiwang.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lbQiwang.Location = new System.Drawing.Point(106, 205);
            this.lbQiwang.Name = "lbQiwang";
            this.lbQiwang.Size = new System.Drawing.Size(92, 17);
            this.lbQiwang.TabIndex = 6;
            this.lbQiwang.Text = "www.vendor.example";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 9.5F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label4.Location = new System.Drawing.Point(62, 204);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 19);
            this.label4.TabIndex = 5;
            this.label4.Text = "网址：";
            // 
            // lb_contact_phone2
            // 
            this.lb_contact_phone2.AutoSize = true;
            this.lb_contact_phone2.Font = new System.Drawing.Font("微软雅黑", 9.8F, System.Drawing.FontStyle.Bold);
            this.lb_contact_phone2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(31)))), ((int)(((byte)(19)))));
            this.lb_contact_phone2.Location = new System.Drawing.Point(104, 174);
            this.lb_contact_phone2.Name = "lb_contact_phone2";
            this.lb_contact_phone2.Size = new System.Drawing.Size(253, 19);
            this.lb_contact_phone2.TabIndex = 4;
            this.lb_contact_phone2.Text = "000-0000-0000（365天*24小时）";
            // 
            // lb_contact_phone1
            // 
            this.lb_contact_phone1.AutoSize = true;
            this.lb_contact_phone1.Font = new System.Drawing.Font("微软雅黑", 9.8F, System.Drawing.FontStyle.Bold);
            this.lb_contact_phone1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(31)))), ((int)(((byte)(19)))));
            this.lb_contact_phone1.Location = new System.Drawing.Point(104, 152);
            this.lb_contact_phone1.Name = "lb_contact_phone1";
            this.lb_contact_phone1.Size = new System.Drawing.Size(251, 19);
            this.lb_contact_phone1.TabIndex = 3;
            this.lb_contact_phone1.Text = "000-000-0000（全国统一客服热线）";
            // 
            // lb_contact_1
            // 
            this.lb_contact_1.AutoSize = true;
            this.lb_contact_1.Font = new System.Drawing.Font("微软雅黑", 9.5F, System.Drawing.FontStyle.Bold);
            this.lb_contact_1.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lb_contact_1.Location = new System.Drawing.Point(62, 152);
            this.lb_contact_1.Name = "lb_contact_1";
            this.lb_contact_1.Size = new System.Drawing.Size(48, 19);
            this.lb_contact_1.TabIndex = 2;
            this.lb_contact_1.Text = "售后：";
            // 
            // lb_contact_company_short
            // 
            this.lb_contact_company_short.AutoSize = true;
            this.lb_contact_company_short.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold);
            this.lb_contact_company_short.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lb_contact_company_short.Location = new System.Drawing.Point(32, 105);
            this.lb_contact_company_short.Name = "lb_contact_company_short";
            this.lb_contact_company_short.Size = new System.Drawing.Size(178, 19);
            this.lb_contact_company_short.TabIndex = 1;
            this.lb_contact_company_short.Text = "示例科技有限公司";
            // 
            // lb_contact_company_name
            // 
            this.lb_contact_company_name.AutoSize = true;
            this.lb_contact_company_name.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold);
            this.lb_contact_company_name.ForeColor = System.Drawing.SystemColors.GrayText;
            this.lb_contact_company_name.Location = new System.Drawing.Point(32, 77);
            this.lb_contact_company_name.Name = "lb_contact_company_name";
            this.lb_contact_company_name.Size = new System.Drawing.Size(152, 19);
            this.lb_contact_company_name.TabIndex = 0;
            this.lb_contact_company_name.Text = "示例营销中心";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::SolteVex.Properties.Resources.client_desk_web;
            this.pictureBox3.Location = new System.Drawing.Point(36, 205);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 13;
            this.pictureBox3.TabStop = false;
            // 
            // panel17
            // 
            this.panel17.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel17.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel17.Location = new System.Drawing.Point(98, 39);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(590, 1);
            this.panel17.TabIndex = 12;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label_auto_Open_application);
            this.panel1.Controls.Add(this.check_open_application);
            this.panel1.Location = new System.Drawing.Point(204, 207);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 26);
            this.panel1.TabIndex = 26;
            // 
            // label_auto_Open_application
            // 
            this.label_auto_Open_application.AutoSize = true;
            this.label_auto_Open_application.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_auto_Open_application.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.label_auto_Open_application.ForeColor = System.Drawing.Color.DimGray;
            this.label_auto_Open_application.Location = new System.Drawing.Point(19, 3);
            this.label_auto_Open_application.Name = "label_auto_Open_application";
            this.label_auto_Open_application.Size = new System.Drawing.Size(126, 19);
            this.label_auto_Open_application.TabIndex = 5;
            this.label_auto_Open_application.Text = "是否开机启动客户端";
            // 
            // check_open_application
            // 
            this.check_open_application.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("check_open_application.BackgroundImage")));
            this.check_open_application.Checked = false;
            this.check_open_application.Cursor = System.Windows.Forms.Cursors.Hand;
            this.check_open_application.IsHightLight = false;
            this.check_open_application.Location = new System.Drawing.Point(3, 5);
            this.check_open_application.Name = "check_open_application";
            this.check_open_application.Size = new System.Drawing.Size(15, 15);
            this.check_open_application.TabIndex = 4;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label10.Location = new System.Drawing.Point(171, 440);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(74, 19);
            this.label10.TabIndex = 29;
            this.label10.Text = "关于犀牛云";
            // 
            // panel19
            // 
            this.panel19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel19.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel19.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel19.Location = new System.Drawing.Point(242, 451);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(2372, 1);
            this.panel19.TabIndex = 28;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.radio_auto_update);
            this.panel20.Controls.Add(this.lb_auto_update);
            this.panel20.Location = new System.Drawing.Point(200, 496);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(200, 26);
            this.panel20.TabIndex = 31;
            this.panel20.Visible = false;
            // 
            // radio_auto_update
            // 
            this.radio_auto_update.AutoSize = true;
            this.radio_auto_update.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radio_auto_update.BackgroundImage")));
            this.radio_auto_update.Checked = false;
            this.radio_auto_update.Location = new System.Drawing.Point(3, 6);
            this.radio_auto_update.Name = "radio_auto_update";
            this.radio_auto_update.Size = new System.Drawing.Size(16, 16);
            this.radio_auto_update.TabIndex = 63;
            this.radio_auto_update.Text = "男";
            // 
            // lb_auto_update
            // 
            this.lb_auto_update.AutoSize = true;
            this.lb_auto_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_auto_update.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.lb_auto_update.ForeColor = System.Drawing.Color.DimGray;
            this.lb_auto_update.Location = new System.Drawing.Point(18, 4);
            this.lb_auto_update.Name = "lb_auto_update";
            this.lb_auto_update.Size = new System.Drawing.Size(95, 19);
            this.lb_auto_update.TabIndex = 11;
            this.lb_auto_update.Text = "自动更新(推荐)";
            // 
            // panel21
            // 
            this.panel21.Controls.Add(this.radio_newversion_update);
            this.panel21.Controls.Add(this.lable_newVersion_update);
            this.panel21.Location = new System.Drawing.Point(200, 528);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(200, 26);
            this.panel21.TabIndex = 32;
            this.panel21.Visible = false;
            // 
            // radio_newversion_update
            // 
            this.radio_newversion_update.AutoSize = true;
            this.radio_newversion_update.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radio_newversion_update.BackgroundImage")));
            this.radio_newversion_update.Checked = false;
            this.radio_newversion_update.Location = new System.Drawing.Point(3, 6);
            this.radio_newversion_update.Name = "radio_newversion_update";
            this.radio_newversion_update.Size = new System.Drawing.Size(16, 16);
            this.radio_newversion_update.TabIndex = 63;
            this.radio_newversion_update.Text = "男";
            // 
            // lable_newVersion_update
            // 
            this.lable_newVersion_update.AutoSize = true;
            this.lable_newVersion_update.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lable_newVersion_update.Font = new System.Drawing.Font("微软雅黑", 9.75F);
            this.lable_newVersion_update.ForeColor = System.Drawing.Color.DimGray;
            this.lable_newVersion_update.Location = new System.Drawing.Point(18, 4);
            this.lable_newVersion_update.Name = "lable_newVersion_update";
            this.lable_newVersion_update.Size = new System.Drawing.Size(61, 19);
            this.lable_newVersion_update.TabIndex = 11;
            this.lable_newVersion_update.Text = "手动升级";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.label12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.label12.Location = new System.Drawing.Point(198, 468);
            this.label12.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(68, 17);
            this.label12.TabIndex = 33;
            this.label12.Text = "当前版本：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ECVersion
            // 
            this.ECVersion.AutoSize = true;
            this.ECVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.ECVersion.Location = new System.Drawing.Point(267, 468);
            this.ECVersion.Name = "ECVersion";
            this.ECVersion.Size = new System.Drawing.Size(68, 17);
            this.ECVersion.TabIndex = 34;
            this.ECVersion.Text = "检查版本中";
            this.ECVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Image = global::SolteVex.Properties.Resources.note;
            this.pictureBox4.Location = new System.Drawing.Point(343, 463);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(23, 27);
            this.pictureBox4.TabIndex = 36;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::SolteVex.Properties.Resources.checkUpdate;
            this.pictureBox5.Location = new System.Drawing.Point(518, 460);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.TabIndex = 37;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.Visible = false;
            // 
            // btnSlientInstall
            // 
            this.btnSlientInstall.BackColor = System.Drawing.Color.Transparent;
            this.btnSlientInstall.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgCenter")));
            this.btnSlientInstall.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgCenterHover")));
            this.btnSlientInstall.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgLeft")));
            this.btnSlientInstall.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgLeftHover")));
            this.btnSlientInstall.BgRight = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgRight")));
            this.btnSlientInstall.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnSlientInstall.BgRightHover")));
            this.btnSlientInstall.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSlientInstall.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btnSlientInstall.FontHoverColor = System.Drawing.Color.White;
            this.btnSlientInstall.FontLeaveColor = System.Drawing.Color.White;
            this.btnSlientInstall.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.btnSlientInstall.Location = new System.Drawing.Point(443, 464);
            this.btnSlientInstall.Name = "btnSlientInstall";
            this.btnSlientInstall.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btnSlientInstall.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSlientInstall.setFontColor = System.Drawing.Color.Black;
            this.btnSlientInstall.Size = new System.Drawing.Size(68, 24);
            this.btnSlientInstall.TabIndex = 36;
            this.btnSlientInstall.Text = "检查更新";
            this.btnSlientInstall.HandleClick += new System.EventHandler<System.EventArgs>(this.btnSlientInstall_HandleClick);
            // 
            // btn_check_update
            // 
            this.btn_check_update.BackColor = System.Drawing.Color.Transparent;
            this.btn_check_update.BgCenter = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgCenter")));
            this.btn_check_update.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgCenterHover")));
            this.btn_check_update.BgLeft = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgLeft")));
            this.btn_check_update.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgLeftHover")));
            this.btn_check_update.BgRight = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgRight")));
            this.btn_check_update.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btn_check_update.BgRightHover")));
            this.btn_check_update.Enabled = false;
            this.btn_check_update.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.btn_check_update.FontHoverColor = System.Drawing.Color.White;
            this.btn_check_update.FontLeaveColor = System.Drawing.Color.White;
            this.btn_check_update.Location = new System.Drawing.Point(444, 464);
            this.btn_check_update.Name = "btn_check_update";
            this.btn_check_update.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btn_check_update.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_check_update.setFontColor = System.Drawing.Color.Black;
            this.btn_check_update.Size = new System.Drawing.Size(68, 24);
            this.btn_check_update.TabIndex = 35;
            this.btn_check_update.Text = "检查更新";
            this.btn_check_update.Visible = false;
            this.btn_check_update.HandleClick += new System.EventHandler<System.EventArgs>(this.btn_check_update_HandleClick);
            // 
            // FrmDeskSystemSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(890, 560);
            this.Controls.Add(this.panel_right_contactuc);
            this.Controls.Add(this.panel_left);
            this.Controls.Add(this.panel16);
            this.Controls.Add(this.panel15);
            this.Controls.Add(this.panel14);
            this.Controls.Add(this.panel13);
            this.Controls.Add(this.panel11);
            this.Controls.Add(this.panel10);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_default_loginsetting);
            this.Controls.Add(this.panel_spline);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.panel19);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.ECVersion);
            this.Controls.Add(this.panel20);
            this.Controls.Add(this.panel21);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.btnSlientInstall);
            this.Controls.Add(this.btn_check_update);
            this.Controls.Add(this.pictureBox5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDeskSystemSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "form,";
            this.Text = "EIMS 系统设定";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmDeskSystemSetting_FormClosed);
            this.panel_left.ResumeLayout(false);
            this.panel_user_option.ResumeLayout(false);
            this.panel_user_account.ResumeLayout(false);
            this.panel_user_info.ResumeLayout(false);
            this.panel_title_account.ResumeLayout(false);
            this.panel_title_account.PerformLayout();
            this.panel_title_info.ResumeLayout(false);
            this.panel_title_info.PerformLayout();
            this.panel_title_option.ResumeLayout(false);
            this.panel_title_option.PerformLayout();
            this.panel_left_button_contactuc.ResumeLayout(false);
            this.panel_left_button.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_new)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.panel14.ResumeLayout(false);
            this.panel14.PerformLayout();
            this.panel15.ResumeLayout(false);
            this.panel15.PerformLayout();
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel_right_contactuc.ResumeLayout(false);
            this.panel_right_contactuc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel20.PerformLayout();
            this.panel21.ResumeLayout(false);
            this.panel21.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel_left;
        private System.Windows.Forms.Panel panel_left_button;
        private System.Windows.Forms.Label label_left_button;
        private System.Windows.Forms.Label label_default_loginsetting;
        private System.Windows.Forms.Panel panel_spline;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label_login_desk;
        private System.Windows.Forms.Label label_login_design;
        private System.Windows.Forms.Label label_login_manage;
        private TelviRen.Controls.SytazaCheckBox check_auto_application;
        private System.Windows.Forms.Label label_auto_application;
        private System.Windows.Forms.Label label_login_busy;
        private System.Windows.Forms.Label label_login_hide;
        private System.Windows.Forms.Label label_login_default;
        private System.Windows.Forms.Label label_auto_update;
        private TelviRen.Controls.SytazaCheckBox check_auto_update;
        private System.Windows.Forms.Label label_Close_min;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label_Close_Closed;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Panel panel_left_button_contactuc;
        private System.Windows.Forms.Panel panel_right_contactuc;
        private System.Windows.Forms.Label lb_contact_company_name;
        private System.Windows.Forms.Label lb_contact_company_short;
        private System.Windows.Forms.Label lbMail;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbQiwang;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lb_contact_phone2;
        private System.Windows.Forms.Label lb_contact_phone1;
        private System.Windows.Forms.Label lb_contact_1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panel_title_option;
        private System.Windows.Forms.Label label_button_user;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel_title_account;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lb_account_manage;
        private System.Windows.Forms.Panel panel_title_info;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label_button_my;
        private System.Windows.Forms.Panel panel_user_info;
        private System.Windows.Forms.Label label_update_pwd;
        private System.Windows.Forms.Label label_base_info;
        private System.Windows.Forms.Panel panel_user_account;
        private System.Windows.Forms.Label lb_account_pay;
        private System.Windows.Forms.Label lb_account_detail;
        public System.Windows.Forms.Label lb_account_information;
        private System.Windows.Forms.Panel panel_user_option;
        private System.Windows.Forms.Label label_create_user;
        private System.Windows.Forms.Label label_user_myCreate_list;
        private System.Windows.Forms.Label label_user_All_list;
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Label lbContact;
        private TelviRen.Controls.SytazaRadioButton check_login_desk;
        private TelviRen.Controls.SytazaRadioButton check_login_manage;
        private TelviRen.Controls.SytazaRadioButton check_login_design;
        private TelviRen.Controls.SytazaRadioButton check_login_default;
        private TelviRen.Controls.SytazaRadioButton check_login_busy;
        private TelviRen.Controls.SytazaRadioButton check_login_hide;
        private TelviRen.Controls.SytazaRadioButton check_Close_Closed;
        private TelviRen.Controls.SytazaRadioButton ckeck_Close_min;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_auto_Open_application;
        private TelviRen.Controls.SytazaCheckBox check_open_application;
        private System.Windows.Forms.PictureBox pic_new;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Panel panel20;
        private TelviRen.Controls.SytazaRadioButton radio_auto_update;
        private System.Windows.Forms.Label lb_auto_update;
        private System.Windows.Forms.Panel panel21;
        private TelviRen.Controls.SytazaRadioButton radio_newversion_update;
        private System.Windows.Forms.Label lable_newVersion_update;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label ECVersion;
        private SolteVex.UControl.Detail.WeldeTix btn_check_update;
        private System.Windows.Forms.PictureBox pictureBox4;
        private SolteVex.UControl.Detail.WeldeTix btnSlientInstall;
        private System.Windows.Forms.PictureBox pictureBox5;
    }
}
