/*
 * Drives the statistics side of the site-analysis window. Menu label clicks pick a traffic report,
 * build its address and load it into the embedded browser wbNotifyManager. Other handlers apply
 * for or switch a site's mobile version and lay out the right-hand site list with paging.
 * BaiduVisitedCount_Click toggles the submenu panels, then calls ShowSites(5) to title the panel
 * and show the browser before BaiduBrowerVisited navigates. ShowSites resets currPage and
 * currType, which GetCurrPageSite and InitPageTools then read. The two mobile handlers change the
 * form's shared site field and redraw the list with GetCurrPageSite(currPage).
 */
using SolteVex.MessageClient;
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using SolteVex;

namespace SolteVex
{
    #region 网页端分析
    public partial class FrmSiteAnalysis
    {
        #region 百度网站分析
        /// <summary>
        /// 百度网站访问次数
        /// </summary>
        private void BaiduVisitedCount_Click(object sender, EventArgs e)
        {
            // Any exception inside this block is swallowed. The early returns inside it leave the
            // method before the browser is hidden at the end.
            try
            {
                // The sender is cast to a Label nested two levels deep. Its grandparent's name
                // tells a top-level menu label from a submenu item, and its parent's name picks
                // which submenu panel to open.
                Label btn = (Label)sender;
                // For top-level menu clicks, the code shows the loading indicator and highlights
                // the menu. It then collapses all six submenu panels and clears every panel's Tag
                // before reopening the one that was clicked.
                if (btn.Parent.Parent.Name == "leftlayout_baiduvisited")
                {
                    webLoading.Visible = true;
                    // Invoke runs ActiveBaiduMenu(btn) synchronously on the UI thread.
                    baidu_clickmenu clickmenu = new baidu_clickmenu(ActiveBaiduMenu);
                    this.Invoke(clickmenu, btn);

                    this.visitedbaidu_trend.Visible = false;
                    this.visitedbaidu_from.Visible = false;
                    this.visitedbaidu_page.Visible = false;
                    this.visitedbaidu_customer.Visible = false;
                    this.visitedbaidu_customized.Visible = false;
                    this.visitedbaidu_optimize.Visible = false;

                    // Tag works as the active marker. Because every panel is cleared here and only
                    // the matched one is set to "actived" below, at most one panel carries it.
                    this.plvisitedbd_trend.Tag = string.Empty;
                    this.plvisitedbd_from.Tag = string.Empty;
                    this.plvisitedbd_page.Tag = string.Empty;
                    this.plvisitedbd_customer.Tag = string.Empty;
                    this.plvisitedbd_customized.Tag = string.Empty;
                    this.plvisitedbd_optimization.Tag = string.Empty;

                    // Each case shows its submenu with the highlighted background and hides the
                    // loading indicator. When baidu_isLogin is 1 the handler stops there, so a
                    // logged-in top-level click only expands the submenu. Otherwise, or when no
                    // case matches, it goes on to load a report.
                    switch (btn.Parent.Name)
                    {
                        case "plvisitedbd_trend":
                            this.visitedbaidu_trend.Visible = true;
                            this.visitedbaidu_trend.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_trend.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                            { return; }
                            break;
                        case "plvisitedbd_from":
                            this.visitedbaidu_from.Visible = true;
                            this.visitedbaidu_from.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_from.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                            { return; }
                            break;
                        case "plvisitedbd_page":
                            this.visitedbaidu_page.Visible = true;
                            this.visitedbaidu_page.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_page.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                            { return; }
                            break;
                        case "plvisitedbd_customer":
                            this.visitedbaidu_customer.Visible = true;
                            this.visitedbaidu_customer.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_customer.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1) 
                            { return; }
                            break;
                        case "plvisitedbd_customized":
                            this.visitedbaidu_customized.Visible = true;
                            this.visitedbaidu_customized.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_customized.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                            { return; }
                            break;
                        case "plvisitedbd_optimization":
                            this.visitedbaidu_optimize.Visible = true;
                            this.visitedbaidu_optimize.BackgroundImage = global::SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                            this.plvisitedbd_optimization.Tag = "actived";
                            this.webLoading.Visible = false;
                            if (baidu_isLogin == 1)
                            { return; }
                            break;
                    }
                }
               
                // A site must be selected. An empty id or "-1" counts as none.
                if (PublicValue.nowSite.SiteId == "" || PublicValue.nowSite.SiteId == "-1")
                {
                    MessageBox.Show("请先选择站点!");
                    return;
                }
                ImageType = 3;
                baidu_clickshowsites methodsite = new baidu_clickshowsites(ShowSites);
                // Mode 5 makes ShowSites look up the current site, title the panel with its
                // company name, and show the browser instead of the grid.
                this.Invoke(methodsite, 5);
                // Loads the report for the clicked label. It then records the parent panel name as
                // activeMenu.
                BaiduBrowerVisited(btn);
                activeMenu = btn.Parent.Name;
                // Shifting the browser 150 pixels left and widening it by the same amount keeps
                // its right edge at form width − menu width − 2. For example, a form width of 1000
                // and a menu width of 200 give a width of 948, spanning −150 to 798.
                wbNotifyManager.Left = -150;
                wbNotifyManager.Width = this.Width - plLeftMenu.Width - wbNotifyManager.Left-2;
            }
            catch { }
            // Runs only when the try block completes or throws. Any return inside it skips this
            // line.
            this.wbNotifyManager.Visible = false;
        }

