namespace SolteVex
{
    partial class BuildBlock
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
            this.webBuild = new System.Windows.Forms.WebBrowser();
            this.btnTest = new System.Windows.Forms.Button();
            this.tbUrl = new System.Windows.Forms.TextBox();
            this.btngetid = new System.Windows.Forms.Button();
            this.tbgetid = new System.Windows.Forms.TextBox();
            this.tbNumber = new System.Windows.Forms.TextBox();
            this.btn_createsite = new System.Windows.Forms.Button();
            this.tbFile = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBuild
            // 
            this.webBuild.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBuild.Location = new System.Drawing.Point(0, 0);
            this.webBuild.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBuild.Name = "webBuild";
            this.webBuild.ScriptErrorsSuppressed = true;
            this.webBuild.ScrollBarsEnabled = false;
            this.webBuild.Size = new System.Drawing.Size(1278, 653);
            this.webBuild.TabIndex = 0;
            this.webBuild.WebBrowserShortcutsEnabled = false;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(17, 18);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 1;
            this.btnTest.Text = "Button";
            this.btnTest.UseVisualStyleBackColor = true;
            // 
            // tbUrl
            // 
            this.tbUrl.Location = new System.Drawing.Point(110, 18);
            this.tbUrl.Name = "tbUrl";
            this.tbUrl.Size = new System.Drawing.Size(645, 21);
            this.tbUrl.TabIndex = 2;
            this.tbUrl.Text = "http://admin.sitebuilder.example/DataManagement/BuildBlock/PageBlock.aspx";
            // 
            // btngetid
            // 
            this.btngetid.Location = new System.Drawing.Point(17, 48);
            this.btngetid.Name = "btngetid";
            this.btngetid.Size = new System.Drawing.Size(75, 23);
            this.btngetid.TabIndex = 3;
            this.btngetid.Text = "button1";
            this.btngetid.UseVisualStyleBackColor = true;
            this.btngetid.Click += new System.EventHandler(this.btngetid_Click);
            // 
            // tbgetid
            // 
            this.tbgetid.Location = new System.Drawing.Point(110, 46);
            this.tbgetid.Name = "tbgetid";
            this.tbgetid.Size = new System.Drawing.Size(104, 21);
            this.tbgetid.TabIndex = 4;
            // 
            // tbNumber
            // 
            this.tbNumber.Location = new System.Drawing.Point(262, 45);
            this.tbNumber.Name = "tbNumber";
            this.tbNumber.Size = new System.Drawing.Size(100, 21);
            this.tbNumber.TabIndex = 5;
            // 
            // btn_createsite
            // 
            this.btn_createsite.Location = new System.Drawing.Point(702, 48);
            this.btn_createsite.Name = "btn_createsite";
            this.btn_createsite.Size = new System.Drawing.Size(75, 23);
            this.btn_createsite.TabIndex = 6;
            this.btn_createsite.Text = "Create Site";
            this.btn_createsite.UseVisualStyleBackColor = true;
            this.btn_createsite.Click += new System.EventHandler(this.btn_createsite_Click);
            // 
            // tbFile
            // 
            this.tbFile.Location = new System.Drawing.Point(400, 45);
            this.tbFile.Name = "tbFile";
            this.tbFile.Size = new System.Drawing.Size(282, 21);
            this.tbFile.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTest);
            this.panel1.Controls.Add(this.tbFile);
            this.panel1.Controls.Add(this.tbUrl);
            this.panel1.Controls.Add(this.btn_createsite);
            this.panel1.Controls.Add(this.btngetid);
            this.panel1.Controls.Add(this.tbNumber);
            this.panel1.Controls.Add(this.tbgetid);
            this.panel1.Location = new System.Drawing.Point(65, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(842, 17);
            this.panel1.TabIndex = 8;
            this.panel1.Visible = false;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancel.Location = new System.Drawing.Point(1017, 606);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(182, 24);
            this.btn_cancel.TabIndex = 9;
            this.btn_cancel.Text = "取消未完成的操作并退出";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // BuildBlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1278, 653);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.webBuild);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BuildBlock";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BuildBlock";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webBuild;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.TextBox tbUrl;
        private System.Windows.Forms.Button btngetid;
        private System.Windows.Forms.TextBox tbgetid;
        private System.Windows.Forms.TextBox tbNumber;
        private System.Windows.Forms.Button btn_createsite;
        private System.Windows.Forms.TextBox tbFile;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btn_cancel;
    }
}
