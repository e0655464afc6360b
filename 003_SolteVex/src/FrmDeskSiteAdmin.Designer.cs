namespace SolteVex
{
    partial class FrmDeskSiteAdmin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeskSiteAdmin));
            this.wbadmin = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.plSearch = new System.Windows.Forms.Panel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.lb_version = new System.Windows.Forms.Label();
            this.cfproBar = new System.Windows.Forms.ProgressBar();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lbserver = new System.Windows.Forms.Label();
            this.label_client = new System.Windows.Forms.Label();
            this.label_title = new System.Windows.Forms.Label();
            this.lblTypeName = new System.Windows.Forms.Label();
            this.webLoading = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.plSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // wbadmin
            // 
            this.wbadmin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbadmin.Location = new System.Drawing.Point(0, 60);
            this.wbadmin.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbadmin.Name = "wbadmin";
            this.wbadmin.Size = new System.Drawing.Size(1036, 490);
            this.wbadmin.TabIndex = 0;
            this.wbadmin.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.wbadmin_DocumentCompleted);
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::SolteVex.Properties.Resources.topBg;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.plSearch);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1036, 60);
            this.panel1.TabIndex = 1;
            this.panel1.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_site_admin_title;
            this.pictureBox1.Location = new System.Drawing.Point(16, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(150, 48);
            this.pictureBox1.TabIndex = 29;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox2.Location = new System.Drawing.Point(16, -3);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(155, 60);
            this.pictureBox2.TabIndex = 30;
            this.pictureBox2.TabStop = false;
            // 
            // plSearch
            // 
            this.plSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.plSearch.BackgroundImage = global::SolteVex.Properties.Resources.topBg;
            this.plSearch.Controls.Add(this.linkLabel2);
            this.plSearch.Controls.Add(this.lb_version);
            this.plSearch.Controls.Add(this.cfproBar);
            this.plSearch.Controls.Add(this.linkLabel1);
            this.plSearch.Controls.Add(this.lbserver);
            this.plSearch.Controls.Add(this.label_client);
            this.plSearch.Controls.Add(this.label_title);
            this.plSearch.Controls.Add(this.lblTypeName);
            this.plSearch.Location = new System.Drawing.Point(171, 2);
            this.plSearch.Name = "plSearch";
            this.plSearch.Size = new System.Drawing.Size(865, 55);
            this.plSearch.TabIndex = 20;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel2.Location = new System.Drawing.Point(742, 3);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(53, 24);
            this.linkLabel2.TabIndex = 33;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "同步更新\r\n\r\n";
            this.linkLabel2.Visible = false;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // lb_version
            // 
            this.lb_version.AutoSize = true;
            this.lb_version.BackColor = System.Drawing.Color.Transparent;
            this.lb_version.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_version.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(147)))), ((int)(((byte)(148)))), ((int)(((byte)(149)))));
            this.lb_version.Location = new System.Drawing.Point(486, 22);
            this.lb_version.Name = "lb_version";
            this.lb_version.Size = new System.Drawing.Size(221, 12);
            this.lb_version.TabIndex = 32;
            this.lb_version.Text = "服务器网站文件版本: 正在获取网站版本";
            // 
            // cfproBar
            // 
            this.cfproBar.Location = new System.Drawing.Point(831, 3);
            this.cfproBar.Name = "cfproBar";
            this.cfproBar.Size = new System.Drawing.Size(160, 14);
            this.cfproBar.TabIndex = 31;
            this.cfproBar.Visible = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.linkLabel1.Location = new System.Drawing.Point(679, 3);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(57, 12);
            this.linkLabel1.TabIndex = 30;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "同步更新";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lbserver
            // 
            this.lbserver.AutoSize = true;
            this.lbserver.BackColor = System.Drawing.Color.Transparent;
            this.lbserver.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbserver.ForeColor = System.Drawing.Color.Black;
            this.lbserver.Location = new System.Drawing.Point(43, 22);
            this.lbserver.Name = "lbserver";
            this.lbserver.Size = new System.Drawing.Size(437, 12);
            this.lbserver.TabIndex = 29;
            this.lbserver.Text = "您正在操作的是网站服务器实时数据，任何操作将被实时更新，请注意操作风险！";
            // 
            // label_client
            // 
            this.label_client.AutoSize = true;
            this.label_client.BackColor = System.Drawing.Color.Transparent;
            this.label_client.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_client.ForeColor = System.Drawing.Color.Black;
            this.label_client.Location = new System.Drawing.Point(43, 22);
            this.label_client.Name = "label_client";
            this.label_client.Size = new System.Drawing.Size(365, 12);
            this.label_client.TabIndex = 29;
            this.label_client.Text = "您正在操作的是网站本地文件数据，操作不会更新服务器网站数据！";
            // 
            // label_title
            // 
            this.label_title.AutoSize = true;
            this.label_title.BackColor = System.Drawing.Color.Transparent;
            this.label_title.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_title.ForeColor = System.Drawing.Color.Red;
            this.label_title.Location = new System.Drawing.Point(6, 22);
            this.label_title.Name = "label_title";
            this.label_title.Size = new System.Drawing.Size(44, 12);
            this.label_title.TabIndex = 29;
            this.label_title.Text = "提醒：";
            // 
            // lblTypeName
            // 
            this.lblTypeName.BackColor = System.Drawing.Color.Transparent;
            this.lblTypeName.Location = new System.Drawing.Point(493, 7);
            this.lblTypeName.Name = "lblTypeName";
            this.lblTypeName.Size = new System.Drawing.Size(302, 10);
            this.lblTypeName.TabIndex = 27;
            this.lblTypeName.Visible = false;
            // 
            // webLoading
            // 
            this.webLoading.BackColor = System.Drawing.Color.White;
            this.webLoading.Image = global::SolteVex.Properties.Resources.Webloading;
            this.webLoading.Location = new System.Drawing.Point(557, 242);
            this.webLoading.Name = "webLoading";
            this.webLoading.Size = new System.Drawing.Size(66, 66);
            this.webLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.webLoading.TabIndex = 14;
            this.webLoading.TabStop = false;
            // 
            // FrmDeskSiteAdmin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1036, 550);
            this.Controls.Add(this.webLoading);
            this.Controls.Add(this.wbadmin);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDeskSiteAdmin";
            this.Tag = "web,";
            this.Text = "网站后台管理";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.plSearch.ResumeLayout(false);
            this.plSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.webLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
