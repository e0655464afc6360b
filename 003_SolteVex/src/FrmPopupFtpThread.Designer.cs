namespace SolteVex
{
    partial class FrmPopupFtpThread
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPopupFtpThread));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.UpProgress = new TelviRen.Shove_ProState();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ftpSetting = new System.Windows.Forms.Label();
            this.Cancel = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.stateImage = new System.Windows.Forms.PictureBox();
            this.companyName = new System.Windows.Forms.Label();
            this.currentstate = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ftpFileList = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_min.Location = new System.Drawing.Point(414, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            this.pic_min.MouseEnter += new System.EventHandler(this.pic_min_MouseEnter);
            this.pic_min.MouseLeave += new System.EventHandler(this.pic_min_MouseLeave);
            // 
            // pic_max
            // 
            this.pic_max.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic_max.Image = global::SolteVex.Properties.Resources.client_form_title_normal_1;
            this.pic_max.Location = new System.Drawing.Point(445, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            this.pic_max.MouseEnter += new System.EventHandler(this.pic_max_MouseHover);
            this.pic_max.MouseLeave += new System.EventHandler(this.pic_max_MouseLeave);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pbClose.Location = new System.Drawing.Point(476, 0);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.UpProgress, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.dataGridView1, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.ftpFileList, 0, 4);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 47);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 7;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(516, 231);
            this.tableLayoutPanel2.TabIndex = 25;
            // 
            // UpProgress
            // 
            this.UpProgress.Display_Progress = true;
            this.UpProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpProgress.GoWidth = 0;
            this.UpProgress.Location = new System.Drawing.Point(15, 100);
            this.UpProgress.Margin = new System.Windows.Forms.Padding(15, 3, 15, 3);
            this.UpProgress.Name = "UpProgress";
            this.UpProgress.P_Left = 2;
            this.UpProgress.P_Left_Mid = 0;
            this.UpProgress.P_Right = 2;
            this.UpProgress.P_Right_Mid = 484;
            this.UpProgress.Size = new System.Drawing.Size(486, 25);
            this.UpProgress.TabIndex = 42;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(516, 37);
            this.flowLayoutPanel1.TabIndex = 35;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.ftpSetting);
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.MiniCmd);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 185);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(516, 46);
            this.panel1.TabIndex = 41;
            // 
            // ftpSetting
            // 
            this.ftpSetting.AutoSize = true;
            this.ftpSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ftpSetting.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ftpSetting.Location = new System.Drawing.Point(16, 17);
            this.ftpSetting.Name = "ftpSetting";
            this.ftpSetting.Size = new System.Drawing.Size(29, 12);
            this.ftpSetting.TabIndex = 41;
            this.ftpSetting.Text = "设置";
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.BackColor = System.Drawing.Color.Transparent;
            this.Cancel.BgCenter = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenter")));
            this.Cancel.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgCenterHover")));
            this.Cancel.BgLeft = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeft")));
            this.Cancel.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgLeftHover")));
            this.Cancel.BgRight = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRight")));
            this.Cancel.BgRightHover = ((System.Drawing.Image)(resources.GetObject("Cancel.BgRightHover")));
            this.Cancel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Cancel.FontHoverColor = System.Drawing.Color.White;
            this.Cancel.FontLeaveColor = System.Drawing.Color.Black;
            this.Cancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Cancel.Location = new System.Drawing.Point(437, 11);
            this.Cancel.Name = "Cancel";
            this.Cancel.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.Cancel.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Cancel.setFontColor = System.Drawing.Color.Black;
            this.Cancel.Size = new System.Drawing.Size(58, 24);
            this.Cancel.TabIndex = 40;
            this.Cancel.Text = "取 消";
            // 
            // MiniCmd
            // 
            this.MiniCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MiniCmd.BackColor = System.Drawing.Color.Transparent;
            this.MiniCmd.BgCenter = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenter")));
            this.MiniCmd.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgCenterHover")));
            this.MiniCmd.BgLeft = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeft")));
            this.MiniCmd.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgLeftHover")));
            this.MiniCmd.BgRight = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRight")));
            this.MiniCmd.BgRightHover = ((System.Drawing.Image)(resources.GetObject("MiniCmd.BgRightHover")));
            this.MiniCmd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MiniCmd.FontHoverColor = System.Drawing.Color.White;
            this.MiniCmd.FontLeaveColor = System.Drawing.Color.Black;
            this.MiniCmd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.MiniCmd.Location = new System.Drawing.Point(324, 11);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(90, 24);
            this.MiniCmd.TabIndex = 40;
            this.MiniCmd.Text = "最小化到托盘";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.stateImage);
            this.flowLayoutPanel2.Controls.Add(this.companyName);
            this.flowLayoutPanel2.Controls.Add(this.currentstate);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 37);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(516, 40);
            this.flowLayoutPanel2.TabIndex = 43;
            // 
            // stateImage
            // 
            this.stateImage.BackColor = System.Drawing.Color.Transparent;
            this.stateImage.Image = global::SolteVex.Properties.Resources.client_ftp_up;
            this.stateImage.InitialImage = null;
            this.stateImage.Location = new System.Drawing.Point(18, 3);
            this.stateImage.Margin = new System.Windows.Forms.Padding(18, 3, 3, 3);
            this.stateImage.Name = "stateImage";
            this.stateImage.Size = new System.Drawing.Size(33, 35);
            this.stateImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.stateImage.TabIndex = 6;
            this.stateImage.TabStop = false;
            // 
            // companyName
            // 
            this.companyName.AutoSize = true;
            this.companyName.Dock = System.Windows.Forms.DockStyle.Left;
            this.companyName.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.companyName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(100)))), ((int)(((byte)(144)))));
            this.companyName.Location = new System.Drawing.Point(59, 2);
            this.companyName.Margin = new System.Windows.Forms.Padding(5, 2, 3, 2);
            this.companyName.Name = "companyName";
            this.companyName.Size = new System.Drawing.Size(187, 37);
            this.companyName.TabIndex = 7;
            this.companyName.Text = "示例单位名称";
            this.companyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // currentstate
            // 
            this.currentstate.AutoSize = true;
            this.currentstate.Dock = System.Windows.Forms.DockStyle.Left;
            this.currentstate.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.currentstate.ForeColor = System.Drawing.Color.Red;
            this.currentstate.Location = new System.Drawing.Point(264, 2);
            this.currentstate.Margin = new System.Windows.Forms.Padding(15, 2, 3, 2);
            this.currentstate.Name = "currentstate";
            this.currentstate.Size = new System.Drawing.Size(112, 37);
            this.currentstate.TabIndex = 8;
            this.currentstate.Text = "网站文件上传中";
            this.currentstate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 8F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 25;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Location = new System.Drawing.Point(15, 158);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.White;
            this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.Size = new System.Drawing.Size(486, 27);
            this.dataGridView1.TabIndex = 45;
            // 
            // ftpFileList
            // 
            this.ftpFileList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ftpFileList.AutoSize = true;
            this.ftpFileList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ftpFileList.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ftpFileList.ForeColor = System.Drawing.Color.Red;
            this.ftpFileList.Location = new System.Drawing.Point(470, 133);
            this.ftpFileList.Margin = new System.Windows.Forms.Padding(470, 5, 0, 0);
            this.ftpFileList.Name = "ftpFileList";
            this.ftpFileList.Size = new System.Drawing.Size(31, 25);
            this.ftpFileList.TabIndex = 44;
            this.ftpFileList.Text = "详情";
            this.ftpFileList.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FrmPopupFtpThread
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 287);
            this.Controls.Add(this.tableLayoutPanel2);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmPopupFtpThread";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmPopupFtpThread_FormClosed);
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stateImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        public TelviRen.Shove_ProState UpProgress;
        private System.Windows.Forms.Panel panel1;
        protected internal SolteVex.UControl.Detail.WeldeTix Cancel;
        protected internal SolteVex.UControl.Detail.WeldeTix MiniCmd;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.PictureBox stateImage;
        private System.Windows.Forms.Label companyName;
        private System.Windows.Forms.Label currentstate;
        private System.Windows.Forms.Label ftpFileList;
        private System.Windows.Forms.Label ftpSetting;
        private System.Windows.Forms.DataGridView dataGridView1;
    }
}
