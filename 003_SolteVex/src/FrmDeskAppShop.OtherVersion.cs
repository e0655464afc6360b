/*
 * Builds an app-store window with three areas: a left menu with two collapsible sections (store
 * apps by type, installed apps by type), a top bar with a type filter and keyword search, and a
 * right panel that shows one user control at a time through DisplayPanel. Left-menu rows are built
 * from IsvClientFunction.GetAppItemsList and carry their type id inside Tag and Name strings,
 * which the click handlers split on '|' to choose the list to show. CurrentIndex records the
 * active section and decides what a search shows and how the headers react to the mouse.
 * CurrentLeftButton and is_view_detail_application together drive row highlighting through
 * SelectControl. A submenu's Height doubles as its open or closed state, where 0 means collapsed,
 * and the Select… methods toggle on it. Static helpers read single names from local SQLite tables.
 */
using SolteVex.MessageClient;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using Shove;
using SolteVex.PublicClass;
using SolteVex.SystemForms;
using SolteVex.Properties;
using SolteVex.UControl.Detail;

namespace SolteVex
{
    public class FrmDeskAppShop : Form
    {
        /// <summary>
        /// Set only by the constructor. Load turns on its shovegif1, and SubAppItemsClick passes it
        /// to each UC_App_Shop it creates.
        /// </summary>
        public FrmApplicationDesk Frm_ApplicationDesk;

        /// <summary>
        /// The active left-menu section. btnSearch_Click tells only 应用商店 apart from every other
        /// value, and the MouseLeave handlers read it to keep the active header coloured.
        /// </summary>
        private enum CurrentItem
        {
            应用商店,
            已安装的应用,
            我发布的应用,
            发布我的应用,
            重置
        }

