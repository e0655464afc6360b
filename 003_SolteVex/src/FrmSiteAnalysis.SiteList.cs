/*
 * Handles the site list side of the site analysis form. Clicking a left-menu label chooses which
 * list of sites the grid shows. Clicking a grid row makes that row's site the current site, which
 * is shared through PublicValue.nowSite and the desktop form's site label. A click in the
 * operation column runs whichever option SiteOptionHelp reports; dgv_MouseMove keeps that option
 * up to date from the pointer position, so it must have run before the click. The paging links and
 * the page combo box set currPage and reload the grid according to currType. Deleting a site
 * removes it remotely and locally, then picks a replacement current site from the recent-sites
 * XML, and the notification buttons point the embedded web browser at a URL built from sorted
 * parameters.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Data;
using WeifenLuo.WinFormsUI.Docking;
using Shove;
using Shove.Database;
using System.Web;
using System.Xml;
using SolteVex.Properties;
using System.Net.Sockets;


namespace SolteVex
{
    public partial class FrmSiteAnalysis : Form
    {

        #region 右侧内容区-->网站分析
        /// <summary>
        /// Highlights the given menu label among the analysis menus. It first clears the
        /// backgrounds in sitelay_list and leftlayout_baiduvisited, then restores the default
        /// backgrounds of the panels and flow panels, and finally gives the label's parent the
        /// selected background. The label is expected to sit inside a panel that sits inside one of
        /// the named containers.
        /// </summary>
        private void ActiveBaiduMenu(Label menu)
        {
            foreach (Control mCtrl in sitelay_list.Controls)
            {
                mCtrl.BackgroundImage = null;
            }

            foreach (Control mCtrl in leftlayout_baiduvisited.Controls)
            {
                mCtrl.BackgroundImage = null;
            }
            ControlVisible(false);//隐藏按条件查询
            foreach (Control mCtrl in leftlayout_baiduvisited.Controls)
            {
                // Panels whose Tag is not "1", "8" or "0" get the second-level background and skip
                // the rest of the loop body. For example, a Panel tagged "3" is given that
                // background, while one tagged "8" falls through to the FlowLayoutPanel check and
                // fails it. Tag is read with ToString, so every Panel child here needs a non-null
                // Tag.
                if (mCtrl.GetType().Name == "Panel" && mCtrl.Tag.ToString() != "1")
                {
                    if (mCtrl.Tag.ToString() != "8")
                    {
                        if (mCtrl.Tag.ToString() != "0")
                        {
                            mCtrl.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                            continue;
                        }
                    }
                }
                // The type test compares the exact runtime type name, so a subclass of Panel or
                // FlowLayoutPanel matches neither branch. Inside a flow panel, children tagged 4,
                // 8, 13, 18, 23 or 28 get the "last item" background and all other children are
                // cleared.
                if (mCtrl.GetType().Name == "FlowLayoutPanel")
                {
                    foreach (Control fCtrl in mCtrl.Controls)
                    {
                        if (fCtrl.Tag.ToString() == "4" ||
                            fCtrl.Tag.ToString() == "8" ||
                            fCtrl.Tag.ToString() == "13" ||
                            fCtrl.Tag.ToString() == "18" ||
                            fCtrl.Tag.ToString() == "23" ||
                            fCtrl.Tag.ToString() == "28")
                        { fCtrl.BackgroundImage = Resources.siteanalysis_three_lastback; }
                        else
                        { fCtrl.BackgroundImage = null; }
                    }
                    continue;
                }
            }
            // The label's grandparent decides which highlight rule applies; a null grandparent
            // ends the method with only the resets above applied.
            Control menuLeft = menu.Parent.Parent;
            if (menuLeft == null) { return; }
            if (menuLeft.Name == "leftlayout_baiduvisited")
            {
                // For the two top-level containers, only the label's own parent panel is
                // highlighted.
                menu.Parent.BackgroundImage = global::SolteVex.Properties.Resources.app_shop_left_button_1;
            }
            else if (menuLeft.Name == "sitelay_list")
            {
                menu.Parent.BackgroundImage = global::SolteVex.Properties.Resources.app_shop_left_button_1;
            }
            else if (menuLeft.Name == "visitedbaidu_trend" ||
                    menuLeft.Name == "visitedbaidu_from" ||
                    menuLeft.Name == "visitedbaidu_customer" ||
                    menuLeft.Name == "visitedbaidu_customized" ||
                    menuLeft.Name == "visitedbaidu_optimize" ||
                    menuLeft.Name == "visitedbaidu_page")
            {
                // For one of the six submenu containers, the matching second-level panel also gets
                // the expanded background. For example, a label under visitedbaidu_from highlights
                // plvisitedbd_from as well as the label's parent.
                Panel SubPanel = new Panel();
                switch (menuLeft.Name)
                {
                    case "visitedbaidu_trend":
                        SubPanel = plvisitedbd_trend;
                        break;
                    case "visitedbaidu_from":
                        SubPanel = plvisitedbd_from;
                        break;
                    case "visitedbaidu_customer":
                        SubPanel = plvisitedbd_customer;
                        break;
                    case "visitedbaidu_customized":
                        SubPanel = plvisitedbd_customized;
                        break;
                    case "visitedbaidu_optimize":
                        SubPanel = plvisitedbd_optimization;
                        break;
                    case "visitedbaidu_page":
                        SubPanel = plvisitedbd_page;
                        break;
                    default:
                        break;
                }

                SubPanel.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback3;
                menu.Parent.BackgroundImage = global::SolteVex.Properties.Resources.app_shop_left_button_1;
            }


        }




        #endregion

        /// <summary>
        /// Clicks on the header row (RowIndex -1) are ignored. For any other row, every row is
        /// reset to defaultColor and the clicked row is tinted. The site is then loaded from the
        /// row's UnifyId cell and becomes the current site.
        /// </summary>
        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                return;
            }

            #region 变色
            if (dgv.Rows.Count > 0)
            {
                for (var i = 0; i < dgv.Rows.Count; i++)
                {
                    dgv.Rows[i].DefaultCellStyle.BackColor = defaultColor;
                }
            }
            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(234, 234, 239);
            #endregion

            //根据UnifyId  获取site对象
            long unifyId = Shove._Convert.StrToLong(dgv.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(), -1);
            // An unparsable UnifyId becomes -1 before the lookup. The lookup also takes the
            // logged-in user's id, and a null result stops the handler with a message, leaving the
            // previous current site unchanged.
            site = Sites.GetSiteInformationByUnifyId(unifyId, PublicValue.currentLoginedUser.ID);//20140526修改
            if (site == null)
            {
                ShoveMessageBox msgbox = new ShoveMessageBox("获取网站信息失败，站点不存在!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                msgbox.ShowDialog();
                return;
            }
            // The previous alias is kept so that the Baidu state below is reset only when the
            // selected site actually changes.
            string LastSiteName = Frm_ApplicationDesk.lbSiteName.Text;
            Frm_ApplicationDesk.lbSiteName.Text = site.Alias;
            // These three values form the shared current site that other handlers read back.
            // UpDate_System, btnDelete_Click and VisitedCount_Click all start from SiteId.
            PublicValue.nowSite.SiteId = site.UnifyId.ToString();
            PublicValue.nowSite.SiteName = site.Name;
            PublicValue.nowSite.Company = site.Company;

            //列表点击就修改站点

            if (e.ColumnIndex < 0 || dgv.Columns[e.ColumnIndex].HeaderText != "操作")
            {
                // A click outside the operation column, including on the row header (ColumnIndex <
                // 0), only switches sites. If the alias changed, the Baidu login state and info
                // are cleared, the Baidu menu is rebuilt, a loaded http page is dropped and the
                // Baidu analysis panels are hidden, so nothing from the previous site stays on
                // screen. Either way the method returns without running an option.
                if (LastSiteName != site.Alias)
                {
                    baidu_isLogin = 0;
                    baidu_Info = null;
                    LastSiteName = Frm_ApplicationDesk.lbSiteName.Text;
                    InitBaiduMenu();

                    try
                    {
                        // The Url is set to null only when it holds an address containing "http";
                        // any other value is left as it is.
                        if (wbNotifyManager.Url != null && wbNotifyManager.Url.ToString() != null && wbNotifyManager.Url.ToString().Contains("http"))
                        {
                            wbNotifyManager.Url = null;
                        }
                    }
                    catch
                    {
                        // 出现错误，可能是打开是线上的browser并没有访问到Url属性，无相关处理
                    }
                    leftlayout_baiduvisited.Visible = false;
                    visitedbaidu_trend.Visible = false;
                    visitedbaidu_from.Visible = false;
                    visitedbaidu_page.Visible = false;
                    visitedbaidu_customer.Visible = false;
                    visitedbaidu_customized.Visible = false;
                    visitedbaidu_optimize.Visible = false;
                }
                return;
            }
            try
            {
                // SiteHelp is loaded with the chosen site, the desktop form and currType before
                // the switch, because the SiteHelp calls in the cases act on that data.
                SiteHelp.InitializeData(site, Frm_ApplicationDesk, currType);
                var Op = SiteOptionHelp.GetOptionItem;
                // Each case number selects one option from SiteOptionHelp. Cases 4, 7 and the
                // non-SELDATRO branch of case 6 reload the current page afterwards, so the grid
                // shows any change. A value with no case does nothing, and any exception thrown by
                // an option is swallowed.
                switch (Op)
                {
                    case 1:
                        SiteHelp.SiteServerData();
                        break;
                    case 2:
                        SiteHelp.SiteLocalData();
                        break;
                    case 3:
                        //先检查网站信息是否完整
                        if (site == null ||
                            site.DirectoryPath.Trim() == "" ||
                            site.FtpIp.Trim() == "" ||
                            site.FtpUser.Trim() == "" ||
                            site.FtpPass.Trim() == "" ||
                            site.FtpPort.ToString().Trim() == "")
                        {
                            // Case 3 needs the directory path and the FTP IP, user, password and
                            // port to be non-blank. Each blank path, IP, user or password adds its
                            // own line to the message. After the message the site information
                            // editor opens with SiteInformation(true), and the transfer is not
                            // started.
                            string InforStr = "";
                            if (site.DirectoryPath.Trim() == "")
                            {
                                InforStr = "网站信息不完整，网站路径不能为空。\r\n";
                            }
                            if (site.FtpIp.Trim() == "")
                            {
                                InforStr += "FTP 信息不完整，IP未填写。\r\n";
                            }
                            if (site.FtpUser.Trim() == "")
                            {
                                InforStr += "FTP 信息不完整，用户名不能为空。\r\n";
                            }
                            if (site.FtpPass.Trim() == "")
                            {
                                InforStr += "FTP 信息不完整，密码不能为空。\r\n";
                            }

                            var Mb = new ShoveMessageBox(InforStr, "系统提示，网站信息不完整。\r\n", MessageBoxButtons.OK);
                            Mb.ShowDialog();

                            SiteHelp.SiteInformation(true);
                            return;
                        }
                        //获取输入状态
                        SiteHelp.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);

                        break;
                    case 4:
                        SiteHelp.SiteInformation(false);
                        GetCurrPageSite(currPage);
                        break;
                    case 5:
                        // Case 5 branches on the text in column 6 of the clicked row. "已开通" starts
                        // the mobile site, "申请中" does nothing, and any other text starts an
                        // application.
                        if (dgv.Rows[e.RowIndex].Cells[6].Value.ToString() == "已开通")
                        {
                            SiteForMobileStart();
                        }
                        else if (dgv.Rows[e.RowIndex].Cells[6].Value.ToString() == "申请中")
                        {
                        }
                        else
                        {
                            SiteForMobileApply();
                        }
                        break;
                    case 6:
                        // For SELDATRO sites, case 6 opens a gateway page inside the desktop
                        // instead of calling SiteDesign. The base address comes from
                        // AppConfig.DesignUrl, with a built-in default when that is empty. Its p
                        // parameter is the encrypted "userId,siteId" pair; for example, user 12 on
                        // site 345 encrypts "12,345".
                        if (site != null && site.Source == (int)AppConfig.YunTypeInstance.SELDATRO)
                        {
                            string geteway = AppConfig.DesignUrl;
                            if (string.IsNullOrEmpty(geteway))
                            {
                                geteway = "http://site.example/Account/GeteWay.aspx";
                            }
                            geteway = string.Format("{0}?p={1}", geteway, PublicFunction.EncryptString(string.Format("{0},{1}", PublicValue.currentLoginedUser.ID, PublicValue.nowSite.SiteId)));
                            // The IE-based FrmISVBrowse is used when IE is configured or on
                            // Windows XP, and FrmCefBrowse otherwise. Either form is made
                            // borderless, non-top-level and fill-docked so it can be hosted inside
                            // p_Main. It is then tagged "web" and handed to LoadAppForm.
                            if (AppConfig.IsApplyBrowserIE || AppConfig.IsWindowsXP)
                            {
                                SolteVex.SystemForms.FrmISVBrowse frmBrowse = new SolteVex.SystemForms.FrmISVBrowse(geteway, Frm_ApplicationDesk);
                                frmBrowse.FormBorderStyle = FormBorderStyle.None;
                                frmBrowse.Dock = DockStyle.Fill;
                                frmBrowse.TopLevel = false;
                                frmBrowse.Tag = "web";
                                Frm_ApplicationDesk.p_Main.Controls.Add(frmBrowse);
                                Frm_ApplicationDesk.LoadAppForm(frmBrowse);
                            }
                            else
                            {
                                SolteVex.SystemForms.FrmCefBrowse cefBrowse = new SolteVex.SystemForms.FrmCefBrowse(Frm_ApplicationDesk, geteway);//20150224
                                cefBrowse.FormBorderStyle = FormBorderStyle.None;
                                cefBrowse.Dock = DockStyle.Fill;
                                cefBrowse.TopLevel = false;
                                cefBrowse.Tag = "web";
                                Frm_ApplicationDesk.p_Main.Controls.Add(cefBrowse);
                                Frm_ApplicationDesk.LoadAppForm(cefBrowse);
                            }
                        }
                        else
                        {
                            SiteHelp.SiteDesign();
                            GetCurrPageSite(currPage);
                        }

                        break;
                    case 7:
                        //同步网站
                        SiteHelp.SiteTranfer();
                        GetCurrPageSite(currPage);
                        break;
                    case 8:
                        SiteHelp.SiteViewInBrowser();
                        break;
                    case 9:
                        // Cases 9 and 10 open modal dialogs for the current site; case 10 passes
                        // only its UnifyId and sets this form as owner.
                        var frm9 = new FrmPopupPermissionlist(site);
                        frm9.ShowDialog();
                        break;
                    case 10:
                        var frm10 = new SolteVex.ManageWebsite.FrmPopupServiceSet(site.UnifyId);

                        frm10.ShowDialog(this);
                        break;
                    case 11:
                        UpDate_System();
                        break;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Works from the shared current site rather than a grid row, so it can be called from
        /// anywhere once a site is chosen. An empty or unparsable SiteId is looked up as -1, and a
        /// null result shows the selection prompt. The upgrade dialog is chosen by site.Source:
        /// ZZCMS and ECSHOP use FrmUpgradeFirst, SELDATRO uses TorneniaUpgradeFirst, and any other
        /// source does nothing.
        /// </summary>
        public void UpDate_System()
        {
            var site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox mBox = new ShoveMessageBox("请在左上角选择需要升级的网站!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                mBox.ShowDialog(this);
                return;
            }
            try
            {
                if (site.Source == (int)AppConfig.YunTypeInstance.ZZCMS || site.Source == (int)AppConfig.YunTypeInstance.ECSHOP)
                {

                    // Runs before the upgrade dialog opens. If it throws, the dialog is never
                    // shown and the catch block shows the failure message instead.
                    FtpHelper.UpProjectVersionToString(ref site);

                    SolteVex.SystemForms.FrmUpgradeFirst frmUpgrade = new SystemForms.FrmUpgradeFirst();
                    frmUpgrade.ShowDialog(this);
                }
                else if (site.Source == (int)AppConfig.YunTypeInstance.SELDATRO)
                {
                    SolteVex.SystemForms.TorneniaUpdate.TorneniaUpgradeFirst frmUpgrade = new SystemForms.TorneniaUpdate.TorneniaUpgradeFirst();
                    frmUpgrade.ShowDialog(this);
                }
            }
            catch
            {
                ShoveMessageBox Msp = new ShoveMessageBox("升级失败!,请联系管理员", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                Msp.ShowDialog(this);
            }
        }

        /// <summary>
        /// 更改dgv的时候调整本地文件路径列的宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Resize(object sender, EventArgs e)
        {
            // Sums the widths of the visible columns other than the local-path column and gives
            // that column the rest of the grid width, but never less than its MinimumWidth. For
            // example, with a grid 800 wide, other columns totalling 500 and a minimum of 100, the
            // column gets 300. If the other columns totalled 750, it would get 100. Without a
            // visible local-path column nothing changes.
            DataGridViewColumn dvc = null;
            var wid = 0;
            foreach (DataGridViewColumn var in dgv.Columns)
            {
                if (var.Visible)
                {
                    if (var.HeaderText == "本地文件路径")
                    {
                        dvc = var;
                    }
                    else
                    {
                        wid += var.Width;
                    }
                }
            }

            if (dvc == null) return;

            // When DisplayedColumnCount(false) is smaller than RowCount, 18 more pixels are
            // counted before the remainder is taken.
            if (dgv.DisplayedColumnCount(false) < dgv.RowCount)
            {
                wid += 18;
            }

            if (dgv.Width - wid > dvc.MinimumWidth)
            {
                dvc.Width = dgv.Width - wid;
            }
            else
            {
                dvc.Width = dvc.MinimumWidth;
            }
        }

        private void dgv_MouseMove(object sender, MouseEventArgs e)
        {
            // Passes the hovered cell's display corner, the pointer position and ImageType to
            // SiteOptionHelp.SetLocation, which updates GetOptionItem. Outside any cell, the
            // HitTest ColumnX and RowY are passed unchanged. A positive option shows the hand
            // cursor.
            var hitTest = dgv.HitTest(e.X, e.Y);
            var colIndex = hitTest.ColumnX;
            var rowIndex = hitTest.RowY;
            if (hitTest.ColumnIndex >= 0 && hitTest.RowIndex >= 0)
            {
                // Mono's HitTest gives the pointer itself as ColumnX/RowY; the cell's own corner is what SetLocation needs.
                Rectangle cell = dgv.GetCellDisplayRectangle(hitTest.ColumnIndex, hitTest.RowIndex, false);
                colIndex = cell.X;
                rowIndex = cell.Y;
            }

            SiteOptionHelp.SetLocation(colIndex, rowIndex, e.X, e.Y, ImageType);
            if (SiteOptionHelp.GetOptionItem > 0)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 2014-03-04 
        /// when DGV painting , clear default selected row
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_Paint(object sender, PaintEventArgs e)
        {
            // Because this runs on every repaint, the grid never shows a selected row. The row
            // highlight comes only from the BackColor set in dgv_CellClick.
            dgv.ClearSelection();
        }

        private void OnCopy(object sender, EventArgs e)
        {
        }

        private void OnPaste(object sender, EventArgs e)
        {
        }

        private void OnCut(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows list 1 with ImageType 0 and type 0. It resets both combo boxes, shows the
        /// release-state filter and moves the search button to x = 510 to make room for it.
        /// activeMenu records the name of the label's parent panel.
        /// </summary>
        private void lblMyOwnedSites_Click(object sender, EventArgs e)
        {
            cb_SearchType.SelectedIndex = 0;
            cb_ReleaseState.SelectedIndex = 0;
            type = 0;
            cb_ReleaseState.Focus();
            cb_SearchType.Focus();
            // The search box prompt is built from the selected search type's text, and
            // cb_SearchType_SelectedIndexChanged rebuilds it the same way.
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            btnSearch.Location = new Point(510, 16);//搜索框搜索文字
            SetReleaseStateVisible(true);
            wbNotifyManager.Visible = false;
            dgv.Visible = true;
            ActiveMenu((Label)sender);
            // ImageType is later passed to SiteOptionHelp.SetLocation in dgv_MouseMove, so the
            // option areas follow the list being shown.
            ImageType = 0;
            ShowSites(1);
            activeMenu = ((Label)sender).Parent.Name;
        }

        /// <summary>
        /// Differs from the owned-sites handler: it sets type 1, hides the release-state filter,
        /// moves the search button to x = 348, uses ImageType 1 and shows list 3.
        /// </summary>
        private void lblMyUsedSites_Click(object sender, EventArgs e)
        {
            cb_SearchType.SelectedIndex = 0;
            type = 1;
            cb_SearchType.Focus();
            cb_ReleaseState.SelectedIndex = 0;
            cb_ReleaseState.Focus();
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            SetReleaseStateVisible(false);
            btnSearch.Location = new Point(348, 16);//搜索框搜索文字
            wbNotifyManager.Visible = false;
            dgv.Visible = true;
            ActiveMenu((Label)sender);
            ImageType = 1;
            ShowSites(3);
            activeMenu = ((Label)sender).Parent.Name;
        }

        /// <summary>
        /// Unlike the other two list handlers, it leaves type and the release-state combo box
        /// untouched. It uses ImageType 2 and shows list 4.
        /// </summary>
        private void lblMyFamilySites_Click(object sender, EventArgs e)
        {
            cb_SearchType.SelectedIndex = 0;
            cb_SearchType.Focus();
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            wbNotifyManager.Visible = false;
            dgv.Visible = true;
            ActiveMenu((Label)sender);
            ImageType = 2;
            ShowSites(4);
            activeMenu = ((Label)sender).Parent.Name;
        }

        private void lbNotifyManager_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Takes one of two paths depending on the label's grandparent. Under leftlayout_visited,
        /// it highlights the label, clears the Tag of six sub panels and marks the matching one
        /// "actived" while showing its third-level panel. Anywhere else, it needs a current site
        /// and then shows list 5 with ImageType 3 before browsing the visit data.
        /// </summary>
        private void VisitedCount_Click(object sender, EventArgs e)
        {
            try
            {
                Label menu = (Label)sender;

                if (menu.Parent.Parent.Name == "leftlayout_visited")
                {
                    ActiveMenu(menu);

                    plvisited_area.Tag = string.Empty;
                    plvisited_content.Tag = string.Empty;
                    plvisited_device.Tag = string.Empty;
                    plvisited_customer.Tag = string.Empty;
                    plvisitedbd_from.Tag = string.Empty;
                    plvisited_member.Tag = string.Empty;
                    // Each case shows a different panel. plvisited_device pairs with
                    // flowLayoutPanel1, and plvisited_from marks plvisitedbd_from, which is also
                    // one of the six Tags cleared above.
                    switch (menu.Parent.Name)
                    {
                        case "plvisited_area":
                            visitedsub3_area.Visible = true;
                            visitedsub3_area.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisited_area.Tag = "actived";
                            break;
                        case "plvisited_device":
                            flowLayoutPanel1.Visible = true;
                            flowLayoutPanel1.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisited_device.Tag = "actived";
                            break;
                        case "plvisited_content":
                            visitedsub3_content.Visible = true;
                            visitedsub3_content.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisited_content.Tag = "actived";
                            break;
                        case "plvisited_customer":
                            visitedsub3_customer.Visible = true;
                            visitedsub3_customer.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisited_customer.Tag = "actived";
                            break;
                        case "plvisited_from":
                            visitedsub3_from.Visible = true;
                            visitedsub3_from.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_from.Tag = "actived";
                            break;
                        case "plvisited_member":
                            visitedsub3_member.Visible = true;
                            visitedsub3_member.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisited_member.Tag = "actived";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // An empty SiteId and "-1" both mean no site is chosen; btnDelete_Click sets
                    // "-1" when no recent site remains.
                    if (PublicValue.nowSite.SiteId == "" || PublicValue.nowSite.SiteId == "-1")
                    {
                        MessageBox.Show("请先选择站点!");
                        return;
                    }
                    ImageType = 3;
                    ShowSites(5);
                    BrowseVisited(menu);
                    activeMenu = menu.Parent.Name;
                }
            }
            catch
            {
            }
        }

        private void lnkFirst_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // One handler serves all four links, told apart by Tag, and the page is clamped to the
            // range 1..totalPages. For example, Prev on page 1 stays on 1, and Next on page 5 of 5
            // stays on 5.
            switch (((LinkLabel)sender).Tag.ToString())
            {
                case "First":
                    currPage = 1;
                    break;
                case "Prev":
                    currPage = currPage - 1 < 1 ? 1 : currPage - 1;
                    break;
                case "Next":
                    currPage = currPage + 1 > totalPages ? totalPages : currPage + 1;
                    break;
                case "Last":
                    currPage = totalPages;
                    break;
            }
            var pageItemsCount = cbPages.Items.Count;
            if (pageItemsCount <= 0)
            {
                return;
            }
            // Changing SelectedIndex raises cbPages_SelectedIndexChanged when the index actually
            // changes, and that handler reloads for types 1, 3, 4 and 5. Type 5 therefore still
            // reloads that way even though it has no call here.
            cbPages.SelectedIndex = currPage - 1;
            switch (currType)
            {
                case 1:
                case 3:
                case 4:
                    GetCurrPageSite(currPage);
                    break;
                case 5:
                    //申请列表
                    break;
            }
        }

        private void cbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Pages are 1-based and the combo index is 0-based, so index 2 selects page 3. Types
            // other than 1, 3, 4 and 5 only update currPage.
            currPage = cbPages.SelectedIndex + 1;
            switch (currType)
            {
                case 1:
                case 3:
                case 4:
                case 5:
                    GetCurrPageSite(currPage);
                    break;
                default:
                    break;
            }

        }
        #region 右侧内容区-->发布通知
        /// <summary>
        /// 查询
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Search();
        }
        #endregion

        /// <summary>
        /// The local table depends on currType: 3 uses t_usesites, and any other type uses t_sites.
        /// Deletion needs a positive SiteId, a Yes from SoftVerify and a successful remote delete,
        /// in that order. Only after all three does the local row go, followed by the choice of a
        /// new current site.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            Sites site = null;
            string tableName = currType == 3 ? "t_usesites" : "t_sites";
            long unifyId = Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0); ;
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId) || unifyId <= 0)
            {
                var box = new ShoveMessageBox("请选择需要删除的站点", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                box.ShowDialog(); return;
            }
            SolteVex.SystemForms.SoftVerify softVerify = new SolteVex.SystemForms.SoftVerify();
            if (softVerify.ShowDialog() != DialogResult.Yes)
            {
                return;
            }
            string remsg = string.Empty;
            if (!PublicFunction.Cloud_Delete_DeleteSite(unifyId, PublicValue.currentLoginedUser.ID, out remsg))
            {
                var box = new ShoveMessageBox("删除网站 '" + PublicValue.nowSite.SiteName + "' 失败!" + remsg, "系统提示", MessageBoxButtons.OK);
                box.ShowDialog(); return;
            }
            SQLiteHelper.ExecuteNonQuery("delete from " + tableName + " where unifyId = " + unifyId.ToString(), PublicValue.currentLoginedUser.ID);
            //20131106修改
            //修改默认打开的前三个站点 为新一个没有被删除的网站 如果没有则设置为 站点显示空白
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                // The recent-sites file is per user, at Site_User_Sites_Default_Path + user id +
                // "\RecentSites.xml". Each child of its first node carries a path attribute that
                // points to a project file.
                xmlDoc.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\RecentSites.xml");

                XmlNodeList xnl = xmlDoc.ChildNodes[0].ChildNodes;
                int count = xnl.Count;
                if (count > 0)
                {
                    // Entries are checked from last to first. The first project file that exists
                    // and whose unifyId has a t_sites row with application_id > 1, created or
                    // owned by this user, becomes the current site and ends the loop. A missing
                    // file or an entry with no row sets the placeholder and moves on, so if
                    // nothing matches the current site ends as "-1".
                    for (int i = count - 1; i >= 0; i--)
                    {
                        string path = ((XmlElement)xnl[i]).GetAttribute("path");
                        if (!File.Exists(path))
                        {
                            PublicValue.nowSite.SiteId = "-1";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                            Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                            continue;
                        }
                        // Loading the project file replaces xmlDoc's contents, but xnl still holds
                        // the nodes read from RecentSites.xml, so the loop keeps its position.
                        xmlDoc.Load(path);
                        XmlNodeList projectNodes = xmlDoc.GetElementsByTagName("Project");
                        long recentUnifyId = Shove._Convert.StrToLong(((XmlElement)projectNodes[0]).GetAttribute("unifyId"), -1);
                        string sql = "select * from t_sites where application_id > 1 and unifyId='" + recentUnifyId.ToString() + "' and (CreaterId='" + PublicValue.currentLoginedUser.ID + "' or ownerId='" + PublicValue.currentLoginedUser.ID + "')";//20140526修改 权限判断
                        DataTable dt = SQLiteHelper.GetDataTable(sql, PublicValue.currentLoginedUser.ID);
                        if (dt.Rows.Count > 0)
                        {
                            site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(((XmlElement)projectNodes[0]).GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);

                            PublicValue.nowSite.SiteId = site.UnifyId.ToString();
                            PublicValue.nowSite.SiteName = site.Name;
                            PublicValue.nowSite.Company = site.Company;
                            Frm_ApplicationDesk.lbSiteName.Text = site.Alias;
                            break;
                        }
                        PublicValue.nowSite.SiteId = "-1";
                        PublicValue.nowSite.SiteName = "无最近打开网站";
                        PublicValue.nowSite.Company = "无最近打开网站";
                        Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                    }

                }
                else
                {
                    PublicValue.nowSite.SiteId = "-1";
                    PublicValue.nowSite.SiteName = "无最近打开网站";
                    PublicValue.nowSite.Company = "无最近打开网站";
                    Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                }
            }
            catch (Exception)
            {
                // Any failure while reading or parsing falls back to the same "-1" placeholder
                // used when no entry matches.
                Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                PublicValue.nowSite.SiteName = "无最近打开网站";
                PublicValue.nowSite.Company = "无最近打开网站";
                PublicValue.nowSite.SiteId = "-1";
            }
            // site is still null here unless a replacement was found. SiteHelp is reinitialised
            // with type 1 before the grid reloads the current list type.
            SiteHelp.InitializeData(site, Frm_ApplicationDesk, 1);
            ShowSites(currType);
        }

        private void cb_SearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cb_SearchType.SelectedIndex >= 0)
            {
                // A SelectedIndex of -1, meaning nothing is selected, leaves the prompt as it is.
                tbKey.Text = "请输入" + cb_SearchType.Text;
            }
        }

        private void btn_seach_Click(object sender, EventArgs e)
        {
            // Swaps the right area from the grid to the browser. The selected app item's ClassId
            // must parse to at least 3; otherwise, and when no item is selected, a parameter error
            // is shown.
            wbNotifyManager.Visible = true;
            dgv.Visible = false;
            long app_id = 0;
            string seach = "";
            ClsItemObject item = cb_app_list.SelectedItem as ClsItemObject;
            if (item == null)
            {
                var box = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                box.ShowDialog();
                return;
            }
          
            app_id = Shove._Convert.StrToLong(item.ClassId, 0);
            if (app_id < 3)
            {
                var box = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                box.ShowDialog();
                return;
            }
            // The placeholder text counts as an empty search.
            seach = tb_app_notify_name.Text == "请输入消息标题或内容" ? "" : tb_app_notify_name.Text;

            // The parameters are ordered by key, so BuildUrl receives action, app_id, seach,
            // user_id whatever the insert order. This handler calls
            // AppConfig.Message_ReviewUrl_List.
            System.Collections.Generic.SortedDictionary<string, string> sArray = new System.Collections.Generic.SortedDictionary<string, string>();
            sArray.Add("app_id", app_id.ToString());                //应用标识
            sArray.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());    //用户标识
            sArray.Add("seach", seach);              //查询内容
            sArray.Add("action", "101");             //操作

            string payUrl = EimsNet.PaySubmit.BuildUrl(AppConfig.Message_ReviewUrl_List, sArray);
            wbNotifyManager.Navigate(payUrl);
            wbNotifyManager.IsWebBrowserContextMenuEnabled = false;
        }

        private void btn_add_message_Click(object sender, EventArgs e)
        {
            // Uses the same item validation as btn_seach_Click but sends no seach key, targets
            // AppConfig.Message_ReviewUrl and leaves the visibility of the grid and browser
            // unchanged.
            long app_id = 0;
            ClsItemObject item = cb_app_list.SelectedItem as ClsItemObject;
            if (item == null)
            {
                var box = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                box.ShowDialog();
                return;
            }

            app_id = Shove._Convert.StrToLong(item.ClassId, 0);
            if (app_id < 3)
            {
                var box = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                box.ShowDialog();
                return;
            }

            System.Collections.Generic.SortedDictionary<string, string> sArray = new System.Collections.Generic.SortedDictionary<string, string>();
            sArray.Add("app_id", app_id.ToString());                //应用标识
            sArray.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());    //用户标识
            sArray.Add("action", "101");             //操作

            string payUrl = EimsNet.PaySubmit.BuildUrl(AppConfig.Message_ReviewUrl, sArray);
            // The browser context menu is switched off after Navigate, as in btn_seach_Click.
            wbNotifyManager.Navigate(payUrl);
            wbNotifyManager.IsWebBrowserContextMenuEnabled = false;
        }
        
    }
}
