/*
 * Main desk window: borderless, with its own title strip, two function bars, and a main panel
 * holding either the icon desk or an embedded form. The constructor builds the controls and runs
 * the login first, exiting the application if no user ends up logged in. Otherwise it loads FTP
 * settings, the user and site text and the unread marker, then calls AfterLogin. Navigation and
 * form opening are partial methods implemented in FrmApplicationDesk.Forms.cs; this file keeps the
 * shared state such as BackEnable and GoEnable, plus window dragging.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.Properties;

namespace SolteVex
{
    /// <summary>
    /// 应用桌面（主窗体）。先打开登录窗体，登录成功后显示桌面：
    /// 上方是网站名称、前进/后退/首页、用户与消息；其下两条功能栏（网站管理、应用商店、消息 / 用户设置、系统设置、升级）；
    /// 中间 p_Main 放桌面图标，也放嵌入打开的窗体。
    /// 打开其他窗体的部分在 FrmApplicationDesk.Forms.cs（那些窗体进入编译后随之加入）。
    /// </summary>
    public partial class FrmApplicationDesk : Form
    {
        /// <summary>
        /// 当前的桌面窗体
        /// </summary>
        public static FrmApplicationDesk m_FrmApp;

        public Panel pTop;
        public PictureBox bgDeskTopLeft;
        public Label lbSiteName;
        public Panel plTitle;
        public Label lbBack;
        public Label lbForward;
        public Label lbHome;
        public PictureBox shovegif1;
        public TelviRen.Shove_ProState shove_ProState1;
        public Panel panel3;
        public Label lbUpdate;
        public Label lbUserName;
        public PictureBox pbMessage;
        public PictureBox pbNotifyNew;
        public Label lbMin;
        public Label lbClose;
        public Panel p_Top_Left_Down;
        public Panel p_Top_Right_Down;
        public Label lbSiteManage;
        public Label lbAppShop;
        public Label lbMessage;
        public Label lbUserSetting;
        public Label lbSystemSetting;
        public Label lbUpdateList;
        public Panel p_Main;
        public FlowLayoutPanel pDesk;

        /// <summary>
        /// Drag state: isMouseDown is set by a left press on pTop and cleared on release, and
        /// mouseOffset holds the negated press point.
        /// </summary>
        private bool isMouseDown = false;
        private Point mouseOffset;
        /// <summary>
        /// Backing fields for BackEnable and GoEnable. Write through the properties so the labels
        /// are recoloured.
        /// </summary>
        private bool backEnable = false;
        private bool goEnable = false;

        public FrmApplicationDesk()
        {
            // Both buttons start disabled and are coloured to match. m_FrmApp and
            // PublicValue.frmapplicationdesk point at this form before Login runs.
            InitializeComponent();
            BackEnable = false;
            GoEnable = false;
            AppConfig.InitializeUI(this);
            m_FrmApp = this;
            PublicValue.frmapplicationdesk = this;

            // 登录成功之前不显示桌面
            new PublicShowForm().Login();
            // When login leaves no logged-in user, ApplicationExit is called and the remaining
            // setup is skipped.
            if (!PublicValue.currentLoginedUser.is_logined)
            {
                PublicFunction.ApplicationExit();
                return;
            }

            // 后台服务的网站同步（这里没有后台服务）
            PublicFunction.SyncUserSites(PublicValue.currentLoginedUser.ID);
            // User sites are synced before AfterLogin builds the desk icons from the site tables.
            InitializeFtpInformation();
            BindUserInfo();
            ReSetSiteListText(this, PublicValue.nowSite.Display);
            SetNotifyNewPicBoxDisplay();
            AfterLogin();
        }

        /// <summary>
        /// 登录后的工作：桌面图标、账号激活检查（在 FrmApplicationDesk.Forms.cs）
        /// </summary>
        partial void AfterLogin();
        partial void OpenSiteList();
        partial void OpenSiteManager();
        partial void OpenAppShop();
        partial void OpenMessage();
        partial void OpenUserSetting();
        partial void OpenSystemSetting();
        partial void OpenUpdateList();
        partial void GoBack();
        partial void GoForward();
        partial void GoHome();

        /// <summary>
        /// Builds all controls in code. Docking is applied from the last-added control first, so
        /// pTop, added last, docks topmost, the two bars follow below it, and p_Main fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.pTop = new Panel();
            this.bgDeskTopLeft = new PictureBox();
            this.lbSiteName = new Label();
            this.plTitle = new Panel();
            this.lbBack = new Label();
            this.lbForward = new Label();
            this.lbHome = new Label();
            this.shovegif1 = new PictureBox();
            this.shove_ProState1 = new TelviRen.Shove_ProState();
            this.panel3 = new Panel();
            this.lbUpdate = new Label();
            this.lbUserName = new Label();
            this.pbMessage = new PictureBox();
            this.pbNotifyNew = new PictureBox();
            this.lbMin = new Label();
            this.lbClose = new Label();
            this.p_Top_Left_Down = new Panel();
            this.p_Top_Right_Down = new Panel();
            this.lbSiteManage = new Label();
            this.lbAppShop = new Label();
            this.lbMessage = new Label();
            this.lbUserSetting = new Label();
            this.lbSystemSetting = new Label();
            this.lbUpdateList = new Label();
            this.p_Main = new Panel();
            this.pDesk = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // pTop
            // 
            this.pTop.BackColor = Color.FromArgb(45, 120, 200);
            this.pTop.BackgroundImage = Resources.client_desk_sub_top_background;
            this.pTop.Dock = DockStyle.Top;
            this.pTop.Size = new Size(1000, 44);
            this.pTop.Name = "pTop";
            this.pTop.Controls.Add(this.bgDeskTopLeft);
            this.pTop.Controls.Add(this.lbSiteName);
            this.pTop.Controls.Add(this.plTitle);
            this.pTop.Controls.Add(this.shovegif1);
            this.pTop.Controls.Add(this.shove_ProState1);
            this.pTop.Controls.Add(this.panel3);
            this.pTop.Controls.Add(this.lbUserName);
            this.pTop.Controls.Add(this.pbMessage);
            this.pTop.Controls.Add(this.lbMin);
            this.pTop.Controls.Add(this.lbClose);
            this.pTop.MouseDown += new MouseEventHandler(this.pTop_MouseDown);
            this.pTop.MouseMove += new MouseEventHandler(this.pTop_MouseMove);
            this.pTop.MouseUp += new MouseEventHandler(this.pTop_MouseUp);
            // 
            // bgDeskTopLeft
            // 
            this.bgDeskTopLeft.BackColor = Color.Transparent;
            this.bgDeskTopLeft.Image = Resources.logo01;
            this.bgDeskTopLeft.Location = new Point(8, 6);
            this.bgDeskTopLeft.Name = "bgDeskTopLeft";
            this.bgDeskTopLeft.Size = new Size(32, 32);
            this.bgDeskTopLeft.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lbSiteName
            // 
            this.lbSiteName.AutoSize = true;
            this.lbSiteName.BackColor = Color.Transparent;
            this.lbSiteName.Cursor = Cursors.Hand;
            this.lbSiteName.Font = new Font("微软雅黑", 11F, FontStyle.Bold);
            this.lbSiteName.ForeColor = Color.White;
            this.lbSiteName.Location = new Point(46, 12);
            this.lbSiteName.Name = "lbSiteName";
            this.lbSiteName.Text = "应用桌面";
            this.lbSiteName.Click += delegate { OpenSiteList(); };
            // 
            // plTitle: 后退、前进、首页
            // 
            this.plTitle.BackColor = Color.Transparent;
            this.plTitle.Location = new Point(160, 10);
            this.plTitle.Name = "plTitle";
            this.plTitle.Size = new Size(150, 24);
            this.plTitle.Controls.Add(this.lbBack);
            this.plTitle.Controls.Add(this.lbForward);
            this.plTitle.Controls.Add(this.lbHome);
            SetTopButton(this.lbBack, "lbBack", "◀ 后退", 0, 50);
            SetTopButton(this.lbForward, "lbForward", "前进 ▶", 50, 50);
            SetTopButton(this.lbHome, "lbHome", "首页", 100, 50);
            this.lbBack.Click += delegate { if (BackEnable) Back(); };
            this.lbForward.Click += delegate { if (GoEnable) Forward(); };
            this.lbHome.Click += delegate { GoHome(); };
            // 
            // shovegif1: 加载中
            // 
            this.shovegif1.BackColor = Color.Transparent;
            this.shovegif1.Image = Resources.loading;
            this.shovegif1.Location = new Point(320, 14);
            this.shovegif1.Name = "shovegif1";
            this.shovegif1.Size = new Size(16, 16);
            this.shovegif1.Visible = false;
            // 
            // shove_ProState1: 页面加载进度
            // 
            this.shove_ProState1.Location = new Point(0, 41);
            this.shove_ProState1.Name = "shove_ProState1";
            this.shove_ProState1.Size = new Size(1000, 3);
            this.shove_ProState1.Visible = false;
            // 
            // panel3: 有新版本
            // 
            this.panel3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel3.BackColor = Color.Transparent;
            this.panel3.Location = new Point(580, 10);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(110, 24);
            this.panel3.Visible = false;
            this.panel3.Controls.Add(this.lbUpdate);
            SetTopButton(this.lbUpdate, "lbUpdate", "有新版本", 0, 110);
            this.lbUpdate.Click += delegate { OpenUpdateList(); };
            // 
            // lbUserName
            // 
            this.lbUserName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbUserName.BackColor = Color.Transparent;
            this.lbUserName.ForeColor = Color.White;
            this.lbUserName.Location = new Point(690, 14);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new Size(200, 18);
            this.lbUserName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pbMessage: 消息，有未读消息时显示 pbNotifyNew
            // 
            this.pbMessage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pbMessage.BackColor = Color.Transparent;
            this.pbMessage.BackgroundImage = Resources.client_desk_email;
            this.pbMessage.BackgroundImageLayout = ImageLayout.Center;
            this.pbMessage.Cursor = Cursors.Hand;
            this.pbMessage.Location = new Point(896, 10);
            this.pbMessage.Name = "pbMessage";
            this.pbMessage.Size = new Size(24, 24);
            this.pbMessage.Controls.Add(this.pbNotifyNew);
            this.pbMessage.Click += delegate { OpenMessage(); };
            this.pbNotifyNew.BackColor = Color.Red;
            this.pbNotifyNew.Image = Resources.ico_new;
            this.pbNotifyNew.Location = new Point(16, 0);
            this.pbNotifyNew.Name = "pbNotifyNew";
            this.pbNotifyNew.Size = new Size(8, 8);
            this.pbNotifyNew.Visible = false;
            // 
            // lbMin, lbClose
            // 
            SetTopButton(this.lbMin, "lbMin", "—", 930, 30);
            SetTopButton(this.lbClose, "lbClose", "✕", 964, 30);
            this.lbMin.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lbMin.Top = 10;
            this.lbClose.Top = 10;
            this.lbMin.Click += delegate { this.WindowState = FormWindowState.Minimized; };
            // 系统设置“关闭主窗体”：退出程序，或最小化到托盘区（通知区域图标可再打开）
            this.lbClose.Click += delegate { if (PublicValue.systemConfig.isClosed) this.Close(); else this.Hide(); };
            // 
            // p_Top_Left_Down, p_Top_Right_Down: 功能栏
            // 
            this.p_Top_Left_Down.BackColor = Color.FromArgb(236, 242, 248);
            this.p_Top_Left_Down.Dock = DockStyle.Top;
            this.p_Top_Left_Down.Height = 32;
            this.p_Top_Left_Down.Name = "p_Top_Left_Down";
            this.p_Top_Left_Down.Controls.Add(this.lbSiteManage);
            this.p_Top_Left_Down.Controls.Add(this.lbAppShop);
            this.p_Top_Left_Down.Controls.Add(this.lbMessage);
            SetBarButton(this.lbSiteManage, "lbSiteManage", "网站管理", 10);
            SetBarButton(this.lbAppShop, "lbAppShop", "应用商店", 100);
            SetBarButton(this.lbMessage, "lbMessage", "消息中心", 190);
            this.lbSiteManage.Click += delegate { OpenSiteManager(); };
            this.lbAppShop.Click += delegate { OpenAppShop(); };
            this.lbMessage.Click += delegate { OpenMessage(); };
            this.p_Top_Right_Down.BackColor = Color.FromArgb(236, 242, 248);
            this.p_Top_Right_Down.Dock = DockStyle.Top;
            this.p_Top_Right_Down.Height = 32;
            this.p_Top_Right_Down.Name = "p_Top_Right_Down";
            this.p_Top_Right_Down.Controls.Add(this.lbUserSetting);
            this.p_Top_Right_Down.Controls.Add(this.lbSystemSetting);
            this.p_Top_Right_Down.Controls.Add(this.lbUpdateList);
            SetBarButton(this.lbUserSetting, "lbUserSetting", "用户设置", 10);
            SetBarButton(this.lbSystemSetting, "lbSystemSetting", "系统设置", 100);
            SetBarButton(this.lbUpdateList, "lbUpdateList", "检查更新", 190);
            this.lbUserSetting.Click += delegate { OpenUserSetting(); };
            this.lbSystemSetting.Click += delegate { OpenSystemSetting(); };
            this.lbUpdateList.Click += delegate { OpenUpdateList(); };
            // 
            // p_Main, pDesk: 桌面
            // 
            this.p_Main.BackColor = Color.White;
            this.p_Main.Dock = DockStyle.Fill;
            this.p_Main.Name = "p_Main";
            this.p_Main.Controls.Add(this.pDesk);
            this.pDesk.AutoScroll = true;
            this.pDesk.BackColor = Color.White;
            this.pDesk.Dock = DockStyle.Fill;
            this.pDesk.Name = "pDesk";
            this.pDesk.Padding = new Padding(20);
            // 
            // FrmApplicationDesk
            // 
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.p_Main);
            this.Controls.Add(this.p_Top_Right_Down);
            this.Controls.Add(this.p_Top_Left_Down);
            this.Controls.Add(this.pTop);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = AppConfig.ICO_From_Ftp(AppConfig.NotifyState.appico);
            this.MinimumSize = new Size(800, 500);
            this.Name = "FrmApplicationDesk";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "应用桌面";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Top-strip label: white, centred, 24 pixels high at the given x. Its y is 0 within the
        /// parent, so lbMin and lbClose set Top afterwards.
        /// </summary>
        private void SetTopButton(Label lb, string name, string text, int left, int width)
        {
            lb.BackColor = Color.Transparent;
            lb.Cursor = Cursors.Hand;
            lb.ForeColor = Color.White;
            lb.Location = new Point(left, 0);
            lb.Name = name;
            lb.Size = new Size(width, 24);
            lb.Text = text;
            lb.TextAlign = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Function-bar label, 84×24 at y 4. Hovering turns the text blue, and leaving restores the
        /// grey.
        /// </summary>
        private void SetBarButton(Label lb, string name, string text, int left)
        {
            lb.BackColor = Color.Transparent;
            lb.Cursor = Cursors.Hand;
            lb.ForeColor = Color.FromArgb(60, 60, 60);
            lb.Location = new Point(left, 4);
            lb.Name = name;
            lb.Size = new Size(84, 24);
            lb.Text = text;
            lb.TextAlign = ContentAlignment.MiddleCenter;
            lb.MouseEnter += delegate { lb.ForeColor = Color.FromArgb(45, 120, 200); };
            lb.MouseLeave += delegate { lb.ForeColor = Color.FromArgb(60, 60, 60); };
        }

        #region 前进、后退

        /// <summary>
        /// 可以后退（由嵌入的页面或窗体历史设置）
        /// </summary>
        public bool BackEnable
        {
            get { return backEnable; }
            set
            {
                backEnable = value;
                // Disabled is shown as pale blue. The click handlers check the flag, so a disabled
                // label does nothing.
                lbBack.ForeColor = value ? Color.White : Color.FromArgb(150, 180, 220);
            }
        }

        /// <summary>
        /// 可以前进
        /// </summary>
        public bool GoEnable
        {
            get { return goEnable; }
            set
            {
                goEnable = value;
                lbForward.ForeColor = value ? Color.White : Color.FromArgb(150, 180, 220);
            }
        }

        public void Back()
        {
            GoBack();
        }

        public void Forward()
        {
            GoForward();
        }

        #endregion

        /// <summary>
        /// FTP 传送方式（覆盖/续传/跳过，是否对所有文件使用）从系统配置读入
        /// </summary>
        public static void InitializeFtpInformation()
        {
            AppConfig.App_System_Ftp_Is_Append = PublicValue.systemConfig.IsFtpAppend;
            AppConfig.App_System_Ftp_Is_Allow = PublicValue.systemConfig.IsFtpAllow;
            // 所有网站共用的 FTP 传输队列（FtpClass 的任务都放在这里）
            if (PublicValue.FtpTask == null) PublicValue.FtpTask = new Shove._Net.Ftp.Task();
        }

        /// <summary>
        /// 显示当前登录用户
        /// </summary>
        public void BindUserInfo()
        {
            Users user = PublicValue.currentLoginedUser;
            // When the name is empty, the numeric id is used instead, so user 1002 with no name
            // shows as "1002（identity）".
            string name = string.IsNullOrEmpty(user.name) ? user.ID.ToString() : user.name;
            lbUserName.Text = string.Format("{0}（{1}）", name, PublicFunction.GetUserIdentity(user.default_identity));
        }

        /// <summary>
        /// 设置左上角的网站名称，标题按钮随名称宽度右移
        /// </summary>
        public void ReSetSiteListText(FrmApplicationDesk frm, string text)
        {
            frm.lbSiteName.Text = text;
            PublicValue.nowSite.Display = text;
            // lbSiteName auto-sizes to its text, so the title buttons move with it. Left 46, width
            // 80 and logo width 32 give plTitle.Left = 46+80+10+32 = 168, and the loading icon
            // then sits at 168+150+10 = 328. The text is also stored in nowSite.Display.
            frm.plTitle.Left = frm.lbSiteName.Left + frm.lbSiteName.Width + 10 + frm.bgDeskTopLeft.Width;
            frm.shovegif1.Left = frm.plTitle.Right + 10;
        }

        /// <summary>
        /// 有未读消息时显示新消息标记
        /// </summary>
        public void SetNotifyNewPicBoxDisplay()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(SetNotifyNewPicBoxDisplay));
                return;
            }
            // Marshals to the UI thread like ReplayThisDesk. The red marker shows whenever
            // GetNotifyCount is above zero.
            pbNotifyNew.Visible = PublicFunction.GetNotifyCount() > 0;
        }

        /// <summary>
        /// 网站数据变化后（如版本变更）重读当前网站的名称
        /// </summary>
        public void RefreshSiteData()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(RefreshSiteData));
                return;
            }
            Sites site = Sites.GetSiteInformationByUnifyId(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, -1), PublicValue.currentLoginedUser.ID);
            // An id that no longer resolves leaves the title and the current site unchanged.
            if (site != null)
            {
                PublicValue.nowSite.SiteName = site.Name;
                PublicValue.nowSite.Company = site.Company;
                ReSetSiteListText(this, string.IsNullOrEmpty(site.Alias) ? site.Name : site.Alias);
            }
        }

        #region 拖动窗体

        private void pTop_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            isMouseDown = true;
            // pTop sits at the form's top-left corner and the form has no border, so the press
            // point inside pTop equals the offset from the form's corner.
            mouseOffset = new Point(-e.X, -e.Y);
        }

        private void pTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown || this.WindowState == FormWindowState.Maximized) return;
            Point p = Control.MousePosition;
            p.Offset(mouseOffset.X, mouseOffset.Y);
            // The new location is the screen cursor minus that offset: pressed at (100,20) with
            // the cursor now at (600,320), the form moves to (500,300). Moves are ignored while
            // the window is maximized.
            this.Location = p;
        }

        private void pTop_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Closing the desk ends the whole application; lbClose takes this path when isClosed
            // is set.
            PublicFunction.ApplicationExit();
        }
    }
}
