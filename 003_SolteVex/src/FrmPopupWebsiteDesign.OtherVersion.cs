/*
 * Offers four ways to go on into site design: browse a local folder, download the site from its
 * FTP server, open the designer without a site, or cancel. Browse and open only set static
 * SiteOptionHelp flags and return OK for the caller to act on. Download checks for pending FTP
 * tasks, reloads the site and validates its folder and FTP fields. It then lists the server files,
 * maps each to a path under the local folder and calls DownFile for it. Finally it hands the
 * FtpClass to a FrmPopupFtpThread window and closes.
 */
namespace SolteVex
{
    using SolteVex.MessageClient;
    using Shove._Net.Ftp;
    using SolteVex.SystemForms;
    using TelviRen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// 网站设计弹出窗口提示类
    /// </summary>
    public class FrmPopupWebsiteDesign : FrmPopupWindowBase
    {
        /// <summary>
        /// Leaves info unset, so Load hands labInfo a null text; the site passed in is replaced
        /// when a download starts.
        /// </summary>
        internal FrmPopupWebsiteDesign(SiteOptionHelp site_option, Sites sites)
        {
            //主体上控件绑定
            this.InitializeComponent();
            m_site_option = site_option;
            m_sites = sites;
            // Handlers go on the link's inner label and picture because clicks on child controls
            // do not raise the link's own Click.
            this.btnCancel.lklabMenu.Click += new EventHandler(this.btnCencel_Click);
            this.btnCancel.pbImage.Click += new EventHandler(this.btnCencel_Click);
            this.btnOpenWebDesign.lklabMenu.Click += new System.EventHandler(this.btnOpenWebDesign_Click);
            this.btnBrowseFolder.lklabMenu.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            this.btnDownloadFileServer.lklabMenu.Click += new System.EventHandler(this.btnDownloadFileServer_Click);
        }

