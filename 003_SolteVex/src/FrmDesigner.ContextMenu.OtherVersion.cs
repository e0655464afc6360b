/*
 * Backs the site designer form with page-editing actions. These include template properties that
 * read and write HTML elements of the designed page, CSS rule insertion and editing, control
 * script and style installation, tab handling, FTP downloads, and adding or removing design-source
 * blocks in page files. Most actions work on the selected tab of tabContain, cast to ObviVia,
 * through its browser document or its source view, and rebuild the style tree afterwards. The
 * constructor stores the form in the static mInitialize, which Controls_Js_Initialize later reads
 * for the site path. Block edits go through OwnerEditPage, and deletions go through DeleteAllPage
 * and OwnerDeletePage, which share the "id|number" message format and the static edit flags of
 * SourceDesignXml.
 */
#define TRACE
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Data.SQLite;
using Shove.Database;
using Shove.IO;
using SolteVex.BuildData.AppCode;
using SolteVex.ControlDesign.AppCode;
using SolteVex.Server.Explode;
using System.Web;
using SolteVex.BuildHtml;
using SolteVex.DocumentDesign;
namespace SolteVex
{
    public partial class FrmDesigner : System.Windows.Forms.Form
    {
        /// <summary>
        /// Site path used by the methods below. Folder-based operations take the part before the
        /// last backslash, and DeleteAllPage and OwnerDeletePage drop a trailing ".eims" file name
        /// to get the site folder.
        /// </summary>
        public string _sitePath = "";
        public string siteName = "";
        string menucmd = "<br />";

        /// <summary>
        /// DataList列表项眉(HeaderTemplate)
        /// </summary>
        public string DataListHeader
        {
            // The getter wraps the element's inner HTML in HeaderTemplate tags, while the setter
            // writes the value as raw inner HTML. Passing a getter result back to the setter
            // therefore puts the wrapper tags inside the element's content.
            get
            {
                string RtnVal = "<HeaderTemplate>" + GetHtmlElementById("ShoveEIMS_201011273308").InnerHtml + "</HeaderTemplate>";
                return RtnVal;
            }

            set
            {
                GetHtmlElementById("ShoveEIMS_201011273308").InnerHtml = value;
            }
        }

        /// <summary>
        /// DataList列表项(ItemTemplate)
        /// </summary>
        public string DataListItem
        {
            // Same shape as DataListHeader for the ItemTemplate element: tags are added on read,
            // and raw inner HTML is written on write.
            get
            {
                string RtnVal = "<ItemTemplate>" + GetHtmlElementById("ShoveEIMS_2010112733010").InnerHtml + "</ItemTemplate>";
                return RtnVal;
            }

            set
            {
                GetHtmlElementById("ShoveEIMS_2010112733010").InnerHtml = value;
            }
        }

        /// <summary>
        /// DataList列表项尾(FooterTemplate)
        /// </summary>
        public string DataListFooter
        {
            // Same shape as DataListHeader for the FooterTemplate element: tags are added on read,
            // and raw inner HTML is written on write.
            get
            {
                string RtnVal = "<FooterTemplate>" + GetHtmlElementById("ShoveEIMS_201011273309").InnerHtml + "</FooterTemplate>";
                return RtnVal;
            }

            set
            {
                GetHtmlElementById("ShoveEIMS_201011273309").InnerHtml = value;
            }
        }

        /// <summary>
        /// Returns the tabContain field as is; it can be null, a case CreateContain handles by
        /// building the control.
        /// </summary>
        public ShoveTabControl GetTabControl
        {
            get
            {
                return this.tabContain;
            }
        }

