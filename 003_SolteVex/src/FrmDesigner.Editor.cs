using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LumiSoft.Net.FTP;
using LumiSoft.Net.FTP.Client;
using WeifenLuo.WinFormsUI.Docking;
using SolteVex.BuildData.AppCode;

namespace SolteVex
{
    /// <summary>
    /// The designer's members that its other parts call and that no file held: the window's
    /// layout, the open-page helpers, the css/js block upkeep of the site and the menu handlers.
    /// </summary>
    public partial class FrmDesigner
    {
        /// <summary>
        /// Set by the site helper before it opens the designer for a new site: Load then starts
        /// the site creation instead of showing the site.
        /// </summary>
        public static bool IsAutoCreateSite = false;

        /// <summary>
        /// Whether a designer window is open.
        /// </summary>
        public static bool IsOpen = false;

        private ControlView controlView1;
        private static SolteVex.ExplodeData.ShowExplodeInfo sei = null;

        #region layout

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // Every control and menu item the designer declares exists from the start; the ones
            // placed below get their place, the menu items get theirs in CreateMenu.
            foreach (System.Reflection.FieldInfo field in typeof(FrmDesigner).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
            {
                // tabContain is made when the first page opens (CreateContain).
                if (field.GetValue(this) == null && field.Name != "tabContain" && field.FieldType.GetConstructor(Type.EmptyTypes) != null
                    && (typeof(Control).IsAssignableFrom(field.FieldType) || typeof(ToolStripItem).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(OpenFileDialog))
                    && !typeof(Form).IsAssignableFrom(field.FieldType))
                {
                    object item = Activator.CreateInstance(field.FieldType);
                    if (item is Control) ((Control)item).Name = field.Name;
                    if (item is ToolStripItem) ((ToolStripItem)item).Name = field.Name;
                    field.SetValue(this, item);
                }
            }
            this.SuspendLayout();

            this.menuStrip1.Dock = DockStyle.Top;
            this.menuStrip1.BackColor = Color.FromArgb(240, 240, 240);

            // The title bar: user, identity and the window buttons.
            this.plMenu.Dock = DockStyle.Top;
            this.plMenu.Height = 30;
            this.plMenu.BackColor = Color.FromArgb(45, 125, 200);
            this.lblUserName.AutoSize = true;
            this.lblUserName.ForeColor = Color.White;
            this.lblUserName.Location = new Point(10, 8);
            this.lblEIMSID.AutoSize = true;
            this.lblEIMSID.ForeColor = Color.White;
            this.lblEIMSID.Location = new Point(160, 8);
            this.lblIntity.AutoSize = true;
            this.lblIntity.ForeColor = Color.White;
            this.lblIntity.Location = new Point(260, 8);
            this.plMenu.Controls.Add(this.lblUserName);
            this.plMenu.Controls.Add(this.lblEIMSID);
            this.plMenu.Controls.Add(this.lblIntity);

            // The tool bar tabs above the pages.
            this.shoveTabControl1.Dock = DockStyle.Top;
            this.shoveTabControl1.Height = 60;
            this.shoveTabControl1.Enabled = false;
            this.tabBase.Text = "常用";
            this.tabForm.Text = "表单";
            this.tabBaseControl.Text = "基本控件";
            this.tabUserControl.Text = "用户控件";
            this.tabText.Text = "文本";
            this.tabBase.Controls.Add(this.TsBase);
            this.tabForm.Controls.Add(this.tsForm);
            this.tabBaseControl.Controls.Add(this.tsBaseControl);
            this.tabUserControl.Controls.Add(this.tsUserControls);
            this.tabText.Controls.Add(this.tsText);
            this.shoveTabControl1.TabPages.AddRange(new TabPage[] { this.tabBase, this.tabForm, this.tabBaseControl, this.tabUserControl, this.tabText });

            // The dock panel fills the rest; the open pages sit in plDesign inside it.
            this.dockPanel1.Dock = DockStyle.Fill;
            this.dockPanel1.Theme = new DesignerDockTheme();
            // The auto-hide strip spans the whole dock panel as a window of its own; it goes
            // under the docked panes, which it would otherwise hide.
            foreach (Control c in this.dockPanel1.Controls)
            {
                if (c is AutoHideStripBase)
                {
                    c.SendToBack();
                    break;
                }
            }
            this.dockPanel1.DocumentStyle = DocumentStyle.DockingWindow;
            this.plDesign.Dock = DockStyle.Fill;
            this.plDesign.BackColor = Color.White;

            this.controlView1 = new ControlView();

            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.shoveTabControl1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.plMenu);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmDesigner";
            this.Text = "网站设计";
            this.ClientSize = new Size(1024, 700);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region site and page

        /// <summary>
        /// The site the designer shows.
        /// </summary>
        public Sites CurrentSiteInfo
        {
            get { return site; }
        }

        /// <summary>
        /// True when no site is open in the designer.
        /// </summary>
        private bool isNullDesing()
        {
            return string.IsNullOrEmpty(_sitePath) || tabContain == null;
        }

        /// <summary>
        /// The page tab shown now.
        /// </summary>
        public ObviVia getSytazaTabControl()
        {
            return tabContain == null ? null : tabContain.SelectedTab as ObviVia;
        }

