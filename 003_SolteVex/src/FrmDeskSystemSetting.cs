/*
 * Runs the settings window: a left menu of collapsible groups and a right area that shows one of
 * three things. It can show the general settings rows placed directly on the form, a contact page,
 * or a user-control page loaded into panel_right. Clicking a group title changes the arrow icons
 * and shows a page at once. It also starts a short background thread that uses BeginInvoke to
 * queue one of the Show* methods, which expands that group's sub-menu and re-stacks the panels
 * below it. Sub-menu labels all go through subMenuClick, which picks a page by the label's Tag and
 * hands it to DisplayPanel. initData loads PublicValue.systemConfig into the settings rows, and
 * each row's click handler writes its value back.
 */
using System;
using System.Web;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using SolteVex.MessageClient;

namespace SolteVex
{
    /// <summary>
    /// 应用-系统设置窗体
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class FrmDeskSystemSetting : Form
    {        
        #region 变量及属性定义
        public static string ControlType = "Form";
        /// <summary>
        /// Parameterless delegate that lets the menu threads pass a Show* method to BeginInvoke, so
        /// the layout change runs on the UI thread.
        /// </summary>
        private delegate void MenuThread();
        /// <summary>
        /// Desktop window passed in by the constructor; pages get it as an argument, and
        /// subMenuClick shows and hides its shovegif1 control.
        /// </summary>
        public FrmApplicationDesk frmApplication = null;
        /// <summary>
        /// Tag of the sub-menu item chosen last, set by SelectControl and read by subMouseLeave to
        /// keep that item highlighted; empty at start, so no item matches.
        /// </summary>
        private string SelectName = string.Empty;

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="frm_application">应用-桌面窗体</param>
        public FrmDeskSystemSetting(FrmApplicationDesk frm_application)
        {
            // Must run first, because every handler wired below goes onto a designer-created
            // field.
            InitializeComponent();
            frmApplication = frm_application;

            #region 绑定事件

            //我的账户菜单
            panel_title_info.Click += new EventHandler(panel_button_my_Click);
            // The title panel and its label share one handler, so a click on the bar or on its
            // text does the same thing.
            label_button_my.Click += new EventHandler(panel_button_my_Click);
            //账户操作菜单

            panel_title_option.Click += new EventHandler(panel_button_user_Click);
            label_button_user.Click += new EventHandler(panel_button_user_Click);

            //账户管理菜单
            panel_title_account.Click += new EventHandler(panel_title_account_Click);
            lb_account_manage.Click += new EventHandler(panel_title_account_Click);

            //基本资料
            label_base_info.Click += new EventHandler(subMenuClick);
            // The designer already wires hover and leave for the create-user, my-created-list and
            // account labels; these lines add them for the base-info, password and all-users
            // labels.
            label_base_info.MouseHover += new EventHandler(subMouseHover);
            label_base_info.MouseLeave += new EventHandler(subMouseLeave);
            //修改密码
            label_update_pwd.MouseHover += new EventHandler(subMouseHover);
            label_update_pwd.MouseLeave += new EventHandler(subMouseLeave);
            //用户列表
            label_user_All_list.MouseHover += new EventHandler(subMouseHover);
            label_user_All_list.MouseLeave += new EventHandler(subMouseLeave);


            // Every sub-menu label and both top-level labels go to subMenuClick, which dispatches
            // on the label's Tag, so each needs a Tag that matches one of its cases.
            label_create_user.Click += new EventHandler(subMenuClick);
            label_update_pwd.Click += new EventHandler(subMenuClick);

            label_user_All_list.Click += new EventHandler(subMenuClick);
            label_user_myCreate_list.Click += new EventHandler(subMenuClick);
            lb_account_information.Click += new System.EventHandler(subMenuClick);
            lb_account_detail.Click += new System.EventHandler(subMenuClick);
            lb_account_pay.Click += new System.EventHandler(subMenuClick);
            label_left_button.Click += new System.EventHandler(subMenuClick);
            lbContact.Click += new System.EventHandler(subMenuClick);

            //MouseEnter事件
            EventHandler mouseEnterOrLeave = new EventHandler(check_box_MouseLeaveOrEnter);

            //开机自动登录
            check_auto_application.Click += new EventHandler(check_auto_application_Click);
            // The check box and its label share one Click handler, and all Enter and Leave events
            // share the one mouseEnterOrLeave delegate that toggles the highlight.
            label_auto_application.Click += new EventHandler(check_auto_application_Click);
            check_auto_application.MouseEnter += mouseEnterOrLeave;
            check_auto_application.MouseLeave += mouseEnterOrLeave;
            label_auto_application.MouseEnter += mouseEnterOrLeave;
            label_auto_application.MouseLeave += mouseEnterOrLeave;

            //自动更新设置
            check_auto_update.Click += new EventHandler(check_auto_update_Click);
            label_auto_update.Click += new EventHandler(check_auto_update_Click);
            check_auto_update.MouseEnter += mouseEnterOrLeave;
            check_auto_update.MouseLeave += mouseEnterOrLeave;
            label_auto_update.MouseEnter += mouseEnterOrLeave;
            label_auto_update.MouseLeave += mouseEnterOrLeave;

            //登录状态
            check_login_busy.Click += new EventHandler(check_login_busy_Click);
            // Each status row wires both the radio button and its text label, so clicking the text
            // picks the option as well.
            label_login_busy.Click += new EventHandler(check_login_busy_Click);
            check_login_busy.MouseEnter += mouseEnterOrLeave;
            check_login_busy.MouseLeave += mouseEnterOrLeave;
            label_login_busy.MouseEnter += mouseEnterOrLeave;
            label_login_busy.MouseLeave += mouseEnterOrLeave;


            check_login_default.Click += new EventHandler(check_login_default_Click);
            label_login_default.Click += new EventHandler(check_login_default_Click);
            check_login_default.MouseEnter += mouseEnterOrLeave;
            check_login_default.MouseLeave += mouseEnterOrLeave;
            label_login_default.MouseEnter += mouseEnterOrLeave;
            label_login_default.MouseLeave += mouseEnterOrLeave;

            check_login_design.Click += new EventHandler(check_login_design_Click);
            label_login_design.Click += new EventHandler(check_login_design_Click);
            check_login_design.MouseEnter += mouseEnterOrLeave;
            check_login_design.MouseLeave += mouseEnterOrLeave;
            label_login_design.MouseEnter += mouseEnterOrLeave;
            label_login_design.MouseLeave += mouseEnterOrLeave;

            check_login_desk.Click += new EventHandler(check_login_desk_Click);
            label_login_desk.Click += new EventHandler(check_login_desk_Click);
            check_login_desk.MouseEnter += mouseEnterOrLeave;
            check_login_desk.MouseLeave += mouseEnterOrLeave;
            label_login_desk.MouseEnter += mouseEnterOrLeave;
            label_login_desk.MouseLeave += mouseEnterOrLeave;

            check_login_hide.Click += new EventHandler(check_login_hide_Click);
            label_login_hide.Click += new EventHandler(check_login_hide_Click);
            check_login_hide.MouseEnter += mouseEnterOrLeave;
            check_login_hide.MouseLeave += mouseEnterOrLeave;
            label_login_hide.MouseEnter += mouseEnterOrLeave;
            label_login_hide.MouseLeave += mouseEnterOrLeave;

            check_login_manage.Click += new EventHandler(check_login_manage_Click);
            label_login_manage.Click += new EventHandler(check_login_manage_Click);
            check_login_manage.MouseEnter += mouseEnterOrLeave;
            check_login_manage.MouseLeave += mouseEnterOrLeave;
            label_login_manage.MouseEnter += mouseEnterOrLeave;
            label_login_manage.MouseLeave += mouseEnterOrLeave;

            //绑定关闭窗口动作是否为最小化
            label_Close_min.MouseEnter += mouseEnterOrLeave;
            label_Close_min.MouseLeave += mouseEnterOrLeave;

            // The two close-action rows route to a matching pair of handlers that keep exactly one
            // of them checked.
            check_Close_Closed.Click += new EventHandler(check_auto_CloseIsClosed);
            check_Close_Closed.MouseEnter += mouseEnterOrLeave;
            check_Close_Closed.MouseLeave += mouseEnterOrLeave;

            label_Close_Closed.Click += new EventHandler(check_auto_CloseIsClosed);
            label_Close_Closed.MouseEnter += mouseEnterOrLeave;
            label_Close_Closed.MouseLeave += mouseEnterOrLeave;

            ckeck_Close_min.Click += new EventHandler(check_auto_CloseIsMin);
            label_Close_min.Click += new EventHandler(check_auto_CloseIsMin);
            check_Close_Closed.MouseEnter += mouseEnterOrLeave;
            check_Close_Closed.MouseLeave += mouseEnterOrLeave;
            label_Close_min.MouseEnter += mouseEnterOrLeave;
            label_Close_min.MouseLeave += mouseEnterOrLeave;

            // Hiding this container uncovers the general settings rows on the form, because it
            // sits in front of them when visible; SetMenuTop, called from initData, hides it
            // again.
            panel_right_contactuc.Visible = false;

            // The general settings bar starts with the selected background and the contact bar
            // with the unselected one, matching the settings rows shown first.
            panel_left_button.Cursor = Cursors.Hand;
            panel_left_button.BackgroundImage = SolteVex.Properties.Resources.client_desk_sub_leftbutton;

            panel_left_button_contactuc.Cursor = Cursors.Hand;
            panel_left_button_contactuc.BackgroundImage = SolteVex.Properties.Resources.大类_选中背景_02_01_14_24_35_;

            #endregion
            // Loads the saved settings into the rows and collapses every sub-menu to the default
            // stacking.
            initData();
            // Contact links turn red on hover and open the web site or mail program on click.
            lbQiwang.MouseEnter+=new EventHandler(lbContactUC_MouseEnter);
            lbMail.MouseEnter+=new EventHandler(lbContactUC_MouseEnter);
            lbQiwang.MouseLeave+=new EventHandler(lbContactUC_MouseLeave);
            lbMail.MouseLeave+=new EventHandler(lbContactUC_MouseLeave);
            lbQiwang.Click+=new EventHandler(lbQiwang_Click);
            lbMail.Click+=new EventHandler(lbMail_Click);
        }

        /// <summary>
        /// 菜单的鼠标悬浮效果
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void subMouseHover(object sender, EventArgs e)
        {
            // Senders that are not controls are ignored; the look itself comes from
            // PublicFunction.MouseHover.
            Control c = sender as Control;
            if (c != null)
            {
                PublicFunction.MouseHover(c);
            }
        }

        /// <summary>
        /// 菜单的鼠标离开效果
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void subMouseLeave(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                // The selected item keeps its hover look when the pointer leaves, so the current
                // page stays marked. Every control wired to this handler must carry a Tag, or
                // ToString throws.
                if (SelectName.Equals(c.Tag.ToString()))
                {
                    PublicFunction.MouseHover(c);
                }
                else
                {
                    PublicFunction.MouseLeave(c);
                }
            }
        }

