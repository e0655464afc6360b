namespace SolteVex
{
    partial class UC_MyCreate_UserList
    {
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
            // Only the designer container is disposed here; child controls are released by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_MyCreate_UserList));
            this.panel_C_MyCreate_UserList = new System.Windows.Forms.Panel();
            this.panel28 = new System.Windows.Forms.Panel();
            this.pl_UserList_pagePrecss = new System.Windows.Forms.Panel();
            this.bt_CreateEIMSID = new System.Windows.Forms.Button();
            this.btnGo = new System.Windows.Forms.Button();
            this.comboBox_pageNumList = new System.Windows.Forms.ComboBox();
            this.lb_UserList_Next = new System.Windows.Forms.Label();
            this.lb_UserList_Total = new System.Windows.Forms.Label();
            this.lb_UserList_Last = new System.Windows.Forms.Label();
            this.lb_UserList_First = new System.Windows.Forms.Label();
            this.lb_UserList_Prev = new System.Windows.Forms.Label();
            this.dgv_MyCreate_UserList = new System.Windows.Forms.DataGridView();
            this.panel30 = new System.Windows.Forms.Panel();
            this.comboBox_search = new System.Windows.Forms.ComboBox();
            this.btSearch = new SolteVex.UControl.Detail.WeldeTix();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label73 = new System.Windows.Forms.Label();
            this.tbSearchContent = new System.Windows.Forms.TextBox();
            this.panel_C_MyCreate_UserList.SuspendLayout();
            this.panel28.SuspendLayout();
            this.pl_UserList_pagePrecss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MyCreate_UserList)).BeginInit();
            this.panel30.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_C_MyCreate_UserList
            // 
            this.panel_C_MyCreate_UserList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_C_MyCreate_UserList.AutoScroll = true;
            this.panel_C_MyCreate_UserList.BackColor = System.Drawing.SystemColors.Window;
            this.panel_C_MyCreate_UserList.Controls.Add(this.panel28);
            this.panel_C_MyCreate_UserList.Controls.Add(this.panel30);
            this.panel_C_MyCreate_UserList.Location = new System.Drawing.Point(0, 0);
            this.panel_C_MyCreate_UserList.Name = "panel_C_MyCreate_UserList";
            this.panel_C_MyCreate_UserList.Size = new System.Drawing.Size(1114, 551);
            this.panel_C_MyCreate_UserList.TabIndex = 70;
            // 
            // panel28
            // 
            this.panel28.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel28.BackColor = System.Drawing.Color.Transparent;
            this.panel28.Controls.Add(this.pl_UserList_pagePrecss);
            this.panel28.Controls.Add(this.dgv_MyCreate_UserList);
            this.panel28.Location = new System.Drawing.Point(21, 96);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(1090, 452);
            this.panel28.TabIndex = 82;
            // 
            // pl_UserList_pagePrecss
            // 
            this.pl_UserList_pagePrecss.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pl_UserList_pagePrecss.BackColor = System.Drawing.Color.Transparent;
            this.pl_UserList_pagePrecss.Controls.Add(this.bt_CreateEIMSID);
            this.pl_UserList_pagePrecss.Controls.Add(this.btnGo);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Prev);
            this.pl_UserList_pagePrecss.Cursor = System.Windows.Forms.Cursors.Default;
            this.pl_UserList_pagePrecss.Location = new System.Drawing.Point(9, 403);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new System.Drawing.Size(1084, 26);
            this.pl_UserList_pagePrecss.TabIndex = 87;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            // 
            // bt_CreateEIMSID
            // 
            this.bt_CreateEIMSID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bt_CreateEIMSID.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.bt_CreateEIMSID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.bt_CreateEIMSID.Location = new System.Drawing.Point(604, 1);
            this.bt_CreateEIMSID.Name = "bt_CreateEIMSID";
            this.bt_CreateEIMSID.Size = new System.Drawing.Size(101, 25);
            this.bt_CreateEIMSID.TabIndex = 95;
            this.bt_CreateEIMSID.Text = "创建犀牛云账号";
            this.bt_CreateEIMSID.UseVisualStyleBackColor = true;
            this.bt_CreateEIMSID.Visible = false;
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.AutoSize = true;
            this.btnGo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnGo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.btnGo.Location = new System.Drawing.Point(1032, 1);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(48, 27);
            this.btnGo.TabIndex = 5;
            this.btnGo.Text = "GO";
            this.btnGo.UseVisualStyleBackColor = true;
            // 
            // comboBox_pageNumList
            // 
            this.comboBox_pageNumList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_pageNumList.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_pageNumList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new System.Drawing.Point(988, 3);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new System.Drawing.Size(41, 25);
            this.comboBox_pageNumList.TabIndex = 4;
            // 
            // lb_UserList_Next
            // 
            this.lb_UserList_Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Next.AutoSize = true;
            this.lb_UserList_Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Next.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_Next.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(106)))), ((int)(((byte)(106)))));
            this.lb_UserList_Next.Location = new System.Drawing.Point(805, 7);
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
            this.lb_UserList_Total.Location = new System.Drawing.Point(887, 7);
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
            this.lb_UserList_Last.Location = new System.Drawing.Point(852, 7);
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
            this.lb_UserList_First.Location = new System.Drawing.Point(721, 7);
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
            this.lb_UserList_Prev.Location = new System.Drawing.Point(758, 7);
            this.lb_UserList_Prev.Name = "lb_UserList_Prev";
            this.lb_UserList_Prev.Size = new System.Drawing.Size(44, 17);
            this.lb_UserList_Prev.TabIndex = 0;
            this.lb_UserList_Prev.Tag = "prev";
            this.lb_UserList_Prev.Text = "上一页";
            // 
            // dgv_MyCreate_UserList
            // 
            this.dgv_MyCreate_UserList.AllowUserToAddRows = false;
            this.dgv_MyCreate_UserList.AllowUserToDeleteRows = false;
            this.dgv_MyCreate_UserList.AllowUserToResizeColumns = false;
            this.dgv_MyCreate_UserList.AllowUserToResizeRows = false;
            this.dgv_MyCreate_UserList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_MyCreate_UserList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_MyCreate_UserList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_MyCreate_UserList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_MyCreate_UserList.ColumnHeadersHeight = 25;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_MyCreate_UserList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_MyCreate_UserList.Location = new System.Drawing.Point(0, 0);
            this.dgv_MyCreate_UserList.MultiSelect = false;
            this.dgv_MyCreate_UserList.Name = "dgv_MyCreate_UserList";
            this.dgv_MyCreate_UserList.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_MyCreate_UserList.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_MyCreate_UserList.RowTemplate.Height = 25;
            this.dgv_MyCreate_UserList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_MyCreate_UserList.Size = new System.Drawing.Size(1090, 452);
            this.dgv_MyCreate_UserList.TabIndex = 45;
            this.dgv_MyCreate_UserList.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseDoubleClick);
            this.dgv_MyCreate_UserList.Resize += new System.EventHandler(this.dgv_MyCreate_UserList_Resize);
            // 
            // panel30
            // 
            this.panel30.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel30.BackColor = System.Drawing.Color.Transparent;
            this.panel30.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel30.Controls.Add(this.comboBox_search);
            this.panel30.Controls.Add(this.btSearch);
            this.panel30.Controls.Add(this.panel1);
            this.panel30.Controls.Add(this.label73);
            this.panel30.Controls.Add(this.tbSearchContent);
            this.panel30.Location = new System.Drawing.Point(9, 2);
            this.panel30.Name = "panel30";
            this.panel30.Size = new System.Drawing.Size(1086, 88);
            this.panel30.TabIndex = 81;
            // 
            // comboBox_search
            // 
            this.comboBox_search.Font = new System.Drawing.Font("微软雅黑", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_search.FormattingEnabled = true;
            this.comboBox_search.Location = new System.Drawing.Point(13, 56);
            this.comboBox_search.Name = "comboBox_search";
            this.comboBox_search.Size = new System.Drawing.Size(125, 24);
            this.comboBox_search.TabIndex = 96;
            // 
            // btSearch
            // 
            this.btSearch.BackColor = System.Drawing.SystemColors.Window;
            this.btSearch.BgCenter = ((System.Drawing.Image)(resources.GetObject("btSearch.BgCenter")));
            this.btSearch.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgCenterHover")));
            this.btSearch.BgLeft = ((System.Drawing.Image)(resources.GetObject("btSearch.BgLeft")));
            this.btSearch.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgLeftHover")));
            this.btSearch.BgRight = ((System.Drawing.Image)(resources.GetObject("btSearch.BgRight")));
            this.btSearch.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgRightHover")));
            this.btSearch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btSearch.FontHoverColor = System.Drawing.Color.Black;
            this.btSearch.FontLeaveColor = System.Drawing.Color.Black;
            this.btSearch.Location = new System.Drawing.Point(279, 56);
            this.btSearch.Name = "btSearch";
            this.btSearch.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.btSearch.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btSearch.setFontColor = System.Drawing.Color.Black;
            this.btSearch.Size = new System.Drawing.Size(68, 25);
            this.btSearch.TabIndex = 95;
            this.btSearch.Text = "搜 索";
            this.btSearch.HandleClick += new System.EventHandler<System.EventArgs>(this.btSearch_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel1.Location = new System.Drawing.Point(122, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(943, 1);
            this.panel1.TabIndex = 46;
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label73.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.label73.Location = new System.Drawing.Point(9, 22);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(113, 19);
            this.label73.TabIndex = 45;
            this.label73.Text = "我创建的用户列表";
            // 
            // tbSearchContent
            // 
            this.tbSearchContent.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tbSearchContent.ForeColor = System.Drawing.Color.Gray;
            this.tbSearchContent.Location = new System.Drawing.Point(148, 57);
            this.tbSearchContent.Name = "tbSearchContent";
            this.tbSearchContent.Size = new System.Drawing.Size(121, 23);
            this.tbSearchContent.TabIndex = 85;
            this.tbSearchContent.Text = "请输入关键字";
            this.tbSearchContent.Enter += new System.EventHandler(this.tbSearchContent_Enter);
            this.tbSearchContent.Leave += new System.EventHandler(this.tbSearchContent_Leave);
            // 
            // UC_MyCreate_UserList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel_C_MyCreate_UserList);
            this.Name = "UC_MyCreate_UserList";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.Size = new System.Drawing.Size(1121, 554);
            this.panel_C_MyCreate_UserList.ResumeLayout(false);
            this.panel28.ResumeLayout(false);
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MyCreate_UserList)).EndInit();
            this.panel30.ResumeLayout(false);
            this.panel30.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel_C_MyCreate_UserList;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.Panel pl_UserList_pagePrecss;
        /// <summary>
        /// This button is hidden by default and its click handler is wired in the constructors, not
        /// here.
        /// </summary>
        private System.Windows.Forms.Button bt_CreateEIMSID;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.ComboBox comboBox_pageNumList;
        private System.Windows.Forms.Label lb_UserList_Next;
        private System.Windows.Forms.Label lb_UserList_Total;
        private System.Windows.Forms.Label lb_UserList_Last;
        private System.Windows.Forms.Label lb_UserList_First;
        private System.Windows.Forms.Label lb_UserList_Prev;
        /// <summary>
        /// The grid's columns are built in code on every rebind, so none are declared in the
        /// designer.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_MyCreate_UserList;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.ComboBox comboBox_search;
        /// <summary>
        /// The click handler is wired through HandleClick, the button's own event, rather than
        /// Click.
        /// </summary>
        private SolteVex.UControl.Detail.WeldeTix btSearch;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.TextBox tbSearchContent;
    }
}
