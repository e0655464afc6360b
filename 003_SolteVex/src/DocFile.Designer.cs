namespace SolteVex
{
    partial class DocFile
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocFile));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUpFile = new System.Windows.Forms.ToolStripButton();
            this.tsbDownFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUpAllFile = new System.Windows.Forms.ToolStripButton();
            this.tsbDownAllFile = new System.Windows.Forms.ToolStripButton();
            this.linkLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblTip = new System.Windows.Forms.Label();
            this.processBar1 = new ProcessBar();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(382, 417);
            this.panel1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackgroundImage = global::SolteVex.Properties.Resources._1_bg_2;
            this.toolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.toolStripSeparator2,
            this.tsbUpFile,
            this.tsbDownFile,
            this.toolStripSeparator3,
            this.tsbUpAllFile,
            this.tsbDownAllFile,
            this.linkLabel1});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(382, 23);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::SolteVex.Properties.Resources.新建文件;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 20);
            this.toolStripButton1.Text = "新建文件";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::SolteVex.Properties.Resources.database_add;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 20);
            this.toolStripButton2.Text = "新建网站";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbUpFile
            // 
            this.tsbUpFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUpFile.Enabled = false;
            this.tsbUpFile.Image = global::SolteVex.Properties.Resources.up1;
            this.tsbUpFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpFile.Name = "tsbUpFile";
            this.tsbUpFile.Size = new System.Drawing.Size(23, 20);
            this.tsbUpFile.Text = "上传单个或多个文件";
            this.tsbUpFile.ToolTipText = "把选定的文件或者文件夹上传到FTP空间";
            this.tsbUpFile.Click += new System.EventHandler(this.tsbUpFile_Click);
            // 
            // tsbDownFile
            // 
            this.tsbDownFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDownFile.Enabled = false;
            this.tsbDownFile.Image = global::SolteVex.Properties.Resources.down2;
            this.tsbDownFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDownFile.Name = "tsbDownFile";
            this.tsbDownFile.Size = new System.Drawing.Size(23, 20);
            this.tsbDownFile.ToolTipText = "从FTP空间下载选定的文件或者文件夹";
            this.tsbDownFile.Click += new System.EventHandler(this.tsbDownFile_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbUpAllFile
            // 
            this.tsbUpAllFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUpAllFile.Enabled = false;
            this.tsbUpAllFile.Image = global::SolteVex.Properties.Resources.up21;
            this.tsbUpAllFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpAllFile.Name = "tsbUpAllFile";
            this.tsbUpAllFile.Size = new System.Drawing.Size(23, 20);
            this.tsbUpAllFile.ToolTipText = "上传全部文件";
            this.tsbUpAllFile.Visible = false;
            this.tsbUpAllFile.Click += new System.EventHandler(this.tsbUpAllFile_Click);
            // 
            // tsbDownAllFile
            // 
            this.tsbDownAllFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbDownAllFile.Enabled = false;
            this.tsbDownAllFile.Image = global::SolteVex.Properties.Resources.down1;
            this.tsbDownAllFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDownAllFile.Name = "tsbDownAllFile";
            this.tsbDownAllFile.Size = new System.Drawing.Size(23, 20);
            this.tsbDownAllFile.ToolTipText = "下载全部文件";
            this.tsbDownAllFile.Visible = false;
            this.tsbDownAllFile.Click += new System.EventHandler(this.tsbDownAllFile_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.ForeColor = System.Drawing.Color.BlueViolet;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(0, 0);
            this.linkLabel1.Visible = false;
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTip.Location = new System.Drawing.Point(157, -1);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(0, 12);
            this.lblTip.TabIndex = 2;
            // 
            // processBar1
            // 
            this.processBar1.Location = new System.Drawing.Point(47, 332);
            this.processBar1.Name = "processBar1";
            this.processBar1.Size = new System.Drawing.Size(189, 22);
            this.processBar1.TabIndex = 0;
            this.processBar1.Visible = false;
            // 
            // DocFile
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(382, 440);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.processBar1);
            this.HideOnClose = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DocFile";
            this.TabText = "站点目录";
            this.Text = "站点目录";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected internal System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected internal System.Windows.Forms.ToolStripButton toolStripButton1;
        protected internal System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected internal System.Windows.Forms.ToolStripButton tsbDownFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        protected internal System.Windows.Forms.ToolStripButton tsbUpAllFile;
        protected internal System.Windows.Forms.ToolStripButton tsbDownAllFile;
        protected internal System.Windows.Forms.ToolStripButton tsbUpFile;
        protected internal ProcessBar processBar1;
        private System.Windows.Forms.Timer timer1;
        protected internal System.Windows.Forms.Label lblTip;
        public System.Windows.Forms.ToolStripLabel linkLabel1;
    }
}
