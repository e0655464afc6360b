/*
 * Reads three kinds of version: the client platform version from the local system config, the
 * latest platform and site data versions from the server, and the site's version from the cloud.
 * The reads run on a background thread once the window is shown, and the results are marshalled
 * back to the UI thread for display. Upgrade stays disabled until the platform version and both
 * server versions carry a number part. The upgrade button passes every version string to
 * TorneniaUpdateSecond and hides this window while that dialog runs modally.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SolteVex.Business;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms.TorneniaUpdate
{
    /// <summary>
    /// 升级第一步（Source = 1 的网站）：列出客户端平台、网站、网站数据的当前版本和服务器上的最新版本，
    /// 有新版本时由“立即升级”打开 TorneniaUpdateSecond。
    /// </summary>
    public class TorneniaUpgradeFirst : FrmUpgradeBase
    {
        private Label labVersions;
        private Button btnUpgrade;
        private Button btnCancel;

        // 版本文字均为 "名称,编号"
        private string terraceVersion = "";
        private string siteVersion = "";
        private string siteDataVersion = "";
        private string serverVersion = "";
        private string serverDataVersion = "";

        public TorneniaUpgradeFirst()
        {
            InitializeComponent();
            this.labTitle.Text = "在线升级";
            this.labVersions.Text = "正在读取版本信息...";
            this.btnUpgrade.Enabled = false;
            // Starting the thread on Shown, not in the constructor, means the window handle exists
            // when ReadVersions calls BeginInvoke. As a background thread, it does not keep the
            // process alive.
            this.Shown += delegate { new Thread(ReadVersions) { IsBackground = true }.Start(); };
        }

        private void ReadVersions()
        {
            string error = "";
            terraceVersion = PublicValue.systemConfig.version_num;
            serverVersion = UpgradeClass.GetServerLastVersion(out error);
            serverDataVersion = UpgradeClass.GetSiteServerLastVersion(out error);
            CloudBusinessLogic cloud = new CloudBusinessLogic(PublicValue.messageLogics);
            DataTable versions = cloud.Cloud_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), out error);
            if (versions != null && versions.Rows.Count > 0)
            {
                siteVersion = versions.Rows[0]["site"].ToString();
                // The site data version is copied from the same "site" column, so the site and
                // site data lines show the same value. If no row comes back, both stay empty.
                siteDataVersion = siteVersion;
            }
            // BeginInvoke throws InvalidOperationException when the form has no handle, for
            // example after the window was closed before the reads finished. The results are then
            // dropped.
            try
            {
                this.BeginInvoke(new MethodInvoker(ShowVersions));
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void ShowVersions()
        {
            // The site versions may lack a number, but a missing number in any of these three
            // keeps upgrade disabled and adds the warning line.
            bool known = HasNumber(serverVersion) && HasNumber(serverDataVersion) && HasNumber(terraceVersion);
            labVersions.Text = "客户端平台：" + terraceVersion + Environment.NewLine
                + "网站：" + siteVersion + Environment.NewLine
                + "网站数据：" + siteDataVersion + Environment.NewLine
                + "服务器最新版本：" + serverVersion + " / " + serverDataVersion
                + (known ? "" : Environment.NewLine + "无法取得服务器上的版本，暂不能升级");
            btnUpgrade.Enabled = known;
        }

        private static bool HasNumber(string version)
        {
            // True only when a comma follows the name: "2.1,35" passes, while "2.1", "" and null
            // do not.
            return !string.IsNullOrEmpty(version) && version.Split(',').Length > 1;
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            string company = site == null ? "" : site.Company;
            // A site data version with no number becomes "0,0", so the second step always receives
            // the "name,number" form.
            if (!HasNumber(siteDataVersion)) siteDataVersion = "0,0";
            TorneniaUpdateSecond second = new TorneniaUpdateSecond(company, terraceVersion, siteVersion, siteDataVersion, serverVersion, serverDataVersion, false);
            // The window is hidden while the second step runs modally under the same owner. It is
            // closed once that dialog returns.
            this.Hide();
            second.ShowDialog(this.Owner);
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labVersions = new Label();
            this.btnUpgrade = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labVersions
            // 
            this.labVersions.Location = new Point(20, 60);
            this.labVersions.Name = "labVersions";
            this.labVersions.Size = new Size(360, 110);
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new Point(210, 180);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new Size(80, 25);
            this.btnUpgrade.Text = "立即升级";
            this.btnUpgrade.Click += new EventHandler(this.btnUpgrade_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(300, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // TorneniaUpgradeFirst
            // 
            this.Controls.Add(this.labVersions);
            this.Controls.Add(this.btnUpgrade);
            this.Controls.Add(this.btnCancel);
            this.Name = "TorneniaUpgradeFirst";
            this.Text = "在线升级";
            this.ResumeLayout(false);
        }
    }
}
