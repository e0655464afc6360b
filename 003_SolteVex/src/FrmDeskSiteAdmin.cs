/*
 * Hosts a site's web admin pages in an embedded WebBrowser and lets page script call back into the
 * form, since the class is COM-visible and set as the browser's ObjectForScripting. The
 * constructor wires the browser events. It then either posts to the URL through
 * PublicFunction.VirSubmitFormToWebBrowser when a version number is 46 or 47, or navigates after
 * making sure the URL has a scheme. Load progress is mirrored onto the desk's shared
 * shove_ProState1 strip, and a five-second timer hides that strip when loading stalls. On load, a
 * background thread fills serverNum and clientNum, which CheckUpdate compares for script.
 * DocumentCompleted auto-submits pages that ask for it and retries local error pages by preparing
 * the site again.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Shove;
using Shove._IO;
using Shove._Web;
using SolteVex.PublicClass;
using TelviRen;

namespace SolteVex
{
    [ComVisible(true)]
    public partial class FrmDeskSiteAdmin : Form
    {
        /// <summary>
        /// Ticks on the UI thread every 5000 ms once the first progress event of a load starts it;
        /// processTimer_Tick uses it to notice loading that has stopped advancing.
        /// </summary>
        private System.Windows.Forms.Timer processTimer = new System.Windows.Forms.Timer();
        private Sites site;
        /// <summary>
        /// True when editing the server's live data. It selects which warning label shows and lifts
        /// the three-submission limit in wbadmin_DocumentCompleted.
        /// </summary>
        private bool IsServer;
        /// <summary>
        /// Owning desk: it supplies the shared progress strip, receives GoHome, Back and Forward
        /// requests, and mirrors the browser's history buttons.
        /// </summary>
        private FrmApplicationDesk frm;
        /// <summary>
        /// Written by InitData on a worker thread and read by CheckUpdate; both stay 0 until that
        /// thread finishes, so early calls return "0".
        /// </summary>
        private long serverNum = 0;
        private long clientNum = 0;
        protected internal System.Windows.Forms.WebBrowser wbadmin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel plSearch;
        /// <summary>
        /// 进度条
        /// </summary>
        public TelviRen.Shove_ProState shove_ProState1;
        public System.Windows.Forms.Label lblTypeName;
        private System.Windows.Forms.Label label_title;
        private System.Windows.Forms.Label label_client;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label lbserver;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        /// <summary>
        /// Opens the command window for the link labels and, in GetRemoteVersion, initialises site
        /// data before the version is read.
        /// </summary>
        private SiteOptionHelp siteoption = new SiteOptionHelp();
        private System.Windows.Forms.ProgressBar cfproBar;
        private System.Windows.Forms.Label lb_version;
        private System.Windows.Forms.LinkLabel linkLabel2;
        internal PictureBox webLoading;
        /// <summary>
        /// Copy, Paste and Cut menu built in the constructor and attached to wbadmin.
        /// </summary>
        private ContextMenuStrip cms2;
        /// <summary>
        /// GoWidth recorded at the previous timer tick; 0 means no load is being tracked, which
        /// makes the next progress event start the timer.
        /// </summary>
        private int lastProcess = 0;

        public FrmDeskSiteAdmin(string url, Sites sites, bool isserver, FrmApplicationDesk frm_desk)
        {
            frm = frm_desk;
            // The strip is the desk's control, shared rather than created here, so hiding or
            // resizing it changes the desk's display too.
            shove_ProState1 = frm_desk.shove_ProState1;

            // Built before InitializeComponent but attached only after it, because wbadmin exists
            // only once InitializeComponent has created it.
            cms2 = new ContextMenuStrip();
            cms2.Items.Add("复制", Properties.Resources.复制, new EventHandler(OnCopy));
            cms2.Items.Add("粘贴", Properties.Resources.粘贴, new EventHandler(OnPaste));

            cms2.Items.Add("剪切", SolteVex.Properties.Resources.剪切, new System.EventHandler(OnCut));
            InitializeComponent();
            this.Load += new EventHandler(SiteAdmin_Load);
            this.Resize += new EventHandler(SiteAdmin_Resize);
            
            site = sites;
            IsServer = isserver;
            // lbserver and label_client sit at the same position, so exactly one of the two
            // warnings shows, according to the mode.
            lbserver.Visible = IsServer;
            lb_version.Visible = IsServer;
            label_client.Visible = !IsServer;
            linkLabel1.Visible = false;
            this.wbadmin.ContextMenuStrip = cms2;
            // The browser's own context menu is turned on only by the debug setting.
            wbadmin.IsWebBrowserContextMenuEnabled = AppConfig.App_Debug_IsShow_Menu;
            this.wbadmin.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.wbadmin_ProgressChanged);
            wbadmin.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbadmin_DocumentCompleted);
            this.wbadmin.DocumentTitleChanged += new EventHandler(wbadmin_DocumentTitleChanged);
            this.wbadmin.CanGoBackChanged += new EventHandler(wbadmin_CanGoBackChanged);
            this.wbadmin.CanGoForwardChanged += new EventHandler(wbadmin_CanGoForwardChanged);
            this.wbadmin.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;
            this.processTimer.Tick += new EventHandler(processTimer_Tick);
            this.processTimer.Interval = 5000;
            // Exposes this form's public methods to page script as window.external, which relies
            // on the class-level ComVisible attribute.
            this.wbadmin.ObjectForScripting = this;
            try
            {
                // Local sites use the stored SiteBuilderVersion; remote ones use a version fetched
                // by UnifyId. In both, the second comma-separated field decides: "x,47" parses to
                // 47, the form is posted, and the constructor returns without calling Navigate.
                // Any exception here, such as Split(',')[1] going out of range on a version
                // without a comma, is swallowed, and control falls through to plain navigation.
                if (url.Contains("localhost:"))
                {
                    if (Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1], 48) == 47 ||
                        Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1], 48) == 46)
                    {
                        PublicFunction.VirSubmitFormToWebBrowser(wbadmin, url);
                        return;

                    }
                }
                else
                {
                    // Only a non-empty version with status NONE is inspected; otherwise this
                    // branch does nothing and navigation follows.
                    UpgradeClass.GetVersionErrorByURL thisversionstatus = UpgradeClass.GetVersionErrorByURL.NONE;
                    string version = UpgradeClass.GetRemoteWebVersion(site.UnifyId, out thisversionstatus);
                    if (!string.IsNullOrEmpty(version) && thisversionstatus == UpgradeClass.GetVersionErrorByURL.NONE)
                    {
                        if (Shove._Convert.StrToInt(version.Split(',')[1], 48) == 47 ||
                            Shove._Convert.StrToInt(version.Split(',')[1], 48) == 46)
                        {
                            PublicFunction.VirSubmitFormToWebBrowser(wbadmin, url);
                            return;

                        }
                    }
                }
                   

            }
            catch
            { }
            if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
            {
                if (site.Url.StartsWith("https://"))
                    url = string.Format("https://{0}", url);
                else
                    url = string.Format("http://{0}", url);
            }
            this.wbadmin.Navigate(url);
        }

        /// <summary>
        /// Busy-waits for the given milliseconds while pumping messages with Application.DoEvents,
        /// so other UI and browser events can run before it returns.
        /// </summary>
        private void Delay(int Millisecond)
        {
            DateTime current = System.DateTime.Now;
            while (current.AddMilliseconds((double)Millisecond) > System.DateTime.Now)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Stall check that compares the current GoWidth with the value seen 5 s earlier. With a
        /// strip 200 pixels wide the limits are 20 and 120. If the previous reading was at least 20
        /// and the current one is below 120, the strip is hidden and the timer stops; otherwise the
        /// current reading is stored for the next tick.
        /// </summary>
        private void processTimer_Tick(object sender, EventArgs e)
        {
            if (lastProcess >= shove_ProState1.Size.Width * 0.1)
            {
                if (shove_ProState1.GoWidth < shove_ProState1.Size.Width * 0.6)
                {
                    shove_ProState1.Visible = false;
                    this.processTimer.Stop();
                    return;
                }
            }
            lastProcess = shove_ProState1.GoWidth;
        }


        /// <summary>
        /// Script-callable hook that shows a message box, then calls the page's submit function.
        /// </summary>
        public void testJS()
        {
            MessageBox.Show("JS调用WinForm");
            this.SubmitForm();
        }
        /// <summary>
        /// Called from page script to return to the desk view; does nothing when no desk was given.
        /// </summary>
        public void GoHome()
        {
            if (frm != null)
            {

                frm.ReSetSiteListText(frm, "云桌面");
                frm.DisplayDesk();
                frm.shovegif1.Visible = false;
            }
        }
        /// <summary>
        /// Both navigation calls are relayed to the desk and do nothing without one.
        /// </summary>
        public void Forward()
        {
            if (frm != null)
            {
                frm.Forward();
            }
        }
        public void Back()
        {
            if (frm != null)
            {
                frm.Back();
            }
        }
        /// <summary>
        /// Only absolute http or https strings, compared case-insensitively, reach Process.Start
        /// and open in the default browser. Other values, which Process.Start could treat as files
        /// or programs, are ignored.
        /// </summary>
        public void OpenWindowUrl(string url)
        {
            if (!string.IsNullOrEmpty(url) &&
                (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)))
            {
                System.Diagnostics.Process.Start(url);
            }
        }
        /// <summary>
        /// Instance wrapper so that page script, which sees only instance members through
        /// ObjectForScripting, can start the static upgrade.
        /// </summary>
        public void UpDate_System()
        {
            UpDate_System(this);
        }

        /// <summary>
        /// 升级当前网站（桌面的升级菜单也用它）
        /// </summary>
        internal static void UpDate_System(IWin32Window owner)
        {
            // The site is looked up by PublicValue.nowSite's id (-1 when not numeric) and the
            // logged-in user. A null result means no site is selected, so the user is prompted and
            // nothing is upgraded.
            Sites registerSite = Sites.GetSiteInformationByUnifyId(_Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), PublicValue.currentLoginedUser.ID);
            if (registerSite == null)
            {
                ShoveMessageBox messagebox = new ShoveMessageBox("请在左上角选择需要升级的网站!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                messagebox.ShowDialog(owner);
                return;
            }
            try
            {
                // Source picks the upgrade dialog. For ZZCMS and ECSHOP the version is first
                // refreshed from FTP into registerSite by reference; other sources show nothing.
                // Any exception shows a generic failure box.
                if (registerSite.Source == (int)AppConfig.YunTypeInstance.ZZCMS || registerSite.Source == (int)AppConfig.YunTypeInstance.ECSHOP)
                {
                    FtpHelper.UpProjectVersionToString(ref registerSite);
                    SolteVex.SystemForms.FrmUpgradeFirst fr = new SolteVex.SystemForms.FrmUpgradeFirst();
                    fr.ShowDialog(owner);
                }
                else if (registerSite.Source == (int)AppConfig.YunTypeInstance.SELDATRO)
                {
                    SolteVex.SystemForms.TorneniaUpdate.TorneniaUpgradeFirst frTornenia = new SolteVex.SystemForms.TorneniaUpdate.TorneniaUpgradeFirst();
                    frTornenia.ShowDialog(owner);
                }
            }
            catch
            {
                ShoveMessageBox msg = new ShoveMessageBox("升级失败!,请联系管理员", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                msg.ShowDialog(owner);
            }
        }

        /// <summary>
        /// Returns a string for script: "1" when the server's newest version number exceeds the
        /// site's (for example 12 against 10), else "0", including before InitData has run.
        /// </summary>
        public string CheckUpdate()
        {
            if (serverNum > clientNum)
            {
                return "1";
            }
            else
            {
                return "0";
            }
        }
        /// <summary>
        /// Calls the JavaScript function named submit in the current page. A failure, such as a
        /// missing function or document, is shown in a message box rather than thrown to the
        /// caller.
        /// </summary>
        public void SubmitForm()
        {
            try
            {
                this.wbadmin.Document.InvokeScript("submit");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

        }
        /// <summary>
        /// Keeps the desk's back and forward buttons in step with the browser history.
        /// </summary>
        private void wbadmin_CanGoBackChanged(object sender, EventArgs e)
        {
            frm.BackEnable = wbadmin.CanGoBack;
        }

        private void wbadmin_CanGoForwardChanged(object sender, EventArgs e)
        {
            frm.GoEnable = wbadmin.CanGoForward;
        }

        /// <summary>
        /// Both branches turn browser progress into a percentage on the shared strip. With
        /// MaximumProgress 700 and CurrentProgress 350, Step becomes 350 and GoWidth is 350 * 100 /
        /// 700 = 50, and the loading image hides once current exceeds 700 * 5 / 7 = 500. The branch
        /// for default.aspx URLs containing "tt" also hides it on completion, while the other
        /// branch hides it for any URL other than about:blank.
        /// </summary>
        private void wbadmin_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            if (((WebBrowser)sender).Url.ToString().ToLower().Contains("/default.aspx") && ((WebBrowser)sender).Url.ToString().ToLower().Contains("tt"))
            {
                if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
                {
                    this.cfproBar.Maximum = Convert.ToInt32(e.MaximumProgress);
                    this.cfproBar.Step = Convert.ToInt32(e.CurrentProgress);
                    this.cfproBar.PerformStep();
                    this.shove_ProState1.GoWidth = cfproBar.Step * 100 / cfproBar.Maximum;
                    
                    
                    // The first progress event of a load, or any event while the recorded value is
                    // still 0, stores the start value and starts the stall timer.
                    if (lastProcess == 0)
                    {
                        lastProcess = shove_ProState1.GoWidth;
                        processTimer.Start();
                    }
                    if (e.CurrentProgress > e.MaximumProgress * 5 / 7)
                    {
                        webLoading.Visible = false;
                    }
                }
                else if (this.wbadmin.ReadyState == WebBrowserReadyState.Complete)
                {
                    // When progress is not positive and the document is complete, tracking is
                    // reset so the next load starts the timer afresh.
                    this.cfproBar.Visible = false;
                    this.shove_ProState1.GoWidth = 0;
                    this.shove_ProState1.Visible = false;
                    webLoading.Visible = false;
                    lastProcess = 0;
                    processTimer.Stop();
                }
            }
            else
            {
                if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
                {
                    this.cfproBar.Maximum = Convert.ToInt32(e.MaximumProgress);
                    this.cfproBar.Step = Convert.ToInt32(e.CurrentProgress);
                    this.cfproBar.PerformStep();
                    this.shove_ProState1.GoWidth = cfproBar.Step * 100 / cfproBar.Maximum;
                    if (lastProcess == 0)
                    {
                        lastProcess = shove_ProState1.GoWidth;
                        processTimer.Start();
                    }

                    if (e.CurrentProgress > e.MaximumProgress * 5 / 7)
                    {
                        webLoading.Visible = false;
                    }
                }
                else if (this.wbadmin.ReadyState == WebBrowserReadyState.Complete)
                {
                    this.cfproBar.Visible = false;
                    this.shove_ProState1.GoWidth = 0;
                    this.shove_ProState1.Visible = false;
                    lastProcess = 0;
                    processTimer.Stop();
                }
                if (wbadmin.Url.ToString().ToLower() != "about:blank")
                {
                    webLoading.Visible = false;
                }
            }
        }
        /// <summary>
        /// Clipboard commands act on the current selection of the loaded document through
        /// ExecCommand.
        /// </summary>
        private void OnCopy(object sender, EventArgs e)
        {
            wbadmin.Document.ExecCommand("Copy", false, null);
        }
        private void OnPaste(object sender, EventArgs e)
        {
            wbadmin.Document.ExecCommand("Paste", false, null);
        }

        private void OnCut(object sender, System.EventArgs e)
        {
            wbadmin.Document.ExecCommand("Cut", false, null);
        }

        /// <summary>
        /// Uses Owner rather than frm, so the buttons update only when this form is owned by a
        /// desk.
        /// </summary>
        private void wbadmin_DocumentTitleChanged(object sender, EventArgs e)
        {
            FrmApplicationDesk desk = this.Owner as FrmApplicationDesk;
            if (desk != null)
            {
                desk.BackEnable = wbadmin.CanGoBack;
                desk.GoEnable = wbadmin.CanGoForward;
            }
        }
        /// <summary>
        /// Centres the 66-pixel loading image: for a width of 1036, Left is 518 - 33 = 485.
        /// </summary>
        private void SiteAdmin_Resize(object sender, System.EventArgs e)
        {
            webLoading.Left = Width / 2 - 33;
            webLoading.Top = Height / 2 - 33;
        }
        /// <summary>
        /// Runs on the worker thread started in SiteAdmin_Load and writes only the two long fields,
        /// touching no controls. Both version strings must be non-empty. The second comma field of
        /// each is parsed with a default of 1, so "a,12" and "b,10" give serverNum 12 and clientNum
        /// 10.
        /// </summary>
        private void InitData()
        {
            string siteVersion = string.Empty,
                tempVersion = string.Empty;
            UpgradeClass.GetVersionErrorByURL thisVersionStatus;
            long siteId = _Convert.StrToLong(PublicValue.nowSite.SiteId, -1L);
            string tempString = UpgradeClass.GetSiteServerLastVersion(out tempVersion);

            string urlString = UpgradeClass.GetRemoteWebVersion(siteId, out thisVersionStatus);
            if (!string.IsNullOrEmpty(tempString) && !string.IsNullOrEmpty(urlString))
            {
                serverNum = Shove._Convert.StrToLong(tempString.Split(',')[1], 1);
                clientNum = Shove._Convert.StrToLong(urlString.Split(',')[1], 1);
            }
        }


        private void SiteAdmin_Load(object sender, EventArgs e)
        {
            // Runs as a background thread so the version lookups do not block the UI and do not
            // keep the process alive after the forms close.
            Thread td = new Thread(new ThreadStart(InitData));
            td.IsBackground = true;
            td.Start();
        }


        /// <summary>
        /// Updates the version label from off the UI thread: BeginInvoke posts the checking text,
        /// and the final text is set with a blocking Invoke. Exceptions from either, for example
        /// once the form's handle is gone, are swallowed. Source 0 reads the remote web version.
        /// Other sources read the first row's site column from the database and return early when
        /// there are no rows, leaving the checking text in place.
        /// </summary>
        private void GetRemoteVersion()
        {
            try
            {
                this.BeginInvoke(new invoking(SetLabelText), lb_version, "服务器云网站版本：检测版本中...");
            }
            catch
            {

            }
            string version = string.Empty;
            if (site.Source == 0)
            {
                siteoption.InitializeData(site, null, 1);
                UpgradeClass.GetVersionErrorByURL thisversionstatus;
                version = UpgradeClass.GetRemoteWebVersion(site.UnifyId, out thisversionstatus);
                if (string.IsNullOrEmpty(version))
                {
                    version = AppConfig.Desk_Get_Server_Version_Error;
                }
                else
                {
                    version = "服务器云网站版本： V" + version.Split(',')[0];
                }
            }
            else
            {
                string retVersion = string.Empty;
                DataTable dat_tornenia = PublicFunction.DB_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), out retVersion);
                if (dat_tornenia == null || dat_tornenia.Rows.Count == 0) return;
                version = "服务器云网站版本：" + dat_tornenia.Rows[0]["site"].ToString().Split(',')[0];
            }
            try
            {
                this.Invoke(new invoking(SetLabelText), lb_version, version);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Signature used to marshal SetLabelText onto the UI thread.
        /// </summary>
        private delegate void invoking(Label sender, string version);
        private void SetLabelText(Label sender, string version)
        {
            sender.Text = version;
        }

        /// <summary>
        /// Plain GET that reads the whole response as UTF-8. Any exception yields an empty string,
        /// so callers cannot tell a failure from an empty page.
        /// </summary>
        public static string GetURlHTML(string Url)
        {
            string StrTemp = "";
            try
            {
                StreamReader objSR = null;
                Encoding encoding = System.Text.Encoding.UTF8;
                System.Net.HttpWebRequest httpWebRequest = null;
                System.Net.WebResponse webResponse = null;
                httpWebRequest = (System.Net.HttpWebRequest)(System.Net.WebRequest.Create(Url));
                httpWebRequest.ContentType = "text/html;charset=UTF-8";
                httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/48.0.2564.97 Safari/537.36";

                webResponse = httpWebRequest.GetResponse();
                objSR = new StreamReader(webResponse.GetResponseStream(), encoding);
                StrTemp = objSR.ReadToEnd();

                objSR.Close();
                webResponse.Close();
            }
            catch (Exception)
            {
                return "";
            }
            return StrTemp;
        }

        /// <summary>
        /// Script-callable fetch limited to absolute http or https URLs on the same host as the
        /// page now in wbadmin. Anything else, or any exception, returns an empty string.
        /// </summary>
        public string GetContentFromUrl(string _requestUrl)
        {
            try
            {
                string htmlContent = " ";
                Uri target;
                if (!Uri.TryCreate(_requestUrl, UriKind.Absolute, out target)
                    || (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
                    || wbadmin.Url == null
                    || !string.Equals(target.Host, wbadmin.Url.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return "";
                }
                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_requestUrl);
                request.Method = "GET";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/48.0.2564.97 Safari/537.36";
                System.Net.WebResponse wr = request.GetResponse();
                //估计服务器使用gzb,gb2312编码所以输出为问号，如果时utf-8，则显示正常
                StreamReader sr = new StreamReader(wr.GetResponseStream(), System.Text.Encoding.GetEncoding("gb2312"));
                htmlContent = sr.ReadToEnd();
                wr.Close();
                sr.Close();
                return htmlContent;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Both link labels open the same command window through siteoption.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (siteoption != null)
            {
                siteoption.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
            }
        }

        /// <summary>
        /// These counters span the form's whole life, since nothing in this class resets them. They
        /// allow at most 10 error retries and, in local mode, 3 automatic submissions.
        /// </summary>
        private int ErrorTimes = 0;
        private int SubmitTimes = 0;
        private void wbadmin_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Every completion ends progress tracking first, before any resubmission or retry
            // starts a new load.
            this.shove_ProState1.Visible = false;
            webLoading.Visible = false;
            lastProcess = 0;
            processTimer.Stop();
            // The condition reads as (local and fewer than 3 submissions) or server, so a server
            // page that keeps asking is submitted on every completion. Thread.Sleep blocks the UI
            // thread for 50 ms before submitting.
            if (wbadmin.DocumentText.IndexOf("document.submitForm.submit()") >= 0 && (IsServer == false && SubmitTimes < 3 || IsServer == true))
            {
                Thread.Sleep(50);
                SubmitTimes++;
                SubmitForm();
            }
            //阻止内网iis本身加载站点没有启动发生的特殊情况，需要重新启动站点
            if (wbadmin.DocumentText.IndexOf("工程文件不存在") >= 0 && ErrorTimes < 10 && wbadmin.Url.ToString().ToLower().IndexOf("/error.aspx?") >= 0)
            {
                // Reached only when the page text matches, the URL contains /error.aspx?, and
                // fewer than 10 retries have occurred. The project path adds a backslash only when
                // one is missing: "D:\sites" with "demo" gives "D:\sites\demo.ienproj". siteUrl is
                // passed by reference, and on success the form is posted to its resulting value.
                ErrorTimes++;
                string siteUrl = site.Url;
                if (PublicFunction.ClientSiteDataManager(ref siteUrl, "", site.UnifyId, site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".ienproj" : site.DirectoryPath + "\\" + site.Name + ".ienproj", PublicValue.currentLoginedUser.ID))
                {
                    PublicFunction.VirSubmitFormToWebBrowser(wbadmin, siteUrl);
                }
            }
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (siteoption != null)
            {
                siteoption.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
            }
        }

    }
}
