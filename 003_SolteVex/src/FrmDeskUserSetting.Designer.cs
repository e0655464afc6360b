 using SolteVex;
 using SolteVex.UControl.Detail;

namespace SolteVex
{
    partial class FrmDeskUserSetting
    {
        private System.Windows.Forms.Panel panel_top;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel_left;
        private System.Windows.Forms.Panel panel_title_info;
        private System.Windows.Forms.Label label_button_my;
        private System.Windows.Forms.Panel panel_title_option;
        private System.Windows.Forms.Label label_button_user;
        private TelviRen.ShoveSpacingLabel sytazaSpacingLabel1;
        private WeldeTix btcreate;
        private System.Windows.Forms.Panel panel_user_info;
        private System.Windows.Forms.Label label_update_pwd;
        private System.Windows.Forms.Label label_base_info;
        private System.Windows.Forms.Panel panel_user_option;
        private System.Windows.Forms.Label label_create_user;
        private System.Windows.Forms.Label label_user_All_list;
        private System.Windows.Forms.Panel panel_C_LimitList;
        private WeldeTix bt_AddUserToGroup_Cancel;
        private WeldeTix bt_AddUserToGroup_Submit;
        private System.Windows.Forms.Label label_user_myCreate_list;
        private WeldeTix weldeTix1;
        private WeldeTix weldeTix2;
        private WeldeTix weldeTix3;
        private WeldeTix weldeTix4;
        private WeldeTix weldeTix5;
        private WeldeTix weldeTix6;
        private WeldeTix weldeTix7;
        private WeldeTix weldeTix8;
        private WeldeTix weldeTix9;
        private WeldeTix weldeTix10;
        private WeldeTix weldeTix11;
        private WeldeTix weldeTix12;
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Panel panel_title_account;
        private System.Windows.Forms.Panel panel_user_account;
        private System.Windows.Forms.Label lb_account_pay;
        private System.Windows.Forms.Label lb_account_detail;
        private System.Windows.Forms.Label lb_account_information;
        private System.Windows.Forms.Label lb_account_manage;
        private WeldeTix weldeTix13;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeskUserSetting));
            this.panel_top = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_left = new System.Windows.Forms.Panel();
            this.panel_user_account = new System.Windows.Forms.Panel();
            this.lb_account_pay = new System.Windows.Forms.Label();
            this.lb_account_detail = new System.Windows.Forms.Label();
            this.lb_account_information = new System.Windows.Forms.Label();
            this.panel_title_account = new System.Windows.Forms.Panel();
            this.lb_account_manage = new System.Windows.Forms.Label();
            this.panel_user_option = new System.Windows.Forms.Panel();
            this.label_create_user = new System.Windows.Forms.Label();
            this.label_user_myCreate_list = new System.Windows.Forms.Label();
            this.label_user_All_list = new System.Windows.Forms.Label();
            this.panel_user_info = new System.Windows.Forms.Panel();
            this.label_update_pwd = new System.Windows.Forms.Label();
            this.label_base_info = new System.Windows.Forms.Label();
            this.panel_title_option = new System.Windows.Forms.Panel();
            this.label_button_user = new System.Windows.Forms.Label();
            this.panel_title_info = new System.Windows.Forms.Panel();
            this.label_button_my = new System.Windows.Forms.Label();
            this.panel_C_LimitList = new System.Windows.Forms.Panel();
            this.panel_right = new System.Windows.Forms.Panel();
            this.btcreate = new SolteVex.UControl.Detail.WeldeTix();
            this.bt_AddUserToGroup_Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.bt_AddUserToGroup_Submit = new SolteVex.UControl.Detail.WeldeTix();
            this.panel_top.SuspendLayout();
            this.panel_left.SuspendLayout();
            this.panel_user_account.SuspendLayout();
            this.panel_title_account.SuspendLayout();
            this.panel_user_option.SuspendLayout();
            this.panel_user_info.SuspendLayout();
            this.panel_title_option.SuspendLayout();
            this.panel_title_info.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_top
            // 
            this.panel_top.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_top_background;
            this.panel_top.Controls.Add(this.panel1);
            this.panel_top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_top.Location = new System.Drawing.Point(0, 0);
            this.panel_top.Name = "panel_top";
            this.panel_top.Size = new System.Drawing.Size(1036, 60);
            this.panel_top.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_top_title_usersetting;
            this.panel1.Location = new System.Drawing.Point(17, 10);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(115, 48);
            this.panel1.TabIndex = 0;
            // 
            // panel_left
            // 
            this.panel_left.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_left_background;
            this.panel_left.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_left.Controls.Add(this.panel_user_account);
            this.panel_left.Controls.Add(this.panel_title_account);
            this.panel_left.Controls.Add(this.panel_user_option);
            this.panel_left.Controls.Add(this.panel_user_info);
            this.panel_left.Controls.Add(this.panel_title_option);
            this.panel_left.Controls.Add(this.panel_title_info);
            this.panel_left.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_left.Location = new System.Drawing.Point(0, 60);
            this.panel_left.Name = "panel_left";
            this.panel_left.Size = new System.Drawing.Size(142, 720);
            this.panel_left.TabIndex = 2;
            // 
            // panel_user_account
            // 
            this.panel_user_account.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_account.Controls.Add(this.lb_account_pay);
            this.panel_user_account.Controls.Add(this.lb_account_detail);
            this.panel_user_account.Controls.Add(this.lb_account_information);
            this.panel_user_account.Location = new System.Drawing.Point(0, 223);
            this.panel_user_account.Name = "panel_user_account";
            this.panel_user_account.Size = new System.Drawing.Size(140, 85);
            this.panel_user_account.TabIndex = 5;
            this.panel_user_account.Visible = false;
            // 
            // lb_account_pay
            // 
            this.lb_account_pay.AutoSize = true;
            this.lb_account_pay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_pay.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_pay.Location = new System.Drawing.Point(19, 67);
            this.lb_account_pay.Name = "lb_account_pay";
            this.lb_account_pay.Size = new System.Drawing.Size(65, 12);
            this.lb_account_pay.TabIndex = 2;
            this.lb_account_pay.Tag = "label_apy";
            this.lb_account_pay.Text = "• 在线充值";
            this.lb_account_pay.Click += new System.EventHandler(this.subMenuClick);
            // 
            // lb_account_detail
            // 
            this.lb_account_detail.AutoSize = true;
            this.lb_account_detail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_detail.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_detail.Location = new System.Drawing.Point(19, 39);
            this.lb_account_detail.Name = "lb_account_detail";
            this.lb_account_detail.Size = new System.Drawing.Size(65, 12);
            this.lb_account_detail.TabIndex = 1;
            this.lb_account_detail.Tag = "lable_account_detail";
            this.lb_account_detail.Text = "• 消费记录";
            this.lb_account_detail.Click += new System.EventHandler(this.subMenuClick);
            // 
            // lb_account_information
            // 
            this.lb_account_information.AutoSize = true;
            this.lb_account_information.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_information.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_information.Location = new System.Drawing.Point(19, 12);
            this.lb_account_information.Name = "lb_account_information";
            this.lb_account_information.Size = new System.Drawing.Size(65, 12);
            this.lb_account_information.TabIndex = 0;
            this.lb_account_information.Tag = "lable_account";
            this.lb_account_information.Text = "• 账户信息";
            this.lb_account_information.Click += new System.EventHandler(this.subMenuClick);
            // 
            // panel_title_account
            // 
            this.panel_title_account.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_title_account.Controls.Add(this.lb_account_manage);
            this.panel_title_account.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_account.Location = new System.Drawing.Point(0, 195);
            this.panel_title_account.Name = "panel_title_account";
            this.panel_title_account.Size = new System.Drawing.Size(140, 28);
            this.panel_title_account.TabIndex = 5;
            // 
            // lb_account_manage
            // 
            this.lb_account_manage.AutoSize = true;
            this.lb_account_manage.BackColor = System.Drawing.Color.Transparent;
            this.lb_account_manage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_account_manage.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.lb_account_manage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.lb_account_manage.Location = new System.Drawing.Point(5, 6);
            this.lb_account_manage.Name = "lb_account_manage";
            this.lb_account_manage.Size = new System.Drawing.Size(65, 19);
            this.lb_account_manage.TabIndex = 0;
            this.lb_account_manage.Text = "账户管理";
            // 
            // panel_user_option
            // 
            this.panel_user_option.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_option.Controls.Add(this.label_create_user);
            this.panel_user_option.Controls.Add(this.label_user_myCreate_list);
            this.panel_user_option.Controls.Add(this.label_user_All_list);
            this.panel_user_option.Location = new System.Drawing.Point(0, 112);
            this.panel_user_option.Name = "panel_user_option";
            this.panel_user_option.Size = new System.Drawing.Size(139, 85);
            this.panel_user_option.TabIndex = 4;
            this.panel_user_option.Visible = false;
            // 
            // label_create_user
            // 
            this.label_create_user.AutoSize = true;
            this.label_create_user.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_create_user.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_create_user.Location = new System.Drawing.Point(19, 63);
            this.label_create_user.Name = "label_create_user";
            this.label_create_user.Size = new System.Drawing.Size(101, 12);
            this.label_create_user.TabIndex = 2;
            this.label_create_user.Tag = "label_create_user";
            this.label_create_user.Text = "• 创建犀牛云账号";
            // 
            // label_user_myCreate_list
            // 
            this.label_user_myCreate_list.AutoSize = true;
            this.label_user_myCreate_list.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_user_myCreate_list.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_user_myCreate_list.Location = new System.Drawing.Point(19, 35);
            this.label_user_myCreate_list.Name = "label_user_myCreate_list";
            this.label_user_myCreate_list.Size = new System.Drawing.Size(119, 12);
            this.label_user_myCreate_list.TabIndex = 1;
            this.label_user_myCreate_list.Tag = "label_user_myCreate_list";
            this.label_user_myCreate_list.Text = "• 我创建的用户列表 ";
            // 
            // label_user_All_list
            // 
            this.label_user_All_list.AutoSize = true;
            this.label_user_All_list.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_user_All_list.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_user_All_list.Location = new System.Drawing.Point(19, 8);
            this.label_user_All_list.Name = "label_user_All_list";
            this.label_user_All_list.Size = new System.Drawing.Size(137, 12);
            this.label_user_All_list.TabIndex = 0;
            this.label_user_All_list.Tag = "label_user_All_list";
            this.label_user_All_list.Text = "• 我家族犀牛云账号列表";
            // 
            // panel_user_info
            // 
            this.panel_user_info.BackgroundImage = global::SolteVex.Properties.Resources.UserMenuSubBackGroupImg;
            this.panel_user_info.Controls.Add(this.label_update_pwd);
            this.panel_user_info.Controls.Add(this.label_base_info);
            this.panel_user_info.Location = new System.Drawing.Point(0, 28);
            this.panel_user_info.Name = "panel_user_info";
            this.panel_user_info.Size = new System.Drawing.Size(140, 56);
            this.panel_user_info.TabIndex = 3;
            // 
            // label_update_pwd
            // 
            this.label_update_pwd.AutoSize = true;
            this.label_update_pwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_update_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_update_pwd.Location = new System.Drawing.Point(19, 35);
            this.label_update_pwd.Name = "label_update_pwd";
            this.label_update_pwd.Size = new System.Drawing.Size(65, 12);
            this.label_update_pwd.TabIndex = 1;
            this.label_update_pwd.Tag = "label_update_pwd";
            this.label_update_pwd.Text = "• 修改密码";
            // 
            // label_base_info
            // 
            this.label_base_info.AutoSize = true;
            this.label_base_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_base_info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_base_info.Location = new System.Drawing.Point(19, 8);
            this.label_base_info.Name = "label_base_info";
            this.label_base_info.Size = new System.Drawing.Size(89, 12);
            this.label_base_info.TabIndex = 0;
            this.label_base_info.Tag = "label_base_info";
            this.label_base_info.Text = "• 我的基本资料";
            // 
            // panel_title_option
            // 
            this.panel_title_option.BackgroundImage = global::SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_title_option.Controls.Add(this.label_button_user);
            this.panel_title_option.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_option.Location = new System.Drawing.Point(0, 84);
            this.panel_title_option.Name = "panel_title_option";
            this.panel_title_option.Size = new System.Drawing.Size(140, 28);
            this.panel_title_option.TabIndex = 1;
            // 
            // label_button_user
            // 
            this.label_button_user.AutoSize = true;
            this.label_button_user.BackColor = System.Drawing.Color.Transparent;
            this.label_button_user.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_button_user.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_user.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_button_user.Location = new System.Drawing.Point(5, 4);
            this.label_button_user.Name = "label_button_user";
            this.label_button_user.Size = new System.Drawing.Size(65, 19);
            this.label_button_user.TabIndex = 0;
            this.label_button_user.Text = "用户操作";
            // 
            // panel_title_info
            // 
            this.panel_title_info.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_leftbutton;
            this.panel_title_info.Controls.Add(this.label_button_my);
            this.panel_title_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_info.Location = new System.Drawing.Point(0, 0);
            this.panel_title_info.Name = "panel_title_info";
            this.panel_title_info.Size = new System.Drawing.Size(140, 28);
            this.panel_title_info.TabIndex = 0;
            // 
            // label_button_my
            // 
            this.label_button_my.AutoSize = true;
            this.label_button_my.BackColor = System.Drawing.Color.Transparent;
            this.label_button_my.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_my.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(104)))), ((int)(((byte)(100)))), ((int)(((byte)(99)))));
            this.label_button_my.Location = new System.Drawing.Point(3, 6);
            this.label_button_my.Name = "label_button_my";
            this.label_button_my.Size = new System.Drawing.Size(65, 19);
            this.label_button_my.TabIndex = 0;
            this.label_button_my.Text = "基本资料";
            // 
            // panel_C_LimitList
            // 
            this.panel_C_LimitList.Location = new System.Drawing.Point(173, 600);
            this.panel_C_LimitList.Name = "panel_C_LimitList";
            this.panel_C_LimitList.Size = new System.Drawing.Size(288, 215);
            this.panel_C_LimitList.TabIndex = 49;
            // 
            // panel_right
            // 
            this.panel_right.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_right.Location = new System.Drawing.Point(142, 60);
            this.panel_right.Name = "panel_right";
            this.panel_right.Size = new System.Drawing.Size(894, 720);
            this.panel_right.TabIndex = 60;
            // 
            // btcreate
            // 
            this.btcreate.BackColor = System.Drawing.Color.Transparent;
            this.btcreate.BgCenter = ((System.Drawing.Image)(resources.GetObject("btcreate.BgCenter")));
            this.btcreate.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btcreate.BgCenterHover")));
            this.btcreate.BgLeft = ((System.Drawing.Image)(resources.GetObject("btcreate.BgLeft")));
            this.btcreate.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btcreate.BgLeftHover")));
            this.btcreate.BgRight = ((System.Drawing.Image)(resources.GetObject("btcreate.BgRight")));
            this.btcreate.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btcreate.BgRightHover")));
            this.btcreate.FontHoverColor = System.Drawing.Color.White;
            this.btcreate.FontLeaveColor = System.Drawing.Color.Black;
            this.btcreate.Location = new System.Drawing.Point(120, 226);
            this.btcreate.Name = "btcreate";
            this.btcreate.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.btcreate.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btcreate.setFontColor = System.Drawing.Color.Black;
            this.btcreate.Size = new System.Drawing.Size(97, 24);
            this.btcreate.TabIndex = 21;
            this.btcreate.Text = "点击创建用户";
            // 
            // bt_AddUserToGroup_Cancel
            // 
            this.bt_AddUserToGroup_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.bt_AddUserToGroup_Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgCenter")));
            this.bt_AddUserToGroup_Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgCenterHover")));
            this.bt_AddUserToGroup_Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgLeft")));
            this.bt_AddUserToGroup_Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgLeftHover")));
            this.bt_AddUserToGroup_Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgRight")));
            this.bt_AddUserToGroup_Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Cancel.BgRightHover")));
            this.bt_AddUserToGroup_Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_AddUserToGroup_Cancel.FontHoverColor = System.Drawing.Color.White;
            this.bt_AddUserToGroup_Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.bt_AddUserToGroup_Cancel.Location = new System.Drawing.Point(146, 235);
            this.bt_AddUserToGroup_Cancel.Name = "bt_AddUserToGroup_Cancel";
            this.bt_AddUserToGroup_Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.bt_AddUserToGroup_Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_AddUserToGroup_Cancel.setFontColor = System.Drawing.Color.Black;
            this.bt_AddUserToGroup_Cancel.Size = new System.Drawing.Size(50, 20);
            this.bt_AddUserToGroup_Cancel.TabIndex = 76;
            this.bt_AddUserToGroup_Cancel.Text = "取  消";
            // 
            // bt_AddUserToGroup_Submit
            // 
            this.bt_AddUserToGroup_Submit.BackColor = System.Drawing.Color.Transparent;
            this.bt_AddUserToGroup_Submit.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgCenter")));
            this.bt_AddUserToGroup_Submit.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgCenterHover")));
            this.bt_AddUserToGroup_Submit.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgLeft")));
            this.bt_AddUserToGroup_Submit.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgLeftHover")));
            this.bt_AddUserToGroup_Submit.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgRight")));
            this.bt_AddUserToGroup_Submit.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_AddUserToGroup_Submit.BgRightHover")));
            this.bt_AddUserToGroup_Submit.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_AddUserToGroup_Submit.FontHoverColor = System.Drawing.Color.White;
            this.bt_AddUserToGroup_Submit.FontLeaveColor = System.Drawing.Color.Black;
            this.bt_AddUserToGroup_Submit.Location = new System.Drawing.Point(70, 235);
            this.bt_AddUserToGroup_Submit.Name = "bt_AddUserToGroup_Submit";
            this.bt_AddUserToGroup_Submit.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.bt_AddUserToGroup_Submit.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_AddUserToGroup_Submit.setFontColor = System.Drawing.Color.Black;
            this.bt_AddUserToGroup_Submit.Size = new System.Drawing.Size(50, 20);
            this.bt_AddUserToGroup_Submit.TabIndex = 75;
            this.bt_AddUserToGroup_Submit.Text = "确  定";
            // 
            // FrmDeskUserSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(241, 243, 246);
            this.ClientSize = new System.Drawing.Size(1036, 780);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel_left);
            this.Controls.Add(this.panel_top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDeskUserSetting";
            this.Tag = "form,";
            this.Text = "EIMS 用户设置";
            this.panel_top.ResumeLayout(false);
            this.panel_left.ResumeLayout(false);
            this.panel_user_account.ResumeLayout(false);
            this.panel_user_account.PerformLayout();
            this.panel_title_account.ResumeLayout(false);
            this.panel_title_account.PerformLayout();
            this.panel_user_option.ResumeLayout(false);
            this.panel_user_option.PerformLayout();
            this.panel_user_info.ResumeLayout(false);
            this.panel_user_info.PerformLayout();
            this.panel_title_option.ResumeLayout(false);
            this.panel_title_option.PerformLayout();
            this.panel_title_info.ResumeLayout(false);
            this.panel_title_info.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
