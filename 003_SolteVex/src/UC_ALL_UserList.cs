/*
 * Lists the current site's family users one page at a time in a grid, with a search-mode combo and
 * keyword box, paging labels, a page combo with GO, and a modal detail dialog for a row. Each
 * constructor wires the handlers and loads page 0 through BindUserList, the single reload path
 * used by search, paging and GO. BindUserList rebuilds the grid columns, asks RefReshAllUserList
 * for one page, numbers the rows and adds the action text, then binds the table and refreshes the
 * total label and page combo. The fields nowPage, pageCount and rowsCount carry the paging state
 * between these calls: the fetch writes them back and the paging handlers read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using SolteVex.Properties;
using SolteVex.SystemForms.UserSettingControl;

namespace SolteVex
{
    public partial class UC_ALL_UserList : UserControl
    {
        /// <summary>
        /// Each constructor fills only its own setting-form field. _frmDesk comes from both
        /// constructors and goes to the Resize handler and the detail dialogs.
        /// </summary>
        private FrmDeskUserSetting _frmDeskUserSetting;
        private FrmApplicationDesk _frmDesk;
        private FrmDeskSystemSetting _frmDeskSystemSetting;
        /// <summary>
        /// Zero-based page currently shown; it is set by BindUserList and may be rewritten by the
        /// fetch through ref.
        /// </summary>
        private int nowPage=0;
        /// <summary>
        /// pageCount and rowsCount receive the fetch's out values on every load.
        /// </summary>
        private int pageCount;
        private long rowsCount;
        /// <summary>
        /// Page size sent to the fetch, also used for numbering rows.
        /// </summary>
        private int pageRowsCount = 15;
        /// <summary>
        /// Table for the page on screen, or null when the fetch returned none.
        /// </summary>
        private DataTable dtUserList;

        public UC_ALL_UserList(FrmDeskUserSetting frm, FrmApplicationDesk frmDesk)
        {
            InitializeComponent();

            // These texts are matched as strings in RefReshAllUserList. 全部 has no case there, so
            // it searches without a condition.
            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this._frmDeskUserSetting = frm;
            this._frmDesk = frmDesk;
            // Set before SelectedIndexChanged is hooked, so the designer's placeholder keyword
            // survives; under 全部 it does not filter.
            this.comboBox_search.SelectedIndex = 0;

            // Double-click and Resize are hooked in InitializeComponent; hooking them here too
            // would run each handler twice.
            this.dgv_AllUserList_UserList.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseMove);
            this.dgv_AllUserList_UserList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseClick);
            bt_AllUserList_Search.HandleClick += new EventHandler<EventArgs>(this.bt_AllUserList_Search_Click);
            lb_UserList_First.Click += new EventHandler(pageChange);
            lb_UserList_Last.Click += new EventHandler(pageChange);
            lb_UserList_Next.Click += new EventHandler(pageChange);
            lb_UserList_Prev.Click += new EventHandler(pageChange);
            this.btnGo.Click += new EventHandler(btnGo_Click);
            this.comboBox_search.SelectedIndexChanged += new EventHandler(comboBox_search_SelectedIndexChanged);

            // The first page is fetched inside the constructor, so a fetch error dialog can appear
            // before the control is shown.
            BindUserList(0);
        }

        /// <summary>
        /// Same setup as the constructor above, except that the system-setting form is kept instead
        /// of the user-setting form.
        /// </summary>
        public UC_ALL_UserList(FrmDeskSystemSetting frm, FrmApplicationDesk frmDesk)
        {
            InitializeComponent();

            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this._frmDeskSystemSetting = frm;
            this._frmDesk = frmDesk;
            this.comboBox_search.SelectedIndex = 0;

            this.dgv_AllUserList_UserList.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseMove);
            this.dgv_AllUserList_UserList.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseClick);
            bt_AllUserList_Search.HandleClick += new EventHandler<EventArgs>(this.bt_AllUserList_Search_Click);
            lb_UserList_First.Click += new EventHandler(pageChange);
            lb_UserList_Last.Click += new EventHandler(pageChange);
            lb_UserList_Next.Click += new EventHandler(pageChange);
            lb_UserList_Prev.Click += new EventHandler(pageChange);
            this.btnGo.Click += new EventHandler(btnGo_Click);
            this.comboBox_search.SelectedIndexChanged += new EventHandler(comboBox_search_SelectedIndexChanged);

            BindUserList(0);
        }

        /// <summary>
        /// Reloads the zero-based page pageNum. Columns and the page combo are reset first, so on
        /// the early returns the grid shows only its fresh, empty columns.
        /// </summary>
        private void BindUserList(int pageNum)
        {
            const string Options = "详情";
            InitGridViewColumn();
            comboBox_pageNumList.Items.Clear();

            // nowPage must hold the target page before the fetch, which takes it by ref.
            nowPage = pageNum;
            // False means the fetch failed and left dtUserList null, so this binds nothing and the
            // grid stays empty.
            if (RefReshAllUserList() == false)
            {
                lb_UserList_Total.Text = "共0页 0条记录";
                dgv_AllUserList_UserList.DataSource = dtUserList;
                return;
            }
            // Unbinds the grid while the table gets its extra columns and values. If the null
            // check below returns, the grid stays unbound.
            dgv_AllUserList_UserList.DataSource = null;
            lb_UserList_Total.Text = "共0页 0条记录";
            // Reached when the fetch succeeded without a table: nothing is shown and the label
            // reads zero.
            if (dtUserList == null)
            {
                return;
            }
            // On page 0, rows are numbered 1 to 15; on page 3, numbering starts at 3 * 15 + 1 =
            // 46.
            int dtindex = nowPage * pageRowsCount + 1;
            // All three extra columns are added together, so checking for options alone is enough
            // to avoid adding them twice.
            if (!dtUserList.Columns.Contains("options"))
            {
                dtUserList.Columns.Add(new DataColumn("options", typeof(string)));
                dtUserList.Columns.Add(new DataColumn("index", typeof(int)));
                dtUserList.Columns.Add(new DataColumn("select", typeof(bool)));
            }
            foreach (DataRow dr in dtUserList.Rows)
            {
                dr["select"] = false;
                dr["index"] = dtindex;
                dr["options"] = Options;
                dtindex++;
            }
            dgv_AllUserList_UserList.DataSource = dtUserList; // bound once 序号 and 操作 are filled: Mono's grid binds a column only to the columns the table has then

            // For pageCount 2 and rowsCount 17, this shows "共2页 17条记录".
            lb_UserList_Total.Text = "共" + this.pageCount.ToString() + "页 " + rowsCount.ToString() + "条记录";
            //指定跳转到具体的那一页
            for (int i = 1; i <= this.pageCount; i++)
            {
                // Entry i sits at index i - 1, which is why GO can pass the selected index
                // straight to BindUserList as the page.
                comboBox_pageNumList.Items.Add(i.ToString());
            }
            try
            {
                // Throws when nowPage is outside the items, for instance when no pages were
                // returned; the empty catch leaves the combo unselected.
                comboBox_pageNumList.SelectedIndex = nowPage;
            }
            catch { }

        }
        private bool RefReshAllUserList()
        {
            // Builds a filter condition from the search mode, fetches the page and rewrites the
            // date cells. It returns false only for a null table with an error message, after
            // telling the user.
            string strErrorMsg=string.Empty;
            string conne = string.Empty;
            // Only the emptiness test trims the keyword; the condition uses the text as typed.
            if (comboBox_search.SelectedIndex >= 0 && !string.IsNullOrEmpty(tb_AllUserList_SearchContent.Text.Trim()))
            {
                switch (this.comboBox_search.Text)
                {
                    case "犀牛云账号":
                         // Text that is not a number becomes 0, so "x1" filters on " id=0".
                         conne = " id=" + Shove._Convert.StrToLong(tb_AllUserList_SearchContent.Text, 0L).ToString();
                        break;
                    case "用户名":
                        // LOCATE returns the 1-based position of the escaped keyword in the
                        // column, or 0 when it is absent, so != 0 keeps rows whose name contains
                        // it. The backticks quote the column name.
                        conne = " LOCATE('" + EscapeSqlText(tb_AllUserList_SearchContent.Text) + "',`name`) != 0";
                        break;
                    case "公司名称":
                        conne = " LOCATE('" + EscapeSqlText(tb_AllUserList_SearchContent.Text) + "',`company_name`) != 0";
                        break;
                }

            }

            // The row count, page count and error text are out parameters, so the call always
            // assigns them. nowPage stays ref and may be changed by the call.
            dtUserList = PublicFunction.Cloud_Get_User_MyFamilyUserList(Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0L), PublicValue.currentLoginedUser.ID, conne,
                pageRowsCount, ref nowPage, out rowsCount, out pageCount, out strErrorMsg);
            if (dtUserList == null)
            {
                // With a message, a generic error dialog is shown instead of the message text, and
                // false is returned. Without a message, the null table counts as an empty success.
                if (!string.IsNullOrEmpty(strErrorMsg))
                {
                    ShoveMessageBox MSg1= new ShoveMessageBox("获取用户列表失败,请联系管理员!", "系统提示!", System.Windows.Forms.MessageBoxButtons.OK, ShoveMessageBoxIcon.Error);
                    MSg1.ShowDialog();
                    return false;
                }
                return true;
            }
            foreach (DataRow dr in dtUserList.Rows)
            {
                // Non-empty date cells are reparsed and stored as yyyy-MM-dd HH:mm. Unparsable
                // values become the fallback passed to StrToDateTime, in that same format.
                if(!string.IsNullOrEmpty(dr["register_time"].ToString()))
                {
                    dr["register_time"] = Shove._Convert.StrToDateTime(dr["register_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
                if (!string.IsNullOrEmpty(dr["last_login_time"].ToString()))
                {
                    dr["last_login_time"] = Shove._Convert.StrToDateTime(dr["last_login_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                }
               
            }
            // Commits the rewritten dates so the rows read as unchanged.
            dtUserList.AcceptChanges();
            return true;
        }
        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling backslashes and then quotes, so
        /// a\b'c becomes a\\b''c.
        /// </summary>
        private static string EscapeSqlText(string text)
        {
            return text.Replace("\\", "\\\\").Replace("'", "''");
        }
        private void InitGridViewColumn()
        {
            // The designer's columns are discarded and the eleven built here take their place.
            // Turning AutoGenerateColumns off keeps the table's own extra columns, such as select,
            // from appearing.
            dgv_AllUserList_UserList.Columns.Clear();
            dgv_AllUserList_UserList.AutoGenerateColumns = false;
            dgv_AllUserList_UserList.AutoSize = true;
            #region 表格列

            DataGridViewTextBoxColumn c1 = new DataGridViewTextBoxColumn();
            c1.HeaderText = "序号";
            c1.DataPropertyName = "index";
            c1.ReadOnly = true;
            c1.Width = 35;
            dgv_AllUserList_UserList.Columns.Add(c1);

            DataGridViewTextBoxColumn c2 = new DataGridViewTextBoxColumn();
            c2.HeaderText = "犀牛云账号";
            // The detail handlers read the account id through the column name EIMSID.
            c2.Name = "EIMSID";
            c2.DataPropertyName = "id";
            c2.ReadOnly = true;
            c2.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(c2);

            DataGridViewTextBoxColumn c4 = new DataGridViewTextBoxColumn();
            c4.HeaderText = "用户名";
            c4.DataPropertyName = "name";
            c4.ReadOnly = true;
            c4.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(c4);
            DataGridViewTextBoxColumn c7 = new DataGridViewTextBoxColumn();
            c7.HeaderText = "创建者";
            c7.DataPropertyName = "creater_id";
            c7.ReadOnly = true;
            c7.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(c7);

            DataGridViewTextBoxColumn c8 = new DataGridViewTextBoxColumn();
            c8.HeaderText = "注册时间";
            c8.DataPropertyName = "register_time";
            c8.ReadOnly = true;
            c8.Width = 105;
            dgv_AllUserList_UserList.Columns.Add(c8);

            DataGridViewTextBoxColumn c9 = new DataGridViewTextBoxColumn();
            c9.HeaderText = "登录次数";
            c9.DataPropertyName = "login_count";
            c9.ReadOnly = true;
            c9.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(c9);

            DataGridViewTextBoxColumn c10 = new DataGridViewTextBoxColumn();
            c10.HeaderText = "最近登录时间";
            c10.DataPropertyName = "last_login_time";
            c10.ReadOnly = true;
            c10.Width = 105;
            dgv_AllUserList_UserList.Columns.Add(c10);
            DataGridViewTextBoxColumn c11 = new DataGridViewTextBoxColumn();
            // Sizes to the company names, so Width is just the initial value.
            c11.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            c11.HeaderText = "所属公司";
            c11.DataPropertyName = "company_name";
            c11.ReadOnly = true;
            c11.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(c11);
            DataGridViewTextBoxColumn c12 = new DataGridViewTextBoxColumn();
            c12.HeaderText = "创建犀牛云账号数";
            c12.DataPropertyName = "count_create_user";
            c12.ReadOnly = true;
            c12.Width = 100;
            dgv_AllUserList_UserList.Columns.Add(c12);
            DataGridViewTextBoxColumn c13 = new DataGridViewTextBoxColumn();
            c13.Name = "count_create_site";
            c13.HeaderText = "创建站点数";
            c13.DataPropertyName = "count_create_site";
            c13.ReadOnly = true;
            c13.Width = 75;  
            dgv_AllUserList_UserList.Columns.Add(c13);
            DataGridViewTextBoxColumn c14 = new DataGridViewTextBoxColumn();
            // Resize looks this column up by the name options, and the mouse handlers by the
            // header 操作, so renaming either breaks that link.
            c14.Name = "options";
            c14.HeaderText = "操作";
            c14.DataPropertyName = "options";
            c14.ReadOnly = true;
            c14.Width = 40;
            dgv_AllUserList_UserList.Columns.Add(c14);
             
            #endregion
        }
        /// <summary>
		/// 转页
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void pageChange(object sender, EventArgs e)
		{
			// Dispatches on the Tag set in the designer. next with nowPage 4 of pageCount 5
			// returns without reloading, as does prev on page 0, while first and last always
			// reload.
			switch (((Label)sender).Tag.ToString())
			{
				case "next"://下一页
					if (this.nowPage + 1 > this.pageCount - 1)
					{
						return;
					}
					this.BindUserList(this.nowPage + 1);
					break;
				case "prev": //上一页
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
        private void dgv_AllUserList_UserList_CellMouseMove(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
        {

            // Ignores every column except the action column, which is identified by its header
            // text.
            if (e.ColumnIndex < 0 || dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText != "操作")
            {
                return;
            }
            // e.X is measured from the cell's left edge, and 3 to 25 pixels is the band that
            // counts as the link. The cursor is set on this control.
            if (e.X > 2 && e.X < 26)
            {
                this.Cursor = Cursors.Hand;
                return;

            }
            this.Cursor = Cursors.Default;

        }

        private void dgv_AllUserList_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {          
            
            // Only a data-row click inside the action column's link band opens the dialog; other
            // clicks try to toggle a 选定 cell.
            if (e.ColumnIndex > -1 && dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作" && e.RowIndex > -1)
            {
                if (e.X > 2 && e.X < 26)
                {
                    // An id cell that is not a number gives -1.
                    UC_BaseInfo userControl = new UC_BaseInfo(Shove._Convert.StrToLong(dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1L), false, _frmDesk, null);
                    FrmUserDialoag userdialog = new FrmUserDialoag();
                    userdialog.labTitle.Text = "用户资料详情";
                    userdialog.Height = 510;
                    userdialog.Width = 480;
                    userdialog.p_container.Controls.Add(userControl);
                    userControl.Dock = DockStyle.Fill;
                    // The dialog is modal: this handler resumes only after the 480 by 510 dialog
                    // closes.
                    userdialog.ShowDialog();
                }
            }
            else
            {
                try
                {
                    // Unparsable values read as true and so become false; any exception from the
                    // cell access is swallowed.
                    dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value = !(Shove._Convert.StrToBool(dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true));

                }
                catch
                { }          
            }
        }
        private void bt_AllUserList_Search_Click(object sender, EventArgs e)
        {
            // Searching always starts at page 0 because the new filter may have fewer pages.
            this.BindUserList(0);
        }
        //跳转
        private void btnGo_Click(object sender, EventArgs e)
        {
            // Prompts when the combo has no selection, which is the case after a load with no
            // pages.
            if (this.comboBox_pageNumList.SelectedIndex < 0)
            {
                ShoveMessageBox msg1= new ShoveMessageBox("请选择转到的页数","系统提示!",MessageBoxButtons.OK);
                msg1.ShowDialog();
                return;
            }
            try
            {
                // The selected index doubles as the zero-based page; errors are ignored.
                this.BindUserList(comboBox_pageNumList.SelectedIndex);
            }
            catch
            {
            }
        }

        private void comboBox_search_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Drops the old keyword so it is not reused under a different search mode.
            this.tb_AllUserList_SearchContent.Clear();
        }

        private void UC_ALL_UserList_Resize(object sender, EventArgs e)
        {
            // Skips resizes that happen before a constructor stores _frmDesk.
            if (this._frmDesk != null)
            {
                if (this._frmDesk.WindowState == FormWindowState.Maximized)
                {
                    // Maximized: the action column fills the leftover width. Normal: all columns
                    // size to their cells. Minimized: no change. A reload recreates the columns,
                    // so Fill holds only until then.
                    this.dgv_AllUserList_UserList.Columns["options"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                else if (this._frmDesk.WindowState == FormWindowState.Normal)
                {
                    this.dgv_AllUserList_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                }            
            }
        }

        private void dgv_AllUserList_UserList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header-row double-clicks are ignored; any data cell opens the user's detail dialog.
            if (e.RowIndex < 0)
            {
                return;
            }
            var userControl = new UC_BaseInfo(Shove._Convert.StrToLong(dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1L), false, _frmDesk, null);
            FrmUserDialoag userdialog = new FrmUserDialoag();
            userdialog.labTitle.Text = "用户资料详情";
            userdialog.Height = 510;
            userdialog.Width = 480;
            userdialog.p_container.Controls.Add(userControl);
            userControl.Dock = DockStyle.Fill;
            userdialog.ShowDialog();
        }

    }
}
