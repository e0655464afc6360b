namespace SolteVex.SystemForms.FtpForms
{
    partial class FrmFtpSettings
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFtpSettings));
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.weldeTix1 = new SolteVex.UControl.Detail.WeldeTix();
            this.MiniCmd = new SolteVex.UControl.Detail.WeldeTix();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_ftpset = new System.Windows.Forms.Button();
            this.btn_speed = new System.Windows.Forms.Button();
            this.btn_path = new System.Windows.Forms.Button();
            this.btn_updownway = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.p_content = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pic_min
            // 
            this.pic_min.Location = new System.Drawing.Point(359, 0);
            this.pic_min.Size = new System.Drawing.Size(31, 47);
            // 
            // labTitle
            // 
            this.labTitle.Size = new System.Drawing.Size(89, 12);
            this.labTitle.Text = "设置上传与下载";
            // 
            // pic_max
            // 
            this.pic_max.Location = new System.Drawing.Point(390, 0);
            this.pic_max.Size = new System.Drawing.Size(31, 47);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.pbClose.Location = new System.Drawing.Point(421, 0);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.p_content, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(7, 47);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 227F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(461, 312);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.weldeTix1);
            this.panel2.Controls.Add(this.MiniCmd);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 256);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(461, 56);
            this.panel2.TabIndex = 1;
            // 
            // weldeTix1
            // 
            this.weldeTix1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.weldeTix1.BackColor = System.Drawing.Color.Transparent;
            this.weldeTix1.BgCenter = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenter")));
            this.weldeTix1.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgCenterHover")));
            this.weldeTix1.BgLeft = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeft")));
            this.weldeTix1.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgLeftHover")));
            this.weldeTix1.BgRight = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRight")));
            this.weldeTix1.BgRightHover = ((System.Drawing.Image)(resources.GetObject("weldeTix1.BgRightHover")));
            this.weldeTix1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.weldeTix1.FontHoverColor = System.Drawing.Color.White;
            this.weldeTix1.FontLeaveColor = System.Drawing.Color.Black;
            this.weldeTix1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.weldeTix1.Location = new System.Drawing.Point(265, 16);
            this.weldeTix1.Name = "weldeTix1";
            this.weldeTix1.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.weldeTix1.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.weldeTix1.setFontColor = System.Drawing.Color.Black;
            this.weldeTix1.Size = new System.Drawing.Size(74, 24);
            this.weldeTix1.TabIndex = 41;
            this.weldeTix1.Text = "确 定";
            this.weldeTix1.HandleClick += new System.EventHandler<System.EventArgs>(this.weldeTix1_HandleClick);
            // 
            // MiniCmd
            // 
            this.MiniCmd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.MiniCmd.Location = new System.Drawing.Point(354, 16);
            this.MiniCmd.Name = "MiniCmd";
            this.MiniCmd.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.自定义;
            this.MiniCmd.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MiniCmd.setFontColor = System.Drawing.Color.Black;
            this.MiniCmd.Size = new System.Drawing.Size(74, 24);
            this.MiniCmd.TabIndex = 41;
            this.MiniCmd.Text = "取 消";
            this.MiniCmd.HandleClick += new System.EventHandler<System.EventArgs>(this.MiniCmd_HandleClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_ftpset);
            this.panel1.Controls.Add(this.btn_speed);
            this.panel1.Controls.Add(this.btn_path);
            this.panel1.Controls.Add(this.btn_updownway);
            this.panel1.Controls.Add(this.panel7);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(461, 29);
            this.panel1.TabIndex = 0;
            // 
            // btn_ftpset
            // 
            this.btn_ftpset.BackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.BackgroundImage = global::SolteVex.Properties.Resources.client_ftp_tabbg;
            this.btn_ftpset.FlatAppearance.BorderSize = 0;
            this.btn_ftpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_ftpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_ftpset.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_ftpset.Location = new System.Drawing.Point(31, 6);
            this.btn_ftpset.Name = "btn_ftpset";
            this.btn_ftpset.Size = new System.Drawing.Size(96, 22);
            this.btn_ftpset.TabIndex = 1;
            this.btn_ftpset.Text = "FTP设置";
            this.btn_ftpset.UseVisualStyleBackColor = false;
            // 
            // btn_speed
            // 
            this.btn_speed.BackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatAppearance.BorderSize = 0;
            this.btn_speed.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_speed.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_speed.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_speed.Location = new System.Drawing.Point(334, 6);
            this.btn_speed.Name = "btn_speed";
            this.btn_speed.Size = new System.Drawing.Size(96, 21);
            this.btn_speed.TabIndex = 1;
            this.btn_speed.Text = "网  速";
            this.btn_speed.UseVisualStyleBackColor = false;
            // 
            // btn_path
            // 
            this.btn_path.BackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatAppearance.BorderSize = 0;
            this.btn_path.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_path.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_path.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_path.Location = new System.Drawing.Point(233, 6);
            this.btn_path.Name = "btn_path";
            this.btn_path.Size = new System.Drawing.Size(96, 21);
            this.btn_path.TabIndex = 1;
            this.btn_path.Text = "路  径";
            this.btn_path.UseVisualStyleBackColor = false;
            // 
            // btn_updownway
            // 
            this.btn_updownway.BackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatAppearance.BorderSize = 0;
            this.btn_updownway.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_updownway.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_updownway.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_updownway.Location = new System.Drawing.Point(132, 6);
            this.btn_updownway.Name = "btn_updownway";
            this.btn_updownway.Size = new System.Drawing.Size(96, 21);
            this.btn_updownway.TabIndex = 1;
            this.btn_updownway.Text = "上传下载方式";
            this.btn_updownway.UseVisualStyleBackColor = false;
            // 
            // panel7
            // 
            this.panel7.BackgroundImage = global::SolteVex.Properties.Resources.client_ftp_line;
            this.panel7.Location = new System.Drawing.Point(20, 40);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(420, 1);
            this.panel7.TabIndex = 3;
            // 
            // p_content
            // 
            this.p_content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_content.Location = new System.Drawing.Point(0, 29);
            this.p_content.Margin = new System.Windows.Forms.Padding(0);
            this.p_content.Name = "p_content";
            this.p_content.Size = new System.Drawing.Size(461, 227);
            this.p_content.TabIndex = 2;
            // 
            // FrmFtpSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 368);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "FrmFtpSettings";
            this.Text = "FrmFtpSettings";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            this.Controls.SetChildIndex(this.tableLayoutPanel2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        protected internal SolteVex.UControl.Detail.WeldeTix MiniCmd;
        protected internal SolteVex.UControl.Detail.WeldeTix weldeTix1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btn_speed;
        private System.Windows.Forms.Button btn_path;
        private System.Windows.Forms.Button btn_updownway;
        private System.Windows.Forms.Button btn_ftpset;
        private System.Windows.Forms.Panel p_content;
    }
}
