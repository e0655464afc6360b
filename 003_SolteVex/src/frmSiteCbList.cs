/*
 * Shows up to ten site entries as a borderless drop-down list beside the application desk. The
 * constructor reads this user's sites from t_sites and, if fewer than ten come back, tops the list
 * up from t_usesites. Each row becomes a stacked cbSiteItem whose hover events drive one shared
 * tooltip showing the item's Company. On load the list is resized to fit its site-name labels.
 * Clicking the show-all label sets PublicValue.isShowAllSite and closes the form.
 */
using SolteVex.MessageClient;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SolteVex.ManageWebsite;

namespace SolteVex
{
    public partial class FrmSiteCbList : Form
    {
        public FrmApplicationDesk Frm_applicationDesk;
        SolteVex.ManageWebsite.CtlCbListTip mouseTip;
        /// <summary>
        /// Running total of every added item's height; Load uses it to size the form.
        /// </summary>
        int mHeight = 0;
        public FrmSiteCbList(FrmApplicationDesk frm_applicationDesk)
        {
            InitializeComponent();
            Frm_applicationDesk = frm_applicationDesk;
            lbShowAll.MouseMove += new MouseEventHandler(lbShowAll_MouseMove);
            lbShowAll.MouseLeave += new EventHandler(lbShowAll_MouseLeave);
            this.FormClosing += new FormClosingEventHandler(FrmClosing);

            mHeight = 0;

            //当项目数据表没有达到10条时，用网站管理器项目补足
            cbSiteItem cbItem = null;
            DataTable dt = SQLiteHelper.GetDataTable("select DISTINCT siteName,site_alias,UnifyId,Company from t_sites " +
                " where application_id = 1" +
                " and ownerId = " + Shove._Convert.StrToLong(PublicValue.currentLoginedUser.ID.ToString(), -1) +
                " order by [createdate] desc limit 0,10 ", PublicValue.currentLoginedUser.ID);
            // The loop below stacks the rows top to bottom, one item height apart, starting at the
            // form's own Top.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    cbItem = new cbSiteItem(dt.Rows[i]["site_alias"].ToString(),
                                            dt.Rows[i]["UnifyId"].ToString(),
                                            dt.Rows[i]["Company"].ToString(), this, Frm_applicationDesk);
                    cbItem.Top = this.Top + cbItem.Height * i;
                    plSiteList.Controls.Add(cbItem);
                    cbItem.MouseEnter += new EventHandler(Item_MouseEnter);
                    cbItem.lbLeft.MouseMove += new MouseEventHandler(Item_MouseMove);
                    cbItem.lbSiteName.MouseMove += new MouseEventHandler(Item_MouseMove);
                    cbItem.MouseLeave += new EventHandler(Item_MouseLeave);

                    mHeight += cbItem.Height;
                }
            }
            // Only runs when the first query returned a table. For example, 7 rows give a top-up
            // query with "limit 0, 3", so at most 10 items are shown.
            if (dt != null && dt.Rows.Count < 10)
            {
                dt = SQLiteHelper.GetDataTable("select DISTINCT siteName,site_alias,UnifyId,Company from t_usesites where application_id = 1 and group_id >= -1 order by [createdate] desc limit 0,  " + (10 - dt.Rows.Count).ToString(),
                    PublicValue.currentLoginedUser.ID);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        cbItem = new cbSiteItem(dt.Rows[i]["site_alias"].ToString(),
                                                dt.Rows[i]["UnifyId"].ToString(),
                                                dt.Rows[i]["Company"].ToString(), this, Frm_applicationDesk);
                        // Positions by the panel's current child count, so top-up items continue
                        // below the first batch: the first one here lands at slot 7 in the example
                        // above.
                        cbItem.Top = this.Top + cbItem.Height * plSiteList.Controls.Count;
                        plSiteList.Controls.Add(cbItem);
                        cbItem.MouseEnter += new EventHandler(Item_MouseEnter);
                        cbItem.lbLeft.MouseMove += new MouseEventHandler(Item_MouseMove);
                        cbItem.lbSiteName.MouseMove += new MouseEventHandler(Item_MouseMove);
                        cbItem.MouseLeave += new EventHandler(Item_MouseLeave);

                        mHeight += cbItem.Height;
                    }
                }
            }

            // One tip control is shared by every item; the hover handlers move it, change its text
            // and show or hide it.
            mouseTip = new SolteVex.ManageWebsite.CtlCbListTip();
            this.Load += new EventHandler(FrmSiteCbList_Load);
        }

        private void FrmSiteCbList_Load(object sender, EventArgs e)
        {
            AppConfig.Desk_Win_Width_Reset();
            // Each pass walks the whole control tree. Every lbSiteName found copies its parent's
            // width into AppConfig.Desk_Win_Width, then sets the label, the parent and the form to
            // that width. The second pass starts from the widths the first pass left.
            foreach (Control Con in this.Controls)
            {
                CheckcbSiteItem(Con);
            }
            foreach (Control Con in this.Controls)
            {
                CheckcbSiteItem(Con);
            }
            // Leaves 35 pixels below the stacked items.
            this.Height = mHeight + 35;
        }

        /// <summary>
        /// 关闭提示窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmClosing(object sender, EventArgs e)
        {
            mouseTip.Dispose();
        }

        /// <summary>
        /// Recurses through container controls and acts only on leaf controls. If several
        /// lbSiteName labels are found, the last one visited sets the final width.
        /// </summary>
        private void CheckcbSiteItem(Control con)
        {
            if (!con.HasChildren)
            {
                if (con.Name == "lbSiteName")
                {
                    AppConfig.Desk_Win_Width = con.Parent.Width;
                    con.Width = AppConfig.Desk_Win_Width;
                    con.Parent.Width = AppConfig.Desk_Win_Width;
                    this.Width = AppConfig.Desk_Win_Width;

                }
            }
            else
            {
                foreach (Control C in con.Controls)
                {
                    CheckcbSiteItem(C);
                }
            }
        }

        private void lbShowAll_Click(object sender, EventArgs e)
        {
            PublicValue.isShowAllSite = true;
            Close();
        }

        private void Item_MouseEnter(object sender, EventArgs e)
        {
            if (mouseTip == null)
                return;
            // The sender must be a cbSiteItem, or the cast throws. The tip sits 15 pixels to the
            // right of the cursor.
            mouseTip.Tip = ((cbSiteItem)sender).Company;
            mouseTip.Location = new Point(Cursor.Position.X + 15, Cursor.Position.Y);
            mouseTip.Show();
        }

        private void Item_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse-move comes from a label inside an item. Passing its Parent reuses the enter
            // logic, so the tip follows the cursor. This relies on the label being a direct child
            // of the cbSiteItem.
            Item_MouseEnter(((Control)sender).Parent, e);
        }

        private void Item_MouseLeave(object sender, EventArgs e)
        {
            if (mouseTip == null)
                return;
            mouseTip.Hide();
        }

        private void lbShowAll_MouseMove(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }


        /// <summary>
        /// This handler also hides the item tooltip.
        /// </summary>
        private void lbShowAll_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            mouseTip.Hide();
        }

        private void FrmSiteCbList_Resize(object sender, EventArgs e)
        {
            // Runs on every resize so the window region always matches the current size.
            PublicFunction.SetWindowRegion(this);//圆角矩形
        }
    }
}