        /// <summary>
        /// The design view (browser) of the page shown now.
        /// </summary>
        public MyWebBrower GetWebBrowser()
        {
            ObviVia page = getSytazaTabControl();
            return page == null ? null : page.MyWebBrowser;
        }

        /// <summary>
        /// The view of the page shown now that has the user's focus: design or code.
        /// </summary>
        public Control GetCurrentWebBrowser()
        {
            ObviVia page = getSytazaTabControl();
            if (page == null)
            {
                return this;
            }
            if (page.MyWebBrowser != null && page.TabDesign != null && page.TabDesign.SelectedTab != null && page.TabDesign.SelectedTab.Name == "设计")
            {
                return page.MyWebBrowser;
            }
            return page.SourceView;
        }

        /// <summary>
        /// An element of the page in the design view, by id.
        /// </summary>
        private HtmlElement GetHtmlElementById(string id)
        {
            MyWebBrower browser = GetWebBrowser();
            return browser == null || browser.Document == null ? null : browser.Document.GetElementById(id);
        }

        /// <summary>
        /// True when a web page is open in its design view, so that controls can go into it.
        /// </summary>
        public bool IsPageCanEdit()
        {
            ObviVia page = getSytazaTabControl();
            if (page == null || page.MyWebBrowser == null || page.Type != "WebForm")
            {
                MessageBox.Show("请先打开要编辑的网页", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The text of a file; a bare name is the user component of that name
        /// (Components\HTML\&lt;name&gt;.txt of the site).
        /// </summary>
        public string ReadText(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            if (!File.Exists(path) && _sitePath.LastIndexOf("\\") >= 0)
            {
                path = _sitePath.Substring(0, _sitePath.LastIndexOf("\\")) + "\\Components\\HTML\\" + path + ".txt";
            }
            return File.Exists(path) ? File.ReadAllText(path, Encoding.Default) : "";
        }

        /// <summary>
        /// Puts markup into the page shown now: at the caret of the design view, or at the caret
        /// of the code view.
        /// </summary>
        public void InsertTextAndHTML(string html)
        {
            ObviVia page = getSytazaTabControl();
            if (page == null || string.IsNullOrEmpty(html))
            {
                return;
            }
            if (GetCurrentWebBrowser() == page.MyWebBrowser && page.MyWebBrowser != null)
            {
                page.MyWebBrowser.MenuCmd(html);
            }
            else if (FindTextBox(page.SourceView) != null)
            {
                FindTextBox(page.SourceView).SelectedText = html;
                page.UpdateCodeDirty(true);
            }
        }

        /// <summary>
        /// Shows the design view again after its elements were changed from outside.
        /// </summary>
        public void UpDateWebBrowser()
        {
            ObviVia page = getSytazaTabControl();
            if (page != null && page.MyWebBrowser != null && page.MyWebBrowser.Document != null)
            {
                page.TextStoraty = page.MyWebBrowser.DocumentText;
                page.IsDirty = true;
                page.UpdateDirty();
                page.SourceView.Reload();
            }
        }

        /// <summary>
        /// The full path of the page shown now, or "" with none.
        /// </summary>
        public string GetCurrentPageFullPath()
        {
            ObviVia page = getSytazaTabControl();
            return page == null ? "" : page.Path;
        }

        /// <summary>
        /// Opens a file of the site tree in the designer.
        /// </summary>
        public void OpenFile(TreeNode node)
        {
            if (node != null)
            {
                CreateContain(node);
            }
        }

        /// <summary>
        /// Opens a site project (.eims): its folder becomes the site the designer edits and its
        /// files are listed in the file pane.
        /// </summary>
        public void OpenProject(string projectFile, string pageName)
        {
            if (string.IsNullOrEmpty(projectFile) || !File.Exists(projectFile))
            {
                return;
            }
            _sitePath = projectFile;
            AppConfig.DefaultSitePath = FolderOf(projectFile);
            SetSiteName(projectFile);
            // The project's site (by its unifyId) is the one the Tools menu works on.
            Sites opened = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicFunction.GetUnifyId(projectFile), -1), PublicValue.currentLoginedUser.ID);
            if (opened != null)
            {
                site = opened;
                SiteHelper.InitializeData(site, frm_application_desk, 1);
            }
            if (!ffile.panel1.Controls.Contains(stv))
            {
                stv.windowAdd += stv_windowAdd;
                stv.windowDelete += stv_windowDelete;
                stv.windowRename += stv_windowRename;
                ffile.panel1.Controls.Add(stv);
            }
            stv.LoadAllFiles(AppConfig.DefaultSitePath, ".\\");
            // The site's files show in the file pane, docked open.
            ffile.Show(dockPanel1);
            ffile.DockState = DockState.DockRight;
            // The page area fills what the panes leave (the last laid out: first in z-order).
            plDesign.BringToFront();
            InitToolBoxData();
            InitiaBaseControl();
            InitialUserControl();
            UpdateToolMenuState(true);
            if (!string.IsNullOrEmpty(pageName))
            {
                TreeNode[] found = stv.Nodes.Find(".\\" + pageName, true);
                if (found.Length > 0)
                {
                    OpenFile(found[0]);
                }
            }
        }

        /// <summary>
        /// Shows the site's settings when no page is open, and the file pane otherwise.
        /// </summary>
        private void GetSiteConfig()
        {
            if (IsDisplaySiteConfig)
            {
                UpdateToolMenuState(!string.IsNullOrEmpty(_sitePath));
                if (ffile != null && !ffile.IsDisposed && !string.IsNullOrEmpty(_sitePath))
                {
                    ffile.Show(dockPanel1);
                    ffile.DockState = DockState.DockRight;
                }
            }
        }

        /// <summary>
        /// Enables the menus and tools that need an open site.
        /// </summary>
        private void UpdateToolMenuState(bool siteOpen)
        {
            closeToolStripMenuItem.Enabled = siteOpen;
            saveAsModelToolStripMenuItem.Enabled = siteOpen;
            newFileToolStripMenuItem.Enabled = siteOpen;
            foreach (ToolStripItem item in toolToolStripMenuItem.DropDownItems)
            {
                item.Enabled = siteOpen;
            }
            shoveTabControl1.Enabled = siteOpen && tabContain != null && tabContain.TabPages.Count > 0;
            // The View menu's panes (site folder, css styles, properties, page code) serve an open site.
            docFileToolStripMenuItem.Enabled = siteOpen;
            docCssToolStripMenuItem.Enabled = siteOpen;
            propertyToolStripMenuItem.Enabled = siteOpen;
            docCodeToolStripMenuItem.Enabled = siteOpen;
        }

        /// <summary>
        /// Fills the tool bar tabs from the designer's tool box data (Properties.Resources.ToolBox):
        /// a Category fills the tab of its dispName; a click puts the markup of the item's control
        /// type (ToolBoxWindow.GetDataObject) into the page.
        /// </summary>
        private void InitToolBoxData()
        {
            ToolBoxWindow markup = new ToolBoxWindow();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(Properties.Resources.ToolBox);
            foreach (System.Xml.XmlElement category in doc.GetElementsByTagName("Category"))
            {
                foreach (TabPage tab in shoveTabControl1.TabPages)
                {
                    ToolStrip strip = tab.Controls.Count > 0 ? tab.Controls[0] as ToolStrip : null;
                    if (strip == null || tab.Text != category.GetAttribute("dispName"))
                    {
                        continue;
                    }
                    strip.Items.Clear();
                    foreach (System.Xml.XmlNode node in category.ChildNodes)
                    {
                        System.Xml.XmlElement item = node as System.Xml.XmlElement;
                        if (item == null)
                        {
                            continue;
                        }
                        ZalreZo control = new ZalreZo();
                        control.Tagg = item.GetAttribute("data");
                        control.TagPrefix = item.GetAttribute("tagPrefix");
                        control.NameSpace = item.GetAttribute("nameSpace");
                        ToolStripButton button = new ToolStripButton(item.GetAttribute("name"));
                        button.Tag = control;
                        button.Click += delegate(object sender, EventArgs e)
                        {
                            if (IsPageCanEdit())
                            {
                                InsertTextAndHTML((string)markup.GetDataObject((ZalreZo)((ToolStripItem)sender).Tag).GetData(DataFormats.Html));
                            }
                        };
                        strip.Items.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the base tool bar tab with the html elements the designer can put into a page.
        /// </summary>
        private void InitiaBaseControl()
        {
            tsBaseControl.Items.Clear();
            foreach (Type type in typeof(FrmDesigner).Assembly.GetTypes())
            {
                object[] attrs = type.GetCustomAttributes(typeof(ToolBoxHtmlAttribute), false);
                if (attrs.Length == 0)
                {
                    continue;
                }
                ToolBoxHtmlAttribute attr = (ToolBoxHtmlAttribute)attrs[0];
                ToolStripButton button = new ToolStripButton(attr.Name);
                button.Tag = attr.Html;
                button.Click += delegate(object sender, EventArgs e)
                {
                    if (IsPageCanEdit())
                    {
                        InsertTextAndHTML((string)((ToolStripItem)sender).Tag);
                    }
                };
                tsBaseControl.Items.Add(button);
            }
        }

        /// <summary>
        /// Fills the user control tool bar tab with the site's user components
        /// (Components\Component.xml); a click puts the component into the page.
        /// </summary>
        private void InitialUserControl()
        {
            tsUserControls.Items.Clear();
            if (_sitePath.LastIndexOf("\\") < 0)
            {
                return;
            }
            string file = _sitePath.Substring(0, _sitePath.LastIndexOf("\\")) + "\\Components\\Component.xml";
            if (!File.Exists(file))
            {
                return;
            }
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(file);
            foreach (System.Xml.XmlNode node in doc.GetElementsByTagName("Name"))
            {
                ToolStripButton button = new ToolStripButton(node.InnerText);
                button.Click += delegate(object sender, EventArgs e)
                {
                    if (IsPageCanEdit())
                    {
                        InsertTextAndHTML(ReadText(((ToolStripItem)sender).Text));
                    }
                };
                tsUserControls.Items.Add(button);
            }
        }

        /// <summary>
        /// Reads the css rules of the page shown now into the style pane.
        /// </summary>
        private void InitStyleTree()
        {
            if (fcss == null)
            {
                return;
            }
            fcss.treeView1.Nodes.Clear();
            ObviVia page = getSytazaTabControl();
            if (page == null || page.SourceView == null)
            {
                return;
            }
            foreach (Match style in Regex.Matches(page.SourceView.Text, "<style[^>]*>([\\s\\S]*?)</style>", RegexOptions.IgnoreCase))
            {
                foreach (Match rule in Regex.Matches(style.Groups[1].Value, "([^{}]+)\\{([^}]*)\\}"))
                {
                    TreeNode node = new TreeNode(rule.Groups[1].Value.Trim());
                    node.ToolTipText = rule.Groups[2].Value.Trim();
                    fcss.treeView1.Nodes.Add(node);
                }
            }
        }

        /// <summary>
        /// Copies a control's css or js file into the site's one, with the control's id in it
        /// replaced by the id the control got on the page.
        /// </summary>
        private void ReadWriteReSet(string target, string oldStr, string tempID)
        {
            if (string.IsNullOrEmpty(tempID) || !File.Exists(target))
            {
                return;
            }
            string text = File.ReadAllText(target, Encoding.Default);
            File.WriteAllText(target, text.Replace(oldStr, tempID), Encoding.Default);
        }

        /// <summary>
        /// Closes every open page, saving the changed ones first; true when none is left open.
        /// </summary>
        public bool IsCloseAllFile()
        {
            if (tabContain == null)
            {
                return true;
            }
            foreach (TabPage tab in tabContain.TabPages)
            {
                ObviVia page = tab as ObviVia;
                if (page != null && (page.IsDirty || page.Text.Contains(" *")))
                {
                    page.SourceView.Save(true);
                }
                RemoveWindowItemMenu(tab.Name);
            }
            tabContain.TabPages.Clear();
            return tabContain.TabPages.Count == 0;
        }

        /// <summary>
        /// Puts an edited block ("ID|Number") into every page of the site that holds it; the
        /// block's css, js and images are copied to the site with the first page only.
        /// </summary>
        public void EditPageList(string mesg, bool IsCopyJsCss)
        {
            if (string.IsNullOrEmpty(mesg) || mesg.Split('|').Length < 2)
            {
                return;
            }
            string number = mesg.Split('|')[1].Trim();
            SourceDesignXml.OsEnum osView = SourceDesignXml.GetIsPcOrMobile();
            string pages = osView == SourceDesignXml.OsEnum.MOBILE
                ? SourceDesign.GetMobilePageList(_sitePath, true, number)
                : SourceDesign.GetPcPageList(_sitePath, true, number);
            bool copy = IsCopyJsCss;
            foreach (string page in SourceDesignXml.StringToList(pages, '|'))
            {
                if (string.IsNullOrEmpty(page))
                {
                    continue;
                }
                OwnerEditPage(mesg, page, copy, osView);
                copy = false;
            }
        }

        /// <summary>
        /// The numbers of the blocks in an area of the page shown now, comma separated.
        /// </summary>
        public string getPageBlock(string nAreaId)
        {
            string html = File.Exists(GetCurrentPageFullPath()) ? ReadFile(GetCurrentPageFullPath()) : "";
            string area = new SolteVex.BuildHtml.BuildHtmls(html).GetHtmlById(nAreaId, true);
            if (string.IsNullOrEmpty(area))
            {
                return "";
            }
            return string.Join(",", new SolteVex.BuildHtml.BuildHtmls(area).GetBlockNumberList().ToArray());
        }

        /// <summary>
        /// The page size a data control of the page shown now is set to ("StP-PageSize").
        /// </summary>
        public string getDataPageSize(string nControlId)
        {
            string html = File.Exists(GetCurrentPageFullPath()) ? ReadFile(GetCurrentPageFullPath()) : "";
            return new SolteVex.BuildHtml.BuildHtmls(html).GetAttribute(nControlId, "StP-PageSize") ?? "";
        }

        #endregion

        #region tabs

        private void tabContain_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage page = tabContain.TabPages[e.Index];
            Rectangle rect = tabContain.GetTabRect(e.Index);
            bool selected = e.Index == tabContain.SelectedIndex;
            e.Graphics.FillRectangle(selected ? Brushes.White : SystemBrushes.Control, rect);
            TextRenderer.DrawText(e.Graphics, page.Text, e.Font, new Rectangle(rect.X + 2, rect.Y, rect.Width - CLOSE_SIZE - 6, rect.Height), Color.Black, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            Rectangle close = CloseRect(rect);
            using (Pen pen = new Pen(Color.DimGray, 2))
            {
                e.Graphics.DrawLine(pen, close.Left + 2, close.Top + 2, close.Right - 2, close.Bottom - 2);
                e.Graphics.DrawLine(pen, close.Right - 2, close.Top + 2, close.Left + 2, close.Bottom - 2);
            }
        }

        private static Rectangle CloseRect(Rectangle tab)
        {
            return new Rectangle(tab.Right - CLOSE_SIZE - 3, tab.Top + (tab.Height - CLOSE_SIZE) / 2, CLOSE_SIZE, CLOSE_SIZE);
        }

        /// <summary>
        /// A click on a tab's close mark closes the page, asking first to save unsaved changes.
        /// </summary>
        private void tabContain_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            for (int i = 0; i < tabContain.TabPages.Count; i++)
            {
                if (CloseRect(tabContain.GetTabRect(i)).Contains(e.Location))
                {
                    ClosePage((ObviVia)tabContain.TabPages[i]);
                    return;
                }
            }
        }

        private void ClosePage(ObviVia page)
        {
            if (page.IsDirty || page.Text.Contains(" *"))
            {
                DialogResult result = MessageBox.Show("是否保存对 " + page.Text.Replace(" *", "") + " 的修改?", "系统提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    return;
                }
                if (result == DialogResult.Yes)
                {
                    page.SourceView.Save(true);
                }
            }
            RemoveWindowItemMenu(page.Name);
            tabContain.TabPages.Remove(page);
            InitStyleTree();
        }

        private void tabContain_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage != null)
            {
                UpdateWindowItemMenu(e.TabPage.Name);
                fpro.propertyGrid1.SelectedObject = e.TabPage;
            }
            InitStyleTree();
        }

        /// <summary>
        /// A double click on a tab switches between the design and the code view of the page.
        /// </summary>
        private void tabContain_DoubleClick(object sender, EventArgs e)
        {
            ObviVia page = getSytazaTabControl();
            if (page != null && page.TabDesign != null && page.TabDesign.TabPages.Count > 1)
            {
                page.TabDesign.SelectedIndex = (page.TabDesign.SelectedIndex + 1) % page.TabDesign.TabPages.Count;
            }
        }

        #endregion

        #region ftp

        /// <summary>
        /// Uploads the selected file of the site tree (or, with all, the whole site) to the
        /// site's ftp.
        /// </summary>
        public void UpFile(bool all)
        {
            if (site == null || _sitePath.LastIndexOf("\\") < 0)
            {
                return;
            }
            string local = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));
            FtpClient client = new FtpClient(site.FtpIp, site.FtpUser, site.FtpPass, site.FtpPort, site.FtpRootDir);
            FTP_Client client2 = new FTP_Client();
            if (!client.Connect(ref client2))
            {
                ffile.lblTip.Text = "连接FTP失败";
                return;
            }
            if (all || stv.SelectedNode == null)
            {
                ffile.lblTip.Text = "开始上传站点...";
                UpFolder(client2, local, "/");
            }
            else if (stv.SelectedNode.Tag as string == "Directory")
            {
                ffile.lblTip.Text = "开始上传 " + stv.SelectedNode.Text + "...";
                string remote = "/" + stv.SelectedNode.Name.Substring(2).Replace("\\", "/") + "/";
                UpFolder(client2, local + stv.SelectedNode.Name.Substring(1), remote);
            }
            else
            {
                ffile.lblTip.Text = "开始上传 " + stv.SelectedNode.Text + "...";
                client2.StoreFile("/" + stv.SelectedNode.Name.Substring(2).Replace("\\", "/"), local + stv.SelectedNode.Name.Substring(1));
            }
            ffile.lblTip.Text = "上传完成";
        }

