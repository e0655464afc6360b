/*
 * A template tile with a picture and three buttons, of which only the use button has a handler.
 * That handler opens the website-information dialog for the logged-in user. On OK it fills a new
 * Sites record from the dialog and creates the site from this tile's template path and name. It
 * then opens the new project in the host form or shows the error text.
 */
using System;
using System.Windows.Forms;
using SolteVex.PublicClass;

namespace SolteVex
{
    public class SiteModel : UserControl
    {
        public System.Windows.Forms.PictureBox pb;
        public System.Windows.Forms.Button btnUse;
        public System.Windows.Forms.Button btnBrower;
        public System.Windows.Forms.Button btnFree;
        private System.ComponentModel.IContainer components = null;

        public SiteModel()
        {
            InitializeComponent();
        }

        public string SiteName = "";//使用的模板
        public string SitePath = "";

        private void btnUse_Click(object sender, EventArgs e)
        {
            // FindForm's result is cast directly, so the tile must sit on a CreateSiteForm; any
            // other host fails here.
            CreateSiteForm pForm=(CreateSiteForm)this.FindForm();
            Users u = PublicValue.currentLoginedUser;
            FrmPopupWebsiteInformation frmNew = new FrmPopupWebsiteInformation(u.ID, true);
            if (frmNew.ShowDialog() == DialogResult.OK)
            {
                Sites si = new Sites();
                // A fresh GUID and the current time identify and timestamp each new record.
                si.Guid = System.Guid.NewGuid().ToString();
                si.CreateDate = System.DateTime.Now;
                si.DirectoryPath = frmNew.SitePath;
                si.Name = frmNew.SiteName;
                si.Alias = frmNew.SiteAlias;
                si.Company = frmNew.SiteCompany;
                si.SiteType = frmNew.Industy;
                si.ProvinceId = frmNew.ProvinceId;
                si.CityId = frmNew.CityId;
                si.AreaId = frmNew.AreaId;
                si.Url = frmNew.SiteDomain;
                si.m_Domain = frmNew.MobileDomain;
                // Stamps the site with the client version from system config.
                si.SiteBuilderVersion = PublicValue.systemConfig.version_num;
                si.FtpIp = frmNew.FTP_IP;
                si.FtpUser = frmNew.FTP_User;
                si.FtpPass = frmNew.FTP_Pass;
                si.FtpPort = frmNew.FTP_Port;
                si.FtpRootDir = frmNew.FTP_RootDir;

                // The logged-in user becomes both the creator and the owner.
                si.CreaterId = u.ID;
                si.OwnerId = u.ID;
                string msg = "";
                // Passes this tile's template path and name, not the dialog's values; on failure
                // msg holds the text that is shown.
                if (si.CreateSite(SitePath,SiteName, ref msg))
                {
                    // CreateSite leaves DirectoryPath as the new site's folder (the typed folder
                    // joined with the site name); its project file is <site name>.eims there.
                    pForm.OpenSite(si.DirectoryPath + "\\" + frmNew.SiteName + ".eims");                                       
                }
                else
                {
                    MessageBox.Show(msg);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pb = new System.Windows.Forms.PictureBox();
            this.btnUse = new System.Windows.Forms.Button();
            this.btnBrower = new System.Windows.Forms.Button();
            this.btnFree = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pb)).BeginInit();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(2, 2);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(228, 150);
            this.pb.TabIndex = 0;
            this.pb.TabStop = false;
            // 
            // btnUse
            // 
            this.btnUse.BackColor = System.Drawing.Color.Transparent;
            this.btnUse.BackgroundImage = global::SolteVex.Properties.Resources.lan_2;
            this.btnUse.ForeColor = System.Drawing.Color.White;
            this.btnUse.Location = new System.Drawing.Point(8, 158);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(62, 22);
            this.btnUse.TabIndex = 1;
            this.btnUse.Text = "使用模型";
            this.btnUse.UseVisualStyleBackColor = false;
            this.btnUse.Click += new System.EventHandler(this.btnUse_Click);
            // 
            // btnBrower
            // 
            this.btnBrower.BackColor = System.Drawing.Color.Transparent;
            this.btnBrower.BackgroundImage = global::SolteVex.Properties.Resources.hui_2;
            this.btnBrower.ForeColor = System.Drawing.Color.White;
            this.btnBrower.Location = new System.Drawing.Point(85, 158);
            this.btnBrower.Name = "btnBrower";
            this.btnBrower.Size = new System.Drawing.Size(42, 22);
            this.btnBrower.TabIndex = 2;
            this.btnBrower.Text = "预览";
            this.btnBrower.UseVisualStyleBackColor = false;
            // 
            // btnFree
            // 
            this.btnFree.BackColor = System.Drawing.Color.Transparent;
            this.btnFree.BackgroundImage = global::SolteVex.Properties.Resources.hui_1;
            this.btnFree.ForeColor = System.Drawing.Color.White;
            this.btnFree.Location = new System.Drawing.Point(141, 158);
            this.btnFree.Name = "btnFree";
            this.btnFree.Size = new System.Drawing.Size(82, 22);
            this.btnFree.TabIndex = 3;
            this.btnFree.Text = "免费模型";
            this.btnFree.UseVisualStyleBackColor = false;
            // 
            // SiteModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFree);
            this.Controls.Add(this.btnBrower);
            this.Controls.Add(this.btnUse);
            this.Controls.Add(this.pb);
            this.Name = "SiteModel";
            this.Size = new System.Drawing.Size(232, 185);
            ((System.ComponentModel.ISupportInitialize)(this.pb)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
