/*
 * Handles several menu actions of the site analysis form. These actions open a message review page
 * for a chosen app, send the visitor statistics menus either to the Baidu statistics web pages or
 * to a signed EIMS report request, apply for or toggle a mobile site, and switch the site list
 * view along with its pager. Most paths end by navigating the shared embedded browser
 * wbNotifyManager, and its current URL is read back to recover a Baidu site id. Menu labels carry
 * a numeric Tag that picks a report, and the names of their parent and grandparent panels decide
 * which branch runs. BaiduVisitedCount_Click calls ShowSites(5) before BaiduBrowerVisited, so the
 * title, site list and browser visibility are set before navigation. The mobile site methods
 * update the shared site field, write its project file, refresh the current page and then re-run
 * AppConfig.Initizlize_SSC.
 */
using SolteVex.MessageClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;

using Microsoft.Win32;
using Messer.Component;
using Shove;
using Shove.Database;

using SolteVex.Business;
using SolteVex.Site.Business;
using SolteVex.Communion;
using SolteVex.MessageException;
using SolteVex.Common;
using SolteVex.MessageTrans;
using SolteVex.Model;
using System.Threading;
using System.Xml.Serialization;
using System.Configuration;
using ShovePrefab;
using EimsNet;

namespace SolteVex
{
    public partial class FrmSiteAnalysis : Form
    {
        /// <summary>
        /// Builds a review URL for the app chosen in cb_app_list from three sorted parameters (app
        /// id, current user id and action 101) and loads it into the shared browser. A missing
        /// selection or an app id below 3 shows the same parameter error dialog and loads nothing.
        /// </summary>
        private void btn_add_message_Click(object sender, EventArgs e)
        {
            long app_id = 0;

            ClsItemObject classObj = cb_app_list.SelectedItem as ClsItemObject;
            if (classObj == null)
            {
                ShoveMessageBox msgbox = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                msgbox.ShowDialog();
                return;
            }
            // The 0 passed as the default is below 3, so a ClassId that does not convert falls
            // into the rejection below along with ids 1 and 2.
            app_id = Shove._Convert.StrToLong(classObj.ClassId, 0);
            if (app_id < 3)
            {
                ShoveMessageBox msgbox = new ShoveMessageBox("参数错误, 请重试", "系统提示");
                msgbox.ShowDialog();
                return;
            }

            // The placeholder prompt shown in the text box counts as an empty title, so an
            // untouched box yields "".
            string msg_title = tb_app_notify_name.Text == "请输入消息标题或内容" ? "" : tb_app_notify_name.Text;

            // A SortedDictionary keeps its entries ordered by key, so BuildUrl receives action,
            // app_id and user_id in that order whatever the order of the Add calls.
            SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
            sParaTemp.Add("app_id", app_id.ToString());
            sParaTemp.Add("user_id", PublicValue.currentLoginedUser.ID.ToString());
            sParaTemp.Add("action", "101");

            string url = EimsNet.PaySubmit.BuildUrl(AppConfig.Message_ReviewUrl, sParaTemp);
            wbNotifyManager.Navigate(url);
            // The browser's context menu is turned off after navigation starts, so the embedded
            // page cannot be right-clicked.
            wbNotifyManager.IsWebBrowserContextMenuEnabled = false;
        }
       
        #region 百度统计菜单

        /// <summary>
        /// Used below only as a direct, synchronous call to ActiveBaiduMenu on the UI thread.
        /// </summary>
        private delegate void baidu_clickmenu(Label sender);

        /// <summary>
        /// Wraps ShowSites and is likewise called directly, not through Invoke.
        /// </summary>
        private delegate void baidu_clickshowsites(int a);

