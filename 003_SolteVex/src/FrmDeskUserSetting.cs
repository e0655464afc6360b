/*
 * A settings window with a left menu of three collapsible sections (basic info, user operations,
 * account management) and a right panel that hosts one content control at a time. Clicking a
 * section title starts a background thread that only marshals a layout routine back onto the UI
 * thread with Invoke. The handler itself then builds a fresh content control and passes it to
 * DisplayPanel. Second-level labels all route through subMenuClick, which picks the content by the
 * label's Tag string. The layout routines restack the title and sub panels by setting each Top
 * from the one above it.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SolteVex.UControl;
using SolteVex.SystemForms;

namespace SolteVex
{
    [System.Runtime.InteropServices.ComVisible(true)]
    public partial class FrmDeskUserSetting : Form
    {
        /// <summary>
        /// 界面对象
        /// </summary>
        public FrmApplicationDesk _frm_applicatondesk = null;

        /// <summary>
        /// Parameterless signature used to pass the three layout routines to Invoke.
        /// </summary>
        private delegate void MenuThread();

        /// <summary>
        /// Each title click is wired to both its panel and its label so clicks on either the
        /// background or the text work. The account labels are wired in the designer instead, so
        /// each label has a single handler.
        /// </summary>
        public FrmDeskUserSetting(FrmApplicationDesk frm_applicatondesk)
        {
            InitializeComponent();
            _frm_applicatondesk = frm_applicatondesk;
            panel_title_info.Click += new EventHandler(panel_button_my_Click);
            label_button_my.Click += new EventHandler(panel_button_my_Click);
            panel_title_option.Click += new EventHandler(panel_button_user_Click);
            label_button_user.Click += new EventHandler(panel_button_user_Click);
            panel_title_account.Click += new EventHandler(panel_title_account_Click);
            lb_account_manage.Click += new EventHandler(panel_title_account_Click);
            label_base_info.Click += new EventHandler(subMenuClick);
            label_create_user.Click += new EventHandler(subMenuClick);
            label_update_pwd.Click += new EventHandler(subMenuClick);
            label_user_All_list.Click += new EventHandler(subMenuClick);
            label_user_myCreate_list.Click += new EventHandler(subMenuClick);
            // Selects the basic-info section by default. The handler ignores the sender, so a
            // placeholder object is enough.
            panel_button_my_Click(new object(), new EventArgs());
        }
        #region ""我的设置"
        /// <summary>
        /// 账户管理点击
        /// </summary>
        private void panel_title_account_Click(object sender, EventArgs e)
        {
            // The worker blocks in Invoke until the UI thread is free. That thread is still busy
            // in this handler, so the menu relayout runs after the content below has been
            // displayed.
            Thread th_menu = new Thread(new ThreadStart(ShowAccountPanelThread));
            th_menu.IsBackground = true;
            th_menu.Start();

            // A new control is created on every click, and DisplayPanel replaces whatever was
            // shown before.
            SystemForms.UC_Account account = new UC_Account();
            DisplayPanel(account);

        }
        #endregion

        /// <summary>
        /// 加载时显示默认菜单
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Repeats the default selection once the form is loading.
            panel_button_my_Click(panel_title_info, new EventArgs());
        }
        /// <summary>
        /// 返回到基本资料中
        /// </summary>
        public void GoBack(object sender, EventArgs e)
        {
            // Public with an EventHandler signature so content controls can hook it to return to
            // basic info. It dispatches through label_base_info's Tag like a real click.
            subMenuClick(label_base_info,e);

        }

        private void panel_button_user_Click(object sender, EventArgs e)
        {
            Thread th_menu = new Thread(new ThreadStart(ShowUserPanelThread));
            th_menu.IsBackground = true;
            th_menu.Start();

            // Identity 1 defaults to the full account list. Other users get their own created
            // list, matching ShowUserPanel, which hides the full list for them.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                subMenuClick(label_user_All_list, new EventArgs());
            }
            else
            {
                subMenuClick(label_user_myCreate_list, new EventArgs());
            }
        }
       
        private void panel_button_my_Click(object sender, EventArgs e)
        {
            Thread th_menu = new Thread(new ThreadStart(ShowBaseInfoPanelThread));
            th_menu.IsBackground = true;
            th_menu.Start();

            UC_BaseInfo baseInfo = new UC_BaseInfo(_frm_applicatondesk);
            DisplayPanel(baseInfo);
        }

        //第二级菜单点击事件
        public void subMenuClick(object sender, EventArgs e)
        {
            // The sender must be a Control with a non-null Tag. Tags that match no case leave the
            // current content in place. Case strings must match the designer Tags exactly,
            // including "lable_account" and "label_apy".
            switch (((Control)sender).Tag.ToString())
            {
                

                case "label_create_user":
                    //创建用户、等级
                    UC_AddUser userAdd = new UC_AddUser(this, _frm_applicatondesk);
                    DisplayPanel(userAdd);
                    break;

                case "label_base_info":
                    //基本信息（"我"）
                    UC_BaseInfo baseInfo = new UC_BaseInfo(_frm_applicatondesk);
                    DisplayPanel(baseInfo);
                    break;

                case "label_update_pwd":
                    //修改密码
                    UC_SetPwd pwdDisplay = new UC_SetPwd(this);
                    DisplayPanel(pwdDisplay);
                    break;
                case "label_user_All_list"://所有子账号列表
                    UC_ALL_UserList ALL_list = new UC_ALL_UserList(this, _frm_applicatondesk);
                    DisplayPanel(ALL_list);
                    break;
                case "label_user_myCreate_list"://我创建的用户列表
                    UC_MyCreate_UserList my_userlist = new UC_MyCreate_UserList(this, _frm_applicatondesk);
                    DisplayPanel(my_userlist);
                    break;
                case "lable_account":
                    SystemForms.UC_Account ucAccount = new UC_Account();
                    DisplayPanel(ucAccount);//账户信息
                    break;
                case "lable_account_detail":
                    UC_PayList ucList = new UC_PayList(this);
                    DisplayPanel(ucList);//账户消费
                    break;
                case "label_apy":
                    UC_Pay ucPay = new UC_Pay(_frm_applicatondesk,this);
                    DisplayPanel(ucPay);//在线充值
                    break;
               
            }
        }

        #region "二级菜单效果"
        /// <summary>
        /// 显示 用户操作
        /// </summary>
        private void ShowUserPanelThread()
        {
            try
            {
                this.Invoke(new MenuThread(ShowUserPanel));
            }
            catch { }
        }

        /// <summary>
        /// 显示 用户操作
        /// </summary>
        private void ShowUserPanel()
        {
            panel_user_option.Visible = true;
            panel_title_option.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            // Stacks below the basic-info title: with that title at Top 0 and height 28, the
            // option title lands at 28 and its sub panel at 56.
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_user_option.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_info.Visible = false;
            panel_title_info.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;

            panel_title_account.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;

            // Identity 1 shows three rows 27 px apart from the designer's Top 8 (8, 35, 62), in a
            // panel 85 high. Otherwise the full list is hidden and the remaining two rows move up
            // to 8 and 35, in a panel 60 high.
            if (PublicValue.currentLoginedUser.default_identity == 1)
            {
                label_user_All_list.Visible = true;
                label_user_myCreate_list.Top = label_user_All_list.Top + 27;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                panel_user_option.Height = 85;
            }
            else
            {
                label_user_All_list.Visible = false;
                label_user_myCreate_list.Top = 8;
                label_create_user.Top = label_user_myCreate_list.Top + 27;
                panel_user_option.Height = 60;
            }
            panel_user_account.Visible = false;
            // Placed under the visible sub panel, for example 56 + 85 = 141 or 56 + 60 = 116.
            panel_title_account.Top = panel_user_option.Top + panel_user_option.Height;
        }

        /// <summary>
        /// 账户管理面板
        /// </summary>
        private void ShowAccountPanelThread()
        {
            try
            {
                this.Invoke(new MenuThread(ShowAccountPanel));
            }
            catch { }
        }

        /// <summary>
        /// 账户管理
        /// </summary>
        private void ShowAccountPanel()
        {
            panel_user_account.Visible = true;
            panel_title_account.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            // With the other sub panels hidden, the titles stack directly: 0, 28, 56, and the
            // account sub panel lands at 84.
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height;
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_user_account.Top = panel_title_account.Top + panel_title_account.Height;
            panel_user_info.Visible = false;
            panel_user_option.Visible = false;
            panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            panel_title_info.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
        }

        /// <summary>
        /// 显示 基本资料
        /// </summary>
        private void ShowBaseInfoPanelThread()
        {
            try
            {
                this.Invoke(new MenuThread(ShowBaseInfoPanel));
            }
            catch { }
        }

        /// <summary>
        /// 显示 基本资料
        /// </summary>
        private void ShowBaseInfoPanel()
        {
            panel_user_info.Visible = true;
            panel_title_info.BackgroundImage = Properties.Resources.client_desk_sub_leftbutton;
            // Leaves room for the visible info sub panel: 0 + 28 + 56 = 84.
            panel_title_option.Top = panel_title_info.Top + panel_title_info.Height + panel_user_info.Height;

            panel_user_option.Visible = false;
            panel_title_option.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
            panel_user_account.Visible = false;
            // The account title follows the option title, e.g. 84 + 28 = 112.
            panel_title_account.Top = panel_title_option.Top + panel_title_option.Height;
            panel_title_account.BackgroundImage = Properties.Resources.大类_选中背景_02_01_14_24_35_;
        }
        #endregion

        #region "主界面效果"
        /// <summary>
        /// Swaps the right-hand content. Layout is suspended so the removal and addition are laid
        /// out once. Passing null just empties the panel.
        /// </summary>
        public void DisplayPanel(UserControl c)
        {
            this.SuspendLayout();
            panel_right.Controls.Clear();
            if (c != null)
            {
                panel_right.Controls.Add(c);
                // Fill docking makes the hosted control take the full area of panel_right and
                // resize with it.
                c.Dock = DockStyle.Fill;
                c.Visible = true;
            }
            this.ResumeLayout(true);
        }

        #endregion
    }
}
