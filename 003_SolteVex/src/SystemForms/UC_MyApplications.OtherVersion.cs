/*
 * Shows the logged-in user's applications from the local t_applications table as a paged grid, two
 * rows per page. The constructor wires the grid mouse events, the four paging labels and the GO
 * button, then binds page 0. Every navigation path ends in BindMyAppList, which rebuilds the grid
 * columns, stores the requested zero-based page in m_currentPage and calls RefReshAllUserList.
 * That method recounts all of the user's rows to derive the page count, fetches only the requested
 * page with SQLite LIMIT, and adds display-text columns. BindMyAppList then binds the table and
 * refills the total label and the page combo box from the counters.
 */
using SolteVex.MessageClient;
using System;
using System.Windows.Forms;
using System.Data;
using SolteVex.SystemForms.ExternalAccess;
using Shove.Database;

namespace SolteVex.SystemForms
{
    public partial class UC_MyApplications : UserControl
    {
        /// <summary>
        /// 应用状态
        /// </summary>
        public enum AppState
        {
            /// <summary>
            /// The numeric values match the State codes that RefReshAllUserList turns into text,
            /// but that switch compares string literals instead of using this enum, so both must
            /// change together.
            /// </summary>
            审核中 = 0,
            正常 = 1,
            暂停 = 2,
            已删除 = 3,
        }

        /// <summary>
        /// 父窗体
        /// </summary>
        FrmDeskAppShop _frmDeskAppShop = null;
        /// <summary>
        /// Rows per page; used both as the LIMIT count and as the divisor for the page count, and
        /// raised to 1 in RefReshAllUserList if it is ever below 1.
        /// </summary>
        int m_OncePageRowsCount = 2;// 单页内容数量
        int m_AllRowsCount = 0;//所有内容数量
        /// <summary>
        /// Zero-based index of the page on screen; set by BindMyAppList before the query so the
        /// offset uses it, and read by pageChange for the next and prev bounds.
        /// </summary>
        int m_currentPage;// 当前页
        /// <summary>
        /// Ceiling of m_AllRowsCount divided by m_OncePageRowsCount; keeps its previous value when
        /// the count query returns null.
        /// </summary>
        int m_AllPageCount;// 总页数

        /// <summary>
        /// Rows of the current page plus four added text columns; becomes the grid's DataSource
        /// after each bind.
        /// </summary>
        System.Data.DataTable dtUserList = null;
        public UC_MyApplications(FrmDeskAppShop frm)
        {
            // Must run first, because the handlers below attach to controls it creates.
            InitializeComponent();

            this._frmDeskAppShop = frm;

            dgv_AllUserList_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseMove);
            dgv_AllUserList_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_AllUserList_UserList_CellMouseClick);

            lb_UserList_First.Click += new EventHandler(pageChange);
            lb_UserList_Last.Click += new EventHandler(pageChange);
            lb_UserList_Next.Click += new EventHandler(pageChange);
            lb_UserList_Prev.Click += new EventHandler(pageChange);
            btnGo.Click += new EventHandler(btnGo_Click);