        /// <summary>
        /// 百度统计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaiduVisitedCount_Click(object sender, EventArgs e)
        {
            // Any exception in this handler, including a sender that is not a Label, is swallowed
            // by the empty catch. Execution then continues to the line that hides the browser.
            try
            {
                Label btn = (Label)sender;
                // The top-level statistics labels sit two levels inside leftlayout_baiduvisited.
                // For these labels, all six second-level panels are hidden first, and then only
                // the one whose container matches the label's parent is shown again.
                if (btn.Parent.Parent.Name == "leftlayout_baiduvisited")
                {
                    webLoading.Visible = true;
                    baidu_clickmenu method = new baidu_clickmenu(ActiveBaiduMenu);
                    method((Label)sender);

                    visitedbaidu_trend.Visible = false;
                    visitedbaidu_from.Visible = false;
                    visitedbaidu_page.Visible = false;
                    visitedbaidu_customer.Visible = false;
                    visitedbaidu_customized.Visible = false;
                    visitedbaidu_optimize.Visible = false;
                    // The "actived" Tag marks the open section. Every tag is cleared before the
                    // switch, so at most one panel carries the mark afterwards. None carries it if
                    // the parent name matches no case.
                    plvisitedbd_trend.Tag = string.Empty;
                    plvisitedbd_from.Tag = string.Empty;
                    plvisitedbd_page.Tag = string.Empty;
                    plvisitedbd_customer.Tag = string.Empty;
                    plvisitedbd_customized.Tag = string.Empty;
                    plvisitedbd_optimization.Tag = string.Empty;

                    switch (btn.Parent.Name)
                    {
                        case "plvisitedbd_trend":
                            visitedbaidu_trend.Visible = true;
                            visitedbaidu_trend.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_trend.Tag = "actived";
                            webLoading.Visible = false;
                            // When baidu_isLogin is 1, picking a top-level section only opens its
                            // submenu and returns. The return skips the site check, ShowSites,
                            // navigation and the browser hiding at the end of the method.
                            if (baidu_isLogin == 1)
                                return;
                            break;
                        case "plvisitedbd_from":
                            visitedbaidu_from.Visible = true;
                            visitedbaidu_from.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_from.Tag = "actived";
                            webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                                return;
                            break;
                        case "plvisitedbd_page":
                            visitedbaidu_page.Visible = true;
                            visitedbaidu_page.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_page.Tag = "actived";
                            webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                                return;
                            break;
                        case "plvisitedbd_customer":
                            visitedbaidu_customer.Visible = true;
                            visitedbaidu_customer.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_customer.Tag = "actived";
                            webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                                return;
                            break;
                        case "plvisitedbd_customized":
                            visitedbaidu_customized.Visible = true;
                            visitedbaidu_customized.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_customized.Tag = "actived";
                            webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                                return;
                            break;
                        case "plvisitedbd_optimization":
                            visitedbaidu_optimize.Visible = true;
                            visitedbaidu_optimize.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            plvisitedbd_optimization.Tag = "actived";
                            webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                                return;
                            break;
                    }
                }
                // Both an empty SiteId and "-1" mean no site is chosen. The handler stops here
                // before ImageType, the site list and the browser change.
                if (PublicValue.nowSite.SiteId == "" || PublicValue.nowSite.SiteId == "-1")
                {
                    MessageBox.Show("请先选择站点!");
                    return;
                }
                ImageType = 3;

                // ShowSites(5) sets the statistics title and makes the browser visible before
                // BaiduBrowerVisited decides the URL from the label's Tag.
                baidu_clickshowsites method1 = new baidu_clickshowsites(ShowSites);
                method1(5);
                BaiduBrowerVisited(btn);
                activeMenu = btn.Parent.Name;
                // The browser is shifted 150 pixels left and widened so that its right edge sits 2
                // pixels short of the area beside the left menu. For a 1200-pixel form with a
                // 200-pixel menu, Width is 1200 - 200 + 150 - 2 = 1148, which spans x = -150 to
                // 998.
                wbNotifyManager.Left = -150;
                wbNotifyManager.Width = this.Width - plLeftMenu.Width - wbNotifyManager.Left - 2;
            }
            catch
            { }
            // Runs after a normal pass through the try block or after a caught exception. It does
            // not run after the early returns inside the try block.
            wbNotifyManager.Visible = false;
        }

