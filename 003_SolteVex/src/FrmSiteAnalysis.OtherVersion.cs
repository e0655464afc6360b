/*
 * Builds the site-analysis window. The constructor fills the search-type and application lists,
 * wires hover handlers onto the left menu, highlights the owned-sites entry and loads the first
 * page of sites. The Load handler then attaches the grid, text-box and embedded-browser events.
 * The left menu is a tree of panels, each with a label as its first child, grouped under
 * sitelay_list, leftlayout_visited, leftlayout_baiduvisited and their nested flow panels. The
 * hover handlers choose background images from the container's Name and the item's Tag, and the
 * shared activeMenu field tells them which panel keeps its highlight when the pointer leaves.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.UCommon.Helper;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Threading;
using Shove.Database;
using Shove;
using Shove._IO;
using Shove._IO.File;
using Shove._Web;
using Shove._Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using SolteVex.UControl;
using SolteVex.UControl.Detail;
using SolteVex.UCommon;
using _68BSSWebDB;
using SolteVex.Properties;
using BrareLin;
using TelviRen;
using SolteVex.Web.UI.Management;
using SolteVex.Web.UI;
using SolteVex.Model;
using SolteVex.Site.Business;

namespace SolteVex
{
    public partial class FrmSiteAnalysis : Form
    {
        #region 变量定义
        /// <summary>
        /// Desk window handed to the constructor and kept for the rest of the class.
        /// </summary>
        private FrmApplicationDesk Frm_ApplicationDesk;

        /// <summary>
        /// Paging starts on page 1 with no pages counted yet.
        /// </summary>
        int currPage = 1;
        int totalPages = 0;
        /// <summary>
        /// Search state starts with an empty key; currType starts at 1, the same value the
        /// constructor gives the first search-type item.
        /// </summary>
        string key = "";
        int currType = 1;

        /// <summary>
        /// Right-click menu built in the constructor, with copy, paste and cut items wired to
        /// OnCopy, OnPaste and OnCut.
        /// </summary>
        ContextMenuStrip cms = null;
        Model.Sites site = null;

        /// <summary>
        /// new Color() is the default struct value, so this equals Color.Empty: no name and all
        /// channels zero.
        /// </summary>
        Color defaultColor = new Color();

        /// <summary>
        /// Name of the menu panel that counts as active. The mouse-out handlers compare it with a
        /// panel's Name to decide whether that panel keeps the highlight image instead of losing
        /// its background.
        /// </summary>
        string activeMenu = string.Empty;

        /// <summary>
        /// Set only by CheckCurrentUserCompetences: true when the current user has at least one
        /// enabled application row, false otherwise.
        /// </summary>
        bool is_notify_Competence = false;

        /// <summary>
        /// Reset to 0 by the constructor before the first menu is highlighted and the first site
        /// page is shown.
        /// </summary>
        int ImageType = 0;

        string baidu_Code = string.Empty;
        int baidu_isLogin = 0;
        /// <summary>
        /// Starts at 1, and the constructor leaves it unchanged.
        /// </summary>
        int baidu_Way = 1;
        bool baidu_IsMove = false;

        string siteUrl = string.Empty;

        string baidu_InputUserName = string.Empty;
        string baidu_InputPassword = string.Empty;

        /// <summary>
        /// Starts null, and baidu_IsAdd starts false.
        /// </summary>
        DataTable baidu_Info = null;
        bool baidu_IsAdd = false;
        string errorUrl = "";

        /// <summary>
        /// Created together with the form, so it exists before the constructor body runs.
        /// </summary>
        SiteOptionHelp SiteHelp = new SiteOptionHelp();
        Thread initMenu = null;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel plFirstSiteList;
        private System.Windows.Forms.Label lblFirstSiteList;
        private System.Windows.Forms.TableLayoutPanel rightgrid;
        private System.Windows.Forms.Panel plPager;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbPages;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lnkFirst;
        private System.Windows.Forms.LinkLabel lnkPrev;
        private System.Windows.Forms.LinkLabel lnkNext;
        private System.Windows.Forms.LinkLabel lnkLast;
        private System.Windows.Forms.Panel plSearch;
        private System.Windows.Forms.ComboBox cb_SearchType;
        public System.Windows.Forms.Label lblTypeName;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox tbKey;
        private System.Windows.Forms.Panel pl_app_list;
        private System.Windows.Forms.Button btn_add_message;
        private System.Windows.Forms.Button btn_seach;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TextBox tb_app_notify_name;
        private System.Windows.Forms.ComboBox cb_app_list;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Loading image; wbNotifyManager_Resize places it at the centre of the area to the right
        /// of the left menu.
        /// </summary>
        internal System.Windows.Forms.PictureBox webLoading;
        /// <summary>
        /// Embedded browser, hidden and without its own context menu at start. Its size follows
        /// panel4 through Panel4_Resize, and its width follows the form through
        /// FrmSiteAnalysis_Resize.
        /// </summary>
        private System.Windows.Forms.WebBrowser wbNotifyManager;
        private System.Windows.Forms.DataGridView dgv;
        private System.Windows.Forms.Panel plLeftMenu;
        private System.Windows.Forms.FlowLayoutPanel leftlayout_list;
        private System.Windows.Forms.Panel plMyOwnedSites;
        private System.Windows.Forms.Label lblMyOwnedSites;
        private System.Windows.Forms.Panel plMyUsedSites;
        private System.Windows.Forms.Label lblMyUsedSites;
        private System.Windows.Forms.Panel plMyFamilySites;
        private System.Windows.Forms.Label lblMyFamilySites;
        private System.Windows.Forms.Panel plNotifyManager;
        private System.Windows.Forms.Label lbNotifyManager;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label lblSpeedAnalysis;
        private System.Windows.Forms.Panel plStart;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Panel plvisitedbd_survey;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Panel plvisitedbd_trend;
        private System.Windows.Forms.Label lblTrend;
        private System.Windows.Forms.Panel plvisitedbd_from;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel plvisitedbd_page;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel plvisitedbd_customer;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Panel plvisitedbd_customized;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Panel plvisitedbd_optimization;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel plQuickHelp;
        private System.Windows.Forms.Label label68;
        /// <summary>
        /// Flow container for the visit menu. InitMenuEvent and ActiveMenu treat its Panel children
        /// as second-level items and its FlowLayoutPanel children as groups of third-level items.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel leftlayout_visited;
        private System.Windows.Forms.Panel plvisited_area;
        private System.Windows.Forms.Label lblWebPageSpeed;
        private System.Windows.Forms.FlowLayoutPanel visitedsub3_area;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Panel plvisited_device;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel22;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Panel panel28;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Panel panel34;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Panel panel40;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Panel panel41;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Panel plvisited_from;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.FlowLayoutPanel visitedsub3_from;
        private System.Windows.Forms.Panel panel42;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Panel panel43;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Panel panel44;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Panel plvisited_content;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.FlowLayoutPanel visitedsub3_content;
        private System.Windows.Forms.Panel panel45;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Panel panel46;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Panel panel47;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Panel panel48;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Panel panel49;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Panel panel50;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Panel plvisited_customer;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.FlowLayoutPanel visitedsub3_customer;
        private System.Windows.Forms.Panel panel51;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.Panel panel52;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Panel panel53;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Panel panel54;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Panel panel55;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Panel panel56;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.Panel plvisited_member;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.FlowLayoutPanel visitedsub3_member;
        private System.Windows.Forms.Panel panel57;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Panel panel58;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel59;
        private System.Windows.Forms.Panel panel60;
        /// <summary>
        /// Custom button that raises HandleClick rather than Click; the constructor hooks that
        /// event and hides the button.
        /// </summary>
        private SolteVex.UControl.Detail.WeldeTix btnDelete;
        private SolteVex.UControl.Detail.WeldeTix btnSearch;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col1;
        private System.Windows.Forms.DataGridViewTextBoxColumn unifyid;
        private System.Windows.Forms.DataGridViewTextBoxColumn indexno;
        private System.Windows.Forms.DataGridViewTextBoxColumn username;
        private System.Windows.Forms.DataGridViewTextBoxColumn sitename;
        private System.Windows.Forms.DataGridViewTextBoxColumn domain;
        private System.Windows.Forms.DataGridViewTextBoxColumn createtime;
        private System.Windows.Forms.DataGridViewTextBoxColumn sitestate;
        private System.Windows.Forms.DataGridViewTextBoxColumn sitepath;
        private System.Windows.Forms.DataGridViewTextBoxColumn owner;
        private System.Windows.Forms.DataGridViewTextBoxColumn option;
        private System.Windows.Forms.Panel panel_spline;
        private System.Windows.Forms.Label lbSelectName;
        public System.Windows.Forms.Label label_wintype;
        /// <summary>
        /// Top-level menu container. Every child panel must have at least one child control,
        /// because the hover wiring indexes Controls[0] without a check.
        /// </summary>
        private System.Windows.Forms.Panel sitelay_list;
        /// <summary>
        /// Flow container for the Baidu visit menu; InitBaiduMenuEvent and ActiveMenu walk its
        /// children.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel leftlayout_baiduvisited;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_trend;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_from;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_page;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Panel panel21;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_customer;
        private System.Windows.Forms.Panel panel23;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Panel panel24;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Panel panel25;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Panel panel26;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel panel27;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_customized;
        private System.Windows.Forms.Panel panel29;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Panel panel30;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Panel panel31;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Panel panel32;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Panel panel33;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.FlowLayoutPanel visitedbaidu_optimize;
        private System.Windows.Forms.Panel panel35;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Panel panel36;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Panel panel37;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Panel panel38;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Panel panel39;
        private System.Windows.Forms.Label label37;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="frm_Application">Frm_ApplicationDesk</param>
        public FrmSiteAnalysis(FrmApplicationDesk frm_Application)
        {
            // Load and Resize are hooked before InitializeComponent, which is harmless because
            // neither event fires until the form is shown or resized.
            this.Load += new EventHandler(FrmSiteAnalysis_Load);
            this.Resize += new EventHandler(FrmSiteAnalysis_Resize);
            Frm_ApplicationDesk = frm_Application;

            //鼠标右键菜单
            cms = new ContextMenuStrip();
            // The context menu is built before InitializeComponent, so it exists before any
            // designer-created control runs.
            cms.Items.Add("复制", Resources.复制, new EventHandler(OnCopy));
            cms.Items.Add("粘贴", Resources.粘贴, new EventHandler(OnPaste));
            cms.Items.Add("剪切", Resources.剪切, new EventHandler(OnCut));

            // Every control reference below needs the designer controls, so this call must stay
            // ahead of them.
            InitializeComponent();
            // Clearing first leaves exactly three search types. Selecting index 0 makes its text
            // the one that the placeholder handlers put after the prompt prefix.
            this.cb_SearchType.Items.Clear();
            this.cb_SearchType.Items.Add(new  ClsItemObject("网站名称", "1"));
            this.cb_SearchType.Items.Add(new ClsItemObject("企业名称", "2"));
            this.cb_SearchType.Items.Add(new ClsItemObject("域名", "3"));
            this.cb_SearchType.SelectedIndex = 0;
            this.btn_seach.Click += new EventHandler(btn_seach_Click);
            this.btn_add_message.Click += new EventHandler(btn_add_message_Click);
            // The delete button hooks its custom HandleClick event and starts hidden, while the
            // grid is shown.
            btnDelete.HandleClick += new EventHandler<EventArgs>(btnDelete_Click);
            btnDelete.Visible = false;
            dgv.Visible = true;

            this.wbNotifyManager.Visible = false;
            this.wbNotifyManager.IsWebBrowserContextMenuEnabled = false;

            // Hooks the Baidu hover handlers onto sitelay_list and leftlayout_baiduvisited. This
            // also hides and auto-sizes the nested FlowLayoutPanel groups before the first
            // highlight is applied.
            InitBaiduMenuEvent();
            //检查当前登陆用户是否有获取消息权限
            CheckCurrentUserCompetences();
            //获取我管理的网站信息
            ImageType = 0;
            // ActiveMenu clears every menu background and then highlights the parent of this
            // label. activeMenu then gets a panel Name, not the label's, because the mouse-out
            // handlers compare it against the panel that raised the event.
            this.ActiveMenu(lblMyOwnedSites);
            activeMenu = "plMyOwnedSites";
            // Loads page 1 only after ImageType and the active-menu state are set.
            ShowSites(1);
            // Runs after the first page is shown, so the family-sites entry and the panels below
            // it are laid out for the user's identity only at this point.
            InitializeLeftbutton();
            InitBaiduMenu();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // ORs one extended-window-style flag into the base creation parameters, keeping
                // every bit the base form already set.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        private void FrmSiteAnalysis_Load(object sender, EventArgs e)
        {
            // Focus goes to the list heading before the text-box focus handlers below are
            // attached.
            this.lblFirstSiteList.Focus();
            // These handlers are attached at Load rather than in the constructor, so they are not
            // active while the constructor loads the first site page.
            this.dgv.MouseMove += new MouseEventHandler(dgv_MouseMove);
            this.dgv.CellClick += new DataGridViewCellEventHandler(dgv_CellClick);
            this.dgv.Resize += new EventHandler(dgv_Resize);
            this.dgv.Paint += new PaintEventHandler(dgv_Paint);
            this.tbKey.GotFocus += new EventHandler(tbKey_GotFocus);
            this.tbKey.LostFocus += new EventHandler(tbKey_LostFocus);
            this.tb_app_notify_name.GotFocus += new EventHandler(tbAppName_GotFocus);
            this.tb_app_notify_name.LostFocus += new EventHandler(tbAppName_LostFocus);
            this.panel4.Resize += new EventHandler(Panel4_Resize);
            // This is a static Control setting, so it turns off the cross-thread access check for
            // every control in the process, not only this form.
            CheckForIllegalCrossThreadCalls = false;

            // Navigation, completion, new-window and progress events of the embedded browser all
            // go to handlers of this class.
            this.wbNotifyManager.Navigating += new WebBrowserNavigatingEventHandler(wbNotifyManager_Navigating);
            this.wbNotifyManager.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbNotifyManager_DocumentCompleted);
            this.wbNotifyManager.Navigated += new WebBrowserNavigatedEventHandler(wbNotifyManager_Navigated);
            this.wbNotifyManager.NewWindow += new System.ComponentModel.CancelEventHandler(wbNotifyManager_NewWindow);
            this.wbNotifyManager.ProgressChanged += new WebBrowserProgressChangedEventHandler(wbNotifyManager_ProgressChanged);

            this.wbNotifyManager.Resize += new EventHandler(wbNotifyManager_Resize);
        }

        private void FrmSiteAnalysis_Resize(object sender, EventArgs e)
        {
            // The browser fills the width right of the left menu, less its own Left offset and 2
            // pixels. Example: form 1000, menu 200, Left 10 gives 1000 - 200 - 10 - 2 = 788.
            wbNotifyManager.Width = this.Width - plLeftMenu.Width - wbNotifyManager.Left - 2;
        }

        private void wbNotifyManager_Resize(object sender, EventArgs e)
        {
            // Any exception here, for example from reaching Document.Body while Left is negative,
            // is swallowed and also skips placing the loading image.
            try
            {
                // Only when the browser sits at a negative Left does the page body get an explicit
                // width, 25 pixels narrower than the control. Example: Width 800 gives
                // "min-width:0px;width:775px".
                if (wbNotifyManager.Left < 0)
                {
                    int newWidth = wbNotifyManager.Width - 25;
                    wbNotifyManager.Document.Body.Style = string.Format("min-width:0px;width:{0}px", newWidth);
                }
                // Centres the loading image in the area right of the menu, offset by 33 pixels on
                // each axis. Example: form 1000, menu 200 gives Left = 800 / 2 - 33 = 367.
                webLoading.Left = (this.Width - plLeftMenu.Width) / 2 - 33;
                webLoading.Top = wbNotifyManager.Height / 2 - 33;
            }
            catch
            { }
        }

        /// <summary>
        /// 检查当前登陆用户是否有获取消息权限
        /// </summary>
        private void CheckCurrentUserCompetences()
        {
            //判断是否有获取通知消息的权限
            is_notify_Competence = false;
            // Reads the enabled applications (state 1, UnifyId above 2) owned by the logged-in
            // user, in their Order. The user ID is formatted straight into the SQL text.
            DataTable dt = SQLiteHelper.GetDataTable(string.Format("select `UnifyId`,`Name` from T_Applications where `UnifyId` > 2 and `state` = 1 and `EimsId` = {0} order by `Order`", PublicValue.currentLoginedUser.ID));
            // A null or empty result leaves the flag false and cb_app_list untouched.
            if (dt == null || dt.Rows.Count < 1) {
                return;
            }
            is_notify_Competence = true;
            foreach (DataRow _row in dt.Rows)
            {
                // The row with UnifyId 3 shows the fixed name "网站系统" in place of its stored name;
                // only the in-memory row changes.
                if (_row["UnifyId"].ToString() == "3")
                {
                    _row["Name"] = "网站系统";
                }
                // Each item shows the application name and carries its UnifyId as the value.
                cb_app_list.Items.Add(new ClsItemObject(_row["Name"].ToString(), _row["UnifyId"].ToString()));
            }
            // Selects the first application only when at least one was added, so an empty list
            // keeps SelectedIndex at -1.
            if (cb_app_list.Items.Count > 0)
                cb_app_list.SelectedIndex = 0;
        }

        private void InitializeLeftbutton()
        {
            // Only identity 1 sees the family-sites entry. Any other value hides it, shrinks the
            // top list to 53 pixels and places panel10 at y 58 and the Baidu menu at y 86,
            // directly under the shortened list.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                this.plMyFamilySites.Visible = true;
            }
            else
            {
                this.plMyFamilySites.Visible = false;
                this.sitelay_list.Height = 53;
                this.panel10.Location = new System.Drawing.Point(1, 58);
                this.leftlayout_baiduvisited.Location = new System.Drawing.Point(0, 86);
            }
        }

        private void tbKey_GotFocus(object sender, EventArgs e)
        {
            // Clears the box only while it still shows the placeholder for the current search
            // type. Example: with "域名" selected, the text "请输入域名" is cleared, but a typed "域名" is
            // kept.
            if ("请输入" + cb_SearchType.Text == tbKey.Text)
            {
                tbKey.Text = string.Empty;
            }
        }

        private void tbKey_LostFocus(object sender, EventArgs e)
        {
            // Text that is empty or only whitespace is replaced by the placeholder built from the
            // selected search type's text.
            if (string.IsNullOrEmpty(tbKey.Text.Trim()))
            {
                tbKey.Text = "请输入" + cb_SearchType.Text;
            }
        }

        private void tbAppName_GotFocus(object sender, EventArgs e)
        {
            // The message box uses one fixed placeholder, cleared on focus only when it still
            // holds exactly that text.
            if ("请输入消息标题或内容" == tb_app_notify_name.Text)
            {
                tb_app_notify_name.Text = string.Empty;
            }
        }

        private void tbAppName_LostFocus(object sender, EventArgs e)
        {
            // As with the search box, whitespace-only text counts as empty and brings the
            // placeholder back.
            if (string.IsNullOrEmpty(tb_app_notify_name.Text.Trim()))
            {
                tb_app_notify_name.Text = "请输入消息标题或内容";
            }
        }

        private void InitMenuEvent()
        {
            // Every top-level panel gets the panel handlers, and its first child, taken to be its
            // label, gets the label handlers. Both need hooks because entering the label leaves
            // the panel.
            foreach (var item in sitelay_list.Controls)
            {
                Control ctrol = (Control)item;
                ctrol.MouseEnter += new EventHandler(Menu_MouseEnter);
                ctrol.MouseLeave += new EventHandler(Menu_MouseOut);
                ctrol.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                ctrol.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
            }
            foreach (var item in leftlayout_visited.Controls)
            {
                Control ctrol = (Control)item;
                // Matches the exact runtime type name, so a subclass of Panel or FlowLayoutPanel
                // would fall into neither branch and get no handlers.
                if (ctrol.GetType().Name == "Panel")
                {
                    ctrol.MouseEnter += new EventHandler(Menu_MouseEnter);
                    ctrol.MouseLeave += new EventHandler(Menu_MouseOut);
                    ctrol.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                    ctrol.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
                }
                else if (ctrol.GetType().Name == "FlowLayoutPanel")
                {
                    // Third-level groups start hidden and AutoSize, so when shown they grow to fit
                    // their items. Their items get the same pair of handlers as the second-level
                    // panels.
                    ctrol.Visible = false;
                    (ctrol as FlowLayoutPanel).AutoSize = true;
                    foreach (var ctrol2 in ctrol.Controls)
                    {
                        Control ctrol3 = (Control)ctrol2;
                        ctrol3.MouseEnter += new EventHandler(Menu_MouseEnter);
                        ctrol3.MouseLeave += new EventHandler(Menu_MouseOut);
                        ctrol3.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                        ctrol3.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
                    }
                }
            }
        }

        private void Label_MouseEnter(object sender, EventArgs e)
        {
            // Goes from the label up two levels (label, then item panel, then container); the
            // container's Name picks the hover image for the item panel.
            Control ctrol = ((Control)sender).Parent.Parent;
            if (ctrol.Name == "leftlayout_visited")
            {
                ((Control)sender).Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback2;
            }
            else if (ctrol.Name == "sitelay_list" || ctrol.Name == "visitedsub3_area" || ctrol.Name == "visitedsub3_content" || ctrol.Name == "visitedsub3_customer" || ctrol.Name == "visitedsub3_device" || ctrol.Name == "visitedsub3_from" || ctrol.Name == "visitedsub3_member")
            {
                ((Control)sender).Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_dback1;
            }
        }

        private void Label_MouseOut(object sender, EventArgs e)
        {
            Control ctrol = ((Control)sender).Parent;
            // The item panel's container decides the rule. Second-level panels use Tag "actived"
            // for their active look, while top-level panels compare their Name with activeMenu.
            if (ctrol.Parent.Name == "leftlayout_visited")
            {
                if (ctrol.Tag != null && ctrol.Tag.ToString() == "actived")
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_dback2;
                }
            }
            else if (ctrol.Parent.Name == "sitelay_list")
            {
                if (activeMenu == ctrol.Name)
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_activelineback;
                }
                else
                {
                    ctrol.BackgroundImage = null;
                }
            }
            else if (ctrol.Parent.Name == "visitedsub3_area" || ctrol.Parent.Name == "visitedsub3_content" || ctrol.Parent.Name == "visitedsub3_customer" || ctrol.Parent.Name == "visitedsub3_device" || ctrol.Parent.Name == "visitedsub3_from" || ctrol.Parent.Name == "visitedsub3_member")
            {
                // In third-level groups, items tagged "2", "7", "10", "16", "22" or "24" get the
                // last-item image and all others get the plain third-level image. Example: Tag "7"
                // gets three_lastback, Tag "3" gets three_aback. A null Tag here would throw.
                if (ctrol.Tag.ToString() == "2" || ctrol.Tag.ToString() == "7" || ctrol.Tag.ToString() == "10" || ctrol.Tag.ToString() == "16" || ctrol.Tag.ToString() == "22" || ctrol.Tag.ToString() == "24")
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_three_lastback;
                }
                else
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_three_aback;
                }
                // If this item is the active one, its highlight overrides the image chosen above.
                // The highlight also goes to the group's container two levels up.
                if (activeMenu == ctrol.Name)
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_activelineback;
                    ctrol.Parent.Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        private void Menu_MouseEnter(object sender, EventArgs e)
        {
            // Unlike the label handlers, the sender is the item panel itself, so one Parent step
            // reaches the container.
            Control ctrol = ((Control)sender).Parent;
            if (ctrol.Name == "leftlayout_visited")
            {
                ((Control)sender).BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback2;
            }
            else if (ctrol.Name == "sitelay_list" || ctrol.Name == "visitedsub3_area" || ctrol.Name == "visitedsub3_content" || ctrol.Name == "visitedsub3_customer" || ctrol.Name == "visitedsub3_device" || ctrol.Name == "visitedsub3_from" || ctrol.Name == "visitedsub3_member")
            {
                ((Control)sender).BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_dback1;
            }
        }

        private void Menu_MouseOut(object sender, EventArgs e)
        {
            // The same restore rules as Label_MouseOut, but seen from the panel, so every check is
            // one level shallower.
            Control ctrol = ((Control)sender).Parent;
            if (ctrol.Name == "leftlayout_visited")
            {
                if (((Control)sender).Tag != null && ((Control)sender).Tag.ToString() == "actived")
                {
                    ((Control)sender).BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    ((Control)sender).BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_dback2;
                }
            }
            else if (ctrol.Name == "sitelay_list")
            {
                if (activeMenu == ((Control)sender).Name)
                {
                    ((Control)sender).BackgroundImage = SolteVex.Properties.Resources.siteanalysis_activelineback;
                }
                else
                {
                    ((Control)sender).BackgroundImage = null;
                }
            }
            else if (ctrol.Name == "visitedsub3_area" || ctrol.Name == "visitedsub3_content" || ctrol.Name == "visitedsub3_customer" || ctrol.Name == "visitedsub3_device" || ctrol.Name == "visitedsub3_from" || ctrol.Name == "visitedsub3_member")
            {
                // From here ctrl refers to the item panel, not its container.
                ctrol = (Control)sender;
                if (ctrol.Tag.ToString() == "2" || ctrol.Tag.ToString() == "7" || ctrol.Tag.ToString() == "10" || ctrol.Tag.ToString() == "16" || ctrol.Tag.ToString() == "22" || ctrol.Tag.ToString() == "24")
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_three_lastback;
                }
                else
                {
                    // Unlike the label version, non-last items go back to no background rather
                    // than the plain third-level image.
                    ctrol.BackgroundImage = null;
                }
                // Only for the active item: the item gets the highlight line and its flow group
                // gets the active second-level image.
                if (activeMenu == ctrol.Name)
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_activelineback;
                    ctrol.Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        private void ActiveMenu(System.Windows.Forms.Label menu)
        {
            // First resets every menu level: top-level and Baidu items lose their backgrounds,
            // second-level visit panels get the inactive image, and third-level items get the
            // last-item image or none.
            foreach (var item in sitelay_list.Controls)
            {
                Control ctrol = (Control)item;
                ctrol.BackgroundImage = null;
            }
            foreach (var item in leftlayout_baiduvisited.Controls)
            {
                Control ctrol = (Control)item;
                ctrol.BackgroundImage = null;
            }
            foreach (var item in leftlayout_visited.Controls)
            {
                Control ctrol = (Control)item;
                if (ctrol.GetType().Name == "Panel")
                {
                    ctrol.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_dback2;
                }
                else if (ctrol.GetType().Name == "FlowLayoutPanel")
                {
                    foreach (var item2 in ctrol.Controls)
                    {
                        Control ctrol2 = (Control)item2;
                        // Every third-level item must have a non-null Tag, or this comparison
                        // throws during the reset.
                        if (ctrol2.Tag.ToString() == "2" || ctrol2.Tag.ToString() == "7" || ctrol2.Tag.ToString() == "10" || ctrol2.Tag.ToString() == "16" || ctrol2.Tag.ToString() == "22" || ctrol2.Tag.ToString() == "24")
                        {
                            ctrol2.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_three_lastback;
                        }
                        else
                        {
                            ctrol2.BackgroundImage = null;
                        }
                    }
                }
            }
            // The label's grandparent is the container that picks the highlight. A label not
            // placed two levels deep returns here with every menu left in its reset state.
            Control c = menu.Parent.Parent;
            if (c == null) return;
            if (c.GetType().Name == "leftlayout_visited")
            {
                menu.Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
            }
            else if (c.Name == "sitelay_list")
            {
                // Top-level entries, such as the owned-sites label the constructor passes in, get
                // this button image on their parent panel.
                menu.Parent.BackgroundImage = SolteVex.Properties.Resources.app_shop_left_button_1;
            }
            else if (c.Name == "visitedsub3_area" || c.Name == "visitedsub3_content" || c.Name == "visitedsub3_customer" || c.Name == "visitedsub3_device" || c.Name == "visitedsub3_from" || c.Name == "visitedsub3_member")
            {
                // A third-level pick also marks its second-level heading. Example: a label whose
                // panel sits in visitedsub3_from gives plvisitedbd_from the active image and its
                // own panel the highlight line.
                Panel plparent = new Panel();
                switch (c.Name)
                {
                    case "visitedsub3_area":
                        plparent = plvisitedbd_trend;
                        break;
                    case "visitedsub3_content":
                        plparent = plvisited_content;
                        break;
                    case "visitedsub3_customer":
                        plparent = plvisited_customer;
                        break;
                    case "visitedsub3_device":
                        plparent = plvisited_device;
                        break;
                    case "visitedsub3_from":
                        plparent = plvisitedbd_from;
                        break;
                    case "visitedsub3_member":
                        plparent = plvisited_member;
                        break;
                }
                plparent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_seconed_aback1;
                menu.Parent.BackgroundImage = SolteVex.Properties.Resources.siteanalysis_activelineback;
            }
        }

        private void Panel4_Resize(object sender, EventArgs e)
        {
            // Keeps the browser exactly the size of its host panel, so a layout change to panel4
            // also resizes the page.
            wbNotifyManager.Size = panel4.Size;
        }

        private void InitBaiduMenuEvent()
        {
            // Same wiring pattern as InitMenuEvent, but attaches the Baidu hover handlers and
            // walks leftlayout_baiduvisited instead of leftlayout_visited.
            foreach (var item in sitelay_list.Controls)
            {
                Control ctrol = (Control)item;
                ctrol.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                ctrol.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                ctrol.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                ctrol.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);
            }
            foreach (var item in leftlayout_baiduvisited.Controls)
            {
                Control ctrol = (Control)item;
                if (ctrol.GetType().Name == "Panel")
                {
                    ctrol.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                    ctrol.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                    ctrol.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                    ctrol.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);
                }
                else if (ctrol.GetType().Name == "FlowLayoutPanel")
                {
                    // Baidu sub-groups likewise start hidden and auto-sized until something shows
                    // them.
                    ctrol.Visible = false;
                    (ctrol as FlowLayoutPanel).AutoSize = true;
                    foreach (var ctrol2 in ctrol.Controls)
                    {
                        Control ctrol3 = (Control)ctrol2;
                        ctrol3.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                        ctrol3.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                        ctrol3.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                        ctrol3.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);
                    }
                }
            }
        }
    }
}