        /// <summary>
        /// 浏览访客统计
        /// </summary>
        private void BaiduBrowerVisited(Label btn)
        {           
            // The label's Tag holds the report number, and a non-numeric tag parses as 0. A 0 on a
            // top-level label leads to the opening page below, while a 0 on a submenu item hits
            // the default case and returns.
            int lable_tag = Shove._Convert.StrToInt(btn.Tag.ToString(), 0);
            // These defaults serve top-level labels, which skip the switch.
            string parent = "overview";
            string code = "sole";
            string datetime = DateTime.Now.ToString("yyyyMMddHHmmss");
            string url = string.Empty;
            if (btn.Parent.Parent.Name != "leftlayout_baiduvisited")
            {
                // Submenu items map their tag to a report group (parent) and report name (code),
                // both used in the address. For example, tag 9 gives visit/toppage and tag 24
                // gives opt/seo. Tags outside 1–28 return without navigating.
                switch (lable_tag)
                {
                    case 1:
                        parent = "trend";
                        code = "latest";
                        break;
                    case 2:
                        parent = "trend";
                        code = "today";
                        break;
                    case 3:
                        parent = "trend";
                        code = "yesterday";
                        break;
                    case 4:
                        parent = "trend";
                        code = "month";
                        break;
                    case 5:
                        parent = "source";
                        code = "all";
                        break;
                    case 6:
                        parent = "source";
                        code = "engine";
                        break;
                    case 7:
                        parent = "source";
                        code = "searchword";
                        break;
                    case 8:
                        parent = "source";
                        code = "link";
                        break;
                    case 9:
                        parent = "visit";
                        code = "toppage";
                        break;
                    case 10:
                        parent = "visit";
                        code = "topdomain";
                        break;
                    case 11:
                        parent = "visit";
                        code = "landingpage";
                        break;
                    case 12:
                        parent = "custom";
                        code = "pageclk";
                        break;
                    case 13:
                        parent = "custom";
                        code = "flow";
                        break;
                    case 14:
                        parent = "visit";
                        code = "district";
                        break;
                    case 15:
                        parent = "visit";
                        code = "client";
                        break;
                    case 16:
                        parent = "visit";
                        code = "type";
                        break;
                    case 17:
                        parent = "visit";
                        code = "attribute";
                        break;
                    case 18:
                        parent = "visit";
                        code = "character";
                        break;
                    case 19:
                        parent = "custom";
                        code = "subdir";
                        break;
                    case 20:
                        parent = "custom";
                        code = "path";
                        break;
                    case 21:
                        parent = "custom";
                        code = "media";
                        break;
                    case 22:
                        parent = "custom";
                        code = "event_track";
                        break;
                    case 23:
                        parent = "custom";
                        code = "visit";
                        break;
                    case 24:
                        parent = "opt";
                        code = "seo";
                        break;
                    case 25:
                        parent = "opt";
                        code = "searchwordrank";
                        break;
                    case 26:
                        parent = "opt";
                        code = "indexes";
                        break;
                    case 27:
                        parent = "opt";
                        code = "speed";
                        break;
                    case 28:
                        parent = "opt";
                        code = "updown";
                        break;
                    default:
                        return;
                }
            }

            // A non-zero tag loads a report page, or the login page if not logged in. A zero tag
            // opens the account-opening page.
            if (lable_tag != 0)
            {
                if (baidu_isLogin == 1)
                {
                    DControlVisible setVisible = new DControlVisible(ControlVisible);
                    DataTable dt_baidu_Info = null;
                    // baidu_Info is a DataTable of account values looked up by Id. If it isn't
                    // loaded yet, nothing is navigated.
                    if (this.baidu_Info != null)
                    {
                        dt_baidu_Info = this.baidu_Info;
                    }
                    else
                    {
                        return;
                    }
                    int userid = 0;
                    int siteid = 0;
                    if (dt_baidu_Info == null)
                    {
                        this.BeginInvoke(setVisible, new object[] { leftlayout_baiduvisited, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_trend, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_from, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_page, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_customer, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_customized, false });
                        this.BeginInvoke(setVisible, new object[] { visitedbaidu_optimize, false });

                        return;
                    }
                    // The row with Id 11128 is read below as the account user name. Without that
                    // row the method returns.
                    if (dt_baidu_Info.Select("Id=11128").Length == 0)
                    {
                        return;
                    }

                    // GetBaiduInfo returns the value stored under the given Id. The value under
                    // 11131 is parsed as the user id in the address, defaulting to 0.
                    userid = Shove._Convert.StrToInt(GetBaiduInfo(11131), 0);
          
				    int Pos;
					// The siteId already in the browser's current address is preferred over the
					// stored one. The value runs from just after "siteId=" up to the next '&' or
					// the end. For example, "...?siteId=42&x=1" yields 42, and a non-numeric value
					// falls back to the stored value under 11132.
					Pos = wbNotifyManager.Url.ToString().IndexOf("siteId=");
							
					if(Pos > 0)
					{
						string siteIdText = wbNotifyManager.Url.ToString().Substring(Pos + 7);
						int siteIdEnd = siteIdText.IndexOf('&');
						siteid = Shove._Convert.StrToInt(siteIdEnd >= 0 ? siteIdText.Substring(0, siteIdEnd) : siteIdText, Shove._Convert.StrToInt(GetBaiduInfo(11132), 0));
					}
					else
					{
						siteid = Shove._Convert.StrToInt(GetBaiduInfo(11132),0);
					}

                    // Top-level labels with tag 1 open the overview page. Tag 8 opens the local
                    // admin statistics-code page. Any other top-level tag leaves url empty.
                    if (btn.Parent.Parent.Name == "leftlayout_baiduvisited")
                    {
                        if (lable_tag == 1)
                        {
                            url = "http://tongji.baidu.com/web-old/" + userid + "/" + parent + "/" + code + "?siteId=" + siteid;
                        }
                        else if (lable_tag == 8)
                        {
                            // Pulls the browser back to the left edge and clears baidu_IsMove.
                            // Later calls then leave the position alone until that flag is set
                            // again.
                            if (wbNotifyManager.Left < 0 && baidu_IsMove)
                            {
                                wbNotifyManager.Left = 0;
                                baidu_IsMove = false;
                            }
                            baidu_InputUserName = GetBaiduInfo(11128);
                            baidu_InputPassword = GetBaiduInfo(11129);
                            baidu_Code = GetBaiduInfo(11133);
                            // The email, user name and password are passed through
                            // Uri.EscapeDataString so characters such as '&' or '=' in them cannot
                            // split the query string. The numeric ids are appended as they are.
                            url = siteUrl + "/Admin/VisitSatistics/FlowStatisticsCode.aspx?bdEmail=" + Uri.EscapeDataString(PublicValue.currentLoginedUser.email ?? "") + "&bdUserID=" + userid + "&bdSiteID=" + siteid + "&bdName=" + Uri.EscapeDataString(baidu_InputUserName) + "&bdPassWord=" + Uri.EscapeDataString(baidu_InputPassword);
                            
                        }
                    }
                    else
                    {
                        // Tags 2–4 share the time report and pass their period as flag. For
                        // example, tag 3 gives trend/time?siteId=N&flag=yesterday. Other tags put
                        // the code in the path, so tag 9 gives visit/toppage?siteId=N.
                        url = "http://tongji.baidu.com/web-old/" + userid + "/";
                        if (lable_tag == 2 || lable_tag == 3 || lable_tag == 4)
                        {
                            url += parent + "/time?siteId=" + siteid + "&flag=" + code;
                        }
                        else
                        {
                            url += parent + "/" + code + "?siteId=" + siteid;
                        }
                    }


                }
                else
                {
                    // When not logged in, the login page is opened. The yyyyMMddHHmmss timestamp
                    // makes each request address distinct.
                    url = "http://tongji.baidu.com/web-old/welcome/login?eims=" + datetime;
                }
            }
            else
            {
                // Tag 0 opens the page for opening a statistics account and moves the browser back
                // to the left edge.
                url = siteUrl + "/Admin/VisitSatistics/OpenBaiduStatistics.aspx";
                wbNotifyManager.Left = 0;
            }
            // The menu highlight is applied even when no address was built. An empty url, such as
            // a logged-in top-level tag other than 1 or 8, leaves the current page in place.
            ActiveBaiduMenu(btn);
            if (!string.IsNullOrEmpty(url))
            {
                (wbNotifyManager).Navigate(url);
            }
        }
        #endregion

