using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UControl.Detail;

namespace SolteVex
{
    /// <summary>
    /// 网站管理窗体的布局：左侧菜单（我的网站、我使用的网站、我家族的网站、百度统计和网站访客分析），
    /// 右侧上方查询栏、中间网站列表（dgv）或网页（wbNotifyManager）、下方翻页。
    /// </summary>
    public partial class FrmSiteAnalysis
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            #region 左侧菜单

            this.plLeftMenu = new Panel();
            this.plLeftMenu.Name = "plLeftMenu";
            this.plLeftMenu.Dock = DockStyle.Left;
            this.plLeftMenu.Width = 200;
            this.plLeftMenu.BackColor = Color.FromArgb(244, 247, 251);
            this.plLeftMenu.BackgroundImage = global::SolteVex.Properties.Resources.client_desk_sub_left_background;

            this.plFirstSiteList = new Panel();
            this.lblFirstSiteList = new Label();
            this.plFirstSiteList.Name = "plFirstSiteList";
            this.plFirstSiteList.Dock = DockStyle.Top;
            this.plFirstSiteList.Height = 32;
            SetMenuLabel(this.lblFirstSiteList, "lblFirstSiteList", "网站管理", null);
            this.lblFirstSiteList.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.plFirstSiteList.Controls.Add(this.lblFirstSiteList);

            this.leftlayout_list = new FlowLayoutPanel();
            this.leftlayout_list.Name = "leftlayout_list";
            this.leftlayout_list.Dock = DockStyle.Fill;
            this.leftlayout_list.AutoScroll = true;
            this.leftlayout_list.FlowDirection = FlowDirection.TopDown;
            this.leftlayout_list.WrapContents = false;
            this.leftlayout_list.BackColor = Color.Transparent;

            // 一级菜单：网站列表
            this.sitelay_list = new Panel();
            this.sitelay_list.Name = "sitelay_list";
            this.sitelay_list.Size = new Size(198, 80);
            this.sitelay_list.Margin = new Padding(1, 0, 1, 0);
            this.sitelay_list.BackColor = Color.Transparent;
            this.plMyOwnedSites = NewMenu(ref this.lblMyOwnedSites, "plMyOwnedSites", "lblMyOwnedSites", "我的网站", "1", new EventHandler(lblMyOwnedSites_Click));
            this.plMyUsedSites = NewMenu(ref this.lblMyUsedSites, "plMyUsedSites", "lblMyUsedSites", "我使用的网站", "2", new EventHandler(lblMyUsedSites_Click));
            this.plMyFamilySites = NewMenu(ref this.lblMyFamilySites, "plMyFamilySites", "lblMyFamilySites", "我家族的网站", "3", new EventHandler(lblMyFamilySites_Click));
            this.plMyOwnedSites.Location = new Point(0, 0);
            this.plMyUsedSites.Location = new Point(0, 27);
            this.plMyFamilySites.Location = new Point(0, 54);
            this.sitelay_list.Controls.Add(this.plMyOwnedSites);
            this.sitelay_list.Controls.Add(this.plMyUsedSites);
            this.sitelay_list.Controls.Add(this.plMyFamilySites);

            // 消息管理（有应用权限时）
            this.plNotifyManager = NewMenu(ref this.lbNotifyManager, "plNotifyManager", "lbNotifyManager", "消息管理", "7", new EventHandler(lbNotifyManager_Click));
            this.plNotifyManager.Visible = false;

