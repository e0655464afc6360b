/*
 * Menu and window commands for the site designer form. They dock the property, code, CSS and file
 * panes, and keep the Window menu's check marks in step with the pages in tabContain, matched
 * through the shared openWindowList keyed by page name. They also create, open and save sites,
 * edit or delete custom components in the site's Component.xml, and keep the per-user
 * RecentSites.xml list. Site creation runs from the template check through Sites.CreateSite and
 * the optional data-block copies to OpenProject and SetSiteName. A scan of the recent list then
 * picks the desk's current site before SiteHelper.InitializeData. The form-closing handler repeats
 * that scan, and a few helpers build and apply regular expressions for comment-delimited blocks.
 */
using System;
using System.Xml;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Drawing;
using WeifenLuo.WinFormsUI.Docking;
using Shove;
using Shove._Web.Encrypt;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;
using TelviRen.Properties;
using System.Web;
using LumiSoft.Net.FTP;
using LumiSoft.Net.FTP.Client;
using SolteVex.MessageClient;
using SolteVex.BuildData.AppCode;

namespace SolteVex
{
    public partial class FrmDesigner : Form
    {
        /// <summary>
        /// 处理属性菜单项（打开属性窗口）事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void propertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dock state is set before Show, so the pane joins dockPanel1 in the right-side
            // auto-hide strip; Focus then brings it forward.
            fpro.DockState = DockState.DockRightAutoHide;
            fpro.Show(dockPanel1);
            fpro.Focus();
        }