        private void UpFolder(FTP_Client client, string local, string remote)
        {
            foreach (string dir in Directory.GetDirectories(local))
            {
                string name = Path.GetFileName(dir);
                try
                {
                    client.CreateDirectory(remote + name);
                }
                catch (Exception)
                {
                    // The folder is there already.
                }
                UpFolder(client, dir, remote + name + "/");
            }
            foreach (string file in Directory.GetFiles(local))
            {
                client.StoreFile(remote + Path.GetFileName(file), file);
            }
        }

        /// <summary>
        /// Uploads the whole site (run on its own thread by the file pane).
        /// </summary>
        public void UpAllFiles()
        {
            Invoke(new MethodInvoker(delegate { UpFile(true); }));
        }

        /// <summary>
        /// Downloads a remote folder of the site's ftp into a local folder, with its sub folders.
        /// </summary>
        private void LoadAllFiles(FtpClient client, FTP_Client client2, string remote, string local)
        {
            foreach (FTP_ListItem item in client.GetList(client2, remote))
            {
                if (!IsInsideFolder(local, local + item.Name))
                {
                    continue;
                }
                if (item.IsDir)
                {
                    Directory.CreateDirectory(local + item.Name);
                    LoadAllFiles(client, client2, remote + item.Name + "/", local + item.Name + "/");
                }
                else
                {
                    client2.GetFile(remote + item.Name, local + item.Name);
                }
            }
        }

