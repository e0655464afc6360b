/*
 * Shows a web page in an embedded WebBrowser and exposes the form to page script, so the page can
 * call the public methods here to run site operations, check for upgrades and move the desk's
 * history back or forward. Both constructors navigate first, then set up the browser and attach
 * handlers. On Load a background thread fetches the server and site version numbers that
 * CheckUpdate later compares. Popup requests are caught in browseISV_NewWindow, which takes a link
 * from cookies, the active element or the status text and usually loads it in this same browser
 * instead of a new window. When a desk form is given, it receives progress and back/forward state
 * updates.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Windows.Forms;
using Shove;
using System.Runtime.InteropServices;
using SolteVex.PublicClass;
using SolteVex.Web.UI.WebControls;
using SolteVex.ManageWebsite;

namespace SolteVex.SystemForms
{
    [ComVisible(true)]
    public partial class FrmISVBrowse : Form
    {
        /// <summary>
        /// Stays null when the one-argument constructor is used; most handlers check for null
        /// before touching it.
        /// </summary>
        FrmApplicationDesk frm = null;
        /// <summary>
        /// URL passed to the constructor; BeginCatch navigates to it again.
        /// </summary>
        private string Url = string.Empty;
        /// <summary>
        /// Site found by the last OperationItem call; SiteHelp is given this same instance through
        /// InitializeData.
        /// </summary>
        Sites site;
        /// <summary>
        /// Both numbers stay 0 until InitData has set them, so CheckUpdate returns "0" until then.
        /// </summary>
        private long serverNum;//服务器端最高版本。（修补包）
        private long clientNum;//最后更新修补包。
        /// <summary>
        /// Reinitialised with the current site, desk and currType on every OperationItem call, so
        /// it always acts on the site looked up last.
        /// </summary>
        SiteOptionHelp SiteHelp = new SiteOptionHelp();
        int currType = 1;//0 为服务器，1为本地

        private delegate void MethodThread(string url);

        /// <summary>
        /// ObjectForScripting is set to this form, and the class is ComVisible, so page script can
        /// call public members such as OperationItem, CheckUpdate, Back and Forward.
        /// </summary>
        public FrmISVBrowse(string url)
        {
            this.Url = url;
            InitializeComponent();

            try
            {
                this.browseISV.Navigate(url);
                this.browseISV.IsWebBrowserContextMenuEnabled = false;
                try
                {
                    // Any exception from this setter is ignored, so the remaining setup still
                    // runs.
                    this.browseISV.AllowWebBrowserDrop = false;
                }
                catch
                {
                }
                this.browseISV.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;

                this.browseISV.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.browseISV_ProgressChanged);
                this.browseISV.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.browseISV_DocumentCompleted);
                this.browseISV.CanGoBackChanged += new EventHandler(this.browseISV_CanGoBackChanged);
                this.browseISV.CanGoForwardChanged += new EventHandler(this.browseISV_CanGoForwardChanged);
                this.Load += new EventHandler(this.SiteAdmin_Load);
                this.browseISV.ObjectForScripting = this;
            }
            catch (Exception oErr)
            {
                // Setup errors are shown in full rather than thrown, so the form is still created
                // even when setup fails.
                MessageBox.Show(oErr.ToString());
            }
        }

        /// <summary>
        /// Same setup as the other constructor, but with a desk to receive loading, back/forward
        /// and hosted-form updates.
        /// </summary>
        public FrmISVBrowse(string url, FrmApplicationDesk desk)
        {
            frm = desk;
            this.Url = url;
            InitializeComponent();
            try
            {
                this.browseISV.Navigate(url);
                this.browseISV.IsWebBrowserContextMenuEnabled = false;
                try
                {
                    this.browseISV.AllowWebBrowserDrop = false;
                }
                catch
                {
                }
                this.browseISV.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;
                this.browseISV.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.browseISV_ProgressChanged);
                this.browseISV.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.browseISV_DocumentCompleted);
                this.browseISV.CanGoBackChanged += new EventHandler(this.browseISV_CanGoBackChanged);
                this.browseISV.CanGoForwardChanged += new EventHandler(this.browseISV_CanGoForwardChanged);
                this.browseISV.ObjectForScripting = this;
                this.Load += new EventHandler(this.SiteAdmin_Load);
            }
            catch (Exception oErr)
            {
                MessageBox.Show(oErr.ToString());
            }
        }
        /**
         * 初始化数据
         */
        private void InitData()
        {
            // Runs on the background thread started in SiteAdmin_Load and sets the two version
            // numbers only when both lookups return non-empty strings.
            SolteVex.PublicClass.UpgradeClass.GetVersionErrorByURL oErr;

            string lastVersion = string.Empty;
            // PublicValue.nowSite.SiteId must hold a numeric string here; long.Parse throws
            // otherwise.
            long SiteId = long.Parse(PublicValue.nowSite.SiteId);

            string ServerV = SolteVex.PublicClass.UpgradeClass.GetSiteServerLastVersion(out lastVersion);

            string remoteWebVersion = SolteVex.PublicClass.UpgradeClass.GetRemoteWebVersion(SiteId, out oErr);

            if (!string.IsNullOrEmpty(ServerV) && (!string.IsNullOrEmpty(remoteWebVersion)))
            {
                // The number is read from the second comma-separated field. For example, "a,12"
                // from the server and "b,10" from the site give serverNum 12 and clientNum 10, so
                // CheckUpdate returns "1".
                this.serverNum = Shove._Convert.StrToLong(ServerV.Split(new char[] { ',' })[1], 1L);
                this.clientNum = Shove._Convert.StrToLong(remoteWebVersion.Split(new char[] { ',' })[1], 1L);
            }
        }


        private void SiteAdmin_Load(object sender, System.EventArgs e)
        {
            // The version lookups run off the UI thread so the form stays responsive. As a
            // background thread, it does not keep the process alive at exit.
            new System.Threading.Thread(new System.Threading.ThreadStart(InitData)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Called from page script. Returns -1 when the site is not found for the logged-in user,
        /// or when transfer details are incomplete. Returns 0 otherwise, including for unknown cmd
        /// values and for operations that threw. cmd is compared against the integer values of
        /// SiteOptionHelp.SiteMenuCmd.
        /// </summary>
        public long OperationItem(long site_id, int cmd)
        {
            site = Sites.GetSiteInformationByUnifyId(site_id, PublicValue.currentLoginedUser.ID);

            if (site == null)
            {
                ShoveMessageBox msg = new ShoveMessageBox("获取网站信息失败，站点不存在!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                msg.ShowDialog();
                return -1;
            }

            try
            {
                // Must run before the switch so each SiteHelp call works on this site, desk and
                // mode.
                SiteHelp.InitializeData(site, frm, currType);
                switch (cmd)
                {
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_SERVER_DATA:
                        SiteHelp.SiteServerData();
                        break;

                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_LOCAL_DATA:
                        SiteHelp.SiteLocalData();
                        break;

                    //传输站点文件
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_TRANSFER:
                        //判断站点信息是否完整
                        if (site == null || site.DirectoryPath.Trim() == "" || site.FtpIp.Trim() == ""
                            || site.FtpUser.Trim() == "" || site.FtpPass.Trim() == ""
                            || site.FtpPort.ToString().Trim() == "")
                        {
                            // The message gets one line for each empty path, IP, user or password
                            // field. FtpPort is part of the check above but adds no line of its
                            // own.
                            string strmessage = "";
                            if (site.DirectoryPath.Trim() == "")
                            {
                                strmessage = "网站信息不完整，网站路径不能为空。\r\n";
                            }
                            if (site.FtpIp.Trim() == "")
                            {
                                strmessage += "FTP 信息不完整，IP未填写。\r\n";
                            }
                            if (site.FtpUser.Trim() == "")
                            {
                                strmessage += "FTP 信息不完整，用户名不能为空。\r\n";
                            }
                            if (site.FtpPass.Trim() == "")
                            {
                                strmessage += "FTP 信息不完整，密码不能为空。\r\n";
                            }

                            // The first argument is the message body and the second is the dialog
                            // title.
                            ShoveMessageBox msgbox = new ShoveMessageBox(strmessage, "系统提示，网站信息不完整。\r\n", MessageBoxButtons.OK);
                            msgbox.ShowDialog();

                            //打开编辑窗口
                            SiteHelp.SiteInformation(true);
                            return -1;
                        }
                        SiteHelp.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
                        break;

                    //修改站点属性
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_SITEINFOMATION:
                        SiteHelp.SiteInformation(false);
                        break;

                    //设计站点
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_DESIGN:
                        // Only sites with Source 1 open the design page inside the desk;
                        // SiteHelp.SiteDesign below still runs for every site.
                        if (site != null && site.Source == 1)
                        {
                            string strUrl = AppConfig.DesignUrl;
                            if (string.IsNullOrEmpty(strUrl))
                            {
                                strUrl = "http://design.example/Account/GeteWay.aspx";
                            }
                            // The gateway gets a single p parameter: the encrypted text
                            // "userId,siteId". For example, user 5 and site 9 encrypt "5,9".
                            strUrl = string.Format("{0}?p={1}", strUrl, PublicFunction.EncryptString(string.Format("{0},{1}", PublicValue.currentLoginedUser.ID, PublicValue.nowSite.SiteId)));

                            // The IE-based form is used when configured or on Windows XP;
                            // otherwise the Cef form is used. In both cases the new form is
                            // embedded borderless in the desk's p_Main.
                            if (AppConfig.IsApplyBrowserIE || AppConfig.IsWindowsXP)
                            {
                                // The local frm hides the desk field of the same name, so this.frm
                                // is used to reach the desk.
                                FrmISVBrowse frm = new FrmISVBrowse(strUrl, this.frm);
                                frm.FormBorderStyle = FormBorderStyle.None;
                                frm.Dock = DockStyle.Fill;
                                frm.TopLevel = false;
                                frm.Tag = "web";
                                this.frm.p_Main.Controls.Add(frm);
                                this.frm.LoadAppForm(frm);
                            }
                            else
                            {
                                FrmCefBrowse frm = new FrmCefBrowse(this.frm, strUrl);
                                frm.FormBorderStyle = FormBorderStyle.None;
                                frm.Dock = DockStyle.Fill;
                                frm.TopLevel = false;
                                frm.Tag = "web";
                                this.frm.p_Main.Controls.Add(frm);
                                this.frm.LoadAppForm(frm);
                            }
                        }
                        SiteHelp.SiteDesign();
                        break;

                    //打包站点
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_TRANSFER_MENU:
                        SiteHelp.SiteTranfer();
                        break;

                    //浏览站点
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_VIEW:
                        SiteHelp.SiteViewInBrowser();
                        break;
                    //访问权限
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_VISITRIGHT:
                        FrmPopupPermissionlist visitRightFrm = new FrmPopupPermissionlist(site);
                        visitRightFrm.ShowDialog();
                        break;
                    //站点配置
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_SERVICE:
                        // The service settings dialog receives only the site's UnifyId and is
                        // owned by this form.
                        FrmPopupServiceSet frmService = new FrmPopupServiceSet(site.UnifyId);
                        frmService.ShowDialog(this);
                        break;
                    //升级
                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_UPDATE:
                        UpDate_System();
                        break;

                    case (int)SiteOptionHelp.SiteMenuCmd.STANDARD_SITE_UPLOAD:
                        break;
                }
            }
            catch (System.Exception oErr)
            {
                // Exceptions are logged, not shown, and the method still returns 0.
                PublicFunction.Record("操作站点", "异常信息:" + oErr.Message);
            }

            return 0;
        }

        /// <summary>
        /// Looks up the site from the globally selected PublicValue.nowSite, not from the site
        /// passed to OperationItem. Source 0 or 2 runs FtpHelper.UpProjectVersionToString and then
        /// FrmUpgradeFirst. Source 1 runs TorneniaUpgradeFirst. Any other Source does nothing.
        /// </summary>
        private void UpDate_System()
        {
            Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox msgbox = new ShoveMessageBox("请在左上角选择需要升级的网站!", "系统提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                msgbox.ShowDialog(this);
                return;
            }
            try
            {
                if (site.Source == 0 || site.Source == 2)
                {
                    FtpHelper.UpProjectVersionToString(ref site);
                    FrmUpgradeFirst frmUpgradeFirst = new FrmUpgradeFirst();
                    frmUpgradeFirst.ShowDialog(this);
                }
                else if (site.Source == 1)
                {
                    TorneniaUpdate.TorneniaUpgradeFirst frmUpgradeFirst = new TorneniaUpdate.TorneniaUpgradeFirst();
                    frmUpgradeFirst.ShowDialog(this);
                }
            }
            catch
            {
                // Any failure in either path ends with the same generic failure dialog.
                ShoveMessageBox msgbox = new ShoveMessageBox("升级失败!,请联系管理员", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                msgbox.ShowDialog(this);
                return;
            }
        }

        /// <summary>
        /// 升级选项
        /// </summary>
        /// <returns></returns>
        public string CheckUpdate()
        {
            // Returns a string for page script. The result is "1" only when the server number is
            // strictly greater, so equal numbers, or both still 0, give "0".
            if (serverNum > clientNum)
            {
                return "1";//需要升级
            }
            else
            {
                return "0";//不需要升级
            }
        }

        /// <summary>
        /// Called from page script. History moves go through the desk, so without a desk this does
        /// nothing.
        /// </summary>
        public void Forward()
        {
            if (frm != null)
                frm.Forward();
        }

        public void Back()
        {
            if (frm != null)
                frm.Back();
        }

        /// <summary>
        /// Repeats the constructor's browser setup and loads Url again, but only when Url is
        /// non-empty.
        /// </summary>
        private void BeginCatch()
        {
            if (!string.IsNullOrEmpty(Url))
            {
                this.browseISV.Navigate(Url);
                this.browseISV.IsWebBrowserContextMenuEnabled = false;
                try
                {
                    this.browseISV.AllowWebBrowserDrop = false;
                }
                catch
                {
                }
                this.browseISV.ScriptErrorsSuppressed = AppConfig.HideBrowserErrorMenu;

                this.browseISV.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.browseISV_ProgressChanged);
                this.browseISV.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.browseISV_DocumentCompleted);
            }
        }

        private void browseISV_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // ProgressChanged fires many times during a load; the desk's loading animation is
            // hidden only once the whole document reports Complete.
            if (browseISV.ReadyState == WebBrowserReadyState.Complete && this.frm != null)
            {
                this.frm.shovegif1.Visible = false;
            }
        }

        private void browseISV_CanGoBackChanged(object sender, System.EventArgs e)
        {
            // Copies the browser's history state to the desk's back button.
            if (this.frm != null)
                this.frm.BackEnable = this.browseISV.CanGoBack;
        }

        private void browseISV_CanGoForwardChanged(object sender, System.EventArgs e)
        {
            // Copies the browser's history state to the desk's forward button.
            if (this.frm != null)
                this.frm.GoEnable = this.browseISV.CanGoForward;
        }

        private void browseISV_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)//网页加载完成之后触发的事件  
        {
            try
            {
                // DocumentCompleted can fire before the top document is complete, for example per
                // frame. Here the loading animation is hidden only if the browser is also no
                // longer busy.
                if (browseISV.ReadyState != WebBrowserReadyState.Complete)
                {
                    if (!browseISV.IsBusy)
                    {
                        this.frm.shovegif1.Visible = false;
                    }
                    return;
                }
                string strUrl = this.browseISV.Url.ToString();
                // IndexOf greater than 0 means the path appears after the start of the URL. On
                // that page the page's own IsWebBrowser script function is invoked.
                if (strUrl.IndexOf("/Account/PayDetails.aspx") > 0)
                {
                    browseISV.Document.InvokeScript("IsWebBrowser");
                    return;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 读取Cookie并返回URL
        /// </summary>
        /// <param name="mBrowser"></param>
        /// <param name="mUrlCmd"></param>
        /// <param name="mCookieName"></param>
        /// <returns></returns>
        private string UrlReplace(WebBrowser mBrowser, string mUrlCmd, string mCookieName)
        {
            try
            {
                // The cookie is overwritten with an empty value before its link is returned. An
                // emptied managehref or releasedhref cookie is then skipped by the length checks
                // in UrlInManage.
                AppConfig.InternetSetCookie(mBrowser.Url.ToString(), mCookieName, "");
                string url = mUrlCmd.Replace(mCookieName + "=", "");
                if (!url.StartsWith("http://"))
                {
                    string _Url = mBrowser.Url.ToString();
                    _Url = _Url.Replace("http://", "");
                    _Url = _Url.Substring(0, _Url.IndexOf('/'));
                    _Url = "http://" + AppConfig.PathCombine(_Url, url, true);
                    return _Url;
                }
                return url;
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// 读取Cookie内容进行操作并返回新建窗口是否存在
        /// </summary>
        /// <param name="mBrowser"></param>
        /// <param name="mUrl"></param>
        /// <param name="IsOpenNewWindow"></param>
        /// <returns></returns>
        private bool UrlInManage(WebBrowser mBrowser, ref string mUrl, ref string IsOpenNewWindow)
        {
            // Scans the document's cookies in order, and the first recognised link cookie wins. It
            // returns true with mUrl set when a link is found. For isopennewwindow it sets
            // IsOpenNewWindow to "true" and returns false. It returns false when nothing matches
            // or on any exception.
            try
            {
                string Cname = "";
                string Curl = "";
                string[] Cookies = mBrowser.Document.Cookie.Split(';');
                if (Cookies == null)
                {
                    return false;
                }
                foreach (string mCookieName in Cookies)
                {
                    if (!string.IsNullOrEmpty(mCookieName))
                    {
                        // Each entry is trimmed and URL-decoded before matching. For example,
                        // "designhref=%2FA%2Fb.aspx" becomes "designhref=/A/b.aspx".
                        Cname = HttpUtility.UrlDecode(mCookieName.Trim());
                        if (Cname.StartsWith("managehref="))
                        {
                            // 11 is the length of "managehref=", so a cookie with an empty value
                            // is skipped and the scan goes on.
                            if (Cname.Length == 11)
                            {
                                continue;
                            }
                            else
                            {
                                Curl = UrlReplace(mBrowser, Cname, "managehref");
                                mUrl = Curl;
                                return true;
                            }
                        }
                        else if (Cname.StartsWith("viewhref="))
                        {
                            Curl = UrlReplace(mBrowser, Cname, "viewhref");
                            mUrl = Curl;
                            return true;
                        }
                        else if (Cname.StartsWith("designhref="))
                        {
                            Curl = UrlReplace(mBrowser, Cname, "designhref");
                            mUrl = Curl;
                            return true;
                        }
                        else if (Cname.StartsWith("releasedhref="))
                        {
                            // 13 is the length of "releasedhref=", so an empty value is skipped
                            // like an empty managehref.
                            if (Cname.Length == 13)
                            {
                                continue;
                            }
                            else
                            {
                                Curl = UrlReplace(mBrowser, Cname, "releasedhref");
                                mUrl = Curl;
                                return true;
                            }
                        }
                        else if (Cname.StartsWith("managehref="))
                        {
                            Curl = UrlReplace(mBrowser, Cname, "managehref");
                            mUrl = Curl;
                            return true;
                        }
                        else if (Cname.StartsWith("releasedhref="))
                        {
                            Curl = UrlReplace(mBrowser, Cname, "releasedhref");
                            mUrl = Curl;
                            return true;
                        }
                        else if (Cname.ToLower().StartsWith("isopennewwindow="))
                        {
                            IsOpenNewWindow = "true";
                            return false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        private void browseISV_NewWindow(object sender, CancelEventArgs e)//新建窗口事件      
        {
            // Checks are made in order. A link cookie loads the link here. Several listed pages
            // and links, and links whose status text matches the listed domain or the configured
            // pay URL, let the popup open. Any other case loads href or the status text here.
            // Every path that does not return early, including exceptions, ends by cancelling the
            // popup.
            try
            {
                string mUrl = "";
                string isOpenNewWindow = string.Empty;
                WebBrowser mUrlCmd = (WebBrowser)sender;
                // A link found in a cookie is loaded in this browser and the popup is cancelled.
                if (UrlInManage(mUrlCmd, ref mUrl, ref isOpenNewWindow) && !string.IsNullOrEmpty(mUrl))
                {
                    this.browseISV.Navigate(mUrl);
                    e.Cancel = true;
                    return;
                }
                // Returning without setting Cancel lets the page open its own new window.
                if ("true".Equals(isOpenNewWindow))
                {
                    return;
                }
                // The link target is read from the element that has focus in the page opening the
                // popup.
                string href = mUrlCmd.Document.ActiveElement.GetAttribute("href");
                // Because && binds tighter than ||, the empty-href test applies only to
                // SiteView.aspx. MSiteView.aspx, ReleaseSite.aspx or an href of "#" return on
                // their own. Returning here leaves the popup allowed.
                if (string.IsNullOrEmpty(href) && mUrlCmd.Url != null && mUrlCmd.Url.ToString().IndexOf("Admin/StandardSite/SiteView.aspx") > 0 || mUrlCmd.Url.ToString().IndexOf("Admin/StandardSite/MSiteView.aspx") > 0 || mUrlCmd.Url.ToString().IndexOf("/Account/ReleaseSite/ReleaseSite.aspx") > 0 || href.Equals("#"))//如果a的href属性为空则执行
                {
                    return;
                }

                string fullpath = mUrlCmd.Url.ToString();
                string statusText = mUrlCmd.StatusText;
                // Popups whose status text contains the domain listed here are left to open
                // normally.
                if (statusText != null && statusText.IndexOf(".qq.com") > 0)
                {
                    return;
                }
                // Only the status text is lowercased before comparison; the configured pay URL is
                // used as it is. e.Cancel is set to false explicitly, so the popup opens.
                if (!string.IsNullOrEmpty(statusText) && statusText.ToLower().IndexOf(EimsNet.PayConfig.ISVAlipayUrl) > -1)
                {
                    e.Cancel = false;
                    return;
                }
                // The grouping means Share.aspx and PayDetails.aspx always enter this block. The
                // ReleaseHas, DomainManager and HostManager pages enter only when the status text
                // is non-empty.
                if (fullpath.IndexOf("/Account/Share.aspx") > 0 || fullpath.IndexOf("/Account/PayDetails.aspx") > 0
                    || (fullpath.IndexOf("/Account/ReleaseHas.aspx") > 0
                    || fullpath.IndexOf("/Account/DomainManager.aspx") > 0 || fullpath.IndexOf("/Account/HostManager.aspx") > 0)
                    && !string.IsNullOrEmpty(statusText) && !string.IsNullOrEmpty(statusText))
                {
                    // Links ending in ".rar" are left to the popup and not loaded here.
                    if (statusText.EndsWith(".rar"))
                    {
                        return;
                    }
                    // An absolute status URL is loaded here. For UserPay.aspx the popup is also
                    // allowed to open, because Cancel stays false.
                    if (statusText.StartsWith("http://"))//判断其真实路径
                    {
                        browseISV.Navigate(statusText);
                        if (statusText.IndexOf("/SubPage/UserPay.aspx") < 0)
                        {
                            e.Cancel = true;
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else if (fullpath.EndsWith("/Account/Share.aspx"))
                    {
                        return;
                    }
                }

                // In the remaining cases the target is loaded in this browser, using href first
                // and the status text if href is empty.
                if (!string.IsNullOrEmpty(href))
                {
                    this.browseISV.Navigate(href);
                }
                else
                {
                    this.browseISV.Navigate(statusText);
                }
            }
            catch { }
            // Reached after the fallback navigation, and also after any exception above, so no
            // separate window opens in those cases.
            e.Cancel = true;
        }

        /// <summary>
        /// Runs before each navigation. It turns script error dialogs on for URLs whose text
        /// contains "print" in any case, and suppresses them for all others. This overrides
        /// AppConfig.HideBrowserErrorMenu from the first navigation on.
        /// </summary>
        private void browseISV_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            try
            {
                string strUri = e.Url.AbsoluteUri;
                if (strUri.ToLower().Contains("print"))
                {
                    browseISV.ScriptErrorsSuppressed = false;
                }
                else
                {
                    if (!browseISV.ScriptErrorsSuppressed)
                    {
                        browseISV.ScriptErrorsSuppressed = true;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