        /// <summary>
        /// 处理后台代码菜单项（打开后台代码窗口）事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void docCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same sequence as the property pane, but the code pane auto-hides along the bottom
            // edge.
            fcode.DockState = DockState.DockBottomAutoHide;
            fcode.Show(dockPanel1);
            fcode.Focus();
        }

        /// <summary>
        /// 处理Css样式代码菜单项（打开Css样式代码窗口）事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void docCssToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The CSS pane uses the right-side auto-hide strip, like the property pane.
            fcss.DockState = DockState.DockRightAutoHide;
            fcss.Show(dockPanel1);
            fcss.Focus();
        }

        /// <summary>
        /// 处理文件菜单项（打开文件窗口）事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void docFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The file pane also auto-hides on the right until CreateSite docks it open.
            ffile.DockState = DockState.DockRightAutoHide;
            ffile.Show(dockPanel1);
            ffile.Focus();
        }

        /// <summary>
        /// 切换窗口菜单显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_Click(object sender, EventArgs e)
        {
            // The sender is the clicked Window-menu item; the cast throws if the handler is wired
            // to anything else.
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            if (openWindowList != null)
            {
                // Every item is visited, so afterwards only the clicked item (matched by
                // reference) is checked and all others are cleared.
                foreach (object o in openWindowList.Values)
                {
                    if ((ToolStripMenuItem)o == menu)
                    {
                        //选中当前的窗口，显示到最前面
                        ((ToolStripMenuItem)o).Checked = true;
                        // The menu item's Name doubles as the tab page key; if no page has that
                        // key, the check mark still moves but the selected tab stays as it was.
                        if (tabContain.TabPages.ContainsKey(menu.Name))
                        {
                            tabContain.SelectedTab = tabContain.TabPages[menu.Name];
                        }
                    }
                    else
                    {
                        ((ToolStripMenuItem)o).Checked = false;
                    }
                }
            }
        }

        private void materialToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 新建文件菜单项的单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewFile();
        }

        /// <summary>
        /// 打开文件菜单项的单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenSite();
        }

        /// <summary>
        /// 新建空白网站 的新建对话框
        /// </summary>
        public void CreateNewSite()
        {
            // The dialog is shown modelessly, so this method returns at once and the dialog
            // handles creation itself.
            CreateSiteForm csd = new CreateSiteForm(this.FindForm());
            csd.Show();
        }


        /// <summary>
        /// 创建客户定制网站
        /// </summary>
        public void CreateSite()
        {
            //先判断建站时需要的要素是否齐全
            bool haveElement = true;
            // Site creation needs both the Empty template folder and its Empty.eims file; if
            // either is missing, creation stops and the upgrade prompt is shown.
            string sitedir = AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\Sites\System\Empty\";
            if (!Directory.Exists(sitedir))
            {
                haveElement = false;
            }
            if (!File.Exists(String.Format("{0}{1}", sitedir, "Empty.eims")))
            {
                haveElement = false;
            }
            //如果缺少要素则提示升级到完整版
            if (!haveElement)
            {
                // If the user answers Yes, the config fields are set before
                // AppConfig.Initizlize_SSC runs, and the update window is shown modally and then
                // disposed; either answer returns without creating a site.
                ShoveMessageBox sf = new ShoveMessageBox("正在使用的EIMS建站系统，不具有创建网站的功能，是否需要升级到完整版本。", "创建网站失败!", MessageBoxButtons.YesNo);
                if (sf.ShowDialog() == DialogResult.Yes) //升级到完整版
                {
                    PublicValue.systemConfig.version_num = "3.2.12,47";
                    PublicValue.systemConfig.sp_filename = "";
                    AppConfig.Initizlize_SSC();
                    FrmUpdateView up = new FrmUpdateView();
                    up.ShowDialog();
                    up.Dispose();
                }
                return;
            }
            //创建站点基本信息窗口
            FrmPopupWebsiteInformation fw = new FrmPopupWebsiteInformation(PublicValue.currentLoginedUser.ID, true, frm_application_desk, true);
            fw.IsEmptyProject = false;
            if (fw.ShowDialog() == DialogResult.OK)
            {
                //创建网站
                string createResultMessage = "";
                // The new record gets a fresh Guid, Source 2 for a data-block site or 0 otherwise,
                // and the current user as both creator and owner.
                Sites sf = new Sites();
                sf.Guid = System.Guid.NewGuid().ToString();
                sf.Source = (fw.IsDataBlockSite ? 2 : 0);
                sf.CreateDate = DateTime.Now;
                sf.DirectoryPath = fw.SitePath;
                sf.Name = fw.SiteName;
                sf.Alias = fw.SiteAlias;
                sf.Company = fw.SiteCompany;
                sf.SiteType = fw.Industy;
                sf.ProvinceId = fw.ProvinceId;
                sf.CityId = fw.CityId;
                sf.AreaId = fw.AreaId;
                sf.Url = fw.SiteDomain;
                sf.FtpIp = fw.FTP_IP;
                sf.FtpUser = fw.FTP_User;
                sf.FtpPass = fw.FTP_Pass;
                sf.FtpPort = fw.FTP_Port;
                sf.FtpRootDir = fw.FTP_RootDir;
                sf.CreaterId = PublicValue.currentLoginedUser.ID;
                sf.OwnerId = PublicValue.currentLoginedUser.ID;
                // The site is built from the Empty template; only on success does the field site
                // take the new record and the copying and opening below run.
                if (sf.CreateSite(AppDomain.CurrentDomain.BaseDirectory + @"Data\Templates\Sites\System\Empty\", "Empty", ref createResultMessage))
                {
                    site = sf;
                    // 如果是数据块建站，需要先将默认的数据块文件copy到站点下
                    if (fw.IsDataBlockSite)
                    {// 将设计源中的数据文件copy到站点目录中
                        // The site root is DirectoryPath + Name joined without a separator, so
                        // SitePath from the dialog must already end with a backslash.
                        PublicFunction.CopyDirectorySecurity(SourceDesignXml.PathDataDirectory, sf.DirectoryPath + sf.Name);

                        // 将设计源中的页面文件copy到站点目录中
                        string str = SourceDesignXml.tPageNameSelected;
                        // A value of "0" means no pages were chosen; otherwise StringToList splits
                        // the '|'-separated names and those pages are copied as PC pages.
                        if (str != "0")
                        {
                            List<string> list = SourceDesignXml.StringToList(str, '|');
                            SourceDesign.CopyPcPageList(list, SourceDesignXml.PathPageDirectory, sf.DirectoryPath + sf.Name, SourceDesignXml.OsEnum.PC);
                        }

                        // 将设计源中的Css, Js, Scripts文件copy到站点目录中
                        // PC
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\Css", sf.DirectoryPath + sf.Name + @"\css", null);
                        // The PC assets Css, Js and Scripts are copied first, with Css landing in
                        // a folder named css; the three m\ folders below repeat this for the
                        // mobile pages.
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\Js", sf.DirectoryPath + sf.Name + @"\Js", null);
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\Scripts", sf.DirectoryPath + sf.Name + @"\Scripts", null);
                        // Wap
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\m\Css", sf.DirectoryPath + sf.Name + @"\m\Css", null);
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\m\Js", sf.DirectoryPath + sf.Name + @"\m\Js", null);
                        DataItems.CopyDirectory(SourceDesignXml.PathPageDirectory + @"\m\Scripts", sf.DirectoryPath + sf.Name + @"\m\Scripts", null);
                    }

                    // Example: SitePath "D:\Sites\" with name "shop" gives
                    // "D:\Sites\shop\shop.eims"; the file goes through UpProjectVersionToString
                    // before OpenProject loads it.
                    _sitePath = fw.SitePath + fw.SiteName + "\\" + fw.SiteName + ".eims";
                    FtpHelper.UpProjectVersionToString(_sitePath);
                    OpenProject(fw.SitePath + fw.SiteName + "\\" + fw.SiteName + ".eims", "");
                    SetSiteName(fw.SitePath + fw.SiteName + "\\" + fw.SiteName + ".eims");
                    // After creation the file pane is docked open rather than left auto-hidden.
                    ffile.DockState = DockState.DockRight;


                    // Picks the desk's current site: RecentSites.xml is read newest-last, and the
                    // first entry whose project file exists and whose unifyId row in t_sites names
                    // this user as creator or owner wins.
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\" + "RecentSites.xml");
                        XmlNodeList nodelist = doc.ChildNodes[0].ChildNodes;
                        // With no entries, nowSite gets the placeholder values, but this branch
                        // leaves the desk label's text unchanged.
                        int len = nodelist.Count;
                        if (len > 0)
                        {
                            // The walk runs from the last element backwards because
                            // ReadRencentProject(path) appends the newest entry at the end.
                            for (int i = len - 1; i >= 0; i--)
                            {
                                string path = (nodelist[i] as XmlElement).GetAttribute("path");
                                if (File.Exists(path))
                                {
                                    doc.Load(path);
                                    XmlNodeList Node = doc.GetElementsByTagName("Project");
                                    // Every value spliced into the query goes through EscapeSql,
                                    // which doubles single quotes.
                                    string query_sdp = "select * from t_sites where unifyId='" + EscapeSql((Node[0] as XmlElement).GetAttribute("unifyId")) + "' and (CreaterId='" + EscapeSql(PublicValue.currentLoginedUser.ID) + "' or ownerId='" + EscapeSql(PublicValue.currentLoginedUser.ID) + "')";
                                    DataTable dt_sdp = SQLiteHelper.GetDataTable(query_sdp, PublicValue.currentLoginedUser.ID);
                                    if (dt_sdp.Rows.Count > 0)
                                    {
                                        // StrToLong falls back to -1 for a non-numeric unifyId; sf
                                        // is overwritten here, so InitializeData below receives
                                        // this recent site instead of the one just created.
                                        sf = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong((Node[0] as XmlElement).GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);
                                        PublicValue.nowSite.SiteId = sf.UnifyId.ToString();
                                        PublicValue.nowSite.SiteName = sf.Name;
                                        PublicValue.nowSite.Company = sf.Company;
                                        frm_application_desk.lbSiteName.Text = sf.Alias;
                                        break;
                                    }
                                    else
                                    {
                                        // A stale entry sets the placeholder and the loop moves on
                                        // to the next older one; if none qualifies, the
                                        // placeholder remains.
                                        PublicValue.nowSite.SiteId = "-1";
                                        PublicValue.nowSite.SiteName = "无最近打开网站";
                                        PublicValue.nowSite.Company = "无最近打开网站";
                                        frm_application_desk.lbSiteName.Text = "无最近打开网站";
                                        continue;
                                    }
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
                        else
                        {
                            PublicValue.nowSite.SiteId = "-1";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a missing list file or a project without a Project
                        // element, sets the placeholder and moves plTitle to sit right of the
                        // label. Example: label left 100, width 80, bgDeskTopLeft width 20 gives
                        // 100 + 80 + 10 + 20 = 210.
                        frm_application_desk.lbSiteName.Text = "无最近打开网站";
                        PublicValue.nowSite.SiteName = "无最近打开网站";
                        PublicValue.nowSite.Company = "无最近打开网站";
                        frm_application_desk.plTitle.Left = frm_application_desk.lbSiteName.Left + frm_application_desk.lbSiteName.Width + 10 + frm_application_desk.bgDeskTopLeft.Width;
                        PublicValue.nowSite.SiteId = "-1";
                    }
                    // sf is either the matched recent site or, when nothing matched or the scan
                    // failed, the newly created site.
                    SiteHelper.InitializeData(sf, frm_application_desk, 1);
                    return;
                }
                else
                {
                    //如果创建时出错,判断文件夹是否已经生成
                    if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + @"Sites\" + fw.SiteName))
                    {//如果存在,则将其删除
                        // On failure, a folder for the site name under the application's Sites
                        // directory is deleted if it exists.
                        Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + @"Sites\" + fw.SiteName);
                    }
                }
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(object value)
        {
            // A null value becomes ""; otherwise each ' is doubled, so a'b becomes a''b, which
            // keeps the value inside the quoted SQL literal.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 设置站点名称
        /// </summary>
        /// <param name="file">站点路径</param>
        public void SetSiteName(string file)
        {
            //iis注册时的网站名设置
            siteName = file.Substring(file.LastIndexOf("\\"));
            // Example: "C:\x\shop\shop.eims" gives "\shop.eims" from the last backslash, then
            // "shop" (index 1, length LastIndexOf(".") - 1), then "/shop/". The path must contain
            // a backslash and a dot after it, or Substring throws.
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

        #region 以下是控制器相关方法
        /// <summary>
        /// 从TabContain 控件容器中移除设定的TabPage
        /// </summary>
        /// <param name="text">要从TabContain 中移除的TabPage名称</param>
        private void RemoveTabPage(string text)
        {
            // Only the first page with a matching Name is removed; the break also stops the loop
            // before the shifted indexes are used.
            for (int i = 0; i < tabContain.TabPages.Count; i++)
            {
                if (tabContain.TabPages[i].Name == text)
                {
                    //移除并退出
                    tabContain.TabPages.Remove(tabContain.TabPages[i]);
                    break;
                }
            }
        }


        /// <summary>
        /// 移除窗口菜单里面的内容
        /// </summary>
        /// <param name="text"></param>
        private void RemoveWindowItemMenu(string text)
        {
            if (openWindowList != null)
            {
                // The dictionary is only read inside the loop, and the entry is removed after it
                // ends, so the collection is not changed during enumeration.
                foreach (object o in openWindowList.Keys)
                {
                    //找到该键对应的值并删除
                    string key = o.ToString();
                    if (key == text)
                    {
                        windowToolStripMenuItem.DropDownItems.Remove((ToolStripMenuItem)openWindowList[key]);
                    }
                }
                openWindowList.Remove(text);
            }
            // After the removal, GetSiteConfig runs and the check mark is set on whichever tab is
            // now selected.
            GetSiteConfig();
            //让当前选中的Tab显示
            if (tabContain.SelectedTab != null)
            {

                UpdateWindowItemMenu(tabContain.SelectedTab.Name);
            }
        }

        /// <summary>
        /// 从TabContain 控件容器中重命名设定的TabPage
        /// </summary>
        /// <param name="oldText">旧TabPage</param>
        /// <param name="newText">新TabPage</param>
        private void RenameTabPage(string oldText, string newText)
        {
            // Only the page's display Text changes; its Name key stays the old one. A rename is
            // skipped when a page already uses newText as its key.
            for (int i = 0; i < tabContain.TabPages.Count; i++)
            {
                if (tabContain.TabPages[i].Name == oldText && !tabContain.TabPages.ContainsKey(newText))
                {
                    //重命名
                    tabContain.TabPages[i].Text = newText;
                }
            }
        }


        /// <summary>
        /// 重命名窗口菜单里面的内容
        /// </summary>
        /// <param name="oldText"></param>
        /// <param name="newText"></param>
        private void RenameWindowItemMenu(string oldText, string newText)
        {
            if (openWindowList != null)
            {
                // The drop-down item is looked up by its name and only its Text changes, so the
                // openWindowList key stays oldText.
                foreach (object o in openWindowList.Keys)
                {
                    //找到该键对应的值并重命名
                    string key = o.ToString();
                    if (key == oldText)
                    {
                        //重命名
                        windowToolStripMenuItem.DropDownItems[oldText].Text = newText;
                    }
                }
            }
        }



        /// <summary>
        /// 保存文件/所有文件/另存为模板/另存为  菜单项单击后执行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        #region file
        private void saveAsModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the save-as-template dialog modally for the current project path.
            SaveAsTemplate sa = new SaveAsTemplate(_sitePath);
            sa.ShowDialog();
        }

        # region SaveAll
        //保存所有文件
        /// <summary>
        /// 保存当前所有文件 
        /// </summary>
        private void SaveAll()
        {
            // Saving does nothing unless a tab is selected; then every page is saved, not just the
            // selected one, and each page must be an ObviVia or the cast throws.
            if (tabContain != null && tabContain.SelectedTab != null)
            {
                int nCount = tabContain.TabPages.Count;
                for (int i = 0; i < nCount; i++)
                {
                    ObviVia page = (ObviVia)tabContain.TabPages[i];
                    // A WebForm page whose inner tab "设计" is active saves through its browser;
                    // every other case saves through its source view.
                    if (page.Type.ToString() == "WebForm" && page.TabDesign.SelectedTab.Name == "设计")
                    {
                        page.MyWebBrowser.Save(false);
                    }
                    else
                    {
                        page.SourceView.Save(false);
                    }
                }
            }
        }
        # endregion

        //另存为
        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The save-as menu item runs the same save-all routine.
            SaveAll();
        }

        //保存
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFile();

        }

        #endregion


        /// <summary>
        /// 窗口菜单里改变选中状态 
        /// </summary>
        /// <param name="text">当前选中的窗口</param>
        private void UpdateWindowItemMenu(string text)
        {
            if (openWindowList != null)
            {
                // Exactly the entry whose key equals text ends up checked; all others are cleared.
                foreach (object o in openWindowList.Keys)
                {
                    string key = o.ToString();
                    if (key == text)
                    {
                        //选中当前窗口
                        ((ToolStripMenuItem)openWindowList[key]).Checked = true;
                    }
                    else
                    {
                        ((ToolStripMenuItem)openWindowList[key]).Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// 站点过滤器单击事件
        /// </summary>
        /// <param name="source">事件源对象(sitetreeview)</param>
        /// <param name="e">事件数据</param>
        private void stv_windowDelete(object source, WindowAddEventArgs e)
        {

            // The menu entry is removed before the tab page, so the check-mark refresh inside
            // RemoveWindowItemMenu runs while the deleted page is still in tabContain.
            if (openWindowList.ContainsKey(e.Node.Name))
            {
                RemoveWindowItemMenu(e.Node.Name);
            }
            if (tabContain != null)
            {
                if (tabContain.TabPages.ContainsKey(e.Node.Name))
                {
                    RemoveTabPage(e.Node.Name);
                }
            }
        }


        /// <summary>
        /// 站点过滤器重命名单击事件
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void stv_windowRename(object source, WindowRenameEventArgs e)
        {

            // Both the Window menu text and the tab text change; the keys stay under the old node
            // name.
            if (openWindowList.ContainsKey(e.OldNode.Name))
            {
                RenameWindowItemMenu(e.OldNode.Name, e.NewText);
            }
            if (tabContain != null)
            {
                if (tabContain.TabPages.ContainsKey(e.OldNode.Name))
                {
                    RenameTabPage(e.OldNode.Name, e.NewText);
                }
            }
        }
        #endregion


        /// <summary>
        /// 自定义组件管理器的编辑功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fmedit_HandlerDeleteMenuItem(object sender, MenuPara e)
        {
            // CmdName selects the action: "Edit" opens the component editor, "Delete" removes the
            // entry from Component.xml, and any other value returns at once.
            string name = e.CmdName;
            ToolStripMenuItem menuitem = e.MenuItemName;
            switch (name)
            {
                case "Edit":  //编辑
                    try
                    {
                        DataObject d = new DataObject();
                        // ReadText reads the component's content by its menu text; that content
                        // seeds the CreateCompont dialog.
                        string text = ReadText(menuitem.Text);
                        d.SetData(text);
                        using (CreateCompont new_cc = new CreateCompont(text, this))
                        {
                            // The Tag holds "small|big|description". For example,
                            // "s.png|b.png|Banner" fills the small image, big image and
                            // description fields; fewer than three parts throws and is reported by
                            // the catch below.
                            string stag = menuitem.Tag.ToString();
                            string[] sarray = stag.Split('|');
                            new_cc.isEdit = true;
                            new_cc.tbName.Text = menuitem.Text;
                            new_cc.tb_name_temp = menuitem.Text;

                            new_cc.img_title_temp = (sarray[0] == null) ? "" : sarray[0].ToString();
                            new_cc.img_effect_temp = (sarray[1] == null) ? "" : sarray[1].ToString();

                            // The menu item's Name carries the component type index; CvInt turns a
                            // non-numeric name into 0.
                            new_cc.cb_type_temp = CvInt(menuitem.Name);
                            new_cc.tbDes.Text = (sarray[2] == null) ? "" : sarray[2].ToString();
                            new_cc.tbName.Enabled = false;
                            new_cc.cb1.SelectedIndex = CvInt(menuitem.Name);
                            new_cc.tbSmall.Text = (sarray[0] == null) ? "" : sarray[0].ToString();
                            new_cc.tbBig.Text = (sarray[1] == null) ? "" : sarray[1].ToString();
                            new_cc.tbDes.Text = (sarray[2] == null) ? "" : sarray[2].ToString();
                            // The preview is loaded from Components\Images\Big under the site
                            // folder, which is _sitePath cut at its last backslash.
                            new_cc.pictureBox1.Image = Image.FromFile(_sitePath.Substring(0, _sitePath.LastIndexOf("\\")) + @"\Components\Images\Big\" + sarray[1].ToString());
                            new_cc.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    // The user-control toolbox is rebuilt after the dialog closes or fails, so any
                    // edits show up at once.
                    this.InitialUserControl();
                    break;
                case "Delete":  //删除
                    // Anything but OK leaves Component.xml untouched.
                    if ((DialogResult = MessageBox.Show(this, "确实删除此用户菜单", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)) != DialogResult.OK)
                    {
                        return;
                    }
                    XmlDocument doc = new XmlDocument();
                    // The site folder is _sitePath up to its last backslash; Component.xml sits
                    // under its Components folder.
                    string siteDirectory = this._sitePath.Substring(0, this._sitePath.LastIndexOf("\\"));
                    doc.Load(siteDirectory + "\\Components\\Component.xml");
                    XmlNodeList Nodelist1 = doc.SelectSingleNode("ToolBox/Items").ChildNodes;
                    XmlElement xe;
                    // Only the first item whose Name element equals the menu text is removed;
                    // items without a Name element are skipped.
                    foreach (XmlNode xn in Nodelist1)//遍历所有组件节点 
                    {
                        xe = (XmlElement)xn;
                        XmlNodeList Node1 = xe.GetElementsByTagName("Name");
                        if (Node1.Count > 0)
                        {
                            if (Node1[0].InnerText == menuitem.Text)
                            {
                                xe.ParentNode.RemoveChild(xe);//删除该节点 
                                break;
                            }
                        }
                    }
                    // The document is saved back to the same file and the toolbox is rebuilt so
                    // the deleted component disappears.
                    doc.Save(siteDirectory + "\\Components\\Component.xml");
                    this.InitialUserControl();
                    break;
                default:
                    return;
            }
        }


        #region 添加的代码
        //关闭窗体最近项目相关属性
        private void FrmDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Repeats the recent-site scan from CreateSite, but stores the match in the field
            // site. The loop stops at the first entry whose file exists and which the user created
            // or owns.
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\" + "RecentSites.xml");
                XmlNodeList nodelist = doc.ChildNodes[0].ChildNodes;
                int len = nodelist.Count;
                if (len > 0)
                {
                    for (int i = len - 1; i >= 0; i--)
                    {
                        string path = (nodelist[i] as XmlElement).GetAttribute("path");
                        if (File.Exists(path))
                        {
                            doc.Load(path);
                            XmlNodeList Node = doc.GetElementsByTagName("Project"); ;

                            string query_sdp = "select * from t_sites where unifyId='" + EscapeSql((Node[0] as XmlElement).GetAttribute("unifyId")) + "' and (CreaterId='" + EscapeSql(PublicValue.currentLoginedUser.ID) + "' or ownerId='" + EscapeSql(PublicValue.currentLoginedUser.ID) + "')";
                            DataTable dt_sdp = SQLiteHelper.GetDataTable(query_sdp, PublicValue.currentLoginedUser.ID);
                            if (dt_sdp.Rows.Count > 0)
                            {
                                site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong((Node[0] as XmlElement).GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);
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
                else
                {
                    PublicValue.nowSite.SiteId = "-1";
                    PublicValue.nowSite.SiteName = "无最近打开网站";
                    PublicValue.nowSite.Company = "无最近打开网站";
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
            // If no recent entry matched, site keeps whatever it held before, and that is what the
            // desk is initialised with.
            frm_application_desk.shovegif1.Visible = false;
            SiteHelper.InitializeData(site, frm_application_desk, 1);

        }

        private void fullScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checked means the form is currently borderless. Clicking restores a FixedSingle
            // border; otherwise the border is removed and the form maximized, with Checked flipped
            // to match.
            if (fullScreenToolStripMenuItem.Checked)
            {
                //全屏
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.WindowState = FormWindowState.Maximized;
                fullScreenToolStripMenuItem.Checked = false;
            }
            else
            {
                //取消全屏
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
                fullScreenToolStripMenuItem.Checked = true;
            }
        }
        #region FTP上传模板相关方法
        /// <summary>
        /// Merges a source CSS or JS file into a target. A missing source does nothing, and a
        /// missing target gets a plain copy followed by ReadWriteReSet. An existing target is
        /// appended to only when no line of it contains tempID; the source text is appended with
        /// oldStr replaced by tempID. Example: tempID "t42" and oldStr "t1" append ".t42 a{}" once,
        /// and later calls find "t42" and stop.
        /// </summary>
        private void CssJsToSite(string src, string target, string oldStr, string tempID)
        {
            try
            {
                if (!File.Exists(src))
                {
                    return;
                }
                if (!File.Exists(target))
                {
                    File.Copy(src, target);
                    ReadWriteReSet(target, oldStr, tempID);
                }
                else
                {
                    bool flag = true;
                    string text = "";
                    using (StreamReader STsrc = new StreamReader(src, System.Text.Encoding.Default))
                    {//将源文件的信息存到STsrc的缓存中，并读取到text中
                        using (StreamReader strget = new StreamReader(target, System.Text.Encoding.Default))
                        {//将目标文件的信息存到strget的缓存中
                            while (!strget.EndOfStream)
                            {
                                string line = strget.ReadLine().Trim();
                                // A null tempID counts as already present, so nothing is appended.
                                if (tempID == null || line.IndexOf(tempID) >= 0)
                                {
                                    flag = false;
                                    break;
                                }
                            }
                            strget.Close();
                        }
                        if (flag)
                        {
                            text = STsrc.ReadToEnd();
                        }
                        STsrc.Close();
                    }
                    if (flag)
                    {
                        text = text.Replace(oldStr, tempID);
                        // Append mode adds the rewritten source after the target's existing
                        // content instead of replacing it.
                        using (System.IO.FileStream fs = new FileStream(target, FileMode.Append))
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.Write(text);
                                sw.Flush();
                                sw.Close();
                                fs.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O or replace error is shown as a message box and does not propagate.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        private int CvInt(string str)
        {
            int num;
            // TryParse leaves num at 0 on failure, so "12" gives 12 while "abc", "" or null give
            // 0.
            int.TryParse(str, out num);
            return num;
        }

        #region 切换设计与源代码方法
        /// <summary>
        /// 切换设计与源代码方法
        /// </summary>
        private void dowork()
        {
            // Assumes a tab is selected and that it is a ObviVia; otherwise this throws.
            ObviVia sp = (ObviVia)tabContain.SelectedTab;
            // The menucmd field, set elsewhere, is forwarded to the selected page's browser.
            sp.MyWebBrowser.MenuCmd(menucmd);
        }
        #endregion

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        #region 管理建站过程中的最近网站功能
        /// <summary>
        /// 最近网站菜单项的单击，打开对应的网站
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // The current project is closed and the controls and config are reset before the path
            // is read from the clicked item's text.
            CloseProject();
            InitiaBaseControl();
            InitialUserControl();
            AppConfig.Initizlize_SSC();
            _sitePath = ((ToolStripMenuItem)sender).Text;
            // UpDateProj returns the path to use, and it replaces _sitePath before the unifyId is
            // read from that project.
            _sitePath = PublicFunction.UpDateProj(_sitePath);
            string unifyId = PublicFunction.GetUnifyId(_sitePath);
            // Convert.ToInt32 throws on a non-numeric unifyId; a null site shows a message and
            // stops before SiteHelper.InitializeData runs.
            site = Sites.GetSiteInformationByUnifyId(Convert.ToInt32(unifyId), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox smb = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                smb.ShowDialog();
                return;
            }
            SiteHelper.InitializeData(site, frm_application_desk, 1);
            SiteHelper.SiteDesign();
        }

        /// <summary>
        /// 初始化最近网站目录列表
        /// </summary>
        private void ReadRencentProject()
        {
            // Rebuilds the recent-sites submenu newest first, skipping entries with an empty path.
            // Clear runs only after the file loads, so a load failure leaves the old items in
            // place. All exceptions are swallowed.
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\" + "RecentSites.xml");
                XmlNodeList nodelist = doc.ChildNodes[0].ChildNodes;
                siteRecentToolStripMenuItem.DropDownItems.Clear();
                if (nodelist != null && nodelist.Count > 0)
                {
                    XmlElement xn = null;
                    for (int i = nodelist.Count - 1; i >= 0; i--)
                    {
                        xn = (XmlElement)nodelist[i];
                        if (xn.GetAttribute("path") != "")
                        {
                            ToolStripMenuItem ti = new ToolStripMenuItem();
                            ti.Text = xn.GetAttribute("path");
                            // Each item's Text is the project path, which MenuItem_Click reads
                            // back to open that site.
                            ti.Click += new EventHandler(MenuItem_Click);
                            siteRecentToolStripMenuItem.DropDownItems.Add(ti);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 从config配置文件中获得最近打开的网站信息
        /// </summary>
        private void ReadRencentProject(string path)
        {
            // Records this._sitePath as the newest entry of RecentSites.xml, then rebuilds the
            // submenu.
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\" + "RecentSites.xml");
                XmlNodeList nodelist = doc.ChildNodes[0].ChildNodes;
                XmlElement xn = null;
                bool flag = false;
                for (int i = 0; i < nodelist.Count; i++)
                {
                    xn = (XmlElement)nodelist[i];
                    // Entries equal to the current path are removed, so the path is moved to the
                    // end rather than listed twice.
                    if ((doc.ChildNodes[0].ChildNodes[i] as XmlElement).GetAttribute("path") == this._sitePath)
                    {
                        flag = true;
                        doc.DocumentElement.RemoveChild(xn);
                    }
                }
                // The list holds at most seven entries. When it is full and the path was not
                // already present, the oldest (first) entry is dropped. Example: 7 entries plus a
                // new path leaves 7.
                if (nodelist.Count == 7 && !flag)
                {
                    doc.DocumentElement.RemoveChild(nodelist[0]);
                }
                xn = doc.CreateElement("Site");
                xn.SetAttribute("path", this._sitePath);
                doc.DocumentElement.AppendChild(xn);
                doc.Save(AppConfig.Site_User_Sites_Default_Path + lblEIMSID.Text + "\\" + "RecentSites.xml");
            }
            catch
            {
            }
            // The submenu is rebuilt even if loading or saving the list failed.
            ReadRencentProject();
        }
        #endregion

        #region 判断窗体打开个数
        /// <summary>
        /// tip 1 targets ControlShop and tip 2 targets frmUsercontrols. An already open form with
        /// that Name is activated; otherwise a new one is shown, owned by this form. Other tip
        /// values do nothing.
        /// </summary>
        private void CheckFormIsOpen(int tip)
        {
            bool flag = false;
            foreach (System.Windows.Forms.Form o in System.Windows.Forms.Application.OpenForms)
            {
                if ((o.Name == "ControlShop") && (tip == 1))
                {
                    flag = true;
                    ((ControlShop)o).Activate();
                }
                else if ((o.Name == "frmUsercontrols") && (tip == 2))
                {
                    flag = true;
                    ((frmUsercontrols)o).Activate();
                }
            }
            if (!flag)
            {
                if (tip == 1)
                {
                    new ControlShop().Show(this);
                    return;
                }
                if (tip == 2)
                {

                    new frmUsercontrols().Show(this);
                    return;
                }
            }
        }
        #endregion

        private void CloseForm()
        {
            // The four docked panes are closed before the project itself.
            ffile.Close();
            fcss.Close();
            fcode.Close();
            fpro.Close();
            this.CloseProject();
        }

        private bool Connect(string ip, string user, string pass, ref FTP_Client client)
        {
            bool flag = true;
            try
            {
                // The port is fixed at 21, and passive mode is set only after authentication
                // succeeds. Any exception from connect or login returns false, and client must
                // already be constructed.
                client.Connect(ip, 21);
                client.Authenticate(user, pass);
                client.TransferMode = FTP_TransferMode.Passive;
            }
            catch
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 根据标签和类型获取匹配的正则表达式
        /// </summary>
        /// <param name="strTag">标签名</param>
        /// <param name="type">类型</param>
        /// <returns></returns>
        private string GetRegularExpressions(string strTag, int type)
        {
            string pattern = "";
            switch (type)
            {
                case 0:
                    pattern = @"<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*" + strTag + @"\b[\s\S]*?-->";
                    break;
                case 1:
                    // Example: tag "menu" matches "<!-- menu -->…<!-- end_menu -->", and \b keeps
                    // it from matching "menubar". strTag is inserted unescaped, so regex
                    // metacharacters in it take effect.
                    pattern = @"\s*<!--\s*" + strTag + @"\b[\s\S]*?-->[\s\S]*?<!--\s*end_" + strTag + @"\b[\s\S]*?-->";
                    break;
                case 2:
                case 3:
                    pattern = @"(/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*end_" + strTag + @"\b[\s\S]*?\*/)";
                    break;
                case 4:
                    pattern = @"(/\*\s*" + strTag + @"\b[\s\S]*?\*/[\s\S]*?/\*\s*" + strTag + @"\b[\s\S]*?\*/)";
                    break;
            }
            return pattern;
        }

        /// <summary>
        /// 获取内容中与正则表达式匹配的部分
        /// </summary>
        /// <param name="strContent">内容</param>
        /// <param name="strRegex">正则表达式</param>
        /// <returns></returns>
        public string GetContent(string strContent, string strRegex)
        {
            string result = "";
            // Empty or null content returns "" before any regex is built.
            if (string.IsNullOrEmpty(strContent))
            {
                return result;
            }
            Regex regex = new Regex(strRegex, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Only the first match is returned; an empty pattern, as GetRegularExpressions gives
            // for an unknown type, matches the empty string at position 0, so the result is "".
            Match match = regex.Match(strContent);
            if (match.Success)
            {
                result = match.Value;
            }
            return result;
        }
        #endregion
    }
}