        #endregion

        #region css and js blocks of the site

        // A block's css/js in a site file sits between "/* number */" and "/* end_number */"
        // comments; its markup in a page between "<!-- number -->" and "<!-- end_number -->".

        private string SiteDirectory
        {
            get { return _sitePath.EndsWith(".eims") ? FolderOf(_sitePath) : _sitePath; }
        }

        /// <summary>
        /// The folder of a file path, which may be written with "\" (as the site paths are) or "/".
        /// </summary>
        private static string FolderOf(string file)
        {
            int at = Math.Max(file.LastIndexOf('\\'), file.LastIndexOf('/'));
            return at < 0 ? "" : file.Substring(0, at);
        }

        private string SiteFolder(string name, SourceDesignXml.OsEnum osView)
        {
            return AppConfig.PathCombine(SiteDirectory, osView == SourceDesignXml.OsEnum.MOBILE ? "m/" + name : name);
        }

        private string SiteCssFile(SourceDesignXml.OsEnum osView)
        {
            return AppConfig.PathCombine(SiteFolder("Css", osView), "Site.css");
        }

        private string PageCssFile(string pageName, SourceDesignXml.OsEnum osView)
        {
            return AppConfig.PathCombine(SiteFolder("Css", osView), Path.GetFileNameWithoutExtension(pageName) + ".css");
        }

