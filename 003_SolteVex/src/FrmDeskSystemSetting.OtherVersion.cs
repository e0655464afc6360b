/*
 * The desktop client's settings window. A left menu of expandable groups swaps a fresh user
 * control into the right-hand panel. Paired check boxes and labels edit the shared
 * PublicValue.systemConfig, the Windows Run registry entry and an update-mode registry value. The
 * constructor wires every click and hover handler, loads the saved settings through initData and
 * opens a SIUS update session whose handle stays in the static ptr field until the form closes.
 * Menu clicks start a background thread that only posts the panel rearrangement back to the UI
 * thread. The silent-install button checks the update service on a worker thread while a timer
 * polls PublicValue.CheckResult and the XFUpdate process to refresh the install indicator.
 */
using Microsoft.Win32;
using SolteVex.Json;
using SolteVex.MessageLogic;
using SolteVex.MessageResult;
using SolteVex.PublicClass;
using SolteVex.SystemForms;
using SolteVex.SystemForms.Upgrade;
using SolteVex.UserForms;
using TelviRen.Controls;
using Shove;
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;
using SolteVex.UControl;
using SolteVex.Borsen;

namespace SolteVex
{
    /// <summary>
    /// 管理平台桌面与系统设置窗体
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class FrmDeskSystemSetting : Form
    {
        public static string ControlType = "Form";
        /// <summary>
        /// Registry helper bound to AppConfig.SubKeyName in the constructor; initData reads
        /// AutoUpdateFlag through it and the two update-mode handlers write that value.
        /// </summary>
        WRegisterTool tool = new WRegisterTool();
        /// <summary>
        /// Started by the silent-install button with a 500 ms interval so timer1_Tick can poll the
        /// update state; stopped in timer1_Tick on failure and in FormClosed.
        /// </summary>
        System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
        private DateTime _dtLastClick = System.DateTime.Now;
        /// <summary>
        /// Last status returned by ProductUpdateCheckUpdate, -1 until a check has run; both the UI
        /// thread and the CheckUpdateServer worker write it.
        /// </summary>
        int stauts_code = -1;
        static string returnMsg = string.Empty;
        /// <summary>
        /// Message struct passed by reference to every update check; its product_id is filled in
        /// the constructor before the session starts.
        /// </summary>
        SIUS_API.SIUS_MESSAGE msg = new SIUS_API.SIUS_MESSAGE();
        static IntPtr user_data;
        /// <summary>
        /// Handle from ProductUpdateInit, shared by the check calls and released by
        /// ProductUpdateShutdown in FormClosed; being static, every instance of this form uses the
        /// same handle.
        /// </summary>
        static IntPtr ptr;
        /// <summary>
        /// Held in a static field so the delegate handed to native code stays referenced for as
        /// long as the update session can call back.
        /// </summary>
        static SIUS_API.CallbackDelegate callback;
        /// <summary>
        /// Tag of the currently selected submenu item; subMouseLeave reads it so the selected item
        /// keeps its hover look after the mouse leaves.
        /// </summary>
        string SelectName = string.Empty;
        /// <summary>
        /// Owning desk form; its shovegif1 indicator is toggled around every submenu switch, and it
        /// is passed on to several of the hosted user controls.
        /// </summary>
        public FrmApplicationDesk frmApplication;
        public FrmDeskSystemSetting(FrmApplicationDesk frm_application)
        {
            InitializeComponent();
            // Must be set before initData below, which reads AutoUpdateFlag under this subkey.
            tool.SubKey = AppConfig.SubKeyName;           
            this.frmApplication = frm_application;
            // Each group header and the label on it share one handler, so a click anywhere on the
            // header opens the same group.
            panel_title_info.Click += new EventHandler(panel_button_my_Click);
            label_button_my.Click += new EventHandler(panel_button_my_Click);

            panel_title_option.Click += new EventHandler(panel_button_user_Click);
            label_button_user.Click += new EventHandler(panel_button_user_Click);

            panel_title_account.Click += new EventHandler(panel_title_account_Click);
            lb_account_manage.Click += new EventHandler(panel_title_account_Click);

            // Submenu labels all go through subMenuClick, which chooses the view from the label's
            // Tag, so every label wired here needs a Tag.
            label_base_info.Click += new EventHandler(subMenuClick);
            label_base_info.MouseHover += new EventHandler(subMouseHover);
            label_base_info.MouseLeave += new EventHandler(subMouseLeave);

            label_update_pwd.MouseHover += new EventHandler(subMouseHover);
            label_update_pwd.MouseLeave += new EventHandler(subMouseLeave);
            label_user_All_list.MouseHover += new EventHandler(subMouseHover);
            label_user_All_list.MouseLeave += new EventHandler(subMouseLeave);

            label_create_user.Click += new EventHandler(subMenuClick);
            label_update_pwd.Click += new EventHandler(subMenuClick);
            label_user_All_list.Click += new EventHandler(subMenuClick);
            label_user_myCreate_list.Click += new EventHandler(subMenuClick);

            lb_account_information.Click += new EventHandler(subMenuClick);
            lb_account_detail.Click += new EventHandler(subMenuClick);
            lb_account_pay.Click += new EventHandler(subMenuClick);


            label_left_button.Click += new EventHandler(subMenuClick);
            lbContact.Click += new EventHandler(subMenuClick);

            // One handler serves both MouseEnter and MouseLeave because it toggles the highlight
            // rather than setting it; this only works while enter and leave events arrive in
            // pairs.
            EventHandler mouseevent = new EventHandler(check_box_MouseLeaveOrEnter);
            check_auto_application.Click += new EventHandler(check_auto_application_Click);
            label_auto_application.Click += new EventHandler(check_auto_application_Click);
            check_auto_application.MouseEnter += mouseevent;
            check_auto_application.MouseLeave += mouseevent;
            label_auto_application.MouseEnter += mouseevent;
            label_auto_application.MouseLeave += mouseevent;

            check_open_application.Click += new EventHandler(check_auto_open_application_Click);
            label_auto_Open_application.Click += new EventHandler(check_auto_open_application_Click);
            check_open_application.MouseEnter += mouseevent;
            check_open_application.MouseLeave += mouseevent;
            label_auto_Open_application.MouseEnter += mouseevent;
            label_auto_Open_application.MouseLeave += mouseevent;

            radio_auto_update.Click += new EventHandler(check_auto_open_update);
            lb_auto_update.Click += new EventHandler(check_auto_open_update);
            radio_auto_update.MouseEnter += mouseevent;
            radio_auto_update.MouseLeave += mouseevent;
            lb_auto_update.MouseEnter += mouseevent;
            lb_auto_update.MouseLeave += mouseevent;

            radio_newversion_update.Click += new EventHandler(check_update_remind);
            lable_newVersion_update.Click += new EventHandler(check_update_remind);
            radio_newversion_update.MouseEnter += mouseevent;
            radio_newversion_update.MouseLeave += mouseevent;
            lable_newVersion_update.MouseEnter += mouseevent;
            lable_newVersion_update.MouseLeave += mouseevent;

            check_auto_update.Click += new EventHandler(check_auto_update_Click);
            label_auto_update.Click += new EventHandler(check_auto_update_Click);
            check_auto_update.MouseEnter += mouseevent;
            check_auto_update.MouseLeave += mouseevent;
            label_auto_update.MouseEnter += mouseevent;
            label_auto_update.MouseLeave += mouseevent;

            check_login_busy.Click += new EventHandler(check_login_busy_Click);
            label_login_busy.Click += new EventHandler(check_login_busy_Click);
            check_login_busy.MouseEnter += mouseevent;
            check_login_busy.MouseLeave += mouseevent;
            label_login_busy.MouseEnter += mouseevent;
            label_login_busy.MouseLeave += mouseevent;

            check_login_default.Click += new EventHandler(check_login_default_Click);
            label_login_default.Click += new EventHandler(check_login_default_Click);
            check_login_default.MouseEnter += mouseevent;
            check_login_default.MouseLeave += mouseevent;
            label_login_default.MouseEnter += mouseevent;
            label_login_default.MouseLeave += mouseevent;

            check_login_design.Click += new EventHandler(check_login_design_Click);
            label_login_design.Click += new EventHandler(check_login_design_Click);
            check_login_design.MouseEnter += mouseevent;
            check_login_design.MouseLeave += mouseevent;
            label_login_design.MouseEnter += mouseevent;
            label_login_design.MouseLeave += mouseevent;
            
            check_login_desk.Click += new EventHandler(check_login_desk_Click);
            label_login_desk.Click += new EventHandler(check_login_desk_Click);
            check_login_desk.MouseEnter += mouseevent;
            check_login_desk.MouseLeave += mouseevent;
            label_login_desk.MouseEnter += mouseevent;
            label_login_desk.MouseLeave += mouseevent;

            check_login_hide.Click += new EventHandler(check_login_hide_Click);
            label_login_hide.Click += new EventHandler(check_login_hide_Click);
            check_login_hide.MouseEnter += mouseevent;
            check_login_hide.MouseLeave += mouseevent;
            label_login_hide.MouseEnter += mouseevent;
            label_login_hide.MouseLeave += mouseevent;

            check_login_manage.Click += new EventHandler(check_login_manage_Click);
            label_login_manage.Click += new EventHandler(check_login_manage_Click);
            check_login_manage.MouseEnter += mouseevent;
            check_login_manage.MouseLeave += mouseevent;
            label_login_manage.MouseEnter += mouseevent;
            label_login_manage.MouseLeave += mouseevent;
            label_Close_min.MouseEnter += mouseevent;
            label_Close_min.MouseLeave += mouseevent;

            check_Close_Closed.Click += new EventHandler(check_auto_CloseIsClosed);
            check_Close_Closed.MouseEnter += mouseevent;
            check_Close_Closed.MouseLeave += mouseevent;
            label_Close_Closed.Click += new EventHandler(check_auto_CloseIsClosed);
            label_Close_Closed.MouseEnter += mouseevent;
            label_Close_Closed.MouseLeave += mouseevent;

            ckeck_Close_min.Click += new EventHandler(check_auto_CloseIsMin);
            label_Close_min.Click += new EventHandler(check_auto_CloseIsMin);
            check_Close_Closed.MouseEnter += mouseevent;
            check_Close_Closed.MouseLeave += mouseevent;
            label_Close_min.MouseEnter += mouseevent;
            label_Close_min.MouseLeave += mouseevent;

            // Start with the settings page showing: the contact panel is hidden, and the settings
            // button gets the background that marks the current item.
            panel_right_contactuc.Visible = false;
            panel_left_button.Cursor = Cursors.Hand;
            panel_left_button.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_left_button_contactuc.Cursor = Cursors.Hand;
            panel_left_button_contactuc.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            // Loads the saved settings into the check boxes and lays out the menu; it depends on
            // tool.SubKey assigned above.
            initData();
            lbQiwang.MouseEnter += new EventHandler(lbContactUC_MouseEnter);
            lbMail.MouseEnter += new EventHandler(lbContactUC_MouseEnter);
            lbQiwang.MouseLeave += new EventHandler(lbContactUC_MouseLeave);
            lbMail.MouseLeave += new EventHandler(lbContactUC_MouseLeave);
            lbQiwang.Click += new EventHandler(lbQiwang_Click);
            lbMail.Click += new EventHandler(lbMail_Click);
            PublicValue.toolTip1.SetToolTip(pictureBox4, "升级日志");
            // The product id has to be in msg before ProductUpdateCheckUpdate first uses the
            // struct.
            msg.product_id = AppConfig.ProductId;
            // Opens the update session; the handle is reused by every later check and closed in
            // FormClosed.
            ptr = SIUS_API.ProductUpdateInit();
            callback = new SIUS_API.CallbackDelegate(CallBackFunction);
            // Registers CallBackFunction with the session; user_data goes to native code as the
            // callback's data argument.
            SIUS_API.ProductUpdateRun(ptr, callback, user_data);
        }
        #region 实现按钮的鼠标经过和鼠标离开事件
        /// <summary>
        /// Hover highlight for submenu labels, applied through PublicFunction.MouseHover.
        /// </summary>
        private void subMouseHover(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                PublicFunction.MouseHover(control);
            }
        }
        /// <summary>
        /// On leave, the selected item (Tag equal to SelectName) keeps its hover style and every
        /// other item returns to normal. Tag must be set, because it is converted with ToString.
        /// </summary>
        private void subMouseLeave(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                if (SelectName.Equals(control.Tag.ToString()))
                {
                    PublicFunction.MouseHover(control);
                }
                else
                {
                    PublicFunction.MouseLeave(control);
                }
            }
        }
        //我的资料
        private void panel_button_my_Click(object sender, EventArgs e)
        {
            label9.Image = Properties.Resources.client_desk_dropdown;
            label8.Image = Properties.Resources.client_desk_dropdown1;
            label13.Image = Properties.Resources.client_desk_dropdown1;
            // The thread only posts ShowBaseInfoPanel back through BeginInvoke, so the menu is
            // rearranged on the UI thread after this handler has shown the base-info control.
            Thread menuThread = new Thread(ShowBaseInfoPanelThread);
            menuThread.IsBackground = true;
            menuThread.Start();
            SetFontColor(label_button_my);
            SelectControl(label_base_info);
            UC_BaseInfo uc_baseInfo = new UC_BaseInfo(frmApplication);
            DisplayPanel(uc_baseInfo);
           
        }
        //账户操作
        private void panel_button_user_Click(object sender, EventArgs e)
        {
            label9.Image = Properties.Resources.client_desk_dropdown1;
            label8.Image = Properties.Resources.client_desk_dropdown;
            label13.Image = Properties.Resources.client_desk_dropdown1;
            Thread menuThread = new Thread(ShowUserPanelThread);
            menuThread.IsBackground = true;
            menuThread.Start();
            SetFontColor(label_button_user);
            // A default_identity of 1 opens the full user list; any other value opens the list of
            // users this account created. This matches ShowUserPanel, which hides the full-list
            // item for everyone but identity 1.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                subMenuClick(label_user_All_list, new EventArgs());
            }
            else
            {
                subMenuClick(label_user_myCreate_list, new EventArgs());
            }
        }
        /// <summary>
        /// Opens the account-management group and shows the account overview control in the right
        /// panel.
        /// </summary>
        private void panel_title_account_Click(object sender, EventArgs e)
        {
            label9.Image = Properties.Resources.client_desk_dropdown1;
            label8.Image = Properties.Resources.client_desk_dropdown1;
            label13.Image = Properties.Resources.client_desk_dropdown;
            Thread menuThread = new Thread(ShowAccountPanelThread);
            menuThread.IsBackground = true;
            menuThread.Start();
            SetFontColor(lb_account_manage);
            SelectControl(lb_account_information);
            UC_Account uc_Acconut = new UC_Account();
            DisplayPanel(uc_Acconut);
        }
        /// <summary>
        /// Any exception from BeginInvoke, for example when the form's handle no longer exists, is
        /// ignored, so a menu click never fails from this thread.
        /// </summary>
        private void ShowBaseInfoPanelThread()
        {
            try
            {
                this.BeginInvoke(new MenuThread(ShowBaseInfoPanel));
            }
            catch
            {
            }
        }
        private void ShowUserPanelThread()
        {
            try
            {
                this.BeginInvoke(new MenuThread(ShowUserPanel));
            }
            catch
            {
            }
        }
        private void ShowAccountPanelThread()
        {
            try
            {
                this.BeginInvoke(new MenuThread(ShowAccountPanel));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stacks the menu from the top, each element at the previous Top plus Height. With a
        /// 40-pixel info header at 0: the option header sits at 40, the account header at 80, the
        /// account submenu at 120, and the contact button below that submenu.
        /// </summary>
        private void ShowAccountPanel()
        {
            panel_user_account.Visible = true;
            panel_title_account.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_account.Top = panel_title_account.Top + panel_title_account.Height;
            panel_left_button_contactuc.Top = panel_user_account.Top + panel_user_account.Height;
            panel_user_info.Visible = false;
            panel_user_option.Visible = false;
            // Chained assignment gives every other header the background that marks it as not
            // current.
            panel_title_info.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage
                = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
        }
        /// <summary>
        /// Expands the account-operations group and collapses the other two, then moves the account
        /// header and contact button below it.
        /// </summary>
        private void ShowUserPanel()
        {
            panel_user_option.Visible = true;
            panel_title_option.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_user_option.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_info.Visible = false;
            panel_title_info.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage
                = panel_title_account.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            // Submenu items are 27 pixels apart from a top of 1. For identity 1 there are three
            // items at 1, 28 and 55, in an 85-pixel panel. Otherwise the full list is hidden,
            // leaving two items at 1 and 28 in a 60-pixel panel.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                label_user_All_list.Visible = true;
                label_user_All_list.Top = 1;
                label_user_myCreate_list.Top = label_user_All_list.Top + 27;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                this.panel_user_option.Height = 85;
            }
            else
            {
                label_user_All_list.Visible = false;
                label_user_myCreate_list.Top = 1;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                this.panel_user_option.Height = 60;
            }
            panel_user_account.Visible = false;
            // Re-stack the headers below the resized submenu, so the contact button moves up or
            // down with the 85 or 60 pixel height.
            panel_title_account.Top = panel_user_option.Top + panel_user_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }
        private void Getfous(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Expands the personal-data group: the option header is pushed below the info header by
        /// the submenu's height, and the later headers follow from there.
        /// </summary>
        private void ShowBaseInfoPanel()
        {
            panel_user_info.Visible = true;
            panel_title_info.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height + panel_user_info.Height;
            panel_user_option.Visible = false;
            panel_title_option.BackgroundImage = panel_left_button.BackgroundImage = panel_left_button_contactuc.BackgroundImage
                = panel_title_account.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            panel_user_account.Visible = false;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }
        /// <summary>
        /// Contact labels go back to gray when the mouse leaves.
        /// </summary>
        void lbContactUC_MouseLeave(object sender, EventArgs e)
        {
            Label control = sender as Label;
            if (control != null)
            {
                control.ForeColor = System.Drawing.Color.Gray;
            }
        }

        /// <summary>
        /// Contact labels turn red while the mouse is over them.
        /// </summary>
        void lbContactUC_MouseEnter(object sender, EventArgs e)
        {
            Label control = sender as Label;
            if (control != null)
            {
                control.ForeColor = System.Drawing.Color.FromArgb(231, 31, 19);
            }
        }
        /// <summary>
        /// Hands a mailto address to the shell so the default mail program opens; any failure, such
        /// as no registered handler, is ignored.
        /// </summary>
        private void lbMail_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("mailto:support@vendor.example");
            }
            catch { }
        }
        /// <summary>
        /// Opens the vendor website in the default browser through the shell; failures are ignored.
        /// </summary>
        private void lbQiwang_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://site.vendor.example");
            }
            catch { }
        }
        #endregion
        #region 启动 关闭 应用程序 自动更新设置
        /// <summary>
        /// false shows pictureBox5 and puts the install button in its detail state; true hides
        /// both. timer1_Tick calls it through Invoke.
        /// </summary>
        private void ShowCheckInstallComplete(bool isok)
        {
            if (isok==false)
            {
                pictureBox5.Visible = true;
                btnSlientInstall.IsDetail = true;
            }
            else
            {
                pictureBox5.Visible = false;
                btnSlientInstall.IsDetail = false;
            }
        }

        /// <summary>
        /// Flips IsHightLight on every SytazaCheckBox that shares the sender's parent, matched by
        /// full type name. When the mouse moves from a label onto its box, the leave turns the
        /// highlight off and the enter turns it back on.
        /// </summary>
        private void check_box_MouseLeaveOrEnter(object sender, EventArgs e)
        {
            foreach (Control c in (sender as Control).Parent.Controls)
            {
                if (c.GetType().ToString() == "TelviRen.Controls.SytazaCheckBox")
                {
                    (c as SytazaCheckBox).IsHightLight = !((c as SytazaCheckBox).IsHightLight);
                }
            }
        }
        /// <summary>
        /// Copies the saved configuration into the controls. login_status 1, 2, 3 select online,
        /// hidden and busy; default_form 0, 1, 2 select desk, site management and design. Any other
        /// value leaves that group unchecked.
        /// </summary>
        public void initData()
        {   
            // 在线状态
            switch (PublicValue.systemConfig.login_status)
            {
                case 1:
                    check_login_default.Checked = true;
                    break;
                case 2:
                    check_login_hide.Checked = true;
                    break;
                case 3:
                    check_login_busy.Checked = true;
                    break;
            }
            // 默认登录平台
            switch (PublicValue.systemConfig.default_form)
            {
                case 0:
                    check_login_desk.Checked = true;
                    break;
                case 1:
                    check_login_manage.Checked = true;
                    break;
                case 2:
                    check_login_design.Checked = true;
                    break;
            }
            // 保存
            if (PublicValue.systemConfig.is_auto_login == 1)
            {
                check_auto_application.Checked = true;
            }

            // Start-with-Windows reflects whether the Run registry value exists, not a
            // configuration field.
            if (this.IsRegeditKeyExist())
            {
                check_open_application.Checked = true;
            }
            // 自动更新
            if (PublicValue.systemConfig.is_auto_update == 1)
            {
                check_auto_update.Checked = true;
            }

            // A missing AutoUpdateFlag counts as 0, which selects automatic update; 1 selects
            // update reminders; any other number leaves both radios clear. A value that is not
            // numeric makes Convert.ToInt32 throw.
            long lastInteralTime = tool.ReadRegeditKey("AutoUpdateFlag") == null ? 0 : Convert.ToInt32(tool.ReadRegeditKey("AutoUpdateFlag"));
            if (lastInteralTime == 0)
            {
                radio_auto_update.Checked = true;
            }
            if (lastInteralTime == 1)
            {
                radio_newversion_update.Checked = true;
            }
            // isClosed chooses whether the close button exits the client or minimizes it; exactly
            // one of the two boxes is checked.
            if (PublicValue.systemConfig.isClosed)
            {
                check_Close_Closed.Checked = true;
            }
            else
            {
                ckeck_Close_min.Checked = true;
            }

            SetMenuTop();//初始化菜单栏Panel位置
            // version_num is a comma-separated pair; the first part is shown, so "2.1,305" is
            // displayed as "V2.1". Both strings need a comma for the [1] index used below.
            ECVersion.Text = "V" + PublicValue.systemConfig.version_num.Split(',')[0];
            if (!string.IsNullOrEmpty(PublicValue.systemConfig.client_server_version_num))
            {
                //判断是否需要升级
                long ClientServerVersion = Shove._Convert.StrToLong(PublicValue.systemConfig.client_server_version_num.Split(',')[1], 0);
                long ClientLocalVersion = Shove._Convert.StrToLong(PublicValue.systemConfig.version_num.Split(',')[1], 0);
                pic_new.Visible = ClientServerVersion > ClientLocalVersion;
            }
        }
        #endregion
        #region 菜单栏切换
        //一级菜单点击
        private void label_left_button_Click(object sender, EventArgs e)
        {
            Label index = (Label)sender;
            if (index != null && index.Tag != null)
            {
                panel_left_button.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                panel_left_button_contactuc.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                if (index.Tag.ToString() == "setting")
                {
                    panel_left_button.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    this.panel_right_contactuc.Visible = false;
                }
                else if (index.Tag.ToString() == "contactuc")
                {
                    this.panel_left_button_contactuc.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    this.panel_right_contactuc.Visible = true;
                }
            }
        }
        /// <summary>
        /// 设置菜单栏Panel的上边距
        /// </summary>
        private void SetMenuTop()
        {
            //一级菜单
            panel_right_contactuc.Visible = false;//联系我们
            //二级菜单
            panel_user_option.Visible = false;//账户操作
            panel_user_account.Visible = false;//账户管理
            panel_user_info.Visible = false;//账户资料
            //重新调整Panel位置
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_left_button_contactuc.Top = panel_title_account.Top + panel_title_account.Height;
        }
        /// <summary>
        /// Central menu dispatcher, used both by label clicks and by code that passes a label as
        /// sender. The sender's Tag picks the view; an unknown Tag switches nothing but still
        /// updates the font and selection state.
        /// </summary>
        public void subMenuClick(object sender, EventArgs e)
        {
            // The wait indicator is shown and hidden within this one UI-thread call, around the
            // creation of the new control.
            frmApplication.shovegif1.Visible = true;//显示等待图,提示客户端正在加载窗体
            string labelTag = ((Control)sender).Tag.ToString();
            switch (labelTag)
            {
                case "setting":
                    panel_left_button.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    // Choosing settings marks only the settings button, closes all group arrows
                    // and collapses the menu.
                    panel_title_info.BackgroundImage = panel_title_account.BackgroundImage
                        = panel_left_button_contactuc.BackgroundImage
                        = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    label9.Image = label8.Image = Properties.Resources.client_desk_dropdown1;
                    label13.Image = Properties.Resources.client_desk_dropdown1;
                    SetMenuTop();//初始化菜单栏Panel位置
                    break;
                case "contactuc":
                    panel_left_button_contactuc.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
                    panel_title_info.BackgroundImage = panel_title_account.BackgroundImage
                        = panel_left_button.BackgroundImage
                        = panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
                    label9.Image = label8.Image = Properties.Resources.client_desk_dropdown1;
                    label13.Image = Properties.Resources.client_desk_dropdown1;
                    SetMenuTop();//初始化菜单栏Panel位置
                    // The contact page replaces the right panel instead of being hosted inside it.
                    panel_right.Visible = false;
                    panel_right_contactuc.Visible = true;
                    break;
                case "label_create_user":
                    // Each case builds a new control, and DisplayPanel removes whichever one was
                    // shown before.
                    UC_AddUser uc_AddUser = new UC_AddUser(this, frmApplication);
                    DisplayPanel(uc_AddUser);
                    break;
                case "label_base_info":
                    UC_BaseInfo uc_BaseInfo = new UC_BaseInfo(frmApplication);
                    DisplayPanel(uc_BaseInfo);
                    break;
                case "label_update_pwd":
                    UC_SetPwd uc_SetPwd = new UC_SetPwd(this);
                    DisplayPanel(uc_SetPwd);
                    break;
                case "label_user_All_list":
                    UC_ALL_UserList uc_all_user = new UC_ALL_UserList(this, frmApplication);
                    DisplayPanel(uc_all_user);
                    break;
                case "label_user_myCreate_list":
                    UC_MyCreate_UserList uc_all = new UC_MyCreate_UserList(this, frmApplication);
                    DisplayPanel(uc_all);
                    break;
                case "lable_account":
                    UC_Account uc_Account = new UC_Account();
                    DisplayPanel(uc_Account);
                    break;
                case "lable_account_detail":
                    UC_PayList uc_PayList = new UC_PayList(this);
                    DisplayPanel(uc_PayList);
                    break;
                case "label_apy":
                    UC_Pay uc_Pay = new UC_Pay(this.frmApplication,this);
                    DisplayPanel(uc_Pay);
                    break;
            }
            // Font and highlight are updated after the view switch, so the clicked item looks
            // selected even when its Tag matched no case.
            this.SetFontColor((Control)sender);
           this.SelectControl((Control)sender);
            frmApplication.shovegif1.Visible = false;//隐藏等待图
        }
        /// <summary>
        /// 设置字体与图片改变
        /// </summary>
        /// <param name="col">要改变的控件</param>
        private void SetFontColor(Control col)
        {
            if (col != null)
            {
                Panel p = col.Parent as Panel;
                Panel tmp = null;
                foreach (Control cl in col.Parent.Parent.Controls)
                {
                    if (cl is Panel)
                    {
                        tmp = cl as Panel;
                        if (tmp.Name.Equals(p.Name))
                        {
                            col.ForeColor = Color.FromArgb(45, 45, 45);
                        }
                        else
                        {
                            foreach (Control childControl in tmp.Controls)
                            {
                                childControl.ForeColor = Color.FromArgb(0, 104, 100, 99);

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records the selected Tag and, for submenu items, highlights the sibling with the same
        /// Tag and resets the rest. For the "setting" and "contactuc" tags only SelectName changes.
        /// Tags are compared with Equals, so string tags match by value.
        /// </summary>
        public void SelectControl(Control col)
        {
            if (col != null && col.Tag != null)
            {
                SelectName = col.Tag.ToString();
                Control tmp = col.Parent;
                foreach (Control cl in tmp.Controls)
                {
                    if (!col.Tag.Equals("setting") && !col.Tag.Equals("contactuc"))
                    {
                        if (!col.Tag.Equals(cl.Tag))
                            PublicFunction.MouseLeave(cl);
                        else
                            PublicFunction.MouseHover(cl);
                    }

                }
            }
        }
        #endregion
        #region 下拉菜单---在线状态、系统启动
        //软件默认立即登录   //在线
        private void check_login_default_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.login_status = 1;
            check_login_busy.Checked = false;
            check_login_hide.Checked = false;
            check_login_default.Checked = true;
            string msg = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 1, ref msg);
            if (string.IsNullOrEmpty(msg))
            {
                PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.online);
            }
        }
        //忙碌        //离线
        private void check_login_busy_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.login_status = 3;
            check_login_busy.Checked = true;
            check_login_hide.Checked = false;
            check_login_default.Checked = false;
            string msg = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 3, ref msg);
            if (string.IsNullOrEmpty(msg))
            {
                PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.exit);
            }
        }
        //隐身
        private void check_login_hide_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.login_status = 2;
            check_login_busy.Checked = false;
            check_login_hide.Checked = true;
            check_login_default.Checked = false;
            string msg = "";
            PublicValue.messageLogics.set_user_state(PublicValue.currentLoginedUser.ID, 2, ref msg);
            if (string.IsNullOrEmpty(msg))
            {
                PublicValue.notifyIcon1.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.hide);
            }
        }

        //默认登录应用桌面
        private void check_login_desk_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.default_form = 0;
            check_login_manage.Checked = false;
            check_login_design.Checked = false;
            check_login_desk.Checked = true;
        }
        //默认登录网站管理平台
        private void check_login_manage_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.default_form = 1;
            check_login_manage.Checked = true;
            check_login_design.Checked = false;
            check_login_desk.Checked = false;
        }
        //默认登录设计平台
        private void check_login_design_Click(object sender, EventArgs e)
        {
            PublicValue.systemConfig.default_form = 2;
            check_login_manage.Checked = false;
            check_login_design.Checked = true;
            check_login_desk.Checked = false;
        }
        //返回
        public void GoBack(object sender, EventArgs e)
        {
            this.subMenuClick(this.label_base_info, e);
            this.ShowBaseInfoPanel();
            this.SelectControl(this.label_base_info);
        }
        //自动升级
        private void check_auto_update_Click(object sender, EventArgs e)
        {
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
        //自动登录
        private void check_auto_application_Click(object sender, EventArgs e)
        {
            if (check_auto_application.Checked)
            {
                PublicValue.systemConfig.is_auto_login = 0;
                PublicValue.systemConfig.is_record_password = 0;
            }
            else
            {
                PublicValue.systemConfig.is_auto_login = 1;
                PublicValue.systemConfig.is_record_password = 1;
            }
            check_auto_application.Checked = !check_auto_application.Checked;
        }
        //自动更新设置---自动更新最新版本、有新版本提示
        private void check_auto_open_update(object sender, EventArgs e)
        {
            // Writes AutoUpdateFlag as the string "0"; initData converts it back to a number to
            // choose the radio.
            radio_auto_update.Checked = true;
            radio_newversion_update.Checked = false;
            tool.WriteRegeditKey("AutoUpdateFlag", 0, RegValueKind.String);
        }
        /// <summary>
        /// Reminder mode stores "1" under AutoUpdateFlag, and the other radio is cleared by hand.
        /// </summary>
        private void check_update_remind(object sender, EventArgs e)
        {
            radio_newversion_update.Checked = true;
            radio_auto_update.Checked = false;
            tool.WriteRegeditKey("AutoUpdateFlag", 1, RegValueKind.String);
            
        }        
        //开机启动客户端
        private void check_auto_open_application_Click(object sender, EventArgs e)
        {
            check_open_application.Checked = !check_open_application.Checked;
            this.SetAutoRun(check_open_application.Checked);
        }
        /// <summary>
        /// Looks for AppConfig.SubAutoRunKey among the value names of the Run key, choosing the 32-
        /// or 64-bit path from GetOSBit and comparing names without case. A missing key or any
        /// exception gives false; the key is always closed in finally.
        /// </summary>
        private bool IsRegeditKeyExist()
        {
            bool flag = false;
            RegistryKey rk = null;
            int nOsType = PublicFunction.GetOSBit();
            try
            {
                if (nOsType == 64)
                {
                    rk = Registry.LocalMachine.OpenSubKey(AppConfig.SubAutoRunKey_Path64, true);//读取RUN注册表
                }
                else
                {
                    rk = Registry.LocalMachine.OpenSubKey(AppConfig.SubAutoRunKey_Path32, true);//读取RUN注册表
                }
                if (rk == null) return false;

                string[] aValueNames = rk.GetValueNames();
                foreach (string valueName in aValueNames)
                {
                    if (string.Compare(valueName, AppConfig.SubAutoRunKey, true) == 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
            return flag;
        }
        /// <summary>
        /// 设置随windows启动
        /// </summary>
        /// <param name="isAutoRun">是否开机启动</param>
        public void SetAutoRun(bool isAutoRun)
        {
            RegistryKey rk = null;
            try
            {
                // 获取当前程序的路径及文件名
                string strExeFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolteVex.exe");
                // 取得操作系统的版本
                int nOsType = PublicFunction.GetOSBit();
                // 设置键中的子键名
                if (nOsType == 64)
                {
                    rk = Registry.LocalMachine.OpenSubKey(AppConfig.SubAutoRunKey_Path64, true);//读取RUN注册表
                }
                else
                {
                    rk = Registry.LocalMachine.OpenSubKey(AppConfig.SubAutoRunKey_Path32, true);//读取RUN注册表
                }
                // 给取得的键添加一个子键
                if (rk == null)
                {
                    if (nOsType == 64)
                    {
                        rk = Registry.LocalMachine.CreateSubKey(AppConfig.SubAutoRunKey_Path64);
                    }
                    else
                    {
                        rk = Registry.LocalMachine.CreateSubKey(AppConfig.SubAutoRunKey_Path32);
                    }
                }
                if (isAutoRun)
                {
                    rk.SetValue(AppConfig.SubAutoRunKey, strExeFileName);
                }
                else
                {
                    rk.DeleteValue(AppConfig.SubAutoRunKey, false);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }
        //退出客户端设置，修改
        private void check_auto_CloseIsClosed(object sender, EventArgs e)
        {
            check_Close_Closed.Checked = true;
            ckeck_Close_min.Checked = false;
            PublicValue.systemConfig.isClosed = true;
        }

        /// <summary>
        /// Close minimizes instead; isClosed is set to false.
        /// </summary>
        private void check_auto_CloseIsMin(object sender, EventArgs e)
        {
            check_Close_Closed.Checked = false;
            ckeck_Close_min.Checked = true;
            PublicValue.systemConfig.isClosed = false;
        }
        //清空Panel-->再展示UC
        public void DisplayPanel(UserControl c)
        {
            //SuspendLayout() 方法用于 暂时挂起 布局逻辑，在你 操作多个控件时，
            //使用这个方法会阻止控件激发 Layout 事件，从而避免多个 Layout 事件，
            //明显提高 UI展示 响应时间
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
            // ResumeLayout 方法恢复布局逻辑
            this.ResumeLayout(true);//实现 控件布局逻辑恢复
        }
        #endregion      
        /// <summary>
        /// Opens the modal upgrade-check dialog just above the cursor, telling it whether the
        /// server version is newer using the same comparison as initData. With the cursor at (800,
        /// 600), a 100-pixel button and a 200-pixel dialog, the dialog appears at (700, 380).
        /// </summary>
        private void btn_check_update_HandleClick(object sender, EventArgs e)
        {
            bool isShowRightup = false;
            if (!string.IsNullOrEmpty(PublicValue.systemConfig.client_server_version_num))
            {
                //判断是否需要升级
                long ClientServerVersion = Shove._Convert.StrToLong(PublicValue.systemConfig.client_server_version_num.Split(',')[1], 0);
                long ClientLocalVersion = Shove._Convert.StrToLong(PublicValue.systemConfig.version_num.Split(',')[1], 0);
                isShowRightup = ClientServerVersion > ClientLocalVersion;
            }
            Point location = Control.MousePosition;
            FrmUpgradeCheck checkui = new FrmUpgradeCheck(isShowRightup);
            checkui.StartPosition = FormStartPosition.Manual;
            checkui.Left = location.X - btn_check_update.Width;
            checkui.Top = location.Y - checkui.Height - 20;
            checkui.ShowDialog();
        }

        /// <summary>
        /// Opens the upgrade log link through the shell; the tooltip on this picture is set in the
        /// constructor.
        /// </summary>
        private void pictureBox4_Click(object sender, EventArgs e)
        {
            Process.Start(AppConfig.UpdateLog_Link);
        }
        /// <summary>
        /// Starts the timer that polls install progress, then aborts with a message when there is
        /// no network connection. Otherwise it launches CheckUpdateServer in the background while
        /// the UI thread also asks the session for updates. A status of 1 reports that the server
        /// is closed or unreachable.
        /// </summary>
        private void btnSlientInstall_HandleClick(object sender, EventArgs e)
        {
            timer1.Interval = 500;
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Start();
            try
            {
                if (!PublicFunction.IsConnectedToInternet())
                {
                    ShoveMessageBox msg = new ShoveMessageBox("请检查您的网络是否正常", "温馨提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    msg.Show();
                    return;
                }
                Thread AutoUp = new Thread(CheckUpdateServer);
                AutoUp.IsBackground = true;
                AutoUp.Start();
                stauts_code = SIUS_API.ProductUpdateCheckUpdate(ptr, ref this.msg);
                if (stauts_code == 1)
                {
                    ShoveMessageBox msg = new ShoveMessageBox("服务端已关闭或无法建立连接", "温馨提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    msg.Show();
                    return;
                }
            }
            catch (Exception ex)
            {
                PublicFunction.Record("检查更新", "调用升级服务异常：" + ex.Message);
                ShoveMessageBox msg = new ShoveMessageBox("调用升级服务失败,请联系管理员", "温馨提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                msg.Show();
            }
        }
        #region 初始化升级服务
        /// <summary>
        /// Called by the native update session with its status message; status 3 shows a box saying
        /// the current version is already the latest, and other codes are ignored.
        /// </summary>
        static void CallBackFunction(IntPtr ip, ref SIUS_API.SIUS_MESSAGE returnMsg, IntPtr data)
        {
            int stauts_code = returnMsg.status_code;
            if (stauts_code == 3)
            {
                MessageBox.Show("当前版本已经最新,无需升级!", "温馨提示", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }
        /// <summary>
        /// DelegateThread carries the bool to ShowCheckInstallComplete through Invoke; MenuThread
        /// wraps the parameterless Show*Panel methods for BeginInvoke.
        /// </summary>
        delegate void DelegateThread(bool Isok);
        delegate void MenuThread();
        /// <summary>
        /// 升级完成
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (IfExist("XFUpdate") == false)
                {
                        if (PublicValue.CheckResult == CheckServiceResult.CheckSuccess || PublicValue.CheckResult == CheckServiceResult.Unknow)
                        {
                            this.Invoke(new DelegateThread(ShowCheckInstallComplete), new object[] { true });
                        }
                        else if (PublicValue.CheckResult == CheckServiceResult.CheckFail)
                        {
                            timer1.Stop();
                            ShoveMessageBox msg = new ShoveMessageBox("升级服务异常,请重新下载安装包!", "温馨提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                            if (msg.ShowDialog() == DialogResult.OK)
                            {
                                Process.Start(AppConfig.DownInstallUrl);
                            }
                            // After a failure the handler detaches itself, so a later start of the
                            // timer does not reach this method.
                            timer1.Tick -= new EventHandler(timer1_Tick);
                            this.Invoke(new DelegateThread(ShowCheckInstallComplete), new object[] { true });
                        }
                        else
                        {
                            this.Invoke(new DelegateThread(ShowCheckInstallComplete), new object[] { false });
                        }
                }
                else
                {
                    this.Invoke(new DelegateThread(ShowCheckInstallComplete), new object[] { false });
                }
            }
            catch
            {
                timer1.Stop();
                btnSlientInstall.Enabled = true;
            }
        }

        /// <summary>
        /// True when at least one process has this name, which is given without the .exe extension.
        /// </summary>
        public static bool IfExist(string processName)
        {
            Process[] process;
            process = Process.GetProcessesByName(processName);
            if (process.Length > 0)//返回一个Process类型的数组
                return true;//已有升级程序启动,try安装,否则返回
            return false;
        }
        /// <summary>
        /// 检查升级服务状态
        /// </summary>
        /// <returns></returns>
        public static bool CheckServerState(ref string Msg, ref bool isJump)
        {
            bool isLegal = true;
            if (PublicValue.CheckResult == CheckServiceResult.CheckIng)
            {
                Msg = "正在检测更新中,请稍后重试..,";
                return false;
            }
            else if (PublicValue.CheckResult == CheckServiceResult.CheckFail)
            {
                Msg = "升级服务异常,请重新下载安装包!";
                isJump = true;
                return false;
            }
            else if (PublicValue.CheckResult == CheckServiceResult.Unknow)
            {
                //服务状态不能确定
                bool isExist = false, isRunning = false;
                // Both flags start false, so a service that cannot be found counts as missing and
                // not running.
                PublicFunction.CheckWindowsServerState("SIUS", ref isExist, ref isRunning);
                if (!isExist || !isRunning)
                {
                    Msg = "升级服务异常,请重新下载安装包!";
                    isJump = true;
                    return false;
                }
            }
            else if (PublicValue.CheckResult == CheckServiceResult.CheckSuccess)
            {
                try
                {
                    if (File.Exists(PublicValue.StartupPath))
                    {
                        Process proces = new Process();
                        proces.StartInfo.FileName = PublicValue.StartupPath;
                        proces.StartInfo.UseShellExecute = false;
                        // /VERYSILENT installs without any window; WaitForExit blocks the caller
                        // until the installer finishes, and the file is deleted afterwards.
                        proces.StartInfo.Arguments = "/VERYSILENT";
                        proces.Start();
                        proces.WaitForExit();
                        if (File.Exists(PublicValue.StartupPath))
                        {
                            File.Delete(PublicValue.StartupPath);
                        }
                    }
                }
                catch (System.Exception)
                {
                    Msg = "升级服务异常,请重新下载安装包!";
                    isJump = true;
                    return false;
                }
            }
            // Msg and isJump are only written on the failure paths, so the caller has to
            // initialize them.
            return isLegal;
        }
        /// <summary>
        /// 检测服务端
        /// </summary>
        void CheckUpdateServer()
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();
                bool isRunning = false, isFind = false;
                for (int i = 0; i < services.Length; i++)
                {
                    if (services[i].ServiceName.ToUpper().Equals(PublicValue.ServiceName.ToUpper()))
                    {
                        isFind = true;
                        if (services[i].Status == ServiceControllerStatus.Running)
                        {
                            isRunning = true;
                            break;
                        }
                    }
                }
                if (!isFind)
                {
                    // CheckIng tells timer1_Tick and CheckServerState that the download and
                    // install are still in progress.
                    PublicValue.CheckResult = CheckServiceResult.CheckIng;
                    System.Net.WebClient wc = new System.Net.WebClient();
                    // The old file is removed first because FileMode.OpenOrCreate does not
                    // truncate, so a shorter download would otherwise keep the tail of the earlier
                    // file.
                    if (File.Exists(PublicValue.StartupPath))
                    {
                        File.Delete(PublicValue.StartupPath);
                    }
                    Stream stream = wc.OpenRead(PublicValue.ServiceUrl);
                    FileStream outstream = new FileStream(PublicValue.StartupPath, FileMode.OpenOrCreate, FileAccess.Write);
                    byte[] buffer = new byte[512];
                    int readCount = 0;
                    // Each pass writes the chunk read on the previous pass and then reads up to
                    // 512 bytes; the loop ends when Read returns 0, once the last chunk has been
                    // written.
                    do
                    {
                        outstream.Write(buffer, 0, readCount);
                        outstream.Flush();
                        readCount = stream.Read(buffer, 0, 512);
                    }
                    while (readCount > 0);
                    //关闭流，保存数据
                    stream.Close();
                    outstream.Close();
                    Process proces = new Process();
                    proces.StartInfo.FileName = PublicValue.StartupPath;
                    proces.StartInfo.UseShellExecute = false;
                    proces.StartInfo.Arguments = "/VERYSILENT";
                    proces.Start();
                    proces.WaitForExit();
                    if (File.Exists(PublicValue.StartupPath))
                    {
                        File.Delete(PublicValue.StartupPath);
                    }
                    // With the service now installed, the update check runs again on this thread
                    // through the shared handle and msg struct.
                    stauts_code = SIUS_API.ProductUpdateCheckUpdate(ptr, ref msg);
                    PublicValue.CheckResult = CheckServiceResult.CheckSuccess;
                }
                else if (!isRunning)
                {
                    PublicValue.CheckResult = CheckServiceResult.CheckFail;
                }
            }
            catch (System.Net.WebException exc)
            {
                PublicValue.CheckResult = CheckServiceResult.CheckFail;
                PublicFunction.Record("检查更新异常", exc.Message);
            }
            catch (System.Exception exc)
            {
                PublicValue.CheckResult = CheckServiceResult.CheckFail;
                PublicFunction.Record("检查更新异常", exc.Message);
            }
        }
        #endregion

        /// <summary>
        /// Ends the static update session and stops polling; since ptr is static, this closes the
        /// session for every instance of the form.
        /// </summary>
        private void FrmDeskSystemSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            SIUS_API.ProductUpdateShutdown(ptr);
            timer1.Stop();
        }
    }
}
