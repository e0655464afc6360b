/*
 * Builds one checkbox per Services row, named by the site-info field and labelled with its display
 * text. On Load each box is ticked from the cloud site record, and on confirm all ticks are sent
 * back in table order. Values travel by index only, so the Services order, the checks array and
 * the arguments of Cloud_Save_ServiceSet must stay aligned.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.Business;

namespace SolteVex.ManageWebsite
{
    /// <summary>
    /// 网站服务设置：列出云服务器上这个网站的各项服务（会员、订单、评论……）是否开通，保存时写回云服务器。
    /// </summary>
    public class FrmPopupServiceSet : FrmPopupWindowBase
    {
        /// <summary>
        /// 服务：云服务器网站资料中的字段名与显示名，次序与 Cloud_Save_ServiceSet 的参数一致
        /// </summary>
        private static readonly string[,] Services = new string[,] {
            { "member_on", "会员服务" }, { "is_open_shop_card_manager", "购物车" }, { "is_open_integral_set", "积分" }, { "is_open_site_notify", "站内信" },
            { "is_open_finance_manager", "财务管理" }, { "is_open_statistical_report", "统计报表" }, { "is_open_statistical_access_content", "访问统计" }, { "is_open_cps", "CPS 推广" },
            { "is_open_usergrouplevel", "会员等级" }, { "is_open_department", "部门" }, { "is_open_cashcoupon", "现金券" }, { "is_open_giftcoupon", "礼品券" },
            { "is_open_messagenotify", "消息通知" }, { "is_open_order", "订单" }, { "is_open_comment", "评论" }, { "is_open_page_password", "页面密码" },
            { "is_check_content", "内容审核" }, { "is_aspx_to_html", "生成静态页" }, { "is_open_discount", "账户折扣" }, { "is_open_orderassistdetail", "订单明细" },
            { "is_open_salestorage", "自动扣减库存" }, { "is_open_advisory", "客服咨询" }, { "is_open_instalment", "分批交货" }, { "is_open_pgdiscount", "商品折扣" } };

        private long siteId;
        private CheckBox[] checks;

        public FrmPopupServiceSet(long siteId)
        {
            this.siteId = siteId;
            this.Text = "网站服务设置";
            this.ClientSize = new Size(520, 330);

            // Four boxes per line: column i % 4 moves x in steps of 120 and line i / 4 moves y in
            // steps of 30, so i = 13 lands at (150, 106) and the 24 entries fill six lines.
            int count = Services.GetLength(0);
            checks = new CheckBox[count];
            for (int i = 0; i < count; i++)
            {
                CheckBox cb = new CheckBox();
                cb.Name = Services[i, 0];
                cb.Text = Services[i, 1];
                cb.AutoSize = true;
                cb.Location = new Point(30 + (i % 4) * 120, 16 + (i / 4) * 30);
                checks[i] = cb;
                this.pContent.Controls.Add(cb);
                // BringToFront puts each checkbox at the top of pContent's z-order so other
                // controls in the panel do not cover it.
                cb.BringToFront();
            }

            this.btnConfirm.HandleClick += new EventHandler<EventArgs>(btnConfirm_HandleClick);
            this.btnCencel.HandleClick += delegate { this.Close(); };
            this.Load += new EventHandler(FrmPopupServiceSet_Load);
        }

        private void FrmPopupServiceSet_Load(object sender, EventArgs e)
        {
            string erMsg;
            DataRow dr = new CloudBusinessLogic(PublicValue.messageLogics).Cloud_Get_Site_SiteInfo(siteId, out erMsg);
            // On a failed read the message is shown and the form stays open with every box
            // unchecked.
            if (dr == null)
            {
                ShoveMessageBox box = new ShoveMessageBox("读取网站服务失败！" + erMsg, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                box.ShowDialog(this);
                return;
            }
            foreach (CheckBox cb in checks)
            {
                // A box is ticked only when the record has that column and its text is exactly
                // "1"; a missing column, a null or any other value leaves it unchecked.
                cb.Checked = dr.Table.Columns.Contains(cb.Name) && dr[cb.Name].ToString() == "1";
            }
        }

        private void btnConfirm_HandleClick(object sender, EventArgs e)
        {
            Sites site = Sites.GetSiteInformationByUnifyId(siteId, PublicValue.currentLoginedUser.ID);
            // The owner passed to the save is the site's OwnerId, or the current user's ID when no
            // site is found for this id.
            long ownerId = site == null ? PublicValue.currentLoginedUser.ID : site.OwnerId;
            bool[] v = new bool[checks.Length];
            for (int i = 0; i < checks.Length; i++)
            {
                v[i] = checks[i].Checked;
            }
            string erMsg;
            // Arguments v[0] to v[23] follow Services row by row, so the table must keep exactly
            // 24 rows in this order.
            bool ok = new CloudBusinessLogic(PublicValue.messageLogics).Cloud_Save_ServiceSet(siteId, ownerId, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11], v[12],
                v[13], v[14], v[15], v[16], v[17], v[18], v[19], v[20], v[21], v[22], v[23], out erMsg);
            ShoveMessageBox box = new ShoveMessageBox(ok ? "网站服务设置已保存。" : "保存网站服务设置失败！" + erMsg, "系统提示", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
            box.ShowDialog(this);
            // Only a successful save sets DialogResult.OK and closes the form; after a failure it
            // stays open for another try, and Cancel closes without setting a result.
            if (ok)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}
