/*
 * Dialog that asks how to enter website design: open the designer without a site, browse a local
 * folder, download the whole site from its FTP server, or cancel. The open and browse choices set
 * the three static SiteOptionHelp flags so that one is true, then close with DialogResult.OK;
 * cancel closes with Cancel. The download choice refuses to start while PublicValue.FtpTask holds
 * work. Otherwise it reloads the current site record, checks its local folder and FTP settings,
 * lists the server files and queues each one under the local folder. It then hands the FtpClass to
 * a FrmPopupFtpThread window and closes.
 */
#define DEBUG
using System.Windows.Forms;
using System;
using TelviRen;

using SolteVex.MessageClient;


namespace SolteVex
{
	public partial class FrmPopupWebsiteDesign : FrmPopupWindowBase
	{
        #region 成员

	    /// <summary>
	    /// Message for labInfo, naming the company whose local site files are missing.
	    /// </summary>
	    private string info;
        /// <summary>
        /// 现在的网站信息
        /// </summary>
	    private SiteOptionHelp m_site_option;
	    /// <summary>
	    /// Site record for the download; the download handler overwrites it and may leave it null.
	    /// </summary>
	    private Sites m_sites;

	    #endregion

        #region 构造函数
        /// <summary>
        /// 下载服务器文件的构造函数
        /// </summary>
        /// <param name="site_option"></param>
        /// <param name="sites"></param>
	    internal FrmPopupWebsiteDesign(SiteOptionHelp site_option,Sites sites)
		{
			InitializeComponent();
            m_site_option = site_option;
	        m_sites = sites;
		    btnCancel.lklabMenu.Click += btnCencel_Click;
            btnCancel.pbImage.Click += btnCencel_Click;
            // The open, browse and download choices answer only clicks on their label text, not on
            // their image.
            btnOpenWebDesign.lklabMenu.Click += btnOpenWebDesign_Click;
            btnBrowseFolder.lklabMenu.Click += btnBrowseFolder_Click;
		    btnDownloadFileServer.lklabMenu.Click += btnDownloadFileServer_Click;
		}
	    /// <summary>
	    /// 选项构造函数
	    /// </summary>
	    /// <param name="companyName"></param>
	    public FrmPopupWebsiteDesign(string companyName)
		{
			InitializeComponent();
			// companyName is inserted between the two fixed parts of the message; a null name
			// leaves that spot empty, since string concatenation treats null as empty.
			info = "对不起，本地没有"+companyName+"网站文件，无法进入网站设计状态！";
		   
            btnCencel.Click += btnCencel_Click;
		    // The picture link's label and image each need their own handler; only Cancel wires
		    // both.
		    btnCancel.lklabMenu.Click += btnCencel_Click;
            btnCancel.pbImage.Click += btnCencel_Click;
            btnOpenWebDesign.lklabMenu.Click += btnOpenWebDesign_Click;
            btnBrowseFolder.lklabMenu.Click += btnBrowseFolder_Click;
		    btnDownloadFileServer.lklabMenu.Click += btnDownloadFileServer_Click;
		}

        #endregion

        #region 下载服务器文件

