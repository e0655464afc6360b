namespace SolteVex.SystemForms
{
    partial class FrmUpgradeFirst
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.FCVersion = new System.Windows.Forms.Label();
            this.FSVersion = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.FDVersion = new System.Windows.Forms.Label();
            this.ECVersion = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.DSVersion = new System.Windows.Forms.Label();
            this.ESVersion = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.pContentTop = new System.Windows.Forms.Panel();
            this.CorporationName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Cancel = new System.Windows.Forms.PictureBox();
            this.UpCmd = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pContentTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Cancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpCmd)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(272, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(53, 12);
            this.labTitle.Text = "检查更新";
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(303, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_close_1;
            this.pbClose.Location = new System.Drawing.Point(355, 4);
            this.pbClose.Size = new System.Drawing.Size(28, 28);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.91392F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 147F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 78F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 156F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 51.08608F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.pContentTop, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 36);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 176F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(381, 260);
            this.tableLayoutPanel2.TabIndex = 34;
            // 
            // panel2
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.panel2, 3);
            this.panel2.Controls.Add(this.FCVersion);
            this.panel2.Controls.Add(this.FSVersion);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.FDVersion);
            this.panel2.Controls.Add(this.ECVersion);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.DSVersion);
            this.panel2.Controls.Add(this.ESVersion);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 32);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(375, 170);
            this.panel2.TabIndex = 31;
            // 
            // FCVersion
            // 
            this.FCVersion.AutoSize = true;
            this.FCVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.FCVersion.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.FCVersion.Location = new System.Drawing.Point(254, 90);
            this.FCVersion.Name = "FCVersion";
            this.FCVersion.Size = new System.Drawing.Size(68, 17);
            this.FCVersion.TabIndex = 37;
            this.FCVersion.Text = "检查版本中";
            this.FCVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FSVersion
            // 
            this.FSVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.FSVersion.AutoSize = true;
            this.FSVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FSVersion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.FSVersion.Location = new System.Drawing.Point(254, 67);
            this.FSVersion.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.FSVersion.Name = "FSVersion";
            this.FSVersion.Size = new System.Drawing.Size(68, 17);
            this.FSVersion.TabIndex = 38;
            this.FSVersion.Text = "检查版本中";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.label7.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.label7.Location = new System.Drawing.Point(182, 91);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 0, 14, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 17);
            this.label7.TabIndex = 36;
            this.label7.Text = "当前版本：";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.label8.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.label8.Location = new System.Drawing.Point(182, 65);
            this.label8.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 17);
            this.label8.TabIndex = 39;
            this.label8.Text = "最新版本：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.DimGray;
            this.label6.Location = new System.Drawing.Point(74, 68);
            this.label6.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 12);
            this.label6.TabIndex = 35;
            this.label6.Text = "服务器云网站";
            // 
            // FDVersion
            // 
            this.FDVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.FDVersion.AutoSize = true;
            this.FDVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FDVersion.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.FDVersion.Location = new System.Drawing.Point(254, 138);
            this.FDVersion.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.FDVersion.Name = "FDVersion";
            this.FDVersion.Size = new System.Drawing.Size(44, 17);
            this.FDVersion.TabIndex = 34;
            this.FDVersion.Text = "V3.2.6";
            // 
            // ECVersion
            // 
            this.ECVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ECVersion.AutoSize = true;
            this.ECVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.ECVersion.ForeColor = System.Drawing.Color.FromArgb(106, 106, 106);
            this.ECVersion.Location = new System.Drawing.Point(254, 40);
            this.ECVersion.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.ECVersion.Name = "ECVersion";
            this.ECVersion.Size = new System.Drawing.Size(68, 17);
            this.ECVersion.TabIndex = 33;
            this.ECVersion.Text = "检查版本中";
            this.ECVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.Location = new System.Drawing.Point(182, 138);
            this.label3.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 12);
            this.label3.TabIndex = 32;
            this.label3.Text = "当前版本：";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(182, 41);
            this.label1.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 12);
            this.label1.TabIndex = 31;
            this.label1.Text = "当前版本：";
            // 
            // DSVersion
            // 
            this.DSVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.DSVersion.AutoSize = true;
            this.DSVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold);
            this.DSVersion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.DSVersion.Location = new System.Drawing.Point(254, 115);
            this.DSVersion.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.DSVersion.Name = "DSVersion";
            this.DSVersion.Size = new System.Drawing.Size(44, 17);
            this.DSVersion.TabIndex = 20;
            this.DSVersion.Text = "V3.2.6";
            // 
            // ESVersion
            // 
            this.ESVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ESVersion.AutoSize = true;
            this.ESVersion.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ESVersion.ForeColor = System.Drawing.Color.FromArgb(215, 0, 15);
            this.ESVersion.Location = new System.Drawing.Point(256, 18);
            this.ESVersion.Margin = new System.Windows.Forms.Padding(0, 5, 3, 5);
            this.ESVersion.Name = "ESVersion";
            this.ESVersion.Size = new System.Drawing.Size(44, 17);
            this.ESVersion.TabIndex = 20;
            this.ESVersion.Text = "V3.2.6";
            // 
            // label10
            // 
            this.label10.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.Color.DimGray;
            this.label10.Location = new System.Drawing.Point(182, 20);
            this.label10.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 12);
            this.label10.TabIndex = 26;
            this.label10.Text = "最新版本：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.DimGray;
            this.label2.Location = new System.Drawing.Point(182, 117);
            this.label2.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 12);
            this.label2.TabIndex = 30;
            this.label2.Text = "最新版本：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.label5.ForeColor = System.Drawing.Color.DimGray;
            this.label5.Location = new System.Drawing.Point(61, 116);
            this.label5.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 12);
            this.label5.TabIndex = 29;
            this.label5.Text = "云网站管理系统";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.DimGray;
            this.label4.Location = new System.Drawing.Point(74, 20);
            this.label4.Margin = new System.Windows.Forms.Padding(20, 5, 3, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 25;
            this.label4.Text = "犀牛云客户端";
            // 
            // pContentTop
            // 
            this.pContentTop.BackColor = System.Drawing.Color.White;
            this.tableLayoutPanel2.SetColumnSpan(this.pContentTop, 5);
            this.pContentTop.Controls.Add(this.CorporationName);
            this.pContentTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pContentTop.Location = new System.Drawing.Point(0, 0);
            this.pContentTop.Margin = new System.Windows.Forms.Padding(0);
            this.pContentTop.Name = "pContentTop";
            this.pContentTop.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pContentTop.Size = new System.Drawing.Size(381, 29);
            this.pContentTop.TabIndex = 17;
            // 
            // CorporationName
            // 
            this.CorporationName.BackColor = System.Drawing.Color.Transparent;
            this.CorporationName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CorporationName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CorporationName.ForeColor = System.Drawing.Color.DimGray;
            this.CorporationName.Location = new System.Drawing.Point(10, 0);
            this.CorporationName.Name = "CorporationName";
            this.CorporationName.Size = new System.Drawing.Size(371, 29);
            this.CorporationName.TabIndex = 0;
            this.CorporationName.Text = "示例科技有限公司：";
            this.CorporationName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.panel1, 5);
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.UpCmd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 205);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(381, 64);
            this.panel1.TabIndex = 6;
            // 
            // Cancel
            // 
            this.Cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Cancel.Image = global::SolteVex.Properties.Resources.client_up_cancel;
            this.Cancel.Location = new System.Drawing.Point(201, 5);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(119, 38);
            this.Cancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.Cancel.TabIndex = 3;
            this.Cancel.TabStop = false;
            this.Cancel.MouseLeave += new System.EventHandler(this.Cancel_MouseLeave);
            this.Cancel.MouseHover += new System.EventHandler(this.Cancel_MouseHover);
            // 
            // UpCmd
            // 
            this.UpCmd.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.UpCmd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.UpCmd.Image = global::SolteVex.Properties.Resources.client_up_begin;
            this.UpCmd.Location = new System.Drawing.Point(54, 5);
            this.UpCmd.Name = "UpCmd";
            this.UpCmd.Size = new System.Drawing.Size(119, 38);
            this.UpCmd.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.UpCmd.TabIndex = 2;
            this.UpCmd.TabStop = false;
            this.UpCmd.MouseLeave += new System.EventHandler(this.UpCmd_MouseLeave);
            this.UpCmd.MouseHover += new System.EventHandler(this.UpCmd_MouseHover);
            // 
            // FrmUpgradeFirst
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DeepPink;
            this.ClientSize = new System.Drawing.Size(388, 305);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "FrmUpgradeFirst";
            this.TransparencyKey = System.Drawing.Color.DeepPink;
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.pContentTop.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Cancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpCmd)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        protected System.Windows.Forms.Panel pContentTop;
        private System.Windows.Forms.Label CorporationName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox Cancel;
        private System.Windows.Forms.PictureBox UpCmd;
        private System.Windows.Forms.Label ESVersion;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label DSVersion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label FDVersion;
        private System.Windows.Forms.Label ECVersion;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label FCVersion;
        private System.Windows.Forms.Label FSVersion;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
    }
}
