/*
 * Shows one application's details from AppInformation when the control loads and installs the app
 * on request. After a successful install, the steps run in this order: it resyncs the user's
 * sites, refreshes the info, reruns the load handler to redraw, replays the desk, and recounts the
 * shop's installed apps. The back button returns the shop to its list through
 * ReViewAppInstance(-1).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 应用详情：名称、提供者、价格、安装数和介绍；“安装”由 IsvHelper.InstallApplication 完成
    /// （收费应用需先购买，私有应用需要授权）。
    /// </summary>
    public class UC_App_Shop : UserControl
    {
        private PictureBox pbIco;
        private Label lbName;
        private Label lbInfo;
        private TextBox tbDescription;
        private Button btnInstall;
        private Button btnBack;
        private readonly long appId;
        private readonly FrmDeskAppShop shop;
        private readonly FrmApplicationDesk desk;
        private AppInformation info;

        public UC_App_Shop(long appId, FrmDeskAppShop shop, FrmApplicationDesk desk)
        {
            this.appId = appId;
            this.shop = shop;
            this.desk = desk;
            InitializeComponent();
            this.Load += new EventHandler(UC_App_Shop_Load);
        }

        /// <summary>私有应用（只有被授权的用户可以安装）</summary>
        public bool IsPrivate { get; set; }

        private void UC_App_Shop_Load(object sender, EventArgs e)
        {
            info = new AppInformation(appId);
            pbIco.Image = IsvHelper.GetAppICO(appId);
            lbName.Text = info.Name + (IsPrivate ? "（私有应用）" : "");
            // Price and unit are appended only when Price is above zero. Example: Is_Price text,
            // price 30 and unit "年" show as "... 30/年".
            lbInfo.Text = "提供者：" + info.Company + "    " + info.Is_Price
                + (info.Price > 0 ? " " + info.Price + "/" + info.Pric_Unit : "")
                + "    安装：" + info.Install_Count + "    用户：" + info.All_Users_Count;
            tbDescription.Text = info.Description;
            // An app the user already owns shows as installed and its button is disabled, so it
            // cannot be installed twice from here.
            btnInstall.Text = info.isAppOwner ? "已安装" : "安 装";
            btnInstall.Enabled = !info.isAppOwner;
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // The authorisation check runs only when the caller set IsPrivate. Otherwise
            // InstallApplication is called directly.
            if (IsPrivate && !IsvHelper.CanCreatePrivateApp(info))
            {
                new ShoveMessageBox("这是私有应用，您没有得到安装它的授权。", "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information).ShowDialog(this);
                return;
            }
            if (IsvHelper.InstallApplication(info))
            {
                PublicFunction.SyncUserSites(PublicValue.currentLoginedUser.ID);
                info.Refresh();
                // Rerunning the load handler builds a new AppInformation for the same id and
                // redraws the name, counts and install button.
                UC_App_Shop_Load(this, EventArgs.Empty);
                desk.ReplayThisDesk();
                shop.BindInstallCount();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            shop.ReViewAppInstance(-1);
        }

        private void InitializeComponent()
        {
            this.pbIco = new PictureBox();
            this.lbName = new Label();
            this.lbInfo = new Label();
            this.tbDescription = new TextBox();
            this.btnInstall = new Button();
            this.btnBack = new Button();
            this.SuspendLayout();
            this.pbIco.Location = new Point(20, 20);
            this.pbIco.Size = new Size(80, 80);
            this.pbIco.SizeMode = PictureBoxSizeMode.Zoom;
            this.lbName.AutoSize = true;
            this.lbName.Font = new Font("微软雅黑", 12F, FontStyle.Bold);
            this.lbName.Location = new Point(115, 22);
            this.lbInfo.AutoSize = true;
            this.lbInfo.ForeColor = Color.FromArgb(114, 114, 114);
            this.lbInfo.Location = new Point(117, 55);
            this.btnInstall.Location = new Point(117, 78);
            this.btnInstall.Size = new Size(80, 25);
            this.btnInstall.Click += new EventHandler(this.btnInstall_Click);
            this.btnBack.Location = new Point(207, 78);
            this.btnBack.Size = new Size(80, 25);
            this.btnBack.Text = "返 回";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            this.tbDescription.Location = new Point(20, 120);
            this.tbDescription.Multiline = true;
            this.tbDescription.ReadOnly = true;
            this.tbDescription.ScrollBars = ScrollBars.Vertical;
            this.tbDescription.Size = new Size(740, 340);
            this.Controls.Add(this.pbIco);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.tbDescription);
            this.BackColor = Color.White;
            this.Name = "UC_App_Shop";
            this.Size = new Size(800, 500);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
