/*
 * Opens everything the desk shows: desk icons, embedded forms with back/forward history, the
 * function-bar forms and the prompts shown after login. Embedded forms go through Embed, which
 * removes a same-named predecessor, makes the form a child of p_Main and hands it to LoadAppForm,
 * which records it in DeskFormCollection. GoBack, GoForward and GoHome move through that history,
 * and BackEnable and GoEnable follow what the history allows. Methods that redraw shared UI repost
 * themselves with BeginInvoke when called off the UI thread.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.MessageClient;
using SolteVex.SystemForms;

namespace SolteVex
{
    /// <summary>
    /// 应用桌面中打开其他窗体的部分：桌面图标、嵌入窗体的前进后退、各功能按钮和账号激活提示。
    /// </summary>
    public partial class FrmApplicationDesk
    {
        private FrmDeskMessage frmDeskMessage;
        private FrmUpdateList frmUpdateList;

        /// <summary>
        /// AfterLogin runs from the constructor, so the Shown handlers below fire when the desk is
        /// first displayed. When both are attached, the designer opens before the activation
        /// prompt, because handlers run in the order they were added.
        /// </summary>
        partial void AfterLogin()
        {
            ReplayThisDesk();
            // 系统设置“默认登录设置”选了网站管理平台时，登录后直接打开它
            if (PublicValue.systemConfig.default_form == (short)PublicValue.Enum_DefaultForm.SiteManage)
            {
                OpenSiteManager();
            }
            // 选了“登录设计平台”时，桌面显示后打开当前网站的设计器（同网站列表的“设计”）
            else if (PublicValue.systemConfig.default_form == (short)PublicValue.Enum_DefaultForm.DesignManage)
            {
                this.Shown += delegate
                {
                    SiteOptionHelp help = new SiteOptionHelp();
                    help.InitializeData(Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), PublicValue.currentLoginedUser.ID), this, 1);
                    help.SiteDesign();
                };
            }

            // 账号未激活时，桌面显示后提示激活（FrmActiveWarn → SoftActive）
            if (!PublicValue.currentLoginedUser.mobile_verified)
            {
                this.Shown += delegate
                {
                    FrmActiveDisplay display = new FrmActiveDisplay(this);
                    display.Show(this);
                    // The warning is owned by the display form, which is owned by the desk, so
                    // both stay above the desk.
                    new FrmActiveWarn(this, display).Show(display);
                };
            }
        }

        #region 桌面

        /// <summary>
        /// 重新摆放桌面图标：显示在桌面上的系统应用（T_Applications；其他已安装的应用是用户的网站实例）和网站（t_sites、t_usesites）
        /// </summary>
        public void ReplayThisDesk()
        {
            // When called from another thread it reposts itself to the UI thread and returns, so
            // the rebuild runs only on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ReplayThisDesk));
                return;
            }
            // Every icon is rebuilt from scratch: old icons are cleared, and layout is suspended
            // so the panel lays out only once, at ResumeLayout.
            pDesk.SuspendLayout();
            pDesk.Controls.Clear();

            // System applications are read, in Order, without a user id. Their icon id and target
            // id are both the app id.
            DataTable apps = SQLiteHelper.GetDataTable("select [UnifyId],[Name] from T_Applications where [State] = 1 and [is_system] = 1 and [is_show_on_desk] = 1 order by [Order]");
            if (apps != null)
            {
                foreach (DataRow dr in apps.Rows)
                {
                    long appId = Shove._Convert.StrToLong(dr["UnifyId"].ToString(), -1);
                    Desk_App_ICO ico = new Desk_App_ICO(this);
                    ico.Text = dr["Name"].ToString();
                    ico.ImageControl = IsvHelper.GetAppICO(appId);
                    ico.InitializeData(appId, appId, dr["Name"].ToString());
                    // appId is declared inside the loop, so each click handler keeps its own id.
                    ico.Click += delegate { OpenApplication(appId); };
                    pDesk.Controls.Add(ico);
                }
            }

            foreach (string table in new string[] { "t_sites", "t_usesites" })
            {
                // Sites are read for the current user from both tables in turn, and a table that
                // returns null is skipped.
                DataTable sites = SQLiteHelper.GetDataTable("select [UnifyId],[Name],[site_alias],[application_id] from " + table + " where [is_show_on_desk] = 1", PublicValue.currentLoginedUser.ID);
                if (sites == null) continue;
                foreach (DataRow dr in sites.Rows)
                {
                    long siteId = Shove._Convert.StrToLong(dr["UnifyId"].ToString(), -1);
                    // A site whose application_id does not parse gets icon 1. The alias replaces
                    // the name only when it is non-empty.
                    long appId = Shove._Convert.StrToLong(dr["application_id"].ToString(), 1);
                    string name = string.IsNullOrEmpty(dr["site_alias"].ToString()) ? dr["Name"].ToString() : dr["site_alias"].ToString();
                    Desk_App_ICO ico = new Desk_App_ICO(this);
                    ico.Text = name;
                    ico.ImageControl = IsvHelper.GetAppICO(appId);
                    ico.InitializeData(appId, siteId, name);
                    ico.Click += delegate { OpenSite(siteId); };
                    pDesk.Controls.Add(ico);
                }
            }
            pDesk.ResumeLayout();
        }

        /// <summary>
        /// 显示桌面（隐藏嵌入的窗体）
        /// </summary>
        public void DisplayDesk()
        {
            // Index -1 marks the desk itself. Back stays enabled while any form is in the history;
            // GoBack at Index 0 or below simply shows the desk again.
            DeskFormCollection.Hide();
            pDesk.Visible = true;
            pDesk.BringToFront();
            p_Top_Left_Down.Height = 32;
            p_Top_Right_Down.Height = 32;
            BackEnable = DeskFormCollection.Count > 0;
            GoEnable = false;
            DeskFormCollection.Index = -1;
        }

        /// <summary>
        /// 在桌面中打开一个已加入 p_Main 的窗体，并记入前进后退的历史
        /// </summary>
        public void LoadAppForm(Form frm)
        {
            // The update drop-down is closed first so it never stays over a newly opened form. All
            // earlier forms are hidden, and the new one is shown as DeskFormCollection.Current
            // after Add.
            CloseUpdateList();
            DeskFormCollection.Hide();
            pDesk.Visible = false;
            DeskFormCollection.Add(frm);
            Control current = DeskFormCollection.Current;
            if (current != null)
            {
                current.Show();
                current.BringToFront();
            }
            // Back is always enabled here, because GoBack from the first entry returns to the
            // desk.
            BackEnable = true;
            GoEnable = DeskFormCollection.CanGoForward;
        }

        partial void GoBack()
        {
            // At the first entry, or on the desk, there is nothing earlier to show, so Back leads
            // to the desk.
            if (DeskFormCollection.Index <= 0)
            {
                DisplayDesk();
                return;
            }
            Control c = DeskFormCollection.Parent;
            ShowHistory(c);
        }

        partial void GoForward()
        {
            Control c = DeskFormCollection.Next;
            ShowHistory(c);
        }

        partial void GoHome()
        {
            ReSetSiteListText(this, "应用桌面");
            DisplayDesk();
            shovegif1.Visible = false;
        }

        private void ShowHistory(Control c)
        {
            // A null target, meaning no entry in that direction, leaves the view unchanged.
            // Otherwise only the chosen form is visible, and both buttons follow the collection.
            if (c == null) return;
            DeskFormCollection.Hide();
            pDesk.Visible = false;
            c.Show();
            c.BringToFront();
            BackEnable = DeskFormCollection.CanGoBack;
            GoEnable = DeskFormCollection.CanGoForward;
        }

        private void Embed(Form frm)
        {
            // Only one form per Name is kept. An existing, different, undisposed form with the
            // same name is removed from the history and from p_Main and disposed before the new
            // one is added, so opening site management twice replaces the first instance.
            Control old = DeskFormCollection.GetControlByName(frm.Name);
            if (old != null && old != frm && !old.IsDisposed)
            {
                DeskFormCollection.Delete(old);
                p_Main.Controls.Remove(old);
                old.Dispose();
            }
            // 窗体比桌面的内容区大时可以滚动，整个窗体（如基本资料的保存按钮）都能看到
            frm.AutoScroll = true;
            // The minimum scroll size is the form's designed client size, taken before docking
            // resizes the form to fill p_Main.
            frm.AutoScrollMinSize = frm.ClientSize;
            // A form must stop being top-level before it can be added to another control's
            // Controls. Tag is set to "form" only when the caller left it null.
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            if (frm.Tag == null) frm.Tag = "form";
            // Text colours are made opaque before the form joins p_Main, so the first paint
            // already uses opaque colours.
            ShowText(frm);
            p_Main.Controls.Add(frm);
            LoadAppForm(frm);
        }

        /// <summary>
        /// 设计器和菜单代码给左边菜单等文字用了透明度为 0 的颜色（如 FromArgb(0, 104, 100, 99)）：
        /// Windows 画文字不管透明度，Mono 照透明画就看不见（“联系我们”等菜单项找不到）。这里把它们画成不透明。
        /// </summary>
        private static void ShowText(Control c)
        {
            // An alpha-0 colour is made opaque while keeping its RGB, so (0,104,100,99) becomes
            // (255,104,100,99). The hooks repeat this for later colour changes and for controls
            // added later, and the loop walks existing children recursively.
            if (c.ForeColor.A == 0) c.ForeColor = Color.FromArgb(255, c.ForeColor);
            c.ForeColorChanged += delegate { if (c.ForeColor.A == 0) c.ForeColor = Color.FromArgb(255, c.ForeColor); };
            c.ControlAdded += delegate (object sender, ControlEventArgs e) { ShowText(e.Control); };
            foreach (Control child in c.Controls) ShowText(child);
        }

        #endregion

        #region 功能按钮

        private void OpenSite(long siteId)
        {
            Sites site = Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            // An unknown id does nothing. Otherwise the site becomes the current site, the title
            // shows its alias or name, and site management opens.
            if (site == null) return;
            PublicValue.nowSite.SiteId = site.UnifyId.ToString();
            PublicValue.nowSite.SiteName = site.Name;
            PublicValue.nowSite.Company = site.Company;
            ReSetSiteListText(this, string.IsNullOrEmpty(site.Alias) ? site.Name : site.Alias);
            OpenSiteManager();
        }

        private void OpenApplication(long appId)
        {
            FrmDeskAppShop shop = Open_App_Shop();
            // Builds a list item named label_app_installed|<id> and passes it to the shop's item
            // click handler, as if that installed app had been clicked.
            Sub_UC_App_List uc = new Sub_UC_App_List(appId);
            uc.Name = string.Format("label_app_installed|{0}", appId);
            uc.Tag = string.Format("label_app_installed|{0}", appId);
            shop.SubAppItemsClick(uc, new EventArgs());
        }

        partial void OpenSiteList()
        {
            FrmSiteCbList list = new FrmSiteCbList(this);
            list.StartPosition = FormStartPosition.Manual;
            list.Location = lbSiteName.PointToScreen(new Point(0, lbSiteName.Height));
            // The current id is captured before the list opens, so the close handler can tell
            // whether a different site was picked.
            string lastSiteId = PublicValue.nowSite.SiteId;
            list.FormClosed += delegate
            {
                // “显示全部”打开网站管理；选了一个网站时标题显示这个网站
                if (PublicValue.isShowAllSite)
                {
                    PublicValue.isShowAllSite = false;
                    OpenSiteManager();
                }
                else if (PublicValue.nowSite.SiteId != lastSiteId)
                {
                    RefreshSiteData();
                }
            };
            list.Show(this);
        }

        partial void OpenSiteManager()
        {
            Embed(new FrmSiteAnalysis(this));
        }

        partial void OpenAppShop()
        {
            Open_App_Shop();
        }

        /// <summary>
        /// 打开应用商店（嵌入桌面）
        /// </summary>
        public FrmDeskAppShop Open_App_Shop()
        {
            FrmDeskAppShop shop = new FrmDeskAppShop(this);
            Embed(shop);
            return shop;
        }

        partial void OpenMessage()
        {
            Open_Message();
        }

        /// <summary>
        /// 打开消息中心
        /// </summary>
        public FrmDeskMessage Open_Message()
        {
            // The message center is a separate window, not an embedded one. A single instance is
            // reused until it is disposed, then recreated.
            if (frmDeskMessage == null || frmDeskMessage.IsDisposed)
            {
                frmDeskMessage = new FrmDeskMessage(this);
            }
            frmDeskMessage.Show();
            frmDeskMessage.Activate();
            return frmDeskMessage;
        }

        partial void OpenUserSetting()
        {
            // 用户设置、系统设置没有自己的关闭按钮：嵌入桌面，由后退、首页离开
            Embed(new FrmDeskUserSetting(this));
        }

        partial void OpenSystemSetting()
        {
            Embed(new FrmDeskSystemSetting(this));
        }

        partial void OpenUpdateList()
        {
            // 只留一个下拉列表，失去焦点、点了其中一项或打开别的窗体时关闭
            CloseUpdateList();
            FrmUpdateList list = new FrmUpdateList(this);
            frmUpdateList = list;
            list.StartPosition = FormStartPosition.Manual;
            list.Location = lbUpdateList.PointToScreen(new Point(0, lbUpdateList.Height));
            // Close is posted with BeginInvoke rather than called inside Deactivate. The
            // IsDisposed check covers a list already closed by CloseUpdateList or by an item
            // click.
            list.Deactivate += delegate { this.BeginInvoke(new MethodInvoker(delegate { if (!list.IsDisposed) list.Close(); })); };
            list.Show(this);
        }

        private void CloseUpdateList()
        {
            if (frmUpdateList != null && !frmUpdateList.IsDisposed) frmUpdateList.Close();
        }

        /// <summary>
        /// 升级当前网站
        /// </summary>
        public void UpDate_System()
        {
            CloseUpdateList();
            FrmDeskSiteAdmin.UpDate_System(this);
        }

        /// <summary>
        /// 查看当前网站的版本记录
        /// </summary>
        public void View_version()
        {
            CloseUpdateList();
            // When there is no current site (the id does not parse or is not found), a prompt asks
            // for one to be chosen. SELDATRO sites get their own version-list dialog.
            Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1L), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox messagebox = new ShoveMessageBox("请在左上角选择需要查看版本的网站!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                messagebox.ShowDialog(this);
                return;
            }
            if (site.Source == (int)AppConfig.YunTypeInstance.SELDATRO)
            {
                new SolteVex.ManageWebsite.FrmTorneniaViewVersionList(this).ShowDialog(this);
            }
            else
            {
                new SolteVex.ManageWebsite.FrmViewVersionList(this).ShowDialog(this);
            }
        }

        #endregion
    }
}