	    private void btnDownloadFileServer_Click(object sender, EventArgs e)
	    {
	        // Only one FTP transfer set may run at a time; a new download is refused while earlier
	        // tasks remain.
	        if (PublicValue.FtpTask != null &&PublicValue.FtpTask.Count>0)
            {
                var shoveBox = new ShoveMessageBox("FTP还有任务未完成,请先完成先前的传输", "系统提示!", MessageBoxButtons.OK);
                shoveBox.ShowDialog();
                return;
            }
            // Reload the site record on each click instead of using the one passed in, so the FTP
            // fields and local path are current.
            m_sites = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0L), PublicValue.currentLoginedUser.ID);
            if( m_sites == null)
            {
                
                // No site record was found, so nothing is shown and the dialog stays open.
                return;
            }
            // A local folder is required because every downloaded file is written beneath
            // DirectoryPath.
            if (string.IsNullOrEmpty(m_sites.DirectoryPath))
            {
                var shoveBox = new ShoveMessageBox("本地文件路径为空", "系统提示!", MessageBoxButtons.OK);
                shoveBox.ShowDialog();
                return;
            }
            // Only host, password and user must be non-empty; port and root directory are not
            // checked here.
            if (string.IsNullOrEmpty(m_sites.FtpIp) || string.IsNullOrEmpty(m_sites.FtpPass) || string.IsNullOrEmpty(m_sites.FtpUser))
            {
                var shoveBox = new ShoveMessageBox("FTP信息不完整","系统提示!", MessageBoxButtons.OK);
                shoveBox.ShowDialog();
                return;
            }
	        // GetFilesDetailList fills this; any non-empty text counts as failure, whatever list
	        // comes back.
	        string exceptionInfo = string.Empty;
            // The task name joins the site id with an MD5 of id, host, user, password and port, so
            // the same site with different FTP settings gets a different name.
            var dName = m_sites.UnifyId + "_" + MessageClient.Security.MD5(m_sites.UnifyId + m_sites.FtpIp + m_sites.FtpUser + m_sites.FtpPass + m_sites.FtpPort.ToString()).ToLower();                   
                var file = new SystemForms.FtpClass(dName, m_sites.FtpIp, m_sites.FtpPort, m_sites.FtpRootDir, m_sites.FtpUser, m_sites.FtpPass,true);
                var ftpFileList = file.GetFilesDetailList(out exceptionInfo);
                if (!string.IsNullOrEmpty(exceptionInfo))
                {
                    var shoveBox = new ShoveMessageBox("无法连接或获取服务器文件列表出错:"+exceptionInfo, "系统提示!", MessageBoxButtons.OK);
                    shoveBox.ShowDialog();
                    return;
                }
                var downFilerootDir = m_sites.FtpRootDir;
                if (string.IsNullOrEmpty(downFilerootDir))
                    downFilerootDir = string.Empty;
                else
                {
                    // Strip leading and trailing slashes of both kinds, then add one "/", so
                    // "\site/" and "site" both become "site/" and match the trimmed FTP full names
                    // below.
                    downFilerootDir = downFilerootDir.TrimStart('\\').TrimStart('/').TrimEnd('\\').TrimEnd('/') + "/";
                }
                // Absolute local folder with exactly one trailing separator; for example, both
                // "C:\web" and "C:\web\" give "C:\web\".
                var localRootDir = System.IO.Path.GetFullPath(m_sites.DirectoryPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                foreach (var ftpInfo in ftpFileList)
                {
                    // FTP full names may start with "/"; trim it so the root prefix compares and
                    // Path.Combine does not treat the name as rooted.
                    var filePath = ftpInfo.FullName.TrimStart('/');
                    // Names under the root lose that prefix, matched ordinally and
                    // case-sensitively; other names keep their whole path. For example, with root
                    // "site/", "/site/css/a.css" becomes "css/a.css" and is saved as css/a.css
                    // under DirectoryPath.
                    if(!string.IsNullOrEmpty(downFilerootDir) && filePath.StartsWith(downFilerootDir, StringComparison.Ordinal))
                       filePath=filePath.Substring(downFilerootDir.Length);
                    var localPath = System.IO.Path.Combine(m_sites.DirectoryPath, filePath);
                    // Skip any entry whose combined path resolves outside the local folder, for
                    // example a name with ".." segments; the trailing separator on localRootDir
                    // keeps "C:\web2" from matching "C:\web".
                    if (!System.IO.Path.GetFullPath(localPath).StartsWith(localRootDir, StringComparison.OrdinalIgnoreCase))
                        continue;
                    // The server path is passed unchanged; only the local target uses the trimmed
                    // name.
                    file.DownFile(ftpInfo.FullName, localPath);
                }
	            // DownFile only queues files on the FtpClass; the progress window takes that
	            // instance and this dialog closes.
	            var frm = new FrmPopupFtpThread(file, m_sites.UnifyId, PublicValue.currentLoginedUser.ID, false, "整站下载");
                // Show is modeless, so this dialog closes at once while the transfer window stays
                // open; if this dialog was opened with ShowDialog, closing it without setting
                // DialogResult returns Cancel.
                frm.Show();
                Close();
	     }
        #endregion

	    #region 选在按钮事件


        private void btnOpenWebDesign_Click(object sender, EventArgs e)
        {
            // The three flags are static and shared, so each choice sets all three to leave
            // exactly one true.
            SiteOptionHelp.OpenDesignerNoSite = true;
            SiteOptionHelp.BrowserLocFile = false;
            SiteOptionHelp.DownLoadSiteFromServer = false;
            // The flags are set before DialogResult, which closes a modal dialog, so they already
            // hold the choice when ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Leaves only BrowserLocFile true, in the same way as the open choice.
        /// </summary>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            SiteOptionHelp.BrowserLocFile = true;
            SiteOptionHelp.DownLoadSiteFromServer = false;
            SiteOptionHelp.OpenDesignerNoSite = false;
            DialogResult = DialogResult.OK;
        }
	    #endregion

        #region 窗口加载

        private void Popup_WebsiteDesign_Load(object sender, EventArgs e)
		{
			// The text is set on Load because info is only filled by the companyName constructor;
			// the other constructor leaves it null.
			labInfo.Text = info;
		}

        #endregion

        #region 取消按钮

        private void btnCencel_Click(object sender, EventArgs e)
		{
			// Cancel leaves the three SiteOptionHelp flags as they were.
			this.DialogResult = DialogResult.Cancel;
		}

        #endregion
	}
}