        #region 浏览访客统计
        /// <summary>
        /// 浏览访客统计
        /// </summary>
        private void BrowseVisited(Label btn)
        {
            // Tags 1–24 map to a report group and report name on the report server. Tag 6, unknown
            // tags, and non-numeric tags (which parse as 0) all return without any effect.
            int lable_tag = Shove._Convert.StrToInt(btn.Tag.ToString(), 0);
            string parent = String.Empty;
            string code = String.Empty;
            DateTime m_time = DateTime.Now;
            string datetime = m_time.ToString("yyyyMMddHHmmss");
            switch (lable_tag)
            {
                case 1:
                    parent = "area";
                    code = "area";
                    break;
                case 2:
                    parent = "area";
                    code = "time";
                    break;
                case 3:
                    parent = "device";
                    code = "os";
                    break;
                case 4:
                    parent = "device";
                    code = "browser";
                    break;
                case 5:
                    parent = "device";
                    code = "screen";
                    break;
                case 6:
                    return;
                case 7:
                    parent = "device";
                    code = "device";
                    break;
                case 8:
                    parent = "from";
                    code = "site";
                    break;
                case 9:
                    parent = "from";
                    code = "search_engine";
                    break;
                case 10:
                    parent = "from";
                    code = "keyword";
                    break;
                case 11:
                    parent = "content";
                    code = "hot";
                    break;
                case 12:
                    parent = "content";
                    code = "target";
                    break;
                case 13:
                    parent = "content";
                    code = "jump";
                    break;
                case 14:
                    parent = "content";
                    code = "speed";
                    break;
                case 15:
                    parent = "content";
                    code = "recently_target";
                    break;
                case 16:
                    parent = "content";
                    code = "stay";
                    break;
                case 17:
                    parent = "access";
                    code = "count";
                    break;
                case 18:
                    parent = "access";
                    code = "repeat";
                    break;
                case 19:
                    parent = "access";
                    code = "pv";
                    break;
                case 20:
                    parent = "access";
                    code = "ip";
                    break;
                case 21:
                    parent = "access";
                    code = "uv";
                    break;
                case 22:
                    parent = "access";
                    code = "stay";
                    break;
                case 23:
                    parent = "member";
                    code = "detail";
                    break;
                case 24:
                    parent = "member";
                    code = "access";
                    break;
                default:
                    return;
            }
            // Unlike the click handler, this also rejects ids that don't parse or are zero or
            // negative.
            if (string.IsNullOrEmpty(PublicValue.nowSite.SiteId) || Shove._Convert.StrToInt(PublicValue.nowSite.SiteId, -1) <= 0)
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("请先选择您要统计的站点", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                messageBox.ShowDialog();
                return;
            }

            // The site record is needed for its statistics password, which goes into the request
            // digest below.
            Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0),
                                                            PublicValue.currentLoginedUser.ID);
            if (site == null)
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                messageBox.ShowDialog();
                return;
            }
            if (string.IsNullOrEmpty(site.CountPassword))
            {
                ShoveMessageBox sm = new ShoveMessageBox("读取网站统计密码错误", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                sm.ShowDialog();
                return;
            }
            // The digest is an MD5 hash (UTF-8) of group, report, timestamp, user id, site id, the
            // site's statistics password and a fixed suffix, joined without separators. The query
            // carries every field except the password and suffix, so the receiving side can
            // rebuild the same string. Changing the order or any field changes the digest.
            string pwd_source = parent + code + datetime + PublicValue.currentLoginedUser.ID.ToString() + PublicValue.nowSite.SiteId
                                + site.CountPassword + "SALT_PLACEHOLDER";
            string parameter_data = "t1=" + parent + "&t2=" + code + "&t3=" + datetime + "&eimsid=" + PublicValue.currentLoginedUser.ID.ToString() + "&sid=" + PublicValue.nowSite.SiteId;
            string pwd = Shove._Security.Encrypt.MD5(pwd_source, System.Text.Encoding.UTF8);
            parameter_data += "&pwd=" + pwd;

            // The menu is highlighted before the report page is requested.
            ActiveBaiduMenu(btn);
            
            // The "IsBate" app setting, read as a boolean that is false when missing or
            // unparsable, picks the test report host over the live one. The signed parameters
            // follow the '?'.
            string Url = Shove._Convert.StrToBool(System.Configuration.ConfigurationManager.AppSettings["IsBate"], false) ?
                                "http://test-c.report-host.example/report.do" : "http://c.report-host.example/report.do";
            wbNotifyManager.Navigate(Url + "?" + parameter_data);
        }
        #endregion

        #region 申请手机网站
        /// <summary>
        /// 申请手机网站
        /// </summary>
        private void SiteForMobileApply()
        {
            // Works on the form's site field. If a row for this site with application_id above 1
            // already has the mobile version on or pending (m_on or m_state equal to '1'), the
            // method returns without a message.
            string sql = "SELECT * FROM T_Sites where application_id > 1 and UnifyID='" + site.UnifyId.ToString()
                                                + "' and (m_on='1' or m_state = '1')";
            DataTable dt_me = SQLiteHelper.GetDataTable(sql,PublicValue.currentLoginedUser.ID);
            if (dt_me.Rows.Count > 0)
            {
                return;
            }
            // When the version check fails, the method returns here without further messages.
            if (!SiteHelp.CheckSiteVersion(site,site.UnifyId, site.Name, site.DirectoryPath))
            {
                return;
            }
            // The site directory must exist because the site's .eims file is written there after a
            // successful request.
            if (!System.IO.Directory.Exists(site.DirectoryPath))
            {                
                MessageBox.Show("站点路径不存在，请先完善站点资料后再开通！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The dialog collects the mobile domain, style range and number of years.
            FrmPopupOpenMobileSite mobile = new FrmPopupOpenMobileSite(site);
            if (mobile.ShowDialog() == DialogResult.OK)
            {
                // These fields are set on the shared site before the server call. They are saved
                // to the .eims file only when try_mobilesite returns 0; any other result shows
                // err_msg instead.
                site.m_Domain = mobile.m_Domain;
                site.m_Style_Range = mobile.m_Style_Range;
                site.m_State = 2;
                site.m_On = 0;
                string err_msg = "";
                int flag = PublicValue.messageLogics.try_mobilesite(site.OwnerId, site.UnifyId, site.m_Domain,
                                                    site.m_Style_Range, mobile.m_Years, ref err_msg);
                if (flag == 0)
                {
                    err_msg = "";
                    // The file path is the directory plus name.eims, with a backslash inserted if
                    // the directory lacks a trailing one. For example, "C:\web" and "demo" give
                    // "C:\web\demo.eims".
                    if (!site.EidtSiteInformation(site.DirectoryPath.EndsWith("\\")
                                                       ? site.DirectoryPath + site.Name + ".eims"
                                                       : site.DirectoryPath + "\\" + site.Name + ".eims", ref err_msg))
                    {
                        MessageBox.Show(err_msg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    MessageBox.Show("您的手机网站开通申请已收到，请等待审核!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Redraws the current list page so the new mobile state is shown.
                    GetCurrPageSite(currPage);
                }
                else
                {
                    MessageBox.Show(err_msg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            // Reached whether the dialog was accepted or cancelled. All the earlier returns skip
            // it.
            AppConfig.Initizlize_SSC();
        }
        #endregion

        #region 手机网站开启
        /// <summary>
        /// 手机网站开启
        /// </summary>
        private void SiteForMobileStart()
        {
            string fileProj = "";
            // The switch dialog is seeded with the site's current style range, style and on/off
            // value.
            FrmPopupMobileSiteOnOff m_switch = new FrmPopupMobileSiteOnOff(site.m_Style_Range, site.m_Style.ToString(), site.m_On.ToString());
            if (m_switch.ShowDialog() == DialogResult.OK)
            {
                string err_msg = "";
                // The server is updated first. Only when it returns 0 are the local fields,
                // project file and list refreshed.
                int flag = PublicValue.messageLogics.set_mobilesite_on_off(site.OwnerId, site.UnifyId, m_switch.m_on, m_switch.m_style, ref err_msg);
                if (flag == 0)
                {
                    //更新proj
                    site.m_Style = m_switch.m_style;
                    site.m_On = m_switch.m_on;
                    // Builds directory\name.ienproj the same way as the .eims path. The value
                    // returned by PublicFunction.UpDateProj is the path actually passed to
                    // EidtSiteInformation.
                    fileProj = site.DirectoryPath.EndsWith("\\") ? site.DirectoryPath + site.Name + ".ienproj" : site.DirectoryPath + "\\" + site.Name + ".ienproj";
                    fileProj = PublicFunction.UpDateProj(fileProj);
                    if (!site.EidtSiteInformation(fileProj, ref err_msg))
                    {
                        MessageBox.Show(err_msg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // A non-empty is_change_type names the new style, and the message reports the
                    // style switch. Otherwise the message reports on or off from the new m_On.
                    if (m_switch.is_change_type != "")
                    {
                        ShoveMessageBox sm = new ShoveMessageBox("网站简称为：" + site.Name + "的手机网站风格已经切换成：" + m_switch.is_change_type, "手机网站格式切换成功");
                        sm.ShowDialog();
                    }
                    else
                    {
                        ShoveMessageBox sm = new ShoveMessageBox("网站简称为：" + site.Name + "的手机网站功能" + (site.m_On == 1 ? "已开启！" : "已关闭！"), "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        sm.ShowDialog();
                    }
                    
                    GetCurrPageSite(currPage);

                    PublicFunction.ClientSiteDataManager(site.UnifyId, PublicValue.currentLoginedUser.ID);

                    //修改m_on和m_style时，网站重启生成的menu.js和i_index.js，
                    //当有域名时网站menu.js和i_index.js获取域名下menu.js和i_index.js，
                    //所以同时更改域名下的menu.js和i_index.js。
                    if (!string.IsNullOrEmpty(site.Url))
                    {
                        string notifyUrl = "http://" + site.Url + "/m/index.aspx?m_style=" + site.m_Style.ToString() + "&m_on=" + site.m_On.ToString() + "";
                        // The domain request runs on a thread-pool thread so the dialog flow
                        // doesn't wait on it. Redirects are not followed, the response is closed
                        // at once, and any failure is ignored.
                        System.Threading.ThreadPool.QueueUserWorkItem(delegate
                        {
                        System.Net.HttpWebRequest cUrl = null;
                        try
                        {
                            //修改域名下i_index.js和menu.js
                            cUrl = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(notifyUrl);
                            cUrl.UserAgent = "www.svnhost.cn";
                            cUrl.Timeout = 3000000;
                            cUrl.AllowAutoRedirect = false;
                            System.Net.HttpWebResponse cResponse = (System.Net.HttpWebResponse)cUrl.GetResponse();
                            cResponse.Close();
                        }
                        catch (Exception ex)
                        {  }
                        });
                    }
                }
                else
                {
                    ShoveMessageBox sm = new ShoveMessageBox(err_msg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    sm.ShowDialog();
                    return;
                }
            }
            // Reached after a cancelled dialog or a successful update. The failure paths above
            // return before it.
            AppConfig.Initizlize_SSC();
        }
        #endregion

        #region 右侧区域布局

        /// <summary>
        /// 按网站列表
        /// </summary>
        private void ShowSites(int curr_type)
        {
            // Hides the grid and browser and clears the search key first. curr_type selects the
            // title: 1 also shows the delete button, 3 and 4 are other site lists, 5 is visitor
            // analysis for the selected site, and 7 is messages. Any other value keeps the current
            // title.
            this.dgv.Visible = false;
            this.wbNotifyManager.Visible = false;

            this.key = "";
            btnDelete.Visible = false;
            if (curr_type == 1)
            {
                this.label_wintype.Text = "我的网站";
                btnDelete.Visible = true;
            }
            else if (curr_type == 3)
            {
                this.label_wintype.Text = "我使用的网站";
            }
            else if (curr_type == 4)
            {
                this.label_wintype.Text = "我家族的网站";
            }
            else if (curr_type == 5)
            {
                // If the lookup fails, the method returns before currType changes, with both the
                // grid and the browser still hidden.
                Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
                if (site == null)
                {
                    ShoveMessageBox sm = new ShoveMessageBox("获取网站信息失败，Site为Null", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    sm.ShowDialog();
                    return;
                }
                this.label_wintype.Text = site.Company + "网站访客分析";
            }
            else if (curr_type == 7)
            {
                this.label_wintype.Text = "消息管理";
            }
            // Paging state is reset before GetCurrPageSite(1) and InitPageTools run, since both
            // depend on currType.
            currPage = 1;
            currType = curr_type;
            GetCurrPageSite(1);
            InitPageTools();
            // Type 5 shows only the browser and collapses the pager row to height 0. Other types
            // show the grid and set the pager row to 30 with the pager visible, replacing whatever
            // InitPageTools chose.
            if (curr_type == 5)
            {
                this.wbNotifyManager.Visible = true;
                this.dgv.Visible = false;
                this.rightgrid.RowStyles[2].Height = 0;
                this.plPager.Visible = false;
            }
            else
            {
                this.dgv.Visible = true;
                this.rightgrid.RowStyles[2].Height = 30;
                this.plPager.Visible = true;
            }
            
        }

        private void InitPageTools()
        {
            // Row 2 of rightgrid holds the pager. Type 5 keeps it at 30, and type 7 shrinks it to
            // 1 and skips the site count.
            this.rightgrid.RowStyles[2].Height = 30;
            if (currType == 5)
            {
                return;
            }
            else if (currType == 7)
            {
                this.rightgrid.RowStyles[2].Height = 1;
                return;
            }
            string strSearchType = string.Empty;
            string strKey = tbKey.Text.Trim();
            // The release-state combo's SelectedIndex is passed as the state filter, so it is −1
            // when nothing is selected.
            long state = cb_ReleaseState.SelectedIndex;
            // The search key only counts when a search type is chosen and the box doesn't still
            // hold the hint text "请输入" followed by that type.
            if (cb_SearchType.SelectedIndex >= 0)
            {
                strSearchType = cb_SearchType.Text.Trim();
                if (strKey == "请输入" + strSearchType)
                {
                    strKey = string.Empty;
                }
            }
            else
            {
                strKey = string.Empty;
            }
            // currType 1, 3 and 4 map to list kinds 1, 2 and 3. Any other value keeps 1.
            short typenumb = 1;
            if (currType == 1)
            {
                typenumb = 1;
            }
            else if (currType == 3)
            {
                typenumb = 2;
            }
            else if (currType == 4)
            {
                typenumb = 3;
            }
            Business.ClientBusinessLogic clientBll = new Business.ClientBusinessLogic();

            // The full list is fetched only to count its rows for the pager and title.
            DataTable table = clientBll.Client_Get_SiteAnalyses_SiteList(PublicValue.currentLoginedUser.ID, typenumb,
                                                                   strSearchType, strKey, state, type, 0, 0);
            if (table == null || table.Rows.Count <= 0)
            {
                this.plPager.Visible = false;
                rightgrid.RowStyles[2].Height = 1;
                return;
            }
            
            this.cbPages.Items.Clear();
            // Uses 19 rows per page, rounded up. For example, 38 rows give 2 pages, 39 give 3, and
            // 5 give 1.
            totalPages = table.Rows.Count % 19 == 0 ? table.Rows.Count / 19 : table.Rows.Count / 19 + 1;  //已经设置不出现垂直滚动条
            // A single page hides the pager and shrinks its row to 1.
            if (totalPages < 2)
            {
                this.plPager.Visible = false;
                this.rightgrid.RowStyles[2].Height = 1;
            }
            else
            {
                this.plPager.Visible = true;
                this.rightgrid.RowStyles[2].Height = 30;
            }
            // The page selector is filled with items "1" through totalPages, and the first item is
            // then selected.
            for (int i = 1; i <= totalPages; i++)
            {
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(i.ToString(), i.ToString());
                this.cbPages.Items.Add(li);
            }
            this.cbPages.SelectedIndex = 0;
            // An existing "(n个)" count suffix is replaced by cutting at the first '(', otherwise a
            // suffix is appended. For example, a title ending "(12个)" becomes "(20个)" when the
            // list has 20 rows.
            if (label_wintype.Text.Contains("个)"))
            {
                this.label_wintype.Text = this.label_wintype.Text.Substring(0, this.label_wintype.Text.IndexOf("(")) + "(" + table.Rows.Count.ToString() + "个)";
            }
            else
            {
                this.label_wintype.Text += "(" + table.Rows.Count.ToString() + "个)";
            }

            // lblTotal shows the number of pages, not the number of rows.
            this.lblTotal.Text = totalPages.ToString();
        }
        #endregion
    }
    #endregion
}