        public FrmPopupWebsiteDesign(string companyName)
            : base()
        {
            this.InitializeComponent();
            this.info = "对不起，本地没有" + companyName+"网站文件，无法进入网站设计状态！";
            this.btnCencel.Click += new EventHandler(this.btnCencel_Click);
            this.btnCancel.lklabMenu.Click += new EventHandler(this.btnCencel_Click);
            this.btnCancel.pbImage.Click += new EventHandler(this.btnCencel_Click);
            this.btnOpenWebDesign.lklabMenu.Click += new System.EventHandler(this.btnOpenWebDesign_Click);
            this.btnBrowseFolder.lklabMenu.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            this.btnDownloadFileServer.lklabMenu.Click += new System.EventHandler(this.btnDownloadFileServer_Click);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnDownloadFileServer_Click(object sender, EventArgs e)
        {
            // Refuses while any FTP task is still listed; a null list counts as empty.
            if (PublicValue.FtpTask != null && PublicValue.FtpTask.Count > 0)
            {
                ShoveMessageBox message = new ShoveMessageBox("FTP还有任务未完成,请先完成先前的传输", "系统提示!", MessageBoxButtons.OK);
                message.ShowDialog();
                return;
            }
            {
                // Reloads the current site by its numeric id and the logged-in user; a non-numeric
                // SiteId converts to 0.
                m_sites = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0), PublicValue.currentLoginedUser.ID);
                if (m_sites == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(m_sites.DirectoryPath))
                {
                    ShoveMessageBox message = new ShoveMessageBox("本地文件路径为空", "系统提示!", MessageBoxButtons.OK);
                    message.ShowDialog();
                    return;
                }
                // Address, user and password must all be present; port and root directory are not
                // checked here.
                if (String.IsNullOrEmpty(m_sites.FtpIp) || String.IsNullOrEmpty(m_sites.FtpPass) || String.IsNullOrEmpty(m_sites.FtpUser))
                {
                    ShoveMessageBox message = new ShoveMessageBox("FTP信息不完整", "系统提示!", MessageBoxButtons.OK);
                    message.ShowDialog();
                    return;
                }
                string message1 = string.Empty;
                // The task id joins UnifyId and a lower-case MD5 of the site id and FTP settings,
                // so the same site and credentials always give the same id.
                string taskId = m_sites.UnifyId.ToString() + "_" + SolteVex.MessageClient.Security.MD5(
       m_sites.UnifyId + m_sites.FtpIp + m_sites.FtpUser + m_sites.FtpPass + m_sites.FtpPort).ToLower();
                FtpClass ftp = new FtpClass(taskId, m_sites.FtpIp, m_sites.FtpPort, m_sites.FtpRootDir, m_sites.FtpUser, m_sites.FtpPass, true);
                // Any text in message1 counts as failure and stops before a single file is
                // fetched.
                IList<FtpFileInfo> fileList = ftp.GetFilesDetailList(out message1);
                if (!string.IsNullOrEmpty(message1))
                {
                    ShoveMessageBox message = new ShoveMessageBox("无法连接或获取服务器文件列表出错:" + message1, "系统提示!", MessageBoxButtons.OK);
                    message.ShowDialog();
                    return;
                }
                // Normalised to a prefix with no leading slash and one trailing slash: "/wwwroot/"
                // becomes "wwwroot/"; null or empty gives no prefix to strip.
                string rootdir = m_sites.FtpRootDir;
                if (string.IsNullOrEmpty(rootdir)) rootdir = string.Empty;
                else rootdir = rootdir.TrimStart('\\').TrimStart('/').TrimEnd('\\').TrimEnd('/') + "/";

                // Full local root with exactly one trailing separator, such as D:\site\, so the
                // containment check below cannot match a sibling folder like D:\site2.
                string localBaseDir = Path.GetFullPath(m_sites.DirectoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

                foreach (FtpFileInfo fileInfo in fileList)
                {
                    // A server path /wwwroot/css/a.css loses its leading slash and then the root
                    // prefix, becoming css/a.css; the prefix match is case-sensitive.
                    string newFtpFile = fileInfo.FullName.TrimStart('/');
                    if (!string.IsNullOrEmpty(rootdir) && newFtpFile.StartsWith(rootdir, StringComparison.Ordinal))
                    {
                        newFtpFile = newFtpFile.Substring(rootdir.Length);
                    }
                    string localFile = Path.Combine(m_sites.DirectoryPath, newFtpFile);
                    // Files whose local path resolves outside the site folder, for instance
                    // through "..", are skipped; this comparison ignores case.
                    if (!Path.GetFullPath(localFile).StartsWith(localBaseDir, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    ftp.DownFile(fileInfo.FullName, localFile);
                }
                // The download window receives the same FtpClass on which DownFile was called for
                // every file.
                FrmPopupFtpThread fr = new FrmPopupFtpThread(ftp, m_sites.UnifyId, PublicValue.currentLoginedUser.ID, false, "整站下载");
                fr.Show();
                // If this popup was opened with ShowDialog, closing it this way leaves
                // DialogResult at Cancel for the caller.
                this.Close();
            }
        }
        //用于判断或、且方式打开设计器
        private void btnOpenWebDesign_Click(object sender, EventArgs e)
        {
            // Exactly one of the three static flags ends true, so after OK the caller can tell
            // which choice was made; they stay set until a later choice rewrites them.
            SiteOptionHelp.OpenDesignerNoSite = true;
            SiteOptionHelp.BrowserLocFile = false;
            SiteOptionHelp.DownLoadSiteFromServer = false;
            DialogResult = DialogResult.OK;
        }

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            SiteOptionHelp.BrowserLocFile = true;
            SiteOptionHelp.DownLoadSiteFromServer = false;
            SiteOptionHelp.OpenDesignerNoSite = false;
            DialogResult = DialogResult.OK;
        }
        
        //载入时为lab赋值
        private void Popup_WebsiteDesign_Load(object sender, EventArgs e)
        {
            this.labInfo.Text = info;
        }

        //取消
        private void btnCencel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #region 窗体的构造函数初
        private string info;
        private SiteOptionHelp m_site_option;
        private Sites m_sites;
        #endregion

        #region 窗体的控件初始化代码
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private Panel panel2;
        private SytazaPictureLink btnBrowseFolder;
        private SytazaPictureLink btnDownloadFileServer;
        private SytazaPictureLink btnCancel;
        private SytazaPictureLink btnOpenWebDesign;
        private ShoveSpacingLabel labInfo;

        /// <summary>
        /// Hides the base popup's Confirm and Cancel buttons, leaving the four picture links in one
        /// row at y 88 as the only choices besides the close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnBrowseFolder = new SolteVex.SytazaPictureLink();
            this.btnDownloadFileServer = new SolteVex.SytazaPictureLink();
            this.btnOpenWebDesign = new SolteVex.SytazaPictureLink();
            this.btnCancel = new SolteVex.SytazaPictureLink();
            this.labInfo = new TelviRen.ShoveSpacingLabel(this.components);
            this.pContentButtom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.pTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.pContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.Location = new System.Drawing.Point(9, 13);
            // 
            // pClient_left_center
            // 
            this.pClient_left_center.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));

