namespace SolteVex
{
    partial class FrmDeskAppShop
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeskAppShop));
            this.panel1 = new System.Windows.Forms.Panel();
            this.plContact = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbContact = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSearch = new SolteVex.UControl.Detail.WeldeTix();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tb_search = new System.Windows.Forms.TextBox();
            this.cmb_App_Type = new System.Windows.Forms.ComboBox();
            this.plLeftMenu = new System.Windows.Forms.Panel();
            this.panel_left_c = new System.Windows.Forms.Panel();
            this.panel_release_app = new System.Windows.Forms.Panel();
            this.lb_release_app = new System.Windows.Forms.Label();
            this.panel_title_info = new System.Windows.Forms.Panel();
            this.label_button_my = new System.Windows.Forms.Label();
            this.panel_app_installed_sub = new System.Windows.Forms.Panel();
            this.panel_app_installed = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lb_app_install_all_count = new System.Windows.Forms.Label();
            this.label_app_installed = new System.Windows.Forms.Label();
            this.panel_app_shop_sub = new System.Windows.Forms.Panel();
            this.panel_app_shop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lb_app_all_count = new System.Windows.Forms.Label();
            this.label_app_shop = new System.Windows.Forms.Label();
            this.panel_right = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.plContact.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.plLeftMenu.SuspendLayout();
            this.panel_left_c.SuspendLayout();
            this.panel_release_app.SuspendLayout();
            this.panel_title_info.SuspendLayout();
            this.panel_app_installed.SuspendLayout();
            this.panel_app_shop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_top_background;
            this.panel1.Controls.Add(this.plContact);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(143, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(875, 63);
            this.panel1.TabIndex = 0;
            // 
            // plContact
            // 
            this.plContact.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.plContact.BackColor = System.Drawing.Color.Transparent;
            this.plContact.Controls.Add(this.label4);
            this.plContact.Controls.Add(this.label3);
            this.plContact.Controls.Add(this.label2);
            this.plContact.Controls.Add(this.label1);
            this.plContact.Controls.Add(this.lbContact);
            this.plContact.Location = new System.Drawing.Point(467, 0);
            this.plContact.Name = "plContact";
            this.plContact.Size = new System.Drawing.Size(408, 54);
            this.plContact.TabIndex = 30;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.label4.ForeColor = System.Drawing.Color.Gray;
            this.label4.Location = new System.Drawing.Point(319, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "(晚上)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Location = new System.Drawing.Point(164, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "(白天)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(215, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "000-0000 0002";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(64, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "000-0000 0001";
            // 
            // lbContact
            // 
            this.lbContact.AutoSize = true;
            this.lbContact.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.lbContact.ForeColor = System.Drawing.Color.Gray;
            this.lbContact.Location = new System.Drawing.Point(2, 22);
            this.lbContact.Name = "lbContact";
            this.lbContact.Size = new System.Drawing.Size(68, 17);
            this.lbContact.TabIndex = 0;
            this.lbContact.Text = "客服电话：";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.btnSearch);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Controls.Add(this.cmb_App_Type);
            this.panel4.Location = new System.Drawing.Point(6, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(634, 56);
            this.panel4.TabIndex = 29;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.SystemColors.Window;
            this.btnSearch.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgCenter")));
            this.btnSearch.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgCenterHover")));
            this.btnSearch.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgLeft")));
            this.btnSearch.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgLeftHover")));
            this.btnSearch.BgRight = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgRight")));
            this.btnSearch.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgRightHover")));
            this.btnSearch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSearch.FontHoverColor = System.Drawing.Color.Black;
            this.btnSearch.FontLeaveColor = System.Drawing.Color.Black;
            this.btnSearch.Location = new System.Drawing.Point(319, 16);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.btnSearch.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSearch.setFontColor = System.Drawing.Color.Black;
            this.btnSearch.Size = new System.Drawing.Size(68, 25);
            this.btnSearch.TabIndex = 96;
            this.btnSearch.Text = "搜 索";
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BackgroundImage = SolteVex.Properties.Resources.textbox0;
            this.panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel5.Controls.Add(this.tb_search);
            this.panel5.Location = new System.Drawing.Point(143, 16);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(169, 25);
            this.panel5.TabIndex = 28;
            // 
            // tb_search
            // 
            this.tb_search.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_search.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_search.ForeColor = System.Drawing.Color.Gray;
            this.tb_search.Location = new System.Drawing.Point(3, 4);
            this.tb_search.Name = "tb_search";
            this.tb_search.Size = new System.Drawing.Size(153, 16);
            this.tb_search.TabIndex = 1;
            this.tb_search.Text = "请输入关键词";
            // 
            // cmb_App_Type
            // 
            this.cmb_App_Type.BackColor = System.Drawing.Color.White;
            this.cmb_App_Type.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmb_App_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_App_Type.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmb_App_Type.FormattingEnabled = true;
            this.cmb_App_Type.Location = new System.Drawing.Point(16, 16);
            this.cmb_App_Type.Name = "cmb_App_Type";
            this.cmb_App_Type.Size = new System.Drawing.Size(121, 24);
            this.cmb_App_Type.TabIndex = 3;
            // 
            // plLeftMenu
            // 
            this.plLeftMenu.BackColor = System.Drawing.SystemColors.Window;
            this.plLeftMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plLeftMenu.Controls.Add(this.panel_left_c);
            this.plLeftMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.plLeftMenu.Location = new System.Drawing.Point(0, 0);
            this.plLeftMenu.Margin = new System.Windows.Forms.Padding(0);
            this.plLeftMenu.Name = "plLeftMenu";
            this.plLeftMenu.Size = new System.Drawing.Size(143, 645);
            this.plLeftMenu.TabIndex = 2;
            // 
            // panel_left_c
            // 
            this.panel_left_c.AutoScroll = true;
            this.panel_left_c.BackColor = System.Drawing.SystemColors.Window;
            this.panel_left_c.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_left_background_app;
            this.panel_left_c.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_left_c.Controls.Add(this.panel_release_app);
            this.panel_left_c.Controls.Add(this.panel_title_info);
            this.panel_left_c.Controls.Add(this.panel_app_installed_sub);
            this.panel_left_c.Controls.Add(this.panel_app_installed);
            this.panel_left_c.Controls.Add(this.panel_app_shop_sub);
            this.panel_left_c.Controls.Add(this.panel_app_shop);
            this.panel_left_c.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_left_c.Location = new System.Drawing.Point(0, 0);
            this.panel_left_c.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panel_left_c.Name = "panel_left_c";
            this.panel_left_c.Size = new System.Drawing.Size(143, 645);
            this.panel_left_c.TabIndex = 32;
            // 
            // panel_release_app
            // 
            this.panel_release_app.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_release_app.BackColor = System.Drawing.SystemColors.Window;
            this.panel_release_app.Controls.Add(this.lb_release_app);
            this.panel_release_app.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_release_app.Location = new System.Drawing.Point(63, 614);
            this.panel_release_app.Name = "panel_release_app";
            this.panel_release_app.Size = new System.Drawing.Size(54, 24);
            this.panel_release_app.TabIndex = 1;
            // 
            // lb_release_app
            // 
            this.lb_release_app.AutoSize = true;
            this.lb_release_app.BackColor = System.Drawing.Color.Transparent;
            this.lb_release_app.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.lb_release_app.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
            this.lb_release_app.Location = new System.Drawing.Point(8, 3);
            this.lb_release_app.Name = "lb_release_app";
            this.lb_release_app.Size = new System.Drawing.Size(37, 19);
            this.lb_release_app.TabIndex = 0;
            this.lb_release_app.Tag = "label_release_app";
            this.lb_release_app.Text = "发布";
            // 
            // panel_title_info
            // 
            this.panel_title_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_title_info.BackColor = System.Drawing.SystemColors.Window;
            this.panel_title_info.Controls.Add(this.label_button_my);
            this.panel_title_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_info.Location = new System.Drawing.Point(3, 614);
            this.panel_title_info.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panel_title_info.Name = "panel_title_info";
            this.panel_title_info.Size = new System.Drawing.Size(54, 24);
            this.panel_title_info.TabIndex = 1;
            // 
            // label_button_my
            // 
            this.label_button_my.AutoSize = true;
            this.label_button_my.BackColor = System.Drawing.Color.Transparent;
            this.label_button_my.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_my.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_button_my.Location = new System.Drawing.Point(9, 3);
            this.label_button_my.Name = "label_button_my";
            this.label_button_my.Size = new System.Drawing.Size(37, 19);
            this.label_button_my.TabIndex = 0;
            this.label_button_my.Tag = "label_release_app_list";
            this.label_button_my.Text = "查询";
            // 
            // panel_app_installed_sub
            // 
            this.panel_app_installed_sub.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_installed_sub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_installed_sub.Location = new System.Drawing.Point(0, 84);
            this.panel_app_installed_sub.Name = "panel_app_installed_sub";
            this.panel_app_installed_sub.Size = new System.Drawing.Size(143, 28);
            this.panel_app_installed_sub.TabIndex = 2;
            // 
            // panel_app_installed
            // 
            this.panel_app_installed.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_installed.BackgroundImage = SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_app_installed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel_app_installed.Controls.Add(this.panel3);
            this.panel_app_installed.Controls.Add(this.lb_app_install_all_count);
            this.panel_app_installed.Controls.Add(this.label_app_installed);
            this.panel_app_installed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_app_installed.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_installed.Location = new System.Drawing.Point(0, 56);
            this.panel_app_installed.Name = "panel_app_installed";
            this.panel_app_installed.Size = new System.Drawing.Size(143, 28);
            this.panel_app_installed.TabIndex = 1;
            this.panel_app_installed.Tag = "label_app_installed";
            this.panel_app_installed.Click += new System.EventHandler(this.subMenuClick);
            this.panel_app_installed.MouseEnter += new System.EventHandler(this.panel_app_installed_MouseEnter);
            this.panel_app_installed.MouseLeave += new System.EventHandler(this.panel_app_installed_MouseLeave);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = SolteVex.Properties.Resources.client_desk_dropdown1;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(22, 22);
            this.panel3.TabIndex = 1;
            // 
            // lb_app_install_all_count
            // 
            this.lb_app_install_all_count.AutoSize = true;
            this.lb_app_install_all_count.BackColor = System.Drawing.Color.Transparent;
            this.lb_app_install_all_count.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.lb_app_install_all_count.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.lb_app_install_all_count.Location = new System.Drawing.Point(111, 9);
            this.lb_app_install_all_count.Name = "lb_app_install_all_count";
            this.lb_app_install_all_count.Size = new System.Drawing.Size(26, 12);
            this.lb_app_install_all_count.TabIndex = 1;
            this.lb_app_install_all_count.Text = "(0)";
            this.lb_app_install_all_count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_app_installed
            // 
            this.label_app_installed.AutoSize = true;
            this.label_app_installed.BackColor = System.Drawing.Color.Transparent;
            this.label_app_installed.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_app_installed.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_app_installed.Location = new System.Drawing.Point(25, 4);
            this.label_app_installed.Name = "label_app_installed";
            this.label_app_installed.Size = new System.Drawing.Size(87, 19);
            this.label_app_installed.TabIndex = 0;
            this.label_app_installed.Tag = "label_app_installed";
            this.label_app_installed.Text = "已安装的应用";
            this.label_app_installed.MouseEnter += new System.EventHandler(this.panel_app_installed_MouseEnter);
            this.label_app_installed.MouseLeave += new System.EventHandler(this.panel_app_installed_MouseLeave);
            // 
            // panel_app_shop_sub
            // 
            this.panel_app_shop_sub.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_shop_sub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_shop_sub.Location = new System.Drawing.Point(0, 28);
            this.panel_app_shop_sub.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panel_app_shop_sub.Name = "panel_app_shop_sub";
            this.panel_app_shop_sub.Size = new System.Drawing.Size(143, 28);
            this.panel_app_shop_sub.TabIndex = 2;
            // 
            // panel_app_shop
            // 
            this.panel_app_shop.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_shop.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_leftbutton;
            this.panel_app_shop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel_app_shop.Controls.Add(this.panel2);
            this.panel_app_shop.Controls.Add(this.lb_app_all_count);
            this.panel_app_shop.Controls.Add(this.label_app_shop);
            this.panel_app_shop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_app_shop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_shop.Location = new System.Drawing.Point(0, 0);
            this.panel_app_shop.Name = "panel_app_shop";
            this.panel_app_shop.Size = new System.Drawing.Size(143, 28);
            this.panel_app_shop.TabIndex = 1;
            this.panel_app_shop.Tag = "label_app_shop";
            this.panel_app_shop.Click += new System.EventHandler(this.subMenuClick);
            this.panel_app_shop.MouseEnter += new System.EventHandler(this.panel_app_shop_MouseEnter);
            this.panel_app_shop.MouseLeave += new System.EventHandler(this.panel_app_shop_MouseLeave);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = SolteVex.Properties.Resources.client_desk_dropdown1;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Location = new System.Drawing.Point(3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(22, 22);
            this.panel2.TabIndex = 0;
            // 
            // lb_app_all_count
            // 
            this.lb_app_all_count.AutoSize = true;
            this.lb_app_all_count.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_app_all_count.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.lb_app_all_count.Location = new System.Drawing.Point(83, 11);
            this.lb_app_all_count.Name = "lb_app_all_count";
            this.lb_app_all_count.Size = new System.Drawing.Size(26, 12);
            this.lb_app_all_count.TabIndex = 1;
            this.lb_app_all_count.Text = "(0)";
            // 
            // label_app_shop
            // 
            this.label_app_shop.AutoSize = true;
            this.label_app_shop.BackColor = System.Drawing.Color.Transparent;
            this.label_app_shop.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_app_shop.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_app_shop.Location = new System.Drawing.Point(24, 6);
            this.label_app_shop.Name = "label_app_shop";
            this.label_app_shop.Size = new System.Drawing.Size(61, 19);
            this.label_app_shop.TabIndex = 0;
            this.label_app_shop.Tag = "label_app_shop";
            this.label_app_shop.Text = "全部应用";
            this.label_app_shop.MouseEnter += new System.EventHandler(this.panel_app_shop_MouseEnter);
            this.label_app_shop.MouseLeave += new System.EventHandler(this.panel_app_shop_MouseLeave);
            // 
            // panel_right
            // 
            this.panel_right.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_right.AutoScroll = true;
            this.panel_right.BackColor = System.Drawing.Color.Transparent;
            this.panel_right.Location = new System.Drawing.Point(166, 63);
            this.panel_right.Name = "panel_right";
            this.panel_right.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.panel_right.Size = new System.Drawing.Size(852, 582);
            this.panel_right.TabIndex = 61;
            // 
            // FrmDeskAppShop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1018, 645);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.plLeftMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDeskAppShop";
            this.Text = "FrmDeskAppShop";
            this.panel1.ResumeLayout(false);
            this.plContact.ResumeLayout(false);
            this.plContact.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.plLeftMenu.ResumeLayout(false);
            this.panel_left_c.ResumeLayout(false);
            this.panel_release_app.ResumeLayout(false);
            this.panel_release_app.PerformLayout();
            this.panel_title_info.ResumeLayout(false);
            this.panel_title_info.PerformLayout();
            this.panel_app_installed.ResumeLayout(false);
            this.panel_app_installed.PerformLayout();
            this.panel_app_shop.ResumeLayout(false);
            this.panel_app_shop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel plLeftMenu;
        private System.Windows.Forms.Panel panel_left_c;
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Panel panel_title_info;
        private System.Windows.Forms.Label label_button_my;
        private System.Windows.Forms.Panel panel_release_app;
        private System.Windows.Forms.Label lb_release_app;
        private System.Windows.Forms.Panel panel_app_shop;
        private System.Windows.Forms.Label label_app_shop;
        private System.Windows.Forms.Panel panel_app_installed;
        private System.Windows.Forms.Label label_app_installed;
        private System.Windows.Forms.Panel panel_app_shop_sub;
        private System.Windows.Forms.Panel panel_app_installed_sub;
        private System.Windows.Forms.ComboBox cmb_App_Type;
        private System.Windows.Forms.Label lb_app_install_all_count;
        private System.Windows.Forms.Label lb_app_all_count;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox tb_search;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel plContact;
        private System.Windows.Forms.Label lbContact;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private SolteVex.UControl.Detail.WeldeTix btnSearch;
    }
}