        /// <summary>
        /// 百度统计
        /// </summary>
        /// <param name="btn"></param>
        private void BaiduBrowerVisited(Label btn)
        {
            // The label's Tag selects the report. When the Tag is not numeric, it converts to 0
            // through the default argument.
            int type = Shove._Convert.StrToInt(btn.Tag.ToString(), 0);
            // These defaults are used only by the top-level Tag 1 URL. Submenu labels overwrite
            // them in the switch below.
            String k1 = "overview";
            String k2 = "sole";

            string url = string.Empty;
            // Timestamp in yyyyMMddHHmmss form. It is sent only as the eims parameter of the login
            // page URL.
            string t3 = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string date = string.Empty;
            // Submenu labels map Tags 1 to 28 to a report section and page. Any other value,
            // including 0, returns at once without highlighting the menu or navigating.
            if (btn.Parent.Parent.Name != "leftlayout_baiduvisited")
            {
                switch (type)
                {
                    case 1:
                        k1 = "trend";
                        k2 = "latest";
                        break;
                    case 2:
                        k1 = "trend";
                        k2 = "today";
                        break;
                    case 3:
                        k1 = "trend";
                        k2 = "yesterday";
                        break;
                    case 4:
                        k1 = "trend";
                        k2 = "month";
                        break;
                    case 5:
                        k1 = "source";
                        k2 = "all";
                        break;
                    case 6:
                        k1 = "source";
                        k2 = "engine";
                        break;
                    case 7:
                        k1 = "source";
                        k2 = "searchword";
                        break;
                    case 8:
                        k1 = "source";
                        k2 = "link";
                        break;
                    case 9:
                        k1 = "visit";
                        k2 = "toppage";
                        break;
                    case 10:
                        k1 = "visit";
                        k2 = "topdomain";
                        break;
                    case 11:
                        k1 = "visit";
                        k2 = "landingpage";
                        break;
                    case 12:
                        k1 = "custom";
                        k2 = "pageclk";
                        break;
                    case 13:
                        k1 = "custom";
                        k2 = "flow";
                        break;
                    case 14:
                        k1 = "visit";
                        k2 = "district";
                        break;
                    case 15:
                        k1 = "visit";
                        k2 = "client";
                        break;
                    case 16:
                        k1 = "visit";
                        k2 = "type";
                        break;
                    case 17:
                        k1 = "visit";
                        k2 = "attribute";
                        break;
                    case 18:
                        k1 = "visit";
                        k2 = "character";
                        break;
                    case 19:
                        k1 = "custom";
                        k2 = "subdir";
                        break;
                    case 20:
                        k1 = "custom";
                        k2 = "path";
                        break;
                    case 21:
                        k1 = "custom";
                        k2 = "media";
                        break;
                    case 22:
                        k1 = "custom";
                        k2 = "event_track";
                        break;
                    case 23:
                        k1 = "custom";
                        k2 = "visit";
                        break;
                    case 24:
                        k1 = "opt";
                        k2 = "seo";
                        break;
                    case 25:
                        k1 = "opt";
                        k2 = "searchwordrank";
                        break;
                    case 26:
                        k1 = "opt";
                        k2 = "indexes";
                        break;
                    case 27:
                        k1 = "opt";
                        k2 = "speed";
                        break;
                    case 28:
                        k1 = "opt";
                        k2 = "updown";
                        break;
                    default:
                        return;
                }
            }

            // 百度统计
            if (type != 0)
            {
                // A baidu_isLogin value of 1 builds a report URL from the stored account data. Any
                // other value sends the browser to the login page.
                if (baidu_isLogin == 1)
                {
                    DControlVisible DControlVisiblehandler = new DControlVisible(ControlVisible);
                    int bd_siteid = 0;
                    int bd_userId = 0;
                    DataTable temp = null;
                    // Without stored account data the method returns before highlighting the menu
                    // or navigating.
                    if (baidu_Info != null)
                    {
                        temp = baidu_Info;
                    }
                    else
                    {
                        return;
                    }

                    if (temp == null)
                    {
                        this.BeginInvoke(DControlVisiblehandler, new object[] { leftlayout_baiduvisited, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_trend, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_from, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_page, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_customer, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_customized, false });
                        this.BeginInvoke(DControlVisiblehandler, new object[] { visitedbaidu_optimize, false });

                        return;
                    }
                    DataRow[] foundRows;
                    // The account data must hold a row with Id 11128. This is the same id that is
                    // later read as the account name for the top-level Tag 8 page.
                    foundRows = temp.Select("Id=11128");
                    if (foundRows.Length == 0)
                    {
                        return;
                    }

                    bd_userId = Shove._Convert.StrToInt(GetBaiduInfo(11131), 0);

                    // The site id is taken from the page already shown: the text after "siteId="
                    // up to the next '&'. For "...?siteId=4521&flag=today" this gives 4521. A
                    // missing or non-numeric value falls back to the stored value read with id
                    // 11132.
                    int index = wbNotifyManager.Url.ToString().IndexOf("siteId=");
                    if (index > 0)
                    {
                        string siteIdText = wbNotifyManager.Url.ToString().Substring(index + 7);
                        int siteIdEnd = siteIdText.IndexOf('&');
                        bd_siteid = Shove._Convert.StrToInt(siteIdEnd >= 0 ? siteIdText.Substring(0, siteIdEnd) : siteIdText, Shove._Convert.StrToInt(GetBaiduInfo(11132), 0));
                    }
                    else
                    {
                        bd_siteid = Shove._Convert.StrToInt(GetBaiduInfo(11132), 0);
                    }

                    // For top-level labels, only Tag 1 (the overview report) and Tag 8 produce a
                    // URL. Other Tags leave url empty, so the menu is highlighted but nothing is
                    // loaded.
                    if (btn.Parent.Parent.Name == "leftlayout_baiduvisited")
                    {
                        if (type == 1)
                        {
                            url = "http://tongji.baidu.com/web/" + bd_userId + "/" + k1 + "/" + k2 + "?siteId=" + bd_siteid;
                        }
                        else if (type == 8)
                        {
                            // If the browser is still shifted left and baidu_IsMove is set, it is
                            // moved back to x = 0 once. The flag is then cleared so later visits
                            // leave the position alone.
                            if (wbNotifyManager.Left < 0 && baidu_IsMove)
                            {
                                wbNotifyManager.Left = 0;
                                baidu_IsMove = false;
                            }
                            // The account name, password and code are read from the stored account
                            // data. The code is kept in baidu_Code, while the name and password go
                            // into the page query below.
                            baidu_InputUserName = GetBaiduInfo(11128);
                            baidu_InputPassword = GetBaiduInfo(11129);
                            baidu_Code = GetBaiduInfo(11133);
                            // Each free-text value is escaped with Uri.EscapeDataString, so
                            // characters such as '&' or '@' cannot break the query. A null email
                            // is sent as an empty value.
                            url = siteUrl + "/Admin/VisitSatistics/FlowStatisticsCode.aspx?bdEmail=" + Uri.EscapeDataString(PublicValue.currentLoginedUser.email ?? "") + "&bdUserID=" + bd_userId + "&bdSiteID=" + bd_siteid + "&bdName=" + Uri.EscapeDataString(baidu_InputUserName) + "&bdPassWord=" + Uri.EscapeDataString(baidu_InputPassword);
                        }
                    }
                    else
                    {
                        // Tags 2 to 4 use the section's time page with the period as a flag. For
                        // example, Tag 3 gives "<user>/trend/time?siteId=<id>&flag=yesterday".
                        // Other Tags use "<section>/<page>?siteId=<id>".
                        url = "http://tongji.baidu.com/web/" + bd_userId + "/";
                        switch (type)
                        {
                            
                            case 2:
                            case 3:
                            case 4:
                                url = url + k1 + "/time?siteId=" + bd_siteid + "&flag=" + k2;
                                break;
                            default:
                                url = url + k1 + "/" + k2 + "?siteId=" + bd_siteid;
                                break;
                        }
                    }

                }
                else
                {
                    // The not-logged-in case opens the login page with the timestamp appended.
                    url = "http://tongji.baidu.com/web/welcome/login?eims=" + t3;
                }
            }
            else
            {
                // Tag 0 is reachable only from a top-level label, because submenu labels return in
                // the switch. It opens the statistics opening page on siteUrl and moves the
                // browser back to x = 0.
                url = siteUrl + "/Admin/VisitSatistics/OpenBaiduStatistics.aspx";
                wbNotifyManager.Left = 0;
            }
            // The label is highlighted whenever this point is reached, even if no URL was built.
            // Navigation happens only for a non-empty URL.
            ActiveBaiduMenu(btn);
            if (!String.IsNullOrEmpty(url))
            {
                wbNotifyManager.Navigate(url);
            }
        }