        private string SiteJsFile(SourceDesignXml.OsEnum osView)
        {
            return AppConfig.PathCombine(SiteFolder("Js", osView), "Site.js");
        }

        private string PageJsFile(string pageName, SourceDesignXml.OsEnum osView)
        {
            return AppConfig.PathCombine(SiteFolder("Js", osView), Path.GetFileNameWithoutExtension(pageName) + ".js");
        }

        private static string ReadFile(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : "";
        }

        private static string BlockPattern(string number, bool cssJs)
        {
            return cssJs
                ? @"/\*\s*" + Regex.Escape(number) + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + Regex.Escape(number) + @"\b[\s\S]*?\*/"
                : @"<!--\s*" + Regex.Escape(number) + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + Regex.Escape(number) + @"\b[\s\S]*?-->";
        }

        /// <summary>
        /// Takes a block out of a file; false when the file does not hold it.
        /// </summary>
        private static bool RemoveBlock(string file, string number, bool cssJs)
        {
            string text = ReadFile(file);
            Regex regex = new Regex(BlockPattern(number, cssJs), RegexOptions.IgnoreCase);
            if (!regex.IsMatch(text))
            {
                return false;
            }
            File.WriteAllText(file, regex.Replace(text, ""), Encoding.UTF8);
            return true;
        }