        /// <summary>
        /// Read once per instance, when the field is initialised. A missing or empty key means
        /// false. Any other value turns publishing on only if it equals "true", ignoring case.
        /// </summary>
        public bool is_release_show = ConfigurationManager.AppSettings["IsReleaseShow"] == null || string.IsNullOrEmpty(ConfigurationManager.AppSettings["IsReleaseShow"]) ? false : ConfigurationManager.AppSettings["IsReleaseShow"].ToString().ToLower() == "true" ? true : false ;
        /// <summary>
        /// 是否查看应用详情
        /// </summary>
        public bool is_view_detail_application = false;
        /// <summary>
        /// Stays 重置 until Load switches it to 应用商店.
        /// </summary>
        CurrentItem CurrentIndex = CurrentItem.重置;
        /// <summary>
        /// Holds the Name of the last selected left-menu row, which SelectControl compares against.
        /// </summary>
        string CurrentLeftButton = "label_app_shop";
        /// <summary>
        /// Fallback passed to StrToLong, so a type or app id that fails to parse travels on as -9.
        /// </summary>
        public static readonly long app_error_id = -9;
        /// <summary>
        /// Events are wired after InitializeComponent so the designer controls exist. The header
        /// panels get subMenuClick in InitializeComponent and their labels get it here, so a click
        /// on either part of a header reaches the same tag. Bind_AppType runs last, so the type
        /// filter is filled synchronously before the form is first shown.
        /// </summary>
        public FrmDeskAppShop(FrmApplicationDesk frm_Application)
        {
            InitializeComponent();
            this.Frm_ApplicationDesk = frm_Application;
            this.Load += new EventHandler(FrmDeskAppShop_Load);
            this.label_app_shop.Click += new EventHandler(subMenuClick);
            this.label_app_installed.Click += new EventHandler(subMenuClick);
            this.panel_title_info.Visible = false;
            this.panel_release_app.Visible = false;
            // The type combo is owner-drawn (OwnerDrawVariable in InitializeComponent), and
            // cmb_App_Type_DrawItem paints each row inside this height.
            this.cmb_App_Type.ItemHeight = 20;
            this.cmb_App_Type.DrawItem += new DrawItemEventHandler(cmb_App_Type_DrawItem);
            //根据配置是否显示发布功能;
            if (is_release_show)
            {
                this.panel_title_info.Visible = true;
                this.panel_release_app.Visible = true;
                // The publish handlers are attached only when publishing is enabled, so the hidden
                // labels never dispatch.
                this.label_button_my.Click += new EventHandler(subMenuClick);
                this.lb_release_app.Click += new EventHandler(subMenuClick);
            }
            this.tb_search.GotFocus += new System.EventHandler(this.tbSearch_GotFocus);
            this.tb_search.LostFocus += new System.EventHandler(this.tbSearch_LostFocus);
            this.btnSearch.HandleClick += new System.EventHandler<EventArgs>(this.btnSearch_Click);
            this.Bind_AppType();
        }
        /// <summary>
        /// Windows Forms reads this property when the window handle is created, so the extra style
        /// is in place from the first paint.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get 
            { 
                CreateParams cp = base.CreateParams; 
                // 0x02000000 is WS_EX_COMPOSITED. It makes Windows paint this form and all its
                // child controls through one off-screen buffer, which cuts flicker when the right
                // panel and the side-menu rows are rebuilt.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        /// <summary>
        /// Every item is a ListItem, whose ToString returns its Text, so the visible label is the
        /// type name or 全部.
        /// </summary>
        void cmb_App_Type_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index of -1 is drawn when the combo has no selection. Returning early avoids
            // indexing Items with -1.
            if (e.Index < 0)
            {
                return;
            }
            e.DrawBackground();//绘制背景
            e.DrawFocusRectangle();//绘制焦点框

            // The text is moved down 3 px inside the 20 px item height set in the constructor.
            e.Graphics.DrawString(cmb_App_Type.Items[e.Index].ToString(),
                cmb_App_Type.Font, new SolidBrush(cmb_App_Type.ForeColor),
                                       e.Bounds.X, e.Bounds.Y + 3);//绘制当前文本
        }
        /// <summary>
        /// Each search builds a new list control for the selected type id and keyword and replaces
        /// the right panel. When the combo has no selection nothing happens, but Bind_AppType
        /// always inserts and selects 全部, so a selection normally exists.
        /// </summary>
        void btnSearch_Click(object sender, EventArgs e)
        {
            long appTypeId=0;
            ListItem i = cmb_App_Type.SelectedItem as ListItem;
            // The placeholder literal must match the designer's initial Text and the two focus
            // handlers, otherwise the prompt would be sent as a keyword.
            string keyword = "请输入关键词" == tb_search.Text ? string.Empty : tb_search.Text;
            if (i != null)
            {
                // Any state other than 应用商店, including the publishing views, searches installed
                // apps.
                switch (CurrentIndex)
                {
                    case CurrentItem.应用商店:
                        // 全部 carries Value "-1", so searching with it sends -1, the same all-types
                        // id that Load and the header clicks use.
                        UC_App_List item = new UC_App_List(this, Shove._Convert.StrToLong(i.Value, app_error_id), keyword);
                        this.DisplayPanel(item);
                        break;
                     default:
                        UC_App_Installed item1 = new UC_App_Installed(this, Shove._Convert.StrToLong(i.Value, app_error_id), keyword);
                        this.DisplayPanel(item1);
                        break;
                 }
            }
               
        }
        /// <summary>
        /// Together with tbSearch_LostFocus this imitates placeholder text, since the plain TextBox
        /// has none of its own.
        /// </summary>
        void tbSearch_GotFocus(object sender, EventArgs e)
        {
            // Clears the placeholder only when the text matches it exactly, so a typed keyword is
            // kept.
            if ("请输入关键词" == this.tb_search.Text)
            {
                this.tb_search.Text = string.Empty;
            }
        }
        /// <summary>
        /// Trim is used only for the test, so a non-blank keyword keeps its surrounding spaces.
        /// </summary>
        void tbSearch_LostFocus(object sender, EventArgs e)
        {
            // A box that is empty or holds only whitespace gets the placeholder back.
            if (string.IsNullOrEmpty(this.tb_search.Text.Trim()))
            {
                this.tb_search.Text = "请输入关键词";
            }
        }
        /// <summary>
        /// Fills the type filter from the same type table the left menu uses, with Text from name
        /// and Value from unifyid. The item list is cleared only when rows come back, so an empty
        /// or null result still ends with 全部 at index 0.
        /// </summary>
        void Bind_AppType()
        {
            DataTable dt = IsvClientFunction.GetAppItemsList();
            ListItem item = null;
            if (dt!=null&&dt.Rows.Count>0)
            {
                cmb_App_Type.Items.Clear();
                foreach (DataRow dr in dt.Rows)
                {
                    item = new ListItem(dr["name"].ToString(), dr["unifyid"].ToString());
                    cmb_App_Type.Items.Add(item);
                }
            }
            // This runs whether or not any types loaded, so the filter always offers the all-types
            // choice with id -1.
            cmb_App_Type.Items.Insert(0, new ListItem("全部", "-1"));
            // After the insert the count is at least 1, so index 0 is always selected.
            if(cmb_App_Type.Items.Count>0)
            {
                cmb_App_Type.SelectedIndex = 0;
            }
        }
        #region 方便将方法扔到线程里边去
        /// <summary>
        /// Its signature matches RefreshViewAppInstance, so Load's worker thread can pass that
        /// method to Control.Invoke with an argument array.
        /// </summary>
        private delegate void MethodThread(long appTypeId);
        #endregion
        /// <summary>
        /// The steps run in order: state is reset, the store submenu is built with counts, the
        /// header totals are filled and the owner's loading image is shown. The first right-panel
        /// list is deferred to a worker thread.
        /// </summary>
        private void FrmDeskAppShop_Load(object sender, EventArgs e)
        {
            CurrentIndex = CurrentItem.应用商店;
            // Both submenus start at height 0 so that SelectAllAppItem takes the load branch
            // instead of the collapse branch.
            this.panel_app_shop_sub.Height = 0;
            this.panel_app_installed_sub.Height = 0;
            SelectAllAppItem(true);
            // Fills the totals beside the two section headers.
            BindInstallCount();
            this.Frm_ApplicationDesk.shovegif1.Visible = true;
            // The first list is built after Load returns. The worker thread waits 50 ms and then
            // hands the call back to the UI thread through Invoke, because RefreshViewAppInstance
            // touches controls. -1 is the same "all types" value used by the "全部" entry.
            Thread t = new Thread(() =>
                            {
                                Thread.Sleep(50);//此处语句后再出现
                                // Invoke blocks the worker until RefreshViewAppInstance has
                                // finished on the UI thread. RefreshViewAppInstance also sets both
                                // submenu heights to 0, so the store submenu built a moment
                                // earlier ends up collapsed after startup.
                                this.Invoke(new MethodThread(this.RefreshViewAppInstance), -1);
                            });
            // A background thread does not keep the process alive if the window closes before it
            // runs.
            t.IsBackground = true;
            t.Start();
        }
        /// <summary>
        /// Rebuilds the store submenu from scratch, one C_App_Shop_LeftButton per type. Each row's
        /// label is the type name followed by its GetAppCount result, so a type named Tools with 12
        /// apps reads "   Tools(12)".
        /// </summary>
        public void LoadAppItemList(long appTypeId)
        {
            panel_app_shop_sub.Controls.Clear();
            DataTable dt = IsvClientFunction.GetAppItemsList();
            int sub_height = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                int iIndex2 = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    long app_type_id = Shove._Convert.StrToLong(dr["UnifyId"].ToString(), app_error_id);
                    // GetAppCount is called once for every type row, so each rebuild fetches a
                    // fresh count for every type.
                    string app_name = string.Format("   {0}({1})", dr["Name"].ToString(), IsvClientFunction.GetAppCount(app_type_id, false,false).ToString());
                    C_App_Shop_LeftButton c2 = new C_App_Shop_LeftButton(app_type_id, this, app_name);
                    // The Tag and Name format is "label_app_shop|typeId|0". Click handlers split
                    // on '|' and read field 1, for example "label_app_shop|7|0" gives 7. An
                    // unparseable id becomes app_error_id.
                    c2.mLabel_Text.Tag = string.Format("{0}|{1}|{2}", "label_app_shop", app_type_id.ToString(),"0");
                    // Store rows go to AppTypeItemClick, which opens UC_App_List. Installed rows
                    // below use AppItemsClick instead.
                    c2.mLabel_Text.Click += new EventHandler(AppTypeItemClick);
                    // Name repeats the Tag so that SelectControl can match a row against
                    // CurrentLeftButton.
                    c2.Name = string.Format("{0}|{1}|{2}", "label_app_shop", app_type_id.ToString(), "0");
                    panel_app_shop_sub.Controls.Add(c2);
                    // Docking first and then bringing each row to the front keeps the rows in
                    // DataTable order, top to bottom.
                    c2.Dock = DockStyle.Top;
                    c2.BringToFront();
                    sub_height = sub_height + c2.Height;
                }
            }
            // The submenu height is the sum of the row heights. When no types come back it stays
            // 0, so the next click on the header reloads the list instead of collapsing it.
            panel_app_shop_sub.Height = sub_height;
        }
        /// <summary>
        /// Same pattern as LoadAppItemList for the installed section. Counts come from
        /// GetInstalAppCount, and a fixed system-apps row is always appended, so the submenu height
        /// includes that row even when no types load.
        /// </summary>
        public void LoadAppInstalledItemList(long appTypeId)
        {
            panel_app_installed_sub.Controls.Clear();
            DataTable dt = IsvClientFunction.GetAppItemsList();
            int sub_height = 0;
            if (dt != null && dt.Rows.Count > 0)
            {
                int iIndex2 = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    long app_typeid = Shove._Convert.StrToLong(dr["unifyid"].ToString(), app_error_id);
                    string app = string.Format("   {0}({1})", dr["name"].ToString(), IsvClientFunction.GetInstalAppCount(app_typeid, false).ToString()); 

                    // CheckIsPrivateApp is called once for every type row.
                    bool is_private = IsvClientFunction.CheckIsPrivateApp(app_typeid);
                    C_App_Shop_LeftButton c2 = new C_App_Shop_LeftButton(app_typeid, this, app);
                    // Installed rows use two fields, "label_app_installed|typeId". SelectControl
                    // strips exactly this prefix to read the id back.
                    c2.mLabel_Text.Tag = string.Format("{0}|{1}", "label_app_installed", app_typeid.ToString());
                    // Installed rows open UC_App_Installed for their type id through
                    // AppItemsClick.
                    c2.mLabel_Text.Click += new EventHandler(AppItemsClick);
                    c2.Name = string.Format("{0}|{1}", "label_app_installed", app_typeid.ToString());
                    panel_app_installed_sub.Controls.Add(c2);
                    c2.Dock = DockStyle.Top;
                    c2.BringToFront();
                    sub_height = sub_height + c2.Height;
                }
            }
            // The system-apps row is added after the type rows, so it docks at the bottom. Its Tag
            // and Name carry -11, and that id, not the 1 passed to the constructor, is what a
            // click sends to UC_App_Installed.
            C_App_Shop_LeftButton c3 = new C_App_Shop_LeftButton(1, this, string.Format("   系统应用({0})", IsvClientFunction.GetInstalAppCount(-1, true).ToString()));
            c3.mLabel_Text.Tag = string.Format("{0}|{1}", "label_app_installed", "-11");
            c3.mLabel_Text.Click += new EventHandler(AppItemsClick);
            c3.Name = string.Format("{0}|{1}", "label_app_installed", "-11");
            panel_app_installed_sub.Controls.Add(c3);
            c3.Dock = DockStyle.Top;
            c3.BringToFront();
            sub_height = sub_height + c3.Height;
            panel_app_installed_sub.Height = sub_height;
        }
        /// <summary>
        /// Shows the store list for appTypeId before rebuilding the store submenu, so the right
        /// panel is replaced even if the row build takes a while.
        /// </summary>
        public void ReViewAppInstance(long appTypeId)
        {
            CurrentIndex = CurrentItem.应用商店;
            #region 每次重新绑定前先隐藏上次的数据
            this.panel_app_shop_sub.Height = 0;
            this.panel_app_installed_sub.Height = 0;

            // Both submenus were just set to height 0, so SelectAllAppItem always rebuilds the
            // store submenu here. RefreshViewAppInstance leaves both submenus closed.
            UC_App_List item = new UC_App_List(this, appTypeId, null);
            this.DisplayPanel(item);
            SelectAllAppItem(true);
            #endregion
        }
        /// <summary>
        /// Load's worker thread calls this on the UI thread through Invoke. It shows the store list
        /// for appTypeId with no keyword and leaves both submenus collapsed, which is the
        /// difference from ReViewAppInstance.
        /// </summary>
        public void RefreshViewAppInstance(long appTypeId)
        {
            CurrentIndex = CurrentItem.应用商店;
            #region 每次重新绑定前先隐藏上次的数据
            this.panel_app_shop_sub.Height = 0;
            this.panel_app_installed_sub.Height = 0;
            UC_App_List item = new UC_App_List(this, appTypeId, null);
            this.DisplayPanel(item);
            #endregion
        }
        public void subMenuClick(object sender, EventArgs e)
        {
            // Dispatches on the Tag string set in the designer. The header panels and their labels
            // share the same tag, so a click on either one does the same thing.
            string tagValue = ((Control)sender).Tag.ToString();
            // The two publishing tags come from the designer: label_button_my carries
            // label_release_app_list and lb_release_app carries label_release_app.
            switch (tagValue)
            {
                case "label_release_app_list": //我发布的应用
                    CurrentIndex = CurrentItem.我发布的应用;
                    // The publishing views leave both submenu heights and the header images as
                    // they were.
                    UC_MyApplications c4 = new UC_MyApplications(this);
                    this.DisplayPanel(c4);
                    break;
                case "label_release_app"://发布应用  
                    CurrentIndex = CurrentItem.发布我的应用;
                    UC_MyReleaseApplication c5 = new UC_MyReleaseApplication(this);
                    this.DisplayPanel(c5);
                    break;
                case "label_app_shop": //应用商店
                    CurrentIndex = CurrentItem.应用商店;
                    #region 每次重新绑定前先隐藏上次的数据
                    // The two arrow images are swapped to show which section is open. panel2
                    // belongs to the store header and panel3 to the installed header.
                    panel2.BackgroundImage = Properties.Resources.client_desk_dropdown;
                    panel3.BackgroundImage = Properties.Resources.client_desk_dropdown1;
                    
                    // Only the other section's submenu is forced shut. The store submenu is left
                    // for SelectAllAppItem to toggle.
                    this.panel_app_installed_sub.Height = 0;
                    // -1 with a null keyword asks UC_App_List for every type.
                    UC_App_List itemx1 = new UC_App_List(this, -1,null);
                    this.DisplayPanel(itemx1);
                    // A second click on the header while the store submenu is open collapses it,
                    // because SelectAllAppItem then sees a non-zero height with srcMain true.
                    SelectAllAppItem(true);
                    #endregion
                    // The active header gets client_desk_sub_leftbutton and the other header gets
                    // the 大类 background, which matches the designer's starting state.
                    this.panel_app_shop.BackgroundImage = Resources.client_desk_sub_leftbutton;
                    this.panel_app_installed.BackgroundImage = Resources.大类_选中背景_02_01_14_24_35_; 
                    break;
                case "label_app_installed": //已安装的应用
                    CurrentIndex = CurrentItem.已安装的应用;
                    #region 每次重新绑定前先隐藏上次的数据
                    panel2.BackgroundImage = Properties.Resources.client_desk_dropdown1;
                    panel3.BackgroundImage = Properties.Resources.client_desk_dropdown;
                    this.panel_app_shop_sub.Height = 0;
                    // An empty keyword is passed here, while the store views pass null.
                    UC_App_Installed itemx = new UC_App_Installed(this, -1, "");
                    this.DisplayPanel(itemx); //已安装的应用
                    // Toggles the installed submenu the same way SelectAllAppItem toggles the
                    // store submenu.
                    SelectAllAppInstalledItem(true);
                    #endregion
                    this.panel_app_installed.BackgroundImage = Resources.client_desk_sub_leftbutton;
                    this.panel_app_shop.BackgroundImage = Resources.大类_选中背景_02_01_14_24_35_;
                    break;
                default:
                    break;
            }
 
        }
        /// <summary>
        /// The sender is the label inside a C_App_Shop_LeftButton. Its parent is marked selected,
        /// and the sibling rows are then refreshed through SelectControl.
        /// </summary>
        public void AppItemsClick(object sender, EventArgs e)
        {
            Control control=sender as Control;
            if (control != null)
            {
                C_App_Shop_LeftButton shopleft = control.Parent as C_App_Shop_LeftButton;
                if (shopleft != null)
                {
                    // CurrentLeftButton is recorded before the loop, so SelectControl keeps this
                    // row selected and clears its siblings.
                    CurrentLeftButton = shopleft.Name;
                    shopleft.IsSelected = true;
                    // Only the submenu that owns the clicked row is refreshed. Rows in the other
                    // submenu keep their IsSelected state.
                    if (shopleft.Name.StartsWith("label_app_shop"))
                    {
                        foreach (Control ss in panel_app_shop_sub.Controls)
                        {
                            SelectControl(ss);
                        }
                    }
                    if (shopleft.Name.StartsWith("label_app_installed"))
                    {
                        foreach (Control ss in panel_app_installed_sub.Controls)
                        {
                            SelectControl(ss);
                        }
                    }
                }
                // The Tag is read from the clicked label. For example "label_app_installed|-11"
                // gives -11 and opens the system-apps view.
                if (control.Tag != null && control.Tag.ToString() != "")
                {
                    string[] tmp = control.Tag.ToString().Split('|');
                    if (tmp.Length > 1)
                    {
                        UC_App_Installed item = new UC_App_Installed(this, Shove._Convert.StrToLong(tmp[1], app_error_id), "");
                        this.DisplayPanel(item);
                    
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same selection handling as AppItemsClick, but field 1 of the Tag opens
        /// UC_App_List with no keyword. For "label_app_shop|7|0" that is type 7.
        /// </summary>
        public void AppTypeItemClick(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                C_App_Shop_LeftButton shopleft = control.Parent as C_App_Shop_LeftButton;
                if (shopleft != null)
                {
                    CurrentLeftButton = shopleft.Name;
                    shopleft.IsSelected = true;
                    if (shopleft.Name.StartsWith("label_app_shop"))
                    {
                        foreach (Control ss in panel_app_shop_sub.Controls)
                        {
                            SelectControl(ss);
                        }
                    }
                    if (shopleft.Name.StartsWith("label_app_installed"))
                    {
                        foreach (Control ss in panel_app_installed_sub.Controls)
                        {
                            SelectControl(ss);
                        }
                    }
                }
                if (control.Tag != null && control.Tag.ToString() != "")
                {
                    string[] tmp = control.Tag.ToString().Split('|');
                    if (tmp.Length > 1)
                    {
                        UC_App_List item = new UC_App_List(this, Shove._Convert.StrToLong(tmp[1], app_error_id), null);
                        this.DisplayPanel(item);

                    }
                }
            }
        }
        /// <summary>
        /// The click can come from the Sub_UC_App_List itself or from a control nested two or three
        /// levels inside it. The Name of the clicked control carries the app id in field 1.
        /// </summary>
        public void SubAppItemsClick(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                Sub_UC_App_List sub_app_list = sender as Sub_UC_App_List;
                if (sub_app_list == null)
                {
                    // Tries the grandparent first and then the great-grandparent, so only those
                    // two nesting depths below the list item are recognised.
                    sub_app_list = control.Parent.Parent as Sub_UC_App_List;
                }
                if (sub_app_list == null)
                {
                    sub_app_list = control.Parent.Parent.Parent as Sub_UC_App_List;
                }

                if (sub_app_list != null)
                {
                    // The id is read from the clicked control's own Name, not from sub_app_list,
                    // so every clickable child must carry the "x|appId" form itself.
                    string[] tmp = control.Name.ToString().Split('|');
                    if (tmp.Length > 1)
                    {
                        UC_App_Shop app_shop = new UC_App_Shop(Shove._Convert.StrToLong(tmp[1], app_error_id), this,Frm_ApplicationDesk);
                        // An unparseable id reaches UC_App_Shop as -9, but reaches the private-app
                        // check as 0.
                        app_shop.IsPrivate = IsvClientFunction.CheckIsPrivateApp(Shove._Convert.StrToLong(tmp[1], 0 ));
                        this.DisplayPanel(app_shop);
                        // From now on SelectControl compares rows against the list item's Name
                        // rather than a left-menu row name.
                        CurrentLeftButton = sub_app_list.Name;
                    }
                }
                
            }
        }
        /// <summary>
        /// Acts as a toggle. If the store submenu is open and the click came from the header, it
        /// collapses. Otherwise the submenu is rebuilt with fresh counts. The installed submenu is
        /// always closed first.
        /// </summary>
        private void SelectAllAppItem(bool srcMain)
        {
            CurrentIndex = CurrentItem.应用商店;
            this.panel_app_installed_sub.Height = 0;
            if (this.panel_app_shop_sub.Height != 0&&srcMain)
            {
                this.panel_app_shop_sub.Height = 0;
            }
            else
            {
                this.LoadAppItemList( -1);
            }
        }
        /// <summary>
        /// Mirrors SelectAllAppItem for the installed section. It closes the store submenu,
        /// collapses the installed submenu when a header click finds it open, and otherwise
        /// rebuilds it with fresh installed counts.
        /// </summary>
        private void SelectAllAppInstalledItem(bool srcMain)
        {
            CurrentIndex = CurrentItem.已安装的应用;
            this.panel_app_shop_sub.Height = 0;
            if (this.panel_app_installed_sub.Height != 0&&srcMain)
            {
                this.panel_app_installed_sub.Height = 0;
            }
            else
            {
                this.LoadAppInstalledItemList( -1);
            }
        }
        /// <summary>
        /// Sets the selected state of one left-menu row from CurrentLeftButton. Callers run it over
        /// every row in a submenu, so exactly the matching rows end up selected.
        /// </summary>
        private void SelectControl(Control cs)
        {
            C_App_Shop_LeftButton cc = cs as C_App_Shop_LeftButton;
            if (cc != null)
            {
                // In detail mode, CurrentLeftButton is expected to hold an installed-row name such
                // as "label_app_installed|25". The part after the prefix is parsed as an app id,
                // and the row for that app's type is highlighted.
                if (is_view_detail_application && cc.Name.IndexOf("label_app_installed") >= 0)
                {
                    //取上次选中的应用类别id
                    int appId = Shove._Convert.StrToInt(this.CurrentLeftButton.Substring("label_app_installed|".Length), (int)app_error_id);
                    // GetAppTypeByAppId maps the app to its type. For an app of type 7, buttonId
                    // becomes "label_app_installed|7", which is compared with each row's Name.
                    string buttonId = string.Format("label_app_installed|{0}", IsvClientFunction.GetAppTypeByAppId(appId));

                    // App ids 1 to 3 always highlight the system-apps row
                    // "label_app_installed|-11". Every other row is cleared.
                    if (appId > 0 && appId < 4)
                    {
                        if (cc.Name == "label_app_installed|-11")
                        {
                            cc.IsSelected = true;
                        }
                        else
                        {
                            cc.IsSelected = false;
                        }
                        return;
                    }
                    if (cc.Name != buttonId)
                    {
                        cc.IsSelected = false;
                        return;
                    }
                    else
                    {
                        cc.IsSelected = true;
                        // Detail mode ends only once the matching type row is found. After that,
                        // clicks fall back to comparing row names directly.
                        is_view_detail_application = false;
                    }
                }
                else
                {
                    // Outside detail mode, selection is a plain match between the row Name and
                    // CurrentLeftButton, such as "label_app_shop|7|0".
                    if (cc.Name != this.CurrentLeftButton)
                    {
                        cc.IsSelected = false;
                        return;
                    }
                    else
                    {
                        cc.IsSelected = true;
                    }
                }
            }
        }
        #region 显示panel
        /// <summary>
        /// Replaces whatever is in the right panel. Passing null leaves the panel empty. Layout is
        /// suspended so the removal and the addition are laid out in one pass.
        /// </summary>
        public void DisplayPanel(UserControl c)
        {
            this.SuspendLayout();//暂停(指针形状)
            //当显示一下panel时，清楚现在显示panel
            this.panel_right.Controls.Clear();
            if (c != null)
            {
                this.panel_right.Controls.Add(c);
                c.Dock = DockStyle.Fill;
                c.Visible = true;
            }
            this.ResumeLayout(true);//启用绘制(指针形状)
        }
        #endregion

        /// <summary>
        /// The store header shows the 全部应用_私有应用 count and the installed header shows the 已安装应用
        /// count. Within this form only Load calls it, so the totals show the state at load time.
        /// </summary>
        public void BindInstallCount()
        {
            this.lb_app_all_count.Text = string.Format("({0})", GetInstallCount(InstallTypeCount.全部应用_私有应用).ToString());
            this.lb_app_install_all_count.Text = string.Format("({0})", GetInstallCount(InstallTypeCount.已安装应用).ToString());
        }
        /// <summary>
        /// Reads the first matching row of T_ApplicationTypes. A NULL Name comes back as DBNull,
        /// which is not null and turns into an empty string rather than "-9".
        /// </summary>
        public static string GetAppTypeNameByAppTypeId(long appTypeId)
        {
            // Returns the string "-9" when no type row matches.
            string str = "-9";
            string sql = string.Format("select Name from T_ApplicationTypes where UnifyId = {0}", appTypeId.ToString());
            DataTable dtResult = SQLiteHelper.GetDataTable(sql);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                if (dtResult.Rows[0]["Name"] != null)
                {
                   return dtResult.Rows[0]["Name"].ToString();
                }
            }
            return str;
        }
        /// <summary>
        /// Works like GetAppTypeNameByAppTypeId, but reads T_Applications. It returns "-9" when no
        /// row matches and an empty string for a NULL Name.
        /// </summary>
        public static string GetAppNameByAppId(long appId)
        {
            string str = "-9";
            string sql = string.Format("select Name from T_Applications where UnifyId = {0}", appId.ToString());
            DataTable dtResult = SQLiteHelper.GetDataTable(sql);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                if (dtResult.Rows[0]["Name"] != null)
                {
                    return dtResult.Rows[0]["Name"].ToString();
                }
            }
            return str;
        }
        /// <summary>
        /// Works like the two lookups above, but reads T_SiteTypes. The default here is 全部 instead
        /// of "-9".
        /// </summary>
        public static string GetIndustryNameByIndustryId(long industryId)
        {
            // Returns "全部" when no row matches, including site types where isShow is not 1.
            string str = "全部";
            string sql = string.Format("select Name from T_SiteTypes where isShow = 1 and UnifyId = {0}", industryId.ToString());
            DataTable dtResult = SQLiteHelper.GetDataTable(sql);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                if (dtResult.Rows[0]["Name"] != null)
                {
                    return dtResult.Rows[0]["Name"].ToString();
                }
            }
            return str;
        }
        /// <summary>
        /// Names the counts that GetInstallCount can be asked for. Only 全部应用, 全部应用_私有应用 and 已安装应用
        /// have a case, so the others always return 0.
        /// </summary>
        private enum InstallTypeCount
        { 
            全部应用,

            全部应用_共有应用,

            全部应用_私有应用,

            全部应用_共有类别应用,

            全部应用_私有类别应用,

            已安装应用,
            
            已安装应用_共有应用,
            
            已安装应用_私有应用,

            已安装应用_系统应用,

            已安装应用_共有类别应用,

            已安装应用_私有类别应用
        }
        private int GetInstallCount(InstallTypeCount insType)
        {
            int out_count = 0;
           
            switch (insType)
            {
                case InstallTypeCount.全部应用:
                  // Counts rows with State 1, leaving out Id 1 to 3.
                  out_count = SQLiteHelper.ExecuteScalar("select count(1) from t_Applications where State = 1 and `Id` > 3");
                    break;
                case InstallTypeCount.全部应用_私有应用:
                    // Counts public apps (is_private = 0) plus private apps whose UnifyId is in
                    // the current user's use list or in the private install list. Both lists are
                    // inserted into the SQL text as comma-style IN lists.
                    string app_install = IsvClientFunction.UserPrivateAppInstallList;
                    // An empty install list becomes "-1", so the second IN list always has at
                    // least one value.
                    if (string.IsNullOrEmpty(app_install))
                    {
                        app_install = "-1";
                    }
                    out_count = SQLiteHelper.ExecuteScalar(string.Format("select count(1) from t_Applications where State = 1 and `Id` > 3 and (is_private = 0 or UnifyId in ({0}) or UnifyId in ({1}))", IsvClientFunction.GetUserUseAppList(PublicValue.currentLoginedUser.ID), app_install));
                    break;
                case InstallTypeCount.已安装应用:
                    // Adds two GetInstalAppCount results, so a negative value from one lowers the
                    // total before the clamp below. For example -1 + 5 shows 4.
                    out_count = IsvClientFunction.GetInstalAppCount(0, false, false) + IsvClientFunction.GetInstalAppCount(0, true, true);
                    break;
                default:
                    break;
            }
            // A negative result shows as 0. Enum members that have no case also give 0.
            return out_count < 0 ? 0 : out_count;
        }

        #region 鼠标以进入事件
        /// <summary>
        /// The panel and its label both raise this, since each is wired in InitializeComponent, so
        /// moving between them keeps the darker colour.
        /// </summary>
        private void panel_app_shop_MouseEnter(object sender, EventArgs e)
        {
            this.label_app_shop.ForeColor = Color.FromArgb(103, 103, 103);
        }
        private void panel_app_shop_MouseLeave(object sender, EventArgs e)
        {
            // The grey resting colour is restored only when this section is not the current one,
            // so the active header keeps its highlight.
            if (this.CurrentIndex != CurrentItem.应用商店)
            {
                this.label_app_shop.ForeColor = Color.FromArgb(0, 104, 100, 99);
            }
        }
        private void panel_app_installed_MouseEnter(object sender, EventArgs e)
        {
            this.label_app_installed.ForeColor = Color.FromArgb(103, 103, 103);
        }
        /// <summary>
        /// Follows the same rule as the store header, keyed on 已安装的应用.
        /// </summary>
        private void panel_app_installed_MouseLeave(object sender, EventArgs e)
        {
            if (this.CurrentIndex != CurrentItem.已安装的应用)
            {
                this.label_app_installed.ForeColor = Color.FromArgb(0, 104, 100, 99);
            }
        }
        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose only
        /// forwards to the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the layout: a 143 px left menu docked left, a 63 px top bar holding the type
        /// combo, search box and contact labels, and panel_right at (166, 63) anchored on all four
        /// sides so it grows with the form. Inside panel_left_c the headers and submenus dock Top,
        /// and the Location values place panel_app_shop first, then its submenu, then
        /// panel_app_installed and its submenu. The two publishing panels are anchored bottom-left
        /// at y 614 instead of docked. btnSearch images are read from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeskAppShop));
            this.panel1 = new System.Windows.Forms.Panel();
            this.plContact = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbContact = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSearch = new SolteVex.UControl.Detail.WeldeTix();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tb_search = new System.Windows.Forms.TextBox();
            this.cmb_App_Type = new System.Windows.Forms.ComboBox();
            this.plLeftMenu = new System.Windows.Forms.Panel();
            this.panel_left_c = new System.Windows.Forms.Panel();
            this.panel_release_app = new System.Windows.Forms.Panel();
            this.lb_release_app = new System.Windows.Forms.Label();
            this.panel_title_info = new System.Windows.Forms.Panel();
            this.label_button_my = new System.Windows.Forms.Label();
            this.panel_app_installed_sub = new System.Windows.Forms.Panel();
            this.panel_app_installed = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lb_app_install_all_count = new System.Windows.Forms.Label();
            this.label_app_installed = new System.Windows.Forms.Label();
            this.panel_app_shop_sub = new System.Windows.Forms.Panel();
            this.panel_app_shop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lb_app_all_count = new System.Windows.Forms.Label();
            this.label_app_shop = new System.Windows.Forms.Label();
            this.panel_right = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.plContact.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.plLeftMenu.SuspendLayout();
            this.panel_left_c.SuspendLayout();
            this.panel_release_app.SuspendLayout();
            this.panel_title_info.SuspendLayout();
            this.panel_app_installed.SuspendLayout();
            this.panel_app_shop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = Properties.Resources.client_desk_sub_top_background;
            this.panel1.Controls.Add(this.plContact);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(143, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(875, 63);
            this.panel1.TabIndex = 0;
            // 
            // plContact
            // 
            this.plContact.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.plContact.BackColor = System.Drawing.Color.Transparent;
            this.plContact.Controls.Add(this.label4);
            this.plContact.Controls.Add(this.label3);
            this.plContact.Controls.Add(this.label2);
            this.plContact.Controls.Add(this.label1);
            this.plContact.Controls.Add(this.lbContact);
            this.plContact.Location = new System.Drawing.Point(467, 0);
            this.plContact.Name = "plContact";
            this.plContact.Size = new System.Drawing.Size(408, 54);
            this.plContact.TabIndex = 30;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.label4.ForeColor = System.Drawing.Color.Gray;
            this.label4.Location = new System.Drawing.Point(319, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "(晚上)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Location = new System.Drawing.Point(164, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "(白天)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(215, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "0000-00 000 000";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(64, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "0000-0000 0000";
            // 
            // lbContact
            // 
            this.lbContact.AutoSize = true;
            this.lbContact.Font = new System.Drawing.Font("微软雅黑", 8.5F);
            this.lbContact.ForeColor = System.Drawing.Color.Gray;
            this.lbContact.Location = new System.Drawing.Point(2, 22);
            this.lbContact.Name = "lbContact";
            this.lbContact.Size = new System.Drawing.Size(68, 17);
            this.lbContact.TabIndex = 0;
            this.lbContact.Text = "客服电话：";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.btnSearch);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Controls.Add(this.cmb_App_Type);
            this.panel4.Location = new System.Drawing.Point(6, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(634, 56);
            this.panel4.TabIndex = 29;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.SystemColors.Window;
            this.btnSearch.BgCenter = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgCenter")));
            this.btnSearch.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgCenterHover")));
            this.btnSearch.BgLeft = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgLeft")));
            this.btnSearch.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgLeftHover")));
            this.btnSearch.BgRight = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgRight")));
            this.btnSearch.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btnSearch.BgRightHover")));
            this.btnSearch.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSearch.FontHoverColor = System.Drawing.Color.Black;
            this.btnSearch.FontLeaveColor = System.Drawing.Color.Black;
            this.btnSearch.Location = new System.Drawing.Point(319, 16);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.btnSearch.setFontAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSearch.setFontColor = System.Drawing.Color.Black;
            this.btnSearch.Size = new System.Drawing.Size(68, 25);
            this.btnSearch.TabIndex = 96;
            this.btnSearch.Text = "搜 索";
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BackgroundImage = Properties.Resources.textbox0;
            this.panel5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel5.Controls.Add(this.tb_search);
            this.panel5.Location = new System.Drawing.Point(143, 16);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(169, 25);
            this.panel5.TabIndex = 28;
            // 
            // tb_search
            // 
            this.tb_search.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tb_search.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.tb_search.ForeColor = System.Drawing.Color.Gray;
            this.tb_search.Location = new System.Drawing.Point(3, 4);
            this.tb_search.Name = "tb_search";
            this.tb_search.Size = new System.Drawing.Size(153, 16);
            this.tb_search.TabIndex = 1;
            this.tb_search.Text = "请输入关键词";
            // 
            // cmb_App_Type
            // 
            this.cmb_App_Type.BackColor = System.Drawing.Color.White;
            this.cmb_App_Type.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmb_App_Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_App_Type.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cmb_App_Type.FormattingEnabled = true;
            this.cmb_App_Type.Location = new System.Drawing.Point(16, 16);
            this.cmb_App_Type.Name = "cmb_App_Type";
            this.cmb_App_Type.Size = new System.Drawing.Size(121, 24);
            this.cmb_App_Type.TabIndex = 3;
            // 
            // plLeftMenu
            // 
            this.plLeftMenu.BackColor = System.Drawing.SystemColors.Window;
            this.plLeftMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plLeftMenu.Controls.Add(this.panel_left_c);
            this.plLeftMenu.Dock = System.Windows.Forms.DockStyle.Left;
            this.plLeftMenu.Location = new System.Drawing.Point(0, 0);
            this.plLeftMenu.Margin = new System.Windows.Forms.Padding(0);
            this.plLeftMenu.Name = "plLeftMenu";
            this.plLeftMenu.Size = new System.Drawing.Size(143, 645);
            this.plLeftMenu.TabIndex = 2;
            // 
            // panel_left_c
            // 
            this.panel_left_c.AutoScroll = true;
            this.panel_left_c.BackColor = System.Drawing.SystemColors.Window;
            this.panel_left_c.BackgroundImage = Properties.Resources.client_desk_sub_left_background_app;
            this.panel_left_c.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_left_c.Controls.Add(this.panel_release_app);
            this.panel_left_c.Controls.Add(this.panel_title_info);
            this.panel_left_c.Controls.Add(this.panel_app_installed_sub);
            this.panel_left_c.Controls.Add(this.panel_app_installed);
            this.panel_left_c.Controls.Add(this.panel_app_shop_sub);
            this.panel_left_c.Controls.Add(this.panel_app_shop);
            this.panel_left_c.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_left_c.Location = new System.Drawing.Point(0, 0);
            this.panel_left_c.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panel_left_c.Name = "panel_left_c";
            this.panel_left_c.Size = new System.Drawing.Size(143, 645);
            this.panel_left_c.TabIndex = 32;
            // 
            // panel_release_app
            // 
            this.panel_release_app.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_release_app.BackColor = System.Drawing.SystemColors.Window;
            this.panel_release_app.Controls.Add(this.lb_release_app);
            this.panel_release_app.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_release_app.Location = new System.Drawing.Point(63, 614);
            this.panel_release_app.Name = "panel_release_app";
            this.panel_release_app.Size = new System.Drawing.Size(54, 24);
            this.panel_release_app.TabIndex = 1;
            // 
            // lb_release_app
            // 
            this.lb_release_app.AutoSize = true;
            this.lb_release_app.BackColor = System.Drawing.Color.Transparent;
            this.lb_release_app.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.lb_release_app.ForeColor = System.Drawing.Color.FromArgb(103, 103, 103);
            this.lb_release_app.Location = new System.Drawing.Point(8, 3);
            this.lb_release_app.Name = "lb_release_app";
            this.lb_release_app.Size = new System.Drawing.Size(37, 19);
            this.lb_release_app.TabIndex = 0;
            this.lb_release_app.Tag = "label_release_app";
            this.lb_release_app.Text = "发布";
            // 
            // panel_title_info
            // 
            this.panel_title_info.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_title_info.BackColor = System.Drawing.SystemColors.Window;
            this.panel_title_info.Controls.Add(this.label_button_my);
            this.panel_title_info.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_title_info.Location = new System.Drawing.Point(3, 614);
            this.panel_title_info.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panel_title_info.Name = "panel_title_info";
            this.panel_title_info.Size = new System.Drawing.Size(54, 24);
            this.panel_title_info.TabIndex = 1;
            // 
            // label_button_my
            // 
            this.label_button_my.AutoSize = true;
            this.label_button_my.BackColor = System.Drawing.Color.Transparent;
            this.label_button_my.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Bold);
            this.label_button_my.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_button_my.Location = new System.Drawing.Point(9, 3);
            this.label_button_my.Name = "label_button_my";
            this.label_button_my.Size = new System.Drawing.Size(37, 19);
            this.label_button_my.TabIndex = 0;
            this.label_button_my.Tag = "label_release_app_list";
            this.label_button_my.Text = "查询";
            // 
            // panel_app_installed_sub
            // 
            this.panel_app_installed_sub.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_installed_sub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_installed_sub.Location = new System.Drawing.Point(0, 84);
            this.panel_app_installed_sub.Name = "panel_app_installed_sub";
            this.panel_app_installed_sub.Size = new System.Drawing.Size(143, 28);
            this.panel_app_installed_sub.TabIndex = 2;
            // 
            // panel_app_installed
            // 
            this.panel_app_installed.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_installed.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            this.panel_app_installed.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel_app_installed.Controls.Add(this.panel3);
            this.panel_app_installed.Controls.Add(this.lb_app_install_all_count);
            this.panel_app_installed.Controls.Add(this.label_app_installed);
            this.panel_app_installed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_app_installed.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_installed.Location = new System.Drawing.Point(0, 56);
            this.panel_app_installed.Name = "panel_app_installed";
            this.panel_app_installed.Size = new System.Drawing.Size(143, 28);
            this.panel_app_installed.TabIndex = 1;
            this.panel_app_installed.Tag = "label_app_installed";
            this.panel_app_installed.Click += new System.EventHandler(this.subMenuClick);
            this.panel_app_installed.MouseEnter += new System.EventHandler(this.panel_app_installed_MouseEnter);
            this.panel_app_installed.MouseLeave += new System.EventHandler(this.panel_app_installed_MouseLeave);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = Properties.Resources.client_desk_dropdown1;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(22, 22);
            this.panel3.TabIndex = 1;
            // 
            // lb_app_install_all_count
            // 
            this.lb_app_install_all_count.AutoSize = true;
            this.lb_app_install_all_count.BackColor = System.Drawing.Color.Transparent;
            this.lb_app_install_all_count.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.lb_app_install_all_count.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.lb_app_install_all_count.Location = new System.Drawing.Point(111, 9);
            this.lb_app_install_all_count.Name = "lb_app_install_all_count";
            this.lb_app_install_all_count.Size = new System.Drawing.Size(26, 12);
            this.lb_app_install_all_count.TabIndex = 1;
            this.lb_app_install_all_count.Text = "(0)";
            this.lb_app_install_all_count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_app_installed
            // 
            this.label_app_installed.AutoSize = true;
            this.label_app_installed.BackColor = System.Drawing.Color.Transparent;
            this.label_app_installed.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_app_installed.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_app_installed.Location = new System.Drawing.Point(25, 4);
            this.label_app_installed.Name = "label_app_installed";
            this.label_app_installed.Size = new System.Drawing.Size(87, 19);
            this.label_app_installed.TabIndex = 0;
            this.label_app_installed.Tag = "label_app_installed";
            this.label_app_installed.Text = "已安装的应用";
            this.label_app_installed.MouseEnter += new System.EventHandler(this.panel_app_installed_MouseEnter);
            this.label_app_installed.MouseLeave += new System.EventHandler(this.panel_app_installed_MouseLeave);
            // 
            // panel_app_shop_sub
            // 
            this.panel_app_shop_sub.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_shop_sub.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_shop_sub.Location = new System.Drawing.Point(0, 28);
            this.panel_app_shop_sub.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panel_app_shop_sub.Name = "panel_app_shop_sub";
            this.panel_app_shop_sub.Size = new System.Drawing.Size(143, 28);
            this.panel_app_shop_sub.TabIndex = 2;
            // 
            // panel_app_shop
            // 
            this.panel_app_shop.BackColor = System.Drawing.Color.Transparent;
            this.panel_app_shop.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            this.panel_app_shop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panel_app_shop.Controls.Add(this.panel2);
            this.panel_app_shop.Controls.Add(this.lb_app_all_count);
            this.panel_app_shop.Controls.Add(this.label_app_shop);
            this.panel_app_shop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_app_shop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_app_shop.Location = new System.Drawing.Point(0, 0);
            this.panel_app_shop.Name = "panel_app_shop";
            this.panel_app_shop.Size = new System.Drawing.Size(143, 28);
            this.panel_app_shop.TabIndex = 1;
            this.panel_app_shop.Tag = "label_app_shop";
            this.panel_app_shop.Click += new System.EventHandler(this.subMenuClick);
            this.panel_app_shop.MouseEnter += new System.EventHandler(this.panel_app_shop_MouseEnter);
            this.panel_app_shop.MouseLeave += new System.EventHandler(this.panel_app_shop_MouseLeave);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = Properties.Resources.client_desk_dropdown1;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel2.Location = new System.Drawing.Point(3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(22, 22);
            this.panel2.TabIndex = 0;
            // 
            // lb_app_all_count
            // 
            this.lb_app_all_count.AutoSize = true;
            this.lb_app_all_count.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lb_app_all_count.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.lb_app_all_count.Location = new System.Drawing.Point(83, 11);
            this.lb_app_all_count.Name = "lb_app_all_count";
            this.lb_app_all_count.Size = new System.Drawing.Size(26, 12);
            this.lb_app_all_count.TabIndex = 1;
            this.lb_app_all_count.Text = "(0)";
            // 
            // label_app_shop
            // 
            this.label_app_shop.AutoSize = true;
            this.label_app_shop.BackColor = System.Drawing.Color.Transparent;
            this.label_app_shop.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_app_shop.ForeColor = System.Drawing.Color.FromArgb(0, 104, 100, 99);
            this.label_app_shop.Location = new System.Drawing.Point(24, 6);
            this.label_app_shop.Name = "label_app_shop";
            this.label_app_shop.Size = new System.Drawing.Size(61, 19);
            this.label_app_shop.TabIndex = 0;
            this.label_app_shop.Tag = "label_app_shop";
            this.label_app_shop.Text = "全部应用";
            this.label_app_shop.MouseEnter += new System.EventHandler(this.panel_app_shop_MouseEnter);
            this.label_app_shop.MouseLeave += new System.EventHandler(this.panel_app_shop_MouseLeave);
            // 
            // panel_right
            // 
            this.panel_right.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_right.AutoScroll = true;
            this.panel_right.BackColor = System.Drawing.Color.Transparent;
            this.panel_right.Location = new System.Drawing.Point(166, 63);
            this.panel_right.Name = "panel_right";
            this.panel_right.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.panel_right.Size = new System.Drawing.Size(852, 582);
            this.panel_right.TabIndex = 61;
            // 
            // FrmDeskAppShop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(1018, 645);
            this.Controls.Add(this.panel_right);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.plLeftMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDeskAppShop";
            this.Text = "FrmDeskAppShop";
            this.panel1.ResumeLayout(false);
            this.plContact.ResumeLayout(false);
            this.plContact.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.plLeftMenu.ResumeLayout(false);
            this.panel_left_c.ResumeLayout(false);
            this.panel_release_app.ResumeLayout(false);
            this.panel_release_app.PerformLayout();
            this.panel_title_info.ResumeLayout(false);
            this.panel_title_info.PerformLayout();
            this.panel_app_installed.ResumeLayout(false);
            this.panel_app_installed.PerformLayout();
            this.panel_app_shop.ResumeLayout(false);
            this.panel_app_shop.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel plLeftMenu;
        private System.Windows.Forms.Panel panel_left_c;
        /// <summary>
        /// Host for whichever single UserControl DisplayPanel last added, filled to its size.
        /// </summary>
        private System.Windows.Forms.Panel panel_right;
        private System.Windows.Forms.Panel panel_title_info;
        private System.Windows.Forms.Label label_button_my;
        private System.Windows.Forms.Panel panel_release_app;
        private System.Windows.Forms.Label lb_release_app;
        private System.Windows.Forms.Panel panel_app_shop;
        private System.Windows.Forms.Label label_app_shop;
        private System.Windows.Forms.Panel panel_app_installed;
        private System.Windows.Forms.Label label_app_installed;
        /// <summary>
        /// The Height of each submenu panel is its open or closed state, which SelectAllAppItem and
        /// SelectAllAppInstalledItem read. The designer height of 28 is replaced on Load.
        /// </summary>
        private System.Windows.Forms.Panel panel_app_shop_sub;
        private System.Windows.Forms.Panel panel_app_installed_sub;
        /// <summary>
        /// Owner-drawn type filter whose items are ListItem objects with the type id as a string in
        /// Value.
        /// </summary>
        private System.Windows.Forms.ComboBox cmb_App_Type;
        private System.Windows.Forms.Label lb_app_install_all_count;
        private System.Windows.Forms.Label lb_app_all_count;
        private System.Windows.Forms.Panel panel5;
        /// <summary>
        /// Starts with the placeholder text that the focus handlers and btnSearch_Click compare
        /// against.
        /// </summary>
        private System.Windows.Forms.TextBox tb_search;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel plContact;
        private System.Windows.Forms.Label lbContact;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// panel2 and panel3 are the arrow icons inside the store and installed headers.
        /// subMenuClick swaps their images to show the open section.
        /// </summary>
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// The constructor attaches btnSearch_Click to this control's HandleClick event, not to
        /// Click.
        /// </summary>
        private SolteVex.UControl.Detail.WeldeTix btnSearch;
    }
}