            // Loads the first page during construction, which reads
            // PublicValue.currentLoginedUser, so a logged-in user must already be set.
            BindMyAppList(0);
        }

        /// <summary>
        /// 转到
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnGo_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no page is chosen, for example when no rows have loaded and
            // the combo is empty.
            if (comboBox_pageNumList.SelectedIndex < 0)
            {
                ShoveMessageBox messageBox = new ShoveMessageBox("请选择转到的页数", "系统提示!", MessageBoxButtons.OK);
                messageBox.ShowDialog();
                return;
            }

            try
            {
                // The combo items are page numbers 1..N in order, so the zero-based SelectedIndex
                // is already the page index: choosing item "3" binds page 2. Any exception from
                // the reload is swallowed and the grid keeps whatever state it reached.
                BindMyAppList(comboBox_pageNumList.SelectedIndex);
            }
            catch
            { }
        }

        /// <summary>
        /// 控件光标移动的过程中触发。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgv_AllUserList_UserList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A negative ColumnIndex comes from the row header area; only the column headed 操作
            // changes the cursor.
            if (e.ColumnIndex < 0 || dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText != "操作")
                return;

            // e.X is relative to the cell, so the hand cursor shows only between 3 and 25 pixels
            // into the 操作 cell.
            if (e.X > 2 && e.X < 26)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// dgv单元格的单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dgv_AllUserList_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Uses the same header test and 3 to 25 pixel strip as the mouse-move handler.
            if (e.ColumnIndex >= 0 && dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作")
            {
                if (e.X > 2 && e.X < 26)
                {
                }
            }
            else
            {
                try
                {
                    // Flips the bool in the row's 选定 cell, parsing its text with true as the
                    // fallback. Any exception, such as RowIndex -1 for a header click or a null
                    // cell value, is swallowed and the click does nothing.
                    dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value =
                        !Shove._Convert.StrToBool(dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true);
                }
                catch
                { }
            }

        }

        /// <summary>
        /// 分页控件，点击上一页，下一页，首页，末页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void pageChange(object sender, EventArgs e)
        {
            // The Tag strings first, prev, next and last are set on the four paging labels in
            // InitializeComponent; only those labels are wired to this handler, so the cast to
            // Label holds.
            string clickStr = ((Label)sender).Tag.ToString();
            switch (clickStr)
            {
                case "next":
                    // Next stops at the last index: with 3 pages and m_currentPage 2, 3 > 2 and
                    // nothing happens.
                    if (m_currentPage + 1 > m_AllPageCount - 1)
                    {
                        return;
                    }
                    BindMyAppList(m_currentPage + 1);
                    break;

                case "prev":
                    // Prev does nothing on page 0.
                    if (m_currentPage < 1)
                    {
                        return;
                    }
                    BindMyAppList(m_currentPage - 1);
                    break;

                case "first":
                    BindMyAppList(0);
                    break;

                case "last":
                    // The last page index is one less than the count: 3 pages bind index 2.
                    BindMyAppList(m_AllPageCount - 1);

                    break;

            }

        }

        /// <summary>
        /// 绑定我发布的应用列表
        /// </summary>
        /// <param name="pageNum"></param>
        private void BindMyAppList(int pageNum)
        {
            // Columns are rebuilt on every bind, replacing whatever the grid had, before the new
            // table is attached.
            InitGridViewColumn();
            comboBox_pageNumList.Items.Clear();


            // Stored before the refresh because RefReshAllUserList computes the LIMIT offset from
            // it.
            m_currentPage = pageNum;

            if (!RefReshAllUserList())
            {
                lb_UserList_Total.Text = "共0页 0条记录";
                dgv_AllUserList_UserList.DataSource = dtUserList;
            }
            else
            {
                dgv_AllUserList_UserList.DataSource = dtUserList;

                // Reset first so an empty page shows zero totals; the real totals are written only
                // when the page has rows.
                lb_UserList_Total.Text = "共0页 0条记录";
                if (dtUserList == null || dtUserList.Rows.Count <= 0)
                    return;

                lb_UserList_Total.Text = "共" + m_AllPageCount.ToString() + "页 " +
                                    m_AllRowsCount.ToString() + "条记录";

                // One combo item per page, labelled 1 through m_AllPageCount.
                for (int ii = 1; ii <= m_AllPageCount; ii++)
                    comboBox_pageNumList.Items.Add(ii.ToString());

                try
                {
                    // Selects the current page; if the index is outside the refilled list the
                    // exception is swallowed and no item is selected.
                    comboBox_pageNumList.SelectedIndex = m_currentPage;
                }
                catch
                {
                }

            }
        }

        bool RefReshAllUserList()
        {
            string strSql = "";
            // Falls back to -1 when the user ID does not parse as a long.
            long eimsId = Shove._Convert.StrToLong(PublicValue.currentLoginedUser.ID.ToString(), -1);

            strSql = string.Format("select id from t_applications where EimsId = {0}",
                                       eimsId);
            // Selects only ids, to count every application of this user; the row count drives the
            // page totals.
            System.Data.DataTable dtAllUser = SQLiteHelper.GetDataTable(strSql);

            if (dtAllUser != null)
            {
                if (m_OncePageRowsCount < 1)
                    m_OncePageRowsCount = 1;

                m_AllRowsCount = dtAllUser.Rows.Count;
                // Ceiling division: 5 rows at 2 per page give 5 / 2 = 2 with remainder 1, so 3
                // pages.
                m_AllPageCount = m_AllRowsCount / m_OncePageRowsCount;
                if (m_AllRowsCount % m_OncePageRowsCount > 0)
                {
                    m_AllPageCount = m_AllPageCount + 1;
                }
            }

            // SQLite LIMIT offset,count: page index 1 at 2 rows per page becomes limit 2,2,
            // returning the third and fourth rows.
            strSql = string.Format("select * from t_applications where EimsId = {0} limit {1},{2}",
                                       eimsId, m_currentPage * m_OncePageRowsCount,
                                       m_OncePageRowsCount);
            dtUserList = SQLiteHelper.GetDataTable(strSql);
            // With no table there is nothing to add columns to, so it returns before the text
            // columns are created.
            if (dtUserList == null) return true;

            // String columns filled per row below; InitGridViewColumn binds the grid to these
            // names instead of the raw id and state columns.
            dtUserList.Columns.Add("TypeIdText");
            dtUserList.Columns.Add("StateText");
            dtUserList.Columns.Add("IndustryIdText");
            dtUserList.Columns.Add("IndustryDetailIdText");

            //添加状态，分类，行业的显示文本
            if (dtUserList != null && dtUserList.Rows.Count > 0)
            {
                foreach (DataRow item in dtUserList.Rows)
                {
                    if (item["State"] != null)
                    {
                        // A DBNull State gives an empty string, which matches no case and leaves
                        // StateText empty, as does any code outside 0 to 3.
                        switch (item["State"].ToString())
                        {
                            case "0":
                                item["StateText"] = "审核中";
                                break;
                            case "1":
                                item["StateText"] = "正常";
                                break;
                            case "2":
                                item["StateText"] = "暂停";
                                break;
                            case "3":
                                item["StateText"] = "已删除";
                                break;
                            default:
                                break;
                        }
                    }

                    if (item["TypeId"] != null)
                    {
                        // Type and industry ids become names through static lookups on
                        // FrmDeskAppShop; text that does not parse as a long is passed as -9.
                        item["TypeIdText"] = FrmDeskAppShop.GetAppTypeNameByAppTypeId(Shove._Convert.StrToLong(item["TypeId"].ToString(), -9));
                    }
                    if (item["IndustryId"] != null)
                    {
                        item["IndustryIdText"] = FrmDeskAppShop.GetIndustryNameByIndustryId(Shove._Convert.StrToLong(item["IndustryId"].ToString(), -9));
                    }
                    if (item["IndustryDetailId"] != null)
                    {
                        // The detail-industry text is the fixed 全部 for every row, whatever the
                        // stored id.
                        item["IndustryDetailIdText"] = "全部";
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// 初始化应用列表的列
        /// </summary>
        private void InitGridViewColumn()
        {
            // Clears all columns, including the designer-built ones, and turns off auto-generation
            // so only the columns added here appear, each bound by DataPropertyName to a column of
            // dtUserList.
            dgv_AllUserList_UserList.Columns.Clear();
            dgv_AllUserList_UserList.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn dgvtxtColIndex = new DataGridViewTextBoxColumn();
            dgvtxtColIndex.HeaderText = "序号";
            dgvtxtColIndex.DataPropertyName = "index";
            dgvtxtColIndex.ReadOnly = true;
            dgvtxtColIndex.Width = 40;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColIndex);

            DataGridViewTextBoxColumn dgvtxtColUnifyId = new DataGridViewTextBoxColumn();
            dgvtxtColUnifyId.HeaderText = "应用编号";
            // This is the only column given a Name, so it is the only one reachable by name
            // through Columns or Cells.
            dgvtxtColUnifyId.Name = "UnifyId";
            dgvtxtColUnifyId.DataPropertyName = "UnifyId";
            dgvtxtColUnifyId.ReadOnly = true;
            dgvtxtColUnifyId.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColUnifyId);

            DataGridViewTextBoxColumn dgvtxtCol_Name = new DataGridViewTextBoxColumn();
            dgvtxtCol_Name.HeaderText = "应用名称";
            dgvtxtCol_Name.DataPropertyName = "Name";
            dgvtxtCol_Name.ReadOnly = true;
            dgvtxtCol_Name.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtCol_Name);

            DataGridViewTextBoxColumn dgvtxtColUserPhone = new DataGridViewTextBoxColumn();
            dgvtxtColUserPhone.HeaderText = "所属分类";
            dgvtxtColUserPhone.DataPropertyName = "TypeIdText";
            dgvtxtColUserPhone.ReadOnly = true;
            dgvtxtColUserPhone.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColUserPhone);

            DataGridViewTextBoxColumn dgvtxtColUserOffices = new DataGridViewTextBoxColumn();
            dgvtxtColUserOffices.HeaderText = "所属一级行业";
            dgvtxtColUserOffices.DataPropertyName = "IndustryIdText";
            dgvtxtColUserOffices.ReadOnly = true;
            dgvtxtColUserOffices.Width = 85;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColUserOffices);

            DataGridViewTextBoxColumn dgvtxtColIDcard = new DataGridViewTextBoxColumn();
            dgvtxtColIDcard.HeaderText = "所属明细行业 ";
            dgvtxtColIDcard.DataPropertyName = "IndustryDetailIdText";
            dgvtxtColIDcard.ReadOnly = true;
            dgvtxtColIDcard.Width = 85;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColIDcard);


            // Price and PriceUnit are bound straight from the table, while the category, industry
            // and state columns read the text columns added in RefReshAllUserList.
            DataGridViewTextBoxColumn dgvtxtColState = new DataGridViewTextBoxColumn();
            dgvtxtColState.HeaderText = "价格";
            dgvtxtColState.DataPropertyName = "Price";
            dgvtxtColState.ReadOnly = true;
            dgvtxtColState.Width = 60;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColState);

            DataGridViewTextBoxColumn dgvtxtColStatePriceUnit = new DataGridViewTextBoxColumn();
            dgvtxtColStatePriceUnit.HeaderText = "单位(元/)";
            dgvtxtColStatePriceUnit.DataPropertyName = "PriceUnit";
            dgvtxtColStatePriceUnit.ReadOnly = true;
            dgvtxtColStatePriceUnit.Width = 70;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColStatePriceUnit);

            DataGridViewTextBoxColumn dgvtxtColStateText = new DataGridViewTextBoxColumn();
            dgvtxtColStateText.HeaderText = " 应用状态";
            dgvtxtColStateText.DataPropertyName = "StateText";
            dgvtxtColStateText.ReadOnly = true;
            dgvtxtColStateText.Width = 85;
            dgv_AllUserList_UserList.Columns.Add(dgvtxtColStateText);
        }
    }
}
