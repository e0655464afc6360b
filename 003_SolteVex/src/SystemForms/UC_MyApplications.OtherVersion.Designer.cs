namespace SolteVex.SystemForms
{
    partial class UC_MyApplications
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgv_AllUserList_UserList = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn3 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.创建者犀牛云账号 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.父ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn22 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn23 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn24 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pl_UserList_pagePrecss = new System.Windows.Forms.Panel();
            this.btnGo = new System.Windows.Forms.Button();
            this.comboBox_pageNumList = new System.Windows.Forms.ComboBox();
            this.lb_UserList_Next = new System.Windows.Forms.Label();
            this.lb_UserList_Total = new System.Windows.Forms.Label();
            this.lb_UserList_Last = new System.Windows.Forms.Label();
            this.lb_UserList_First = new System.Windows.Forms.Label();
            this.lb_UserList_Prev = new System.Windows.Forms.Label();
            this.panel24 = new System.Windows.Forms.Panel();
            this.label54 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AllUserList_UserList)).BeginInit();
            this.pl_UserList_pagePrecss.SuspendLayout();
            this.panel24.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_AllUserList_UserList
            // 
            this.dgv_AllUserList_UserList.AllowUserToAddRows = false;
            this.dgv_AllUserList_UserList.AllowUserToDeleteRows = false;
            this.dgv_AllUserList_UserList.AllowUserToResizeRows = false;
            this.dgv_AllUserList_UserList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgv_AllUserList_UserList.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            this.dgv_AllUserList_UserList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_AllUserList_UserList.ColumnHeadersHeight = 25;
            this.dgv_AllUserList_UserList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn3,
            this.dataGridViewTextBoxColumn12,
            this.dataGridViewTextBoxColumn17,
            this.dataGridViewTextBoxColumn18,
            this.UserType,
            this.创建者犀牛云账号,
            this.父ID,
            this.dataGridViewTextBoxColumn19,
            this.dataGridViewTextBoxColumn22,
            this.dataGridViewTextBoxColumn23,
            this.dataGridViewTextBoxColumn24});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_AllUserList_UserList.Location = new System.Drawing.Point(15, 55);
            this.dgv_AllUserList_UserList.Name = "dgv_AllUserList_UserList";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_AllUserList_UserList.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dgv_AllUserList_UserList.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_AllUserList_UserList.RowTemplate.Height = 25;
            this.dgv_AllUserList_UserList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_AllUserList_UserList.Size = new System.Drawing.Size(1081, 377);
            this.dgv_AllUserList_UserList.TabIndex = 46;
            // 
            // dataGridViewCheckBoxColumn3
            // 
            this.dataGridViewCheckBoxColumn3.Frozen = true;
            this.dataGridViewCheckBoxColumn3.HeaderText = "";
            this.dataGridViewCheckBoxColumn3.Name = "dataGridViewCheckBoxColumn3";
            this.dataGridViewCheckBoxColumn3.Width = 30;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.Frozen = true;
            this.dataGridViewTextBoxColumn12.HeaderText = "序号";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Width = 40;
            // 
            // dataGridViewTextBoxColumn17
            // 
            this.dataGridViewTextBoxColumn17.Frozen = true;
            this.dataGridViewTextBoxColumn17.HeaderText = "应用编号";
            this.dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            this.dataGridViewTextBoxColumn17.Width = 60;
            // 
            // dataGridViewTextBoxColumn18
            // 
            this.dataGridViewTextBoxColumn18.Frozen = true;
            this.dataGridViewTextBoxColumn18.HeaderText = "应用名称";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.Width = 60;
            // 
            // UserType
            // 
            this.UserType.FillWeight = 70F;
            this.UserType.Frozen = true;
            this.UserType.HeaderText = "所属分类";
            this.UserType.Name = "UserType";
            this.UserType.Width = 60;
            // 
            // 创建者犀牛云账号
            // 
            this.创建者犀牛云账号.Frozen = true;
            this.创建者犀牛云账号.HeaderText = "所属一级行业";
            this.创建者犀牛云账号.Name = "创建者犀牛云账号";
            this.创建者犀牛云账号.Width = 90;
            // 
            // 父ID
            // 
            this.父ID.Frozen = true;
            this.父ID.HeaderText = "所属明细行业";
            this.父ID.Name = "父ID";
            this.父ID.Width = 90;
            // 
            // dataGridViewTextBoxColumn19
            // 
            this.dataGridViewTextBoxColumn19.Frozen = true;
            this.dataGridViewTextBoxColumn19.HeaderText = "价格";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.Width = 70;
            // 
            // dataGridViewTextBoxColumn22
            // 
            this.dataGridViewTextBoxColumn22.Frozen = true;
            this.dataGridViewTextBoxColumn22.HeaderText = "价格单位";
            this.dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            this.dataGridViewTextBoxColumn22.Width = 60;
            // 
            // dataGridViewTextBoxColumn23
            // 
            this.dataGridViewTextBoxColumn23.FillWeight = 80F;
            this.dataGridViewTextBoxColumn23.Frozen = true;
            this.dataGridViewTextBoxColumn23.HeaderText = "应用状态";
            this.dataGridViewTextBoxColumn23.Name = "dataGridViewTextBoxColumn23";
            this.dataGridViewTextBoxColumn23.Width = 90;
            // 
            // dataGridViewTextBoxColumn24
            // 
            this.dataGridViewTextBoxColumn24.FillWeight = 180F;
            this.dataGridViewTextBoxColumn24.HeaderText = "操作";
            this.dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            this.dataGridViewTextBoxColumn24.Width = 160;
            // 
            // pl_UserList_pagePrecss
            // 
            this.pl_UserList_pagePrecss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pl_UserList_pagePrecss.Controls.Add(this.btnGo);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Prev);
            this.pl_UserList_pagePrecss.Cursor = System.Windows.Forms.Cursors.Default;
            this.pl_UserList_pagePrecss.Location = new System.Drawing.Point(400, 448);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new System.Drawing.Size(351, 34);
            this.pl_UserList_pagePrecss.TabIndex = 84;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            // 
            // btnGo
            // 
            this.btnGo.AutoSize = true;
            this.btnGo.Location = new System.Drawing.Point(315, 6);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(27, 22);
            this.btnGo.TabIndex = 3;
            this.btnGo.Text = "GO";
            this.btnGo.UseVisualStyleBackColor = true;
            // 
            // comboBox_pageNumList
            // 
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new System.Drawing.Point(275, 7);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new System.Drawing.Size(34, 20);
            this.comboBox_pageNumList.TabIndex = 2;
            // 
            // lb_UserList_Next
            // 
            this.lb_UserList_Next.AutoSize = true;
            this.lb_UserList_Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Next.Location = new System.Drawing.Point(90, 11);
            this.lb_UserList_Next.Name = "lb_UserList_Next";
            this.lb_UserList_Next.Size = new System.Drawing.Size(41, 12);
            this.lb_UserList_Next.TabIndex = 0;
            this.lb_UserList_Next.Tag = "next";
            this.lb_UserList_Next.Text = "下一页";
            // 
            // lb_UserList_Total
            // 
            this.lb_UserList_Total.AutoSize = true;
            this.lb_UserList_Total.Location = new System.Drawing.Point(172, 11);
            this.lb_UserList_Total.Name = "lb_UserList_Total";
            this.lb_UserList_Total.Size = new System.Drawing.Size(95, 12);
            this.lb_UserList_Total.TabIndex = 0;
            this.lb_UserList_Total.Text = "共X页 19X条记录";
            // 
            // lb_UserList_Last
            // 
            this.lb_UserList_Last.AutoSize = true;
            this.lb_UserList_Last.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Last.Location = new System.Drawing.Point(137, 11);
            this.lb_UserList_Last.Name = "lb_UserList_Last";
            this.lb_UserList_Last.Size = new System.Drawing.Size(29, 12);
            this.lb_UserList_Last.TabIndex = 0;
            this.lb_UserList_Last.Tag = "last";
            this.lb_UserList_Last.Text = "末页";
            // 
            // lb_UserList_First
            // 
            this.lb_UserList_First.AutoSize = true;
            this.lb_UserList_First.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_First.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_UserList_First.Location = new System.Drawing.Point(6, 11);
            this.lb_UserList_First.Name = "lb_UserList_First";
            this.lb_UserList_First.Size = new System.Drawing.Size(29, 12);
            this.lb_UserList_First.TabIndex = 0;
            this.lb_UserList_First.Tag = "first";
            this.lb_UserList_First.Text = "首页";
            // 
            // lb_UserList_Prev
            // 
            this.lb_UserList_Prev.AutoSize = true;
            this.lb_UserList_Prev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_UserList_Prev.Location = new System.Drawing.Point(43, 11);
            this.lb_UserList_Prev.Name = "lb_UserList_Prev";
            this.lb_UserList_Prev.Size = new System.Drawing.Size(41, 12);
            this.lb_UserList_Prev.TabIndex = 0;
            this.lb_UserList_Prev.Tag = "prev";
            this.lb_UserList_Prev.Text = "上一页";
            // 
            // panel24
            // 
            this.panel24.Controls.Add(this.label54);
            this.panel24.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel24.Location = new System.Drawing.Point(0, 0);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(1096, 39);
            this.panel24.TabIndex = 93;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label54.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(67)))), ((int)(((byte)(96)))));
            this.label54.Location = new System.Drawing.Point(18, 11);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(145, 19);
            this.label54.TabIndex = 45;
            this.label54.Text = "应用商店-我发布的应用";
            // 
            // UC_MyApplications
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            this.Controls.Add(this.panel24);
            this.Controls.Add(this.pl_UserList_pagePrecss);
            this.Controls.Add(this.dgv_AllUserList_UserList);
            this.Name = "UC_MyApplications";
            this.Size = new System.Drawing.Size(1096, 499);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_AllUserList_UserList)).EndInit();
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            this.panel24.ResumeLayout(false);
            this.panel24.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgv_AllUserList_UserList;
        private System.Windows.Forms.Panel pl_UserList_pagePrecss;
        private System.Windows.Forms.Button btnGo;
        private System.Windows.Forms.ComboBox comboBox_pageNumList;
        private System.Windows.Forms.Label lb_UserList_Next;
        private System.Windows.Forms.Label lb_UserList_Total;
        private System.Windows.Forms.Label lb_UserList_Last;
        private System.Windows.Forms.Label lb_UserList_First;
        private System.Windows.Forms.Label lb_UserList_Prev;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserType;
        private System.Windows.Forms.DataGridViewTextBoxColumn 创建者犀牛云账号;
        private System.Windows.Forms.DataGridViewTextBoxColumn 父ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;
    }
}