            // 一级菜单：网站访问分析
            this.panel10 = NewMenu(ref this.lblSpeedAnalysis, "panel10", "lblSpeedAnalysis", "网站访问分析", "0", null);
            this.lblSpeedAnalysis.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);

            // 百度统计菜单（二级、三级）
            this.leftlayout_baiduvisited = NewFlow("leftlayout_baiduvisited");
            this.plStart = NewMenu(ref this.label69, "plStart", "label69", "开通百度统计", "0", new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_survey = NewMenu(ref this.label38, "plvisitedbd_survey", "label38", "网站概况", "1", new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_trend = NewMenu(ref this.lblTrend, "plvisitedbd_trend", "lblTrend", "趋势分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_trend = NewSubMenu("visitedbaidu_trend", 1,
                new Panel[] { this.panel6 = new Panel(), this.panel7 = new Panel(), this.panel8 = new Panel(), this.panel9 = new Panel() },
                new Label[] { this.label10 = new Label(), this.label11 = new Label(), this.label3 = new Label(), this.label6 = new Label() },
                new string[] { "实时访客", "今日统计", "昨日统计", "最近30天" }, new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_from = NewMenu(ref this.label7, "plvisitedbd_from", "label7", "来源分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_from = NewSubMenu("visitedbaidu_from", 5,
                new Panel[] { this.panel12 = new Panel(), this.panel13 = new Panel(), this.panel14 = new Panel(), this.panel15 = new Panel() },
                new Label[] { this.label12 = new Label(), this.label13 = new Label(), this.label14 = new Label(), this.label15 = new Label() },
                new string[] { "全部来源", "搜索引擎", "搜索词", "外部链接" }, new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_page = NewMenu(ref this.label8, "plvisitedbd_page", "label8", "页面分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_page = NewSubMenu("visitedbaidu_page", 9,
                new Panel[] { this.panel17 = new Panel(), this.panel18 = new Panel(), this.panel19 = new Panel(), this.panel20 = new Panel(), this.panel21 = new Panel() },
                new Label[] { this.label9 = new Label(), this.label16 = new Label(), this.label17 = new Label(), this.label18 = new Label(), this.label19 = new Label() },
                new string[] { "受访页面", "入口页面", "受访域名", "页面点击图", "页面上下游" }, new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_customer = NewMenu(ref this.label20, "plvisitedbd_customer", "label20", "访客分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_customer = NewSubMenu("visitedbaidu_customer", 14,
                new Panel[] { this.panel23 = new Panel(), this.panel24 = new Panel(), this.panel25 = new Panel(), this.panel26 = new Panel(), this.panel27 = new Panel() },
                new Label[] { this.label21 = new Label(), this.label22 = new Label(), this.label23 = new Label(), this.label24 = new Label(), this.label25 = new Label() },
                new string[] { "地域分布", "系统环境", "新老访客", "访客属性", "忠诚度" }, new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_customized = NewMenu(ref this.label26, "plvisitedbd_customized", "label26", "定制分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_customized = NewSubMenu("visitedbaidu_customized", 19,
                new Panel[] { this.panel29 = new Panel(), this.panel30 = new Panel(), this.panel31 = new Panel(), this.panel32 = new Panel(), this.panel33 = new Panel() },
                new Label[] { this.label27 = new Label(), this.label28 = new Label(), this.label29 = new Label(), this.label30 = new Label(), this.label31 = new Label() },
                new string[] { "指定广告跟踪", "事件跟踪", "自定义变量", "子目录", "转化路径" }, new EventHandler(BaiduVisitedCount_Click));
            this.plvisitedbd_optimization = NewMenu(ref this.label32, "plvisitedbd_optimization", "label32", "优化分析", "", new EventHandler(BaiduVisitedCount_Click));
            this.visitedbaidu_optimize = NewSubMenu("visitedbaidu_optimize", 24,
                new Panel[] { this.panel35 = new Panel(), this.panel36 = new Panel(), this.panel37 = new Panel(), this.panel38 = new Panel(), this.panel39 = new Panel() },
                new Label[] { this.label33 = new Label(), this.label34 = new Label(), this.label35 = new Label(), this.label36 = new Label(), this.label37 = new Label() },
                new string[] { "搜索词排名", "受访页面优化", "网站速度诊断", "网页索引", "升降榜" }, new EventHandler(BaiduVisitedCount_Click));
            this.plQuickHelp = NewMenu(ref this.label68, "plQuickHelp", "label68", "统计代码", "8", new EventHandler(BaiduVisitedCount_Click));
            this.leftlayout_baiduvisited.Controls.AddRange(new Control[] {
                this.plStart, this.plvisitedbd_survey,
                this.plvisitedbd_trend, this.visitedbaidu_trend,
                this.plvisitedbd_from, this.visitedbaidu_from,
                this.plvisitedbd_page, this.visitedbaidu_page,
                this.plvisitedbd_customer, this.visitedbaidu_customer,
                this.plvisitedbd_customized, this.visitedbaidu_customized,
                this.plvisitedbd_optimization, this.visitedbaidu_optimize,
                this.plQuickHelp });
            for (int i = 0; i < this.leftlayout_baiduvisited.Controls.Count; i++)
            {
                // 开通(0)、概况(1)、统计代码(8) 这三项不随鼠标换背景
                Control c = this.leftlayout_baiduvisited.Controls[i];
                if (c is FlowLayoutPanel) continue;
                string tag = c.Tag.ToString();
                c.TabIndex = tag == "0" || tag == "1" || tag == "8" ? Shove._Convert.StrToInt(tag, 0) : 100 + i;
            }
            this.leftlayout_baiduvisited.Visible = false;

            // 网站访客分析菜单（二级、三级）
            this.leftlayout_visited = NewFlow("leftlayout_visited");
            this.plvisited_area = NewMenu(ref this.lblWebPageSpeed, "plvisited_area", "lblWebPageSpeed", "访客地区", "", new EventHandler(VisitedCount_Click));
            this.visitedsub3_area = NewSubMenu("visitedsub3_area", 1,
                new Panel[] { this.panel11 = new Panel(), this.panel16 = new Panel() },
                new Label[] { this.label39 = new Label(), this.label40 = new Label() },
                new string[] { "地域分布", "时段分布" }, new EventHandler(VisitedCount_Click));
            this.plvisited_device = NewMenu(ref this.label41, "plvisited_device", "label41", "访客终端", "", new EventHandler(VisitedCount_Click));
            this.flowLayoutPanel1 = NewSubMenu("visitedsub3_device", 3,
                new Panel[] { this.panel22 = new Panel(), this.panel28 = new Panel(), this.panel34 = new Panel(), this.panel40 = new Panel(), this.panel41 = new Panel() },
                new Label[] { this.label42 = new Label(), this.label43 = new Label(), this.label44 = new Label(), this.label45 = new Label(), this.label46 = new Label() },
                new string[] { "操作系统", "浏览器", "屏幕分辨率", "其他", "终端设备" }, new EventHandler(VisitedCount_Click));
            this.plvisited_from = NewMenu(ref this.label47, "plvisited_from", "label47", "访问来源", "", new EventHandler(VisitedCount_Click));
            this.visitedsub3_from = NewSubMenu("visitedsub3_from", 8,
                new Panel[] { this.panel42 = new Panel(), this.panel43 = new Panel(), this.panel44 = new Panel() },
                new Label[] { this.label48 = new Label(), this.label49 = new Label(), this.label50 = new Label() },
                new string[] { "来源网站", "搜索引擎", "搜索关键词" }, new EventHandler(VisitedCount_Click));
            this.plvisited_content = NewMenu(ref this.label51, "plvisited_content", "label51", "受访内容", "", new EventHandler(VisitedCount_Click));
            this.visitedsub3_content = NewSubMenu("visitedsub3_content", 11,
                new Panel[] { this.panel45 = new Panel(), this.panel46 = new Panel(), this.panel47 = new Panel(), this.panel48 = new Panel(), this.panel49 = new Panel(), this.panel50 = new Panel() },
                new Label[] { this.label52 = new Label(), this.label53 = new Label(), this.label54 = new Label(), this.label55 = new Label(), this.label56 = new Label(), this.label57 = new Label() },
                new string[] { "热门页面", "受访页面", "跳出页面", "页面速度", "最近受访", "停留时间" }, new EventHandler(VisitedCount_Click));
            this.plvisited_customer = NewMenu(ref this.label58, "plvisited_customer", "label58", "访问统计", "", new EventHandler(VisitedCount_Click));
            this.visitedsub3_customer = NewSubMenu("visitedsub3_customer", 17,
                new Panel[] { this.panel51 = new Panel(), this.panel52 = new Panel(), this.panel53 = new Panel(), this.panel54 = new Panel(), this.panel55 = new Panel(), this.panel56 = new Panel() },
                new Label[] { this.label59 = new Label(), this.label60 = new Label(), this.label61 = new Label(), this.label62 = new Label(), this.label63 = new Label(), this.label64 = new Label() },
                new string[] { "访问次数", "回头访客", "浏览量(PV)", "IP 数", "访客数(UV)", "访问时长" }, new EventHandler(VisitedCount_Click));
            this.plvisited_member = NewMenu(ref this.label65, "plvisited_member", "label65", "会员访问", "", new EventHandler(VisitedCount_Click));
            this.visitedsub3_member = NewSubMenu("visitedsub3_member", 23,
                new Panel[] { this.panel57 = new Panel(), this.panel58 = new Panel() },
                new Label[] { this.label66 = new Label(), this.label67 = new Label() },
                new string[] { "会员明细", "会员访问" }, new EventHandler(VisitedCount_Click));
            this.leftlayout_visited.Controls.AddRange(new Control[] {
                this.plvisited_area, this.visitedsub3_area,
                this.plvisited_device, this.flowLayoutPanel1,
                this.plvisited_from, this.visitedsub3_from,
                this.plvisited_content, this.visitedsub3_content,
                this.plvisited_customer, this.visitedsub3_customer,
                this.plvisited_member, this.visitedsub3_member });
            this.leftlayout_visited.Visible = false;

            this.leftlayout_list.Controls.AddRange(new Control[] { this.sitelay_list, this.plNotifyManager, this.panel10, this.leftlayout_baiduvisited, this.leftlayout_visited });
            this.plLeftMenu.Controls.Add(this.leftlayout_list);
            this.plLeftMenu.Controls.Add(this.plFirstSiteList);

            #endregion

            #region 右侧内容

            this.panel_spline = new Panel();
            this.panel_spline.Name = "panel_spline";
            this.panel_spline.Dock = DockStyle.Left;
            this.panel_spline.Width = 1;
            this.panel_spline.BackColor = Color.FromArgb(210, 218, 228);

            this.panel2 = new Panel();
            this.panel2.Name = "panel2";
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.BackColor = Color.White;

            this.rightgrid = new TableLayoutPanel();
            this.rightgrid.Name = "rightgrid";
            this.rightgrid.Dock = DockStyle.Fill;
            this.rightgrid.ColumnCount = 1;
            this.rightgrid.RowCount = 3;
            this.rightgrid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.rightgrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.rightgrid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.rightgrid.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));

            // 查询栏
            this.plSearch = new Panel();
            this.plSearch.Name = "plSearch";
            this.plSearch.Dock = DockStyle.Fill;
            this.plSearch.Margin = new Padding(0);
            this.label_wintype = new Label();
            this.label_wintype.Name = "label_wintype";
            this.label_wintype.AutoSize = true;
            this.label_wintype.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold);
            this.label_wintype.ForeColor = Color.FromArgb(51, 51, 51);
            this.label_wintype.Location = new Point(10, 16);
            this.label_wintype.Text = "我的网站";
            this.lblTypeName = new Label();
            this.lblTypeName.Name = "lblTypeName";
            this.lblTypeName.Visible = false;
            this.lbSelectName = new Label();
            this.lbSelectName.Name = "lbSelectName";
            this.lbSelectName.Visible = false;
            this.label70 = new Label();
            this.label70.Name = "label70";
            this.label70.Visible = false;
            this.label71 = new Label();
            this.label71.Name = "label71";
            this.label71.Visible = false;
            this.cb_SearchType = new ComboBox();
            this.cb_SearchType.Name = "cb_SearchType";
            this.cb_SearchType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_SearchType.Location = new Point(160, 13);
            this.cb_SearchType.Size = new Size(90, 22);
            this.cb_SearchType.SelectedIndexChanged += new EventHandler(this.cb_SearchType_SelectedIndexChanged);
            this.cb_ReleaseState = new ComboBox();
            this.cb_ReleaseState.Name = "cb_ReleaseState";
            this.cb_ReleaseState.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_ReleaseState.Location = new Point(256, 13);
            this.cb_ReleaseState.Size = new Size(90, 22);
            this.panel3 = new Panel();
            this.panel3.Name = "panel3";
            this.panel3.BorderStyle = BorderStyle.FixedSingle;
            this.panel3.Location = new Point(352, 13);
            this.panel3.Size = new Size(150, 22);
            this.tbKey = new TextBox();
            this.tbKey.Name = "tbKey";
            this.tbKey.BorderStyle = BorderStyle.None;
            this.tbKey.Dock = DockStyle.Fill;
            this.panel3.Controls.Add(this.tbKey);
            this.btnSearch = new WeldeTix();
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "搜索";
            this.btnSearch.Location = new Point(510, 16);
            this.btnSearch.Size = new Size(60, 22);
            this.btnSearch.HandleClick += new EventHandler<EventArgs>(this.btnSearch_Click);
            this.btnDelete = new WeldeTix();
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "删除网站";
            this.btnDelete.Location = new Point(580, 16);
            this.btnDelete.Size = new Size(80, 22);

            // 消息管理的查询栏
            this.pl_app_list = new Panel();
            this.pl_app_list.Name = "pl_app_list";
            this.pl_app_list.Location = new Point(160, 8);
            this.pl_app_list.Size = new Size(560, 34);
            this.pl_app_list.Visible = false;
            this.cb_app_list = new ComboBox();
            this.cb_app_list.Name = "cb_app_list";
            this.cb_app_list.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_app_list.Location = new Point(0, 5);
            this.cb_app_list.Size = new Size(120, 22);
            this.panel5 = new Panel();
            this.panel5.Name = "panel5";
            this.panel5.BorderStyle = BorderStyle.FixedSingle;
            this.panel5.Location = new Point(130, 5);
            this.panel5.Size = new Size(180, 22);
            this.tb_app_notify_name = new TextBox();
            this.tb_app_notify_name.Name = "tb_app_notify_name";
            this.tb_app_notify_name.BorderStyle = BorderStyle.None;
            this.tb_app_notify_name.Dock = DockStyle.Fill;
            this.tb_app_notify_name.Text = "请输入消息标题或内容";
            this.panel5.Controls.Add(this.tb_app_notify_name);
            this.btn_seach = new Button();
            this.btn_seach.Name = "btn_seach";
            this.btn_seach.Text = "查询";
            this.btn_seach.Location = new Point(320, 4);
            this.btn_seach.Size = new Size(60, 24);
            this.btn_add_message = new Button();
            this.btn_add_message.Name = "btn_add_message";
            this.btn_add_message.Text = "发布消息";
            this.btn_add_message.Location = new Point(390, 4);
            this.btn_add_message.Size = new Size(80, 24);
            this.pl_app_list.Controls.AddRange(new Control[] { this.cb_app_list, this.panel5, this.btn_seach, this.btn_add_message });

            this.plSearch.Controls.AddRange(new Control[] { this.label_wintype, this.lblTypeName, this.lbSelectName, this.label70, this.label71,
                this.cb_SearchType, this.cb_ReleaseState, this.panel3, this.btnSearch, this.btnDelete, this.pl_app_list });

            // 网站列表、网页
            this.panel4 = new Panel();
            this.panel4.Name = "panel4";
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Margin = new Padding(0);
            this.dgv = new DataGridView();
            this.dgv.Name = "dgv";
            this.dgv.Dock = DockStyle.Fill;
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AllowUserToResizeRows = false;
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersVisible = false;
            this.dgv.BackgroundColor = Color.White;
            this.dgv.BorderStyle = BorderStyle.None;
            this.dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv.ColumnHeadersHeight = 30;
            this.dgv.RowTemplate.Height = 46;
            this.dgv.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgv_CellPainting);
            this.col1 = new DataGridViewCheckBoxColumn();
            this.col1.Name = "col1";
            this.col1.HeaderText = "选择";
            this.unifyid = NewColumn("UnifyId", "编号", 60, false);
            this.indexno = NewColumn("indexno", "序号", 40, true);
            this.username = NewColumn("username", "网站简称", 80, true);
            this.sitename = NewColumn("sitename", "网站名称", 80, true);
            this.domain = NewColumn("domain", "域名", 80, true);
            this.createtime = NewColumn("createtime", "创建时间", 110, true);
            this.sitestate = NewColumn("sitestate", "手机网站", 60, true);
            this.sitepath = NewColumn("sitepath", "本地文件路径", 60, true);
            this.sitepath.MinimumWidth = 60;
            this.owner = NewColumn("owner", "所有者", 50, true);
            this.option = NewColumn("option", "操作", 225, true);
            this.dgv.Columns.AddRange(new DataGridViewColumn[] { this.unifyid, this.indexno, this.username, this.sitename, this.domain, this.createtime, this.sitestate, this.sitepath, this.owner, this.option });
            this.wbNotifyManager = new WebBrowser();
            this.wbNotifyManager.Name = "wbNotifyManager";
            this.wbNotifyManager.Location = new Point(0, 0);
            this.wbNotifyManager.ScriptErrorsSuppressed = true;
            this.webLoading = new PictureBox();
            this.webLoading.Name = "webLoading";
            this.webLoading.Image = global::SolteVex.Properties.Resources.xubox_loading0;
            this.webLoading.Size = new Size(66, 66);
            this.webLoading.SizeMode = PictureBoxSizeMode.CenterImage;
            this.webLoading.Visible = false;
            this.panel4.Controls.Add(this.webLoading);
            this.panel4.Controls.Add(this.wbNotifyManager);
            this.panel4.Controls.Add(this.dgv);

            // 翻页
            this.plPager = new Panel();
            this.plPager.Name = "plPager";
            this.plPager.Dock = DockStyle.Fill;
            this.plPager.Margin = new Padding(0);
            this.lnkFirst = NewLink("lnkFirst", "首页", "First", 10);
            this.lnkPrev = NewLink("lnkPrev", "上一页", "Prev", 50);
            this.label1 = NewPagerLabel("label1", "第", 100);
            this.cbPages = new ComboBox();
            this.cbPages.Name = "cbPages";
            this.cbPages.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPages.Location = new Point(120, 4);
            this.cbPages.Size = new Size(50, 22);
            this.cbPages.SelectedIndexChanged += new EventHandler(this.cbPages_SelectedIndexChanged);
            this.label2 = NewPagerLabel("label2", "页，共", 175);
            this.lblTotal = NewPagerLabel("lblTotal", "1", 215);
            this.label4 = NewPagerLabel("label4", "页", 240);
            this.lnkNext = NewLink("lnkNext", "下一页", "Next", 265);
            this.lnkLast = NewLink("lnkLast", "末页", "Last", 315);
            this.label5 = NewPagerLabel("label5", "", 355);
            this.plPager.Controls.AddRange(new Control[] { this.lnkFirst, this.lnkPrev, this.label1, this.cbPages, this.label2, this.lblTotal, this.label4, this.lnkNext, this.lnkLast, this.label5 });

            this.rightgrid.Controls.Add(this.plSearch, 0, 0);
            this.rightgrid.Controls.Add(this.panel4, 0, 1);
            this.rightgrid.Controls.Add(this.plPager, 0, 2);
            this.panel2.Controls.Add(this.rightgrid);

            // 未用到的边框面板
            this.panel1 = new Panel();
            this.panel1.Name = "panel1";
            this.panel59 = new Panel();
            this.panel59.Name = "panel59";
            this.panel60 = new Panel();
            this.panel60.Name = "panel60";

            #endregion

            // 
            // FrmSiteAnalysis
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(1000, 560);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel_spline);
            this.Controls.Add(this.plLeftMenu);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmSiteAnalysis";
            this.Text = "网站管理";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 一个菜单项：面板中放一个标签（面板的第一个子控件），面板和标签的 Tag 相同
        /// </summary>
        private Panel NewMenu(ref Label label, string panelName, string labelName, string text, string tag, EventHandler click)
        {
            Panel pl = new Panel();
            pl.Name = panelName;
            pl.Size = new Size(198, 26);
            pl.Margin = new Padding(1, 0, 1, 1);
            pl.BackColor = Color.Transparent;
            pl.BackgroundImageLayout = ImageLayout.Stretch;
            pl.Cursor = Cursors.Hand;
            pl.Tag = tag;
            label = new Label();
            SetMenuLabel(label, labelName, text, click);
            label.Tag = tag;
            pl.Controls.Add(label);
            return pl;
        }

        private void SetMenuLabel(Label label, string name, string text, EventHandler click)
        {
            label.Name = name;
            label.Text = text;
            label.AutoSize = false;
            label.Dock = DockStyle.Fill;
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.FromArgb(51, 51, 51);
            label.Padding = new Padding(24, 0, 0, 0);
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Cursor = Cursors.Hand;
            if (click != null) label.Click += click;
        }

        private FlowLayoutPanel NewFlow(string name)
        {
            FlowLayoutPanel flp = new FlowLayoutPanel();
            flp.Name = name;
            flp.FlowDirection = FlowDirection.TopDown;
            flp.WrapContents = false;
            flp.AutoSize = true;
            flp.Margin = new Padding(0);
            flp.BackColor = Color.Transparent;
            return flp;
        }

        /// <summary>
        /// 三级菜单：各项的 Tag 从 firstTag 起依次编号（访客统计的页面编号）
        /// </summary>
        private FlowLayoutPanel NewSubMenu(string name, int firstTag, Panel[] panels, Label[] labels, string[] texts, EventHandler click)
        {
            FlowLayoutPanel flp = NewFlow(name);
            for (int i = 0; i < panels.Length; i++)
            {
                Panel pl = panels[i];
                pl.Name = name + "_" + (firstTag + i).ToString();
                pl.Size = new Size(198, 24);
                pl.Margin = new Padding(1, 0, 1, 0);
                pl.BackColor = Color.Transparent;
                pl.BackgroundImageLayout = ImageLayout.Stretch;
                pl.Cursor = Cursors.Hand;
                pl.Tag = (firstTag + i).ToString();
                SetMenuLabel(labels[i], pl.Name + "_label", texts[i], click);
                labels[i].Padding = new Padding(40, 0, 0, 0);
                labels[i].Tag = pl.Tag;
                pl.Controls.Add(labels[i]);
                flp.Controls.Add(pl);
            }
            flp.Visible = false;
            return flp;
        }

        private DataGridViewTextBoxColumn NewColumn(string name, string header, int width, bool visible)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.HeaderText = header;
            col.Width = width;
            col.Visible = visible;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            return col;
        }

        private LinkLabel NewLink(string name, string text, string tag, int left)
        {
            LinkLabel lnk = new LinkLabel();
            lnk.Name = name;
            lnk.Text = text;
            lnk.Tag = tag;
            lnk.AutoSize = true;
            lnk.Location = new Point(left, 8);
            lnk.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkFirst_LinkClicked);
            return lnk;
        }

        private Label NewPagerLabel(string name, string text, int left)
        {
            Label lb = new Label();
            lb.Name = name;
            lb.Text = text;
            lb.AutoSize = true;
            lb.Location = new Point(left, 8);
            return lb;
        }
    }
}
