using SolteVex.Properties;

namespace SolteVex.SystemForms
{
    partial class UC_App_Installed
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pl_UserList_pagePrecss = new System.Windows.Forms.Panel();
            this.lb_rows_count = new System.Windows.Forms.Label();
            this.lb_App_First = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lend = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lstart = new System.Windows.Forms.Label();
            this.comboBox_pageNumList = new System.Windows.Forms.ComboBox();
            this.lb_App_Next = new System.Windows.Forms.Label();
            this.lb_UserList_Total = new System.Windows.Forms.Label();
            this.lb_App_Last = new System.Windows.Forms.Label();
            this.lb_App_Prev = new System.Windows.Forms.Label();
            this.dgv_App_Installed = new System.Windows.Forms.DataGridView();
            this.application_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.application_id2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnifyId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.site_alias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreateDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OwnerId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsFree = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Price = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Options = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pl_UserList_pagePrecss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_App_Installed)).BeginInit();
            this.SuspendLayout();
            // 
            // pl_UserList_pagePrecss
            // 
            this.pl_UserList_pagePrecss.BackColor = System.Drawing.SystemColors.Window;
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_rows_count);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_App_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.label3);
            this.pl_UserList_pagePrecss.Controls.Add(this.lend);
            this.pl_UserList_pagePrecss.Controls.Add(this.label2);
            this.pl_UserList_pagePrecss.Controls.Add(this.lstart);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_App_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_App_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_App_Prev);
            this.pl_UserList_pagePrecss.Cursor = System.Windows.Forms.Cursors.Default;
            this.pl_UserList_pagePrecss.Dock = System.Windows.Forms.DockStyle.Top;
            this.pl_UserList_pagePrecss.Location = new System.Drawing.Point(0, 397);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new System.Drawing.Size(848, 34);
            this.pl_UserList_pagePrecss.TabIndex = 85;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            // 
            // lb_rows_count
            // 
            this.lb_rows_count.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_rows_count.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_rows_count.ForeColor = System.Drawing.Color.FromArgb(249, 35, 0);
            this.lb_rows_count.Location = new System.Drawing.Point(451, 11);
            this.lb_rows_count.Name = "lb_rows_count";
            this.lb_rows_count.Size = new System.Drawing.Size(29, 12);
            this.lb_rows_count.TabIndex = 0;
            this.lb_rows_count.Tag = "first";
            this.lb_rows_count.Text = "1";
            this.lb_rows_count.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lb_App_First
            // 
            this.lb_App_First.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_App_First.Enabled = false;
            this.lb_App_First.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_App_First.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lb_App_First.Location = new System.Drawing.Point(539, 11);
            this.lb_App_First.Name = "lb_App_First";
            this.lb_App_First.Size = new System.Drawing.Size(33, 12);
            this.lb_App_First.TabIndex = 0;
            this.lb_App_First.Tag = "first";
            this.lb_App_First.Text = "首页";
            this.lb_App_First.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label3.Location = new System.Drawing.Point(479, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "页";
            // 
            // lend
            // 
            this.lend.AutoSize = true;
            this.lend.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lend.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lend.Location = new System.Drawing.Point(789, 10);
            this.lend.Name = "lend";
            this.lend.Size = new System.Drawing.Size(17, 12);
            this.lend.TabIndex = 4;
            this.lend.Text = "页";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label2.Location = new System.Drawing.Point(436, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "共";
            // 
            // lstart
            // 
            this.lstart.AutoSize = true;
            this.lstart.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lstart.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lstart.Location = new System.Drawing.Point(726, 10);
            this.lstart.Name = "lstart";
            this.lstart.Size = new System.Drawing.Size(17, 12);
            this.lstart.TabIndex = 4;
            this.lstart.Text = "第";
            // 
            // comboBox_pageNumList
            // 
            this.comboBox_pageNumList.BackColor = System.Drawing.SystemColors.Window;
            this.comboBox_pageNumList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new System.Drawing.Point(749, 7);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new System.Drawing.Size(34, 20);
            this.comboBox_pageNumList.TabIndex = 2;
            this.comboBox_pageNumList.SelectionChangeCommitted += new System.EventHandler(this.btnGo_Click);
            // 
            // lb_App_Next
            // 
            this.lb_App_Next.AutoSize = true;
            this.lb_App_Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_App_Next.Enabled = false;
            this.lb_App_Next.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_App_Next.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lb_App_Next.Location = new System.Drawing.Point(625, 11);
            this.lb_App_Next.Name = "lb_App_Next";
            this.lb_App_Next.Size = new System.Drawing.Size(41, 12);
            this.lb_App_Next.TabIndex = 0;
            this.lb_App_Next.Tag = "next";
            this.lb_App_Next.Text = "下一页";
            // 
            // lb_UserList_Total
            // 
            this.lb_UserList_Total.AutoSize = true;
            this.lb_UserList_Total.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lb_UserList_Total.Location = new System.Drawing.Point(184, 11);
            this.lb_UserList_Total.Name = "lb_UserList_Total";
            this.lb_UserList_Total.Size = new System.Drawing.Size(95, 12);
            this.lb_UserList_Total.TabIndex = 0;
            this.lb_UserList_Total.Text = "共X页 19X条记录";
            this.lb_UserList_Total.Visible = false;
            // 
            // lb_App_Last
            // 
            this.lb_App_Last.AutoSize = true;
            this.lb_App_Last.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_App_Last.Enabled = false;
            this.lb_App_Last.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_App_Last.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lb_App_Last.Location = new System.Drawing.Point(681, 11);
            this.lb_App_Last.Name = "lb_App_Last";
            this.lb_App_Last.Size = new System.Drawing.Size(29, 12);
            this.lb_App_Last.TabIndex = 0;
            this.lb_App_Last.Tag = "last";
            this.lb_App_Last.Text = "尾页";
            // 
            // lb_App_Prev
            // 
            this.lb_App_Prev.AutoSize = true;
            this.lb_App_Prev.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_App_Prev.Enabled = false;
            this.lb_App_Prev.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_App_Prev.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lb_App_Prev.Location = new System.Drawing.Point(578, 11);
            this.lb_App_Prev.Name = "lb_App_Prev";
            this.lb_App_Prev.Size = new System.Drawing.Size(41, 12);
            this.lb_App_Prev.TabIndex = 0;
            this.lb_App_Prev.Tag = "prev";
            this.lb_App_Prev.Text = "上一页";
            // 
            // dgv_App_Installed
            // 
            this.dgv_App_Installed.AllowUserToAddRows = false;
            this.dgv_App_Installed.AllowUserToDeleteRows = false;
            this.dgv_App_Installed.AllowUserToResizeRows = false;
            this.dgv_App_Installed.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgv_App_Installed.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgv_App_Installed.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_App_Installed.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_App_Installed.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_App_Installed.ColumnHeadersHeight = 25;
            this.dgv_App_Installed.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.application_id,
            this.application_id2,
            this.UnifyId,
            this.site_alias,
            this.CreateDate,
            this.OwnerId,
            this.IsFree,
            this.Price,
            this.Options});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_App_Installed.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgv_App_Installed.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_App_Installed.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgv_App_Installed.GridColor = System.Drawing.Color.FromArgb(248, 249, 251);
            this.dgv_App_Installed.Location = new System.Drawing.Point(0, 0);
            this.dgv_App_Installed.Name = "dgv_App_Installed";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_App_Installed.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgv_App_Installed.RowHeadersVisible = false;
            this.dgv_App_Installed.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(241, 243, 246);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.dgv_App_Installed.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_App_Installed.RowTemplate.Height = 62;
            this.dgv_App_Installed.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_App_Installed.Size = new System.Drawing.Size(848, 397);
            this.dgv_App_Installed.TabIndex = 86;
            this.dgv_App_Installed.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_App_Installed_CellPainting);
            // 
            // application_id
            // 
            this.application_id.DataPropertyName = "application_id";
            this.application_id.FillWeight = 5F;
            this.application_id.HeaderText = "application_id";
            this.application_id.Name = "application_id";
            this.application_id.Visible = false;
            this.application_id.Width = 54;
            // 
            // application_id2
            // 
            this.application_id2.DataPropertyName = "application_id";
            this.application_id2.FillWeight = 10F;
            this.application_id2.HeaderText = "序号";
            this.application_id2.Name = "application_id2";
            this.application_id2.Width = 78;
            // 
            // UnifyId
            // 
            this.UnifyId.DataPropertyName = "UnifyId";
            this.UnifyId.FillWeight = 20F;
            this.UnifyId.HeaderText = "应用编号";
            this.UnifyId.Name = "UnifyId";
            this.UnifyId.Visible = false;
            this.UnifyId.Width = 78;
            // 
            // site_alias
            // 
            this.site_alias.DataPropertyName = "site_alias";
            dataGridViewCellStyle5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.site_alias.DefaultCellStyle = dataGridViewCellStyle5;
            this.site_alias.FillWeight = 30F;
            this.site_alias.HeaderText = "应用名称";
            this.site_alias.Name = "site_alias";
            this.site_alias.Width = 250;
            // 
            // CreateDate
            // 
            this.CreateDate.DataPropertyName = "CreateDate";
            this.CreateDate.FillWeight = 40F;
            this.CreateDate.HeaderText = "启用时间";
            this.CreateDate.Name = "CreateDate";
            this.CreateDate.Width = 120;
            // 
            // OwnerId
            // 
            this.OwnerId.DataPropertyName = "OwnerId";
            this.OwnerId.FillWeight = 50F;
            this.OwnerId.HeaderText = "拥有权ID";
            this.OwnerId.Name = "OwnerId";
            this.OwnerId.Width = 78;
            // 
            // IsFree
            // 
            this.IsFree.DataPropertyName = "IsFree";
            this.IsFree.FillWeight = 70F;
            this.IsFree.HeaderText = "收费方式";
            this.IsFree.Name = "IsFree";
            this.IsFree.Width = 78;
            // 
            // Price
            // 
            this.Price.DataPropertyName = "Price";
            this.Price.FillWeight = 80F;
            this.Price.HeaderText = "价格";
            this.Price.Name = "Price";
            this.Price.Width = 54;
            // 
            // Options
            // 
            this.Options.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Options.FillWeight = 90F;
            this.Options.HeaderText = "操作";
            this.Options.Name = "Options";
            // 
            // UC_App_Installed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pl_UserList_pagePrecss);
            this.Controls.Add(this.dgv_App_Installed);
            this.Name = "UC_App_Installed";
            this.Size = new System.Drawing.Size(848, 438);
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_App_Installed)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel pl_UserList_pagePrecss;
        private System.Windows.Forms.ComboBox comboBox_pageNumList;
        private System.Windows.Forms.Label lb_App_Next;
        private System.Windows.Forms.Label lb_UserList_Total;
        private System.Windows.Forms.Label lb_App_Last;
        private System.Windows.Forms.Label lb_App_Prev;
        private System.Windows.Forms.DataGridView dgv_App_Installed;
        private System.Windows.Forms.Label lb_App_First;
        private System.Windows.Forms.Label lend;
        private System.Windows.Forms.Label lstart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lb_rows_count;
        private System.Windows.Forms.DataGridViewTextBoxColumn application_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn application_id2;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnifyId;
        private System.Windows.Forms.DataGridViewTextBoxColumn site_alias;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreateDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn OwnerId;
        private System.Windows.Forms.DataGridViewTextBoxColumn IsFree;
        private System.Windows.Forms.DataGridViewTextBoxColumn Price;
        private System.Windows.Forms.DataGridViewTextBoxColumn Options;
    }
}