        #endregion

        #region EIMS统计菜单

        /// <summary>
        /// EIMS统计
        /// </summary>
        /// <param name="btn"></param>
        private void BrowseVisited(Label btn)
        {
            // Maps the label's Tag to a report group and report name. Tag 6 and any value outside
            // 1 to 24 return without a message, highlight or navigation.
            int type = Shove._Convert.StrToInt(btn.Tag.ToString(), 0);
            string key1 = string.Empty;
            string key2 = string.Empty;
            string t3 = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            #region EIMS筛选指标
            switch (type)
            {
                case 1:
                    key1 = "area";
                    key2 = "area";
                    break;
                case 2:
                    key1 = "area";
                    key2 = "time";
                    break;
                case 3:
                    key1 = "device";
                    key2 = "os";
                    break;
                case 4:
                    key1 = "device";
                    key2 = "browser";
                    break;
                case 5:
                    key1 = "device";
                    key2 = "screen";
                    break;
                case 6:
                    return;
                case 7:
                    key1 = "device";
                    key2 = "device";
                    break;
                case 8:
                    key1 = "from";
                    key2 = "site";
                    break;
                case 9:
                    key1 = "from";
                    key2 = "search_engine";
                    break;
                case 10:
                    key1 = "from";
                    key2 = "keyword";
                    break;
                case 11:
                    key1 = "content";
                    key2 = "hot";
                    break;
                case 12:
                    key1 = "content";
                    key2 = "target";
                    break;
                case 13:
                    key1 = "content";
                    key2 = "jump";
                    break;
                case 14:
                    key1 = "content";
                    key2 = "speed";
                    break;
                case 15:
                    key1 = "content";
                    key2 = "recently_target";
                    break;
                case 16:
                    key1 = "content";
                    key2 = "stay";
                    break;
                case 17:
                    key1 = "access";
                    key2 = "count";
                    break;
                case 18:
                    key1 = "access";
                    key2 = "repeat";
                    break;
                case 19:
                    key1 = "access";
                    key2 = "pv";
                    break;
                case 20:
                    key1 = "access";
                    key2 = "ip";
                    break;
                case 21:
                    key1 = "access";
                    key2 = "uv";
                    break;
                case 22:
                    key1 = "access";
                    key2 = "stay";
                    break;
                case 23:
                    key1 = "member";
                    key2 = "detail";
                    break;
                case 24:
                    key1 = "member";
                    key2 = "access";
                    break;
                default:
                    return;
            }
            #endregion

            // The current SiteId must convert to a positive integer. An empty string, a
            // non-number, 0 or "-1" all show the select-a-site prompt.
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId) || (Shove._Convert.StrToInt(PublicValue.nowSite.SiteId, -1) <= 0))
            {
                ShoveMessageBox msb = new ShoveMessageBox("请先选择您要统计的站点", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                msb.ShowDialog();
            }
            else
            {
                // The site record is looked up by unify id for the current user. Its CountPassword
                // is required because it is part of the signature below.
                Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    ShoveMessageBox msgbox = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    msgbox.ShowDialog();
                }
                else if (string.IsNullOrEmpty(site.CountPassword))
                {
                    ShoveMessageBox msgbox = new ShoveMessageBox("读取网站统计密码错误", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    msgbox.ShowDialog();
                }
                else
                {
                    string url;
                    // The query carries the report group, report name, timestamp, user id and site
                    // id as t1, t2, t3, eimsid and sid.
                    url = "t1=" + key1 + "&t2=" + key2 + "&t3=" + t3 + "&eimsid=" + PublicValue.currentLoginedUser.ID.ToString() + "&sid=" + PublicValue.nowSite.SiteId;
                    // pwd is an MD5 over the same query values in the order key1, key2, t3, user
                    // id, site id, followed by the site's count password and a fixed salt, encoded
                    // as UTF-8. Changing a query value or the concatenation order changes the
                    // digest.
                    url += "&pwd=" + Shove._Security.Encrypt.MD5(key1 + key2 + t3 + PublicValue.currentLoginedUser.ID.ToString() + PublicValue.nowSite.SiteId + site.CountPassword + "REPORT_SIGN_SALT", System.Text.Encoding.UTF8);
                    ActiveBaiduMenu(btn);
                    // An IsBate app setting that converts to true selects the test report
                    // endpoint. A missing or false setting selects the live one.
                    string url1 = Shove._Convert.StrToBool(System.Configuration.ConfigurationManager.AppSettings["IsBate"], false) ? "http://test-c.stats-report.example/report.do" : "http://c.stats-report.example/report.do";
                    wbNotifyManager.Navigate(url1 + "?" + url);
                }
            }
        }

