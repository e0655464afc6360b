/*
 * Menu, window and site-management handlers for the designer form. They dock the tool panels and
 * keep the Window menu's checked item in step with the open tab pages; the menu entries and tab
 * pages share the same key name. They create a new site from the empty template and open it, and
 * they maintain the per-user RecentSites.xml list that feeds the recent-sites menu. Creating a
 * site and closing the form both resolve the current site into the shared PublicValue.nowSite
 * record and then call SiteHelper.InitializeData; choosing a recent entry also calls it. Helpers
 * merge CSS/JS into a site, edit or delete user components in Component.xml, and build and apply
 * regular expressions that pick out marked comment blocks.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Web;
using System.IO;
using System.Xml;
using System.Data;
using WeifenLuo.WinFormsUI.Docking;
using SolteVex.Site.Business;
using SolteVex.BuildData.AppCode;
using Shove;
using SolteVex.Web.UI.WebControls;

namespace SolteVex
{
    public partial class FrmDesigner : Form
    {	
        private void docCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dock state is set before Show, so the code panel opens docked at the bottom
            // instead of wherever it last sat; Focus then brings it forward if it was already
            // shown.
            fcode.DockState = DockState.DockBottom;
            fcode.Show(dockPanel1);
            fcode.Focus();
        }

        private void docCssToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The CSS panel docks on the right, the same side as the file and property panels.
            fcss.DockState = DockState.DockRight;
            fcss.Show(dockPanel1);
            fcss.Focus();
        }

        private void docFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ffile.DockState = DockState.DockRight;
            ffile.Show(dockPanel1);
            ffile.Focus();
        }

        /// <summary>
        /// Shared click handler for the entries in openWindowList. It checks the clicked entry and
        /// unchecks all others, so exactly one Window menu item is checked. It then selects the tab
        /// page whose Name equals the item's Name, which only works because both are keyed the same
        /// way.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
            if (openWindowList != null)
            {
                foreach (object obj in openWindowList.Values)
                {
                    if ((ToolStripMenuItem)obj == tsmi)
                    {
                        ((ToolStripMenuItem)obj).Checked = true;

                        // An entry with no tab page of the same name is still checked, but the
                        // selected tab does not change.
                        if (tabContain.TabPages.ContainsKey(tsmi.Name))
                        {
                            tabContain.SelectedTab = tabContain.TabPages[tsmi.Name] as TabPage;
                        }
                    }
                    else
                    {
                        ((ToolStripMenuItem)obj).Checked = false;
                    }
                }
            }
        }

        private void materialToolStripMenuItem_Click(object sender, EventArgs e)
        {
    
        }

        private void newFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewFile();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenSite();
        }

        private void propertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fpro.DockState = DockState.DockRight;
            fpro.Show(dockPanel1);
            fpro.Focus();
        }

        /// <summary>
        /// 模型创建站
        /// </summary>
        /// 
        public void CreateNewSite()
        {
            // Opens the site-creation form modelessly, passing the form that hosts this control as
            // its owner; nothing waits on its result here.
            CreateSiteForm frmSite = new CreateSiteForm(FindForm());
            frmSite.Show();
        }

        /// <summary>
        /// 自定义创建站
        /// </summary>
        /// 
        public void CreateSite()
        {
            //首先判断模版文件是否存在 （判断当前使用版本是否可以创建网站）
            bool isSiteTemplates = true;
            // The empty site template must exist both as a directory and as Empty.eims inside it;
            // if either is missing, site creation is refused and an upgrade is offered instead.
            string empathpath = AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Sites\\System\\Empty\\";
            if (!Directory.Exists(empathpath))
            {
                isSiteTemplates = false;
            }
            if (!File.Exists(string.Format("{0}{1}", empathpath, "Empty.eims")))
            {
                isSiteTemplates = false;
            }

            if (!isSiteTemplates)
            {
                //当前使用版本不许创建网站，是否需要升级。
                ShoveMessageBox smb = new ShoveMessageBox("正在使用的EIMS建站系统，不具有创建网站的功能，是否需要升级到完整版本。", "创建网站失败!", MessageBoxButtons.YesNo);

                // Choosing Yes writes a new version string into the system config, persists it
                // through Initizlize_SSC, and runs the update form modally. Choosing No returns
                // without creating anything.
                if (smb.ShowDialog() == DialogResult.Yes)
                {
                    PublicValue.systemConfig.version_num = "3.2.12,47";
                    PublicValue.systemConfig.sp_filename = "";
                    AppConfig.Initizlize_SSC(); //更新本地配置文件

                    FrmUpdateView frmv = new FrmUpdateView();
                    frmv.ShowDialog();
                    frmv.Dispose();
                }
                else
                {
                    return;
                }
            }
            else
            {
                // The site-information dialog collects every field that is copied onto the new
                // Sites record below; Cancel leaves everything untouched.
                FrmPopupWebsiteInformation fpwi = new FrmPopupWebsiteInformation(PublicValue.currentLoginedUser.ID, true, frm_application_desk, true);
                fpwi.IsEmptyProject = false;
                if (fpwi.ShowDialog() == DialogResult.OK)
                {
                    string limite_new = "";
                    Sites tmp = new Sites();
                    tmp.Guid = Guid.NewGuid().ToString();
                    // Source is 2 for a data-block site and 0 otherwise.
                    tmp.Source = fpwi.IsDataBlockSite ? 2 : 0;
                    tmp.CreateDate = DateTime.Now;
                    tmp.DirectoryPath = fpwi.SitePath;
                    tmp.Name = fpwi.SiteName;
                    tmp.Alias = fpwi.SiteAlias;
                    tmp.Company = fpwi.SiteCompany;
                    tmp.SiteType = fpwi.Industy;
                    tmp.ProvinceId = fpwi.ProvinceId;
                    tmp.CityId = fpwi.CityId;
                    tmp.AreaId = fpwi.AreaId;
                    tmp.Url = fpwi.SiteDomain;
                    tmp.m_Domain = fpwi.MobileDomain;
                    tmp.SiteBuilderVersion = PublicValue.systemConfig.version_num;
                    tmp.FtpIp = fpwi.FTP_IP;
                    tmp.FtpUser = fpwi.FTP_User;
                    tmp.FtpPass = fpwi.FTP_Pass;
                    tmp.FtpPort = fpwi.FTP_Port;
                    tmp.FtpRootDir = fpwi.FTP_RootDir;
                    tmp.CreaterId = PublicValue.currentLoginedUser.ID;
                    tmp.OwnerId = PublicValue.currentLoginedUser.ID;
                    // CreateSite builds the site from the empty template directory, using "Empty"
                    // as the template name. Only on success does this form adopt the record as the
                    // current site; limite_new is passed by ref but not read afterwards here.
                    if (tmp.CreateSite(AppDomain.CurrentDomain.BaseDirectory + "Data\\Templates\\Sites\\System\\Empty\\", "Empty", ref limite_new))
                    {
                        site = tmp;
                        if (fpwi.IsDataBlockSite)
                        {
                            // A data-block site also gets the prepared data directory, the
                            // selected pages and the Css, Js, Scripts and m folders copied in
                            // under DirectoryPath + Name.
                            PublicFunction.CopyDirectorySecurity(SourceDesignXml.PathDataDirectory, tmp.DirectoryPath + tmp.Name);//创建数据块
                            string sel_page_str = SourceDesignXml.tPageNameSelected;
                            // A selection of "0" skips the page copy. Otherwise the '|' separated
                            // list is split; for example "index|about" yields two page names.
                            if (sel_page_str != "0")
                            {
                                List<string> sel_page = SourceDesignXml.StringToList(sel_page_str, '|');
                                SourceDesign.CopyPcPageList(sel_page, SourceDesignXml.PathPageDirectory, tmp.DirectoryPath + tmp.Name, SourceDesignXml.OsEnum.PC);//复制Pc端数据库
                            }
                            DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + "\\Css", tmp.DirectoryPath + tmp.Name + "\\css", null);//复制Css
                            DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + "\\Js", tmp.DirectoryPath + tmp.Name + "\\Js", null);//复制Js
                            DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + "\\Scripts", tmp.DirectoryPath + tmp.Name + "\\Scripts", null);//复制Js
                            DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + "\\m", tmp.DirectoryPath + tmp.Name + "\\m", null);//复制Mobile
                        }


                        // The project file path is DirectoryPath + "\" + SiteName + ".eims". It is
                        // then opened, and SetSiteName derives the "/name/" form from it.
                        _sitePath = tmp.DirectoryPath + "\\" + fpwi.SiteName + ".eims";
                        FtpHelper.UpProjectVersionToString(_sitePath); //获取版本信息
                        OpenProject(_sitePath, "");
                        SetSiteName(_sitePath);
                        ffile.DockState = DockState.DockRight;

                        //重写用户最近打开项目列表
                        XmlDocument xml = new XmlDocument();

                        try
                        {
                            // The recent list is walked from its last child to its first, newest
                            // first, because ReadRencentProject(string) appends the latest site at
                            // the end.
                            xml.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\RecentSites.xml");

                            XmlNodeList list = xml.ChildNodes[0].ChildNodes;
                            int _count = list.Count;
                            if (_count > 0)
                            {
                                for (int i = _count - 1; i >= 0; i--)
                                {
                                    string path = ((XmlElement)list[i]).GetAttribute("path");
                                    // A missing project file marks nowSite as "no recent site" and
                                    // moves on to the next older entry.
                                    if (!System.IO.File.Exists(path))
                                    {
                                        PublicValue.nowSite.SiteId = "-1";
                                        PublicValue.nowSite.SiteName = "无最近打开网站";
                                        PublicValue.nowSite.Company = "无最近打开网站";
                                        frm_application_desk.lbSiteName.Text = "无最近打开网站";
                                    }
                                    else
                                    {
                                        xml.Load(path);//加载网站配置文件
                                        System.Xml.XmlNodeList proLis = xml.GetElementsByTagName("Project");
                                        System.Xml.XmlElement proEle = null;
                                        proEle = (XmlElement)proLis[0];
                                        // The unifyId from the project's first Project element is
                                        // matched against t_sites for a row the current user
                                        // created or owns. Single quotes in the id are doubled
                                        // before it is placed in the SQL text.
                                        string str = "select * from t_sites where unifyId='" + proEle.GetAttribute("unifyId").Replace("'", "''") + "' and (CreaterId='" + PublicValue.currentLoginedUser.ID + "' or ownerId='" + PublicValue.currentLoginedUser.ID + "')";
                                        DataTable dt = SQLiteHelper.GetDataTable(str, PublicValue.currentLoginedUser.ID);
                                        if (dt.Rows.Count > 0)
                                        {
                                            // The first matching entry replaces tmp with the
                                            // stored site and ends the loop. InitializeData below
                                            // therefore receives that site; if no entry matches,
                                            // it keeps the newly created one.
                                            tmp = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(proEle.GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);
                                            PublicValue.nowSite.SiteId = tmp.UnifyId.ToString();
                                            PublicValue.nowSite.SiteName = tmp.Name;
                                            PublicValue.nowSite.Company = tmp.Company;
                                            frm_application_desk.lbSiteName.Text = tmp.Alias;
                                            break;
                                        }
                                        else
                                        {
                                            PublicValue.nowSite.SiteId = "-1";
                                            PublicValue.nowSite.SiteName = "无最近打开网站";
                                            PublicValue.nowSite.Company = "无最近打开网站";
                                            frm_application_desk.lbSiteName.Text = "无最近打开网站";
                                            continue;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An empty recent list leaves the desk label unchanged and only
                                // resets nowSite.
                                PublicValue.nowSite.SiteId = "-1";
                                PublicValue.nowSite.SiteName = "无最近打开网站";
                                PublicValue.nowSite.Company = "无最近打开网站";
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure reading the recent list resets nowSite and the label,
                            // then moves the title panel so it starts 10 pixels after the
                            // site-name label plus the left background width.
                            frm_application_desk.lbSiteName.Text = "无最近打开网站";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                            frm_application_desk.plTitle.Left = frm_application_desk.lbSiteName.Left + frm_application_desk.lbSiteName.Width + 10 + frm_application_desk.bgDeskTopLeft.Width;
                            PublicValue.nowSite.SiteId = "-1";
                        }
                        SiteHelper.InitializeData(tmp, frm_application_desk, 1);
                    }
                    else
                    {

                        // When template creation fails, a folder named after the site under the
                        // application's Sites directory is removed if it exists.
                        if(Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "Sites\\" + fpwi.SiteName))
                        {
                          Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + "Sites\\" + fpwi.SiteName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取得选取的站点名称
        /// </summary>
        /// 
        public void SetSiteName(string file)
        {
            // Keeps the text after the last backslash. For example, "D:\Sites\Demo\Demo.eims"
            // gives "\Demo.eims"; the next step takes the characters between that backslash and
            // the last dot, "Demo", and the result is "/Demo/". The path must contain a backslash
            // with a dot after it.
            siteName = file.Substring(file.LastIndexOf("\\"));
            siteName = siteName.Substring(1, siteName.LastIndexOf(".") - 1);
            siteName = "/" + siteName + "/";
        }

        private void customSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateSite();
        }

        private void modelSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewSite();
        }

        /// <summary>
        /// Removes only the first tab page whose Name equals text.
        /// </summary>
        private void RemoveTabPage(string text)
        {
            for (int i = 0; i < tabContain.TabPages.Count; i++)
            {
                if (tabContain.TabPages[i].Name == text)
                {
                    tabContain.TabPages.Remove(tabContain.TabPages[i] as TabPage);
                    break;
                }
            }
        }

        /// <summary>
        /// Drops the Window menu entry keyed by text and removes that key from openWindowList. It
        /// then reloads the site config and re-checks the menu item of whichever tab is now
        /// selected.
        /// </summary>
        private void RemoveWindowItemMenu(string text)
        {
            if (openWindowList != null)
            {
                foreach (object obj in openWindowList.Keys)
                {
                    string _key = obj.ToString();
                    if (_key == text)
                    {
                        windowToolStripMenuItem.DropDownItems.Remove((ToolStripMenuItem)openWindowList[_key]);
                    }
                }
                // The key is removed after the loop, so the collection being enumerated is not
                // changed while it is walked.
                openWindowList.Remove(text);
            }
            GetSiteConfig();
            if (tabContain.SelectedTab != null)
            {
                UpdateWindowItemMenu(tabContain.SelectedTab.Name);
            }
        }

        /// <summary>
        /// Only the visible Text changes; the Name keeps the old value, so later lookups by name
        /// still use it. The rename is skipped when a tab is already keyed by newText.
        /// </summary>
        private void RenameTabPage(string oldText, string newText)
        {
            for (int i = 0; i < tabContain.TabPages.Count; i++)
            {
                if (tabContain.TabPages[i].Name == oldText)
                {
                    if (!tabContain.TabPages.ContainsKey(newText))
                    {
                        tabContain.TabPages[i].Text = newText;
                    }
                }
            }
        }

        private void RenameWindowItemMenu(string oldText, string newText)
        {
            if (openWindowList != null)
            {
                foreach (object obj in openWindowList.Keys)
                {
                    string _key = obj.ToString();
                    if (_key == oldText)
                    {
                        // The dropdown item is looked up by oldText as its key, so the item's Name
                        // must equal the window key for this to find it.
                        windowToolStripMenuItem.DropDownItems[oldText].Text = newText;
                    }
                }
            }
        }

        /// <summary>
        /// Saves every open tab, but only when some tab is selected. Every tab page is cast to
        /// ObviVia, so all pages in tabContain must be of that type.
        /// </summary>
        private void SaveAll()
        {
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                int count = tabContain.TabPages.Count;
                for (int i = 0; i < count; i++)
                {
                    ObviVia tp = (ObviVia)tabContain.TabPages[i];
                    // A WebForm tab whose design sub-tab ("设计") is active is saved through its
                    // browser view; every other case is saved from the source view.
                    if (tp.Type.ToString() == "WebForm" && tp.TabDesign.SelectedTab.Name == "设计")
                    {
                        tp.MyWebBrowser.Save(false);
                    }
                    else
                    {
                        tp.SourceView.Save(false);
                    }
                }
            }
        }

        private void saveAsModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The save-as-template dialog works on the current project file path.
            SaveAsTemplate saveAsTemp = new SaveAsTemplate(_sitePath);
            saveAsTemp.ShowDialog();
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The "save as" menu item saves all open tabs rather than asking for a new path.
            SaveAll();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFile();
        }

        // 销毁窗体事件
        private void stv_windowDelete(object source, WindowAddEventArgs e)
        {
            // When a tree node is deleted, its Window menu entry and tab page are removed; each is
            // checked first, so a node with neither open is ignored.
            if (openWindowList.ContainsKey(e.Node.Name))
            {
                RemoveWindowItemMenu(e.Node.Name);
            }

            if (tabContain != null && tabContain.TabPages.ContainsKey(e.Node.Name))
            {
                RemoveTabPage(e.Node.Name);
            }

        }

        private void stv_windowRename(object source, WindowRenameEventArgs e)
        {

            // A renamed node updates the menu text and the tab text; both stay keyed by the old
            // node name.
            if (openWindowList.ContainsKey(e.OldNode.Name))
            {
                RenameWindowItemMenu(e.OldNode.Name, e.NewText);
            }

            if (tabContain != null && tabContain.TabPages.ContainsKey(e.OldNode.Name))
            {
                RenameTabPage(e.OldNode.Name, e.NewText);
            }

        }

        /// <summary>
        /// Checks exactly the menu item keyed by text and unchecks all others. If no key matches,
        /// none is checked.
        /// </summary>
        private void UpdateWindowItemMenu(string text)
        {
            if (openWindowList != null)
            {
                foreach (object obj in openWindowList.Keys)
                {
                    string _key = obj.ToString();
                    if (_key == text)
                    {
                        ((ToolStripMenuItem)openWindowList[_key]).Checked = true;
                    }
                    else
                    {
                        ((ToolStripMenuItem)openWindowList[_key]).Checked = false;
                    }
                }
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // A recent-site entry's Text is the project path. The current project is closed and
            // the base controls, user controls and config are reset before that path is opened.
            CloseProject();
            InitiaBaseControl();
            InitialUserControl();
            AppConfig.Initizlize_SSC();
            _sitePath = ((ToolStripMenuItem)sender).Text;
            // UpDateProj may return a different path for the project; the unifyId is read from the
            // returned path.
            _sitePath = PublicFunction.UpDateProj(_sitePath);
            string unifyId = PublicFunction.GetUnifyId(_sitePath);
            // A null site shows an error and leaves the designer reset with nothing opened;
            // otherwise the site is initialised and its design view is opened.
            site = Sites.GetSiteInformationByUnifyId(Convert.ToInt32(unifyId), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox smb = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                smb.ShowDialog();
            }
            else
            {
                SiteHelper.InitializeData(site, frm_application_desk, 1);
                SiteHelper.SiteDesign();
            }

        }

        /// <summary>
        /// 读取最近编辑过的项目
        /// </summary>

        private void ReadRencentProject()
        {
            // Rebuilds the recent-sites dropdown from the user's RecentSites.xml, newest entry
            // first. The file is found through the ID in lblEIMSID.
            XmlDocument xml = new XmlDocument();
            try
            {
                string path = AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\RecentSites.xml";
                xml.Load(path);
                XmlNodeList list = xml.ChildNodes[0].ChildNodes;
                // The dropdown is cleared before entries are added. If loading fails, the
                // exception is swallowed and the menu stays empty or partly filled.
                siteRecentToolStripMenuItem.DropDownItems.Clear();
                if (list != null && list.Count > 0)
                {
                    XmlElement node = null;

                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        node = (XmlElement)list[i];
                        // Entries with an empty path attribute get no menu item; each added item
                        // opens its path through MenuItem_Click.
                        if (node.GetAttribute("path") != "")
                        {
                            ToolStripMenuItem item = new ToolStripMenuItem();
                            item.Text = node.GetAttribute("path");
                            item.Click += new EventHandler(MenuItem_Click);
                            siteRecentToolStripMenuItem.DropDownItems.Add(item);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records _sitePath as the most recent site, then rebuilds the dropdown. An existing entry
        /// for the same path is removed first, so re-opening a site moves it to the end instead of
        /// duplicating it.
        /// </summary>
        private void ReadRencentProject(string path)
        {
            XmlDocument xml = new XmlDocument();
            try
            {
                string _path = AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\RecentSites.xml";
                xml.Load(_path);
                XmlNodeList list = xml.ChildNodes[0].ChildNodes;
                XmlElement node = null;

                bool isSame = false;

                for (int i = 0; i < list.Count; i++)
                {
                    node = (XmlElement)list[i];
                    if (((XmlElement)list[i]).GetAttribute("path") == _sitePath) //该项目存在，则删除并重加入
                    {
                        isSame = true;
                        xml.DocumentElement.RemoveChild(node);
                    }
                }
                // The list is capped: when exactly seven entries remain and the path was not
                // already present, the first (oldest) entry is dropped before the new one is
                // appended.
                if (list.Count == 7)
                {
                    if (!isSame)
                        xml.DocumentElement.RemoveChild(list[0]);
                }
                node = xml.CreateElement("Site");
                node.SetAttribute("path", _sitePath);
                xml.DocumentElement.AppendChild(node);

                // Any failure while loading or saving is swallowed, and the menu is rebuilt from
                // whatever the file holds.
                xml.Save(AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\RecentSites.xml");
            }
            catch
            {
            }

            // The dropdown is rebuilt from the file even when the update above failed.
            ReadRencentProject();
        }


        /// <summary>
        /// 判断窗口是否打开
        /// </summary>
        /// <param name="tip">判断标志</param>
        private void CheckFormIsOpen(int tip)
        {
            // tip 1 stands for the ControlShop window and tip 2 for frmUsercontrols. An open
            // instance with the matching form Name is activated; otherwise a new one is shown
            // owned by this form. Any other tip value does nothing.
            bool alreadyOpen = false;//用来判断窗口是否已打开的标志
            //获取当前程序中打开的窗口集合
            Form frm = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == "ControlShop" && tip == 1)
                {
                    alreadyOpen = true;
                    frm = form;//找到相同类型的窗口后将这个窗口保存起来备用
                    ControlShop cs = (ControlShop)form;
                    cs.Activate();//激活这个窗口
                }
                else if (form.Name == "frmUsercontrols" && tip == 2)
                {
                    alreadyOpen = true;
                    frm = form;//找到相同类型的窗口后将这个窗口保存起来备用
                    frmUsercontrols fu = (frmUsercontrols)form;
                    fu.Activate();//激活这个窗口
                }
            }
            if (!alreadyOpen)// 如果不存在相同的窗口
            {
                //创建一个相应类型的窗口
                if (tip == 1)
                {
                   ControlShop cs = new ControlShop();
                   cs.Show(this);
                   
                }
                else if (tip == 2)
                {
                    frmUsercontrols fu = new frmUsercontrols();
                    fu.Show(this);
                }
            }
        }

        private void CloseForm()
        {
            // The four tool panels are closed before the project itself.
            ffile.Close();
            fcss.Close();
            fcode.Close();
            fpro.Close();
            CloseProject();
        }

        #region 连接FTP客户端
        /// <summary>
        /// 连接FTP客户端
        /// </summary>
        /// <param name="ip">FTP服务器IP</param>
        /// <param name="user">FTP用户</param>
        /// <param name="pass">FTP密码</param>
        /// <returns>成功返回真，失败返回假</returns>
        private bool Connect(string ip, string user, string pass, ref LumiSoft.Net.FTP.Client.FTP_Client client)
        {
            // Connects on the fixed FTP port 21 and logs in, then sets active, block transfer
            // mode. Any exception from connect or login makes the method return false; the client
            // passed by ref keeps whatever state it reached.
            bool isSucess = true;
            try
            {
                client.Connect(ip, 21);
                client.Authenticate(user, pass);
                client.TransferMode = LumiSoft.Net.FTP.FTP_TransferMode.Active | LumiSoft.Net.FTP.FTP_TransferMode.Block;
            }
            catch
            {
                isSucess = false;
            }

            return isSucess;

        }
        #endregion

        #region 将样式文件导入当前项目
        /// <summary>
        /// Merges a CSS or JS file into the site. A missing target is copied from src and then
        /// passed to ReadWriteReSet with oldStr and tempID.
        /// </summary>
        private void CssJsToSite(string src, string target, string oldStr, string tempID)
        {
            try
            {
                if (File.Exists(src))
                {
                    if (!File.Exists(target))
                    {
                        File.Copy(src, target);
                        ReadWriteReSet(target, oldStr, tempID);
                    }
                    else
                    {
                        // flag starts true and becomes false if any line of the existing target
                        // contains tempID, or if tempID is null. Only while it stays true is src
                        // read and appended.
                        bool flag = true;
                        string str = "";
                        //判断当前文件中是否存在
                        using (StreamReader reader = new StreamReader(src, Encoding.Default))
                        {
                            using (StreamReader re_target = new StreamReader(target, Encoding.Default))
                            {
                                while (!re_target.EndOfStream)
                                {
                                    string s = re_target.ReadLine().Trim();
                                    if (tempID == null || s.IndexOf(tempID) >= 0)
                                    {
                                        flag = false;
                                        break;
                                    }
                                }
                                re_target.Close();
                            }
                            if (flag)
                            {
                                str = reader.ReadToEnd();
                            }
                            reader.Close();
                        }
                        if (flag)
                        {
                            //设置临时ID
                            str = str.Replace(oldStr, tempID);
                            using (FileStream fs = new FileStream(target, FileMode.Append))
                            {
                                using (StreamWriter fsSteamWriter = new StreamWriter(fs))
                                {
                                    fsSteamWriter.Write(str);
                                    fsSteamWriter.Flush();
                                    fsSteamWriter.Close();
                                    fs.Close();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any file error is shown to the user in full, and no rethrow takes place.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Returns 0 for null, empty or non-numeric text, because TryParse sets its out value to 0
        /// on failure; for example, "3" gives 3 and "abc" gives 0.
        /// </summary>
        private int CvInt(string str)
        {
            int num;
            int.TryParse(str, out num);
            return num;
        }

        /// <summary>
        /// Sends the pending menucmd to the browser of the selected tab, so a tab must be selected
        /// and must be an ObviVia.
        /// </summary>
        private void dowork()
        {
            ((ObviVia)tabContain.SelectedTab).MyWebBrowser.MenuCmd(menucmd);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        #region 删除用户自定义菜单

        /// <summary>
        /// Handles Edit and Delete for a user component menu item; any other command returns at
        /// once.
        /// </summary>
        private void fmedit_HandlerDeleteMenuItem(object sender, MenuPara e)
        {
            string strCmd = e.CmdName;
            ToolStripMenuItem CstMenuItem = e.MenuItemName;
            switch (strCmd)
            {
                case "Edit":
                    {

                        try
                        {
                            DataObject obj = new DataObject();
                            string name = ReadText(CstMenuItem.Text);
                            obj.SetData(name);

                            using (CreateCompont CreateMyComponent = new CreateCompont(name, this))
                            {
                                // The item's Tag holds "small image|big image|description" and its
                                // Name holds the numeric type index. For example, a Tag of
                                // "s.png|b.png|text" fills the small and big image boxes and the
                                // description, and CvInt turns a Name of "2" into index 2.
                                string[] str = CstMenuItem.Tag.ToString().Split('|');
                                CreateMyComponent.isEdit = true;
                                CreateMyComponent.tbName.Text = CstMenuItem.Text;
                                CreateMyComponent.tb_name_temp = CstMenuItem.Text;
                                CreateMyComponent.img_title_temp = str[0] == null ? "" : str[0].ToString();
                                CreateMyComponent.img_effect_temp = str[1] == null ? "" : str[1].ToString();
                                CreateMyComponent.cb_type_temp = CvInt(CstMenuItem.Name);
                                CreateMyComponent.tbDes.Text = str[2] == null ? "" : str[2].ToString();
                                CreateMyComponent.tbName.Enabled = false;
                                CreateMyComponent.cb1.SelectedIndex = CvInt(CstMenuItem.Name);
                                CreateMyComponent.tbSmall.Text = str[0] == null ? "" : str[0].ToString();
                                CreateMyComponent.tbBig.Text = str[1] == null ? "" : str[1].ToString();
                                CreateMyComponent.tbDes.Text = str[2] == null ? "" : str[2].ToString();
                                // The preview is loaded from Components\Images\Big beside the
                                // project file, using the big-image name from the Tag.
                                CreateMyComponent.pictureBox1.Image = Image.FromFile(_sitePath.Substring(0, _sitePath.LastIndexOf("\\")) + "\\Components\\Images\\Big\\" + str[1].ToString());
                                CreateMyComponent.ShowDialog();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while preparing or showing the edit dialog is reported
                            // by message only.
                            MessageBox.Show(ex.Message);
                        }

                    } break;
                case "Delete":
                    {
                        // Cancelling the confirmation returns before Component.xml is touched.
                        if ((DialogResult = MessageBox.Show(this, "确实删除此用户菜单", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)) != DialogResult.OK) return;

                    } break;
                default: { } return;

            }
            // 处理菜单的编辑与删除只针对的是Component.xml中的数据
            if (strCmd == "Edit")
            {

                // Edit only reloads the user controls; it never reaches the Component.xml removal
                // that follows.
                InitialUserControl();
                return;
            }
            XmlDocument xmllib = new XmlDocument();
            // Component.xml sits in the Components folder beside the current project file.
            string sitePath = _sitePath.Substring(0, _sitePath.LastIndexOf("\\"));
            xmllib.Load(sitePath + "\\Components\\Component.xml");
            XmlNodeList xnl = xmllib.SelectSingleNode("ToolBox/Items").ChildNodes;

            // Each child of ToolBox/Items is compared by the text of its Name element against the
            // menu item's text, and an item with that name is removed.
            foreach (XmlNode xn in xnl)
            {
                XmlElement xe = (XmlElement)xn;
                XmlNodeList xnl0 = xe.GetElementsByTagName("Name");
                if (xnl0.Count > 0)
                {
                    if (xnl0[0].InnerText == CstMenuItem.Text) xe.ParentNode.RemoveChild(xe);
                    break;
                }
            }
            // The file is saved and the user controls are reloaded so the toolbox reflects the
            // change.
            xmllib.Save(sitePath + "\\Components\\Component.xml");
            InitialUserControl();


        }

        #endregion


        /// <summary>
        /// On closing, the same newest-first walk as in CreateSite resolves which recent site stays
        /// current. Here the result goes into this form's site field, not into a local.
        /// </summary>
        private void FrmDesigner_FormClosing(object sender, FormClosingEventArgs e) //窗体关闭时重新读取最近打开过的站点状态
        {
            XmlDocument xml = new XmlDocument();
            try
            {
                xml.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\RecentSites.xml");

                XmlNodeList list = xml.ChildNodes[0].ChildNodes;
                int _count = list.Count;
                if (_count > 0)
                {
                    for (int i = _count - 1; i >= 0; i--)
                    {
                        string path = ((XmlElement)list[i]).GetAttribute("path");
                        if (!System.IO.File.Exists(path))
                        {
                            PublicValue.nowSite.SiteId = "-1";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                            frm_application_desk.lbSiteName.Text = "无最近打开网站";
                        }
                        else
                        {
                            xml.Load(path);//加载网站配置文件
                            System.Xml.XmlNodeList proLis = xml.GetElementsByTagName("Project");
                            System.Xml.XmlElement proEle = null;
                            proEle = (XmlElement)proLis[0];
                            string str = "select * from t_sites where unifyId='" + proEle.GetAttribute("unifyId").Replace("'", "''") + "' and (CreaterId='" + PublicValue.currentLoginedUser.ID + "' or ownerId='" + PublicValue.currentLoginedUser.ID + "')";
                            DataTable dt = SQLiteHelper.GetDataTable(str, PublicValue.currentLoginedUser.ID);
                            // The first recent project with a matching t_sites row for the current
                            // user becomes site, and the walk stops.
                            if (dt.Rows.Count > 0)
                            {
                                site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(proEle.GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);
                                PublicValue.nowSite.SiteId = site.UnifyId.ToString();
                                PublicValue.nowSite.SiteName = site.Name;
                                PublicValue.nowSite.Company = site.Company;
                                frm_application_desk.lbSiteName.Text = site.Alias;
                                break;
                            }
                            else
                            {
                                PublicValue.nowSite.SiteId = "-1";
                                PublicValue.nowSite.SiteName = "无最近打开网站";
                                PublicValue.nowSite.Company = "无最近打开网站";
                                frm_application_desk.lbSiteName.Text = "无最近打开网站";
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    PublicValue.nowSite.SiteId = "-1";
                    PublicValue.nowSite.SiteName = "无最近打开网站";
                    PublicValue.nowSite.Company = "无最近打开网站";
                    // Unlike the catch path in CreateSite, an empty list also resets the desk's
                    // site label here.
                    frm_application_desk.lbSiteName.Text = "无最近打开网站";
                }
            }
            catch (Exception ex)
            {
                frm_application_desk.lbSiteName.Text = "无最近打开网站";
                PublicValue.nowSite.SiteName = "无最近打开网站";
                PublicValue.nowSite.Company = "无最近打开网站";
                PublicValue.nowSite.SiteId = "-1";
            }
            //释放转圈
            frm_application_desk.shovegif1.Visible = false;
            // The spinner is hidden first; InitializeData then receives site, which stays as it
            // was before closing when no recent entry matched.
            SiteHelper.InitializeData(site, frm_application_desk, 1);
        }


        /// <summary>
        /// Checked means the form is currently borderless. Each click switches between borderless
        /// and a fixed single border, both maximised, and flips the check.
        /// </summary>
        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //全屏
            if (fullScreenToolStripMenuItem.Checked)
            {
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.WindowState = FormWindowState.Maximized;
                fullScreenToolStripMenuItem.Checked = false;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
                fullScreenToolStripMenuItem.Checked = true;
            }

        }

        //正则表达式格式
        private string GetRegularExpressions(string strTag,int type)
        {
            // Builds a pattern that spans from an opening marker comment to its closing one, using
            // lazy matches so the shortest span is taken; \b stops a tag such as "banner" from
            // also matching "banners". An unknown type returns an empty string.
            string strRegex = "";
            switch (type)
            { 
                // Type 0 expects an HTML comment that starts with the tag at both ends of the
                // block.
                case 0:
                    //配置光盘图片连接正则表达式
                    strRegex = @"<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*" + strTag + @"\b[\s\S]*?-->";
                     break;
                // Type 1 ends at "<!-- end_tag -->" and also takes the whitespace before the
                // opening comment. For example, tag "banner" matches "<!-- banner -->…<!--
                // end_banner -->".
                case 1:
                    strRegex = @"\s*<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + strTag + @"\b[\s\S]*?-->";
                    break;
                case 2:
                    //配置光盘图片css正则表达式
                    strRegex = @"(/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + strTag + @"\b[\s\S]*?\*/)";
                     break;
                case 3:
                    //配置光盘图片css匹配正则表达式
                    strRegex = @"(/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + strTag + @"\b[\s\S]*?\*/)";
                    break;
                case 4:
                    //配置光盘图片jss匹配正则表达式
                    strRegex = @"(/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*" + strTag + @"\b[\s\S]*?\*/)";
                    break;
            }
            return strRegex;
        }

        /// <summary>
        /// 获取匹配的字符串
        /// </summary>
        /// <param name="strContent"></param>
        /// <param name="strRegex"></param>
        /// <returns></returns>
        public string GetContent(string strContent, string strRegex)
        {
            string strHTML = "";
            // Null or empty content returns an empty string without building a regex.
            if (string.IsNullOrEmpty(strContent))
            {
                return strHTML;
            } 

            // The match ignores case, and only the first match's text is returned; when nothing
            // matches, the result is an empty string.
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(strRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

            System.Text.RegularExpressions.Match m = r.Match(strContent);
            
            if (m.Success)
            {
                strHTML = m.Value;
            }

            return strHTML;
        }


    }
}
