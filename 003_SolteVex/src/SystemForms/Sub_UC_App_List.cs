/*
 * Displays one application entry, loading its name, price and privacy from AppInformation and its
 * icon from IsvHelper.GetAppICO when constructed. Clicks on the icon or either label are re-raised
 * as this control's Click, so handlers always get the whole entry as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 应用列表中的一项：应用图标、名称和价格。点击其中任何部分都当作点击这一项（Click 的 sender 为本项）；
    /// 调用方把 "前缀|应用编号" 放在 Name 和 Tag 里（FrmDeskAppShop.SubAppItemsClick 从 Name 取编号）。
    /// </summary>
    public class Sub_UC_App_List : UserControl
    {
        private PictureBox pbIco;
        private Label lbName;
        private Label lbPrice;
        private readonly long appId;

        public Sub_UC_App_List(long appId)
        {
            this.appId = appId;
            InitializeComponent();
            AppInformation info = new AppInformation(appId);
            lbName.Text = info.Name;
            // A positive Price shows as price and unit, e.g. Price 30 with unit X gives "30/X";
            // zero or less shows 免费.
            lbPrice.Text = info.Price > 0 ? info.Price + "/" + info.Pric_Unit : "免费";
            pbIco.Image = IsvHelper.GetAppICO(appId);
            IsPrivate = info.IsPrivate;
            foreach (Control c in new Control[] { pbIco, lbName, lbPrice })
            {
                // OnClick raises this control's own Click, so handlers see this entry as sender
                // rather than the child control.
                c.Click += delegate(object sender, EventArgs e) { OnClick(e); };
            }
        }

        /// <summary>应用编号</summary>
        public long AppId
        {
            get { return appId; }
        }

        /// <summary>私有应用（只有被授权的用户可以安装）</summary>
        public bool IsPrivate { get; set; }

        private void InitializeComponent()
        {
            this.pbIco = new PictureBox();
            this.lbName = new Label();
            this.lbPrice = new Label();
            this.SuspendLayout();
            this.pbIco.Location = new Point(10, 10);
            this.pbIco.Size = new Size(60, 60);
            this.pbIco.SizeMode = PictureBoxSizeMode.Zoom;
            this.pbIco.Cursor = Cursors.Hand;
            this.lbName.AutoSize = false;
            this.lbName.Location = new Point(80, 15);
            this.lbName.Size = new Size(160, 20);
            this.lbName.Font = new Font("微软雅黑", 9F, FontStyle.Bold);
            this.lbName.Cursor = Cursors.Hand;
            this.lbPrice.Location = new Point(80, 42);
            this.lbPrice.Size = new Size(160, 20);
            this.lbPrice.ForeColor = Color.FromArgb(114, 114, 114);
            this.Controls.Add(this.pbIco);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbPrice);
            this.BackColor = Color.White;
            this.Cursor = Cursors.Hand;
            this.Size = new Size(250, 80);
            this.ResumeLayout(false);
        }
    }
}
