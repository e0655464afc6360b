/*
 * Shows a site's page in an embedded browser inside a borderless window. The constructor keeps the
 * given site. On Load, a missing site produces a message box and the form closes. Otherwise the
 * browser options are read from AppConfig, and the browser navigates to the configured design URL,
 * which carries an encrypted token of the logged-in user's ID and the site's UnifyId. The close
 * label and the title panel's mouse handler are attached only after navigation starts.
 */
using System;
using System.Web;
using System.Windows.Forms;
using BusinessSite = SolteVex.Site.Business;
using Shove;

using TelviRen;

namespace SolteVex.ManageWebsite
{
	public partial class FrmSiteInformation : Form
	{
        Sites currentSite = null;

        #region 初始化
		public FrmSiteInformation(Sites site)
		{
			InitializeComponent();

            currentSite = site;
		}
        #endregion

        #region 事件

		private void FrmSiteInformation_Load(object sender, EventArgs e)
		{
            if (currentSite == null)
            {
                ShoveMessageBox frm = new ShoveMessageBox("获取网站信息失败。", "提示", MessageBoxButtons.OK);
                frm.ShowDialog();
                this.Close();
                return;
            }

            var urlStr = AppConfig.DesignUrl;
            if (string.IsNullOrEmpty(urlStr))
            {
                urlStr= "http://site.example/Account/GeteWay.aspx";
            }
            webBrowser.IsWebBrowserContextMenuEnabled = AppConfig.App_Debug_IsShow_Menu;
            webBrowser.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;
            
            // The p parameter is the encrypted text "101,<user ID>,<site UnifyId>"; for example,
            // user 7 and site 42 give the plaintext "101,7,42".
            urlStr = string.Format("{0}?p={1}", urlStr, PublicFunction.EncryptString(string.Format("101,{0},{1}", PublicValue.currentLoginedUser.ID, currentSite.UnifyId)));
            webBrowser.Navigate(urlStr);
            
            lblClose.Click += new EventHandler(lblClose_Click);
            pnTitle.MouseMove += new MouseEventHandler(pnTitle_MouseMove);
		}

        /// <summary>
        /// The form has no border or control box, so while the left button is held over the title
        /// panel, the form's handle is passed to WinAPI.senderAPI.
        /// </summary>
        private void pnTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button== MouseButtons.Left)
            {
                WinAPI.senderAPI(this.Handle, "M");
            }
        }
        #endregion

        private void lblClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
	}
}
