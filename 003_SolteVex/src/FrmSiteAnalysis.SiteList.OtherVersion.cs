/*
 * Drives the site list grid and the left-hand menus of the site analysis screen. The mouse enter
 * and leave handlers swap menu background images based on the name of the containing panel, on
 * TabIndex or Tag values, and on the shared activeMenu field, which holds the Name of the last
 * clicked menu's parent panel. A row click loads the chosen site into PublicValue.nowSite and the
 * desk's site label, and then either resets the analytics menus or runs the action read from
 * SiteOptionHelp.GetOptionItem. That is the same value dgv_MouseMove reads after passing the hover
 * position to SiteOptionHelp.SetLocation. Paging keeps currPage between 1 and totalPages and
 * reloads through GetCurrPageSite. Deleting a site removes it remotely, then locally, and then
 * picks a new current site from the recent-sites XML.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using SolteVex.Business;
using SolteVex.Properties;
using Shove.License;
using EimsNet;
using Shove;
using SolteVex.ManageWebsite;

using SolteVex.SystemForms;

namespace SolteVex
{
    public partial class FrmSiteAnalysis
    {
        /// <summary>
        /// The sender is a label sitting inside a menu panel, so the highlight goes on label.Parent
        /// and the branch is chosen by the grandparent's name. In leftlayout_baiduvisited, panels
        /// with TabIndex 0, 1 or 8 are left without a hover image.
        /// </summary>
        private void Label_BaiduMouseEnter(object sender, EventArgs e)
        {
            // The cast assumes the handler is attached only to controls. Both Parent and
            // Parent.Parent must be non-null or the name checks throw.
            Control label = (Control)sender;
            if (label.Parent.Parent.Name == "leftlayout_baiduvisited" && label.Parent.TabIndex.ToString() != "1" && label.Parent.TabIndex.ToString() != "8" && label.Parent.TabIndex.ToString() != "0")
            {
                ((Control)sender).Parent.BackgroundImage = Resources.siteanalysis_seconed_aback2;
            }
            else if (label.Parent.Parent.Name == "sitelay_list" || label.Parent.Parent.Name == "visitedbaidu_trend" || label.Parent.Parent.Name == "visitedbaidu_from" || label.Parent.Parent.Name == "visitedbaidu_customer" || label.Parent.Parent.Name == "visitedbaidu_customized" || label.Parent.Parent.Name == "visitedbaidu_optimize" || label.Parent.Parent.Name == "visitedbaidu_page")
            {
                ((Control)sender).Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
        }

        /// <summary>
        /// Undoes the hover image set by Label_BaiduMouseEnter. The image it restores depends on
        /// whether the label's panel is the active item.
        /// </summary>
        private void Label_BaiduMouseOut(object sender, EventArgs e)
        {
            // From here on, label refers to the label's parent panel, so label.Parent is the
            // container whose name selects the branch.
            Control label = ((Control)sender).Parent;

            if (label.Parent.Name == "leftlayout_baiduvisited")
            {
                // A panel whose Tag is "actived" is the expanded section header. It keeps the
                // aback1 image instead of returning to the default.
                if (label.Tag != null && label.Tag.ToString() == "actived")
                {
                    label.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    // TabIndex 0, 1 and 8 got no hover image on enter, so they are not reset here
                    // either.
                    if (label.TabIndex.ToString() != "1" && label.TabIndex.ToString() != "8" && label.TabIndex.ToString() != "0")
                    {
                        label.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                    }
                }
            }
            else if (label.Parent.Name == "sitelay_list")
            {
                // activeMenu is set to label.Parent.Name by the click handlers. That lets the
                // clicked item keep its highlight after the mouse leaves.
                if (activeMenu == label.Name)
                {
                    label.BackgroundImage = Resources.app_shop_left_button_1;
                }
                else
                {
                    label.BackgroundImage = null;
                }
            }
            else if (label.Parent.Name == "visitedsub3_area" || label.Parent.Name == "visitedsub3_content" || label.Parent.Name == "visitedsub3_customer" || label.Parent.Name == "visitedsub3_device" || label.Parent.Name == "visitedsub3_from" || label.Parent.Name == "visitedsub3_member")
            {
                // In these sub-menu containers, the panel's Tag must be non-null, because ToString
                // is called on it directly. Tags 2, 7, 10, 16, 22 and 24 mark the panels that use
                // the "last" background image.
                if (label.Tag.ToString() == "2" || label.Tag.ToString() == "7" || label.Tag.ToString() == "10" || label.Tag.ToString() == "16" || label.Tag.ToString() == "22" || label.Tag.ToString() == "24")
                {
                    label.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    label.BackgroundImage = Resources.siteanalysis_three_aback;
                }

                // This check runs after the default image is chosen, so the active item's
                // highlight wins. It also re-marks the section panel two levels up as expanded.
                if (activeMenu == label.Name)
                {
                    label.BackgroundImage = Resources.app_shop_left_button_1;
                    label.Parent.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        /// <summary>
        /// Same logic as Label_BaiduMouseEnter, but the sender is the menu panel itself, so the
        /// container is one Parent up rather than two.
        /// </summary>
        private void Menu_BaiduMouseEnter(object sender, EventArgs e)
        {
            Control panel = ((Control)sender).Parent;
            if (panel.Name == "leftlayout_baiduvisited" && ((Control)sender).TabIndex.ToString() != "1" && ((Control)sender).TabIndex.ToString() != "8" && ((Control)sender).TabIndex.ToString() != "0")
            {
                ((Control)sender).BackgroundImage = Resources.siteanalysis_seconed_aback2;
            }
            else if (panel.Name == "sitelay_list" || panel.Name == "visitedbaidu_trend" || panel.Name == "visitedbaidu_from" || panel.Name == "visitedbaidu_customer" || panel.Name == "visitedbaidu_customized" || panel.Name == "visitedbaidu_optimize" || panel.Name == "visitedbaidu_page")
            {
                ((Control)sender).BackgroundImage = Resources.app_shop_left_button_1;
            }
        }

        /// <summary>
        /// Undoes Menu_BaiduMouseEnter. Unlike the label version, an "actived" panel here gets
        /// aback3 rather than aback1.
        /// </summary>
        private void Menu_BaiduMouseOut(object sender, EventArgs e)
        {
            Control panel = ((Control)sender).Parent;
            if (panel.Name == "leftlayout_baiduvisited")
            {
                // The Tag null check guards the ToString call; untagged panels fall through to the
                // TabIndex rule.
                if (((Control)sender).Tag != null && ((Control)sender).Tag.ToString() == "actived")
                {
                    ((Control)sender).BackgroundImage = Resources.siteanalysis_seconed_aback3;
                }
                else
                {
                    // Panels with TabIndex 0, 1 or 8 are never restored to dback2, matching the
                    // enter handler that skipped them.
                    if (((Control)sender).TabIndex.ToString() != "1" && ((Control)sender).TabIndex.ToString() != "8" && ((Control)sender).TabIndex.ToString() != "0")
                        ((Control)sender).BackgroundImage = Resources.siteanalysis_seconed_dback2;
                }
            }

            else if (panel.Name == "sitelay_list")
            {
                // The item named by activeMenu keeps its selected image; every other item in
                // sitelay_list loses its background.
                if (activeMenu == ((Control)sender).Name)
                {
                    ((Control)sender).BackgroundImage = Resources.app_shop_left_button_1;
                }
                else
                {
                    ((Control)sender).BackgroundImage = null;
                }
            }

            else if (panel.Name == "sitelay_list" || panel.Name == "visitedbaidu_trend" || panel.Name == "visitedbaidu_from" || panel.Name == "visitedbaidu_customer" || panel.Name == "visitedbaidu_customized" || panel.Name == "visitedbaidu_optimize" || panel.Name == "visitedbaidu_page")
            {
                // panel is switched from the container to the sender, so the Tag checks and the
                // active test below apply to the hovered item.
                panel = ((Control)sender);
                // Tags 4, 8, 13, 18, 23 and 28 mark the last item of each group, which keeps the
                // "last" image. ActiveBaiduMenu uses this same set.
                if (panel.Tag.ToString() == "4" || panel.Tag.ToString() == "8" || panel.Tag.ToString() == "13" || panel.Tag.ToString() == "18" || panel.Tag.ToString() == "23" || panel.Tag.ToString() == "28")
                {
                    panel.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    panel.BackgroundImage = null;
                }

                // For the active item, the highlight is applied to the item and the expanded image
                // to its container.
                if (activeMenu == panel.Name)
                {
                    panel.BackgroundImage = Resources.app_shop_left_button_1;
                    panel.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            } 
        }

        /// <summary>
        /// 根据百度是否登录显示控件
        /// </summary>
        void ControlVisible(bool bl)
        {
            // Shows or hides the site search row together: the type combo box, the keyword box,
            // its panel and the search button.
            cb_SearchType.Visible = bl;
            tbKey.Visible = bl;
            panel3.Visible = bl;
            btnSearch.Visible = bl;
        }

        /// <summary>
        /// Clears every menu highlight in sitelay_list and leftlayout_baiduvisited, rebuilds the
        /// default images, and then highlights the panel holding menu. The search row is hidden as
        /// a side effect.
        /// </summary>
        void ActiveBaiduMenu(Label menu)
        {
            Control control;
            foreach (Control con in sitelay_list.Controls)
            {
                control = (Control)con;
                control.BackgroundImage = null;
            }

            foreach (Control con in leftlayout_baiduvisited.Controls)
            {
                control = (Control)con;
                control.BackgroundImage = null;
            }

            ControlVisible(false);
            // This second pass restores default images. Direct Panel children get dback2 unless
            // their Tag is 0, 1 or 8, and items inside nested FlowLayoutPanels get the "last"
            // image or none, by Tag.
            foreach (Control con in leftlayout_baiduvisited.Controls)
            {
                control = (Control)con;
                // GetType().Name is an exact type-name match, so a control derived from Panel goes
                // to neither branch. Each matching control must have a non-null Tag.
                if (control.GetType().Name == "Panel" && control.Tag.ToString() != "1" && control.Tag.ToString() != "8" && control.Tag.ToString() != "0")
                {
                    control.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                }
                else if (control.GetType().Name == "FlowLayoutPanel")
                {
                    foreach (Control c in control.Controls)
                    {
                        if (c.Tag.ToString() == "4" || c.Tag.ToString() == "8" || c.Tag.ToString() == "13" || c.Tag.ToString() == "18" || c.Tag.ToString() == "23" || c.Tag.ToString() == "28")
                        {
                            c.BackgroundImage = Resources.siteanalysis_three_lastback;
                        }
                        else
                        {
                            c.BackgroundImage = null;
                        }
                    }
                }
            }

            // Which container holds the menu's panel decides which highlight is applied. A menu
            // without a grandparent stops here with everything cleared.
            control = menu.Parent.Parent;
            if (control == null)
            {
                return;
            }

            if (control.Name == "leftlayout_baiduvisited")
            {
                menu.Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
            else if (control.Name == "sitelay_list")
            {
                menu.Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
            else if (control.Name == "visitedbaidu_trend" || control.Name == "visitedbaidu_from" || control.Name == "visitedbaidu_customer" || control.Name == "visitedbaidu_customized" || control.Name == "visitedbaidu_optimize" || control.Name == "visitedbaidu_page")
            {
                // Each visitedbaidu_* container maps to its section header panel. That header gets
                // the expanded image (aback3), while the clicked item gets the selected image.
                Panel pl = new Panel();
                switch (control.Name)
                {
                    case "visitedbaidu_trend":
                        pl = plvisitedbd_trend;
                        break;
                    case "visitedbaidu_from":
                        pl = plvisitedbd_from;
                        break;
                    case "visitedbaidu_customer":
                        pl = plvisitedbd_customer;
                        break;
                    case "visitedbaidu_customized":
                        pl = plvisitedbd_customized;
                        break;
                    case "visitedbaidu_optimize":
                        pl = plvisitedbd_optimization;
                        break;
                    case "visitedbaidu_page":
                        pl = plvisitedbd_page;
                        break;
                    default:
                        break;
                }
                pl.BackgroundImage = Resources.siteanalysis_seconed_aback3;
                menu.Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
        }

        /// <summary>
        /// Handles every click on the grid. It first selects the row's site as the current site;
        /// only clicks in the column headed "操作" go on to run a site action.
        /// </summary>
        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the column header row, which has no site behind it.
            if (e.RowIndex == -1)
                return;

            if (dgv.Rows.Count > 0)
            {
                // All rows go back to defaultColor before the clicked row is tinted, so only one
                // row shows as selected. dgv_Paint clears the grid's own selection for the same
                // purpose.
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    dgv.Rows[i].DefaultCellStyle.BackColor = defaultColor;
                }
            }
            dgv.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.FromArgb(0xea, 0xea, 0xef);

            // The UnifyId cell is parsed with -1 as the fallback. A null lookup result means no
            // site could be loaded for this user, and the click ends with a message.
            site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(dgv.Rows[e.RowIndex].Cells["UnifyId"].Value.ToString(), -1), PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox msg = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                msg.ShowDialog();
                return;
            }
            

            // The alias shown before the click is kept so the code below can tell whether the user
            // actually switched to a different site.
            string siteName = Frm_ApplicationDesk.lbSiteName.Text;
            Frm_ApplicationDesk.lbSiteName.Text = site.Alias;

            PublicValue.nowSite.SiteId = site.UnifyId.ToString();
            PublicValue.nowSite.SiteName = site.Name;
            PublicValue.nowSite.Company = site.Company;

            //刷新百度统计菜单
            if (e.ColumnIndex < 0 || dgv.Columns[e.ColumnIndex].HeaderText != "操作")
            {
                // On a switch of site, the cached login state and info are dropped and the menu is
                // rebuilt. Any web page in wbNotifyManager is unloaded and the analytics panels
                // are hidden, so the previous site's data is not shown under the new one.
                if (siteName != site.Alias)
                {
                    baidu_isLogin = 0;
                    baidu_Info = null;
                    siteName = Frm_ApplicationDesk.lbSiteName.Text;
                    InitBaiduMenu();
                    try
                    {
                        // A failure while reading or clearing the browser URL is ignored, so the
                        // hiding below still runs.
                        if (wbNotifyManager.Url != null && wbNotifyManager.Url.ToString() != null && wbNotifyManager.Url.ToString().Contains("http"))
                        {
                            wbNotifyManager.Url = null;
                        }
                    }
                    catch
                    {

                    }
                    leftlayout_baiduvisited.Visible = false;
                    visitedbaidu_trend.Visible = false;
                    visitedbaidu_from.Visible = false;
                    visitedbaidu_page.Visible = false;
                    visitedbaidu_customer.Visible = false;
                    visitedbaidu_customized.Visible = false;
                    visitedbaidu_optimize.Visible = false;
                }
            }
            else
            {
                // Action branch: InitializeData must run first so SiteHelp acts on the clicked
                // site. Any exception in any action is swallowed by the empty catch.
                try
                {
                    SiteHelp.InitializeData(site, Frm_ApplicationDesk, currType);
                    switch (SiteOptionHelp.GetOptionItem)
                    {
                        case 1:
                            SiteHelp.SiteServerData();
                            break;
                        case 2:
                            SiteHelp.SiteLocalData();
                            break;
                        case 3:
                            // Data transfer needs the directory path and the FTP IP, user,
                            // password and port to be non-blank. For example, a blank path and a
                            // blank user produce a two-line message, and the site information
                            // dialog is then opened instead of the transfer.
                            if (site == null ||
                                 site.DirectoryPath.Trim() == "" ||
                                 site.FtpIp.Trim() == "" ||
                                 site.FtpUser.Trim() == "" ||
                                 site.FtpPass.Trim() == "" ||
                                 site.FtpPort.ToString().Trim() == ""
                                )
                            {
                                string msgInfo = "";
                                if (site.DirectoryPath.Trim() == "") msgInfo = "网站信息不完整，网站路径不能为空。\r\n";
                                if (site.FtpIp.Trim() == "") msgInfo += "FTP 信息不完整，IP未填写。\r\n";
                                if (site.FtpUser.Trim() == "") msgInfo += "FTP 信息不完整，用户名不能为空。\r\n";
                                if (site.FtpPass.Trim() == "") msgInfo += "FTP 信息不完整，密码不能为空。\r\n";
                                ShoveMessageBox toolTip = new ShoveMessageBox(msgInfo, "系统提示，网站信息不完整。\r\n", MessageBoxButtons.OK);
                                toolTip.ShowDialog();
                                SiteHelp.SiteInformation(true);
                                return;
                            }
                            SiteHelp.DataTransfer(SiteOptionHelp.TransfType.弹出命令选择窗口);
                            break;
                        case 4:
                            SiteHelp.SiteInformation(false);
                            GetCurrPageSite(currPage);
                            break;
                        case 5://【手机版】
                            // Column 6 holds the mobile status: "已开通" (opened) starts the mobile
                            // site, "申请中" (applying) does nothing, and any other value starts an
                            // application.
                            if (dgv.Rows[e.RowIndex].Cells[6].Value.ToString() == "已开通")
                            {
                                SiteForMobileStart();
                            }
                            else if (dgv.Rows[e.RowIndex].Cells[6].Value.ToString() != "申请中")
                            {
                                SiteForMobileApply();
                            }

                            break;
                        case 6://进入设计
                            // Sites with Source 1 open the design page in an embedded browser
                            // form. The query parameter p carries the encrypted "userId,siteId"
                            // pair, and a built-in address is used when AppConfig.DesignUrl is
                            // empty.
                            if (site != null && site.Source == 1)
                            {
                                string url = AppConfig.DesignUrl;

                                if (string.IsNullOrEmpty(url))
                                {
                                    url = "http://design.example/Account/GeteWay.aspx";
                                }

                                url = string.Format("{0}?p={1}", url, PublicFunction.EncryptString(string.Format("{0},{1}", PublicValue.currentLoginedUser.ID, PublicValue.nowSite.SiteId)));
                                SolteVex.SystemForms.FrmISVBrowse frm = new SolteVex.SystemForms.FrmISVBrowse(url, Frm_ApplicationDesk);
                                frm.FormBorderStyle = FormBorderStyle.None;
                                frm.Dock = DockStyle.Fill;
                                frm.TopLevel = false;
                                // The form is docked inside the desk's main panel as a borderless
                                // child rather than opened as a window. The two top sub-panels are
                                // collapsed to height 0, and the method returns without refreshing
                                // the grid page.
                                Frm_ApplicationDesk.p_Main.Controls.Add(frm);

                                Frm_ApplicationDesk.LoadAppForm(frm);

                                Frm_ApplicationDesk.p_Top_Left_Down.Height = 0;
                                Frm_ApplicationDesk.p_Top_Right_Down.Height = 0;
                                return;
                            }
                            else
                            {
                                SiteHelp.SiteDesign();
                            }
                            
                            GetCurrPageSite(currPage);
                            break;
                        case 7:
                            SiteHelp.SiteTranfer();
                            break;
                        case 8:
                            SiteHelp.SiteViewInBrowser();
                            break;
                        case 9:
                            // Options 9 and 10 open modal dialogs for the selected site: the
                            // permission list, and the service settings keyed by UnifyId.
                            FrmPopupPermissionlist frm1 = new FrmPopupPermissionlist(site);
                            frm1.ShowDialog();
                            break;
                        case 10:
                            FrmPopupServiceSet frmServiceSet = new FrmPopupServiceSet(site.UnifyId);
                            frmServiceSet.ShowDialog(this);
                            break;
                        default:
                            break;
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Gives the visible column headed "本地文件路径" whatever width the other visible columns leave.
        /// For example, a grid 800 wide whose other visible columns sum to 500 gives it 300, or 282
        /// once the 18-pixel margin is added. It never goes below that column's MinimumWidth.
        /// </summary>
        private void dgv_Resize(object sender, EventArgs e)
        {
            DataGridViewColumn addrCol = null;
            int width = 0;
            foreach (DataGridViewColumn col in dgv.Columns)
            {
                if (!col.Visible)
                {
                    continue;
                }

                if (col.HeaderText == "本地文件路径")
                {
                    addrCol = col;
                    continue;
                }

                width = width + col.Width;
            }

            // Without a visible column of that header there is nothing to stretch.
            if (addrCol == null)
            {
                return;
            }

            // When DisplayedColumnCount(false) is less than RowCount, 18 pixels are counted as
            // taken before the remaining width is worked out.
            if (dgv.DisplayedColumnCount(false) < dgv.RowCount)
            {
                width = width + 18;
            }

            if (dgv.Width - width > addrCol.MinimumWidth)
            {
                addrCol.Width = dgv.Width - width;
            }
            else
            {
                addrCol.Width = addrCol.MinimumWidth;
            }
        }

        /// <summary>
        /// Passes the hit-test cell origin, the raw mouse point and the current ImageType to
        /// SiteOptionHelp.SetLocation, then shows a hand cursor whenever GetOptionItem is positive.
        /// dgv_CellClick dispatches on that same GetOptionItem value.
        /// </summary>
        private void dgv_MouseMove(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = dgv.HitTest(e.X, e.Y);
            int x = hit.ColumnX;
            int y = hit.RowY;
            SiteOptionHelp.SetLocation(x, y, e.X, e.Y, ImageType);
            if (SiteOptionHelp.GetOptionItem > 0)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void dgv_Paint(object sender, PaintEventArgs e)
        {
            // Clearing the selection on every paint hides the grid's own selection colour, so the
            // tint set in dgv_CellClick is the only row highlight.
            dgv.ClearSelection();//强制清除选中行
        }

        private void OnCopy(object sender, EventArgs e)
        { }

        private void OnPaste(object sender, EventArgs e)
        { }

        private void OnCut(object sender, EventArgs e)
        { }

        #region event
        //我的站点
        private void lblMyOwnedSites_Click(object sender, EventArgs e)
        {
            // Each site-list menu first resets the search type to the first entry, with matching
            // prompt text. It then shows the grid instead of the message browser and highlights
            // its menu. ImageType and the ShowSites argument differ per list: 0/1 here, 1/3 for
            // used sites, 2/4 for family sites.
            cb_SearchType.SelectedIndex = 0;
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            wbNotifyManager.Visible = false;
            dgv.Visible = true;

            Label label = ((Label)sender);
            ActiveMenu(label);
            ImageType = 0;

            ShowSites(1);//"我的站点"
            // activeMenu is set after ShowSites; the mouse-out handlers use it to keep this menu
            // highlighted.
            activeMenu = label.Parent.Name;
        }

        //我使用的站点
        private void lblMyUsedSites_Click(object sender, EventArgs e)
        {
            cb_SearchType.SelectedIndex = 0;
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            wbNotifyManager.Visible = false;
            dgv.Visible = true;

            Label label = ((Label)sender);
            ActiveMenu(label);
            ImageType = 1;

            ShowSites(3);//"我使用的站点"
            activeMenu = label.Parent.Name;
        }

        //我的同域站点
        private void lblMyFamilySites_Click(object sender, EventArgs e)
        {
            cb_SearchType.SelectedIndex = 0;
            tbKey.Text = "请输入" + cb_SearchType.Text;
            ControlVisible(true);
            wbNotifyManager.Visible = false;
            dgv.Visible = true;

            Label label = ((Label)sender);
            ActiveMenu(label);
            ImageType = 2;

            ShowSites(4);//"我的同域站点"
            activeMenu = label.Parent.Name;
        }

        //消息管理
        private void lbNotifyManager_Click(object sender, EventArgs e)
        {
        }

        //网站来访统计。2014.4.16
        private void VisitedCount_Click(object sender, EventArgs e)
        {
            // Labels inside leftlayout_visited expand a sub-menu section. Any other label opens
            // the visit statistics for the current site. Any exception is swallowed.
            try
            {
                Label label = (Label)sender;
                if (label.Parent.Parent.Name == "leftlayout_visited")
                {
                    ActiveMenu(label);

                    // Every section header's Tag is cleared before one is marked "actived". The
                    // mouse-out handlers test for that value, so only one header keeps the
                    // expanded image.
                    plvisited_area.Tag = string.Empty;
                    plvisited_content.Tag = string.Empty;
                    plvisited_device.Tag = string.Empty;
                    plvisited_customer.Tag = string.Empty;
                    plvisitedbd_from.Tag = string.Empty;
                    plvisited_member.Tag = string.Empty;

                    switch (label.Parent.Name)
                    {
                        case "plvisited_area":
                            visitedsub3_area.Visible = true;
                            visitedsub3_area.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisited_area.Tag = "actived";
                            break;
                        case "plvisited_device":
                            visitedsub3_device.Visible = true;
                            visitedsub3_device.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisited_device.Tag = "actived";
                            break;
                        case "plvisited_content":
                            visitedsub3_content.Visible = true;
                            visitedsub3_content.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisited_content.Tag = "actived";
                            break;
                        case "plvisited_customer":
                            visitedsub3_customer.Visible = true;
                            visitedsub3_customer.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisited_customer.Tag = "actived";
                            break;
                        case "plvisited_from"://用户统计段下的来源统计
                            visitedsub3_from.Visible = true;
                            visitedsub3_from.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_from.Tag = "actived";
                            break;
                        case "plvisited_member":
                            visitedsub3_member.Visible = true;
                            visitedsub3_member.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                            plvisited_member.Tag = "actived";
                            break;
                    }
                    return;
                }

                // SiteId "" or "-1" means no current site; btnDelete sets "-1" when no recent site
                // remains.
                if (PublicValue.nowSite.SiteId == "" || PublicValue.nowSite.SiteId == "-1")
                {
                    MessageBox.Show("请先选择站点!");
                    return;
                }

                // Visit statistics use ImageType 3 and ShowSites(5) before BrowseVisited loads the
                // page for the clicked label.
                ImageType = 3;

                ShowSites(5);

                BrowseVisited(label);
                activeMenu = label.Parent.Name;
            }
            catch
            {

            }
        }
        #endregion

        /// <summary>
        /// The LinkLabel's Tag selects the move, and the result is clamped. For example, Prev on
        /// page 1 stays at 1, and Next on page totalPages stays at totalPages.
        /// </summary>
        private void lnkFirst_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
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
                default:
                    break;
            }

            int items = cbPages.Items.Count;
            // With an empty page list, setting SelectedIndex would be out of range, so the page is
            // not reloaded.
            if (items <= 0) return;
            // Changing SelectedIndex also raises cbPages_SelectedIndexChanged, which sets currPage
            // from the index and may reload the page itself.
            cbPages.SelectedIndex = currPage - 1;
            
            if (currType == 1 || currType == 3 || currType == 4)
            {
                GetCurrPageSite(currPage);
            }
            else if (currType == 2)
            { }
        }

        private void cbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is zero-based, so index 0 is page 1. Here currType 5 also reloads,
            // while the link handler reloads only for 1, 3 and 4.
            currPage = cbPages.SelectedIndex + 1;
            if (currType == 1 || currType == 3 || currType == 4 || currType == 5)
            {
                GetCurrPageSite(currPage);
            }
            else if (currType == 2)
            { }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Sites sit = null;
            // Sites in the "used sites" list (currType 3) are stored locally in t_usesites; all
            // others are in t_sites.
            string sTable = currType == 3 ? "t_usesites" : "t_sites";
            // A SiteId that is empty, non-numeric or not positive counts as no selection, since
            // StrToLong falls back to 0.
            long unifyid = Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0);
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId) || unifyid <= 0)
            {
                ShoveMessageBox toolTip = new ShoveMessageBox("请选删除需要删除的站点", "系统提示", MessageBoxButtons.OK);
                toolTip.ShowDialog();
                return;
            }

            ShoveMessageBox msg = new ShoveMessageBox("您确定要删除站点 '" + PublicValue.nowSite.SiteName + "' 吗？", "系统提示", MessageBoxButtons.YesNo);
            if (msg.ShowDialog() != DialogResult.Yes)
            {
                return;
            }

            // The remote delete runs first. If it fails, the returned desc is shown and the local
            // row is left in place.
            CloudBusinessLogic bin = new CloudBusinessLogic(PublicValue.messageLogics);
            string desc = string.Empty;
            if (!bin.Cloud_Delete_DeleteSite(unifyid, PublicValue.currentLoginedUser.ID, ref desc))
            {
                ShoveMessageBox tip = new ShoveMessageBox("删除网站 '" + PublicValue.nowSite.SiteName + "' 失败!" + desc, "系统提示", MessageBoxButtons.OK);
                tip.ShowDialog();
                return;
            }

            bool isDelete = SQLiteHelper.ExecuteNonQuery("delete from "+sTable+" where unifyId = " + unifyid,PublicValue.currentLoginedUser.ID);

            ShoveMessageBox tips = new ShoveMessageBox("删除成功", "操作结果", MessageBoxButtons.OK);
            tips.ShowDialog();
            // After a delete, a new current site is chosen from the user's RecentSites.xml.
            // Entries are walked from last to first, and the first one whose project file exists
            // and whose unifyId is in t_sites is used. That site must have application_id > 1 and
            // the user as creator or owner.
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                xmldoc.Load(AppConfig.Site_User_Sites_Default_Path + PublicValue.currentLoginedUser.ID + "\\RecentSites.xml");
                XmlNodeList xmlList = xmldoc.ChildNodes[0].ChildNodes;
                int count = xmlList.Count;
                if (count > 0)
                {
                    for (int i = count - 1; i >= 0; i--)
                    {
                        string fillPath = ((XmlElement)xmlList[i]).GetAttribute("path");
                        // A recent entry whose project file is missing sets the placeholder site
                        // "无最近打开网站" with SiteId "-1". The loop then continues, so a later match
                        // can still replace it.
                        if (!File.Exists(fillPath))
                        {
                            PublicValue.nowSite.SiteId = "-1";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                            Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                            continue;
                        }
                        xmldoc.Load(fillPath);
                        XmlNodeList listSite = xmldoc.GetElementsByTagName("Project");
                        long recentId = Shove._Convert.StrToLong(((XmlElement)listSite[0]).GetAttribute("unifyId"), -1);
                        string sql = "select * from t_sites where application_id > 1 and unifyId='" + recentId + "' and (CreaterId='" + PublicValue.currentLoginedUser.ID + "' or ownerId='" + PublicValue.currentLoginedUser.ID + "')";
                        DataTable dt = SQLiteHelper.GetDataTable(sql,PublicValue.currentLoginedUser.ID);
                        if (dt.Rows.Count > 0)
                        {
                            sit = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(((XmlElement)listSite[0]).GetAttribute("unifyId"), -1), PublicValue.currentLoginedUser.ID);
                            PublicValue.nowSite.SiteId = sit.UnifyId.ToString();
                            PublicValue.nowSite.SiteName = sit.Name;
                            PublicValue.nowSite.Company = sit.Company;
                            Frm_ApplicationDesk.lbSiteName.Text = sit.Alias;
                            break;
                        }
                        else
                        {
                            PublicValue.nowSite.SiteId = "-1";
                            PublicValue.nowSite.SiteName = "无最近打开网站";
                            PublicValue.nowSite.Company = "无最近打开网站";
                            Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                        }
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
                Frm_ApplicationDesk.lbSiteName.Text = "无最近打开网站";
                PublicValue.nowSite.SiteName = "无最近打开网站";
                PublicValue.nowSite.Company = "无最近打开网站";
                PublicValue.nowSite.SiteId = "-1";
            }

            // sit is still null when no recent site matched; it is passed to InitializeData as is,
            // and the current list is then reloaded.
            SiteHelp.InitializeData(sit, Frm_ApplicationDesk, 1);

            ShowSites(currType);
        }

        //搜索条件选择改变后，文本框联动改变
        private void cb_SearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; the prompt text is only rebuilt for a
            // real selection.
            if (cb_SearchType.SelectedIndex < 0)
            {
                return;
            }
            tbKey.Text = "请输入" + cb_SearchType.Text;
        }

        /// <summary>
        /// Swaps the grid for the message browser and loads the message list for the selected
        /// application. Missing items, and ClassId values that are non-numeric or below 3, are
        /// rejected with the same message.
        /// </summary>
        private void btn_seach_Click(object sender, EventArgs e)
        {
            wbNotifyManager.Visible = true;
            dgv.Visible = false;
            long app_id = 0;
            string content = "";
            ClsItemObject itemObj = (cb_app_list.SelectedItem as ClsItemObject);
            if (null == itemObj)
            {
                ShoveMessageBox msg = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                msg.ShowDialog();
                return;
            }
            app_id = Shove._Convert.StrToLong(itemObj.ClassId, 0);
            if (app_id < 3)
            {
                ShoveMessageBox msg = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                msg.ShowDialog();
                return;
            }
            // The prompt text "请输入消息标题或内容" counts as an empty search.
            content = tb_app_notify_name.Text == "请输入消息标题或内容" ? "" : tb_app_notify_name.Text;
            // A SortedDictionary keeps the parameters ordered by key, so PaySubmit.BuildUrl
            // receives action, app_id, seach and user_id in that order whatever order they were
            // added.
            SortedDictionary<string, string> paraList = new SortedDictionary<string, string>();
            paraList.Add("app_id", app_id.ToString());
            paraList.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
            paraList.Add("seach", content);
            paraList.Add("action", "101");
            string url = PaySubmit.BuildUrl(AppConfig.Message_ReviewUrl_List, paraList);
            wbNotifyManager.Navigate(url);

            wbNotifyManager.IsWebBrowserContextMenuEnabled = false;
        }

    }
}