        /// <summary>
        /// 我的账户的第一级菜单事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void panel_button_my_Click(object sender, EventArgs e)
        {
            // The client_desk_dropdown image marks the open group; the other two arrows go back to
            // client_desk_dropdown1.
            label9.Image = Properties.Resources.client_desk_dropdown;
            label8.Image = Properties.Resources.client_desk_dropdown1;
            label13.Image = Properties.Resources.client_desk_dropdown1;

            // The thread only queues ShowBaseInfoPanel with BeginInvoke. Because this handler is
            // already running on the UI thread, the menu expands after the handler returns, which
            // is after the page below has been displayed.
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(ShowBaseInfoPanelThread));
            thr.IsBackground = true;
            thr.Start();

            SetFontColor(label_button_my);
            // A new base-info page is built on each click; DisplayPanel replaces whatever page was
            // there.
            UC_BaseInfo uc = new UC_BaseInfo(frmApplication);
            DisplayPanel(uc);
        }
        /// <summary>
        /// 账户操作的第一级菜单事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void panel_button_user_Click(object sender, EventArgs e)
        {

            label9.Image = Properties.Resources.client_desk_dropdown1;
            label8.Image = Properties.Resources.client_desk_dropdown;
            label13.Image = Properties.Resources.client_desk_dropdown1;
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(ShowUserPanelThread));
            thr.IsBackground = true;
            thr.Start();

            SetFontColor(label_button_user);
            // Identity 1 opens the all-users list and any other value opens the list of users this
            // account created. Going through subMenuClick also updates SelectName and the label
            // colors.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                subMenuClick(label_user_All_list, new EventArgs());
            }
            else  //普通用户
            {
                subMenuClick(label_user_myCreate_list, new EventArgs());
            }
        }

        /// <summary>
        /// 账户管理的第一级菜单事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void panel_title_account_Click(object sender, EventArgs e)
        {
            label9.Image = Properties.Resources.client_desk_dropdown1;
            label8.Image = Properties.Resources.client_desk_dropdown1;
            label13.Image = Properties.Resources.client_desk_dropdown;
            // Same pattern as the other group titles: the account sub-menu expands after this
            // handler has shown the account page.
            System.Threading.Thread thr = new System.Threading.Thread(new System.Threading.ThreadStart(ShowAccountPanelThread));
            thr.IsBackground = true;
            thr.Start();

            SetFontColor(lb_account_manage);
            SolteVex.SystemForms.UC_Account uc = new SolteVex.SystemForms.UC_Account();
            DisplayPanel(uc);
        }

        /// <summary>
        /// 账户资料菜单线程
        /// </summary>
        private void ShowBaseInfoPanelThread()
        {
            try
            {
                // BeginInvoke can throw once the window handle is gone, for example when the form
                // closed before the thread ran; the empty catch keeps that from ending the
                // background thread with an error.
                this.BeginInvoke(new MenuThread(ShowBaseInfoPanel));
            }
            catch { }
        }

        /// <summary>
        /// 账户操作菜单线程
        /// </summary>
        private void ShowUserPanelThread()
        {
            try
            {
                this.BeginInvoke(new MenuThread(ShowUserPanel));
            }
            catch { }
        }

        /// <summary>
        /// 账户管理菜单线程
        /// </summary>
        private void ShowAccountPanelThread()
        {
            try
            {
                this.BeginInvoke(new MenuThread(ShowAccountPanel));
            }
            catch { }
        }

        /// <summary>
        /// 展开和收缩账户管理菜单
        /// </summary>
        private void ShowAccountPanel()
        {
            // Stacks the bars from the first title down. With the designer sizes (info bar at 28,
            // height 28), the option bar goes to 56, the account bar to 84, the account sub-menu
            // to 112, and, with its height of 85, the contact bar to 197.
            panel_user_account.Visible = true;
            panel_title_account.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_account.Top = panel_title_account.Top + panel_title_account.Height;
            panel_left_button_contactuc.Top = panel_user_account.Top + panel_user_account.Height;
            panel_user_info.Visible = false;
            panel_user_option.Visible = false;
            // A chained assignment gives the four other bars the unselected background in one
            // statement.
            panel_title_info.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
        }

        /// <summary>
        /// 展开和收缩账户操作菜单
        /// </summary>
        private void ShowUserPanel()
        {
            // The user sub-menu opens under the option bar at 84 (56 + 28); the other two
            // sub-menus are hidden so only one group is open.
            panel_user_option.Visible = true;
            panel_title_option.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_user_option.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_info.Visible = false;
            panel_title_info.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage = panel_title_account.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;

            if (PublicValue.currentLoginedUser.default_identity == 1)//管理员
            {
                // An admin sees all three items at rows 1, 28 and 55 in a panel 85 high, so the
                // account bar lands at 84 + 85 = 169 and the contact bar at 197.
                label_user_All_list.Visible = true;
                label_user_All_list.Top = 1;
                label_user_myCreate_list.Top = label_user_All_list.Top + 27;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                panel_user_option.Height = 85;
            }
            else //普通用户
            {
                // Other users lose the all-users item, leaving two rows at 1 and 28 in a panel 60
                // high; the account bar moves to 144 and the contact bar to 172.
                label_user_All_list.Visible = false;
                label_user_myCreate_list.Top = 1;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                panel_user_option.Height = 60;
            }
            panel_user_account.Visible = false;
            panel_title_account.Top = panel_user_option.Top + panel_user_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }

        private void Getfous(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 展开和收缩账户资料菜单
        /// </summary>
        private void ShowBaseInfoPanel()
        {
            // panel_user_info keeps its designer position (Top 57), just under the info bar. The
            // option bar is pushed below it to 28 + 28 + 56 = 112, the account bar to 140 and the
            // contact bar to 168.
            panel_user_info.Visible = true;
            panel_title_info.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height + panel_user_info.Height;
            panel_user_option.Visible = false;
            panel_title_account.BackgroundImage = panel_title_option.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            panel_user_account.Visible = false;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }

        private void lbContactUC_MouseLeave(object sender, EventArgs e)
        {
            // On leaving, the link text becomes Color.Gray; on entering it takes the same red the
            // designer gives the phone numbers.
            Label l = sender as Label;
            if (l != null)
            {
                l.ForeColor = Color.Gray;
            }
        }

        private void lbContactUC_MouseEnter(object sender, EventArgs e)
        {
            Label l = sender as Label;
            if (l != null)
            {
                l.ForeColor = Color.FromArgb(231, 31, 19);
            }
        }

        private void lbMail_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the mailto link with the system's default handler; any exception from
                // Process.Start is dropped, so a failed launch does nothing visible.
                System.Diagnostics.Process.Start("mailto:support@deskcloud.example");
            }
            catch { }
        }

        private void lbQiwang_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the web address through the shell's default handler; a failure to launch
                // is ignored silently.
                System.Diagnostics.Process.Start("http://www.deskcloud.example");
            }
            catch { }
        }

        /// <summary>
        /// 鼠标指针镶嵌框体，改变checkbox的悬浮状态
        /// </summary>
        /// <param name="sender">鼠标离开或悬浮时触发本身控件元素</param>
        /// <param name="e">事件执行时的参数</param>
        private void check_box_MouseLeaveOrEnter(object sender, EventArgs e)
        {
            // The check box and its label sit together in one small panel, so walking the sender's
            // parent finds the box whether the pointer entered the box or the label. The sender
            // must be a control with a parent.
            Control control_base = sender as Control;
            foreach (Control control in control_base.Parent.Controls)
            {
                // The type name must match exactly, so only SytazaCheckBox instances are affected.
                // The radio buttons in the same panel get no highlight from here. The flag is
                // flipped rather than set, so an Enter and its matching Leave cancel out, and each
                // control should carry each of the two events once.
                if (control.GetType().ToString() == "TelviRen.Controls.SytazaCheckBox")
                {
                    (control as TelviRen.Controls.SytazaCheckBox).IsHightLight = !(control as TelviRen.Controls.SytazaCheckBox).IsHightLight;
                }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void initData()
        {
            // Values 1, 2 and 3 check the online, hide and busy buttons; any other value leaves
            // all three unchecked.
            switch (PublicValue.systemConfig.login_status)
            {
                case 1: check_login_default.Checked = true; break;
                case 2: check_login_hide.Checked = true; break;
                case 3: check_login_busy.Checked = true; break;
            }
            // The stored number is cast to Enum_DefaultForm, and a value outside the three cases
            // leaves no start-page option checked.
            switch ((PublicValue.Enum_DefaultForm)PublicValue.systemConfig.default_form)
            {
                case PublicValue.Enum_DefaultForm.Desk: check_login_desk.Checked = true; break;
                case PublicValue.Enum_DefaultForm.SiteManage: check_login_manage.Checked = true; break;
                case PublicValue.Enum_DefaultForm.DesignManage: check_login_design.Checked = true; break;
            }
            // Only the value 1 checks the box; any other value leaves it at the designer default
            // of unchecked.
            if (PublicValue.systemConfig.is_auto_login == 1)
            {
                check_auto_application.Checked = true;
            }
            if (PublicValue.systemConfig.is_auto_update == 1)
            {
                check_auto_update.Checked = true;
            }
            // isClosed picks exactly one of the two close actions, so one of them is always
            // checked after loading.
            if (PublicValue.systemConfig.isClosed)
            {
                check_Close_Closed.Checked = true;
            }
            else
            {
                ckeck_Close_min.Checked = true;
            }
            // Collapses every sub-menu and hides the right container, so the window opens on the
            // general settings rows.
            SetMenuTop();
        }

        /// <summary>
        /// 常规设置，联系我们第一级菜单点击事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void label_left_button_Click(object sender, EventArgs e)
        {
            // The cast throws for a sender that is not a Label, so the null test only guards a
            // null sender. Both bars are reset first, and then only the one named by the Tag is
            // highlighted.
            Label l = (Label)sender;
            if (l != null && l.Tag != null)
            {
                panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                if (l.Tag.ToString() == "setting")
                {
                    panel_left_button.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_right_contactuc.Visible = false;
                }
                else if (l.Tag.ToString() == "contactuc")
                {
                    panel_left_button_contactuc.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_right_contactuc.Visible = true;
                }
            }
        }

        /// <summary>
        /// 设置菜单位置
        /// </summary>
        private void SetMenuTop()
        {
            // Default stacking with all sub-menus closed: option bar at 56, account bar at 84 and
            // contact bar at 112. Hiding the right container shows the general settings again.
            panel_right_contactuc.Visible = false;
            panel_user_option.Visible = false;
            panel_user_account.Visible = false;
            panel_user_info.Visible = false;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }

        /// <summary>
        /// 二级菜单点击事件
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        public void subMenuClick(object sender, EventArgs e)
        {
            ((Control)frmApplication.shovegif1).Visible = true;
            // Dispatches on the Tag string set in the designer or the constructor. These must
            // match exactly, including the spellings "lable_account", "lable_account_detail" and
            // "label_apy". A Tag with no case changes no page but still updates colors and
            // SelectName, and a null Tag throws here.
            switch (((Control)sender).Tag.ToString())
            {
                case "setting":
                    // Returning to general settings closes every group, resets the arrows and lets
                    // SetMenuTop hide the right container.
                    panel_left_button.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_title_info.BackgroundImage = panel_title_account.BackgroundImage = panel_left_button_contactuc.BackgroundImage = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    label9.Image = label8.Image = label13.Image = Properties.Resources.client_desk_dropdown1;
                    SetMenuTop();
                    break;
                case "contactuc":
                    // panel_right sits inside panel_right_contactuc and covers it when visible.
                    // Hiding panel_right uncovers the contact labels, while showing the container
                    // covers the settings rows.
                    panel_left_button_contactuc.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_title_info.BackgroundImage = panel_title_account.BackgroundImage = panel_left_button.BackgroundImage = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    label9.Image = label8.Image = label13.Image = Properties.Resources.client_desk_dropdown1;
                    panel_right.Visible = false;
                    panel_right_contactuc.Visible = true;
                    break;
                case "label_create_user":
                    // Each page case builds a fresh user control. Several receive this form or the
                    // desktop form, and DisplayPanel swaps it in.
                    UC_AddUser ucAddUser = new UC_AddUser(this, frmApplication);
                    DisplayPanel(ucAddUser);
                    break;
                case "label_base_info":
                    UC_BaseInfo ucBaseInfo = new UC_BaseInfo(frmApplication);
                    DisplayPanel(ucBaseInfo);
                    break;
                case "label_update_pwd":
                    UC_SetPwd ucSetPwd = new UC_SetPwd(this);
                    DisplayPanel(ucSetPwd);
                    break;
                case "label_user_All_list":
                    UC_ALL_UserList ucAllUserList = new UC_ALL_UserList(this, frmApplication);
                    DisplayPanel(ucAllUserList);
                    break;
                case "label_user_myCreate_list":
                    UC_MyCreate_UserList ucCreateUser = new UC_MyCreate_UserList(this, frmApplication);
                    DisplayPanel(ucCreateUser);
                    break;
                case "lable_account":
                    SolteVex.SystemForms.UC_Account ucAccount = new SolteVex.SystemForms.UC_Account();
                    DisplayPanel(ucAccount);
                    break;
                case "lable_account_detail":
                    SolteVex.SystemForms.UC_PayList uc = new SolteVex.SystemForms.UC_PayList(this);
                    DisplayPanel(uc);
                    break;
                case "label_apy":
                    SolteVex.SystemForms.UC_Pay ucPay = new SolteVex.SystemForms.UC_Pay(frmApplication, this);
                    DisplayPanel(ucPay);
                    break;
            }

            // Runs after the page switch for every tag, so the clicked label is darkened and
            // recorded as selected even when no case matched.
            SetFontColor((Control)sender);
            SelectControl((Control)sender);
            ((Control)frmApplication.shovegif1).Visible = false;
        }

        /// <summary>
        /// 设置体现前台颜色
        /// </summary>
        /// <param name="col">控件</param>
        private void SetFontColor(Control col)
        {
            if (col != null)
            {
                // The control's parent is its menu panel and the grandparent is panel_left, which
                // holds every menu panel. The clicked label turns dark, and every control in all
                // other panels goes back to the designer's muted color. Other labels in the
                // clicked label's own panel keep their color here; SelectControl restyles them.
                Panel curPanel = col.Parent as Panel;
                foreach (Control c in col.Parent.Parent.Controls)
                {
                    if (c is Panel)
                    {
                        Panel panel = c as Panel;
                        if (panel.Name.Equals(curPanel.Name))
                        {
                            col.ForeColor = Color.FromArgb(45, 45, 45);
                        }
                        else
                        {
                            foreach (Control c1 in panel.Controls)
                            {
                                c1.ForeColor = Color.FromArgb(0, 104, 100, 99);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 按钮鼠标悬浮效果
        /// </summary>
        /// <param name="col">触发控件</param>
        private void SelectControl(Control col)
        {
            if (col != null && col.Tag != null)
            {
                // SelectName is stored for every tag. For the two top-level bars no sibling is
                // restyled. For sub-menu items, siblings with a different or null Tag get the
                // leave look and the item itself gets the hover look.
                SelectName = col.Tag.ToString();
                Control parentControl = col.Parent;
                foreach (Control c in parentControl.Controls)
                {
                    if (col.Tag.Equals("setting") || col.Tag.Equals("contactuc"))
                    {
                    }
                    else if (!col.Tag.Equals(c.Tag))
                    {
                        PublicFunction.MouseLeave(c);
                    }
                    else
                    {
                        PublicFunction.MouseHover(c);
                    }
                }
            }
        }




        /// <summary>
        /// 默认在线
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_default_Click(object sender, EventArgs e)
        {
            // The three status buttons are set by hand so that exactly one stays checked. The
            // choice is saved in systemConfig and also sent at once through set_user_state for the
            // current user.
            PublicValue.systemConfig.login_status = (Int16)PublicValue.Enum_UserStatus.Online;
            check_login_busy.Checked = false;
            check_login_hide.Checked = false;
            check_login_default.Checked = true;
            string M = "";
            // M only receives text through ref from set_user_state and is not read afterwards.
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, (int)PublicValue.Enum_UserStatus.Online, ref M);
        }

        /// <summary>
        /// 忙碌
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_busy_Click(object sender, EventArgs e)
        {
            // Stores Enum_UserStatus.Away and reports it to the server in the same way as the
            // online choice.
            PublicValue.systemConfig.login_status = (Int16)PublicValue.Enum_UserStatus.Away;
            check_login_busy.Checked = true;
            check_login_hide.Checked = false;
            check_login_default.Checked = false;
            string M = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, (int)PublicValue.Enum_UserStatus.Away, ref M);
        }

        /// <summary>
        /// 隐身
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_hide_Click(object sender, EventArgs e)
        {
            // Stores Enum_UserStatus.Hide and reports it to the server in the same way.
            PublicValue.systemConfig.login_status = (Int16)PublicValue.Enum_UserStatus.Hide;
            check_login_busy.Checked = false;
            check_login_hide.Checked = true;
            check_login_default.Checked = false;
            string M = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, (int)PublicValue.Enum_UserStatus.Hide, ref M);
        }

        /// <summary>
        /// 登录应用桌面
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_desk_Click(object sender, EventArgs e)
        {
            // The start-page choice is only written to systemConfig; unlike the status choice,
            // nothing is sent to the server.
            PublicValue.systemConfig.default_form = (Int16)PublicValue.Enum_DefaultForm.Desk;
            check_login_manage.Checked = false;
            check_login_design.Checked = false;
            check_login_desk.Checked = true;
        }

        /// <summary>
        /// 登录管理平台
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_manage_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.default_form = (Int16)PublicValue.Enum_DefaultForm.SiteManage;
            check_login_manage.Checked = true;
            check_login_design.Checked = false;
            check_login_desk.Checked = false;
        }

        /// <summary>
        /// 登录设计
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_login_design_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.default_form = (Int16)PublicValue.Enum_DefaultForm.DesignManage;
            check_login_manage.Checked = false;
            check_login_design.Checked = true;
            check_login_desk.Checked = false;
        }

        /// <summary>
        /// 按钮点击触发返回
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        public void GoBack(object sender, EventArgs e)
        {
            // Public so other code holding this form can return to the base-info page; going
            // through subMenuClick also refreshes the colors and SelectName.
            subMenuClick(label_base_info, e);
        }

        /// <summary>
        /// 自动更新
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_auto_update_Click(object sender, EventArgs e)
        {
            // The setting is derived from the state before the click. An unchecked box stores 1
            // and then becomes checked; a checked box stores 0 and then becomes unchecked. The box
            // and its label share this handler, so both flip it the same way.
            if (check_auto_update.Checked)
            {
                PublicValue.systemConfig.is_auto_update = 0;
            }
            else
            {
                PublicValue.systemConfig.is_auto_update = 1;
            }
            check_auto_update.Checked = !check_auto_update.Checked;
        }

        /// <summary>
        /// 登录自动登录
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_auto_application_Click(object sender, EventArgs e)
        {
            // Same toggle as auto update: the old Checked value decides the stored 0 or 1, and
            // then the box is inverted to match.
            if (check_auto_application.Checked)
            {
                PublicValue.systemConfig.is_auto_login = 0;
            }
            else
            {
                PublicValue.systemConfig.is_auto_login = 1;
            }
            check_auto_application.Checked = !check_auto_application.Checked;
        }

        /// <summary>
        /// 关闭为点击退出程序
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_auto_CloseIsClosed(object sender, EventArgs e)
        {
            // Sets both buttons explicitly so the close choice is always one of the two, then
            // records that closing the main window exits.
            check_Close_Closed.Checked = true;
            ckeck_Close_min.Checked = false;
            PublicValue.systemConfig.isClosed = true;
        }

        /// <summary>
        /// 关闭点击最小化
        /// </summary>
        /// <param name="sender">触发控件</param>
        /// <param name="e">事件</param>
        private void check_auto_CloseIsMin(object sender, EventArgs e)
        {

            // The mirror of the exit choice: closing the main window will minimise to the tray.
            check_Close_Closed.Checked = false;
            ckeck_Close_min.Checked = true;
            PublicValue.systemConfig.isClosed = false;
        }

        /// <summary>
        /// 显示子级面板
        /// </summary>
        public void DisplayPanel(UserControl c)
        {
            // Layout is suspended while the old page is removed and the new one is docked, then
            // resumed once. A null page just empties panel_right and leaves visibility as it was.
            // Otherwise both panel_right and its container become visible, so the page covers the
            // contact labels and the settings rows.
            this.SuspendLayout();
            panel_right.Controls.Clear();
            if (c != null)
            {
                panel_right.Controls.Add(c);
                c.Dock = DockStyle.Fill;
                c.Visible = true;
                panel_right.Visible = true;
                panel_right_contactuc.Visible = true;
            }
            this.ResumeLayout(true);
        }
    }
}
