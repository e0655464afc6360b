/*
 * Fills a scrolling flow panel with one Sub_UC_App_List per application returned by
 * IsvClientFunction.GetApplications for this type and search text. This happens when the control
 * loads. Each item's click goes to the shop's SubAppItemsClick, and the item's Name and Tag both
 * carry "label_app_shop|" followed by the app id.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.PublicClass;

namespace SolteVex.SystemForms
{
    /// <summary>
    /// 应用商店中一个分类的应用（appTypeId 不大于 0 时为全部分类，search 按名称筛选）；点击一项打开它的详情。
    /// </summary>
    public class UC_App_List : UserControl
    {
        private FlowLayoutPanel flpApps;
        private Label lbEmpty;
        private readonly FrmDeskAppShop shop;
        private readonly long appTypeId;
        private readonly string search;

        public UC_App_List(FrmDeskAppShop shop, long appTypeId, string search)
        {
            this.shop = shop;
            this.appTypeId = appTypeId;
            // The search box's placeholder text counts as no search, so it is never sent as a name
            // filter.
            this.search = search == "请输入关键词" ? "" : search;
            InitializeComponent();
            this.Load += new EventHandler(UC_App_List_Load);
        }

        private void UC_App_List_Load(object sender, EventArgs e)
        {
            DataTable apps = IsvClientFunction.GetApplications(IsvClientFunction.GetAppType.正常, false, true, appTypeId, search);
            flpApps.SuspendLayout();
            if (apps != null)
            {
                foreach (DataRow dr in apps.Rows)
                {
                    // Text that does not parse as a number falls back to
                    // FrmDeskAppShop.app_error_id.
                    long appId = Shove._Convert.StrToLong(dr["Id"].ToString(), FrmDeskAppShop.app_error_id);
                    // 私有应用只列出当前用户可以使用的
                    if (dr["is_private"].ToString() == "1" && !IsvHelper.CanCreatePrivateApp(new AppInformation(appId))) continue;
                    Sub_UC_App_List item = new Sub_UC_App_List(appId);
                    item.Name = string.Format("label_app_shop|{0}", appId);
                    item.Tag = item.Name;
                    item.Margin = new Padding(10);
                    item.Click += new EventHandler(shop.SubAppItemsClick);
                    flpApps.Controls.Add(item);
                }
            }
            // The empty notice shows only when nothing was added. That covers a null result, no
            // rows, and rows that were all private apps the user may not use.
            lbEmpty.Visible = flpApps.Controls.Count == 0;
            flpApps.ResumeLayout();
        }

        private void InitializeComponent()
        {
            this.flpApps = new FlowLayoutPanel();
            this.lbEmpty = new Label();
            this.SuspendLayout();
            this.flpApps.AutoScroll = true;
            this.flpApps.Dock = DockStyle.Fill;
            this.flpApps.BackColor = Color.FromArgb(245, 245, 245);
            this.lbEmpty.AutoSize = true;
            this.lbEmpty.Location = new Point(20, 20);
            this.lbEmpty.Text = "没有找到应用";
            this.lbEmpty.Visible = false;
            this.Controls.Add(this.lbEmpty);
            this.Controls.Add(this.flpApps);
            this.Name = "UC_App_List";
            this.Size = new Size(800, 500);
            this.ResumeLayout(false);
        }
    }
}
