/*
 * Lists the logged-in user's applications from the local t_applications table in a grid, two rows
 * per page, with first, previous, next, last and go-to navigation. The constructor builds the
 * controls, hooks the paging labels, GO button and grid mouse events, then shows page 0. Each
 * navigation handler calls BindMyAppList with a zero-based page index; it rebuilds the grid
 * columns, records the index in m_currentPage and calls RefReshAllUserList. That method recounts
 * the user's rows into m_AllRowsCount and m_AllPageCount, loads just that page and adds readable
 * text columns. BindMyAppList then binds the table and refreshes the total label and page list.
 */
using SolteVex.MessageClient;
namespace SolteVex.SystemForms
{
    using Shove;
    using SolteVex;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class UC_MyApplications : UserControl
    {
        /// <summary>
        /// Parent form handed to the constructor; the name lookups in RefReshAllUserList go through
        /// static FrmDeskAppShop methods rather than this instance.
        /// </summary>
        private FrmDeskAppShop _frmDeskAppShop;
        /// <summary>
        /// Page count from the last successful count query; zero until one succeeds, and the upper
        /// bound for next and last.
        /// </summary>
        private int m_AllPageCount;
        private int m_AllRowsCount;
        /// <summary>
        /// Zero-based page index; page 0 is the first page.
        /// </summary>
        private int m_currentPage;
        /// <summary>
        /// Rows per page, used both as the LIMIT size and as the divisor for the page count.
        /// </summary>
        private int m_OncePageRowsCount = 2;
        /// <summary>
        /// Table for the page on screen, which becomes the grid's DataSource.
        /// </summary>
        private DataTable dtUserList;
        private IContainer components;
        private DataGridView dgv_AllUserList_UserList;
        private Panel pl_UserList_pagePrecss;
        private Button btnGo;
        private ComboBox comboBox_pageNumList;
        private Label lb_UserList_Next;
        private Label lb_UserList_Total;
        private Label lb_UserList_Last;
        private Label lb_UserList_First;
        private Label lb_UserList_Prev;
        private Panel panel24;
        private Label label54;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn17;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn18;
        private DataGridViewTextBoxColumn UserType;
        private DataGridViewTextBoxColumn 创建者犀牛云账号;
        private DataGridViewTextBoxColumn 父ID;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn19;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn22;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn23;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn24;

        public UC_MyApplications(FrmDeskAppShop frm)
        {
            // Has to run before the event hookups, which reference the controls it creates.
            this.InitializeComponent();
            this._frmDeskAppShop = frm;
            this.dgv_AllUserList_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseMove);
            this.dgv_AllUserList_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgv_AllUserList_UserList_CellMouseClick);
            this.lb_UserList_First.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Last.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Next.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Prev.Click += new EventHandler(this.pageChange);
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            // Binds page 0 right away, so constructing the control queries the database for
            // PublicValue.currentLoginedUser, which must already be set.
            this.BindMyAppList(0);
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            // No page chosen gives -1; the user is told to pick one and nothing reloads.
            if (this.comboBox_pageNumList.SelectedIndex < 0)
            {
                new ShoveMessageBox("请选择转到的页数", "系统提示!", MessageBoxButtons.OK).ShowDialog();
            }
            else
            {
                try
                {
                    // Combo items are 1..N in order, so index k is page k: picking "2" loads index
                    // 1. Exceptions from the reload are discarded.
                    this.BindMyAppList(this.comboBox_pageNumList.SelectedIndex);
                }
                catch
                {
                }
            }
        }

        private void dgv_AllUserList_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The column's header text, not its name, decides whether the click counts as an
            // action click.
            if (this.dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作")
            {
                // Clicks between 3 and 25 pixels into the action cell return at once; clicks
                // elsewhere in that column also fall through and change nothing.
                if ((e.X > 2) && (e.X < 0x1a))
                {
                    return;
                }
            }
            else
            {
                try
                {
                    // Any other cell toggles the bool held in the row's 选定 cell, parsing its text
                    // with true as the fallback; any exception, such as RowIndex -1 for a header
                    // click, is ignored.
                    this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value = !_Convert.StrToBool(this.dgv_AllUserList_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true);
                }
                catch
                {
                }
            }
        }

        private void dgv_AllUserList_UserList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only the column headed 操作 affects the cursor; moving over other columns leaves it as
            // it was.
            if (this.dgv_AllUserList_UserList.Columns[e.ColumnIndex].HeaderText == "操作")
            {
                // Hand cursor inside the same 3 to 25 pixel strip the click handler tests, default
                // cursor elsewhere in that cell.
                if ((e.X > 2) && (e.X < 0x1a))
                {
                    base.Cursor = Cursors.Hand;
                }
                else
                {
                    base.Cursor = Cursors.Default;
                }
            }
        }

        public void pageChange(object sender, EventArgs e)
        {
            string str;
            // The Tag values first, prev, next and last are assigned to the four paging labels in
            // InitializeComponent; any other tag falls through the switch and does nothing.
            if ((str = ((Label) sender).Tag.ToString()) != null)
            {
                switch (str)
                {
                    case "next":
                        // Next moves only while a later page exists: with 4 pages at index 3, 3 +
                        // 1 = 4 exceeds 3, so nothing happens.
                        if ((this.m_currentPage + 1) <= (this.m_AllPageCount - 1))
                        {
                            this.BindMyAppList(this.m_currentPage + 1);
                        }
                        break;
                    case "prev":
                        // Prev is ignored on page 0.
                        if (this.m_currentPage >= 1)
                        {
                            this.BindMyAppList(this.m_currentPage - 1);
                        }
                        break;
                    case "first":
                        this.BindMyAppList(0);
                        break;
                    case "last":
                        // The last page index is the count minus one: 4 pages give index 3.
                        this.BindMyAppList(this.m_AllPageCount - 1);
                        break;
                }
            }
        }

        private void BindMyAppList(int pageNum)
        {
            // Columns are rebuilt before binding so the grid always shows the fixed set from
            // InitGridViewColumn.
            this.InitGridViewColumn();
            this.comboBox_pageNumList.Items.Clear();
            // Must be set before RefReshAllUserList, whose page query derives its offset from this
            // field.
            this.m_currentPage = pageNum;
            if (!this.RefReshAllUserList())
            {
                this.lb_UserList_Total.Text = "共0页 0条记录";
                this.dgv_AllUserList_UserList.DataSource = this.dtUserList;
            }
            else
            {
                this.dgv_AllUserList_UserList.DataSource = this.dtUserList;
                // Zero totals are the default; they are replaced only when the loaded page has at
                // least one row, and the combo stays empty otherwise.
                this.lb_UserList_Total.Text = "共0页 0条记录";
                if ((this.dtUserList != null) && (this.dtUserList.Rows.Count > 0))
                {
                    this.lb_UserList_Total.Text = "共" + this.m_AllPageCount.ToString() + "页 " + this.m_AllRowsCount.ToString() + "条记录";
                    // Adds "1" through the page count, so item positions line up with zero-based
                    // page indexes.
                    for (int i = 1; i <= this.m_AllPageCount; i++)
                    {
                        this.comboBox_pageNumList.Items.Add(i.ToString());
                    }
                    try
                    {
                        // An index beyond the refilled list throws, which is caught, leaving
                        // nothing selected.
                        this.comboBox_pageNumList.SelectedIndex = this.m_currentPage;
                    }
                    catch
                    {
                    }
                }
            }
        }

        private bool RefReshAllUserList()
        {
            string cmdText = "";
            // The user's ID text is placed directly into the WHERE clause; this query fetches only
            // ids, to count rows.
            cmdText = string.Format("select id from t_applications where EimsId = {0}", PublicValue.currentLoginedUser.ID.ToString());
            DataTable dataTable = SQLiteHelper.GetDataTable(cmdText);
            if (dataTable != null)
            {
                if (this.m_OncePageRowsCount < 1)
                {
                    this.m_OncePageRowsCount = 1;
                }
                this.m_AllRowsCount = dataTable.Rows.Count;
                // Integer division rounded up: 7 rows at 2 per page give 7 / 2 = 3, plus 1 for the
                // remainder, so 4 pages. If the count table is null, both counters keep their
                // earlier values.
                this.m_AllPageCount = this.m_AllRowsCount / this.m_OncePageRowsCount;
                if ((this.m_AllRowsCount % this.m_OncePageRowsCount) > 0)
                {
                    this.m_AllPageCount++;
                }
            }
            // SQLite LIMIT offset,count with offset m_currentPage * m_OncePageRowsCount: page
            // index 3 at 2 rows reads limit 6,2, the seventh and eighth rows.
            cmdText = string.Format("select * from t_applications where EimsId = {0} limit {1},{2}", PublicValue.currentLoginedUser.ID.ToString(), this.m_currentPage * this.m_OncePageRowsCount, this.m_OncePageRowsCount);
            this.dtUserList = SQLiteHelper.GetDataTable(cmdText);
            // A null table reaches the grid as a null DataSource, and BindMyAppList then shows
            // zero totals.
            if (this.dtUserList == null)
            {
                return true;
            }
            // Text columns filled below and bound by InitGridViewColumn in place of the raw
            // TypeId, State, IndustryId and IndustryDetailId values.
            this.dtUserList.Columns.Add("TypeIdText");
            this.dtUserList.Columns.Add("StateText");
            this.dtUserList.Columns.Add("IndustryIdText");
            this.dtUserList.Columns.Add("IndustryDetailIdText");
            if ((this.dtUserList != null) && (this.dtUserList.Rows.Count > 0))
            {
                foreach (DataRow row in this.dtUserList.Rows)
                {
                    if (row["State"] != null)
                    {
                        string str;
                        // DBNull gives an empty string, so it and any unknown code match no case
                        // and StateText stays empty for that row.
                        if ((str = row["State"].ToString()) != null)
                        {
                            switch (str)
                            {
                                case "0":
                                    row["StateText"] = "审核中";
                                    break;
                                case "1":
                                    row["StateText"] = "正常";
                                    break;
                                case "2":
                                    row["StateText"] = "暂停";
                                    break;
                                case "3":
                                    row["StateText"] = "已删除";
                                    break;
                            }
                        }
                    }
                    if (row["TypeId"] != null)
                    {
                        // Id text that is not a long becomes -9 before the lookup, for both the
                        // type name and the industry name.
                        row["TypeIdText"] = FrmDeskAppShop.GetAppTypeNameByAppTypeId(_Convert.StrToLong(row["TypeId"].ToString(), -9L));
                    }
                    if (row["IndustryId"] != null)
                    {
                        row["IndustryIdText"] = FrmDeskAppShop.GetIndustryNameByIndustryId(_Convert.StrToLong(row["IndustryId"].ToString(), -9L));
                    }
                    if (row["IndustryDetailId"] != null)
                    {
                        // Every row with an IndustryDetailId entry shows 全部, whatever its value.
                        row["IndustryDetailIdText"] = "全部";
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Releases the components container only when called with disposing true, then lets the
        /// base control release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitGridViewColumn()
        {
            this.dgv_AllUserList_UserList.Columns.Clear();
            // With auto-generation off, only the nine columns added here show, each taking its
            // data from the dtUserList column named in its DataPropertyName.
            this.dgv_AllUserList_UserList.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.HeaderText = "序号";
            column.DataPropertyName = "index";
            column.ReadOnly = true;
            column.Width = 40;
            this.dgv_AllUserList_UserList.Columns.Add(column);
            DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
            column2.HeaderText = "应用编号";
            // Only the application-number column gets a Name, so it alone can be looked up by
            // name.
            column2.Name = "UnifyId";
            column2.DataPropertyName = "UnifyId";
            column2.ReadOnly = true;
            column2.Width = 60;
            this.dgv_AllUserList_UserList.Columns.Add(column2);
            DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
            column3.HeaderText = "应用名称";
            column3.DataPropertyName = "Name";
            column3.ReadOnly = true;
            column3.Width = 60;
            this.dgv_AllUserList_UserList.Columns.Add(column3);
            DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
            column5.HeaderText = "所属分类";
            column5.DataPropertyName = "TypeIdText";
            column5.ReadOnly = true;
            column5.Width = 60;
            this.dgv_AllUserList_UserList.Columns.Add(column5);
            DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
            column7.HeaderText = "所属一级行业";
            column7.DataPropertyName = "IndustryIdText";
            column7.ReadOnly = true;
            column7.Width = 0x55;
            this.dgv_AllUserList_UserList.Columns.Add(column7);
            DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
            column9.HeaderText = "所属明细行业 ";
            column9.DataPropertyName = "IndustryDetailIdText";
            column9.ReadOnly = true;
            column9.Width = 0x55;
            this.dgv_AllUserList_UserList.Columns.Add(column9);
            DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
            column11.HeaderText = "价格";
            column11.DataPropertyName = "Price";
            column11.ReadOnly = true;
            column11.Width = 60;
            this.dgv_AllUserList_UserList.Columns.Add(column11);
            DataGridViewTextBoxColumn column12 = new DataGridViewTextBoxColumn();
            column12.HeaderText = "单位(元/天)";
            column12.DataPropertyName = "PriceUnit";
            column12.ReadOnly = true;
            column12.Width = 70;
            this.dgv_AllUserList_UserList.Columns.Add(column12);
            DataGridViewTextBoxColumn column14 = new DataGridViewTextBoxColumn();
            column14.HeaderText = " 应用状态";
            column14.DataPropertyName = "StateText";
            column14.ReadOnly = true;
            column14.Width = 0x55;
            this.dgv_AllUserList_UserList.Columns.Add(column14);
        }

        /// <summary>
        /// Builds the layout: a top-docked title panel, the grid anchored top, left and right with
        /// eleven preset columns, and a bottom-left paging panel holding the four Tag-marked
        /// labels, the total label, the page combo and GO. BeginInit and the SuspendLayout calls
        /// are matched by EndInit and ResumeLayout at the end so the settings apply together. The
        /// preset columns last only until the constructor's first BindMyAppList clears them.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            DataGridViewCellStyle style3 = new DataGridViewCellStyle();
            DataGridViewCellStyle style4 = new DataGridViewCellStyle();
            this.dgv_AllUserList_UserList = new DataGridView();
            this.dataGridViewCheckBoxColumn3 = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn12 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn17 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn18 = new DataGridViewTextBoxColumn();
            this.UserType = new DataGridViewTextBoxColumn();
            this.创建者犀牛云账号 = new DataGridViewTextBoxColumn();
            this.父ID = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn19 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn22 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn23 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn24 = new DataGridViewTextBoxColumn();
            this.pl_UserList_pagePrecss = new Panel();
            this.btnGo = new Button();
            this.comboBox_pageNumList = new ComboBox();
            this.lb_UserList_Next = new Label();
            this.lb_UserList_Total = new Label();
            this.lb_UserList_Last = new Label();
            this.lb_UserList_First = new Label();
            this.lb_UserList_Prev = new Label();
            this.panel24 = new Panel();
            this.label54 = new Label();
            ((ISupportInitialize) this.dgv_AllUserList_UserList).BeginInit();
            this.pl_UserList_pagePrecss.SuspendLayout();
            this.panel24.SuspendLayout();
            base.SuspendLayout();
            this.dgv_AllUserList_UserList.AllowUserToAddRows = false;
            this.dgv_AllUserList_UserList.AllowUserToDeleteRows = false;
            this.dgv_AllUserList_UserList.AllowUserToResizeRows = false;
            this.dgv_AllUserList_UserList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dgv_AllUserList_UserList.BackgroundColor = Color.FromArgb(0xf1, 0xf3, 0xf6);
            this.dgv_AllUserList_UserList.BorderStyle = BorderStyle.None;
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Control;
            style.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.ColumnHeadersDefaultCellStyle = style;
            this.dgv_AllUserList_UserList.ColumnHeadersHeight = 0x19;
            this.dgv_AllUserList_UserList.Columns.AddRange(new DataGridViewColumn[] { this.dataGridViewCheckBoxColumn3, this.dataGridViewTextBoxColumn12, this.dataGridViewTextBoxColumn17, this.dataGridViewTextBoxColumn18, this.UserType, this.创建者犀牛云账号, this.父ID, this.dataGridViewTextBoxColumn19, this.dataGridViewTextBoxColumn22, this.dataGridViewTextBoxColumn23, this.dataGridViewTextBoxColumn24 });
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = SystemColors.Highlight;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.DefaultCellStyle = style2;
            this.dgv_AllUserList_UserList.Location = new Point(15, 0x37);
            this.dgv_AllUserList_UserList.Name = "dgv_AllUserList_UserList";
            style3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style3.BackColor = Color.FromArgb(0xf1, 0xf3, 0xf6);
            style3.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style3.ForeColor = SystemColors.WindowText;
            style3.SelectionBackColor = SystemColors.Highlight;
            style3.SelectionForeColor = SystemColors.HighlightText;
            style3.WrapMode = DataGridViewTriState.True;
            this.dgv_AllUserList_UserList.RowHeadersDefaultCellStyle = style3;
            this.dgv_AllUserList_UserList.RowHeadersVisible = false;
            style4.BackColor = Color.FromArgb(0xf1, 0xf3, 0xf6);
            style4.SelectionBackColor = Color.FromArgb(0xf1, 0xf3, 0xf6);
            style4.SelectionForeColor = SystemColors.ControlText;
            this.dgv_AllUserList_UserList.RowsDefaultCellStyle = style4;
            this.dgv_AllUserList_UserList.RowTemplate.Height = 0x19;
            this.dgv_AllUserList_UserList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_AllUserList_UserList.Size = new Size(0x439, 0x179);
            this.dgv_AllUserList_UserList.TabIndex = 0x2e;
            this.dataGridViewCheckBoxColumn3.Frozen = true;
            this.dataGridViewCheckBoxColumn3.HeaderText = "";
            this.dataGridViewCheckBoxColumn3.Name = "dataGridViewCheckBoxColumn3";
            this.dataGridViewCheckBoxColumn3.Width = 30;
            this.dataGridViewTextBoxColumn12.Frozen = true;
            this.dataGridViewTextBoxColumn12.HeaderText = "序号";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.Width = 40;
            this.dataGridViewTextBoxColumn17.Frozen = true;
            this.dataGridViewTextBoxColumn17.HeaderText = "应用编号";
            this.dataGridViewTextBoxColumn17.Name = "dataGridViewTextBoxColumn17";
            this.dataGridViewTextBoxColumn17.Width = 60;
            this.dataGridViewTextBoxColumn18.Frozen = true;
            this.dataGridViewTextBoxColumn18.HeaderText = "应用名称";
            this.dataGridViewTextBoxColumn18.Name = "dataGridViewTextBoxColumn18";
            this.dataGridViewTextBoxColumn18.Width = 60;
            this.UserType.FillWeight = 70f;
            this.UserType.Frozen = true;
            this.UserType.HeaderText = "所属分类";
            this.UserType.Name = "UserType";
            this.UserType.Width = 60;
            this.创建者犀牛云账号.Frozen = true;
            this.创建者犀牛云账号.HeaderText = "所属一级行业";
            this.创建者犀牛云账号.Name = "创建者犀牛云账号";
            this.创建者犀牛云账号.Width = 90;
            this.父ID.Frozen = true;
            this.父ID.HeaderText = "所属明细行业";
            this.父ID.Name = "父ID";
            this.父ID.Width = 90;
            this.dataGridViewTextBoxColumn19.Frozen = true;
            this.dataGridViewTextBoxColumn19.HeaderText = "价格";
            this.dataGridViewTextBoxColumn19.Name = "dataGridViewTextBoxColumn19";
            this.dataGridViewTextBoxColumn19.Width = 70;
            this.dataGridViewTextBoxColumn22.Frozen = true;
            this.dataGridViewTextBoxColumn22.HeaderText = "价格单位";
            this.dataGridViewTextBoxColumn22.Name = "dataGridViewTextBoxColumn22";
            this.dataGridViewTextBoxColumn22.Width = 60;
            this.dataGridViewTextBoxColumn23.FillWeight = 80f;
            this.dataGridViewTextBoxColumn23.Frozen = true;
            this.dataGridViewTextBoxColumn23.HeaderText = "应用状态";
            this.dataGridViewTextBoxColumn23.Name = "dataGridViewTextBoxColumn23";
            this.dataGridViewTextBoxColumn23.Width = 90;
            this.dataGridViewTextBoxColumn24.FillWeight = 180f;
            this.dataGridViewTextBoxColumn24.HeaderText = "操作";
            this.dataGridViewTextBoxColumn24.Name = "dataGridViewTextBoxColumn24";
            this.dataGridViewTextBoxColumn24.Width = 160;
            this.pl_UserList_pagePrecss.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pl_UserList_pagePrecss.Controls.Add(this.btnGo);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Prev);
            this.pl_UserList_pagePrecss.Cursor = Cursors.Default;
            this.pl_UserList_pagePrecss.Location = new Point(400, 0x1c0);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new Size(0x15f, 0x22);
            this.pl_UserList_pagePrecss.TabIndex = 0x54;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            this.btnGo.AutoSize = true;
            this.btnGo.Location = new Point(0x13b, 6);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new Size(0x1b, 0x16);
            this.btnGo.TabIndex = 3;
            this.btnGo.Text = "GO";
            this.btnGo.UseVisualStyleBackColor = true;
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new Point(0x113, 7);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new Size(0x22, 20);
            this.comboBox_pageNumList.TabIndex = 2;
            this.lb_UserList_Next.AutoSize = true;
            this.lb_UserList_Next.Cursor = Cursors.Hand;
            this.lb_UserList_Next.Location = new Point(90, 11);
            this.lb_UserList_Next.Name = "lb_UserList_Next";
            this.lb_UserList_Next.Size = new Size(0x29, 12);
            this.lb_UserList_Next.TabIndex = 0;
            this.lb_UserList_Next.Tag = "next";
            this.lb_UserList_Next.Text = "下一页";
            this.lb_UserList_Total.AutoSize = true;
            this.lb_UserList_Total.Location = new Point(0xac, 11);
            this.lb_UserList_Total.Name = "lb_UserList_Total";
            this.lb_UserList_Total.Size = new Size(0x5f, 12);
            this.lb_UserList_Total.TabIndex = 0;
            this.lb_UserList_Total.Text = "共X页 19X条记录";
            this.lb_UserList_Last.AutoSize = true;
            this.lb_UserList_Last.Cursor = Cursors.Hand;
            this.lb_UserList_Last.Location = new Point(0x89, 11);
            this.lb_UserList_Last.Name = "lb_UserList_Last";
            this.lb_UserList_Last.Size = new Size(0x1d, 12);
            this.lb_UserList_Last.TabIndex = 0;
            this.lb_UserList_Last.Tag = "last";
            this.lb_UserList_Last.Text = "末页";
            this.lb_UserList_First.AutoSize = true;
            this.lb_UserList_First.Cursor = Cursors.Hand;
            this.lb_UserList_First.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_First.Location = new Point(6, 11);
            this.lb_UserList_First.Name = "lb_UserList_First";
            this.lb_UserList_First.Size = new Size(0x1d, 12);
            this.lb_UserList_First.TabIndex = 0;
            this.lb_UserList_First.Tag = "first";
            this.lb_UserList_First.Text = "首页";
            this.lb_UserList_Prev.AutoSize = true;
            this.lb_UserList_Prev.Cursor = Cursors.Hand;
            this.lb_UserList_Prev.Location = new Point(0x2b, 11);
            this.lb_UserList_Prev.Name = "lb_UserList_Prev";
            this.lb_UserList_Prev.Size = new Size(0x29, 12);
            this.lb_UserList_Prev.TabIndex = 0;
            this.lb_UserList_Prev.Tag = "prev";
            this.lb_UserList_Prev.Text = "上一页";
            this.panel24.Controls.Add(this.label54);
            this.panel24.Dock = DockStyle.Top;
            this.panel24.Location = new Point(0, 0);
            this.panel24.Name = "panel24";
            this.panel24.Size = new Size(0x448, 0x27);
            this.panel24.TabIndex = 0x5d;
            this.label54.AutoSize = true;
            this.label54.Font = new Font("微软雅黑", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label54.ForeColor = Color.FromArgb(0, 0x43, 0x60);
            this.label54.Location = new Point(0x12, 11);
            this.label54.Name = "label54";
            this.label54.Size = new Size(0x91, 0x13);
            this.label54.TabIndex = 0x2d;
            this.label54.Text = "应用商店-我发布的应用";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xf1, 0xf3, 0xf6);
            base.Controls.Add(this.panel24);
            base.Controls.Add(this.pl_UserList_pagePrecss);
            base.Controls.Add(this.dgv_AllUserList_UserList);
            base.Name = "UC_MyApplications";
            base.Size = new Size(0x448, 0x1f3);
            ((ISupportInitialize) this.dgv_AllUserList_UserList).EndInit();
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            this.panel24.ResumeLayout(false);
            this.panel24.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Members take 0 to 3 in declaration order, the same codes that the State switch in
        /// RefReshAllUserList maps to these words as string literals.
        /// </summary>
        public enum AppState
        {
            审核中,
            正常,
            暂停,
            已删除
        }
    }
}