        /// <summary>
        /// Puts a block's content into a file: in place of the block there, or at its end.
        /// </summary>
        private static void WriteBlock(string file, string number, string content)
        {
            string block = "/* " + number + " */\r\n" + content.Trim() + "\r\n/* end_" + number + " */";
            string text = ReadFile(file);
            Regex regex = new Regex(BlockPattern(number, true), RegexOptions.IgnoreCase);
            text = regex.IsMatch(text) ? regex.Replace(text, block.Replace("$", "$$"), 1) : text.TrimEnd() + "\r\n" + block + "\r\n";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text, Encoding.UTF8);
        }

        private string SDGetCss(string number, SourceDesignXml.OsEnum osView)
        {
            return SourceDesignXml.GetIsBlockOnString(ReadFile(SiteCssFile(osView)), number, true);
        }

        private string SDGetCss(string number, string pageName, SourceDesignXml.OsEnum osView)
        {
            return SourceDesignXml.GetIsBlockOnString(ReadFile(PageCssFile(pageName, osView)), number, true);
        }

        private string SDGetJs(string number, SourceDesignXml.OsEnum osView)
        {
            return SourceDesignXml.GetIsBlockOnString(ReadFile(SiteJsFile(osView)), number, true);
        }

        private string SDGetJs(string number, string pageName, SourceDesignXml.OsEnum osView)
        {
            return SourceDesignXml.GetIsBlockOnString(ReadFile(PageJsFile(pageName, osView)), number, true);
        }

        private void SDDeleteCss(string number, SourceDesignXml.OsEnum osView)
        {
            RemoveBlock(SiteCssFile(osView), number, true);
        }

        private void SDDeleteJs(string number, SourceDesignXml.OsEnum osView)
        {
            RemoveBlock(SiteJsFile(osView), number, true);
        }

        /// <summary>
        /// Takes a block's markup out of a page of the site.
        /// </summary>
        private void SDDeleteAspx(string pageName, string number, SourceDesignXml.OsEnum osView)
        {
            string page = File.Exists(pageName) ? pageName : AppConfig.PathCombine(osView == SourceDesignXml.OsEnum.MOBILE ? AppConfig.PathCombine(SiteDirectory, "m") : SiteDirectory, pageName);
            if (File.Exists(page))
            {
                RemoveBlock(page, number, false);
            }
        }

        private void SDEditCss(SourceDesignXml sdXml, string blockDirectory, string number, SourceDesignXml.OsEnum osView)
        {
            string css = ReadFile(SourceDesignXml.PathBlockCssFullPath(blockDirectory, number));
            if (css.Trim().Length > 0)
            {
                WriteBlock(SiteCssFile(osView), number, css);
            }
        }

        private void SDEditJs(SourceDesignXml sdXml, string blockDirectory, string number, SourceDesignXml.OsEnum osView)
        {
            string js = ReadFile(SourceDesignXml.PathBlockJsFullPath(blockDirectory, number));
            if (js.Trim().Length > 0)
            {
                WriteBlock(SiteJsFile(osView), number, js);
            }
        }

