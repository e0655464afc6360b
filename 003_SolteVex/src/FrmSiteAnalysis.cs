/*
 * Sets up the site-analysis window and runs its left-menu highlighting. The constructor fills the
 * search-type, release-state and application lists, hooks the Baidu menu hover handlers, marks the
 * owned-sites entry active and shows page 1 of sites. Load then attaches the grid, text-box and
 * browser events. Hover handlers choose each menu item's background from its container's Name, its
 * Tag or TabIndex, and the shared activeMenu name. ActiveMenu resets every level before
 * highlighting one item. ControlVisible and SetReleaseStateVisible switch the search widgets on or
 * off.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Web;
using SolteVex.Properties;
using Shove.Database;

namespace SolteVex
{
    public partial class FrmSiteAnalysis : Form
    {
        #region   成员变量
        /// <summary>
        /// Paging starts on page 1, with an empty search key and type 1.
        /// </summary>
        int currPage = 1;
        string key = "";
        int currType = 1;

        /// <summary>
        /// The default Color struct, equal to Color.Empty.
        /// </summary>
        Color defaultColor = new Color();

        /// <summary>
        /// Holds the Name of the active menu panel; the mouse-out handlers compare it against the
        /// panel that raised the event.
        /// </summary>
        string activeMenu = string.Empty;
        string baidu_Code = string.Empty;
        int baidu_Way = 1;             //绑定方式，为1时为用户名密码绑定，2为标记绑定(相关系数)
        string siteUrl = string.Empty;
        string baidu_InputUserName = string.Empty;  //填写的百度账号
        string baidu_InputPassword = string.Empty;  //填写的百度密码（站点保存的加密形式）

        /// <summary>
        /// Starts as an empty string and is not set by the code in this part.
        /// </summary>
        string errorUrl = "";

        /// <summary>
        /// 用以获取网站设置相关信息
        /// </summary>
        SiteOptionHelp SiteHelp = new SiteOptionHelp();
        #endregion


        #region 构造函数，属性
        /// <summary>
        /// Constructor order matters. The context menu is built first, InitializeComponent must
        /// come before every control access, the pick lists are filled next, and the menu state is
        /// set before ShowSites(1) loads the first page.
        /// </summary>
        public FrmSiteAnalysis(FrmApplicationDesk frm_Application)
        {
            Load += new EventHandler(FrmSiteAnalysis_Load);
            Resize += new EventHandler(FrmSiteAnalysis_Resize);
            Frm_ApplicationDesk = frm_Application;
            cms = new ContextMenuStrip();
            cms.Items.Add("复制", Resources.复制, new EventHandler(OnCopy));
            cms.Items.Add("粘贴", Resources.粘贴, new EventHandler(OnPaste));
            cms.Items.Add("剪切", Resources.剪切, new EventHandler(OnCut));

            InitializeComponent();


            // Cleared first so each list holds exactly three items; selecting index 0 makes the
            // first item the default.
            cb_SearchType.Items.Clear();
            cb_SearchType.Items.Add(new ClsItemObject("网站简称", "1"));
            cb_SearchType.Items.Add(new ClsItemObject("网站名称", "2"));
            cb_SearchType.Items.Add(new ClsItemObject("域名", "3"));
            cb_SearchType.SelectedIndex = 0;

            // The release-state list uses the same item type as the search list, with values "1"
            // to "3", and starts on "1".
            cb_ReleaseState.Items.Clear();
            cb_ReleaseState.Items.Add(new ClsItemObject("发布状态", "1"));
            cb_ReleaseState.Items.Add(new ClsItemObject("未发布站点", "2"));
            cb_ReleaseState.Items.Add(new ClsItemObject("已发布站点", "3"));
            cb_ReleaseState.SelectedIndex = 0;

            btn_seach.Click += new EventHandler(btn_seach_Click);
            btn_add_message.Click += new EventHandler(btn_add_message_Click);
            // The delete button raises its own HandleClick event and starts hidden, while the grid
            // starts visible.
            btnDelete.HandleClick += new EventHandler<EventArgs>(btnDelete_Click);

            btnDelete.Visible = false;
            dgv.Visible = true;
            // The browser starts hidden and without its built-in right-click menu.
            wbNotifyManager.Visible = false;
            wbNotifyManager.IsWebBrowserContextMenuEnabled = false;
            // Hooks the Baidu hover handlers, which also hides and auto-sizes the Baidu
            // sub-groups, before any menu is highlighted.
            InitBaiduMenuEvent();
            CheckCurrentUserCompetences();
            ImageType = 0;
            // Highlights the owned-sites label's panel, then stores the panel Name that the
            // mouse-out handlers test. The label's own Name would never match them.
            ActiveMenu(lblMyOwnedSites);
            activeMenu = "plMyOwnedSites";
            ShowSites(1);
            InitializeLeftbutton();
            InitBaiduMenu();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds one extended-window-style flag to the base creation parameters and keeps
                // all the base bits.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        private void FrmSiteAnalysis_Load(object sender, EventArgs e)
        {
            // Focus goes to the heading label before the text-box focus handlers are attached.
            lblFirstSiteList.Focus();
            dgv.MouseMove += new MouseEventHandler(dgv_MouseMove);
            dgv.CellClick += new DataGridViewCellEventHandler(dgv_CellClick);
            dgv.Resize += new EventHandler(dgv_Resize);
            dgv.Paint += new PaintEventHandler(dgv_Paint);
            tbKey.GotFocus += new EventHandler(tbKey_GotFocus);
            tbKey.LostFocus += new EventHandler(tbKey_LostFocus);
            tb_app_notify_name.GotFocus += new EventHandler(tbAppName_GotFocus);
            tb_app_notify_name.LostFocus += new EventHandler(tbAppName_LostFocus);

            panel4.Resize += new EventHandler(Panel4_Resize);

            // A static switch: it turns off the cross-thread check for all controls in the
            // process.
            Control.CheckForIllegalCrossThreadCalls = false;
            // All browser navigation, new-window, progress and resize events are routed to
            // handlers of this class.
            wbNotifyManager.Navigating += new WebBrowserNavigatingEventHandler(wbNotifyManager_Navigating);
            wbNotifyManager.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbNotifyManager_DocumentCompleted);
            wbNotifyManager.Navigated += new WebBrowserNavigatedEventHandler(wbNotifyManager_Navigated);
            wbNotifyManager.NewWindow += new CancelEventHandler(wbNotifyManager_NewWindow);

            wbNotifyManager.ProgressChanged += new WebBrowserProgressChangedEventHandler(wbNotifyManager_ProgressChanged);
            wbNotifyManager.Resize += new EventHandler(wbNotifyManager_Resize);
        }

        private void FrmSiteAnalysis_Resize(object sender, EventArgs e)
        {
            // Width = form width - menu width - browser Left - 2. Example: 1200 - 220 - 0 - 2 =
            // 978.
            wbNotifyManager.Width = this.Width - plLeftMenu.Width - wbNotifyManager.Left - 2;
        }
        /// <summary>
        /// Wb大小改变
        /// </summary>
        private void wbNotifyManager_Resize(object sender, EventArgs e)
        {
            // An exception here, such as from Document.Body while Left is negative, is swallowed
            // and also skips placing the loading image.
            try
            {
                if (wbNotifyManager.Left < 0)
                {
                    int width = wbNotifyManager.Width - 25;
                    // The body width is built by concatenation. Example: Width 600 gives
                    // "min-width:0px;width:575px".
                    wbNotifyManager.Document.Body.Style = "min-width:0px;width:" + width + "px";
                }
                // Places the loading image 33 pixels left and up from the centre of the area right
                // of the menu and of the browser's height. Example: height 500 gives Top = 250 -
                // 33 = 217.
                webLoading.Left = (this.Width - plLeftMenu.Width) / 2 - 33;
                webLoading.Top = wbNotifyManager.Height / 2 - 33;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 检查当前用户是否具有启动应用的权限
        /// </summary>
        private void CheckCurrentUserCompetences()
        {
            // Starts false, so a failed or empty lookup leaves the user without the notification
            // permission.
            is_notify_Competence = false;

            // Takes the user's enabled applications (state 1, UnifyId above 2) in Order order; the
            // ID is written into the SQL text with string.Format.
            System.Data.DataTable dt = SQLiteHelper.GetDataTable(string.Format("select `UnifyId`,`Name` from T_Applications "
                + "where `UnifyId` > 2 and `state` = 1 "
                + "and `EimsId` = {0} order by `Order`",
                PublicValue.currentLoginedUser.ID));
            if (dt == null || dt.Rows.Count < 1)
            {
                return;
            }

            // One returned row is enough to set the flag.
            is_notify_Competence = true;

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (dr["UnifyId"].ToString() == "3")
                {
                    // UnifyId 3 is listed under the fixed name "网站系统"; only the in-memory row is
                    // changed.
                    dr["Name"] = "网站系统";
                }
                cb_app_list.Items.Add(new ClsItemObject(dr["Name"].ToString(), dr["UnifyId"].ToString()));
            }
            // Picks the first item only if one exists, so an empty list keeps SelectedIndex -1.
            if (cb_app_list.Items.Count > 0)
            {
                cb_app_list.SelectedIndex = 0;
            }
        }

        private void InitializeLeftbutton()
        {
            // Identity 1 returns right after showing the family entry. Every other identity hides
            // it and uses fixed layout values: top list height 53, panel10 at (1, 58), Baidu menu
            // at (0, 86).
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                plMyFamilySites.Visible = true;
                return;
            }
            plMyFamilySites.Visible = false;
            sitelay_list.Height = 53;
            panel10.Location = new Point(1, 58);
            leftlayout_baiduvisited.Location = new Point(0, 86);
        }

        void tbKey_GotFocus(object sender, EventArgs e)
        {
            // The placeholder depends on the selected search type. Example: with "网站简称" selected,
            // only the exact text "请输入网站简称" is cleared on focus.
            if ("请输入" + cb_SearchType.Text == tbKey.Text)
            {
                tbKey.Text = string.Empty;
            }
        }

        void tbKey_LostFocus(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty and is replaced by the placeholder for the
            // current type.
            if (System.String.IsNullOrEmpty(tbKey.Text.Trim()))
            {
                tbKey.Text = "请输入" + cb_SearchType.Text;
            }
        }

        void tbAppName_GotFocus(object sender, EventArgs e)
        {
            // Fixed placeholder for the message box, cleared only when unchanged.
            if ("请输入消息标题或内容" == tb_app_notify_name.Text)
            {
                tb_app_notify_name.Text = string.Empty;
            }
        }

        void tbAppName_LostFocus(object sender, EventArgs e)
        {
            // Puts the fixed placeholder back when the box is left empty or whitespace-only.
            if (System.String.IsNullOrEmpty(tb_app_notify_name.Text.Trim()))
            {
                tb_app_notify_name.Text = "请输入消息标题或内容";
            }
        }

        /// <summary>
        /// 初始化左侧菜单各选项的事件
        /// </summary>
        private void InitMenuEvent()
        {
            // Each top-level panel and its first child (its label) get paired enter/leave
            // handlers, since moving onto the label leaves the panel.
            foreach (Control ctrl_first in sitelay_list.Controls)
            {
                ctrl_first.MouseEnter += new EventHandler(Menu_MouseEnter);
                ctrl_first.MouseLeave += new EventHandler(Menu_MouseOut);
                ctrl_first.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                ctrl_first.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
            }
            foreach (Control ctrl in leftlayout_visited.Controls)
            {
                // The exact type name is compared, so only plain Panel and FlowLayoutPanel
                // children are wired.
                if (ctrl.GetType().Name == "Panel")
                {
                    ctrl.MouseEnter += new EventHandler(Menu_MouseEnter);
                    ctrl.MouseLeave += new EventHandler(Menu_MouseOut);
                    ctrl.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                    ctrl.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
                }
                else if (ctrl.GetType().Name == "FlowLayoutPanel")
                {
                    // Groups start hidden and AutoSize, so they take their items' height once
                    // shown.
                    ctrl.Visible = false;
                    (ctrl as FlowLayoutPanel).AutoSize = true;
                    foreach (Control flp in ctrl.Controls)
                    {
                        flp.MouseEnter += new EventHandler(Menu_MouseEnter);
                        flp.MouseLeave += new EventHandler(Menu_MouseOut);
                        flp.Controls[0].MouseEnter += new EventHandler(Label_MouseEnter);
                        flp.Controls[0].MouseLeave += new EventHandler(Label_MouseOut);
                    }
                }
            }
        }


        /// <summary>
        /// 鼠标移动到标签事件
        /// </summary>
        private void Label_MouseEnter(object sender, EventArgs e)
        {
            // label, then item panel, then container: the container's Name decides which hover
            // image the item panel gets.
            Control ctrl = (sender as Control).Parent.Parent;
            if (ctrl.Name == "leftlayout_visited")
            {
                (sender as Control).Parent.BackgroundImage = Resources.siteanalysis_seconed_aback2;
            }
            else if (ctrl.Name == "sitelay_list" ||
                ctrl.Name == "visitedsub3_area" ||
                ctrl.Name == "visitedsub3_content" ||
                ctrl.Name == "visitedsub3_customer" ||
                ctrl.Name == "visitedsub3_device" ||
                ctrl.Name == "visitedsub3_from" ||
                ctrl.Name == "visitedsub3_member")
            {
                (sender as Control).Parent.BackgroundImage = Resources.siteanalysis_seconed_dback1;
            }
        }

        /// <summary>
        /// 鼠标移出标签事件
        /// </summary>
        private void Label_MouseOut(object sender, EventArgs e)
        {
            //sender为Label,其父控件为一级菜单或三级菜单

            Control ctrl = (sender as Control).Parent;

            // The container of the item panel selects the restore rule: the Tag "actived" for
            // second-level panels, and a comparison with activeMenu for top-level ones.
            if (ctrl.Parent.Name == "leftlayout_visited")
            {
                if (ctrl.Tag != null && ctrl.Tag.ToString() == "actived")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                }
            }
            else if (ctrl.Parent.Name == "sitelay_list")
            {
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_activelineback;
                }
                else
                {
                    ctrl.BackgroundImage = null;
                }
            }
            else if (ctrl.Parent.Name == "visitedsub3_area" ||
                ctrl.Parent.Name == "visitedsub3_content" ||
                ctrl.Parent.Name == "visitedsub3_customer" ||
                ctrl.Parent.Name == "visitedsub3_device" ||
                ctrl.Parent.Name == "visitedsub3_from" ||
                ctrl.Parent.Name == "visitedsub3_member")
            {
                // Items tagged "2", "7", "10", "16", "22" or "24" get the last-item image and
                // others get the plain one. Example: Tag "22" gives three_lastback, Tag "5" gives
                // three_aback. The Tag must not be null.
                if (ctrl.Tag.ToString() == "2" ||
                    ctrl.Tag.ToString() == "7" ||
                    ctrl.Tag.ToString() == "10" ||
                    ctrl.Tag.ToString() == "16" ||
                    ctrl.Tag.ToString() == "22" ||
                    ctrl.Tag.ToString() == "24")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_aback;
                }
                // The active item overrides the image above, and its group's container two levels
                // up gets the active second-level image.
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_activelineback;
                    ctrl.Parent.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        private void Menu_MouseEnter(object sender, EventArgs e)
        {
            // The sender here is the item panel, so its Parent is already the container.
            Control ctrl = (sender as Control).Parent;

            if (ctrl.Name == "leftlayout_visited")
            {
                (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_aback2;
            }
            else if (ctrl.Name == "sitelay_list" ||
                ctrl.Name == "visitedsub3_area" ||
                ctrl.Name == "visitedsub3_content" ||
                ctrl.Name == "visitedsub3_customer" ||
                ctrl.Name == "visitedsub3_device" ||
                ctrl.Name == "visitedsub3_from" ||
                ctrl.Name == "visitedsub3_member")
            {
                (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_dback1;
            }
        }

        private void Menu_MouseOut(object sender, EventArgs e)
        {
            //sender为一级菜单或三级菜单,其父控件为leftlayout_visited或sitelay_list
            Control ctrl = (sender as Control).Parent;						//当面板退出时，由于此时是二级菜单触发，所以需要取该面板的背景图片

            // Same restore rules as Label_MouseOut, applied to the sender directly.
            if (ctrl.Name == "leftlayout_visited")
            {
                if ((sender as Control).Tag != null && (sender as Control).Tag.ToString() == "actived")
                {
                    (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_dback2;
                }
            }
            else if (ctrl.Name == "sitelay_list")
            {
                // A top-level panel keeps the highlight only while its Name equals activeMenu;
                // otherwise its background is cleared.
                if (activeMenu == (sender as Control).Name)
                {
                    (sender as Control).BackgroundImage = Resources.siteanalysis_activelineback;
                }
                else
                {
                    (sender as Control).BackgroundImage = null;
                }
            }
            else if (ctrl.Name == "visitedsub3_area" ||
                ctrl.Name == "visitedsub3_content" ||
                ctrl.Name == "visitedsub3_customer" ||
                ctrl.Name == "visitedsub3_device" ||
                ctrl.Name == "visitedsub3_from" ||
                ctrl.Name == "visitedsub3_member")
            {
                // Switches ctrl from the container to the item panel for the third-level rules.
                ctrl = (sender as Control);
                if (ctrl.Tag.ToString() == "2" ||
                    ctrl.Tag.ToString() == "7" ||
                    ctrl.Tag.ToString() == "10" ||
                    ctrl.Tag.ToString() == "16" ||
                    ctrl.Tag.ToString() == "22" ||
                    ctrl.Tag.ToString() == "24")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    // Non-last third-level items lose their background here, unlike the label
                    // path, which sets the plain image.
                    ctrl.BackgroundImage = null;
                }
                // The active item's highlight wins, and its group gets the active second-level
                // image.
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_activelineback;
                    ctrl.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        /// <summary>
        /// 选中菜单项，预留用于处理二三级菜单
        /// </summary>
        private void ActiveMenu(Label menu)
        {
            // Resets the top-level entries and the Baidu menu items to no background.
            foreach (Control ctrl_first in sitelay_list.Controls) //处理一级菜单
            {
                ctrl_first.BackgroundImage = null;
            }

            foreach (Control ctrl in leftlayout_baiduvisited.Controls) //处理一级菜单
            {
                ctrl.BackgroundImage = null;
            }

            // Second-level visit panels get the inactive image. Third-level items get the
            // last-item image for tags "2", "7", "10", "16", "22" and "24", and no image
            // otherwise; every such item needs a non-null Tag.
            foreach (Control ctrl in leftlayout_visited.Controls) //处理一级菜单
            {
                if (ctrl.GetType().Name == "Panel")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                }
                else if (ctrl.GetType().Name == "FlowLayoutPanel")
                {
                    foreach (Control flp in ctrl.Controls)
                    {
                        if (flp.Tag.ToString() == "2" ||
                            flp.Tag.ToString() == "7" ||
                            flp.Tag.ToString() == "10" ||
                            flp.Tag.ToString() == "16" ||
                            flp.Tag.ToString() == "22" ||
                            flp.Tag.ToString() == "24")
                        {
                            flp.BackgroundImage = Resources.siteanalysis_three_lastback;
                        }
                        else
                        {
                            flp.BackgroundImage = null;
                        }
                    }
                }
            }
            // The label's grandparent decides how to highlight. With no grandparent the method
            // stops after the reset.
            Control activectrl = menu.Parent.Parent;
            if (activectrl == null)
            {
                return;
            }
            if (activectrl.Name == "leftlayout_visited")
            {
                menu.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
            }
            else if (activectrl.Name == "sitelay_list")
            {
                // Top-level picks, such as the owned-sites label the constructor passes in, put
                // the button image on the label's panel.
                menu.Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
            else if (activectrl.Name == "visitedsub3_area" ||
                activectrl.Name == "visitedsub3_content" ||
                activectrl.Name == "visitedsub3_customer" ||
                activectrl.Name == "visitedsub3_device" ||
                activectrl.Name == "visitedsub3_from" ||
                activectrl.Name == "visitedsub3_member")
            {
                // Maps the third-level group to its second-level heading. Example: a pick inside
                // visitedsub3_customer gives plvisited_customer the active image and the picked
                // item's panel the highlight line.
                Panel pl = new Panel();
                switch (activectrl.Name)
                {
                    case "visitedsub3_area":
                        pl = plvisitedbd_trend;
                        break;
                    case "visitedsub3_content":
                        pl = plvisited_content;
                        break;
                    case "visitedsub3_customer":
                        pl = plvisited_customer;
                        break;
                    case "visitedsub3_device":
                        pl = plvisited_device;
                        break;
                    case "visitedsub3_from":
                        pl = plvisitedbd_from;
                        break;
                    case "visitedsub3_member":
                        pl = plvisited_member;
                        break;
                    default:
                        break;
                }
                pl.BackgroundImage = Resources.siteanalysis_seconed_aback1;


                menu.Parent.BackgroundImage = Resources.siteanalysis_activelineback;
            }
        }

        #endregion


        void Panel4_Resize(object sender, EventArgs e)
        {
            // The browser takes panel4's size whenever panel4 is resized.
            wbNotifyManager.Size = panel4.Size;
        }



        #region  处理百度访问左侧菜单
        private void InitBaiduMenuEvent()
        {
            // Top-level entries get the Baidu hover handlers on both the panel and its first child
            // label.
            foreach (Control ctrl_first in sitelay_list.Controls)
            {
                ctrl_first.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                ctrl_first.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                ctrl_first.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                ctrl_first.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);
            }
            // Baidu second-level panels and the items of their sub-groups are wired the same way;
            // other child types are skipped.
            foreach (Control ctrl in leftlayout_baiduvisited.Controls)
            {
                if (ctrl.GetType().Name == "Panel")
                {
                    ctrl.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                    ctrl.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                    ctrl.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                    ctrl.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);

                }
                else if (ctrl.GetType().Name == "FlowLayoutPanel")
                {
                    // Sub-groups start hidden and grow to fit their items once shown.
                    ctrl.Visible = false;
                    (ctrl as FlowLayoutPanel).AutoSize = true;
                    foreach (Control flp in ctrl.Controls)
                    {
                        flp.MouseEnter += new EventHandler(Menu_BaiduMouseEnter);
                        flp.MouseLeave += new EventHandler(Menu_BaiduMouseOut);
                        flp.Controls[0].MouseEnter += new EventHandler(Label_BaiduMouseEnter);
                        flp.Controls[0].MouseLeave += new EventHandler(Label_BaiduMouseOut);
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标移动到标签事件
        /// </summary>
        private void Label_BaiduMouseEnter(object sender, EventArgs e)
        {
            // Two levels up gives the container. Baidu second-level items with TabIndex 0, 1 or 8
            // keep their current background on hover.
            Control ctrl = (sender as Control).Parent.Parent;
            if (ctrl.Name == "leftlayout_baiduvisited")
            {
                if (((sender as Control).Parent.TabIndex.ToString() != "1") && ((sender as Control).Parent.TabIndex.ToString() != "8") && ((sender as Control).Parent.TabIndex.ToString() != "0"))
                {
                    (sender as Control).Parent.BackgroundImage = Resources.siteanalysis_seconed_aback2;
                }
            }
            else if (ctrl.Name == "sitelay_list" ||
                ctrl.Name == "visitedbaidu_trend" ||
                ctrl.Name == "visitedbaidu_from" ||
                ctrl.Name == "visitedbaidu_customer" ||
                ctrl.Name == "visitedbaidu_customized" ||
                ctrl.Name == "visitedbaidu_optimize" ||
                ctrl.Name == "visitedbaidu_page")
            {
                (sender as Control).Parent.BackgroundImage = Resources.app_shop_left_button_1;
            }
        }

        /// <summary>
        /// 鼠标移出标签事件
        /// </summary>
        private void Label_BaiduMouseOut(object sender, EventArgs e)
        {
            //sender为Label,其父控件为一级菜单或三级菜单

            Control ctrl = (sender as Control).Parent;

            // Restore rules by container: Tag "actived" gives the active image, and TabIndex 0, 1
            // and 8 are left untouched. A top-level panel gets the button image only while
            // activeMenu names it.
            if (ctrl.Parent.Name == "leftlayout_baiduvisited")
            {
                if (ctrl.Tag != null && ctrl.Tag.ToString() == "actived")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
                else
                {
                    if (ctrl.TabIndex.ToString() != "1" && ctrl.TabIndex.ToString() != "8" && ctrl.TabIndex.ToString() != "0")
                    {
                        ctrl.BackgroundImage = Resources.siteanalysis_seconed_dback2;
                    }
                }
            }
            else if (ctrl.Parent.Name == "sitelay_list")
            {
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.app_shop_left_button_1;
                }
                else
                {
                    ctrl.BackgroundImage = null;
                }
            }
            else if (ctrl.Parent.Name == "visitedsub3_area" ||
                ctrl.Parent.Name == "visitedsub3_content" ||
                ctrl.Parent.Name == "visitedsub3_customer" ||
                ctrl.Parent.Name == "visitedsub3_device" ||
                ctrl.Parent.Name == "visitedsub3_from" ||
                ctrl.Parent.Name == "visitedsub3_member")
            {
                // For visit sub-groups, tags "2", "7", "10", "16", "22" and "24" select the
                // last-item image and others the plain one. The active item then gets the button
                // image and its group's container the active image.
                if (ctrl.Tag.ToString() == "2" ||
                    ctrl.Tag.ToString() == "7" ||
                    ctrl.Tag.ToString() == "10" ||
                    ctrl.Tag.ToString() == "16" ||
                    ctrl.Tag.ToString() == "22" ||
                    ctrl.Tag.ToString() == "24")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_aback;
                }
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.app_shop_left_button_1;
                    ctrl.Parent.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            }
        }

        private void Menu_BaiduMouseEnter(object sender, EventArgs e)
        {
            Control ctrl = (sender as Control).Parent;

            // One Parent step reaches the container. Baidu second-level panels other than TabIndex
            // 0, 1 and 8 get the hover image, while top-level and Baidu sub-group items get the
            // button image.
            if (ctrl.Name == "leftlayout_baiduvisited")
            {
                if ((sender as Control).TabIndex.ToString() != "1" && (sender as Control).TabIndex.ToString() != "8" && (sender as Control).TabIndex.ToString()!="0")
                {
                    (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_aback2;
                }
            }
            else if (ctrl.Name == "sitelay_list" ||
                ctrl.Name == "visitedbaidu_trend" ||
                ctrl.Name == "visitedbaidu_from" ||
                ctrl.Name == "visitedbaidu_customer" ||
                ctrl.Name == "visitedbaidu_customized" ||
                ctrl.Name == "visitedbaidu_optimize" ||
                ctrl.Name == "visitedbaidu_page")
            {
                (sender as Control).BackgroundImage = Resources.app_shop_left_button_1;
            }
        }


        private void Menu_BaiduMouseOut(object sender, EventArgs e)
        {
            //sender为一级菜单或三级菜单,其父控件为leftlayout_baiduvisited或sitelay_list
            Control ctrl = (sender as Control).Parent;						//当面板退出时，由于此时是二级菜单触发，所以需要取该面板的背景图片

            // An "actived" Baidu second-level panel gets aback3 on leave. Others go back to the
            // inactive image unless their TabIndex is 0, 1 or 8.
            if (ctrl.Name == "leftlayout_baiduvisited")
            {
                if ((sender as Control).Tag != null && (sender as Control).Tag.ToString() == "actived")
                {
                    (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_aback3;
                }
                else
                {
                    if ((sender as Control).TabIndex.ToString() != "1" && (sender as Control).TabIndex.ToString() != "8" && (sender as Control).TabIndex.ToString() != "0")
                    {
                        (sender as Control).BackgroundImage = Resources.siteanalysis_seconed_dback2;
                    }
                }
            }
            else if (ctrl.Name == "sitelay_list")
            {
                // A top-level panel keeps the button image only while activeMenu names it.
                if (activeMenu == (sender as Control).Name)
                {
                    (sender as Control).BackgroundImage = Resources.app_shop_left_button_1;
                }
                else
                {
                    (sender as Control).BackgroundImage = null;
                }
            }
            else if (ctrl.Name == "sitelay_list" ||
                ctrl.Name == "visitedbaidu_trend" ||
                ctrl.Name == "visitedbaidu_from" ||
                ctrl.Name == "visitedbaidu_customer" ||
                ctrl.Name == "visitedbaidu_customized" ||
                ctrl.Name == "visitedbaidu_optimize" ||
                ctrl.Name == "visitedbaidu_page")
            {
                ctrl = (sender as Control);
                // For Baidu sub-group items, tags "4", "8", "13", "18", "23" and "28" get the
                // last-item image and others none. Example: Tag "13" gives three_lastback.
                if (ctrl.Tag.ToString() == "4" ||
                    ctrl.Tag.ToString() == "8" ||
                    ctrl.Tag.ToString() == "13" ||
                    ctrl.Tag.ToString() == "18" ||
                    ctrl.Tag.ToString() == "23" ||
                    ctrl.Tag.ToString() == "28")
                {
                    ctrl.BackgroundImage = Resources.siteanalysis_three_lastback;
                }
                else
                {
                    ctrl.BackgroundImage = null;
                }
                // The active item gets the button image and its group the active second-level
                // image.
                if (activeMenu == ctrl.Name)
                {
                    ctrl.BackgroundImage = Resources.app_shop_left_button_1;
                    ctrl.Parent.BackgroundImage = Resources.siteanalysis_seconed_aback1;
                }
            }
        }
        #endregion

        private void ControlVisible(bool bl)
        {
            // Shows or hides the search type, release state, key box, panel3, search button and
            // their panel together.
            cb_SearchType.Visible = bl;
            cb_ReleaseState.Visible = bl;
            tbKey.Visible = bl;
            panel3.Visible = bl;
            btnSearch.Visible = bl;
            plSearch.Visible = bl;
        }

        private void SetReleaseStateVisible(bool bl)
        {
            // Toggles only the release-state list, leaving the other search controls as they are.
            cb_ReleaseState.Visible = bl;
        }

    }
}
