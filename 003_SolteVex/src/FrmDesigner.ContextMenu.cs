/*
 * Holds part of the designer form: regex cutting helpers, the constructor's setup, accessors for
 * the data-list template elements of the open page, and the context-menu handlers. The handlers
 * edit page CSS, send window system commands, copy control assets into the site and reference them
 * from the page, open or switch design tabs, download site files over FTP, and delete or rewrite
 * design-source blocks in pages. Most handlers act on the selected tab of tabContain cast to
 * ObviVia, so they need an open tab. DeleteAllPage removes a block's files and then calls
 * OwnerDeletePage once for each listed page. EditPage resolves the current page and view type and
 * hands them to OwnerEditPage, which rewrites the page HTML and then calls EditPageSize.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using WeifenLuo.WinFormsUI.Docking;
using LumiSoft.Net.FTP;
using LumiSoft.Net.FTP.Client;
using SolteVex.BuildHtml;
using SolteVex.ExplodeData;

#endregion

namespace SolteVex
{
	/// <summary>
	///设计器窗体类
	/// </summary>
	public partial class FrmDesigner : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns the first match ignoring case, with Singleline so "." also crosses line breaks;
		/// e.g. "a&lt;B&gt;x\n&lt;/b&gt;" with "&lt;b&gt;.*&lt;/b&gt;" gives
		/// "&lt;B&gt;x\n&lt;/b&gt;". When nothing matches, the Value of the failed Match is the
		/// empty string.
		/// </summary>
		public static string getRegex(string str,string strRegex)
		{
			Regex myregex = new Regex(strRegex,RegexOptions.IgnoreCase|RegexOptions.Singleline);
			Match myMath = myregex.Match(str);
			return myMath.Value;
		}
		/// <summary>
		/// Collects every non-overlapping match in order, using default options (case-sensitive,
		/// "." stops at line breaks); returns an empty list when nothing matches.
		/// </summary>
		public static List<string> getRegexCollection(string str,string strRegex)
		{
			List<string> myList = new List<string>();
			MatchCollection mathcoledtion = Regex.Matches(str, strRegex);
			foreach (Match mc in mathcoledtion)
			{
				myList.Add(mc.Value);
			}
			return myList;
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Path of the site file; its parent directory is taken as the site folder by the asset
		/// copy and the downloads.
		/// </summary>
		public string _sitePath = "";
		public frmDesignStart fsd = null;
		public string siteName = "";
		public ShoveTabControl tabContain = null;
		private DocumentWindow dw = null;              //管理所有的窗体
		private bool formMove = false;
		private FrmApplicationDesk frm_application_desk = null;
		private Hashtable htCss = null;
		private string menucmd = "<br />";
		private Hashtable openWindowList = null;      //打开窗体集合
		private Hashtable propertiseList = null;
		private Sites site = null;                     //站点类   
		private SiteOptionHelp SiteHelper = null;      //站点帮助
		private SiteTreeView stv = null;
		/// <summary>
		/// Page node remembered by CurrentPageSaveDefault and reopened by CurrentPageOpenDefault.
		/// </summary>
		public System.Windows.Forms.TreeNode static_tn = null;

		#region MULTHREAD PARAM
		private List<Thread> ExplodeThreadList = new List<Thread>();
		private ManualResetEvent mMRE = new ManualResetEvent(false);
		private int AllThreadCount = 0;
		private bool TimeIsStop=true;
		private System.Windows.Forms.Timer mTm = null;
		#endregion
		private CommandManage _manage=null;
		private System.Windows.Forms.Timer MarkTime = null;
		private bool MarkTimeStarted = false;
		#region
		public FrmDesigner(Sites sites_site, FrmApplicationDesk frm_application_desk)
		{
			InitializeComponent();
			// Any exception is shown in a message box and the remaining steps are skipped, so
			// fields assigned later (window lists, tree, start form) stay null.
			try
			{
				site = sites_site;
				SiteHelper = new SiteOptionHelp();
				this.frm_application_desk = frm_application_desk;
				this.SiteHelper.InitializeData(this.site,
					this.frm_application_desk, 1);
				if (this.site != null) {
					this.frm_application_desk.lbSiteName.Text = this.site.Alias;
				}
				SiteOptionHelp.FtpEnable = AppConfig.App_System_CanFtpEnable;
				lblEIMSID.Text=PublicValue.currentLoginedUser.ID.ToString();
				lblUserName.Text=PublicValue.currentLoginedUser.name;
				lblIntity.Text += PublicFunction.GetUserIdentity(PublicValue.currentLoginedUser.default_identity);
				
				IsOpen = true;
				// 窗口全屏
				
				MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
				// The MaximumSize set just before caps the maximized form to the primary screen's
				// working area.
				this.WindowState = FormWindowState.Maximized;

				openWindowList = new Hashtable();
				propertiseList = new Hashtable();
				htCss = new Hashtable();
				stv = new SiteTreeView();
				CreateMenu();
				ReadRencentProject();
				
				controlView1.Hide();
				this.Controls.Add(controlView1);
				initialControl();
				// Static reference to this form; Controls_Js_Initialize reads _sitePath through
				// it.
				FrmDesigner.mInitialize = this;

				this.fsd = new frmDesignStart(frm_application_desk, this);
				// The model-site item is enabled only for users whose mobile is verified, and the
				// activation item only for users whose mobile is not.
				modelSiteToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified ? true : false;
				activeSoftToolStripMenuItem.Enabled = PublicValue.currentLoginedUser.mobile_verified ? false : true;
				this.Load += new EventHandler(this.ApplicationForm_Load);
				this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ApplicationForm_FormClosing);
				this.shoveTabControl1.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		#endregion

		/// <summary>
		/// The getter wraps the element's inner HTML in FooterTemplate tags, but the setter writes
		/// the value raw; setting "x" then reading gives
		/// "&lt;FooterTemplate&gt;x&lt;/FooterTemplate&gt;". The header and item properties below
		/// follow the same pattern with their own elements.
		/// </summary>
		public string DataListFooter
		{
			get
			{
				return "<FooterTemplate>" + GetHtmlElementById("ShoveEIMS_201011273309").InnerHtml + "</FooterTemplate>";
			}
			set
			{
				GetHtmlElementById("ShoveEIMS_201011273309").InnerHtml = value;
			}
		}

		public string DataListHeader
		{
			get
			{
				return "<HeaderTemplate>" + GetHtmlElementById("ShoveEIMS_201011273308").InnerHtml + "</HeaderTemplate>";
			}
			set
			{
				GetHtmlElementById("ShoveEIMS_201011273308").InnerHtml = value;
			}
		}

		public string DataListItem
		{
			get
			{
				return "<ItemTemplate>" + GetHtmlElementById("ShoveEIMS_2010112733010").InnerHtml + "</ItemTemplate>";
			}
			set
			{
				GetHtmlElementById("ShoveEIMS_2010112733010").InnerHtml = value;
			}
		}

		public ShoveTabControl GetTabControl
		{
			get
			{
				return tabContain;
			}
		}

		#region 定义常量

		/// <summary>
		/// tabContain is dereferenced only after isNullDesing() returns false.
		/// </summary>
		private bool IsDisplaySiteConfig
		{
			get
			{//判断是否平站点配置页面
				
				// 当前项目页,调试用
				if(isNullDesing())   
					return true;
				// 当没有页时
				else if (tabContain.TabPages.Count == 0)
					return true;
				else
					return false;
			}
		}
		#endregion

		#region 控件链接函数
		/// <summary>
		/// Begin and end are used as regex text, not escaped, and ".*" is greedy with Singleline,
		/// so the cut runs from the first begin to the last end; e.g. "a[x]b[y]c" with "\\[" and
		/// "\\]" gives "[x]b[y]".
		/// </summary>
		public string CutString(string str,string SplitBegin,string SplitEnd)
		{
			return getRegex(str,SplitBegin + ".*" + SplitEnd );
		}
		/// <summary>
		/// Drops length characters at the start and length+1 at the end; e.g. "[abc];" with length
		/// 1 gives "abc". An empty string is returned unchanged, and input shorter than 2*length+1
		/// characters makes Substring throw.
		/// </summary>
		public string CutKeyString(string strS,int length)
		{
			if(strS!="")
			{
				strS = strS.Substring(length);
				strS = strS.Substring(0,strS.Length - length - 1);
			}
			return strS;
		}
		#endregion

		#region 右键菜单事件处理方法
		// 新建Css样式
		public void AddCssStyle()
		{
			// On OK, the new rule goes into the selected page's source. If the source has no style
			// block, one is created before "</head>". Otherwise String.Replace puts the rule
			// before each "</style>". The source is then saved.
			CssStyle cs = new CssStyle("","",fcss.treeView1);
			if (cs.ShowDialog() == DialogResult.OK)
			{
				Regex regex = new Regex("<style.[\\s\\S]*</style>", RegexOptions.IgnoreCase);
				String str = regex.Match(((ObviVia)this.tabContain.SelectedTab).SourceView.Text).Value;
				if (str == "")
				{
					((ObviVia)this.tabContain.SelectedTab).SourceView.Text = ((ObviVia)this.tabContain.SelectedTab).SourceView.Text.Replace("</head>", "<style>\n" + cs.StyleName + "\n{\n\t" + cs.CurrStyle + "}\n</style>\n</head>");
				}
				else
					((ObviVia)this.tabContain.SelectedTab).SourceView.Text = ((ObviVia)this.tabContain.SelectedTab).SourceView.Text.Replace("</style>", cs.StyleName + "\n{\n" + cs.CurrStyle + "}\n</style>");

				((ObviVia)this.tabContain.SelectedTab).SourceView.Save(true);
				// Rebuilds the style tree so it lists the rule just written.
				InitStyleTree();
			}
		}

        // 设置加粗
        public void Bold()
        {
            ((ObviVia)this.tabContain.SelectedTab).MyWebBrowser.Document.ExecCommand("Bold", false, null);
        }
        /// <summary>
        /// Value of the Win32 WM_SYSCOMMAND message.
        /// </summary>
        private const int WM_SYSCOMMAND = 274;

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="cmd"></param>
        public static void senderAPI(System.IntPtr hWnd,string cmd)
        {
            // Mouse capture is released first, then each of the nine case codes sends
            // WM_SYSCOMMAND to hWnd with its own command value; any other code sends nothing.
            ReleaseCapture(); 
            switch (cmd) { 
                case "M": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61449, 0);
                    break;
                case "L": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61441, 0);
                    break;
                case "T": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61443, 0);
                    break;
                case "R": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61442, 0);
                    break;
                case "B":
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61446, 0);
                    break;
                case "LT": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61444, 0);
                    break;
                case "RT": 
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61445, 0);
                    break;
                case "RB":
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61448, 0);
                    break;
                case "LB":
                    SendMessage(hWnd, FrmDesigner.WM_SYSCOMMAND, 61447, 0);
                    break; 
            } 
        }

		// 控件的图片、样式和脚本复制到站点并引用到当前页面
		public void Controls_Js_Initialize(string imgPath, string cssPath, string scriptPath, string controlID, string tempID)
		{
			try
			{
				// Site-relative URLs used in the tags injected into the page, matching where the
				// files are placed under the site folder.
				string cssUrl = "/Css/Control.css";
				string jsUrl = "/Js/Control.js";
				// Uses the static mInitialize set in the constructor, not this; the site folder is
				// the parent of the site file path.
				string siteDir = Directory.GetParent(mInitialize._sitePath).FullName;

				if (!Directory.Exists(siteDir + "\\Images\\Control"))
				{
					Directory.CreateDirectory(siteDir + "\\Images\\Control");
				}
				if (!Directory.Exists(siteDir + "\\Js"))
				{
					Directory.CreateDirectory(siteDir + "\\Js");
				}

				if (Directory.Exists(imgPath))
				{
					DirectoryInfo imgDir = new DirectoryInfo(imgPath);
					foreach (FileInfo img in imgDir.GetFiles())
					{
						string target = siteDir + "\\Images\\Control\\" + Path.GetFileName(img.FullName);
						// Only missing names are copied; an image already in the site keeps its
						// current content.
						if (!File.Exists(target))
						{
							File.Copy(img.FullName, target, true);
						}
					}
				}

				// Both calls write into one shared site file per type, passing a key of "EIMS_C_"
				// plus controlID (e.g. controlID 12 gives "EIMS_C_12") and tempID.
				CssJsToSite(cssPath + "\\Control.css", siteDir + "\\Css\\Control.css", "EIMS_C_" + controlID, tempID);
				CssJsToSite(scriptPath + "\\Control.js", siteDir + "\\Js\\Control.js", "EIMS_C_" + controlID, tempID);

				// Stays null when scriptPath does not exist, which makes the script-tag loop below
				// skip.
				FileInfo[] scripts = null;
				if (Directory.Exists(scriptPath))
				{
					DirectoryInfo scriptDir = new DirectoryInfo(scriptPath);
					scripts = scriptDir.GetFiles("*.js");
					foreach (FileInfo js in scripts)
					{
						// Control.js is left out here because the CssJsToSite call above handles
						// it; every other .js file is copied to the site Js folder unless that
						// name is already there.
						if (js.Extension.ToLower() == ".js" && js.Name.ToLower() != "control.js")
						{
							string target = siteDir + "\\Js\\" + Path.GetFileName(js.FullName);
							if (!File.Exists(target))
							{
								File.Copy(js.FullName, target, true);
							}
						}
					}
				}

				// Tags go into the live document only when a tab is selected, and each gets a
				// fixed id so later calls add no duplicates.
				if (this.tabContain != null && this.tabContain.SelectedTab != null)
				{
					ObviVia sp = (ObviVia)this.tabContain.SelectedTab;
					HtmlDocument doc = sp.MyWebBrowser.Document;
					// Expects the page to have at least one head element.
					HtmlElement head = doc.GetElementsByTagName("head")[0];
					HtmlElement element = null;

					if (doc.GetElementById("controljs") == null)
					{
						element = doc.CreateElement("script");
						element.Id = "controljs";
						element.SetAttribute("type", "text/javascript");
						element.SetAttribute("src", jsUrl);
						head.AppendChild(element);
					}

					if (scripts != null && scripts.Length > 0)
					{
						foreach (FileInfo js in scripts)
						{
							if (js.Name.ToLower() == "control.js")
								continue;

							// The tag id is the file name without its extension, e.g. "slider.js"
							// gives "slider".
							string scriptId = js.Name.Replace(js.Extension, "");
							if (doc.GetElementById(scriptId) == null)
							{
								element = doc.CreateElement("script");
								element.Id = scriptId;
								element.SetAttribute("type", "text/javascript");
								element.SetAttribute("src", "/Js/" + js.Name);
								head.AppendChild(element);
							}
						}
					}

					if (doc.GetElementById("controlcss") == null)
					{
						element = doc.CreateElement("link");
						element.Id = "controlcss";
						element.SetAttribute("href", cssUrl);
						element.SetAttribute("type", "text/css");
						element.SetAttribute("rel", "stylesheet");
						head.AppendChild(element);
					}
				}
			}
			catch (Exception ex)
			{
				// Shows the exception text; copies and tags done before the failure stay in place.
				MessageBox.Show(ex.ToString());
			}
		}

		// 新建Div区域
		public void CreateContain(TreeNode node)
		{
			try
			{
				// The tab control is built once, docked into plDesign with its draw, mouse, select
				// and double-click handlers; later calls reuse it.
				if (this.tabContain == null)
				{
					this.tabContain = new ShoveTabControl();

					this.tabContain.Name = "tabContain";
					this.tabContain.SelectedIndex = 0;
					this.tabContain.TabIndex = 0;
				
					this.tabContain.Dock = DockStyle.Fill;

					this.tabContain.IsTabCloseButton = true;
					this.tabContain.IsShowBackGroundImage = true;

					this.tabContain.DrawItem += new DrawItemEventHandler(this.tabContain_DrawItem);
					this.tabContain.MouseDown += new MouseEventHandler(this.tabContain_MouseDown);
					this.tabContain.Selected += new TabControlEventHandler(this.tabContain_Selected);
					this.tabContain.DoubleClick += new EventHandler(this.tabContain_DoubleClick);

					this.plDesign.Controls.Add(this.tabContain);
				}

				// Tabs are keyed by node.Name, so asking for an open node selects its tab instead
				// of opening a second one.
				if (this.tabContain.TabPages.ContainsKey(node.Name))
				{
					this.tabContain.SelectedTab = this.tabContain.TabPages[node.Name];
					InitStyleTree();
					return;
				}

				// dw is created on the first new page and reused for later ones.
				if (dw == null)
				{
					dw = new DocumentWindow(_manage, this);
				}
				// Passes the property grid held by fpro, so the new page can show its properties
				// there.
				dw.CreateDesign(this.tabContain, node, fpro.propertyGrid1);
				InitStyleTree();
				// The tab strip is enabled once a design page has been created.
				this.shoveTabControl1.Enabled = true;
			}
			catch (Exception exce)
			{
				// Exceptions are swallowed; the text only goes into a local, so a failed open
				// shows nothing.
				string str = exce.ToString();
			}
		}

		// 当前页面保存为默认页
		public void CurrentPageSaveDefault()
		{
			// Does nothing when there are no tabs or no selection; otherwise stores the selected
			// page's node in static_tn.
			if (this.tabContain == null)
				return;

			ObviVia sp=((ObviVia)this.tabContain.SelectedTab);
			
			if (sp == null)
				return;

			static_tn = sp.TNode;
		}
		// 当前页面打开默认页
		public void CurrentPageOpenDefault()
		{
			// Closes the selected tab after removing its window-menu entry; errors while closing
			// are ignored and the reopen below still runs.
			try
			{
				if (this.tabContain != null && this.tabContain.TabPages != null && this.tabContain.SelectedTab != null)
				{
	                ObviVia sp = (ObviVia)this.tabContain.SelectedTab;
	                if (sp != null)
	                    RemoveWindowItemMenu(sp.Name);
					this.tabContain.TabPages.Remove(this.tabContain.SelectedTab);
				}
			}
			catch
			{
			}
			
			// Reopens the remembered node; with nothing remembered, the call only closes the tab.
			if (static_tn != null)
				OpenFile(static_tn);
			
		}

		// 删除当前项目页面
        public void DeleteAllPage(string nIdOrNumberMsg)
		{
            string _ID = "";
            string _Number = "";
            string[] strArr;
            #region 检查字符
            // Expects "ID|Number", e.g. "15|A001" gives ID "15" and Number "A001"; fields after
            // the second are ignored, and fewer than two fields or a blank part returns without
            // action.
            if (string.IsNullOrEmpty(nIdOrNumberMsg) ||
                string.IsNullOrEmpty(nIdOrNumberMsg.Trim()))
                return;

            strArr = nIdOrNumberMsg.Split(new char[] { '|' });

            if (strArr.Length < 2)
                return;
          
            _ID = strArr[0].Trim();
            _Number = strArr[1].Trim();

            if (string.IsNullOrEmpty(_ID) || string.IsNullOrEmpty(_ID.Trim()))
                return;

            if (string.IsNullOrEmpty(_Number) || string.IsNullOrEmpty(_Number.Trim()))
                return;

            #endregion

            // The view type (PC or MOBILE) is read once and used by every step below.
            SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsView;
            try
            {
                // CSS and JS are removed only when their edit flags are on.
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                    SDDeleteCss(_Number, _OsView);
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                    SDDeleteJs(_Number, _OsView);

                string _SitePath = this._sitePath;
                // A path to an ".eims" file is reduced to its folder, e.g. "D:\\Site\\a.eims"
                // becomes "D:\\Site".
                if (_SitePath.EndsWith(".eims"))
                {
                    _SitePath = Path.GetDirectoryName(_SitePath);
                }
                SolteVex.BuildData.AppCode.SourceDesign.DeleteBlockFileBySite(_SitePath, _ID, _Number, _OsView);

            }
            catch (Exception ex)
            {
                // A failure here is swallowed so the page cleanup below still runs.
                string _Es = ex.ToString();
            }



            try
            {
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
                {
                    // The PC page list is replaced by the mobile list in MOBILE view. A list such
                    // as "index.aspx|news.aspx" leads to two OwnerDeletePage calls, and each
                    // repeats the CSS, JS and block-file deletion.
                    string _PageList = SolteVex.BuildData.AppCode.SourceDesign.GetPcPageList(this._sitePath, false, _Number);

                    if (_OsView == SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum.MOBILE)
                        _PageList = SolteVex.BuildData.AppCode.SourceDesign.GetMobilePageList(this._sitePath, false, _Number);
                    if (!string.IsNullOrEmpty(_PageList))
                    {
                        List<string> _PageStrList = SolteVex.BuildData.AppCode.DataItems.StringToList(_PageList, '|');
                        if (_PageStrList != null && _PageStrList.Count > 0)
                        {
                            foreach (string _pagename in _PageStrList)
                            {
                                this.OwnerDeletePage(_ID + "|" + _Number, _pagename);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string _Es = ex.ToString();
            }

		}
        /// <summary>
        /// 引用页面删除
        /// </summary>
        /// <param name="nIdOrNumberMsg"></param>
        /// <param name="nPageName"></param>
        public void OwnerDeletePage(string nIdOrNumberMsg, string nPageName)
        {
            // Parses and rejects "ID|Number" the same way as DeleteAllPage.
            string _ID = "";
            string _Number = "";
            #region 检查字符
            if (string.IsNullOrEmpty(nIdOrNumberMsg) ||
                string.IsNullOrEmpty(nIdOrNumberMsg.Trim()))
                return;

            string[] strArr = nIdOrNumberMsg.Split(new char[] { '|' });

            if (strArr.Length < 2)
                return;

            _ID = strArr[0].Trim();
            _Number = strArr[1].Trim();

            if (string.IsNullOrEmpty(_ID) || string.IsNullOrEmpty(_ID.Trim()))
                return;

            if (string.IsNullOrEmpty(_Number) || string.IsNullOrEmpty(_Number.Trim()))
                return;

            #endregion


            if (_Number == null || string.IsNullOrEmpty(_Number.Trim()))
            {
            }
            else
            {
                // Any exception in these steps is swallowed without a message, and the remaining
                // steps are skipped.
                try
                {
                    // Reads the view type from the static setting rather than from a parameter.
                    SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView = SolteVex.BuildData.AppCode.SourceDesignXml.OsView;
                    if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                        SDDeleteCss(_Number, _OsView);
                    if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                        SDDeleteJs(_Number, _OsView);
                    // The .aspx part is removed only when a page name is given and the aspx flag
                    // is on.
                    if (!string.IsNullOrEmpty(nPageName) &&
                        SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
                        SDDeleteAspx(nPageName, _Number, _OsView);

                    string _SitePath = this._sitePath;
                    if (_SitePath.EndsWith(".eims"))
                    {
                        _SitePath = Path.GetDirectoryName(_SitePath);
                    }
                    SolteVex.BuildData.AppCode.SourceDesign.DeleteBlockFileBySite(_SitePath, _ID, _Number, _OsView);

                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// 页面排版刷新
        /// </summary>
		private void SDOwnerRefresh()
		{
			// Reloads this form's stv from AppConfig.DefaultSitePath rooted at ".\\" and redraws
			// it; errors are swallowed.
			if (stv != null)
			{
				try
				{
					stv.LoadAllFiles(AppConfig.DefaultSitePath, ".\\");
					stv.RefreshTreeView(".\\");
				}
				catch (Exception ex)
				{
					string _Es = ex.ToString();
				}
			}
		}

        // 下载全部文件
		public void DownAllFiles()
		{
			if (MessageBox.Show("您确定覆盖本地所有文件吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				// The site folder is everything before the last backslash, e.g.
				// "C:\\Sites\\demo\\demo.eims" gives "C:\\Sites\\demo"; a path with no backslash
				// makes Substring throw.
				string siteFolder = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));
				// The FtpClient is built from the site's FTP settings, and Connect fills client2,
				// which is used for listing and transfers; nothing is downloaded unless Connect
				// returns true.
				FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
				FTP_Client client2 = new FTP_Client();
				if (client.Connect(ref client2))
				{
					FTP_ListItem[] items = client.GetList(client2, "/");
					ffile.lblTip.Text = "开始下载站点 " + stv.SelectedNode.Text + "...";
					foreach (FTP_ListItem item in items)
					{
						// Skips names that resolve to the site folder itself or outside it, e.g.
						// ".." or "../x".
						if (!IsInsideFolder(siteFolder, siteFolder + "/" + item.Name))
						{
							continue;
						}
						if (item.IsDir)
						{
							if (!Directory.Exists(siteFolder + "/" + item.Name))
							{
								Directory.CreateDirectory(siteFolder + "/" + item.Name);
							}
							// Folders are created locally and handed to LoadAllFiles with a remote
							// "/name/" path and the matching local path.
							this.LoadAllFiles(client, client2, "/" + item.Name + "/", siteFolder + "/" + item.Name + "/");
						}
						else
						{
							client2.GetFile(item.Name, siteFolder + "/" + item.Name);
						}
					}
					ffile.lblTip.Text = "站点下载完成 " + stv.SelectedNode.Text;
					// Leaves the completion text up for 1000 ms (0x3e8) before clearing it.
					Thread.Sleep(0x3e8);
					ffile.lblTip.Text = "";
				}
			}
		}

        // 下载单个文件
		public void DownFile()
		{
			if (MessageBox.Show("您确定覆盖本地相同文件吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				// The site tree is taken as the first control of ffile.panel1.
				SiteTreeView ctl = (SiteTreeView) ffile.panel1.Controls[0];
				if (ctl.SelectedNode != null)
				{
					FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
					FTP_Client client2 = new FTP_Client();
					ffile.lblTip.Text = "开始下载 " + ctl.SelectedNode.Text + "...";
					// Nodes tagged "Directory" are folders; any other node is downloaded as a
					// single file through client.DownFile, without the Connect call.
					if (ctl.SelectedNode.Tag.ToString() != "Directory")
					{
						// One leading character of a file node's name is dropped, and for folders
						// below, two are dropped; e.g. a folder node named ".\\css" gives "css".
						string localFile = this._sitePath.Substring(0, this._sitePath.LastIndexOf("\\")) + ctl.SelectedNode.Name.Substring(1);
						client.DownFile(ctl.SelectedNode.Text, localFile);
					}
					else if (client.Connect(ref client2))
					{
						// The folder branch runs only when Connect succeeds; it lists the remote
						// folder and creates the local folder first.
						FTP_ListItem[] items = client.GetList(client2, "/" + ctl.SelectedNode.Name.Substring(2) + "/");
						string siteFolder = this._sitePath.Substring(0, this._sitePath.LastIndexOf("\\"));
						if (!Directory.Exists(siteFolder + "/" + ctl.SelectedNode.Name.Substring(2)))
						{
							Directory.CreateDirectory(siteFolder + "/" + ctl.SelectedNode.Name.Substring(2));
						}
						foreach (FTP_ListItem item in items)
						{
							// Each entry is checked against the chosen folder, not the whole site.
							if (!IsInsideFolder(siteFolder + "/" + ctl.SelectedNode.Name.Substring(2), siteFolder + "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name))
							{
								continue;
							}
							if (item.IsDir)
							{
								if (!Directory.Exists(siteFolder + "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name))
								{
									Directory.CreateDirectory(siteFolder + "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name);
								}
								this.LoadAllFiles(client, client2, "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name + "/", siteFolder + "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name + "/");
							}
							else
							{
								// Files are fetched by full remote path, and subfolders are walked
								// through LoadAllFiles.
								client.DownFile("/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name, siteFolder + "/" + ctl.SelectedNode.Name.Substring(2) + "/" + item.Name);
							}
						}
					}
					// The completion text is shown even when Connect failed.
					ffile.lblTip.Text = "下载完成 " + ctl.SelectedNode.Text;
					Thread.Sleep(0x3e8);
					ffile.lblTip.Text = "";
				}
			}
		}

        // 判断路径是否位于指定文件夹内
		private static bool IsInsideFolder(string baseDir, string path)
		{
			// The separator appended to the base keeps "C:\\site2\\x" from passing for "C:\\site",
			// and GetFullPath resolves ".." and "/"; e.g. "C:\\s/../t" becomes "C:\\t" and fails.
			// The length test rejects the base itself, and the comparison ignores case.
			string root = Path.GetFullPath(baseDir + Path.DirectorySeparatorChar);
			string full = Path.GetFullPath(path);
			return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

        // 编辑Css
		public void EditCssStyle()
		{
			// Needs a selected style node: its Text is the selector and its ToolTipText the
			// current style text.
			string curr = fcss.treeView1.SelectedNode.ToolTipText;
			CssStyle cs = new CssStyle(fcss.treeView1.SelectedNode.Text, curr, fcss.treeView1);
			cs.ShowDialog();
			if (cs.isOk)
			{
				Regex regex = new Regex("<style.[\\s\\S]*</style>", RegexOptions.IgnoreCase);
				String str = regex.Match(((ObviVia)this.tabContain.SelectedTab).SourceView.Text).Value;
				// The selector is matched as written (escaped: ".title" is not "<title"), up to
				// the first "}", so the first rule of that name is the one replaced.
				regex = new Regex(Regex.Escape(fcss.treeView1.SelectedNode.Text) + "[^}]*}", RegexOptions.IgnoreCase);
				String cur = regex.Match(((ObviVia)this.tabContain.SelectedTab).SourceView.Text).Value;
				// When no rule matches, the source is left as it was but is still saved and the
				// tree rebuilt.
				if (cur != "")
					((ObviVia)this.tabContain.SelectedTab).SourceView.Text = ((ObviVia)this.tabContain.SelectedTab).SourceView.Text.Replace(cur, cs.StyleName + "\n{" + cs.CurrStyle + "\n}");
				((ObviVia)this.tabContain.SelectedTab).SourceView.Save(true);
				InitStyleTree();
			}
		}

        /// <summary>
        /// 引用页面修改
        /// </summary>
        /// <param name="mesg">ID|Number字符串,号段以|分割</param>
        /// <param name="pageFilePath">页面的物理路径</param>
        /// <param name="IsCopyJsCss"></param>
        /// <param name="_OsView">配置的页面类型</param>
        public void OwnerEditPage(string mesg, string pageFilePath, bool IsCopyJsCss, SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView)
        {
            // Returns without action when any argument is blank or the page file is missing.
            if (string.IsNullOrEmpty(mesg) ||
                string.IsNullOrEmpty(mesg.Trim()) ||
                string.IsNullOrEmpty(pageFilePath) ||
                string.IsNullOrEmpty(pageFilePath.Trim()) ||
                !File.Exists(pageFilePath))
                return;

            string strHtml = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(pageFilePath);

            // The block is built from mesg, and the XML helper then gives its directory and number
            // for the file steps below.
            SolteVex.BuildData.AppCode.SourceDesign _Sd = new SolteVex.BuildData.AppCode.SourceDesign(mesg);
            _Sd.CreateBlock(mesg);

            SolteVex.BuildData.AppCode.SourceDesignXml _SdXml = new SolteVex.BuildData.AppCode.SourceDesignXml(_Sd);

            string _BlockDirectory = _SdXml.PathBlockDirectory;
            string _Number = _SdXml.BlockNumber;

            if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditAspx)
            {
                // Reads the block's code file and lets RefEditText rewrite it in place as Aspx
                // code before it goes into the page.
                string _CodeFullPath = SolteVex.BuildData.AppCode.SourceDesignXml.PathBlockCodeFullPath(_BlockDirectory, _Number);
                string _CodeStr = SolteVex.BuildData.AppCode.DataItems.GetInnerHtml(_CodeFullPath);
                SolteVex.ExplodeData.ShowExplode.RefEditText(SolteVex.BuildData.AppCode.SourceDesign.mCodeType.Aspx, _Number, ref _CodeStr, false);

                BuildHtmls bh = new BuildHtmls(strHtml);

                bool IsExis = false;

                // Comma lists of element ids and page-size values, paired by index.
                List<string> _IdList = SolteVex.BuildData.AppCode.DataItems.StringToList(_Sd.BlockPageIdList, ',');
                List<string> _ValueList = SolteVex.BuildData.AppCode.DataItems.StringToList(_Sd.BlockPageValueList, ',');
                // The existing block HTML is read before the tag is removed; a non-blank result
                // means the block already exists.
                string _Old = bh.GetHtmlById(_Sd.BlockNumber, true);

                bh.RemoveBlockTag(_Sd.BlockNumber);
                bh.AddBlockTag(ref _CodeStr, _Sd.BlockNumber);

                if (!string.IsNullOrEmpty(_Old) && !string.IsNullOrEmpty(_Old.Trim()))
                    IsExis = true;

                if (IsExis)
                {
                    // For an existing block whose lists have equal length, blank values take the
                    // element's current StP-PageSize; e.g. values ["10", ""] keep the second id's
                    // size.
                    if (_IdList != null && _ValueList != null && _IdList.Count > 0 && _IdList.Count == _ValueList.Count)
                    {
                        for (int x = 0; x < _IdList.Count; x++)
                        {
                            string _Id = _IdList[x];
                            string _Value = _ValueList[x];
                            if (string.IsNullOrEmpty(_Value) || string.IsNullOrEmpty(_Value.Trim()))
                            {
                                _ValueList[x] = bh.GetAttribute(_Id, "StP-PageSize");
                            }
                        }
                    }
                    bh.SetHtmlById(_Sd.BlockNumber, _CodeStr);
                }
                if (!IsExis)
                {
                    // A new block goes into the box element when it has content, otherwise into
                    // the area resolved from BlockAreaId.
                    string _Area = bh.GetHtmlById(_Sd.BlockBoxId, true);
                    if (!string.IsNullOrEmpty(_Area) && !string.IsNullOrEmpty(_Area.Trim()))
                    {
                        bh.InsertHtmlToId(_Sd.BlockBoxId, _CodeStr);
                    }
                    else
                    {
                        string strAreaId = BuildData.AppCode.SourceDesign.GetAreaBySelectedId(_Sd.BlockAreaId);
                        bh.InsertHtmlToId(strAreaId, _CodeStr);
                    }
                }

                // 设计器属性保存到模块中
                bh.SetAttribute(_Sd.BlockNumber, "ds_block_id", _Sd.BlockId);
                // Stamps the designer's id, number, version and area on the block element so it
                // can be found again.
                bh.SetAttribute(_Sd.BlockNumber, "ds_number", _Sd.BlockNumber);
                bh.SetAttribute(_Sd.BlockNumber, "ds_v", _Sd.BlockVersion.ToString());
                bh.SetAttribute(_Sd.BlockNumber, "is_design_source", "true");
                bh.SetAttribute(_Sd.BlockNumber, "design_source_area", BuildData.AppCode.SourceDesign.GetAreaBySelectedId(_Sd.BlockAreaId));

                // Writes the paired page sizes, defaulting to "1".
                this.EditPageSize(bh, _IdList, _ValueList);

                // The page file is written only when the result is non-blank, so an empty build
                // leaves it unchanged.
                string bs = bh.ToString();
                if (!string.IsNullOrEmpty(bs) && !string.IsNullOrEmpty(bs.Trim()))
                    SolteVex.BuildData.AppCode.DataItems.SetInnerHtml(pageFilePath, bh.ToString());
            }

            // Runs whether or not the aspx flag is on. JS and CSS are copied and then edited, and
            // images are only copied, each under its own flag.
            if (IsCopyJsCss)
            {
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditJs)
                {
                    SDCopyJsDirectory(_SdXml, _BlockDirectory, _Number, _OsView);
                    SDEditJs(_SdXml, _BlockDirectory, _Number, _OsView);
                }
                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditCss)
                {
                    SDCopyCssDirectory(_SdXml, _BlockDirectory, _Number, _OsView);
                    SDEditCss(_SdXml, _BlockDirectory, _Number, _OsView);
                }

                if (SolteVex.BuildData.AppCode.SourceDesignXml.IsEditImage)
                {
                    SDCopyImageDirectory(_SdXml, _BlockDirectory, _Number, _OsView);
                }
            }
        }

        /// <summary>
        /// 编辑页面尺寸
        /// </summary>
        /// <param name="buildHtml"></param>
        /// <param name="_IdList"></param>
        /// <param name="_ValueList"></param>
        public void EditPageSize(BuildHtmls buildHtml, List<string> _IdList, List<string> _ValueList)
        {
            // Each id gets the value at its index, or "1" when that value is empty or missing
            // (index past the end, or a null list, is caught); e.g. ids [a,b,c] with values [5]
            // give 5, 1, 1.
            if (_IdList != null && _IdList.Count > 0)
            {
                for (int x = 0; x < _IdList.Count; x++)
                {
                    string _Id = _IdList[x];
                    string _Value = "1";
                    try
                    {
                        _Value = _ValueList[x];
                    }
                    catch
                    {
                        _Value = "1";
                    }
                    if (string.IsNullOrEmpty(_Value))
                        _Value = "1";

                    buildHtml.SetAttribute(_Id, "StP-PageSize", _Value);
                }
            }
        }

        /// <summary>
        /// 本页面修改
        /// </summary>
        /// <param name="mesg">ID|Number字符串,号段以|分割</param>
        public void EditPage(string mesg)
        {
            // Returns when mesg or the current page path is blank.
            string _CurrentFullPath = GetCurrentPageFullPath();

            if (
                string.IsNullOrEmpty(mesg) ||
                string.IsNullOrEmpty(_CurrentFullPath) ||
                string.IsNullOrEmpty(mesg.Trim()) ||
                string.IsNullOrEmpty(_CurrentFullPath.Trim())
                )
                return;

            // Takes the view type from GetIsPcOrMobile rather than the static setting, and always
            // asks OwnerEditPage to copy JS and CSS.
            SolteVex.BuildData.AppCode.SourceDesignXml.OsEnum _OsView = SolteVex.BuildData.AppCode.SourceDesignXml.GetIsPcOrMobile();
            this.OwnerEditPage(mesg, _CurrentFullPath, true,_OsView);

        }
          #endregion
	}
}