        /// <summary>
        /// Copies the files of a block folder into the site folder, except the block's own
        /// css/js file (that goes into the site's file as a block).
        /// </summary>
        private static void CopyBlockFolder(string source, string target, string except)
        {
            if (!Directory.Exists(source))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                if (except != null && Path.GetFileName(file).Equals(except, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string dest = Path.Combine(target, file.Substring(source.Length).TrimStart('\\', '/'));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(file, dest, true);
            }
        }

        private void SDCopyCssDirectory(SourceDesignXml sdXml, string blockDirectory, string number, SourceDesignXml.OsEnum osView)
        {
            CopyBlockFolder(SourceDesignXml.PathBlockCssDirectory(blockDirectory, number), SiteFolder("Css", osView), "Css.css");
        }

        private void SDCopyJsDirectory(SourceDesignXml sdXml, string blockDirectory, string number, SourceDesignXml.OsEnum osView)
        {
            CopyBlockFolder(SourceDesignXml.PathBlockJsDirectory(blockDirectory, number), SiteFolder("Js", osView), "JScript.js");
        }

        private void SDCopyImageDirectory(SourceDesignXml sdXml, string blockDirectory, string number, SourceDesignXml.OsEnum osView)
        {
            CopyBlockFolder(SourceDesignXml.PathBlockImagesDirectory(blockDirectory, number), SiteFolder("Images", osView), null);
        }

        #endregion

        #region splitting the site into blocks

        /// <summary>
        /// Points the file references of split-out markup at the site's standard folders
        /// (Images, Css, Js) by their file names.
        /// </summary>
        private void ReSetStandardPath(ref string content, List<string> files)
        {
            if (files == null)
            {
                return;
            }
            foreach (string file in files)
            {
                string name = Path.GetFileName(file.Replace('\\', '/'));
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }
                string ext = Path.GetExtension(name).ToLower();
                string folder = ext == ".css" ? "/Css/" : ext == ".js" ? "/Js/" : "/Images/";
                content = content.Replace(file, folder + name);
            }
        }

        private static void CreateSEIClear()
        {
            if (sei != null && sei.IsDisposed)
            {
                sei = null;
            }
            if (sei != null)
            {
                sei.ClearItems();
            }
        }

        public static void CreateSEI(string pageName, string info, bool ok)
        {
            if (sei != null && !sei.IsDisposed)
            {
                sei.CreateItem(pageName, info, ok);
            }
        }

        private static void CreateSEIView()
        {
            if (sei != null && !sei.IsDisposed)
            {
                sei.Activate();
            }
        }

        /// <summary>
        /// Splits every page of the site into its areas (the elements with an id "ea_..."): each
        /// area's markup, css and js are written as block files (run on its own thread).
        /// </summary>
        private void ExplodeSite()
        {
            string siteDirectory = SiteDirectory;
            foreach (SourceDesignXml.OsEnum osView in new SourceDesignXml.OsEnum[] { SourceDesignXml.OsEnum.PC, SourceDesignXml.OsEnum.MOBILE })
            {
                string pageFolder = osView == SourceDesignXml.OsEnum.MOBILE ? AppConfig.PathCombine(siteDirectory, "m") : siteDirectory;
                if (!Directory.Exists(pageFolder))
                {
                    continue;
                }
                foreach (string pageFile in Directory.GetFiles(pageFolder, "*.aspx"))
                {
                    string pageName = Path.GetFileName(pageFile);
                    SolteVex.ExplodeData.ShowExplode info = new SolteVex.ExplodeData.ShowExplode(siteDirectory, osView);
                    info.ChangePage(pageName);
                    string content = ReadFile(pageFile);
                    foreach (Match area in Regex.Matches(content, "id=\"(ea_\\w+)\"", RegexOptions.IgnoreCase))
                    {
                        string areaId = area.Groups[1].Value;
                        string areaHtml = new SolteVex.BuildHtml.BuildHtmls(content).GetHtmlById(areaId, true);
                        if (string.IsNullOrEmpty(areaHtml))
                        {
                            continue;
                        }
                        info.CreateFile(pageName, areaId);
                        ChangeExplodeItem(info, areaHtml, areaId, SourceDesign.mCodeType.Aspx, osView);
                        CreateSEI(pageName, areaId, true);
                    }
                }
            }
        }

        #endregion

        #region menu

