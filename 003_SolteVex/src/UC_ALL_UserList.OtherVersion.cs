/*
 * Shows the current site's family user list in a paged grid with a keyword filter, and opens a
 * modal detail dialog for a chosen row. Both constructors wire the handlers and call
 * BindUserList(0), and every later reload (search, page labels, GO) also goes through
 * BindUserList. BindUserList rebuilds the grid columns, calls RefReshAllUserList to fetch one page
 * into dtUserList, then numbers the rows and refreshes the total label and page combo. nowPage,
 * pageCount and rowsCount are shared paging state: BindUserList sets nowPage, the fetch writes all
 * three back through ref, and the paging handlers read them to choose the next page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shove.Database;
using SolteVex.Business;
using SolteVex.Properties;
using SolteVex.SystemForms.UserSettingControl;
using Shove;

namespace SolteVex
{
    public partial class UC_ALL_UserList : UserControl
    {
        /// <summary>
        /// Only one of the two setting-form references is set, depending on which constructor ran.
        /// _frmDesk is set by both constructors, read by the Resize handler and passed to every
        /// detail dialog.
        /// </summary>
        private FrmDeskUserSetting _frmDeskUserSetting = null;
        private FrmApplicationDesk _frmDesk = null;
        private FrmDeskSystemSetting _frmDeskSystemSetting = null;

        /// <summary>
        /// 用户列表初始化的检索
        /// </summary>
        /// <param name="frm">多窗口</param>
        /// <param name="frmDesk">主窗体</param>
        public UC_ALL_UserList(FrmDeskUserSetting frm, FrmApplicationDesk frmDesk)//初始化页面
        {
            InitializeComponent();
            // These texts must match the case labels in RefReshAllUserList, which switches on the
            // displayed text. "全部" matches no case there, so it means no filter.
            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this._frmDeskUserSetting = frm;
            this._frmDesk = frmDesk;
            // Index 0 is selected before SelectedIndexChanged is subscribed, so the placeholder
            // text in the search box is kept. With "全部" selected, that text adds no condition to
            // the query.
            this.comboBox_search.SelectedIndex = 0;

            // Move and click are wired here, while double-click and Resize are wired in
            // InitializeComponent, so each grid event has one subscription.
            this.dgv_AllUserList_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseMove);
            this.dgv_AllUserList_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseClick);
            this.bt_AllUserList_Search.HandleClick += new EventHandler<EventArgs>(bt_AllUserList_Search_Click);
            this.lb_UserList_First.Click += pageChange;
            this.lb_UserList_Last.Click += pageChange;
            this.lb_UserList_Next.Click += pageChange;
            this.lb_UserList_Prev.Click += pageChange;
            this.btnGo.Click += btnGo_Click;
            this.comboBox_search.SelectedIndexChanged += new EventHandler(comboBox_search_SelectedIndexChanged);
            // Page 0 is loaded during construction, so a failed fetch shows its message box before
            // the control is displayed.
            this.BindUserList(0);
        }

        /// <summary>
        /// 用户列表初始化的检索
        /// </summary>
        /// <param name="frm">多窗口</param>
        /// <param name="frmDesk">主窗体</param>
        public UC_ALL_UserList(FrmDeskSystemSetting frm, FrmApplicationDesk frmDesk)//初始化页面
        {
            InitializeComponent();
            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this._frmDeskSystemSetting = frm;
            this._frmDesk = frmDesk;
            this.comboBox_search.SelectedIndex = 0;

            this.dgv_AllUserList_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseMove);
            this.dgv_AllUserList_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseClick);
            this.bt_AllUserList_Search.HandleClick += new EventHandler<EventArgs>(bt_AllUserList_Search_Click);
            this.lb_UserList_First.Click += pageChange;
            this.lb_UserList_Last.Click += pageChange;
            this.lb_UserList_Next.Click += pageChange;
            this.lb_UserList_Prev.Click += pageChange;
            this.btnGo.Click += btnGo_Click;
            this.comboBox_search.SelectedIndexChanged += new EventHandler(comboBox_search_SelectedIndexChanged);
            this.BindUserList(0);
        }

        /// <summary>
        /// Rows requested per page; the same value is used to number rows across pages.
        /// </summary>
        private int pageRowsCount = 15;
        /// <summary>
        /// rowsCount, nowPage and pageCount are passed by ref to the fetch, so after each load they
        /// hold whatever the call wrote back. pageChange and the page combo rely on those values.
        /// </summary>
        private long rowsCount = 0;
        private int nowPage = 0;
        private int pageCount = 0;
        /// <summary>
        /// Table for the current page, or null when the fetch returned nothing.
        /// </summary>
        private DataTable dtUserList = null;
        /// <summary>
        /// Reloads the given zero-based page. The columns and the page combo are reset first, so on
        /// an early return the grid keeps its new, empty column set and the combo stays empty.
        /// </summary>
        private void BindUserList(int pageNum)
        {
            String option = "详情";
            this.InitGridViewColumn();
            this.comboBox_pageNumList.Items.Clear();
            // nowPage must be set before the fetch, which reads the page number from it through
            // its ref parameter.
            this.nowPage = pageNum;
            // A false result only comes after a failed fetch that left dtUserList null, so this
            // binding empties the grid.
            if (!RefReshAllUserList())
            {
                lb_UserList_Total.Text = "共0页 0条记录";
                dgv_AllUserList_UserList.DataSource = dtUserList;
                return;
            }
            dgv_AllUserList_UserList.DataSource = dtUserList;
            this.lb_UserList_Total.Text = "共0页 0条记录";
            // Null with no error message means the fetch reported success but gave no table, so
            // the label stays at zero pages.
            if (dtUserList == null)
            {
                return;
            }
            // Row numbers continue across pages: with nowPage 2 and 15 rows per page, the first
            // row gets 2 * 15 + 1 = 31.
            int index = this.nowPage * this.pageRowsCount + 1;
            // The three display columns are always added together, so testing for "options" alone
            // tells whether this table already has all of them.
            if (!dtUserList.Columns.Contains("options"))
            {
                dtUserList.Columns.Add(new DataColumn("options", typeof(System.String)));
                dtUserList.Columns.Add(new DataColumn("index", typeof(int)));
                dtUserList.Columns.Add(new DataColumn("select", typeof(bool)));
            }
            // Every row gets an unchecked select flag, its running number and the action text
            // shown in the 操作 column.
            foreach (DataRow item in dtUserList.Rows)
            {
                item["select"] = false;
                item["index"] = index;
                item["options"] = option;
                index++;
            }

            // With pageCount 3 and rowsCount 40, the label reads "共3页 40条记录".
            this.lb_UserList_Total.Text = "共" + this.pageCount.ToString() + "页 " + this.rowsCount.ToString() + "条记录";
            // Item i - 1 holds the text i, so a combo index equals the zero-based page number that
            // btnGo_Click passes back to BindUserList.
            for (int i = 1; i <= this.pageCount; i++)
            {
                this.comboBox_pageNumList.Items.Add(i.ToString());
            }
            // Setting an index outside the item range throws, for example when pageCount is 0 and
            // nowPage is 0. The exception is discarded and the combo is left without a selection.
            try
            {
                this.comboBox_pageNumList.SelectedIndex = this.nowPage;
            }
            catch
            {
            }
        }

  
        #region 用户表格初始化及刷新

        /// <summary>
        /// 刷新所有用户
        /// </summary>
        private bool RefReshAllUserList()
        {
            // Builds an optional filter from the search mode and keyword, fetches one page and
            // normalises the date columns. It returns false only when the fetch failed with a
            // message, after that message has been shown.
            SolteVex.Business.CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics);
            string message = String.Empty;
            string condition = string.Empty;
            // The keyword is trimmed only for this emptiness check; the untrimmed text is what
            // goes into the condition.
            if (this.comboBox_search.SelectedIndex >= 0 && !string.IsNullOrEmpty(this.tb_AllUserList_SearchContent.Text.Trim()))
            {
                switch (this.comboBox_search.Text)
                {
                    case "犀牛云账号":
                        // Non-numeric input converts to 0, so "abc" searches with "id=0" while
                        // "123" gives "id=123".
                        condition = "id=" + Shove._Convert.StrToLong(this.tb_AllUserList_SearchContent.Text, 0).ToString();
                        break;
                    case "用户名":
                        // Single quotes are doubled before the text is wrapped in a LIKE pattern,
                        // so it's becomes name like '%it''s%'.
                        condition = "name like '%" + this.tb_AllUserList_SearchContent.Text.Replace("'", "''") + "%'";
                        break;
                    case "公司名称":
                        condition = "company_name like '%" + this.tb_AllUserList_SearchContent.Text.Replace("'", "''") + "%'";
                        break;

                }
            }
            // The site id is parsed with 0 as the default. Paging values and the error message
            // come back through the ref arguments.
            dtUserList = logic.Cloud_Get_User_MyFamilyUserList(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0), PublicValue.currentLoginedUser.ID, condition, this.pageRowsCount, ref nowPage, ref rowsCount, ref pageCount, ref message);
            // A null table with a message is a failure, shown modally before returning false. A
            // null table without a message is treated as an empty result and returns true.
            if (dtUserList == null)
            {
                if (!String.IsNullOrEmpty(message))
                {
                    ShoveMessageBox msg = new ShoveMessageBox("获取用户列表出现错误:" + message, "系统提示!", MessageBoxButtons.OK);
                    msg.ShowDialog();
                    return false;
                }
                return true;
            }
            foreach (DataRow item in dtUserList.Rows)
            {
                // Empty cells are left as they are, and any other value is parsed and rewritten as
                // yyyy-MM-dd HH:mm text. Text that does not parse is replaced by the fallback
                // passed to StrToDateTime, formatted the same way.
                if (!string.IsNullOrEmpty(item["register_time"].ToString()))
                {
                    item["register_time"] = Shove._Convert.StrToDateTime(item["register_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
                if (!string.IsNullOrEmpty(item["last_login_time"].ToString()))
                {
                    item["last_login_time"] = Shove._Convert.StrToDateTime(item["last_login_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
            }
            // Marks the reformatted cells as unchanged, so the rewrite does not leave the rows in
            // a Modified state.
            this.dtUserList.AcceptChanges();
            return true;
        }

        /// <summary>
        /// 初始化用户表格表头字段及样式
        /// </summary>
        private void InitGridViewColumn()
        {
            // Replaces the designer's columns with the eleven built below. With
            // AutoGenerateColumns off, only these appear, and each shows the table column named in
            // its DataPropertyName.
            this.dgv_AllUserList_UserList.Columns.Clear();
            this.dgv_AllUserList_UserList.AutoGenerateColumns = false;
            this.dgv_AllUserList_UserList.AutoSize = true;

            DataGridViewTextBoxColumn txt_index = new DataGridViewTextBoxColumn();
            txt_index.HeaderText = "序号";
            txt_index.DataPropertyName = "index";
            txt_index.ReadOnly = true;
            txt_index.Width = 35;

            DataGridViewTextBoxColumn txt_elimsid = new DataGridViewTextBoxColumn();
            txt_elimsid.HeaderText = "犀牛云账号";
            // The click and double-click handlers read the row's account id through the name
            // EIMSID.
            txt_elimsid.Name = "EIMSID";
            txt_elimsid.DataPropertyName = "id";
            txt_elimsid.ReadOnly = true;
            txt_elimsid.Width = 60;

            DataGridViewTextBoxColumn txt_name = new DataGridViewTextBoxColumn();
            txt_name.HeaderText = "用户名";
            txt_name.DataPropertyName = "name";
            txt_name.ReadOnly = true;
            txt_name.Width = 60;

            DataGridViewTextBoxColumn txt_fatherid = new DataGridViewTextBoxColumn();
            txt_fatherid.HeaderText = "创建者";
            txt_fatherid.DataPropertyName = "creater_id";
            txt_fatherid.ReadOnly = true;
            txt_fatherid.Width = 60;

            DataGridViewTextBoxColumn txt_registertime = new DataGridViewTextBoxColumn();
            txt_registertime.HeaderText = "注册时间";
            txt_registertime.DataPropertyName = "register_time";
            txt_registertime.ReadOnly = true;
            txt_registertime.Width = 105;

            DataGridViewTextBoxColumn txt_logincount = new DataGridViewTextBoxColumn();
            txt_logincount.HeaderText = "登陆次数";
            txt_logincount.DataPropertyName = "login_count";
            txt_logincount.ReadOnly = true;
            txt_logincount.Width = 60;

            DataGridViewTextBoxColumn txt_lastlogintime = new DataGridViewTextBoxColumn();
            txt_lastlogintime.HeaderText = "最近登陆时间";
            txt_lastlogintime.DataPropertyName = "last_login_time";
            txt_lastlogintime.ReadOnly = true;
            txt_lastlogintime.Width = 105;

            DataGridViewTextBoxColumn txt_companyName = new DataGridViewTextBoxColumn();
            // This column sizes itself to its contents, so the width below is only a starting
            // value.
            txt_companyName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            txt_companyName.HeaderText = "所属公司";
            txt_companyName.DataPropertyName = "company_name";
            txt_companyName.ReadOnly = true;
            txt_companyName.Width = 60;

            DataGridViewTextBoxColumn txt_CloudAmtLingit = new DataGridViewTextBoxColumn();
            txt_CloudAmtLingit.HeaderText = "创建犀牛云账号数";
            txt_CloudAmtLingit.DataPropertyName = "count_create_user";
            txt_CloudAmtLingit.ReadOnly = true;
            txt_CloudAmtLingit.Width = 100;

            DataGridViewTextBoxColumn txt_SiteAmtlimit = new DataGridViewTextBoxColumn();
            txt_SiteAmtlimit.Name = "count_create_site";
            txt_SiteAmtlimit.HeaderText = "创建站点数";
            txt_SiteAmtlimit.DataPropertyName = "count_create_site";
            txt_SiteAmtlimit.ReadOnly = true;
            txt_SiteAmtlimit.Width = 75;

            DataGridViewTextBoxColumn txt_options = new DataGridViewTextBoxColumn();
            // The Resize handler finds this column by the name options, while the mouse handlers
            // recognise it by its header text 操作, so both must stay as they are.
            txt_options.Name = "options";
            txt_options.HeaderText = "操作";
            txt_options.DataPropertyName = "options";
            txt_options.ReadOnly = true;
            txt_options.Width = 40;

            this.dgv_AllUserList_UserList.Columns.Add(txt_index);
            this.dgv_AllUserList_UserList.Columns.Add(txt_elimsid);
            this.dgv_AllUserList_UserList.Columns.Add(txt_name);
            this.dgv_AllUserList_UserList.Columns.Add(txt_fatherid);
            this.dgv_AllUserList_UserList.Columns.Add(txt_registertime);
            this.dgv_AllUserList_UserList.Columns.Add(txt_logincount);
            this.dgv_AllUserList_UserList.Columns.Add(txt_lastlogintime);
            this.dgv_AllUserList_UserList.Columns.Add(txt_companyName);
            this.dgv_AllUserList_UserList.Columns.Add(txt_CloudAmtLingit);
            this.dgv_AllUserList_UserList.Columns.Add(txt_SiteAmtlimit);
            this.dgv_AllUserList_UserList.Columns.Add(txt_options);
        }


        /// <summary>
        /// The Tag set on each label in the designer picks the action. next and prev stop at the
        /// ends: with pageCount 5 and nowPage 4, next returns without reloading. first and last
        /// reload without a check.
        /// </summary>
        public void pageChange(object sender, EventArgs e)
        {
            switch (((Label)sender).Tag.ToString())
            {
                case "next":
                    if (this.nowPage + 1 > this.pageCount - 1)
                    {
                        return;
                    }
                    this.BindUserList(this.nowPage + 1);
                    break;
                case "prev":
                    if (this.nowPage - 1 < 0)
                    {
                        return;
                    }
                    this.BindUserList(this.nowPage - 1);
                    break;
                case "first":
                    this.BindUserList(0);
                    break;
                case "last":
                    this.BindUserList(this.pageCount - 1);
                    break;
            }
        }


        private void dgv_AllUserList_UserList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e) //controller鼠标指向显示
        {
            // Only the action column reacts, and only when the pointer is more than 2 and less
            // than 26 pixels from the cell's left edge, since e.X is relative to the cell. The
            // cursor is set on this control.
            if (e.ColumnIndex > -1 && this.dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作")
            {
                if ((e.X > 2) && (e.X < 26))
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;
            }
        }

        private void dgv_AllUserList_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e) //CellClick事件弹出窗体
        {
            // A click on a data row of the action column, inside the same 3 to 25 pixel band as
            // the hand cursor, opens the detail dialog. Any other click falls to the else branch.
            if (e.ColumnIndex > -1 && this.dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作" && e.RowIndex > -1)
            {
                if ((e.X > 2) && (e.X < 26))
                {
                    // The row's EIMSID cell is parsed with -1 as the default when it is not a
                    // number.
                    UC_BaseInfo ucBaseInfo = new UC_BaseInfo(Shove._Convert.StrToLong(this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1),
                                                                false, this._frmDesk, null);
                    // ShowDialog blocks until the dialog closes. The dialog is 480 wide and 510
                    // high, with the detail control filling its container.
                    FrmUserDialoag frm = new FrmUserDialoag();
                    frm.labTitle.Text = "用户资料详情";
                    frm.Height = 510;
                    frm.Width = 480;
                    frm.p_container.Controls.Add(ucBaseInfo);
                    ucBaseInfo.Dock = DockStyle.Fill;
                    frm.ShowDialog();
                }
            }
            else
            {
                try
                {
                    // Flips the 选定 cell, reading an unparsable value as true. Any exception while
                    // reading or writing that cell is caught, and the click then has no effect.
                    this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value = !Shove._Convert.StrToBool(this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true);
                }
                catch
                {

                }
            }
        }
        #endregion
        #region 以下为按钮及文本框等控件事件

        private void bt_AllUserList_Search_Click(object sender, EventArgs e)//搜索事件
        {
            // Always restarts at page 0, so a new filter never asks for a page beyond its own
            // range.
            this.BindUserList(0);
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            // When nothing is selected, as after an empty result, the user is prompted instead of
            // a page being loaded.
            if (this.comboBox_pageNumList.SelectedIndex < 0)
            {
                ShoveMessageBox msg = new ShoveMessageBox("请选择转到的页数", "系统提示!", MessageBoxButtons.OK);
                msg.ShowDialog();
                return;
            }
            try
            {
                // The combo index is the zero-based page; exceptions from the reload are
                // discarded.
                this.BindUserList(this.comboBox_pageNumList.SelectedIndex);
            }
            catch
            { }
        }

        private void comboBox_search_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the keyword so text typed for the previous mode is not applied under the new
            // one.
            this.tb_AllUserList_SearchContent.Clear();
        }
        #endregion
        #region Resize事件
        private void UC_ALL_UserList_Resize(object sender, EventArgs e)
        {
            // _frmDesk is null until a constructor assigns it, so resizes raised before then are
            // ignored.
            if (this._frmDesk != null)
            {
                if (this._frmDesk.WindowState == FormWindowState.Maximized)
                {
                    // When the main window is maximized, the action column takes the remaining
                    // width. In the normal state the grid returns to sizing every column by its
                    // cells, and a minimized window changes nothing. Because BindUserList rebuilds
                    // the columns, Fill lasts only until the next reload.
                    this.dgv_AllUserList_UserList.Columns["options"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                else if (this._frmDesk.WindowState == FormWindowState.Normal)
                {
                    this.dgv_AllUserList_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                }
            }
        }
        #endregion
        #region 双击详情
        private void dgv_AllUserList_UserList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-clicking any cell of a data row opens the same dialog as the action link;
            // header double-clicks are ignored.
            if (e.RowIndex < 0)
                return;
            UC_BaseInfo ucBaseInfo = new UC_BaseInfo(Shove._Convert.StrToLong(this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1),
                                                        false, this._frmDesk, null);
            FrmUserDialoag frm = new FrmUserDialoag();
            frm.labTitle.Text = "用户资料详情";
            frm.Height = 510;
            frm.Width = 480;
            frm.p_container.Controls.Add(ucBaseInfo);
            ucBaseInfo.Dock = DockStyle.Fill;
            frm.ShowDialog();
        }
        #endregion
    }
}
