/*
 * Hosts a site's admin pages in an embedded browser that page scripts can call back into, because
 * the form is COM-visible and set as the browser's scripting object. The constructor decides
 * whether to post a login form or navigate directly. For a localhost URL it checks the site's
 * local builder version; otherwise it fetches the remote version. Browser progress events drive a
 * progress bar and the shared progress-state control, and processTimer hides that control when
 * loading stalls. DocumentCompleted resets the loading UI, auto-submits pages that carry a submit
 * script, and retries after a missing-project error page, with counters capping each retry path.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using System.Net;
using Shove;
using System.Drawing;
using System.IO;
using System.Threading;
using SolteVex.Business;
using SolteVex.PublicClass;
using System.Data;
using System.Runtime.InteropServices;

namespace SolteVex
{
    [ComVisible(true)]
    public partial class FrmDeskSiteAdmin : Form
    {
        /// <summary>
        /// Copy, paste and cut menu, attached to the browser in place of its own context menu; each
        /// item runs the matching editing command on the current document.
        /// </summary>
        ContextMenuStrip cms2 = null;
        /// <summary>
        /// Ticks every 5 seconds once the first progress value arrives, checking whether loading
        /// has stalled.
        /// </summary>
        System.Windows.Forms.Timer processTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Progress value seen at the previous check; 0 means no check is running, and resetting it
        /// to 0 lets the next progress event restart the timer.
        /// </summary>
        int lastProcess = 0;
        private Sites site;
        private bool IsServer;
        SiteOptionHelp siteoption = new SiteOptionHelp();
        /// <summary>
        /// Counts reloads triggered by the missing-project error page, capped at 10.
        /// </summary>
        private int ErrorTimes = 0;
        /// <summary>
        /// Counts automatic form submissions, capped at 3 when not in server mode.
        /// </summary>
        private int SubmitTimes = 0;

        public FrmDeskSiteAdmin(string url, Sites sites, bool isserver,FrmApplicationDesk frm_desk)
        {
            // The progress-state control belongs to the owning desk form, so every progress change
            // here also shows on that form.
            this.shove_ProState1 = frm_desk.shove_ProState1;

            cms2 = new ContextMenuStrip();
            cms2.Items.Add("复制", global::SolteVex.Properties.Resources.复制, new EventHandler(OnCopy));
            cms2.Items.Add("粘贴", global::SolteVex.Properties.Resources.粘贴, new EventHandler(OnPaste));
            cms2.Items.Add("剪切", global::SolteVex.Properties.Resources.剪切, new EventHandler(OnCut));

            InitializeComponent();
            Load += new EventHandler(SiteAdmin_Load);
            Resize += new EventHandler(SiteAdmin_Resize);

            site = sites;
            IsServer = isserver;
            lbserver.Visible = IsServer;
            lb_version.Visible = IsServer;
            label_client.Visible = !IsServer;
            linkLabel1.Visible = false;
            wbadmin.ContextMenuStrip = cms2;
            wbadmin.IsWebBrowserContextMenuEnabled = AppConfig.App_Debug_IsShow_Menu;
            wbadmin.ProgressChanged += new WebBrowserProgressChangedEventHandler(wbadmin_ProgressChanged);

            wbadmin.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbadmin_DocumentCompleted);
            wbadmin.DocumentTitleChanged += new EventHandler(wbadmin_DocumentTitleChanged);
            wbadmin.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;

            processTimer.Tick += new System.EventHandler(processTimer_Tick);
            processTimer.Interval = 5000;
            // Lets page JavaScript call this form's public methods, such as SubmitForm and
            // GetContentFromUrl, through window.external.
            wbadmin.ObjectForScripting = this;

            try
            {
                //http://localhost:11111/admin/Default.aspx?
                if (url.Contains("localhost:"))
                {
                    // The second comma-separated field of the version is parsed, with 48 used if
                    // parsing fails; 47 or 46 means posting the form and returning without the
                    // plain Navigate call.
                    if (Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1], 48) == 47 || Shove._Convert.StrToInt(site.SiteBuilderVersion.Split(',')[1], 48) == 46)
                    {
                        PublicFunction.VirSubmitFormToWebBrowser(wbadmin, url);
                        return;
                    }
                }
                else
                {
                    // For remote sites the version comes from the server by UnifyId; an empty
                    // result or an error falls through to direct navigation.
                    UpgradeClass.GetVersionErrorByURL error = UpgradeClass.GetVersionErrorByURL.NONE;
                    string serverVersion = UpgradeClass.GetRemoteWebVersion(site.UnifyId, out error);
                    if (string.IsNullOrEmpty(serverVersion) || error != UpgradeClass.GetVersionErrorByURL.NONE)
                    {
                        //获取服务器信息异常，按照客户端逻辑处理
                    }
                    else if (Shove._Convert.StrToInt(serverVersion.Split(',')[1], 48) == 47 || Shove._Convert.StrToInt(serverVersion.Split(',')[1], 48) == 46)
                    {
                        PublicFunction.VirSubmitFormToWebBrowser(wbadmin, url);
                        return;
                    }
                }
            }
            catch
            {
            }
            if (!url.ToLower().StartsWith("http://") && !url.ToLower().StartsWith("https://"))
            {
                if (site.Url.StartsWith("https://"))
                {
                    url = string.Format("https://{0}", url);
                }
                else
                {
                    url = string.Format("http://{0}", url);
                }
            }
            // Also reached when any version check above throws, for example when the version
            // string has no comma.
            wbadmin.Navigate(url);
        }

        /// <summary>
        /// Compares against fractions of the control's width: for width 200, a previous value of at
        /// least 20 while GoWidth is still below 120 hides the control and stops the timer;
        /// otherwise the current GoWidth is stored for the next tick.
        /// </summary>
        private void processTimer_Tick(object sender, EventArgs e)
        {
            if (lastProcess >= this.shove_ProState1.Size.Width * 0.1 && shove_ProState1.GoWidth < this.shove_ProState1.Size.Width * 0.6)
            {
                this.shove_ProState1.Visible = false;
                processTimer.Stop();
            }
            else
                lastProcess = shove_ProState1.GoWidth;
        }

        public void testJS()
        {
            MessageBox.Show("JS调用WinForm");
            SubmitForm();
        }

        /// <summary>
        /// Calls a page-level script function named "submit"; any failure is shown to the user in a
        /// message box.
        /// </summary>
        public void SubmitForm()
        {
            try
            {
                wbadmin.Document.InvokeScript("submit");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Both branches update the bar the same way; only the other branch also hides the loading
        /// indicator once the URL is no longer about:blank.
        /// </summary>
        void wbadmin_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            if (((WebBrowser)sender).Url.ToString().ToLower().Contains("/default.aspx") && ((WebBrowser)sender).Url.ToString().ToLower().Contains("tt"))
            {
                if (e.CurrentProgress > 0 && e.MaximumProgress > 0)
                {
                    this.cfproBar.Maximum = Convert.ToInt32(e.MaximumProgress);
                    // PerformStep adds Step to Value, and the reported current progress is used as
                    // the step.
                    this.cfproBar.Step = Convert.ToInt32(e.CurrentProgress);
                    this.cfproBar.PerformStep();
                    // GoWidth becomes a percentage of the reported maximum: current 300 of 1000
                    // gives 30.
                    shove_ProState1.GoWidth = cfproBar.Step * 100 / cfproBar.Maximum;
                    // The first progress event of a load starts the stall timer.
                    if (lastProcess == 0)
                    {
                        lastProcess = shove_ProState1.GoWidth;
                        processTimer.Start();
                    }
                    // Hides the loading indicator once progress exceeds five sevenths of the
                    // maximum, computed with integer division: a maximum of 700 hides it above
                    // 500.
                    if (e.CurrentProgress > e.MaximumProgress * 5 / 7)
                    {
                        webLoading.Visible = false;
                    }

                }
                else if (wbadmin.ReadyState == WebBrowserReadyState.Complete)
                {
                    cfproBar.Visible = false;
                    shove_ProState1.GoWidth = 0;
                    shove_ProState1.Visible = false;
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
                    shove_ProState1.GoWidth = cfproBar.Step * 100 / cfproBar.Maximum;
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
                else if (wbadmin.ReadyState == WebBrowserReadyState.Complete)
                {
                    cfproBar.Visible = false;
                    shove_ProState1.GoWidth = 0;
                    shove_ProState1.Visible = false;
                    lastProcess = 0;
                    processTimer.Stop();
                }
                if (wbadmin.Url.ToString().ToLower() != "about:blank")
                {
                    webLoading.Visible = false;
                }
            }
        }



        private void OnCopy(object sender, EventArgs e)
        {
            wbadmin.Document.ExecCommand("Copy", false, null);
        }

        private void OnPaste(object sender, EventArgs e)
        {
            wbadmin.Document.ExecCommand("Paste", false, null);
        }

        private void OnCut(object sender, EventArgs e)
        {
            wbadmin.Document.ExecCommand("Cut", false, null);
        }

        /// <summary>
        /// Keeps the owner's back and forward buttons in step with the browser history on each
        /// title change.
        /// </summary>
        private void wbadmin_DocumentTitleChanged(object sender, EventArgs e)
        {
            FrmApplicationDesk frm_desk = this.Owner as FrmApplicationDesk;
            if (frm_desk != null)
            {
                frm_desk.BackEnable = wbadmin.CanGoBack;
                frm_desk.GoEnable = wbadmin.CanGoForward;
            }
        }

        /// <summary>
        /// Centres the loading indicator with a 33-pixel offset, so a 900x600 form places it at
        /// (417, 267).
        /// </summary>
        private void SiteAdmin_Resize(object sender, EventArgs e)
        {
            webLoading.Left = this.Width / 2 - 33;
            webLoading.Top = this.Height / 2 - 33;
        }

        private void SiteAdmin_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Delegate signature used to marshal label updates onto the UI thread.
        /// </summary>
        private delegate void invoking(Label sender, string version);

        /// <summary>
        /// 获取远程版本信息
        /// </summary>
        private void GetRemoteVersion()
        {

            // The placeholder is posted without waiting; exceptions are swallowed, for example
            // when the window handle does not yet exist.
            try
            {
                this.BeginInvoke(new invoking(SetLabelText), new object[] { lb_version, "服务器云网站版本：检测版本中..." });

            }
            catch { }
            string version = string.Empty;
            // Sources 0 and 2 read the version from the upgrade service and display its first
            // comma field prefixed with "V"; an empty reply shows the configured error text.
            if (site.Source == 0 || site.Source == 2)
            {
                siteoption.InitializeData(site, null, 1);
                UpgradeClass.GetVersionErrorByURL error = UpgradeClass.GetVersionErrorByURL.NONE;
                version = UpgradeClass.GetRemoteWebVersion(site.UnifyId, out error);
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
                CloudBusinessLogic cloudBLL = new CloudBusinessLogic();
                string siseidstring = string.Empty;
                // Other sources query by PublicValue.nowSite's id rather than this form's site,
                // using -1 when the id does not parse.
                DataTable dt = cloudBLL.Cloud_Get_TorneniaVersion(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), ref siseidstring);
                // With no rows the method returns early, so the label keeps the "checking"
                // placeholder.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                else
                {
                    version = "服务器云网站版本：" + dt.Rows[0]["site"].ToString().Split(',')[0];
                }
            }
            // Invoke blocks until the label is set on the UI thread.
            try
            {
                this.Invoke(new invoking(SetLabelText), new object[] { lb_version, version });

            }
            catch { }
        }

        private void SetLabelText(Label sender, string version)
        {
            sender.Text = version;
        }

        /// <summary>
        /// 获取指定Url网页的HTML
        /// </summary>
        /// <param name="Url">网页的地址</param>
        /// <returns>HTML </returns>
        public static string GetURlHTML(string Url)
        {
            // Reads the whole response as UTF-8 and returns an empty string on any failure.
            string strRet = "";
            try
            {
                System.IO.StreamReader sr = null;
                System.Text.Encoding encode = System.Text.Encoding.UTF8;
                System.Net.WebRequest objrequest = null;
                System.Net.WebResponse objresponse = null;
                objrequest = System.Net.WebRequest.Create(Url);
                objresponse = objrequest.GetResponse();
                sr = new System.IO.StreamReader(objresponse.GetResponseStream(), encode);
                strRet = sr.ReadToEnd();
                sr.Close();
                objresponse.Close();
            }
            catch (Exception)
            {
                return "";
            }
            return strRet;
        }

        public string GetContentFromUrl(string _requestUrl)
        {
            try
            {
                string strRet = " ";
                Uri target;
                // Only absolute http or https URLs on the same host as the page currently shown
                // are fetched; anything else, or a browser with no page, yields an empty string.
                if (!Uri.TryCreate(_requestUrl, UriKind.Absolute, out target)
                    || (target.Scheme != Uri.UriSchemeHttp && target.Scheme != Uri.UriSchemeHttps)
                    || wbadmin.Url == null
                    || !string.Equals(target.Host, wbadmin.Url.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return "";
                }
                System.Net.HttpWebRequest hwr = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(_requestUrl);
                hwr.Method = "GET";
                System.Net.WebResponse response = hwr.GetResponse();
                // The response body is decoded as GB2312, unlike GetURlHTML, which uses UTF-8.
                System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("gb2312"));
                strRet = sr.ReadToEnd();
                response.Close();
                sr.Close();
                return strRet;
            }
            catch
            {
                return "";
            }

        }
        /// <summary>
        /// Both link labels open the same command-selection window through the site option helper.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (siteoption != null)
            {
                siteoption.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
            }
        }

        /// <summary>
        /// Every completed document clears the progress UI and resets lastProcess, so the next load
        /// restarts stall detection.
        /// </summary>
        private void wbadmin_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.shove_ProState1.Visible = false;
            webLoading.Visible = false;
            lastProcess = 0;
            processTimer.Stop();

            // Pages containing the submitForm script are resubmitted after a 50 ms pause on the UI
            // thread; server mode has no limit, clients stop after 3 submissions.
            if (wbadmin.DocumentText.IndexOf("document.submitForm.submit()") >= 0 && ((!IsServer && SubmitTimes < 3) || IsServer))
            {
                Thread.Sleep(50);
                SubmitTimes++;
                this.SubmitForm();
            }

            //工程文件不存在：/error.aspx?err=3
            if (wbadmin.DocumentText.IndexOf("工程文件不存在") >= 0 && ErrorTimes < 10 && wbadmin.Url.ToString().ToLower().IndexOf("/error.aspx?") >= 0)
            {
                // After the missing-project error page (checked both by text and by an
                // /error.aspx? URL), the site data is rebuilt from the .ienproj file.
                ErrorTimes++;
                string tempvir = site.Url;

                // The project path is built from the directory plus the site name, adding a
                // backslash only when missing; on success the URL passed by ref is posted back
                // into the browser.
                if (PublicFunction.ClientSiteDataManager(ref tempvir, "", site.UnifyId,
                    site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".ienproj" : site.DirectoryPath + "\\" + site.Name + ".ienproj",
                    PublicValue.currentLoginedUser.ID))
                {
                    PublicFunction.VirSubmitFormToWebBrowser(wbadmin, tempvir);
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