        /// <summary>
        /// True when isNullDesing() reports so or when no tab page is open. It is false only when a
        /// design exists and at least one tab is open.
        /// </summary>
        private bool IsDisplaySiteConfig
        {
            get
            {
                if (isNullDesing())
                {
                    return true;
                }
                if (tabContain.TabPages.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first match of strRegex in str, ignoring case and letting "." match
        /// newlines. With no match, Match.Value is the empty string, so callers get "" rather than
        /// null.
        /// </summary>
        public static string getRegex(string str, string strRegex)
        {
            Regex Reg = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match mact = Reg.Match(str);
            return mact.Value;
        }

        /// <summary>
        /// Unlike getRegex, this uses no options, so matching is case-sensitive and "." stops at
        /// newlines. Each match's text is added in order, and no match gives an empty list.
        /// </summary>
        public static List<string> getRegexCollection(string str, string strRegex)
        {
            List<string> paramsList = new List<string>();

            Regex Reg = new Regex(strRegex);
            MatchCollection mc = Reg.Matches(str);
            foreach (Match mact in mc)
            {
                paramsList.Add(mact.Value);
            }

            return paramsList;
        }

        List<Thread> ExplodeThreadList = new List<Thread>();

        /// <summary> 
        /// Multi-thread synchronization  Manual reset event
        /// 多线程同步  手工重置事件
        /// </summary> 
        ManualResetEvent mMRE = new ManualResetEvent(false);

        bool TimeIsStop = true;

        /// <summary>
        /// Order matters here: controls exist only after InitializeComponent, the site helper is
        /// set up before the site alias is shown, and the Load and FormClosing handlers are wired
        /// last. Any exception is shown in a message box and the form is still constructed, so the
        /// steps after the failing one, including the handler wiring, do not run.
        /// </summary>
        public FrmDesigner(Sites sites_site, FrmApplicationDesk frm_application_desk)
        {
            this.InitializeComponent();

            try
            {

                site = sites_site;
                SiteHelper = new SiteOptionHelp();
                this.frm_application_desk = frm_application_desk;

                SiteHelper.InitializeData(site, frm_application_desk, 1);

                if (site != null)
                {
                    // The site name label keeps its old text when no site is passed.
                    frm_application_desk.lbSiteName.Text = site.Alias;
                }
                SiteOptionHelp.FtpEnable = AppConfig.App_System_CanFtpEnable;

                this.lblEIMSID.Text = PublicValue.currentLoginedUser.ID.ToString();
                this.lblUserName.Text = PublicValue.currentLoginedUser.name;
                // += appends the identity text to whatever the label already holds.
                this.lblIntity.Text += PublicFunction.GetUserIdentity(PublicValue.currentLoginedUser.default_identity);

                IsOpen = true;
                #region 设置打开窗口为最大
                // The maximum size is capped to the primary screen's working area before the
                // window is maximized.
                this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                this.WindowState = FormWindowState.Maximized;
                #endregion

                //初始化窗口打开列表变量

                this.openWindowList = new Hashtable();
                this.propertiseList = new Hashtable();
                this.htCss = new Hashtable();

                stv = new SiteTreeView();

                this.CreateMenu();

                this.ReadRencentProject();

                controlView1.Hide();
                this.Controls.Add(controlView1);
                this.initialControl();

                // Stored statically so other code, such as Controls_Js_Initialize, can reach this
                // instance's _sitePath.
                FrmDesigner.mInitialize = this;
                this.fsd = new frmDesignStart(frm_application_desk, this);

                //移动证验证
                this.modelSiteToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified == true;
                // The two menu items take opposite states, so exactly one of them is enabled
                // depending on whether mobile_verified is true.
                this.activeSoftToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified != true;

                this.Load += new System.EventHandler(this.ApplicationForm_Load);
                this.FormClosing += new FormClosingEventHandler(ApplicationForm_FormClosing);
                this.shoveTabControl1.Cursor = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary> 
        /// 拖动调整、移动窗体
        /// </summary>
        public static void senderAPI(IntPtr hWnd, string cmd)
        {
            // Releases mouse capture, then sends one message to hWnd whose command value depends
            // on cmd. Nine codes are recognised; any other string, including an empty one, sends
            // nothing.
            ReleaseCapture();
            switch (cmd)
            {
                case "M":
                    SendMessage(hWnd, 0x0112, 0xF009, 0);
                    break;
                case "L":
                    SendMessage(hWnd, 0x0112, 0xF001, 0);
                    break;
                case "T":
                    SendMessage(hWnd, 0x0112, 0xF003, 0);
                    break;
                case "R":
                    SendMessage(hWnd, 0x0112, 0xF002, 0);
                    break;
                case "B":
                    SendMessage(hWnd, 0x0112, 0xF006, 0);
                    break;
                case "LT":
                    SendMessage(hWnd, 0x0112, 0xF004, 0);
                    break;
                case "RT":
                    SendMessage(hWnd, 0x0112, 0xF005, 0);
                    break;
                case "RB":
                    SendMessage(hWnd, 0x0112, 0xF008, 0);
                    break;
                case "LB":
                    SendMessage(hWnd, 0x0112, 0xF007, 0);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opens the style dialog with an empty name and body. On OK, the new rule is written into
        /// the selected tab's source text, the source is saved, and the style tree is rebuilt;
        /// Cancel leaves the page unchanged.
        /// </summary>
        public void AddCssStyle()
        {

            CssStyle cs = new CssStyle("", "", this.fcss.treeView1);
            if (cs.ShowDialog() == DialogResult.OK)
            {
                Regex r;

                Match mr;

                // Greedy pattern from the first "<style" to the last "</style>"; its value only
                // decides which branch below runs.
                r = new Regex("<style.[\\s\\S]*</style>", RegexOptions.IgnoreCase);
                mr = r.Match(((ObviVia)tabContain.SelectedTab).SourceView.Text);

                // An empty value means no style block was found. String.Replace acts on every
                // occurrence of the target tag, so each closing tag of that kind receives the
                // rule.
                string sty = mr.Value;

                // With no style block, the new rule is written in a new style block in front of
                // "</head>". Otherwise it goes in front of "</style>".
                if (sty == "")
                {
                    ((ObviVia)tabContain.SelectedTab).SourceView.Text = ((ObviVia)tabContain.SelectedTab).SourceView.Text.Replace("</head>", "<style>\n" + cs.StyleName + "\n{\n\t" + cs.CurrStyle + "}\n</style>\n</head>");
                }
                else
                {
                    ((ObviVia)tabContain.SelectedTab).SourceView.Text = ((ObviVia)tabContain.SelectedTab).SourceView.Text.Replace("</style>", cs.StyleName + "\n{\n" + cs.CurrStyle + "}\n</style>");
                }
                ((ObviVia)tabContain.SelectedTab).SourceView.Save(true);

                InitStyleTree();
            }
        }

        /// <summary>
        /// Applies the browser document's Bold command to the current selection of the selected
        /// tab. A tab must be selected, since the cast and member access have no null check.
        /// </summary>
        public void Bold()
        {
            ((ObviVia)tabContain.SelectedTab).MyWebBrowser.Document.ExecCommand("Bold", false, null);
        }

        /// <summary>
        /// Installs a control's assets into the site being edited and links them into the open
        /// page. Files from imgPath and scriptPath are copied into the Images\Control and Js
        /// folders beside the site file, skipping any target that already exists. The shared
        /// Control.css and Control.js are merged through CssJsToSite under the key "EIMS_C_" plus
        /// controlID. Script and link elements are then added to the page head once each, keyed by
        /// element id, and errors are shown in a message box.
        /// </summary>
        public void Controls_Js_Initialize(string imgPath, string cssPath, string scriptPath, string controlID, string tempID)
        {
            try
            {
                string _sitePath = AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID.ToString() + "\\controls\\";

                #region 控件目录
                string controlCSS = "/Css/Control.css";
                string controlJS = "/Js/Control.js";
                #endregion

                #region 使用控件的的目录
                // The site folder is the parent of the _sitePath held by the static mInitialize
                // instance, not of this instance's field.
                string _savedSitePath = Directory.GetParent(mInitialize._sitePath).FullName;

                if (!Directory.Exists(_savedSitePath + "\\Images\\Control"))
                {
                    Directory.CreateDirectory(_savedSitePath + "\\Images\\Control");
                }
                string appCss = _savedSitePath + "\\Css";
                bool hasCss = Directory.Exists(appCss);
                string appCssFile = appCss + "\\Control.css";
                bool hasCssFile = File.Exists(appCssFile);

                if (!Directory.Exists(_savedSitePath + "\\Js"))
                {
                    Directory.CreateDirectory(_savedSitePath + "\\Js");
                }
                string appJs = _savedSitePath + "\\Js";
                string appJsFile = appJs + "\\Control.js";
                bool hasJsFile = File.Exists(appJsFile);
                #endregion

                #region 复制图片
                if (Directory.Exists(imgPath))
                {
                    DirectoryInfo tempDir = new DirectoryInfo(imgPath);
                    FileInfo[] fileInfos = tempDir.GetFiles();
                    foreach (FileInfo enumFI in fileInfos)
                    {
                        // File.Copy is given overwrite true, but the existence check before it
                        // means images already in the site are kept.
                        if (!File.Exists(_savedSitePath + "\\Images\\Control\\" + Path.GetFileName(enumFI.FullName)))
                        {
                            File.Copy(enumFI.FullName, _savedSitePath + "\\Images\\Control\\" + Path.GetFileName(enumFI.FullName), true);
                        }
                    }
                }
                #endregion

                //添加样式
                CssJsToSite(cssPath + "\\Control.css", _savedSitePath + "\\Css\\Control.css", "EIMS_C_" + controlID, tempID);

                //铺入js
                CssJsToSite(scriptPath + "\\Control.js", _savedSitePath + "\\Js\\Control.js", "EIMS_C_" + controlID, tempID);

                //得到全部Js控件
                FileInfo[] psInfos = null;
                // Every *.js file except Control.js (compared case-insensitively) is copied into
                // the site's Js folder when absent. The list is kept in psInfos for the head step
                // below and stays null when scriptPath does not exist.
                if (Directory.Exists(scriptPath))
                {
                    DirectoryInfo tempDir = new DirectoryInfo(scriptPath);
                    psInfos = tempDir.GetFiles("*.js");
                    foreach (FileInfo fijs in psInfos)
                    {
                        if (fijs.Extension.ToLower() == ".js" && fijs.Name.ToLower() != "control.js")
                        {
                            if (!File.Exists(_savedSitePath + "\\Js\\" + Path.GetFileName(fijs.FullName)))
                            {
                                File.Copy(fijs.FullName, _savedSitePath + "\\Js\\" + Path.GetFileName(fijs.FullName), true);
                            }
                        }
                    }
                }
                #region 添加元素到页面
                // Head elements are added only when a tab is selected; the files on disk are
                // copied either way.
                if (this.tabContain != null && this.tabContain.SelectedTab != null)
                {
                    ObviVia tabPage = (ObviVia)tabContain.SelectedTab;
                    HtmlElement head = tabPage.MyWebBrowser.Document.GetElementsByTagName("head")[0];//查找< head>...< /head>

                    HtmlElement CreatedBy = null;
                    // Checking the id before creating the element keeps repeated calls from adding
                    // duplicate tags. Sources use site-root paths such as "/Js/Control.js".
                    if (tabPage.MyWebBrowser.Document.GetElementById("controljs") == null)
                    {
                        CreatedBy = tabPage.MyWebBrowser.Document.CreateElement("script");

                        CreatedBy.Id = "controljs";
                        CreatedBy.SetAttribute("type", "text/javascript");
                        CreatedBy.SetAttribute("src", controlJS);

                        head.AppendChild(CreatedBy);
                    }

                    if (psInfos != null && psInfos.Length > 0)
                    {
                        foreach (FileInfo fijs in psInfos)
                        {
                            if (fijs.Name.ToLower() != "control.js")
                            {
                                // The element id is the file name without its extension; for
                                // example, "menu.js" gives id "menu" and src "/Js/menu.js".
                                if (tabPage.MyWebBrowser.Document.GetElementById(fijs.Name.Replace(fijs.Extension, "")) == null)
                                {
                                    CreatedBy = tabPage.MyWebBrowser.Document.CreateElement("script");
                                    CreatedBy.Id = fijs.Name.Replace(fijs.Extension, "");
                                    CreatedBy.SetAttribute("type", "text/javascript");
                                    CreatedBy.SetAttribute("src", "/Js/" + fijs.Name);

                                    head.AppendChild(CreatedBy);
                                }
                            }
                        }
                    }

                    // The stylesheet link is added last, only once, under the id "controlcss".
                    if (tabPage.MyWebBrowser.Document.GetElementById("controlcss") == null)
                    {
                        CreatedBy = tabPage.MyWebBrowser.Document.CreateElement("link");
                        CreatedBy.Id = "controlcss";
                        CreatedBy.SetAttribute("href", controlCSS);

                        CreatedBy.SetAttribute("type", "text/css");
                        CreatedBy.SetAttribute("rel", "stylesheet");

                        head.AppendChild(CreatedBy);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }//控件铺入

        /// <summary> 
        /// 创建新文件选项卡
        /// </summary>
        public void CreateContain(TreeNode node)
        {
            // Creates the tab control on first use, docks it into plDesign with close buttons, and
            // wires its draw, mouse, selection and double-click handlers. It then either selects
            // an already open tab or asks the DocumentWindow to build a new one. Exceptions are
            // caught and dropped, so a failure shows no message.
            try
            {

                if (tabContain == null)
                {
                    tabContain = new ShoveTabControl();
                    tabContain.Name = "tabContain";
                    tabContain.SelectedIndex = 0;
                    tabContain.TabIndex = 0;
                    tabContain.Dock = DockStyle.Fill;
                    tabContain.IsTabCloseButton = true;
                    tabContain.IsShowBackGroundImage = true;


                    tabContain.DrawItem += new DrawItemEventHandler(tabContain_DrawItem);
                    tabContain.MouseDown += new MouseEventHandler(tabContain_MouseDown);
                    tabContain.Selected += new TabControlEventHandler(tabContain_Selected);
                    tabContain.DoubleClick += new EventHandler(tabContain_DoubleClick);

                    this.plDesign.Controls.Add(this.tabContain);
                }

                // Tab pages are keyed by the node's Name, so opening the same node again reselects
                // its tab and refreshes the style tree instead of adding a second tab.
                if (this.tabContain.TabPages.ContainsKey(node.Name))
                {
                    this.tabContain.SelectedTab = this.tabContain.TabPages[node.Name];
                    InitStyleTree();
                    return;
                }

                // One DocumentWindow is created on first need and reused for every later tab.
                if (dw == null)
                {
                    dw = new DocumentWindow(_manage, this);
                }
                dw.CreateDesign(tabContain, node, fpro.propertyGrid1);
                InitStyleTree();
                // shoveTabControl1 is enabled once a design tab has been created.
                this.shoveTabControl1.Enabled = true;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary> 
        /// 去掉 SPLIT BEGIN
        /// </summary>
        public string CutKeyString(string strS, int length)
        {
            // Drops the first length characters, then length + 1 characters from the end. For
            // "ABCDEFGH" with length 2, the first step gives "CDEFGH" and Substring(0, 6 - 3) then
            // gives "CDE". An empty string is returned unchanged, and a string too short for both
            // cuts throws from Substring.
            if (strS != "")
            {
                strS = strS.Substring(length);
                strS = strS.Substring(0, strS.Length - length - 1);
            }
            return strS;
        }

        /// <summary>
        /// 字符串中剪切内容
        /// </summary>
        /// <param name="str">内容1.</param>
        /// <param name="SplitBegin">起始字符串</param>
        /// <param name="SplitEnd">结束截取字符串</param>
        public string CutString(string str, string SplitBegin, string SplitEnd)
        {
            // SplitBegin and SplitEnd are joined into one pattern without escaping, so regex
            // characters in them act as syntax. Through getRegex the match ignores case and spans
            // lines, and the greedy ".*" runs from the first SplitBegin to the last SplitEnd. With
            // no match, the result is "".
            string cu = getRegex(str, SplitBegin + ".*" + SplitEnd);
            return cu;
        }

        /// <summary> 
        /// 将当前页设为初始化页
        /// </summary>
        public void CurrentPageSaveDefault()
        {
            // Remembers the selected tab's tree node in static_tn for CurrentPageOpenDefault. It
            // does nothing when there is no tab control or no selected tab.
            if (tabContain == null)
            {
                return;
            }
            ObviVia tabPage = (ObviVia)tabContain.SelectedTab;
            if (tabPage == null)
            {
                return;
            }
            static_tn = tabPage.TNode;
        }

        /// <summary> 
        /// 删居当前页
        /// </summary>
        public void CurrentPageOpenDefault()
        {

            #region 删除当前页
            // Closes the selected tab and removes its window-menu entry, ignoring any error, then
            // reopens the node saved by CurrentPageSaveDefault through OpenFile. If nothing was
            // saved, the tab is only closed.
            try
            {
                if (tabContain != null && tabContain.TabPages != null)
                {
                    if (tabContain != null && tabContain.SelectedTab != null)
                    {
                        ObviVia tabPage = (ObviVia)tabContain.SelectedTab;
                        if (tabPage != null)
                        {
                            this.RemoveWindowItemMenu(tabPage.Name);
                        }
                        this.tabContain.TabPages.Remove(this.tabContain.SelectedTab);
                    }
                }
            }
            catch
            {

            }
            #endregion

            if (static_tn != null)
            {
                this.OpenFile(static_tn);
            }
        }

        /// <summary>
        /// nIdOrNumberMsg has the form "id|number"; for example, "12|B003" gives block id "12" and
        /// number "B003". Input that is blank, lacks a '|', or has either part blank returns with
        /// nothing removed.
        /// </summary>
        public void DeleteAllPage(string nIdOrNumberMsg)
        {
            string tmpBlockId = "";
            string tmpBlockNumber = "";
            // The PC or mobile view is read once and used for every step below.
            SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum tmpOs = SolteVex.BuildData.AppCode.SourceDesignXml.OsView;
            try
            {
                if (String.IsNullOrEmpty(nIdOrNumberMsg) || String.IsNullOrEmpty(nIdOrNumberMsg.Trim()))
                {
                    return;
                }
                string[] tmpRet = nIdOrNumberMsg.Split('|');
                if (tmpRet.Length < 2)
                {
                    return;
                }
                tmpBlockId = tmpRet[0].Trim();
                tmpBlockNumber = tmpRet[1].Trim();
                if (String.IsNullOrEmpty(tmpBlockId) || String.IsNullOrEmpty(tmpBlockId.Trim()))
                {
                    return;
                }
                if (String.IsNullOrEmpty(tmpBlockNumber) || String.IsNullOrEmpty(tmpBlockNumber.Trim()))
                {
                    return;
                }

                //删除Css
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                {
                    // CSS and JS removal each run only when the matching static edit flag is on.
                    SDDeleteCss(tmpBlockNumber, tmpOs);
                }
                //删除Js
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                {
                    SDDeleteJs(tmpBlockNumber, tmpOs);
                }

                // A site path ending in ".eims" names a file, so its folder is used as the site
                // root for the block files.
                string tmpSitePath = this._sitePath;
                if (tmpSitePath.EndsWith(".eims"))
                {
                    tmpSitePath = Path.GetDirectoryName(tmpSitePath);
                }

                SolteVex.BuildData.AppCode.SourceDesign.DeleteBlockFileBySite(tmpSitePath, tmpBlockId, tmpBlockNumber, tmpOs);
            }
            catch (Exception ex)
            {
                // A failure here is swallowed, and the page removal below still runs in its own
                // try block.
                ex.ToString();
            }

            //删除Aspx页面
            try
            {
                // Pages that use the block come from the PC list, or from the mobile list when the
                // view is MOBILE. Each '|'-separated name is passed to OwnerDeletePage with the
                // same "id|number" message, which repeats the CSS, JS and block-file removal for
                // each page.
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
                {
                    string tmpPcPageList = SolteVex.BuildData.AppCode.SourceDesign.GetPcPageList(this._sitePath, false, tmpBlockNumber);
                    if (tmpOs == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                    {
                        tmpPcPageList = SolteVex.BuildData.AppCode.SourceDesign.GetMobilePageList(this._sitePath, false, tmpBlockNumber); ;
                    }
                    if (!String.IsNullOrEmpty(tmpPcPageList))
                    {
                        List<string> tmpParams = SolteVex.BuildData.AppCode.DataItems.StringToList(tmpPcPageList, '|');
                        if (tmpParams != null && tmpParams.Count > 0)
                        {
                            foreach (string tmp in tmpParams)
                            {
                                this.OwnerDeletePage(tmpBlockId + "|" + tmpBlockNumber, tmp);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Removes one block from one page, starting with the same "id|number" check as
        /// DeleteAllPage. It then removes CSS and JS by flag, strips the block from nPageName
        /// through SDDeleteAspx when a name is given and the ASPX flag is on, and finally deletes
        /// the block files under the site folder. Any exception is caught silently.
        /// </summary>
        public void OwnerDeletePage(string nIdOrNumberMsg, string nPageName)
        {
            string tmpBlockId = "";
            string tmpBlockNumber = "";
            if (String.IsNullOrEmpty(nIdOrNumberMsg) || String.IsNullOrEmpty(nIdOrNumberMsg.Trim()))
            {
                return;
            }
            string[] tmpRet = nIdOrNumberMsg.Split('|');
            if (tmpRet.Length < 2)
            {
                return;
            }
            tmpBlockId = tmpRet[0].Trim();
            tmpBlockNumber = tmpRet[1].Trim();
            if (String.IsNullOrEmpty(tmpBlockId) || String.IsNullOrEmpty(tmpBlockId.Trim()))
            {
                return;
            }
            if (String.IsNullOrEmpty(tmpBlockNumber) || String.IsNullOrEmpty(tmpBlockNumber.Trim()))
            {
                return;
            }

            if (tmpBlockNumber == null || String.IsNullOrEmpty(tmpBlockNumber.Trim()))
            {
                return;
            }

            try
            {
                SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum tmpOs = SolteVex.BuildData.AppCode.SourceDesignXml.OsView;
                //删除Css
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                {
                    SDDeleteCss(tmpBlockNumber, tmpOs);
                }
                //删除Js
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                {
                    SDDeleteJs(tmpBlockNumber, tmpOs);
                }
                //删除Pc
                if (!String.IsNullOrEmpty(nPageName) && SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
                {
                    SDDeleteAspx(nPageName, tmpBlockNumber, tmpOs);
                }

                string tmpSitePath = this._sitePath;
                if (tmpSitePath.EndsWith(".eims"))
                {
                    tmpSitePath = Path.GetDirectoryName(tmpSitePath);
                }

                SolteVex.BuildData.AppCode.SourceDesign.DeleteBlockFileBySite(tmpSitePath, tmpBlockId, tmpBlockNumber, tmpOs);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reloads the site tree from AppConfig.DefaultSitePath with ".\" as the root, then redraws
        /// it; errors are dropped and a null tree is skipped.
        /// </summary>
        private void SDOwnerRefresh()
        {
            if (this.stv != null)
            {
                try
                {
                    this.stv.LoadAllFiles(AppConfig.DefaultSitePath, @".\");
                    this.stv.RefreshTreeView(@".\");
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// After confirmation, connects with the site's FTP settings and copies the remote root
        /// into the folder holding _sitePath. Directories are created locally and walked by
        /// LoadAllFiles, and files are fetched by name. If the connection fails, nothing is
        /// downloaded and no message is shown.
        /// </summary>
        public void DownAllFiles()
        {
            if (MessageBox.Show("您确定覆盖本地所有文件吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {

                // The local root is everything before the last backslash of _sitePath; a path with
                // no backslash makes LastIndexOf return -1 and Substring throw.
                string _path = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));

                FtpClient ftp = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);

                LumiSoft.Net.FTP.Client.FTP_Client client = new LumiSoft.Net.FTP.Client.FTP_Client();

                if (ftp.Connect(ref client))
                {
                    LumiSoft.Net.FTP.FTP_ListItem[] items = ftp.GetList(client, "/");

                    ffile.lblTip.Text = "开始下载站点 " + stv.SelectedNode.Text + "...";

                    foreach (LumiSoft.Net.FTP.FTP_ListItem item in items)
                    {
                        if (item.IsDir)
                        {
                            if (!Directory.Exists(_path + "/" + item.Name))
                            {
                                Directory.CreateDirectory(_path + "/" + item.Name);
                            }
                            LoadAllFiles(ftp, client, "/" + item.Name + "/", _path + "/" + item.Name + "/");
                        }
                        else
                        {
                            client.GetFile(item.Name, _path + "/" + item.Name);
                        }
                    }

                    ffile.lblTip.Text = "站点下载完成 " + stv.SelectedNode.Text;
                    // The completion text stays for one second while the sleep blocks the calling
                    // thread, then the label is cleared.
                    System.Threading.Thread.Sleep(1000);
                    ffile.lblTip.Text = "";
                }
            }
        }

        /// <summary>
        /// Downloads the node selected in the file panel's tree, which is read from ffile.panel1
        /// and hides the stv field here. A node whose Tag is not "Directory" is treated as one
        /// file. Otherwise its remote folder is listed and copied one level at a time, with deeper
        /// levels handled by LoadAllFiles.
        /// </summary>
        public void DownFile()
        {
            if (MessageBox.Show("您确定覆盖本地相同文件吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                SiteTreeView stv = (SiteTreeView)ffile.panel1.Controls[0];
                if (stv.SelectedNode != null)
                {
                    FtpClient ftp = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
                    LumiSoft.Net.FTP.Client.FTP_Client client = new LumiSoft.Net.FTP.Client.FTP_Client();

                    ffile.lblTip.Text = "开始下载 " + stv.SelectedNode.Text + "...";

                    if (stv.SelectedNode.Tag.ToString() != "Directory")
                    {
                        // Node names carry a two-character prefix: Substring(1) keeps the
                        // backslash for the local path, and Substring(2) drops both characters for
                        // the remote one. For a node named ".\img", the remote folder is "/img/"
                        // and the local one is the site folder plus "/img".
                        string path = _sitePath.Substring(0, _sitePath.LastIndexOf("\\")) + stv.SelectedNode.Name.Substring(1);
                        ftp.DownFile(stv.SelectedNode.Text, path);
                    }
                    else
                    {
                        // Folder downloads need a connected client; single files go through
                        // ftp.DownFile, which is called here without Connect.
                        if (ftp.Connect(ref client))
                        {
                            LumiSoft.Net.FTP.FTP_ListItem[] items = ftp.GetList(client, "/" + stv.SelectedNode.Name.Substring(2) + "/");

                            string path = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));
                            if (!Directory.Exists(path + "/" + stv.SelectedNode.Name.Substring(2)))
                            {
                                Directory.CreateDirectory(path + "/" + stv.SelectedNode.Name.Substring(2));
                            }
                            foreach (LumiSoft.Net.FTP.FTP_ListItem item in items)
                            {
                                if (item.IsDir)
                                {
                                    if (!Directory.Exists(path + "/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name))
                                    {
                                        Directory.CreateDirectory(path + "/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name);
                                    }
                                    LoadAllFiles(ftp, client, "/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name + "/", path + "/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name + "/");
                                }
                                else
                                {
                                    ftp.DownFile("/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name, path + "/" + stv.SelectedNode.Name.Substring(2) + "/" + item.Name);
                                }
                            }
                        }
                    }

                    // Shows the same one-second completion status as DownAllFiles.
                    ffile.lblTip.Text = "下载完成 " + stv.SelectedNode.Text;
                    System.Threading.Thread.Sleep(1000);
                    ffile.lblTip.Text = "";
                }
            }
        }

        /// <summary>
        /// Opens the style dialog prefilled with the selected tree node's text as the selector and
        /// its tooltip as the body. When the dialog reports isOk, the old rule is swapped for the
        /// new one in the source, the source is saved, and the style tree is rebuilt. A node must
        /// be selected in the style tree.
        /// </summary>
        public void EditCssStyle()
        {
            string val = fcss.treeView1.SelectedNode.ToolTipText;
            CssStyle cs = new CssStyle(fcss.treeView1.SelectedNode.Text, val, this.fcss.treeView1);


            cs.ShowDialog();
            if (cs.isOk)
            {
                Regex r;

                Match mr;

                r = new Regex("<style.[\\s\\S]*</style>", RegexOptions.IgnoreCase);
                mr = r.Match(((ObviVia)tabContain.SelectedTab).SourceView.Text);

                string sty = mr.Value;

                // The selector text is matched literally. The match runs from its first
                // occurrence in the source to the next closing brace, which is the old rule that
                // gets replaced.
                r = new Regex(Regex.Escape(fcss.treeView1.SelectedNode.Text) + "[^}]*}", RegexOptions.IgnoreCase);

                mr = r.Match(((ObviVia)tabContain.SelectedTab).SourceView.Text);

                string sval = mr.Value;


                // When the selector is not found, the text stays as is but is still saved. Replace
                // swaps every copy of the old rule text.
                if (sval != "")
                {
                    ((ObviVia)tabContain.SelectedTab).SourceView.Text = ((ObviVia)tabContain.SelectedTab).SourceView.Text.Replace(sval, cs.StyleName + "\n{" + cs.CurrStyle + "\n}");
                }
                ((ObviVia)tabContain.SelectedTab).SourceView.Save(true);

                InitStyleTree();
            }
        }

        /// <summary>
        /// Writes a design-source block into a page file and optionally copies its assets. The
        /// block is built from mesg by SourceDesign and SourceDesignXml. When the ASPX flag is on,
        /// its code file is read and run through RefEditText, then placed in the page either over
        /// an existing block with the same number or inside the block's box or area. The page is
        /// written back only if the resulting HTML is not blank.
        /// </summary>
        public void OwnerEditPage(string mesg, string pageFilePath, bool IsCopyJsCss,SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView)
        {
            if (String.IsNullOrEmpty(mesg) || String.IsNullOrEmpty(mesg.Trim())) { return; }
            if (String.IsNullOrEmpty(pageFilePath) || String.IsNullOrEmpty(pageFilePath.Trim())) { return; }
            if(!File.Exists(pageFilePath)){ return; }
            string pageHtml = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(pageFilePath);
            
            SolteVex.BuildData.AppCode.SourceDesign sd = new SolteVex.BuildData.AppCode.SourceDesign(mesg);
            sd.CreateBlock(mesg);//获取设计块文件
            
            SolteVex.BuildData.AppCode.SourceDesignXml sdXml = new SolteVex.BuildData.AppCode.SourceDesignXml(sd);
            
            string tmpBlockDirectory = sdXml.PathBlockDirectory;
            string tmpBlockNumber = sdXml.BlockNumber;

            if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
            {
                string tmpASpxCodePath = SolteVex.BuildData.AppCode.SourceDesignXml.PathBlockCodeFullPath(tmpBlockDirectory, tmpBlockNumber);
                string tmpNextHtml = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(tmpASpxCodePath);
                SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Aspx, tmpBlockNumber, ref tmpNextHtml, false);

                BuildHtmls buildHtml = new BuildHtmls(pageHtml);

                bool tmpIsChange = false;

                List<string> tmpPageIdList = SolteVex.BuildData.AppCode.DataItems.StringToList(sd.BlockPageIdList, ',');
                List<string> tmpPageValueList = SolteVex.BuildData.AppCode.DataItems.StringToList(sd.BlockPageValueList, ',');

                // The existing markup is read before RemoveBlockTag and AddBlockTag run, so it
                // still reflects the page as loaded; a non-blank result means the block is already
                // on the page.
                string tmpIsEditHtml = buildHtml.GetHtmlById(sd.BlockNumber, true);
                buildHtml.RemoveBlockTag(sd.BlockNumber);
                
                buildHtml.AddBlockTag(ref tmpNextHtml, sd.BlockNumber);
                //判断此块区，在页面上是否存在。如果存在，那么替换掉
                if (!String.IsNullOrEmpty(tmpIsEditHtml) && !String.IsNullOrEmpty(tmpIsEditHtml.Trim()))
                {
                    tmpIsChange = true;
                }

                if (tmpIsChange)
                {
                    #region 覆盖式提交*******
                    // For a replacement, blank page-size values are filled from the StP-PageSize
                    // attribute still on the old markup, which is why this runs before
                    // SetHtmlById. It runs only when both lists are non-empty and the same length.
                    if (tmpPageIdList != null && tmpPageValueList != null && tmpPageIdList.Count > 0 && tmpPageIdList.Count == tmpPageValueList.Count)
                    {
                        for (int ii = 0; ii < tmpPageIdList.Count; ii++)
                        {
                            string id = tmpPageIdList[ii];
                            string val = tmpPageValueList[ii];
                            if (String.IsNullOrEmpty(val) || String.IsNullOrEmpty(val.Trim()))
                            {
                                tmpPageValueList[ii] = buildHtml.GetAttribute(id, "StP-PageSize");
                            }
                        }
                    }
                    buildHtml.SetHtmlById(sd.BlockNumber, tmpNextHtml);
                    #endregion
                }
                

                if (!tmpIsChange)
                {
                    #region 插入式提交*******
                    // For a new block, the box element is preferred; if it is missing or blank,
                    // the area returned by GetAreaBySelectedId receives the HTML.
                    string isBoxHtml = buildHtml.GetHtmlById(sd.BlockBoxId, true);
                    if (!String.IsNullOrEmpty(isBoxHtml) && !String.IsNullOrEmpty(isBoxHtml.Trim()))
                    {
                        buildHtml.InsertHtmlToId(sd.BlockBoxId, tmpNextHtml);
                    }
                    else
                    {
                        string tmpPageAreaId = SolteVex.BuildData.AppCode.SourceDesign.GetAreaBySelectedId(sd.BlockAreaId);
                        buildHtml.InsertHtmlToId(tmpPageAreaId, tmpNextHtml);
                    }
                    #endregion
                }

                // Tags the block with its id, number, version, design-source flag and area,
                // whichever path placed it.
                buildHtml.SetAttribute(sd.BlockNumber, "ds_block_id", sd.BlockId);
                buildHtml.SetAttribute(sd.BlockNumber, "ds_number", sd.BlockNumber);
                buildHtml.SetAttribute(sd.BlockNumber, "ds_v", sd.BlockVersion.ToString());
                buildHtml.SetAttribute(sd.BlockNumber, "is_design_source", "true");
                buildHtml.SetAttribute(sd.BlockNumber, "design_source_area", SolteVex.BuildData.AppCode.SourceDesign.GetAreaBySelectedId(sd.BlockAreaId));

                // Page sizes are applied last, to every id in tmpPageIdList.
                EditPageSize(buildHtml, tmpPageIdList, tmpPageValueList);

                string tmpSetHtml = buildHtml.ToString();
                if(!String.IsNullOrEmpty(tmpSetHtml) && !String.IsNullOrEmpty(tmpSetHtml.Trim()))
                {
                    SolteVex.BuildData.AppCode.DataItems.SetInnerHtml(pageFilePath, buildHtml.ToString());
                }
            }

            // The copy step runs regardless of the ASPX flag and after any page write.
            if(IsCopyJsCss)
            {
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                {
                    // For each asset kind, the folder copy comes before the edit step.
                    SDCopyJsDirectory(sdXml, tmpBlockDirectory, tmpBlockNumber, _OsView);
                    SDEditJs(sdXml, tmpBlockDirectory, tmpBlockNumber, _OsView);
                }

                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                {
                    SDCopyCssDirectory(sdXml, tmpBlockDirectory, tmpBlockNumber, _OsView);
                    SDEditCss(sdXml, tmpBlockDirectory, tmpBlockNumber, _OsView);
                }

                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditImage)
                {
                    SDCopyImageDirectory(sdXml, tmpBlockDirectory, tmpBlockNumber, _OsView);
                }
            }

        }

        /// <summary>
        /// Sets StP-PageSize on each id from the value at the same index, using "1" when that value
        /// is missing or empty. With ids [a, b] and values ["10"], a gets "10" and b gets "1"
        /// because the out-of-range index is caught; a null value list gives "1" for every id. A
        /// null or empty id list does nothing.
        /// </summary>
        public void EditPageSize(BuildHtmls buildHtml, List<string> _IdList, List<string> _ValueList)
        {
            if (_IdList != null && _IdList.Count > 0)
            {
                for (int ii = 0; ii < _IdList.Count; ii++)
                {
                    string id = _IdList[ii];
                    string val = "1";
                    try
                    {
                        val = _ValueList[ii];
                    }
                    catch 
                    {
                        val = "1";
                    }
                    if (String.IsNullOrEmpty(val))
                    {
                        val = "1";
                    }
                    buildHtml.SetAttribute(id, "StP-PageSize", val);
                }
            }
        }

        /// <summary>
        /// Edits the page open in the current tab. The path comes from GetCurrentPageFullPath and
        /// the PC or mobile view from GetIsPcOrMobile, and OwnerEditPage is called with asset
        /// copying on. A blank message or path returns early.
        /// </summary>
        public void EditPage(string mesg)
        {
            string pageFilePath = GetCurrentPageFullPath();
            if (String.IsNullOrEmpty(mesg))
            {
                return;
            }
            if (String.IsNullOrEmpty(pageFilePath))
            {
                return;
            }
            if (String.IsNullOrEmpty(mesg.Trim()))
            {
                return;
            }
            if (String.IsNullOrEmpty(pageFilePath.Trim()))
            {
                return;
            }
            SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView = SolteVex.BuildData.AppCode.SourceDesignXml.GetIsPcOrMobile();
            this.OwnerEditPage(mesg, pageFilePath, true, _OsView);
        }
    }
}
