/*
 * Popup form that fills a client-version label and a site-version label during OnLoad, then looks
 * up the server's version on a background thread. RefreshRomoteVersion posts a loading text, tries
 * a general lookup and then a lookup by site id, and posts either the result or a failure text. It
 * finishes by asking the desk form to refresh its site data. Every label write from the worker
 * thread goes through SetLabelText on the UI thread.
 */
using System;
using System.Windows.Forms;

namespace SolteVex.ManageWebsite
{
    public partial class FrmViewVersionList : FrmPopupWindowBase
    {
        /// <summary>
        /// Set by the constructor and used only after the remote lookup finishes.
        /// </summary>
        FrmApplicationDesk frmDesk = null;

        //用于在另一线程中调用
        private delegate void invoking(Label sender, string version);

        public FrmViewVersionList(FrmApplicationDesk frmAppDesk)
        {
            frmDesk = frmAppDesk;
            InitializeComponent();
            this.LostFocus += new System.EventHandler(FrmViewVersionList_LostFocus);
            label_localversion.Text = "";
            label_sysversion.Text = "";
            label_remoteversion.Text = "";
        }

        protected override void OnShown(EventArgs e)
        {
            Opacity = 0.95;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Hide();
            // Runs before the worker starts, so the local labels are set first.
            ReSetVersion();
            //在新的线程中处理耗时的操作
            System.Threading.Thread t = new System.Threading.Thread(RefreshRomoteVersion);
            t.IsBackground = true;
            t.Start();
        }

        private void RefreshRomoteVersion()
        {
            string temp = "获取中...";
            try
            {
                // If the form is closed or disposed before the lookup ends, Invoke throws; the
                // empty catches here and below let the worker finish quietly.
                this.Invoke(new invoking(SetLabelText), label_remoteversion, temp);
            }
            catch
            {
            }
            SolteVex.PublicClass.UpgradeClass.GetVersionErrorMsg remoteError;
            temp = SolteVex.PublicClass.UpgradeClass.GetRemoteWebVersion(out remoteError);
            if (string.IsNullOrEmpty(temp))
            {
                long siteid;
                // A non-numeric or empty SiteId skips the per-site lookup and goes straight to the
                // failure text.
                if (long.TryParse(PublicValue.nowSite.SiteId, out siteid))
                {
                    SolteVex.PublicClass.UpgradeClass.GetVersionErrorByURL urlError;
                    temp = SolteVex.PublicClass.UpgradeClass.GetRemoteWebVersion(siteid, out urlError);
                }
                if (string.IsNullOrEmpty(temp))
                {
                    temp = "获取失败";
                }
            }
            try
            {
                this.Invoke(new invoking(SetLabelText), label_remoteversion, temp);
            }
            catch
            {
            }
            try
            {
                // Runs on the worker thread, and any exception it throws is swallowed.
                frmDesk.RefreshSiteData();
            }
            catch
            {
            }
        }

        void SetLabelText(Label sender, string version)
        {
            // Having both a comma and a dot marks a version string, so "3.2.12,7" shows as
            // "D3.2.12"; any other text passes through as given.
            if (version.Contains(",") && version.Contains("."))
            {
                sender.Text = "D" + version.Split(',')[0];
            }
            else
            {
                sender.Text = version;
            }
        }

        void ReSetVersion()
        {
            try
            {
                label_sysversion.Text = "V" + PublicValue.systemConfig.version_num.Split(',')[0];
            }
            catch
            {

            }
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId))
            {
                label_localversion.Text = "";
                // With no site selected, the local label stays blank and no lookup is made.
                return;
            }
            //先判断是否存在网站,存在则继续向下
            Sites Site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            if (Site != null)
            {
                // The site passes through UpProjectVersionToString by ref before its
                // SiteBuilderVersion is read.
                FtpHelper.UpProjectVersionToString(ref Site);
                // Reports no version information when the leading segment is "3.0.10" or when the
                // project file built from DirectoryPath, Name and ".eims" does not exist after
                // UpDateProj.
                if (Site.SiteBuilderVersion.Split(',')[0].ToString() == "3.0.10" || !System.IO.File.Exists(PublicFunction.UpDateProj(Site.DirectoryPath + "\\" + Site.Name + ".eims")))
                {
                    label_localversion.Text = "无版本信息";
                }
                else
                {
                    label_localversion.Text = "D" + Site.SiteBuilderVersion.Split(',')[0];
                }
            }
            else
            {
                label_localversion.Text = "无网站版本";
            }
        }

        void FrmViewVersionList_LostFocus(object sender, EventArgs e)
        {
        }

        private void pTitle_Resize(object sender, EventArgs e)
        {
            PublicFunction.SetWindowRegion(this);
        }
    }
}