        #endregion
        
        #region 手机网站

        /// <summary>
        /// 开通手机网站
        /// </summary>
        private void SiteForMobileApply()
        {
            //判断是否已经开通了手机网站
            string select_sql = "SELECT * FROM T_Sites where application_id > 1 and UnifyID='" + this.site.UnifyId.ToString() + "' and (m_on='1' or m_state = '1')";
            // The query looks in T_Sites for rows of this site's UnifyID with application_id above
            // 1 and either m_on or m_state equal to '1'. Any match means the mobile site is
            // already on or pending, and the method returns silently without re-running
            // Initizlize_SSC.
            DataTable result;
            result = SQLiteHelper.GetDataTable(select_sql, PublicValue.currentLoginedUser.ID);
            
            if (result.Rows.Count > 0)//判断是否已开通手机
            {
                return;
            }

            // A failed version check stops the application before any dialog opens.
            if (!SiteHelp.CheckSiteVersion(this.site, this.site.UnifyId, this.site.Name, this.site.DirectoryPath))
            {
                return;
            }

            // The project file is written into DirectoryPath later, so a missing folder is
            // rejected before the dialog opens.
            if (!Directory.Exists(this.site.DirectoryPath))
            {
                MessageBox.Show("站点路径不存在，请先完善站点资料后再开通！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //没有开通手机网站，选择开通
            FrmPopupOpenMobileSite openMobileSite = new FrmPopupOpenMobileSite(this.site);
            // On OK, the chosen domain and style range are copied into the site, with m_State set
            // to 2 and m_On to 0. These values are set before the server request and stay on the
            // site object whatever that request returns.
            if (openMobileSite.ShowDialog() == DialogResult.OK)
            {
                this.site.m_Domain = openMobileSite.m_Domain;
                this.site.m_Style_Range = openMobileSite.m_Style_Range;
                this.site.m_State = 2;
                this.site.m_On = 0;

                //发起一个手机网站开通申请
                string error_message = "";
                // A result of 0 means the application was accepted. Otherwise error_message,
                // filled through ref, is shown to the user.
                int result_value = PublicValue.messageLogics.try_mobilesite(this.site.OwnerId
                  , this.site.UnifyId
                  , this.site.m_Domain
                  , this.site.m_Style_Range
                  , openMobileSite.m_Years
                  , ref error_message);

                if (result_value == 0)
                {
                    //修改站点的 ienproj 文件数据
                    error_message = "";
                    // The project file path is DirectoryPath plus Name plus ".eims", with a
                    // backslash inserted only when the path lacks one. For example, "D:\Sites" and
                    // "Shop" give "D:\Sites\Shop.eims". A write failure shows the error and
                    // returns before the refresh and Initizlize_SSC.
                    if (!this.site.EidtSiteInformation(this.site.DirectoryPath.EndsWith("\\") ? this.site.DirectoryPath + this.site.Name + ".eims" : this.site.DirectoryPath + "\\" + this.site.Name + ".eims", ref error_message))
                    {
                        MessageBox.Show(error_message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    MessageBox.Show("您的手机网站开通申请已收到，请等待审核!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Reloads the current page of the site list so the new mobile state appears.
                    this.GetCurrPageSite(this.currPage);
                }
                else
                {
                    MessageBox.Show(error_message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            // Reached after an OK or a cancelled dialog, but not after the early returns above.
            AppConfig.Initizlize_SSC();
        }

        /// <summary>
        /// 开启、关闭手机网站
        /// </summary>
        private void SiteForMobileStart()
        {
            string eimsprojpath = "";
            // The dialog opens with the site's current style range, style and on/off state, all
            // passed as strings.
            FrmPopupMobileSiteOnOff openMobileSite = new FrmPopupMobileSiteOnOff(this.site.m_Style_Range, this.site.m_Style.ToString(), this.site.m_On.ToString());
            if (openMobileSite.ShowDialog() == DialogResult.OK)
            {
                string error_message = "";
                // The server is updated first. The local site fields change only when the call
                // returns 0.
                int result_value = PublicValue.messageLogics.set_mobilesite_on_off(this.site.OwnerId
                  , this.site.UnifyId
                  , openMobileSite.m_on
                  , openMobileSite.m_style
                  , ref error_message);

                if (result_value == 0)
                {
                    this.site.m_Style = openMobileSite.m_style;
                    this.site.m_On = openMobileSite.m_on;

                    //修改站点的 ienproj 文件数据
                    eimsprojpath = this.site.DirectoryPath.EndsWith("\\") ? this.site.DirectoryPath + this.site.Name + ".ienproj" : this.site.DirectoryPath + "\\" + this.site.Name + ".ienproj";

                    //更新ienproj文件
                    eimsprojpath = PublicFunction.UpDateProj(eimsprojpath);
                    // The path is built as Directory\Name.ienproj and passed through
                    // PublicFunction.UpDateProj, whose return value is the path actually written.
                    // If the write fails, the method shows the error and returns before the
                    // confirmation, the refresh and Initizlize_SSC.
                    if (!this.site.EidtSiteInformation(eimsprojpath, ref error_message))
                    {
                        MessageBox.Show(error_message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // A non-empty is_change_type means the style was switched, and its text is
                    // shown as the new style. Otherwise the message reports the on or off state
                    // from m_On.
                    if (openMobileSite.is_change_type != "")
                    {
                        ShoveMessageBox msgbox = new ShoveMessageBox("网站名称为：" + this.site.Name + "的手机网站风格已经切换成：" + openMobileSite.is_change_type, "手机网站格式切换成功");
                        msgbox.ShowDialog();
                    }
                    else
                    {
                        ShoveMessageBox msgbox = new ShoveMessageBox("网站名称为：" + this.site.Name + "的手机网站功能" + (this.site.m_On == 1 ? "已开启！" : "已关闭！"), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        msgbox.ShowDialog();
                    }

                    // Refreshes the current list page and then passes the site's unify id and the
                    // user id to ClientSiteDataManager.
                    this.GetCurrPageSite(this.currPage);
                    PublicFunction.ClientSiteDataManager(this.site.UnifyId, PublicValue.currentLoginedUser.ID);

                    // When the site has a URL, its mobile index page is requested with the new
                    // style and state in the query. The request runs on a thread-pool thread so
                    // the dialog flow does not wait for it. The response body is ignored.
                    if (!string.IsNullOrEmpty(this.site.Url))
                    {
                        string notifyUrl = "http://" + this.site.Url + "/m/index.aspx?m_style=" + this.site.m_Style.ToString() + "&m_on=" + this.site.m_On.ToString();
                        ThreadPool.QueueUserWorkItem(delegate
                        {
                        HttpWebRequest request = null;
                        HttpWebResponse response = null;
                        try
                        {
                            request = (HttpWebRequest)WebRequest.Create(notifyUrl);
                            request.UserAgent = "www.useragent.example";
                            request.Timeout = 3000000;
                            // With AllowAutoRedirect off, a redirect from the site is not
                            // followed.
                            request.AllowAutoRedirect = false;
                            response = (HttpWebResponse)request.GetResponse();
                        }
                        catch (WebException ex)
                        {
                            // An error reply still holds a response, which is closed here, just as
                            // the finally block closes a successful one.
                            if (ex.Response != null)
                            {
                                ex.Response.Close();
                            }
                        }
                        catch
                        { }
                        finally
                        {
                            if (response != null)
                            {
                                response.Close();
                            }
                        }
                        });
                    }
                }
                else
                {
                    // A non-zero server result shows error_message. The early return below skips
                    // Initizlize_SSC on this path.
                    ShoveMessageBox msgbox = new ShoveMessageBox(error_message, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    msgbox.ShowDialog();
                    return;
                }
            }
            // Reached after a successful toggle or a cancelled dialog.
            AppConfig.Initizlize_SSC();
        }

        #endregion

        #region 切换网站查看类型

        /// <summary>
        /// 切换网站查看类型
        /// </summary>
        /// <param name="curr_type"></param>
        private void ShowSites(int curr_type)
        {
            // Every call starts by hiding the grid and the browser, clearing key and hiding
            // Delete. Only type 1 (the user's own sites) shows Delete again. Types outside 1, 3,
            // 4, 5 and 7 keep the existing title.
            dgv.Visible = false;
            wbNotifyManager.Visible = false;
            key = "";
            btnDelete.Visible = false;
            //用于存储查看类型
            if (curr_type == 1)
            {
                label_wintype.Text = "我的网站";
                btnDelete.Visible = true;
            }
            else if (curr_type == 3)
            {
                label_wintype.Text = "我使用的网站";
            }
            else if (curr_type == 4)
            {
                label_wintype.Text = "我家族的网站";
            }
            else if (curr_type == 5)
            {
                //如果是网站统计
                Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                // Type 5 loads the current site, using -1 when SiteId does not convert. A null
                // site shows an error and returns before currPage and currType change, so the
                // previous view stays in effect.
                if (site == null)
                {
                    ShoveMessageBox msgbox = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    msgbox.ShowDialog();
                    return;
                }
                // The statistics title is the site's company name followed by the visitor analysis
                // suffix.
                label_wintype.Text = site.Company + "网站访客分析";
            }
            else if (curr_type == 7)
            {
                label_wintype.Text = "消息管理";
            }

            // currType must be set before InitPageTools, because InitPageTools uses it to choose
            // the pager layout and search mode.
            currPage = 1;
            currType = curr_type;

            // 载入网站列表
            this.GetCurrPageSite(1);
            //检索
            InitPageTools();

            // These settings run after InitPageTools, so they replace the pager row height and
            // pager visibility it chose. Type 5 collapses pager row 2 to 0 and shows the browser.
            // Every other type shows the grid with a 30-pixel pager row.
            if (curr_type == 5)
            {
                wbNotifyManager.Visible = true;
                dgv.Visible = false;
                rightgrid.RowStyles[2].Height = 0;
                plPager.Visible = false;
            }
            else
            {
                dgv.Visible = true;
                rightgrid.RowStyles[2].Height = 30;
                plPager.Visible = true;
            }
        }

        #endregion

        #region 页面跳转

        /// <summary>
        ///控制跳转页
        /// </summary>
        private void InitPageTools()
        {
            // The pager row starts at 30 pixels. Type 5 leaves it unchanged, and type 7 shrinks it
            // to 1 pixel without loading any site list.
            rightgrid.RowStyles[2].Height = 30;
            if (currType == 5)
            {
            }
            else if (currType == 7)
            {
                rightgrid.RowStyles[2].Height = 1;
            }
            else
            {
                string type = string.Empty;
                // The search text counts only when a search type is selected. When the box still
                // shows the prompt built from that type's name, the keyword becomes empty.
                string k = tbKey.Text.Trim();

                if (cb_SearchType.SelectedIndex >= 0)
                {
                    type = cb_SearchType.Text.Trim();
                    if (k == ("请输入" + type))
                    {
                        k = string.Empty;
                    }
                }
                else
                {
                    k = string.Empty;
                }

                // Maps the view type to the site list mode: 1 gives 1, 3 gives 2 and 4 gives 3.
                // Any other type keeps the default of 1.
                short ss_mode = 1;
                if (currType == 1)
                {
                    ss_mode = 1;
                }
                else if (currType == 3)
                {
                    ss_mode = 2;
                }
                else if (currType == 4)
                {
                    ss_mode = 3;
                }

                ClientBusinessLogic logic = new ClientBusinessLogic();
                // The full matching list is fetched here with both trailing arguments 0, and only
                // its row count is used to size the pager.
                DataTable record = logic.Client_Get_SiteAnalyses_SiteList(PublicValue.currentLoginedUser.ID, ss_mode, type, k, 0, 0);
                if (record == null || record.Rows.Count <= 0)
                {
                    plPager.Visible = false;
                    rightgrid.RowStyles[2].Height = 1;
                }
                else
                {
                    // 清除以前的数据记录载入新数据
                    cbPages.Items.Clear();
                    // Pages hold 19 rows, and the page count rounds up. For example, 38 rows give
                    // 2 pages, while 39 rows give 38 / 19 + 1 = 3.
                    totalPages = record.Rows.Count % 19 == 0 ? record.Rows.Count / 19 : record.Rows.Count / 19 + 1;

                    // A single page hides the pager and shrinks its row to 1 pixel. Two or more
                    // pages show it at 30 pixels.
                    if (totalPages < 2)
                    {
                        plPager.Visible = false;
                        rightgrid.RowStyles[2].Height = 1;
                    }
                    else
                    {
                        plPager.Visible = true;
                        rightgrid.RowStyles[2].Height = 30;
                    }

                    // The page combo is filled with items 1 to totalPages, each using the page
                    // number as both text and value, and the first page is then selected.
                    System.Web.UI.WebControls.ListItem litem;
                    for (int i = 1; i <= totalPages; i++)
                    {
                        litem = new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString());
                        cbPages.Items.Add(litem);
                    }

                    cbPages.SelectedIndex = 0;

                    // Titles that already end in a count are cut at the first "(" and given the
                    // new count. For example, "...(12个)" becomes "...(15个)" when 15 rows match.
                    // Titles without a count simply get the suffix appended.
                    if (label_wintype.Text.Contains("个)"))
                    {
                        label_wintype.Text = label_wintype.Text.Substring(0, label_wintype.Text.IndexOf("(")) + "(" + record.Rows.Count.ToString() + "个)";
                    }
                    else
                    {
                        label_wintype.Text += "(" + record.Rows.Count.ToString() + "个)";
                    }

                    // The total label shows the number of pages, not the number of rows.
                    lblTotal.Text = totalPages.ToString();
                }
            }
        }

        #endregion
    }
}