        private void OpenUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "系统提示");
            }
        }

        private void viewInBrowerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ObviVia page = getSytazaTabControl();
            if (page != null)
            {
                SaveFile();
                OpenUrl(page.Path);
            }
            else if (SiteHelper != null && site != null)
            {
                SiteHelper.SiteViewInBrowser();
            }
        }

        /// <summary>
        /// Runs an edit command in the design view, or its key in the code view.
        /// </summary>
        private void EditCommand(string command, string keys)
        {
            ObviVia page = getSytazaTabControl();
            if (page == null)
            {
                return;
            }
            Control view = GetCurrentWebBrowser();
            if (view == page.MyWebBrowser && page.MyWebBrowser.Document != null)
            {
                page.MyWebBrowser.Document.ExecCommand(command, false, null);
                page.IsDirty = true;
                page.UpdateDirty();
            }
            else
            {
                page.SourceView.Focus();
                SendKeys.Send(keys);
            }
        }

        private void undoToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Undo", "^z"); }
        private void reduToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Redo", "^y"); }
        private void cutToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Cut", "^x"); }
        private void copyToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Copy", "^c"); }
        private void paseToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Paste", "^v"); }
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("Delete", "{DEL}"); }
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e) { EditCommand("SelectAll", "^a"); }

        /// <summary>
        /// Finds a text in the code of the page shown now and shows the code there.
        /// </summary>
        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ObviVia page = getSytazaTabControl();
            if (page == null)
            {
                return;
            }
            using (Form ask = new Form())
            {
                TextBox tb = new TextBox();
                tb.Dock = DockStyle.Top;
                Button ok = new Button();
                ok.Text = "查找";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                ask.Text = "查找";
                ask.ClientSize = new Size(280, 60);
                ask.FormBorderStyle = FormBorderStyle.FixedDialog;
                ask.StartPosition = FormStartPosition.CenterParent;
                ask.Controls.Add(tb);
                ask.Controls.Add(ok);
                ask.AcceptButton = ok;
                if (ask.ShowDialog(this) != DialogResult.OK || tb.Text.Length == 0)
                {
                    return;
                }
                int at = page.SourceView.Text.IndexOf(tb.Text, StringComparison.OrdinalIgnoreCase);
                if (at < 0)
                {
                    MessageBox.Show("找不到 \"" + tb.Text + "\"", "查找");
                    return;
                }
                if (page.TabDesign != null)
                {
                    page.TabDesign.SelectedIndex = page.TabDesign.TabPages.Count - 1;
                }
                RichTextBox box = FindTextBox(page.SourceView);
                if (box != null)
                {
                    box.Select(at, tb.Text.Length);
                    box.ScrollToCaret();
                    box.Focus();
                }
            }
        }

        private static RichTextBox FindTextBox(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is RichTextBox)
                {
                    return (RichTextBox)c;
                }
            }
            return null;
        }

        private void webFolderListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ffile.Show(dockPanel1);
            ffile.DockState = DockState.DockRight;
            ffile.Focus();
        }

        private void localAdminToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SiteHelper != null && site != null) SiteHelper.SiteLocalData();
        }

        private void serverAdminToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SiteHelper != null && site != null) SiteHelper.SiteServerData();
        }

        private void databaseManageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_sitePath))
            {
                // DatabaseManage takes the folder of a project file path written with "\".
                new DatabaseManage(SiteDirectory + "\\").Show(this);
            }
        }

        private void publishSiteToeimsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SiteHelper != null && site != null) SiteHelper.SiteTranfer();
        }

        private void publishSiteToFTPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SiteHelper != null && site != null)
            {
                // As the site row's 发布网站: the FTP client is made from the site's stored details.
                site = Sites.GetSiteInformationByUnifyId(site.UnifyId, PublicValue.currentLoginedUser.ID) ?? site;
                SiteHelper.InitializeData(site, frm_application_desk, 1);
                SiteHelper.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
            }
        }

        private void siteinformationManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SiteHelper != null && site != null) SiteHelper.SiteInformation(true);
        }

        /// <summary>
        /// Copies the site's folder to a folder the user picks.
        /// </summary>
        private void exportSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_sitePath))
            {
                return;
            }
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    string target = Path.Combine(dialog.SelectedPath, Path.GetFileName(SiteDirectory));
                    PublicFunction.CopyDirectorySecurity(SiteDirectory, target);
                    MessageBox.Show("网站已导出到 " + target, "系统提示");
                }
            }
        }

        private void buyDomainToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.DesignUrl); }
        private void controlStoreToolStripMenuItem_Click(object sender, EventArgs e) { CheckFormIsOpen(1); }
        private void siteStoreToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.DesignUrl); }
        private void materialStoreToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.DesignUrl); }
        private void feedBackToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.Message_ReviewUrl); }
        private void aboutUsToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.DesignUrl); }
        private void goEimsToolStripMenuItem_Click(object sender, EventArgs e) { OpenUrl(AppConfig.DesignUrl); }

        private void nextWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabContain != null && tabContain.TabPages.Count > 0)
            {
                tabContain.SelectedIndex = (tabContain.SelectedIndex + 1) % tabContain.TabPages.Count;
            }
        }

        private void previewWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tabContain != null && tabContain.TabPages.Count > 0)
            {
                tabContain.SelectedIndex = (tabContain.SelectedIndex + tabContain.TabPages.Count - 1) % tabContain.TabPages.Count;
            }
        }

        private void opensiteManagerItem_Click(object sender, EventArgs e)
        {
            if (frm_application_desk != null)
            {
                frm_application_desk.Show();
                frm_application_desk.Activate();
            }
        }

        private void closeAllFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            while (tabContain != null && tabContain.TabPages.Count > 0)
            {
                int count = tabContain.TabPages.Count;
                ClosePage((ObviVia)tabContain.TabPages[0]);
                if (tabContain.TabPages.Count == count)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the activation window (the activation rules are the window's own).
        /// </summary>
        private void activeSoftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SoftActive active = new SoftActive())
            {
                active.ShowDialog(this);
            }
        }

        #endregion
    }
}