            this.pContent.Controls.Add(this.labInfo);
            this.pContent.Controls.Add(this.btnCancel);
            this.pContent.Controls.Add(this.btnOpenWebDesign);
            this.pContent.Controls.Add(this.btnDownloadFileServer);
            this.pContent.Controls.Add(this.btnBrowseFolder);
            this.pContent.Controls.Add(this.panel2);
            this.pContent.Controls.Add(this.pictureBox1);
            // 
            // pBottom
            // 
            this.pBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pLeftBottom
            // 
            this.pLeftBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pRightBottom
            // 
            this.pRightBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pRightContent
            // 
            this.pRightContent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // pbClose
            // 
            this.pbClose.Location = new System.Drawing.Point(413, 4);
            // 
            // pContent
            // 
            this.pContent.Location = new System.Drawing.Point(7, 61);
            // 
            // pTitle
            // 
            this.pTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(248)))));
            // 
            // btnCencel
            // 
            this.btnCencel.Visible = false;
            this.btnCencel.Click += new System.EventHandler(this.btnCencel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::SolteVex.Properties.Resources.information;
            this.pictureBox1.Location = new System.Drawing.Point(37, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_spline;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Location = new System.Drawing.Point(15, 75);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(400, 1);
            this.panel2.TabIndex = 4;
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.AutoSize = true;
            this.btnBrowseFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnBrowseFolder.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseFolder.ControlIamge = global::SolteVex.Properties.Resources.浏览文件夹;
            this.btnBrowseFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBrowseFolder.linkText = "浏览文件夹";
            this.btnBrowseFolder.Location = new System.Drawing.Point(7, 88);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(91, 22);
            this.btnBrowseFolder.TabIndex = 1;

            // 
            // btnDownloadFileServer
            // 
            this.btnDownloadFileServer.AutoSize = true;
            this.btnDownloadFileServer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDownloadFileServer.BackColor = System.Drawing.Color.Transparent;
            this.btnDownloadFileServer.ControlIamge = global::SolteVex.Properties.Resources.同步数据_服务到本地小图标;
            this.btnDownloadFileServer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDownloadFileServer.linkText = "下载服务器文件";
            this.btnDownloadFileServer.Location = new System.Drawing.Point(103, 88);
            this.btnDownloadFileServer.Name = "btnDownloadFileServer";
            this.btnDownloadFileServer.Size = new System.Drawing.Size(115, 22);
            this.btnDownloadFileServer.TabIndex = 1;

            // 
            // btnOpenWebDesign
            // 
            this.btnOpenWebDesign.AutoSize = true;
            this.btnOpenWebDesign.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOpenWebDesign.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenWebDesign.ControlIamge = global::SolteVex.Properties.Resources.直接打开网页设计器;
            this.btnOpenWebDesign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpenWebDesign.linkText = "直接打开网页设计器";
            this.btnOpenWebDesign.Location = new System.Drawing.Point(223, 88);
            this.btnOpenWebDesign.Name = "btnOpenWebDesign";
            this.btnOpenWebDesign.Size = new System.Drawing.Size(139, 22);
            this.btnOpenWebDesign.TabIndex = 1;

            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.ControlIamge = global::SolteVex.Properties.Resources.取消;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.linkText = "取消";
            this.btnCancel.Location = new System.Drawing.Point(368, 88);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(55, 22);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Click += new System.EventHandler(this.btnCencel_Click);
            // 
            // labInfo
            // 
            this.labInfo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labInfo.LineDistance = 5;
            this.labInfo.Location = new System.Drawing.Point(75, 20);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(311, 22);
            this.labInfo.TabIndex = 5;
            this.labInfo.Text = "shoveSpacingLabel1";

            // 
            // FrmPopupWebsiteDesign
            // 
            this.ClientSize = new System.Drawing.Size(445, 250);
            this.Name = "FrmPopupWebsiteDesign";
            this.Load += new System.EventHandler(this.Popup_WebsiteDesign_Load);
            this.pContentButtom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.pTitle.ResumeLayout(false);
            this.pTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.pContent.ResumeLayout(false);
            this.pContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
