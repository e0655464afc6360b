/*
 * Shows a paged grid of the users that the logged-in user has created. It supports a keyword
 * search and, in each row, clickable details, edit and lock/unlock actions. Both constructors wire
 * the same handlers and load page 0. Every reload goes through BindMyCreateUserList: it rebuilds
 * the grid columns, then RefreshUserList builds a filter from the search controls and fetches one
 * page. The fetch fills the shared fields nowPage, rowsCount, pageCount and dtUserList, which the
 * paging, go-to and row-action handlers then read. The row actions are chosen by the mouse X
 * position inside the 操作 cell, so the cell text and the pixel bands must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace SolteVex
{
    public partial class UC_MyCreate_UserList : UserControl
    {

        /// <summary>
        /// nowPage is zero-based. pageRowsCount is the page size used both for the fetch and for
        /// numbering rows.
        /// </summary>
        int nowPage = 0, pageRowsCount = 15;
        /// <summary>
        /// pageCount and rowsCount are written only through the out parameters of the fetch in
        /// RefreshUserList.
        /// </summary>
        int pageCount = 0;
        long rowsCount = 0;
        /// <summary>
        /// Only one of the two setting forms is set, depending on which constructor ran;
        /// bt_CreateEIMSID_Click tests _frmDeskUserSetting for null to choose between them.
        /// </summary>
        FrmDeskUserSetting _frmDeskUserSetting;
        FrmApplicationDesk _frmAppDesk;
        FrmDeskSystemSetting _frmDeskSystemSetting;
        /// <summary>
        /// Replaced by every fetch. BindMyCreateUserList adds the options, index and select columns
        /// to it before binding.
        /// </summary>
        private DataTable dtUserList = null;//用户列表
        /// <summary>
        /// Used when hosted in the user-setting form. The wiring matches the other constructor, so
        /// a change to one must be made in both.
        /// </summary>
        public UC_MyCreate_UserList(FrmDeskUserSetting frm, FrmApplicationDesk frmDesk)
        {
            _frmDeskUserSetting = frm;
            _frmAppDesk = frmDesk;
            InitializeComponent();
            
            // Index 0 (全部) has no case in RefreshUserList's switch, so it searches with an empty
            // filter.
            comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            comboBox_search.SelectedIndex = 0;
            this.dgv_MyCreate_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(dgv_MyCreate_UserList_CellMouseMove);
            this.dgv_MyCreate_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_MyCreate_UserList_CellMouseClick);
            btSearch.HandleClick += new EventHandler<EventArgs>(btSearch_Click);
            this.lb_UserList_First.Click += new EventHandler(pageChange);
            this.lb_UserList_Last.Click += new EventHandler(pageChange);
            this.lb_UserList_Next.Click += new EventHandler(pageChange);
            this.lb_UserList_Prev.Click += new EventHandler(pageChange);
            this.bt_CreateEIMSID.Click += new EventHandler(bt_CreateEIMSID_Click);
            this.btnGo.Click+=new  EventHandler(btnGo_Click);
            this.comboBox_search.SelectedIndexChanged+=new  EventHandler(comboBox_search_SelectedIndexChanged);
            // The first load happens during construction, so the grid is filled before the control
            // is shown.
            BindMyCreateUserList(0);
        }
        /// <summary>
        /// Used when hosted in the system-setting form. _frmDeskUserSetting stays null here.
        /// </summary>
        public UC_MyCreate_UserList(FrmDeskSystemSetting frm, FrmApplicationDesk frmDesk)
        {
            _frmDeskSystemSetting = frm;
            _frmAppDesk = frmDesk;
            InitializeComponent();
            comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            comboBox_search.SelectedIndex = 0;
            this.dgv_MyCreate_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(dgv_MyCreate_UserList_CellMouseMove);
            this.dgv_MyCreate_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_MyCreate_UserList_CellMouseClick);
            btSearch.HandleClick += new EventHandler<EventArgs>(btSearch_Click);
            this.lb_UserList_First.Click += new EventHandler(pageChange);
            this.lb_UserList_Last.Click += new EventHandler(pageChange);
            this.lb_UserList_Next.Click += new EventHandler(pageChange);
            this.lb_UserList_Prev.Click += new EventHandler(pageChange);
            this.bt_CreateEIMSID.Click += new EventHandler(bt_CreateEIMSID_Click);
            btnGo.Click += new EventHandler(btnGo_Click);
            comboBox_search.SelectedIndexChanged += new EventHandler(comboBox_search_SelectedIndexChanged);
            BindMyCreateUserList(0);
        }

        /// <summary>
        /// 换页按钮事件绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void pageChange(object sender, EventArgs e)
        {
            // Each paging label must carry one of the four Tag strings. Any other tag matches no
            // case and does nothing.
            switch (((System.Windows.Forms.Label)sender).Tag.ToString())
            {
                //下一页
                case "next":
                    // Stops at the last page: with pageCount 3 and nowPage 2, 3 > 2 so nothing
                    // reloads.
                    if (nowPage + 1 > pageCount - 1)
                        break;
                    BindMyCreateUserList(nowPage + 1);
                    break;
                //上一页
                case "prev":
                    // Stops at the first page: from page 0, -1 < 0 so nothing reloads.
                    if (nowPage - 1 < 0)
                        break;
                    BindMyCreateUserList(nowPage - 1);
                    break;
                case "first":
                    BindMyCreateUserList(0);
                    break;
                case "last":
                    BindMyCreateUserList(pageCount - 1);
                    break;
            }
        }

        /// <summary>
        /// 分页显示用户列表
        /// </summary>
        /// <param name="pageNum"></param>
        public void BindMyCreateUserList(int pageNum)
        {
            // Columns are cleared and recreated on every bind, so the column layout comes only
            // from InitGridViewColumn.
            InitGridViewColumn();
            comboBox_pageNumList.Items.Clear();
            // Set before RefreshUserList because the fetch takes nowPage by ref and may write it
            // back.
            nowPage = pageNum;
            // RefreshUserList returns false only after showing its error box. The grid is then
            // bound to whatever dtUserList holds.
            if (!RefreshUserList())
            {
                this.lb_UserList_Total.Text = "共0页 0条记录";
                dgv_MyCreate_UserList.DataSource = dtUserList;
                return;
            }
            // Unbinding before the extra columns are added keeps the grid from binding to a
            // half-built table.
            dgv_MyCreate_UserList.DataSource = null;
            lb_UserList_Total.Text = "共0页 0条记录";

            // A null table with a successful refresh means nothing to show, so the grid stays
            // empty and the totals stay at zero.
            if (dtUserList == null)
                return;
            // The row number shown in the first row: page 2 with 15 rows per page gives 2 * 15 + 1
            // = 31.
            int searckIndex = nowPage * pageRowsCount + 1;

            // The three display columns are added together, so a check on options alone tells
            // whether the table already has all three.
            if (!dtUserList.Columns.Contains("options"))
            {
                dtUserList.Columns.Add(new DataColumn("options", typeof(string)));
                dtUserList.Columns.Add(new DataColumn("index", typeof(int)));
                dtUserList.Columns.Add(new DataColumn("select", typeof(bool)));
            }
            foreach (DataRow dr in dtUserList.Rows)
            {
                dr["select"] = false;
                dr["index"] = searckIndex;
                // A user with is_allow_login "1" gets 详情 编辑 锁定; any other value gets 开启. The mouse
                // handlers map these three words to fixed X bands.
                dr["options"] = string.Format("详情 编辑 {0}", dr["is_allow_login"].ToString() == "1" ? "锁定" : "开启");//操作
                searckIndex++;
            }
            dgv_MyCreate_UserList.DataSource = dtUserList; // bound once 序号 and 操作 are filled: Mono's grid binds a column only to the columns the table has then
            lb_UserList_Total.Text = "共" + pageCount.ToString() + "页 " + rowsCount.ToString() + "条记录";
            // Item i - 1 holds page i, so a list index equals the zero-based page number that
            // btnGo_Click passes back.
            for (int i = 1; i <= pageCount; i++)
            {
                comboBox_pageNumList.Items.Add(i.ToString());
            }
            // The assignment throws when nowPage has no list item, for example when pageCount is
            // 0. That case is ignored and the list is left without a selection.
            try
            {
                comboBox_pageNumList.SelectedIndex = nowPage;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取当前页的数据表
        /// </summary>
        /// <returns></returns>
        private bool RefreshUserList()
        {
            // An empty Wheresql means no filter. It stays empty for 全部 and when the search text is
            // blank.
            String Wheresql = String.Empty;
            String queryCondition = String.Empty;
            if (comboBox_search.SelectedIndex >= 0 && !string.IsNullOrEmpty(this.tbSearchContent.Text.Trim()))
            {
                switch (comboBox_search.Text)
                {
                    case "犀牛云账号":
                        // The id search is numeric. Text that does not convert becomes 0, giving
                        // id=0.
                        Wheresql = "id=" + Shove._Convert.StrToLong(this.tbSearchContent.Text, 0).ToString();
                        break;
                    case "用户名":
                        // LOCATE returns the 1-based position of the text inside name, or 0 when
                        // it is absent, so != 0 is a contains match. The text is escaped first
                        // because it is placed inside quotes.
                        Wheresql = " LOCATE('" + EscapeSqlLiteral(this.tbSearchContent.Text) + "',`name`) != 0";
                        break;
                    case "公司名称":
                        Wheresql = " LOCATE('" + EscapeSqlLiteral(this.tbSearchContent.Text) + "',`company_name`) != 0";
                        break;
                }
            }
            // A site id that does not convert falls back to 0.
            long siteId = Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0);
            // One call returns the page table and also fills nowPage, rowsCount, pageCount and
            // queryCondition.
            this.dtUserList = PublicFunction.Cloud_Get_User_MyCreateUserList(siteId, PublicValue.currentLoginedUser.ID, Wheresql, pageRowsCount, ref nowPage, out rowsCount, out pageCount, out queryCondition);
            if (dtUserList == null)
            {
                // A null table counts as a failure only when queryCondition is not empty. With an
                // empty queryCondition it is an empty result, and the method returns true.
                if (!string.IsNullOrEmpty(queryCondition))
                {
                    ShoveMessageBox msg = new ShoveMessageBox("获取用户列表失败,请联系管理员!", "系统提示!", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information);
                    msg.ShowDialog();
                    return false;
                }
                return true;
            }

            ///转换时间
            foreach (DataRow dr in dtUserList.Rows)
            {

                // Date strings are rewritten as yyyy-MM-dd HH:mm. Text that does not parse becomes
                // a fixed fallback time rather than failing. Empty values are left as they are.
                if (!string.IsNullOrEmpty(dr["register_time"].ToString()))
                {
                    dr["register_time"] = Shove._Convert.StrToDateTime(dr["register_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
                if (!string.IsNullOrEmpty(dr["last_login_time"].ToString()))
                {
                    dr["last_login_time"] = Shove._Convert.StrToDateTime(dr["last_login_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
            }
            // Marks the reformatted dates as unchanged, so the table shows no pending edits.
            this.dtUserList.AcceptChanges();
            return true;
        }

        /// <summary>
        /// 转义查询条件中的字符串常量
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlLiteral(string value)
        {
            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(value))
                return value;
            // Backslashes are doubled and single quotes are doubled, so O'Brien\ becomes
            // O''Brien\\ and the value cannot end the quoted literal.
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 初始化表结构
        /// </summary>
        private void InitGridViewColumn()
        {
            // AutoGenerateColumns is off, so only the columns below appear. Each one takes its
            // value from the table column named in DataPropertyName.
            dgv_MyCreate_UserList.Columns.Clear();
            dgv_MyCreate_UserList.AutoGenerateColumns = false;
            dgv_MyCreate_UserList.AutoSize = true;
            DataGridViewTextBoxColumn txtBoxColumn1 = new DataGridViewTextBoxColumn();//序列号
            txtBoxColumn1.HeaderText = "序号";
            txtBoxColumn1.DataPropertyName = "index";
            txtBoxColumn1.ReadOnly = true;
            txtBoxColumn1.Width = 40;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn1);

            DataGridViewTextBoxColumn txtBoxColumn2 = new DataGridViewTextBoxColumn();//犀牛通行证
            txtBoxColumn2.HeaderText = "犀牛账号";
            // The name EIMSID is how the click and double-click handlers read the user id of a
            // row.
            txtBoxColumn2.Name = "EIMSID";
            txtBoxColumn2.DataPropertyName = "id";
            txtBoxColumn2.ReadOnly = true;
            txtBoxColumn2.Width = 60;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn2);

            DataGridViewTextBoxColumn txtBoxColumn3 = new DataGridViewTextBoxColumn();//用户名
            txtBoxColumn3.HeaderText = "用户名";
            txtBoxColumn3.DataPropertyName = "name";
            txtBoxColumn3.ReadOnly = true;
            txtBoxColumn3.Width = 60;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn3);

            DataGridViewTextBoxColumn txtBoxColumn4 = new DataGridViewTextBoxColumn();//注册时间
            txtBoxColumn4.HeaderText = "注册时间";
            txtBoxColumn4.DataPropertyName = "register_time";
            txtBoxColumn4.ReadOnly = true;
            txtBoxColumn4.Width = 120;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn4);


            DataGridViewTextBoxColumn txtBoxColumn6 = new DataGridViewTextBoxColumn();//累计登录次数
            txtBoxColumn6.HeaderText = "登录次数";
            txtBoxColumn6.DataPropertyName = "login_count";
            txtBoxColumn6.ReadOnly = true;
            txtBoxColumn6.Width = 60;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn6);

            DataGridViewTextBoxColumn txtBoxColumn7 = new DataGridViewTextBoxColumn();//最近登录时间
            txtBoxColumn7.HeaderText = "最近登录时间";
            txtBoxColumn7.DataPropertyName = "last_login_time";
            txtBoxColumn7.ReadOnly = true;
            txtBoxColumn7.Width = 105;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn7);


            DataGridViewTextBoxColumn txtBoxColumn8 = new DataGridViewTextBoxColumn();//所属公司
            // AllCells sizing takes precedence over the Width given below.
            txtBoxColumn8.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            txtBoxColumn8.HeaderText = "所属公司";
            txtBoxColumn8.DataPropertyName = "company_name";
            txtBoxColumn8.ReadOnly = true;
            txtBoxColumn8.Width = 100;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn8);
            
            DataGridViewTextBoxColumn txtBoxColumn9 = new DataGridViewTextBoxColumn();//创建犀牛账号数
            txtBoxColumn9.HeaderText = "创建犀牛账号数";
            txtBoxColumn9.DataPropertyName = "count_create_user";
            txtBoxColumn9.ReadOnly = true;
            txtBoxColumn9.Width = 100;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn9);

            DataGridViewTextBoxColumn txtBoxColumn10 = new DataGridViewTextBoxColumn();//创建站点数
            txtBoxColumn10.HeaderText = "创建站点数";
            txtBoxColumn10.DataPropertyName = "count_create_site";
            txtBoxColumn10.ReadOnly = true;
            txtBoxColumn10.Width = 75;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn10);

            // Hidden, but the lock toggle reads it by the name property to learn the current login
            // state.
            DataGridViewTextBoxColumn txtBoxColumn11 = new DataGridViewTextBoxColumn();//是否允许登录
            txtBoxColumn11.HeaderText = string.Empty;
            txtBoxColumn11.DataPropertyName = "is_allow_login";
            txtBoxColumn11.Name = "property";
            txtBoxColumn11.ReadOnly = true;
            txtBoxColumn11.Visible = false;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn11);

            // Both mouse handlers find this column by its header text 操作, so renaming the header
            // disables the row actions.
            DataGridViewTextBoxColumn txtBoxColumn12 = new DataGridViewTextBoxColumn();//操作选项
            txtBoxColumn12.HeaderText = "操作";
            txtBoxColumn12.DataPropertyName = "options";//详情 编辑 锁定/开启
            txtBoxColumn12.ReadOnly = true;
            txtBoxColumn12.Width = 195;
            txtBoxColumn12.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgv_MyCreate_UserList.Columns.Add(txtBoxColumn12);
        }


        /// <summary>
        /// Puts the placeholder text back when the box is left empty. tbSearchContent_Enter removes
        /// it again.
        /// </summary>
        private void tbSearchContent_Leave(object sender, EventArgs e)
        {
            if (tbSearchContent.Text == "")
            {
                tbSearchContent.Text = "请输入关键字";
            }
        }
        private void tbSearchContent_Enter(object sender, EventArgs e)
        {
            if (tbSearchContent.Text == "请输入关键字")
            {
                tbSearchContent.Text = "";
            }
        }

        /// <summary>
        /// 事件绑定——鼠标移动到gridView的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dgv_MyCreate_UserList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A negative ColumnIndex means the row-header area. Any column other than 操作 leaves
            // the cursor as it is.
            if (e.ColumnIndex < 0 || dgv_MyCreate_UserList.Columns[e.ColumnIndex].HeaderText != "操作")
                return;
            // The three bands lie over the words 详情, 编辑 and the lock word, measured in pixels from
            // the cell's left edge. Between the bands the cursor is the default one.
            if (e.X > 2 && e.X < 26)
            {
                this.Cursor = Cursors.Hand;
            }
            else if (e.X > 31 && e.X < 55)
            {
                this.Cursor = Cursors.Hand;
            }
            else if (e.X > 62 && e.X < 85)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

        }
        /// <summary>
        /// 事件绑定——用户点击gridview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void dgv_MyCreate_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A RowIndex of -1 is the header row, so header clicks fall through to the else
            // branch.
            if (e.ColumnIndex >= 0 && dgv_MyCreate_UserList.Columns[e.ColumnIndex].HeaderText == "操作" && e.RowIndex > -1)
            {
                // The id is read from the EIMSID cell. A value that does not convert becomes -1.
                long userID = Shove._Convert.StrToLong(dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1);
                if (e.X > 2 && e.X < 26)
                {
                    // The details band opens UC_BaseInfo with false; the edit band below passes
                    // true. Otherwise the two dialogs are the same.
                    UC_BaseInfo ucBaseInfo = new UC_BaseInfo(userID, false, _frmAppDesk, this);
                    SolteVex.SystemForms.UserSettingControl.FrmUserDialoag FrmUserDialoag = new SystemForms.UserSettingControl.FrmUserDialoag();
                    FrmUserDialoag.labTitle.Text = "用户资料详情";
                    FrmUserDialoag.Height = 510;
                    FrmUserDialoag.Width = 480;
                    FrmUserDialoag.p_container.Controls.Add(ucBaseInfo);
                    ucBaseInfo.Dock = DockStyle.Fill;
                    FrmUserDialoag.ShowDialog();
                    // The cursor is reset after the modal dialog closes, because the hand cursor
                    // set on mouse-move would otherwise stay.
                    Cursor = Cursors.Default;

                }
                else if (e.X > 31 && e.X < 55)
                {
                    UC_BaseInfo ucBaseInfo = new UC_BaseInfo(userID, true, _frmAppDesk, this);
                    SolteVex.SystemForms.UserSettingControl.FrmUserDialoag FrmUserDialoag = new SystemForms.UserSettingControl.FrmUserDialoag();
                    FrmUserDialoag.labTitle.Text = "用户资料详情";
                    FrmUserDialoag.Height = 510;
                    FrmUserDialoag.Width = 480;
                    FrmUserDialoag.p_container.Controls.Add(ucBaseInfo);
                    ucBaseInfo.Dock = DockStyle.Fill;
                    FrmUserDialoag.ShowDialog();
                    Cursor = Cursors.Default;
                }
                else if (e.X > 62 && e.X < 85)
                {
                    // isLock is true when login is currently allowed. Passing !isLock flips the
                    // state: an allowed user is sent false, a locked user true.
                    bool isLock = dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["property"].Value.ToString() == "1";

                    string errMsg = String.Empty;
                    // A negative result is treated as failure. The error text filled into errMsg
                    // is shown, and the grid is not reloaded.
                    if (PublicValue.messageLogics.edit_user_info_by_id(userID, !isLock, ref errMsg) < 0)
                    {
                        ShoveMessageBox msg = new ShoveMessageBox("修改用户状态失败。\n" + errMsg, "操作失败!", MessageBoxButtons.OK);
                        msg.ShowDialog();
                        return;
                    }
                    // After a successful toggle the list reloads from the first page, not from the
                    // page the user was on.
                    BindMyCreateUserList(0);
                }
            }
            else
            {
                try
                {
                    // Flips the value of the cell named 选定. Any exception, such as a RowIndex of
                    // -1 from a header click, is ignored.
                    dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["选定"].Value = !Shove._Convert.StrToBool(dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// 事件绑定——搜索按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSearch_Click(object sender, EventArgs e)
        {
            // A new search always starts at the first page, because the page count can change.
            BindMyCreateUserList(0);
        }

        private void bt_CreateEIMSID_Click(object sender, EventArgs e)
        {
            // _frmDeskUserSetting is only set by the first constructor; the second sets
            // _frmDeskSystemSetting, and the new page is shown in that form.
            if (_frmDeskUserSetting == null)
            {
                _frmDeskSystemSetting.DisplayPanel(new UC_AddUser(_frmDeskSystemSetting, _frmAppDesk));
                return;
            }
            UC_AddUser ucAddUser = new UC_AddUser(_frmDeskUserSetting,_frmAppDesk);
            _frmDeskUserSetting.DisplayPanel(ucAddUser);
        }
        private void btnGo_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no page is chosen. Otherwise it is the zero-based page
            // number.
            if (comboBox_pageNumList.SelectedIndex<0)
            {
                ShoveMessageBox msg = new ShoveMessageBox("请选择转到的页数", "系统提示!", MessageBoxButtons.OK);
                msg.ShowDialog();
                return;
            }
            try
            {
                this.BindMyCreateUserList(comboBox_pageNumList.SelectedIndex);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 选项改变的时候清空文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_search_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the search field clears the keyword, so text typed for one field is not
            // searched in another.
            this.tbSearchContent.Clear();
        }
        /// <summary>
        /// 响应窗口大小改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_MyCreate_UserList_Resize(object sender, EventArgs e)
        {
            // The maximized main form gets Fill and the normal one gets AllCells. A minimized
            // window leaves the mode unchanged.
            if (_frmAppDesk != null)
                if (_frmAppDesk.WindowState == FormWindowState.Maximized)
                {
                    dgv_MyCreate_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                }
                else if (_frmAppDesk.WindowState == FormWindowState.Normal)
                {
                    dgv_MyCreate_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                }
        }
        /// <summary>
        /// 双击弹出详情窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgv_MyCreate_UserList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Double-clicks on the header row are ignored.
            if (e.RowIndex < 0)
                return;
            long userID = Shove._Convert.StrToLong(dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1);
            // Opens the same dialog as the details band, with false as the second argument.
            UC_BaseInfo ucBaseInfo = new UC_BaseInfo(userID, false, _frmAppDesk, this);
            SolteVex.SystemForms.UserSettingControl.FrmUserDialoag FrmUserDialoag = new SystemForms.UserSettingControl.FrmUserDialoag();
            FrmUserDialoag.labTitle.Text = "用户资料详情";
            FrmUserDialoag.Height = 510;
            FrmUserDialoag.Width = 480;
            FrmUserDialoag.p_container.Controls.Add(ucBaseInfo);
            ucBaseInfo.Dock = DockStyle.Fill;
            FrmUserDialoag.ShowDialog();
  
        }

    }
}
