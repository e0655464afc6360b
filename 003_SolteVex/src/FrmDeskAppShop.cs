/*
 * A Windows Forms window that lets the user browse an application store and their installed
 * applications, with an optional area for publishing applications. A left sidebar is built from
 * the application category table, and the right-hand panel shows one list or detail control at a
 * time through DisplayPanel. Sidebar button Names and Tags use the form "section|id". Click
 * handlers split these strings to choose which category to load, and CurrentLeftButton records
 * which button stays highlighted. CurrentIndex decides what a search opens. The constructor fills
 * the category combo, and Load then builds the store sidebar and counts before a background thread
 * posts the first list back to the UI thread. Static helpers read names and counts from SQLite by
 * UnifyId.
 */
using SolteVex.MessageClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.PublicClass;
using SolteVex.SystemForms;
using System.Threading;
using System.Web.UI.WebControls;
using Shove;
using System.Configuration;
using SolteVex.UControl.Detail;

namespace SolteVex
{
    public partial class FrmDeskAppShop : Form
    {
        /// <summary>
        /// Passed as the second argument to the StrToLong conversions of combo values, tags and
        /// names in this class. It is also the value the name lookups below return as a string when
        /// no row is found.
        /// </summary>
        public static readonly long app_error_id = -9;

        public FrmApplicationDesk Frm_ApplicationDesk;
        /// <summary>
        /// True only when the IsReleaseShow setting exists and equals "true" in any letter case.
        /// For example, "True" gives true, while a missing key or "yes" gives false. It is read
        /// once, when the field is initialised, before the constructor body runs.
        /// </summary>
        public bool is_release_show = (string.IsNullOrEmpty(ConfigurationManager.AppSettings["IsReleaseShow"])) ? false : (ConfigurationManager.AppSettings["IsReleaseShow"].ToString().ToLower() == "true") ? true : false;

        /// <summary>
        /// When set, SelectControl picks the installed-sidebar button from the application's type
        /// instead of matching CurrentLeftButton exactly. SelectControl clears it again once it
        /// selects the matching type button.
        /// </summary>
        public bool is_view_detail_application = false;

        /// <summary>
        /// Starts as 重置 and is set to 应用商店 in Load. The search button opens the store list only for
        /// 应用商店 and opens the installed list for every other value.
        /// </summary>
        private CurrentItem CurrentIndex = CurrentItem.重置;

        /// <summary>
        /// Holds the Name of the sidebar button that should appear selected, for example
        /// "label_app_shop|5|0" or "label_app_installed|-11". SelectControl compares each button
        /// against it.
        /// </summary>
        private string CurrentLeftButton = "label_app_shop";

        /// <summary>
        /// The desk form is kept because Load and the application detail view reach into it. The
        /// combo is filled here in the constructor, so it is ready before Load builds the sidebar.
        /// </summary>
        public FrmDeskAppShop(FrmApplicationDesk frm_Application)
        {
            InitializeComponent();

            this.Frm_ApplicationDesk = frm_Application;

            //判断是否需要显示发布功能

            this.Load += new EventHandler(FrmDeskAppShop_Load);

            // Both section headers share subMenuClick, which switches on the clicked control's
            // Tag. A Tag that matches no case does nothing.
            label_app_shop.Click += new EventHandler(subMenuClick);
            label_app_installed.Click += new EventHandler(subMenuClick);

            panel_title_info.Visible   = false;
            panel_release_app.Visible  = false;
            this.cmb_App_Type.ItemHeight = 20;//设定分类宽度
            this.cmb_App_Type.DrawItem += new DrawItemEventHandler(this.cmb_App_Type_DrawItem);
            // The publishing panels and their click handlers exist only when the config flag is
            // on. Otherwise the two publishing cases in subMenuClick cannot be reached from these
            // labels.
            if (this.is_release_show)
            {
                //发布中状态应用
                panel_title_info.Visible    = true;
                panel_release_app.Visible   = true;
                label_button_my.Click       += new EventHandler(subMenuClick);
                lb_release_app.Click        += new EventHandler(subMenuClick);
            }
            
            //搜索添加事件
            tb_search.GotFocus      += new EventHandler(tbSearch_GotFocus);
            tb_search.LostFocus     += new EventHandler(tbSearch_LostFocus);
            btnSearch.HandleClick   += new EventHandler<EventArgs>(btnSearch_Click);

            //加载应用类型
            this.Bind_AppType();
        }

