namespace SolteVex
{
    partial class UC_ALL_UserList
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_ALL_UserList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel_C_ALL_UserList = new System.Windows.Forms.Panel();
            this.panel24 = new System.Windows.Forms.Panel();
            this.bt_AllUserList_Search = new SolteVex.UControl.Detail.WeldeTix();
            this.comboBox_search = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label54 = new System.Windows.Forms.Label();
            this.tb_AllUserList_SearchContent = new System.Windows.Forms.TextBox();
            this.pl_UserList_pagePrecss = new System.Windows.Forms.Panel();
            this.btnGo = new System.Windows.Forms.Button();
            this.comboBox_pageNumList = new System.Windows.Forms.ComboBox();
            this.lb_UserList_Next = new System.Windows.Forms.Label();
            this.lb_UserList_Total = new System.Windows.Forms.Label();
            this.lb_UserList_Last = new System.Windows.Forms.Label();
            this.lb_UserList_First = new System.Windows.Forms.Label();
            this.lb_UserList_Prev = new System.Windows.Forms.Label();
            this.dgv_AllUserList_UserList = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.创建者犀牛云账号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn22 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn23 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn25 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.limit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel_C_ALL_UserList.SuspendLayout();
            this.panel24.SuspendLayout();
            this.pl_UserList_pagePrecss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AllUserList_UserList)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_C_ALL_UserList
            // 
            this.panel_C_ALL_UserList.BackColor = System.Drawing.SystemColors.Window;
            this.panel_C_ALL_UserList.Controls.Add(this.panel24);
            this.panel_C_ALL_UserList.Controls.Add(this.pl_UserList_pagePrecss);
            this.panel_C_ALL_UserList.Controls.Add(this.dgv_AllUserList_UserList);
            this.panel_C_ALL_UserList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_C_ALL_UserList.Location = new System.Drawing.Point(0, 0);
            this.panel_C_ALL_UserList.Name = "panel_C_ALL_UserList";
            this.panel_C_ALL_UserList.Size = new System.Drawing.Size(1005, 541);
            this.panel_C_ALL_UserList.TabIndex = 72;
            // 
            // panel24
            // 
            this.panel24.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel24.BackColor = System.Drawing.SystemColors.Window;
            this.panel24.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel24.Controls.Add(this.bt_AllUserList_Search);
            this.panel24.Controls.Add(this.comboBox_search);
            this.panel24.Controls.Add(this.panel1);
            this.panel24.Controls.Add(this.label54);
            this.panel24.Controls.Add(this.tb_AllUserList_SearchContent);
            this.panel24.Location = new System.Drawing.Point(9, 2);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(993, 88);
            this.panel24.TabIndex = 92;
            // 
            // bt_AllUserList_Search
            // 
            this.bt_AllUserList_Search.BackColor = System.Drawing.SystemColors.Window;
            this.bt_AllUserList_Search.BgCenter = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgCenter")));
            this.bt_AllUserList_Search.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgCenterHover")));
            this.bt_AllUserList_Search.BgLeft = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgLeft")));
            this.bt_AllUserList_Search.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgLeftHover")));
            this.bt_AllUserList_Search.BgRight = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgRight")));
            this.bt_AllUserList_Search.BgRightHover = ((System.Drawing.Image)(resources.GetObject("bt_AllUserList_Search.BgRightHover")));
            this.bt_AllUserList_Search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_AllUserList_Search.FontHoverColor = System.Drawing.Color.Black;
            this.bt_AllUserList_Search.FontLeaveColor = System.Drawing.Color.Black;
            this.bt_AllUserList_Search.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.bt_AllUserList_Search.Location = new System.Drawing.Point(280, 53);
            this.bt_AllUserList_Search.Name = "bt_AllUserList_Search";
            this.bt_AllUserList_Search.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.bt_AllUserList_Search.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bt_AllUserList_Search.setFontColor = System.Drawing.Color.Black;
            this.bt_AllUserList_Search.Size = new System.Drawing.Size(68, 25);
            this.bt_AllUserList_Search.TabIndex = 98;
            this.bt_AllUserList_Search.Text = "搜 索";
            // 
            // comboBox_search
            // 
            this.comboBox_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_search.FormattingEnabled = true;
            this.comboBox_search.Location = new System.Drawing.Point(13, 53);
            this.comboBox_search.Name = "comboBox_search";
            this.comboBox_search.Size = new System.Drawing.Size(125, 25);
            this.comboBox_search.TabIndex = 97;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel1.Location = new System.Drawing.Point(163, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 1);
            this.panel1.TabIndex = 94;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.BackColor = System.Drawing.Color.Transparent;
            this.label54.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label54.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.label54.Location = new System.Drawing.Point(8, 22);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(152, 19);
            this.label54.TabIndex = 45;
            this.label54.Text = "我家族的犀牛云账号列表";
            // 
            // tb_AllUserList_SearchContent
            // 
            this.tb_AllUserList_SearchContent.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tb_AllUserList_SearchContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.tb_AllUserList_SearchContent.Location = new System.Drawing.Point(148, 53);
            this.tb_AllUserList_SearchContent.Name = "tb_AllUserList_SearchContent";
            this.tb_AllUserList_SearchContent.Size = new System.Drawing.Size(121, 25);
            this.tb_AllUserList_SearchContent.TabIndex = 85;
            this.tb_AllUserList_SearchContent.Text = "请输入关键字";
            // 
            // pl_UserList_pagePrecss
            // 
            this.pl_UserList_pagePrecss.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pl_UserList_pagePrecss.BackColor = System.Drawing.Color.Transparent;
            this.pl_UserList_pagePrecss.Controls.Add(this.btnGo);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Prev);
            this.pl_UserList_pagePrecss.Cursor = System.Windows.Forms.Cursors.Default;
            this.pl_UserList_pagePrecss.Location = new System.Drawing.Point(44, 501);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new System.Drawing.Size(954, 34);
            this.pl_UserList_pagePrecss.TabIndex = 83;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.AutoSize = true;
            this.btnGo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnGo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.btnGo.Location = new System.Drawing.Point(912, 4);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(42, 27);
            this.btnGo.TabIndex = 3;
            this.btnGo.Text = "GO";
            this.btnGo.UseVisualStyleBackColor = true;
            // 
            // comboBox_pageNumList
            // 
            this.comboBox_pageNumList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_pageNumList.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_pageNumList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new System.Drawing.Point(855, 7);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new System.Drawing.Size(51, 25);
            this.comboBox_pageNumList.TabIndex = 2;
            // 
            // lb_UserList_Next
            // 
            this.lb_UserList_Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Next.AutoSize = true;
            this.lb_UserList_Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Next.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_Next.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_Next.Location = new System.Drawing.Point(670, 11);
            this.lb_UserList_Next.Name = "lb_UserList_Next";
            this.lb_UserList_Next.Size = new System.Drawing.Size(44, 17);
            this.lb_UserList_Next.TabIndex = 0;
            this.lb_UserList_Next.Tag = "next";
            this.lb_UserList_Next.Text = "下一页";
            // 
            // lb_UserList_Total
            // 
            this.lb_UserList_Total.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Total.AutoSize = true;
            this.lb_UserList_Total.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_Total.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_Total.Location = new System.Drawing.Point(752, 11);
            this.lb_UserList_Total.Name = "lb_UserList_Total";
            this.lb_UserList_Total.Size = new System.Drawing.Size(102, 17);
            this.lb_UserList_Total.TabIndex = 0;
            this.lb_UserList_Total.Text = "共X页 19X条记录";
            // 
            // lb_UserList_Last
            // 
            this.lb_UserList_Last.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Last.AutoSize = true;
            this.lb_UserList_Last.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Last.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_Last.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_Last.Location = new System.Drawing.Point(717, 11);
            this.lb_UserList_Last.Name = "lb_UserList_Last";
            this.lb_UserList_Last.Size = new System.Drawing.Size(32, 17);
            this.lb_UserList_Last.TabIndex = 0;
            this.lb_UserList_Last.Tag = "last";
            this.lb_UserList_Last.Text = "末页";
            // 
            // lb_UserList_First
            // 
            this.lb_UserList_First.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_First.AutoSize = true;
            this.lb_UserList_First.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_First.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_First.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_First.Location = new System.Drawing.Point(586, 11);
            this.lb_UserList_First.Name = "lb_UserList_First";
            this.lb_UserList_First.Size = new System.Drawing.Size(32, 17);
            this.lb_UserList_First.TabIndex = 0;
            this.lb_UserList_First.Tag = "first";
            this.lb_UserList_First.Text = "首页";
            // 
            // lb_UserList_Prev
            // 
            this.lb_UserList_Prev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Prev.AutoSize = true;
            this.lb_UserList_Prev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Prev.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_Prev.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_Prev.Location = new System.Drawing.Point(623, 11);
            this.lb_UserList_Prev.Name = "lb_UserList_Prev";
            this.lb_UserList_Prev.Size = new System.Drawing.Size(44, 17);
            this.lb_UserList_Prev.TabIndex = 0;
            this.lb_UserList_Prev.Tag = "prev";
            this.lb_UserList_Prev.Text = "上一页";
            // 
            // dgv_AllUserList_UserList
            // 
            this.dgv_AllUserList_UserList.AllowUserToAddRows = false;
            this.dgv_AllUserList_UserList.AllowUserToDeleteRows = false;
            this.dgv_AllUserList_UserList.AllowUserToResizeColumns = false;
            this.dgv_AllUserList_UserList.AllowUserToResizeRows = false;
            this.dgv_AllUserList_UserList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv_AllUserList_UserList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgv_AllUserList_UserList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_AllUserList_UserList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_AllUserList_UserList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_AllUserList_UserList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_AllUserList_UserList.ColumnHeadersHeight = 25;
            this.dgv_AllUserList_UserList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn17,
            this.dataGridViewTextBoxColumn18,
            this.创建者犀牛云账号,
            this.dataGridViewTextBoxColumn19,
            this.dataGridViewTextBoxColumn22,
            this.dataGridViewTextBoxColumn23,
            this.dataGridViewTextBoxColumn25,
            this.limit,
            this.dataGridViewTextBoxColumn20,
            this.dataGridViewTextBoxColumn24});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_AllUserList_UserList.Location = new System.Drawing.Point(22, 91);
            this.dgv_AllUserList_UserList.Name = "dgv_AllUserList_UserList";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_AllUserList_UserList.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dgv_AllUserList_UserList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_AllUserList_UserList.RowTemplate.Height = 25;
            this.dgv_AllUserList_UserList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_AllUserList_UserList.Size = new System.Drawing.Size(980, 368);
            this.dgv_AllUserList_UserList.TabIndex = 45;
            this.dgv_AllUserList_UserList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseDoubleClick);
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.Frozen = true;
            this.dataGridViewTextBoxColumn12.HeaderText = "序号";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Width = 57;
            // 
            // dataGridViewTextBoxColumn17
            // 
            this.dataGridViewTextBoxColumn17.Frozen = true;
            this.dataGridViewTextBoxColumn17.HeaderText = "犀牛云账号";
            this.dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            this.dataGridViewTextBoxColumn17.Width = 93;
            // 
            // dataGridViewTextBoxColumn18
            // 
            this.dataGridViewTextBoxColumn18.Frozen = true;
            this.dataGridViewTextBoxColumn18.HeaderText = "用户名";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.Width = 69;
            // 
            // 创建者犀牛云账号
            // 
            this.创建者犀牛云账号.Frozen = true;
            this.创建者犀牛云账号.HeaderText = "创建者犀牛云账号";
            this.创建者犀牛云账号.Name = "创建者犀牛云账号";
            this.创建者犀牛云账号.Width = 129;
            // 
            // dataGridViewTextBoxColumn19
            // 
            this.dataGridViewTextBoxColumn19.Frozen = true;
            this.dataGridViewTextBoxColumn19.HeaderText = "注册时间";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.Width = 81;
            // 
            // dataGridViewTextBoxColumn22
            // 
            this.dataGridViewTextBoxColumn22.Frozen = true;
            this.dataGridViewTextBoxColumn22.HeaderText = "登录次数";
            this.dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            this.dataGridViewTextBoxColumn22.Width = 81;
            // 
            // dataGridViewTextBoxColumn23
            // 
            this.dataGridViewTextBoxColumn23.FillWeight = 80F;
            this.dataGridViewTextBoxColumn23.Frozen = true;
            this.dataGridViewTextBoxColumn23.HeaderText = "最后登录时间";
            this.dataGridViewTextBoxColumn23.Name = "dataGridViewTextBoxColumn23";
            this.dataGridViewTextBoxColumn23.Width = 105;
            // 
            // dataGridViewTextBoxColumn25
            // 
            this.dataGridViewTextBoxColumn25.HeaderText = "所属公司";
            this.dataGridViewTextBoxColumn25.Name = "dataGridViewTextBoxColumn25";
            this.dataGridViewTextBoxColumn25.Width = 81;
            // 
            // limit
            // 
            this.limit.HeaderText = "创建犀牛云账号数";
            this.limit.Name = "limit";
            this.limit.Width = 129;
            // 
            // dataGridViewTextBoxColumn20
            // 
            this.dataGridViewTextBoxColumn20.HeaderText = "创建站点数";
            this.dataGridViewTextBoxColumn20.Name = "dataGridViewTextBoxColumn20";
            this.dataGridViewTextBoxColumn20.Width = 93;
            // 
            // dataGridViewTextBoxColumn24
            // 
            this.dataGridViewTextBoxColumn24.FillWeight = 180F;
            this.dataGridViewTextBoxColumn24.HeaderText = "操作";
            this.dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            this.dataGridViewTextBoxColumn24.Width = 57;
            // 
            // UC_ALL_UserList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel_C_ALL_UserList);
            this.Name = "UC_ALL_UserList";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Size = new System.Drawing.Size(1009, 541);
            this.Resize += new System.EventHandler(this.UC_ALL_UserList_Resize);
            this.panel_C_ALL_UserList.ResumeLayout(false);
            this.panel24.ResumeLayout(false);
            this.panel24.PerformLayout();
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AllUserList_UserList)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel_C_ALL_UserList;
        private System.Windows.Forms.TextBox tb_AllUserList_SearchContent;
        private System.Windows.Forms.Panel pl_UserList_pagePrecss;
        private System.Windows.Forms.Label lb_UserList_Next;
        private System.Windows.Forms.Label lb_UserList_Total;
        private System.Windows.Forms.Label lb_UserList_Last;
        private System.Windows.Forms.Label lb_UserList_First;
        private System.Windows.Forms.Label lb_UserList_Prev;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.ComboBox comboBox_pageNumList;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgv_AllUserList_UserList;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        private System.Windows.Forms.DataGridViewTextBoxColumn 创建者犀牛云账号;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn25;
        private System.Windows.Forms.DataGridViewTextBoxColumn limit;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn20;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
        private System.Windows.Forms.ComboBox comboBox_search;
        private SolteVex.UControl.Detail.WeldeTix bt_AllUserList_Search;
    }
}