        /// <summary>
        /// Adds an extended window style bit to the parameters Windows uses when it creates the
        /// form's handle.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        #region 分类下拉框代码

        private void cmb_App_Type_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index arrives when there is no item to draw. Skipping it avoids indexing
            // Items with -1. Text is drawn 3 px below the item's top, inside the 20 px item height
            // set in the constructor.
            if (e.Index < 0)
            {
                return;
            }
            //画背景
            e.DrawBackground();
            //画焦点框
            e.DrawFocusRectangle();
            //得到要画的字符串
            //用指定的字体画字符串
            e.Graphics.DrawString(this.cmb_App_Type.Items[e.Index].ToString(), this.cmb_App_Type.Font, new SolidBrush(this.cmb_App_Type.ForeColor), e.Bounds.X, e.Bounds.Y + 3);
        }

        #endregion

        #region 搜索框事件

	    /// <summary>
        /// 搜索框事件
        /// </summary>
        /// <param name="sender"></param>
	    /// <param name="e"></param>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Searches only when the selected item is a ListItem. The value is converted to a
            // long, so the "全部" entry gives -1 and a value that won't parse gives app_error_id.
            ListItem t = this.cmb_App_Type.SelectedItem as ListItem;
            if (t != null)
            {
                UC_App_List frm = null;
                UC_App_Installed frm1 = null;
                // Only 应用商店 opens the store list. The default branch serves the installed view and
                // any other state, passing the raw text box contents (possibly the placeholder) as
                // the keyword.
                switch (CurrentIndex)
                {
                    case CurrentItem.应用商店:
                        frm = new UC_App_List(this, _Convert.StrToLong(t.Value, app_error_id), this.tb_search.Text);
                        this.DisplayPanel(frm);
                        break;
                    default:
                        frm1 = new UC_App_Installed(this, _Convert.StrToLong(t.Value, app_error_id), this.tb_search.Text);
                        this.DisplayPanel(frm1);
                        break;
                }
            }
        }

        /// <summary>
        /// 文本框得到焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbSearch_GotFocus(object sender, EventArgs e)
        {
            // The placeholder string doubles as the empty state. Clearing it on focus keeps the
            // user from typing after it, and LostFocus puts it back when the box is left blank or
            // holds only spaces.
            if ("请输入关键词" == tb_search.Text)
            {
                tb_search.Text = string.Empty;
            }
        }
        /// <summary>
        /// 文本框失去焦点事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbSearch_LostFocus(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tb_search.Text.Trim()))
            {
                tb_search.Text = "请输入关键词";
            }
        }
        #endregion

        #region 绑定应用分类

        /// <summary>
        /// Items are ListItem objects whose text is the category name and whose value is its
        /// unifyid. The search handler reads that value back.
        /// </summary>
        private void Bind_AppType()
        {

            // When the query returns no rows, the existing items are not cleared, and only the
            // "全部" entry is added in front.
            DataTable dt = IsvClientFunction.GetAppItemsList();
            ListItem list = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                this.cmb_App_Type.Items.Clear();
                foreach (DataRow r in dt.Rows)
                {
                    list = new ListItem(r["name"].ToString(), r["unifyid"].ToString());
                    this.cmb_App_Type.Items.Add(list);
                }
            }

            // "全部" with value "-1" always goes to index 0, ahead of the category rows, so the
            // count check below is always true and it becomes the default selection.
            this.cmb_App_Type.Items.Insert(0, new ListItem("全部", "-1"));

            if (this.cmb_App_Type.Items.Count > 0)
            {
                this.cmb_App_Type.SelectedIndex = 0;
            }
        }

        #endregion



        /// <summary>
        /// 加载显示应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmDeskAppShop_Load(object sender, EventArgs e)
        {
            //默认显示应用商店
            this.CurrentIndex = CurrentItem.应用商店;
            //加载应用商店类型
            this.panel_app_shop_sub.Height      = 0;
            this.panel_app_installed_sub.Height = 0;
            // Both sub panel heights are zero at this point, so SelectAllAppItem takes its load
            // path and builds the store sidebar rather than collapsing it.
            this.SelectAllAppItem(true);
            this.BindInstallCount();
            //当前这个加载等待图标显示
            this.Frm_ApplicationDesk.shovegif1.Visible = true;
            // 开启线程处理获取应用信息
            ThreadStart threadStart = delegate()
            {
                // Load returns before the list is built, so the form can appear with the wait icon
                // showing first. The short sleep delays the work until after that.
                Thread.Sleep(50);
                // Invoke runs RefreshViewAppInstance on the UI thread, because the new list
                // control must be created and added on the thread that owns the form. The cast
                // makes the boxed argument a long, matching MethodThread, and -1 requests every
                // category.
                this.Invoke(new MethodThread(RefreshViewAppInstance), (long)-1);
            };
            Thread thread = new Thread(threadStart);
            // As a background thread, it does not keep the process alive if the window closes
            // before it runs.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 应用商店加载应用类型
        /// </summary>
        public void LoadAppItemList(long appTypeId)
        {
            // Rebuilds the store sidebar from scratch each time. The old buttons are removed and
            // the panel height is recomputed from the new ones.
            panel_app_shop_sub.Controls.Clear();

                DataTable dt = IsvClientFunction.GetAppItemsList();
                int appItemCount = 0; //确定2级树的大小
                if (dt != null && dt.Rows.Count > 0)
                {
                    string TabName = "";
                    long _appTypeId = 0;
                    foreach (DataRow r in dt.Rows)
                    {
                        // The category id comes from the UnifyId column. A value that won't parse
                        // becomes app_error_id, and that id is then used for the count, the Tag
                        // and the Name.
                        _appTypeId = _Convert.StrToLong(r["UnifyId"].ToString(), app_error_id);
                        //应用数量   
                        TabName = string.Format("   {0}({1})", r["Name"].ToString(), IsvClientFunction.GetAppCount(_appTypeId, false, false).ToString());
                        C_App_Shop_LeftButton buttun = new C_App_Shop_LeftButton(_appTypeId, this, TabName);
                        // Store buttons carry a third "0" field. Click handlers only read field 1,
                        // so "label_app_shop|5|0" opens category 5.
                        buttun.mLabel_Text.Tag = string.Format("{0}|{1}|{2}", "label_app_shop", _appTypeId.ToString(), "0");
                        buttun.mLabel_Text.Click += new EventHandler(AppTypeItemClick);
                        buttun.Name = string.Format("{0}|{1}|{2}", "label_app_shop", _appTypeId.ToString(), "0");
                        this.panel_app_shop_sub.Controls.Add(buttun);
                        // With top docking, the control at the front of the z-order is docked last
                        // and therefore sits lowest. Bringing each new button to front keeps the
                        // rows in the DataTable's order from top to bottom.
                        buttun.Dock = DockStyle.Top;
                        buttun.BringToFront();
                        // The panel is sized to fit its buttons exactly. For example, three 30 px
                        // buttons give a 90 px panel, and no rows give 0, which leaves the panel
                        // collapsed.
                        appItemCount += buttun.Height;
                    }
                }
            
            panel_app_shop_sub.Height = appItemCount;
        }

        /// <summary>
        /// 已安装应用加载应用类型
        /// </summary>
        /// <param name="appTypeId"></param>
        public void LoadAppInstalledItemList(long appTypeId)
        {
            // Same layout as LoadAppItemList, but with installed counts, two-field names and
            // AppItemsClick as the handler. It ends with an extra system-applications button.
            panel_app_installed_sub.Controls.Clear();

                DataTable dt = IsvClientFunction.GetAppItemsList();
                long _appTypeId = 0;
                int appItemCount = 0;
                if (dt != null && dt.Rows.Count > 0)
                {
                    string TabName = "";
                    foreach (DataRow r in dt.Rows)
                    {
                        _appTypeId  = _Convert.StrToLong(r["unifyid"].ToString(), app_error_id);

                        //应用数量   
                        TabName     = string.Format("   {0}({1})", r["name"].ToString(),
                            IsvClientFunction.GetInstalAppCount(_appTypeId, false).ToString());

                        IsvClientFunction.CheckIsPrivateApp(_appTypeId);
                        C_App_Shop_LeftButton buttun = new C_App_Shop_LeftButton(_appTypeId, this, TabName);
                        // Installed buttons use two fields, for example "label_app_installed|5".
                        // SelectControl relies on the 20-character "label_app_installed|" prefix
                        // of this form.
                        buttun.mLabel_Text.Tag  = string.Format("{0}|{1}", "label_app_installed", _appTypeId.ToString());
                        buttun.mLabel_Text.Click     += new EventHandler(AppItemsClick);
                        buttun.Name             = string.Format("{0}|{1}", "label_app_installed", _appTypeId.ToString());
                        this.panel_app_installed_sub.Controls.Add(buttun);
                        buttun.Dock                  = DockStyle.Top;
                        buttun.BringToFront();
                        appItemCount += buttun.Height;
                        
                    }
                }

                // Added after the category rows and brought to front, so it docks at the bottom of
                // the list. Its count comes from GetInstalAppCount(-1, true).
                C_App_Shop_LeftButton buttunLocal = new C_App_Shop_LeftButton(1, this, string.Format("   系统应用({0})", IsvClientFunction.GetInstalAppCount(-1, true).ToString()));
                // The Tag's id field is "-11" rather than the 1 passed to the constructor.
                // AppItemsClick therefore opens the installed list for -11, and SelectControl
                // looks for exactly this Name.
                buttunLocal.mLabel_Text.Tag = string.Format("{0}|{1}","label_app_installed", "-11");
                buttunLocal.mLabel_Text.Click += new EventHandler(AppItemsClick);
                buttunLocal.Name = string.Format("{0}|{1}","label_app_installed", "-11");
                this.panel_app_installed_sub.Controls.Add(buttunLocal);
                buttunLocal.Dock = DockStyle.Top;
                buttunLocal.BringToFront();
                appItemCount += buttunLocal.Height;
                
            

            // The height includes the system button, so this panel is never zero-height after a
            // load.
            panel_app_installed_sub.Height = appItemCount;
        }

        /// <summary>
        /// 重新开始加载应用商店
        /// </summary>
        public void ReViewAppInstance(long appTypeId)
        {
            // Zeroing both heights before SelectAllAppItem(true) forces that call down its load
            // path, so the store sidebar is always rebuilt here rather than toggled shut.
            this.CurrentIndex = CurrentItem.应用商店;
            this.panel_app_shop_sub.Height      = 0;
            this.panel_app_installed_sub.Height = 0;
            UC_App_List ucal = new UC_App_List(this, appTypeId,null);
            this.DisplayPanel(ucal);
            
            this.SelectAllAppItem(true);
        }

        /// <summary>
        /// 处理非windows事件
        /// </summary>
        /// <param name="appTypeId"></param>
        public void RefreshViewAppInstance(long appTypeId)
        {
            // Used by the Load thread through Invoke. It shows the store list for the given
            // category but leaves the sidebar that Load has already built untouched.
            this.CurrentIndex = CurrentItem.应用商店;
            this.panel_app_shop_sub.Height = 0;
            this.panel_app_installed_sub.Height = 0;
            UC_App_List ucal = new UC_App_List(this, appTypeId,null);
            this.DisplayPanel(ucal);
        }

        /// <summary>
        /// 切换页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void subMenuClick(object sender, EventArgs e)
        {
            // The section is chosen by the sender's Tag string. Each case sets CurrentIndex before
            // creating its view, so later searches and hover colours follow the new section.
            string sender_info = ((Control)sender).Tag.ToString();


            switch (sender_info)
            {
                case "label_release_app_list":
                    this.CurrentIndex = CurrentItem.我发布的应用;
                    UC_MyApplications uc_application_list = new UC_MyApplications(this);
                    this.DisplayPanel(uc_application_list);
                    break;

                case "label_release_app":
                    this.CurrentIndex = CurrentItem.发布我的应用;
                    UC_MyReleaseApplication uc_release_application = new UC_MyReleaseApplication(this);
                    this.DisplayPanel(uc_release_application);
                    break;

                // Collapses the installed sidebar and shows every store category (-1).
                // SelectAllAppItem then toggles the store sidebar: it closes if it was open, and
                // it rebuilds if it was closed.
                case "label_app_shop":
                    this.CurrentIndex = CurrentItem.应用商店;
                    this.panel2.BackgroundImage = Properties.Resources.client_desk_dropdown;
                    this.panel3.BackgroundImage = Properties.Resources.client_desk_dropdown1;
                    //加载应用商店类型
                    this.panel_app_installed_sub.Height = 0;
                    UC_App_List ucal = new UC_App_List(this, -1, null);
                    this.DisplayPanel(ucal);
                    SelectAllAppItem(true);
                    panel_app_shop.BackgroundImage       = Properties.Resources.client_desk_sub_leftbutton;
                    panel_app_installed.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    break;

                // Mirror of the store case: it shows all installed applications (-1, empty
                // keyword) and toggles the installed sidebar through SelectAllAppInstalledItem.
                case "label_app_installed":
                    this.CurrentIndex = CurrentItem.已安装的应用;
                    this.panel2.BackgroundImage = Properties.Resources.client_desk_dropdown1;
                    this.panel3.BackgroundImage = Properties.Resources.client_desk_dropdown;
                    //加载已安装类型
                    this.panel_app_shop_sub.Height = 0;
                    UC_App_Installed uc_installed = new UC_App_Installed(this, -1, "");
                    this.DisplayPanel(uc_installed);
                    //默认选择所有应用
                    this.SelectAllAppInstalledItem(true);
                    panel_app_installed.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_app_shop.BackgroundImage       = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    break;
            }
        }

        /// <summary>
        /// 已安装应用类型菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void AppItemsClick(object sender, EventArgs e)
        {
            // Handles clicks on the label inside an installed-sidebar button. The label's parent
            // is the button, whose Name becomes CurrentLeftButton before every sibling is
            // re-highlighted.
            Control table = sender as Control;
            if (table != null)
            {
                C_App_Shop_LeftButton clickItem = table.Parent as C_App_Shop_LeftButton;
                if (clickItem != null)
                {
                    this.CurrentLeftButton = clickItem.Name;
                    clickItem.IsSelected = true;
                    // Only the panel for the clicked button's section is re-highlighted.
                    // SelectControl leaves only the button whose Name equals CurrentLeftButton
                    // selected.
                    if (clickItem.Name.StartsWith("label_app_shop"))
                    {
                        foreach (Control c in this.panel_app_shop_sub.Controls)
                        {
                            SelectControl(c);
                        }
                    }
                    if (clickItem.Name.StartsWith("label_app_installed"))
                    {
                        foreach (Control c in this.panel_app_installed_sub.Controls)
                        {
                            SelectControl(c);
                        }
                    }
                }

                if (table.Tag != null && table.Tag.ToString() != "")
                {
                    // Field 1 of the Tag is the category id. For "label_app_installed|-11" it
                    // yields -11, and a Tag with no '|' shows nothing.
                    string[] tagInfo = table.Tag.ToString().Split('|');

                    if (tagInfo.Length > 1)
                    {
                        //列出查询分类的所有应用列表
                        UC_App_Installed uc_installed = new UC_App_Installed(this, _Convert.StrToLong(tagInfo[1], app_error_id), "");
                        this.DisplayPanel(uc_installed);
                    }
                }
            }
        }

        /// <summary>
        /// Same selection logic as AppItemsClick, but wired to store-sidebar labels, so the Tag's
        /// id opens the store list (UC_App_List) instead of the installed one.
        /// </summary>
        public void AppTypeItemClick(object sender, EventArgs e)
        {
            Control table = sender as Control;
            if (table != null)
            {
                C_App_Shop_LeftButton clickItem = table.Parent as C_App_Shop_LeftButton;
                if (clickItem != null)
                {
                    this.CurrentLeftButton = clickItem.Name;
                    clickItem.IsSelected = true;
                    if (clickItem.Name.StartsWith("label_app_shop"))
                    {
                        foreach (Control c in this.panel_app_shop_sub.Controls)
                        {
                            SelectControl(c);
                        }
                    }
                    if (clickItem.Name.StartsWith("label_app_installed"))
                    {
                        foreach (Control c in this.panel_app_installed_sub.Controls)
                        {
                            SelectControl(c);
                        }
                    }
                }

                if (table.Tag != null && table.Tag.ToString() != "")
                {
                    string[] tagInfo = table.Tag.ToString().Split('|');

                    if (tagInfo.Length > 1)
                    {
                        //列出查询分类的所有应用列表
                        UC_App_List ucInstalledList = new UC_App_List(this, _Convert.StrToLong(tagInfo[1], app_error_id), null);
                        this.DisplayPanel(ucInstalledList);
                    }
                }
            }
        }

        /// <summary>
        /// 应用商店应用类型子梅单的点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SubAppItemsClick(object sender, EventArgs e)
        {
            // Opens the detail view for one application from a list entry. The click may come from
            // the list entry itself or from a control nested two or three levels inside it.
            Control table = sender as Control;
            if (table != null)
            {
                // Walks upward from the sender until a Sub_UC_App_List is found, trying the
                // sender, then its grandparent, then its great-grandparent.
                Sub_UC_App_List clickItem = sender as Sub_UC_App_List;
                if (clickItem == null)
                {
                    clickItem = table.Parent.Parent as Sub_UC_App_List;
                }
                if (clickItem == null)
                {
                    clickItem = table.Parent.Parent.Parent as Sub_UC_App_List;
                }
                if (clickItem != null)
                {
                    // The application id is read from the clicked control's Name, not its Tag, in
                    // "x|id" form. For "x|42", field 1 gives 42.
                    string[] reads = table.Name.ToString().Split('|');

                    if (reads.Length > 1)
                    {
                        UC_App_Shop uc_app = new UC_App_Shop(_Convert.StrToLong(reads[1], app_error_id), this, Frm_ApplicationDesk);

                        // The private check converts the id with a fallback of 0, unlike the
                        // app_error_id fallback used for the view itself.
                        uc_app.IsPrivate = IsvClientFunction.CheckIsPrivateApp(_Convert.StrToLong(reads[1], 0));
                        //判断是否是私有应用
                        this.DisplayPanel(uc_app);

                        this.CurrentLeftButton = clickItem.Name;
                    }
                }
            }

        }

        /// <summary>
        /// 选择全部应用商店的应用标签
        /// </summary>
        /// <param name="srcMain"></param>
        private void SelectAllAppItem(bool srcMain)
        {
            // The srcMain flag makes this a toggle. An open store sidebar is collapsed and nothing
            // is loaded, while a closed one, or any call with false, is rebuilt.
            this.CurrentIndex = CurrentItem.应用商店;
            this.panel_app_installed_sub.Height = 0;
            if (this.panel_app_shop_sub.Height != 0)
            {
                if (srcMain)
                {
                    this.panel_app_shop_sub.Height = 0;
                    return;
                }
            }
            this.LoadAppItemList(-1);
        }

        /// <summary>
        /// 选择全部已安装的应用商店的应用标签
        /// </summary>
        /// <param name="srcMain"></param>
        private void SelectAllAppInstalledItem(bool srcMain)
        {
            // Installed-side twin of SelectAllAppItem. It collapses an open installed sidebar when
            // srcMain is true, and otherwise rebuilds it through LoadAppInstalledItemList.
            this.CurrentIndex = CurrentItem.已安装的应用;
            this.panel_app_shop_sub.Height = 0;
            if (this.panel_app_installed_sub.Height != 0)
            {
                if (srcMain)
                {
                    this.panel_app_installed_sub.Height = 0;
                    return;
                }
            }
            this.LoadAppInstalledItemList(-1);
        }

        /// <summary>
        /// Sets one sidebar button's selected state. Callers loop it over a whole panel so that at
        /// most the intended button stays selected.
        /// </summary>
        private void SelectControl(Control cs)
        {
            C_App_Shop_LeftButton c = cs as C_App_Shop_LeftButton;

            if (c != null)
            {
                // The detail-view mode applies only to installed-sidebar buttons. Store buttons,
                // and any button while the flag is off, use the plain Name comparison below.
                if (is_view_detail_application && c.Name.IndexOf("label_app_installed") >= 0)
                {
                    // Substring(20) removes the "label_app_installed|" prefix. For
                    // "label_app_installed|7" it yields 7, and text that won't parse gives -9.
                    int app_type_id = _Convert.StrToInt(this.CurrentLeftButton.Substring(20), -9);

                    string current_type_id = "label_app_installed|" + IsvClientFunction.GetAppTypeByAppId(app_type_id).ToString();

                    // Ids 1 to 3 select only the system button "label_app_installed|-11". Any
                    // other id selects the button named after the type returned by
                    // GetAppTypeByAppId: if that returns 2, "label_app_installed|2" is selected.
                    if (app_type_id > 0 && app_type_id < 4)//默认类型
                    {
                        if (c.Name == "label_app_installed|-11")
                        {
                            c.IsSelected = true;
                        }
                        else
                        {
                            c.IsSelected = false;
                        }
                    }
                    else if (c.Name != current_type_id)
                    {
                        c.IsSelected = false;
                    }
                    else
                    {
                        // Clearing the flag here means buttons visited after the match fall back
                        // to the exact-Name comparison. This happens because they are iterated in
                        // collection order.
                        c.IsSelected = true;
                        this.is_view_detail_application = false;
                    }
                }
                else
                {
                    if (c.Name != CurrentLeftButton)
                    {
                        c.IsSelected = false;
                    }
                    else
                    {
                        c.IsSelected = true;
                    }
                }
            }

        }

        /// <summary>
        /// Makes c the only child of the right panel. Every other previous child is disposed, and
        /// passing null simply empties the panel.
        /// </summary>
        public void DisplayPanel(UserControl c)
        {
            this.SuspendLayout();
            // The children are copied out before Clear so they can still be disposed afterwards.
            Control[] old = new Control[this.panel_right.Controls.Count];
            this.panel_right.Controls.CopyTo(old, 0);
            this.panel_right.Controls.Clear();
            foreach (Control o in old)
            {
                // Skipping c means a control that was already shown is re-added rather than
                // disposed.
                if (o != c)
                {
                    o.Dispose();
                }
            }
            if (c != null)
            {
                this.panel_right.Controls.Add(c);
                c.Dock = DockStyle.Fill;
                c.Visible = true;
            }
            // Layout is suspended around the swap so the panel is laid out once, after the new
            // control is docked to fill it.
            this.ResumeLayout(true);
        }

        #region 绑定应用所有使用的应用数

        /// <summary>
        /// Writes the two header totals in the form "(n)". The first is the visible-application
        /// count including the user's private applications, and the second is the installed count.
        /// </summary>
        public void BindInstallCount()
        {
            this.lb_app_all_count.Text      = string.Format("({0})", this.GetInstallCount(InstallTypeCount.全部应用_私有应用).ToString());
            this.lb_app_install_all_count.Text = string.Format("({0})", this.GetInstallCount(InstallTypeCount.已安装应用).ToString());
        }

        /// <summary>
        /// 取得应用分类名称
        /// </summary>
        /// <param name="appTypeId"></param>
        /// <returns></returns>
        public static string GetAppTypeNameByAppTypeId(long appTypeId)
        {
            // Returned when no row matches. A NULL Name comes back as DBNull, which passes the
            // null check and yields an empty string instead.
            string re_name = "-9";
            string str_sql = string.Format("select Name from T_ApplicationTypes where UnifyId = {0}", appTypeId.ToString());
            DataTable dt = SQLiteHelper.GetDataTable(str_sql);
            if (dt!=null && dt.Rows.Count>0 && dt.Rows[0]["Name"]!=null)
            {
                return dt.Rows[0]["Name"].ToString();
            }
            return re_name;
        }

        /// <summary>
        /// 取得应用名称
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static string GetAppNameByAppId(long appId)
        {
            string re_name = "-9";
            string str_sql = string.Format("select Name from T_Applications where UnifyId = {0}", appId.ToString());
            DataTable dt = SQLiteHelper.GetDataTable(str_sql);
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["Name"] != null)
            {
                return dt.Rows[0]["Name"].ToString();
            }
            return re_name;
        }

        /// <summary>
        /// 取得行业名称
        /// </summary>
        /// <param name="industryId"></param>
        /// <returns></returns>
        public static string GetIndustryNameByIndustryId(long industryId)
        {
            // Only site types with isShow = 1 are found. Any other id, including a hidden one,
            // returns "全部".
            string re_name = "全部";
            string str_sql = string.Format("select Name from T_SiteTypes where isShow = 1 and UnifyId = {0}", industryId.ToString());
            DataTable dt = SQLiteHelper.GetDataTable(str_sql);
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0]["Name"] != null)
            {
                return dt.Rows[0]["Name"].ToString();
            }
            return re_name;
        }

        /// <summary>
        /// Only 全部应用, 全部应用_私有应用 and 已安装应用 are handled by GetInstallCount. Every other member leaves
        /// the count at 0.
        /// </summary>
        private enum InstallTypeCount
        {
            全部应用 = 0,
            全部应用_共有应用 = 1,
            全部应用_私有应用 = 2,
            全部应用_共有类别应用 = 3,
            全部应用_私有类别应用 = 4,
            已安装应用 = 5,
            已安装应用_共有应用 = 6,
            已安装应用_私有应用 = 7,
            已安装应用_系统应用 = 8,
            已安装应用_共有类别应用 = 9,
            已安装应用_私有类别应用 = 10,

        }

        /// <summary>
        /// 按类型统计已安装的应用数量
        /// </summary>
        /// <param name="insType"></param>
        /// <returns></returns>
        private int GetInstallCount(InstallTypeCount insType)
        {
            // Starts at 0, so an unhandled member returns 0. A negative scalar is also clamped to
            // 0 on return.
            int count = 0;
            string user_private_app;
            switch (insType)
            {
                case InstallTypeCount.全部应用:
                    count = SQLiteHelper.ExecuteScalar("select count(1) from t_Applications where State = 1 and `Id` > 3");
                    break;
                case InstallTypeCount.全部应用_私有应用:
                    // An empty list is replaced by "-1", so the second IN clause reads "in (-1)"
                    // and the SQL stays valid.
                    user_private_app = IsvClientFunction.UserPrivateAppInstallList;
                    if (string.IsNullOrEmpty(user_private_app))
                    {
                        user_private_app = "-1";
                    }
                    // An application is counted when it is in state 1, has an Id above 3, and is
                    // public, in the user's use list, or in their private install list. The use
                    // list is spliced in as text, so it must be a comma-separated id list.
                    count = SQLiteHelper.ExecuteScalar(string.Format("select count(1) from t_Applications where State = 1 and `Id` > 3 and (is_private = 0 or UnifyId in ({0}) or UnifyId in ({1}))"
                        , IsvClientFunction.GetUserUseAppList(PublicValue.currentLoginedUser.ID)
                        ,user_private_app));
                    break;
                case InstallTypeCount.已安装应用:
                    // The installed total is the sum of two GetInstalAppCount calls with different
                    // flag combinations.
                    count = IsvClientFunction.GetInstalAppCount(0, false, false) + IsvClientFunction.GetInstalAppCount(0, true, true);
                    break;
            }

            return count >= 0 ? count : 0;
        }

        #endregion

        /// <summary>
        /// 我的应用－内外框移进移出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_app_shop_MouseEnter(object sender, EventArgs e)
        {
            // Hover colour for the store header. MouseLeave restores the other colour only when
            // the store is not the current section.
            this.label_app_shop.ForeColor = Color.FromArgb(103, 103, 103);
        }

        private void panel_app_shop_MouseLeave(object sender, EventArgs e)
        {
            // The leave colour is built with alpha 0, and it is applied only when another section
            // is active. The active header keeps whatever colour it already has.
            if (this.CurrentIndex != CurrentItem.应用商店)
            {
                this.label_app_shop.ForeColor = Color.FromArgb(0, 104, 100, 99);
            }
        }

        private void panel_app_installed_MouseEnter(object sender, EventArgs e)
        {
            this.label_app_installed.ForeColor = Color.FromArgb(103, 103, 103);
        }

        private void panel_app_installed_MouseLeave(object sender, EventArgs e)
        {
            if (this.CurrentIndex != CurrentItem.已安装的应用)
            {
                this.label_app_installed.ForeColor = Color.FromArgb(0, 104, 100, 99);
            }
        }

        /// <summary>
        /// Matches RefreshViewAppInstance so Control.Invoke can pass it a category id from the
        /// loader thread.
        /// </summary>
        private delegate void MethodThread(long appTypeId);

        /// <summary>
        /// The values that CurrentIndex can take. 重置 is the initial value before Load and is never
        /// assigned in this class.
        /// </summary>
        enum CurrentItem
        {
            应用商店 = 0,
            已安装的应用,
            我发布的应用,
            发布我的应用,
            重置,
        }
    }
}
