/*
 * A paged WinForms list of the users created by the current logged-in user on the current site.
 * Each bind rebuilds the grid columns, asks CloudBusinessLogic for one page of rows, and adds
 * display columns for row number, action text and selection. Paging links, the page combo with its
 * GO button, and the search button all lead back to BindMyCreateUserList. Clicks in the action
 * column open a details dialog or flip a user's login permission, and the create button hands
 * control to whichever host form built this control. The fields nowPage, pageCount and rowsCount
 * carry paging state between calls and are updated by the data call.
 */
namespace SolteVex
{
    using SolteVex.Business;
    using SolteVex.Properties;
    using SolteVex.SystemForms.UserSettingControl;
    using SolteVex.UControl.Detail;
    using Shove;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class UC_MyCreate_UserList : UserControl
    {
        private Button bt_CreateEIMSID;
        private Button btnGo;
        private WeldeTix btSearch;
        private ComboBox comboBox_pageNumList;
        private ComboBox comboBox_search;
        private Panel panel_C_MyCreate_UserList;
        private Panel panel1;
        private Panel panel28;
        private Panel panel30;
        private Label label73;
        private Panel pl_UserList_pagePrecss;
        private DataGridView dgv_MyCreate_UserList;
        private FrmApplicationDesk _frmAppDesk = null;
        private FrmDeskSystemSetting _frmDeskSystemSetting = null;
        private FrmDeskUserSetting _frmDeskUserSetting = null;
        private IContainer components = null;
        private DataTable dtUserList = null;
        private Label lb_UserList_Next;
        private Label lb_UserList_Total;
        private Label lb_UserList_Last;
        private Label lb_UserList_First;
        private Label lb_UserList_Prev;
        private int nowPage;
        private int pageCount;
        /// <summary>
        /// Rows requested per page. It is also used to number rows, so page n starts at n times 15
        /// plus 1.
        /// </summary>
        private int pageRowsCount = 15;
        /// <summary>
        /// Total row count reported by the data call, shown in the summary label.
        /// </summary>
        private long rowsCount = 0L;
        private TextBox tbSearchContent;

        /// <summary>
        /// The two constructors differ only in which host form they store. The other host field
        /// stays null, and bt_CreateEIMSID_Click uses that to pick a target. Both subscribe the
        /// handlers and bind page 0 after InitializeComponent has created the controls.
        /// </summary>
        public UC_MyCreate_UserList(FrmDeskUserSetting frm, FrmApplicationDesk frmDesk)
        {
            this._frmDeskUserSetting = frm;
            this._frmAppDesk = frmDesk;
            this.InitializeComponent();
            // Index 0 is the "all" entry, which matches no branch in RefreshUserList, so it
            // applies no filter.
            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this.comboBox_search.SelectedIndex = 0;
            this.dgv_MyCreate_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseMove);
            this.dgv_MyCreate_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseClick);
            this.btSearch.HandleClick += new EventHandler<EventArgs>(this.btSearch_Click);
            this.lb_UserList_First.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Last.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Next.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Prev.Click += new EventHandler(this.pageChange);
            this.bt_CreateEIMSID.Click += new EventHandler(this.bt_CreateEIMSID_Click);
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            this.comboBox_search.SelectedIndexChanged += new EventHandler(this.comboBox_search_SelectedIndexChanged);
            this.BindMyCreateUserList(0);
        }

        public UC_MyCreate_UserList(FrmDeskSystemSetting frm, FrmApplicationDesk frmDesk)
        {
            this._frmDeskSystemSetting = frm;
            this._frmAppDesk = frmDesk;
            this.InitializeComponent();
            this.comboBox_search.Items.AddRange(new object[] { "全部", "犀牛云账号", "用户名", "公司名称" });
            this.comboBox_search.SelectedIndex = 0;
            this.dgv_MyCreate_UserList.CellMouseMove += new DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseMove);
            this.dgv_MyCreate_UserList.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseClick);
            this.btSearch.HandleClick += new EventHandler<EventArgs>(this.btSearch_Click);
            this.lb_UserList_First.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Last.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Next.Click += new EventHandler(this.pageChange);
            this.lb_UserList_Prev.Click += new EventHandler(this.pageChange);
            this.bt_CreateEIMSID.Click += new EventHandler(this.bt_CreateEIMSID_Click);
            this.btnGo.Click += new EventHandler(this.btnGo_Click);
            this.comboBox_search.SelectedIndexChanged += new EventHandler(this.comboBox_search_SelectedIndexChanged);
            this.BindMyCreateUserList(0);
        }

        /// <summary>
        /// pageNum is zero-based and becomes nowPage before the fetch. Because RefreshUserList
        /// passes nowPage by ref, the data call may adjust it, and the row numbering and page combo
        /// use the value that comes back.
        /// </summary>
        public void BindMyCreateUserList(int pageNum)
        {
            // Columns are cleared and rebuilt on every bind, so the named columns "EIMSID" and
            // "property" always exist before rows are bound.
            this.InitGridViewColumn();
            this.comboBox_pageNumList.Items.Clear();
            this.nowPage = pageNum;
            if (this.RefreshUserList())
            {
                this.dgv_MyCreate_UserList.DataSource = this.dtUserList;
                // This placeholder stays if the fetch returned no table without an error.
                this.lb_UserList_Total.Text = "共0页 0条记录";
                if (this.dtUserList != null)
                {
                    // First row number on this page. For example, nowPage 2 with 15 rows per page
                    // gives 31.
                    int num = (this.nowPage * this.pageRowsCount) + 1;
                    // The display columns are added only when missing, so a table that already has
                    // them is not given duplicates.
                    if (!this.dtUserList.Columns.Contains("options"))
                    {
                        this.dtUserList.Columns.Add(new DataColumn("options", typeof(string)));
                        this.dtUserList.Columns.Add(new DataColumn("index", typeof(int)));
                        this.dtUserList.Columns.Add(new DataColumn("select", typeof(bool)));
                    }
                    foreach (DataRow row in this.dtUserList.Rows)
                    {
                        row["select"] = false;
                        row["index"] = num;
                        // The third word shown depends on whether is_allow_login is "1". The third
                        // click band in CellMouseClick toggles that same value.
                        row["options"] = string.Format("详情 编辑 {0}", (row["is_allow_login"].ToString() == "1") ? "锁定" : "开启");
                        num++;
                    }
                    this.lb_UserList_Total.Text = "共" + this.pageCount.ToString() + "页 " + this.rowsCount.ToString() + "条记录";
                    // The combo lists pages 1 to pageCount, so its zero-based index equals the
                    // page number that BindMyCreateUserList expects.
                    for (int i = 1; i <= this.pageCount; i++)
                    {
                        this.comboBox_pageNumList.Items.Add(i.ToString());
                    }
                    // Setting an index out of range throws, for example with zero pages. The catch
                    // leaves the combo with nothing selected.
                    try
                    {
                        this.comboBox_pageNumList.SelectedIndex = this.nowPage;
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // RefreshUserList returns false only when the table is null, so this unbinds the
                // grid.
                this.lb_UserList_Total.Text = "共0页 0条记录";
                this.dgv_MyCreate_UserList.DataSource = this.dtUserList;
            }
        }

        /// <summary>
        /// Whichever host form this control was built with shows a new add-user panel in place of
        /// this list.
        /// </summary>
        private void bt_CreateEIMSID_Click(object sender, EventArgs e)
        {
            if (this._frmDeskUserSetting == null)
            {
                this._frmDeskSystemSetting.DisplayPanel(new UC_AddUser(this._frmDeskSystemSetting, this._frmAppDesk));
                return;
            }
            UC_AddUser user = new UC_AddUser(this._frmDeskUserSetting, this._frmAppDesk);
            this._frmDeskUserSetting.DisplayPanel(user);
        }

        /// <summary>
        /// The selected index is the zero-based page number. Nothing selected shows a prompt
        /// instead of binding.
        /// </summary>
        private void btnGo_Click(object sender, EventArgs e)
        {
            if (this.comboBox_pageNumList.SelectedIndex < 0)
            {
                new ShoveMessageBox("请选择转到的页数", "系统提示!", MessageBoxButtons.OK).ShowDialog();
            }
            else
            {
                try
                {
                    this.BindMyCreateUserList(this.comboBox_pageNumList.SelectedIndex);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Searching always restarts at page 0. RefreshUserList reads the current field choice and
        /// text to build the filter.
        /// </summary>
        private void btSearch_Click(object sender, EventArgs e)
        {
            this.BindMyCreateUserList(0);
        }

        /// <summary>
        /// Changing the search field empties the keyword box, placeholder included, so an empty box
        /// means no filter until new text is typed.
        /// </summary>
        private void comboBox_search_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.tbSearchContent.Clear();
        }

        /// <summary>
        /// Only the column whose header is "操作" acts on clicks, and only for data rows. e.X is
        /// measured from the cell's left edge, and the three open bands are 3–25, 32–54 and 63–84
        /// pixels. These bands must be kept in step with CellMouseMove.
        /// </summary>
        public void dgv_MyCreate_UserList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((this.dgv_MyCreate_UserList.Columns[e.ColumnIndex].HeaderText == "操作") && (e.RowIndex > -1))
            {
                UC_BaseInfo info;
                FrmUserDialoag dialoag;
                // The ID comes from the column named "EIMSID", which is bound to the "id" field.
                // Text that cannot be parsed gives -1.
                long iD = Shove._Convert.StrToLong(this.dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1L);
                if ((e.X > 2) && (e.X < 0x1a))
                {
                    // The first band opens UC_BaseInfo with false as its second argument. The
                    // second band opens it with true. Both are shown in the same modal dialog.
                    info = new UC_BaseInfo(iD, false, this._frmAppDesk, this);
                    dialoag = new FrmUserDialoag();
                    dialoag.labTitle.Text = "用户资料详情";
                    dialoag.Height = 510;
                    dialoag.Width = 480;
                    dialoag.p_container.Controls.Add(info);
                    info.Dock = DockStyle.Fill;
                    dialoag.ShowDialog();
                    // The cursor resets only after the modal dialog closes. Otherwise the hand
                    // cursor set by CellMouseMove would stay on.
                    base.Cursor = Cursors.Default;
                }
                else if ((e.X > 0x1f) && (e.X < 0x37))
                {
                    info = new UC_BaseInfo(iD, true, this._frmAppDesk, this);
                    dialoag = new FrmUserDialoag();
                    dialoag.labTitle.Text = "用户资料详情";
                    dialoag.Height = 510;
                    dialoag.Width = 480;
                    dialoag.p_container.Controls.Add(info);
                    info.Dock = DockStyle.Fill;
                    dialoag.ShowDialog();
                    base.Cursor = Cursors.Default;
                }
                else if ((e.X > 0x3e) && (e.X < 0x55))
                {
                    // The hidden "property" column holds is_allow_login. Its negation is sent, so
                    // "1" sends false and any other value sends true.
                    bool flag = this.dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["property"].Value.ToString() == "1";
                    string errMessage = string.Empty;
                    if (PublicValue.messageLogics.edit_user_info_by_id(iD, !flag, ref errMessage) < 0)
                    {
                        new ShoveMessageBox("修改用户状态失败。\n" + errMessage, "操作失败!", MessageBoxButtons.OK).ShowDialog();
                    }
                    else
                    {
                        // On success the list is reloaded from page 0 to show the new state.
                        this.BindMyCreateUserList(0);
                    }
                }
            }
            else
            {
                try
                {
                    this.dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["选定"].Value = !Shove._Convert.StrToBool(this.dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["选定"].Value.ToString(), true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor over the same three bands that CellMouseClick handles. The cursor
        /// is only changed while the pointer is in the action column.
        /// </summary>
        public void dgv_MyCreate_UserList_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (this.dgv_MyCreate_UserList.Columns[e.ColumnIndex].HeaderText == "操作")
            {
                if ((e.X > 2) && (e.X < 0x1a))
                {
                    base.Cursor = Cursors.Hand;
                }
                else if ((e.X > 0x1f) && (e.X < 0x37))
                {
                    base.Cursor = Cursors.Hand;
                }
                else if ((e.X > 0x3e) && (e.X < 0x55))
                {
                    base.Cursor = Cursors.Hand;
                }
                else
                {
                    base.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// A double-click on any data row opens the same dialog as the first action band. Header
        /// rows (index -1) are ignored.
        /// </summary>
        private void dgv_MyCreate_UserList_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                long iD = Shove._Convert.StrToLong(this.dgv_MyCreate_UserList.Rows[e.RowIndex].Cells["EIMSID"].Value.ToString(), -1L);
                UC_BaseInfo control = new UC_BaseInfo(iD, false, this._frmAppDesk, this);
                FrmUserDialoag dialoag = new FrmUserDialoag();
                dialoag.labTitle.Text = "用户资料详情";
                dialoag.Height = 510;
                dialoag.Width = 480;
                dialoag.p_container.Controls.Add(control);
                control.Dock = DockStyle.Fill;
                dialoag.ShowDialog();
            }
        }

        /// <summary>
        /// Columns fill the grid width when the desk form is maximized and size to content when it
        /// is normal. A minimized state leaves the mode unchanged.
        /// </summary>
        private void dgv_MyCreate_UserList_Resize(object sender, EventArgs e)
        {
            if (this._frmAppDesk != null)
            {
                if (this._frmAppDesk.WindowState == FormWindowState.Maximized)
                {
                    this.dgv_MyCreate_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                }
                else if (this._frmAppDesk.WindowState == FormWindowState.Normal)
                {
                    this.dgv_MyCreate_UserList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                }
            }
        }

        /// <summary>
        /// Builds eleven fixed columns with AutoGenerateColumns off, so only these columns are
        /// shown. The mouse handlers depend on the "操作" header text and on the names "EIMSID" and
        /// "property". Renaming any of them would break hit testing and ID lookup.
        /// </summary>
        private void InitGridViewColumn()
        {
            this.dgv_MyCreate_UserList.Columns.Clear();
            this.dgv_MyCreate_UserList.AutoGenerateColumns = false;
            this.dgv_MyCreate_UserList.AutoSize = true;
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.HeaderText = "序号";
            column.DataPropertyName = "index";
            column.ReadOnly = true;
            column.Width = 40;
            this.dgv_MyCreate_UserList.Columns.Add(column);
            DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
            column2.HeaderText = "犀牛账号";
            column2.Name = "EIMSID";
            column2.DataPropertyName = "id";
            column2.ReadOnly = true;
            column2.Width = 60;
            this.dgv_MyCreate_UserList.Columns.Add(column2);
            DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
            column3.HeaderText = "用户名";
            column3.DataPropertyName = "name";
            column3.ReadOnly = true;
            column3.Width = 60;
            this.dgv_MyCreate_UserList.Columns.Add(column3);
            DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
            column4.HeaderText = "注册时间";
            column4.DataPropertyName = "register_time";
            column4.ReadOnly = true;
            column4.Width = 120;
            this.dgv_MyCreate_UserList.Columns.Add(column4);
            DataGridViewTextBoxColumn column5 = new DataGridViewTextBoxColumn();
            column5.HeaderText = "登陆次数";
            column5.DataPropertyName = "login_count";
            column5.ReadOnly = true;
            column5.Width = 60;
            this.dgv_MyCreate_UserList.Columns.Add(column5);
            DataGridViewTextBoxColumn column6 = new DataGridViewTextBoxColumn();
            column6.HeaderText = "最近登陆时间";
            column6.DataPropertyName = "last_login_time";
            column6.ReadOnly = true;
            column6.Width = 0x69;
            this.dgv_MyCreate_UserList.Columns.Add(column6);
            DataGridViewTextBoxColumn column7 = new DataGridViewTextBoxColumn();
            column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column7.HeaderText = "所属公司";
            column7.DataPropertyName = "company_name";
            column7.ReadOnly = true;
            column7.Width = 100;
            this.dgv_MyCreate_UserList.Columns.Add(column7);
            DataGridViewTextBoxColumn column8 = new DataGridViewTextBoxColumn();
            column8.HeaderText = "创建犀牛账号数";
            column8.DataPropertyName = "count_create_user";
            column8.ReadOnly = true;
            column8.Width = 100;
            this.dgv_MyCreate_UserList.Columns.Add(column8);
            DataGridViewTextBoxColumn column9 = new DataGridViewTextBoxColumn();
            column9.HeaderText = "创建站点数";
            column9.DataPropertyName = "count_create_site";
            column9.ReadOnly = true;
            column9.Width = 0x4b;
            this.dgv_MyCreate_UserList.Columns.Add(column9);
            DataGridViewTextBoxColumn column10 = new DataGridViewTextBoxColumn();
            column10.HeaderText = string.Empty;
            column10.DataPropertyName = "is_allow_login";
            column10.Name = "property";
            column10.Width = 0;
            column10.ReadOnly = true;
            column10.Visible = false;
            this.dgv_MyCreate_UserList.Columns.Add(column10);
            DataGridViewTextBoxColumn column11 = new DataGridViewTextBoxColumn();
            column11.HeaderText = "操作";
            column11.DataPropertyName = "options";
            column11.ReadOnly = true;
            column11.Width = 0xc3;
            column11.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgv_MyCreate_UserList.Columns.Add(column11);
        }

        /// <summary>
        /// Designer layout. Most controls and their pixel positions are set here. Tag values on the
        /// four paging labels are read by pageChange, and the placeholder text must match the Enter
        /// and Leave handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_MyCreate_UserList));
            this.panel_C_MyCreate_UserList = new System.Windows.Forms.Panel();
            this.panel28 = new System.Windows.Forms.Panel();
            this.pl_UserList_pagePrecss = new System.Windows.Forms.Panel();
            this.bt_CreateEIMSID = new System.Windows.Forms.Button();
            this.btnGo = new System.Windows.Forms.Button();
            this.comboBox_pageNumList = new System.Windows.Forms.ComboBox();
            this.lb_UserList_Next = new System.Windows.Forms.Label();
            this.lb_UserList_Total = new System.Windows.Forms.Label();
            this.lb_UserList_Last = new System.Windows.Forms.Label();
            this.lb_UserList_First = new System.Windows.Forms.Label();
            this.lb_UserList_Prev = new System.Windows.Forms.Label();
            this.dgv_MyCreate_UserList = new System.Windows.Forms.DataGridView();
            this.panel30 = new System.Windows.Forms.Panel();
            this.comboBox_search = new System.Windows.Forms.ComboBox();
            this.btSearch = new SolteVex.UControl.Detail.WeldeTix();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label73 = new System.Windows.Forms.Label();
            this.tbSearchContent = new System.Windows.Forms.TextBox();
            this.panel_C_MyCreate_UserList.SuspendLayout();
            this.panel28.SuspendLayout();
            this.pl_UserList_pagePrecss.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MyCreate_UserList)).BeginInit();
            this.panel30.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_C_MyCreate_UserList
            // 
            this.panel_C_MyCreate_UserList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_C_MyCreate_UserList.AutoScroll = true;
            this.panel_C_MyCreate_UserList.BackColor = System.Drawing.SystemColors.Window;
            this.panel_C_MyCreate_UserList.Controls.Add(this.panel28);
            this.panel_C_MyCreate_UserList.Controls.Add(this.panel30);
            this.panel_C_MyCreate_UserList.Location = new System.Drawing.Point(0, 0);
            this.panel_C_MyCreate_UserList.Name = "panel_C_MyCreate_UserList";
            this.panel_C_MyCreate_UserList.Size = new System.Drawing.Size(1114, 551);
            this.panel_C_MyCreate_UserList.TabIndex = 70;
            // 
            // panel28
            // 
            this.panel28.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel28.BackColor = System.Drawing.Color.Transparent;
            this.panel28.Controls.Add(this.pl_UserList_pagePrecss);
            this.panel28.Controls.Add(this.dgv_MyCreate_UserList);
            this.panel28.Location = new System.Drawing.Point(0x15, 0x60);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(1090, 452);
            this.panel28.TabIndex = 0x52;
            // 
            // pl_UserList_pagePrecss
            // 
            this.pl_UserList_pagePrecss.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pl_UserList_pagePrecss.BackColor = System.Drawing.Color.Transparent;
            this.pl_UserList_pagePrecss.Controls.Add(this.bt_CreateEIMSID);
            this.pl_UserList_pagePrecss.Controls.Add(this.btnGo);
            this.pl_UserList_pagePrecss.Controls.Add(this.comboBox_pageNumList);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Next);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Total);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Last);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_First);
            this.pl_UserList_pagePrecss.Controls.Add(this.lb_UserList_Prev);
            this.pl_UserList_pagePrecss.Cursor = Cursors.Default;
            this.pl_UserList_pagePrecss.Location = new System.Drawing.Point(9, 0x193);
            this.pl_UserList_pagePrecss.Name = "pl_UserList_pagePrecss";
            this.pl_UserList_pagePrecss.Size = new System.Drawing.Size(1084, 0x1a);
            this.pl_UserList_pagePrecss.TabIndex = 0x57;
            this.pl_UserList_pagePrecss.Tag = "UserList";
            // 
            // bt_CreateEIMSID
            // 
            this.bt_CreateEIMSID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bt_CreateEIMSID.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.bt_CreateEIMSID.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.bt_CreateEIMSID.Location = new System.Drawing.Point(0x25c, 1);
            this.bt_CreateEIMSID.Name = "bt_CreateEIMSID";
            this.bt_CreateEIMSID.Size = new System.Drawing.Size(0x65, 0x19);
            this.bt_CreateEIMSID.TabIndex = 0x5f;
            this.bt_CreateEIMSID.Text = "创建犀牛云账号";
            this.bt_CreateEIMSID.UseVisualStyleBackColor = true;
            this.bt_CreateEIMSID.Visible = false;
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.AutoSize = true;
            this.btnGo.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btnGo.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.btnGo.Location = new System.Drawing.Point(0x408, 1);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(0x30, 0x1b);
            this.btnGo.TabIndex = 5;
            this.btnGo.Text = "GO";
            this.btnGo.UseVisualStyleBackColor = true;
            // 
            // comboBox_pageNumList
            // 
            this.comboBox_pageNumList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_pageNumList.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.comboBox_pageNumList.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.comboBox_pageNumList.FormattingEnabled = true;
            this.comboBox_pageNumList.Location = new System.Drawing.Point(988, 3);
            this.comboBox_pageNumList.Name = "comboBox_pageNumList";
            this.comboBox_pageNumList.Size = new System.Drawing.Size(0x29, 0x19);
            this.comboBox_pageNumList.TabIndex = 4;
            // 
            // lb_UserList_Next
            // 
            this.lb_UserList_Next.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Next.AutoSize = true;
            this.lb_UserList_Next.Cursor = Cursors.Hand;
            this.lb_UserList_Next.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_Next.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.lb_UserList_Next.Location = new System.Drawing.Point(0x325, 7);
            this.lb_UserList_Next.Name = "lb_UserList_Next";
            this.lb_UserList_Next.Size = new System.Drawing.Size(0x2c, 0x11);
            this.lb_UserList_Next.TabIndex = 0;
            this.lb_UserList_Next.Tag = "next";
            this.lb_UserList_Next.Text = "下一页";
            // 
            // lb_UserList_Total
            // 
            this.lb_UserList_Total.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Total.AutoSize = true;
            this.lb_UserList_Total.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_Total.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.lb_UserList_Total.Location = new System.Drawing.Point(887, 7);
            this.lb_UserList_Total.Name = "lb_UserList_Total";
            this.lb_UserList_Total.Size = new System.Drawing.Size(0x66, 0x11);
            this.lb_UserList_Total.TabIndex = 0;
            this.lb_UserList_Total.Text = "共X页 19X条记录";
            // 
            // lb_UserList_Last
            // 
            this.lb_UserList_Last.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Last.AutoSize = true;
            this.lb_UserList_Last.Cursor = Cursors.Hand;
            this.lb_UserList_Last.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_Last.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.lb_UserList_Last.Location = new System.Drawing.Point(852, 7);
            this.lb_UserList_Last.Name = "lb_UserList_Last";
            this.lb_UserList_Last.Size = new System.Drawing.Size(0x20, 0x11);
            this.lb_UserList_Last.TabIndex = 0;
            this.lb_UserList_Last.Tag = "last";
            this.lb_UserList_Last.Text = "末页";
            // 
            // lb_UserList_First
            // 
            this.lb_UserList_First.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_First.AutoSize = true;
            this.lb_UserList_First.Cursor = Cursors.Hand;
            this.lb_UserList_First.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_First.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.lb_UserList_First.Location = new System.Drawing.Point(0x2d1, 7);
            this.lb_UserList_First.Name = "lb_UserList_First";
            this.lb_UserList_First.Size = new System.Drawing.Size(0x20, 0x11);
            this.lb_UserList_First.TabIndex = 0;
            this.lb_UserList_First.Tag = "first";
            this.lb_UserList_First.Text = "首页";
            // 
            // lb_UserList_Prev
            // 
            this.lb_UserList_Prev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_UserList_Prev.AutoSize = true;
            this.lb_UserList_Prev.Cursor = Cursors.Hand;
            this.lb_UserList_Prev.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.lb_UserList_Prev.ForeColor = Color.FromArgb(0x6a, 0x6a, 0x6a);
            this.lb_UserList_Prev.Location = new System.Drawing.Point(0x2f6, 7);
            this.lb_UserList_Prev.Name = "lb_UserList_Prev";
            this.lb_UserList_Prev.Size = new System.Drawing.Size(0x2c, 0x11);
            this.lb_UserList_Prev.TabIndex = 0;
            this.lb_UserList_Prev.Tag = "prev";
            this.lb_UserList_Prev.Text = "上一页";
            // 
            // dgv_MyCreate_UserList
            // 
            this.dgv_MyCreate_UserList.AllowUserToAddRows = false;
            this.dgv_MyCreate_UserList.AllowUserToDeleteRows = false;
            this.dgv_MyCreate_UserList.AllowUserToResizeColumns = false;
            this.dgv_MyCreate_UserList.AllowUserToResizeRows = false;
            this.dgv_MyCreate_UserList.BackgroundColor = SystemColors.Window;
            this.dgv_MyCreate_UserList.BorderStyle = BorderStyle.Fixed3D;
            this.dgv_MyCreate_UserList.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            this.dgv_MyCreate_UserList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            DataGridViewCellStyle style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Window;
            style.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.ColumnHeadersDefaultCellStyle = style;
            this.dgv_MyCreate_UserList.ColumnHeadersHeight = 0x19;
            DataGridViewCellStyle style2 = new DataGridViewCellStyle();
            style2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style2.BackColor = SystemColors.Window;
            style2.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style2.ForeColor = SystemColors.ControlText;
            style2.SelectionBackColor = SystemColors.Highlight;
            style2.SelectionForeColor = SystemColors.HighlightText;
            style2.WrapMode = DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.DefaultCellStyle = style2;
            this.dgv_MyCreate_UserList.Dock = DockStyle.Fill;
            this.dgv_MyCreate_UserList.Location = new Point(0, 0);
            this.dgv_MyCreate_UserList.MultiSelect = false;
            this.dgv_MyCreate_UserList.Name = "dgv_MyCreate_UserList";
            this.dgv_MyCreate_UserList.ReadOnly = true;
            style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.BackColor = SystemColors.Window;
            style.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.ForeColor = SystemColors.WindowText;
            style.SelectionBackColor = SystemColors.Highlight;
            style.SelectionForeColor = SystemColors.HighlightText;
            style.WrapMode = DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.RowHeadersDefaultCellStyle = style;
            this.dgv_MyCreate_UserList.RowHeadersVisible = false;
            style = new DataGridViewCellStyle();
            style.BackColor = SystemColors.Window;
            style.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            style.SelectionBackColor = Color.FromArgb(0xea, 0xea, 0xef);
            style.SelectionForeColor = SystemColors.ControlText;
            style.WrapMode = DataGridViewTriState.True;
            this.dgv_MyCreate_UserList.RowsDefaultCellStyle = style;
            this.dgv_MyCreate_UserList.RowTemplate.Height = 0x19;
            this.dgv_MyCreate_UserList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_MyCreate_UserList.Size = new System.Drawing.Size(1090, 452);
            this.dgv_MyCreate_UserList.TabIndex = 0x2d;
            this.dgv_MyCreate_UserList.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgv_MyCreate_UserList_CellMouseDoubleClick);
            this.dgv_MyCreate_UserList.Resize += new EventHandler(this.dgv_MyCreate_UserList_Resize);
            // 
            // panel30
            // 
            this.panel30.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel30.BackColor = Color.Transparent;
            this.panel30.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel30.Controls.Add(this.comboBox_search);
            this.panel30.Controls.Add(this.btSearch);
            this.panel30.Controls.Add(this.panel1);
            this.panel30.Controls.Add(this.label73);
            this.panel30.Controls.Add(this.tbSearchContent);
            this.panel30.Location = new System.Drawing.Point(9, 2);
            this.panel30.Name = "panel30";
            this.panel30.Size = new System.Drawing.Size(0x43e, 0x58);
            this.panel30.TabIndex = 81;
            // 
            // comboBox_search
            // 
            this.comboBox_search.Font = new System.Drawing.Font("微软雅黑", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.comboBox_search.FormattingEnabled = true;
            this.comboBox_search.Location = new System.Drawing.Point(13, 56);
            this.comboBox_search.Name = "comboBox_search";
            this.comboBox_search.Size = new System.Drawing.Size(0x7d, 0x18);
            this.comboBox_search.TabIndex = 96;
            // 
            // btSearch
            // 
            this.btSearch.BackColor = SystemColors.Window;
            this.btSearch.BgCenter = ((System.Drawing.Image)(resources.GetObject("btSearch.BgCenter")));
            this.btSearch.BgCenterHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgCenterHover")));
            this.btSearch.BgLeft = ((System.Drawing.Image)(resources.GetObject("btSearch.BgLeft")));
            this.btSearch.BgLeftHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgLeftHover")));
            this.btSearch.BgRight = ((System.Drawing.Image)(resources.GetObject("btSearch.BgRight")));
            this.btSearch.BgRightHover = ((System.Drawing.Image)(resources.GetObject("btSearch.BgRightHover")));
            this.btSearch.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.btSearch.FontHoverColor = Color.Black;
            this.btSearch.FontLeaveColor = Color.Black;
            this.btSearch.Location = new System.Drawing.Point(279, 56);
            this.btSearch.Name = "btSearch";
            this.btSearch.SetButtonType = SolteVex.UControl.Detail.WeldeTix.ButtonType.否;
            this.btSearch.setFontAlign = ContentAlignment.MiddleCenter;
            this.btSearch.setFontColor = Color.Black;
            this.btSearch.Size = new System.Drawing.Size(0x44, 0x19);
            this.btSearch.TabIndex = 95;
            this.btSearch.Text = "搜 索";
            this.btSearch.HandleClick += new EventHandler<EventArgs>(this.btSearch_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = Color.Transparent;
            this.panel1.BackgroundImage = Resources.client_desk_sub_spline;
            this.panel1.Location = new System.Drawing.Point(0x7a, 0x20);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(943, 1);
            this.panel1.TabIndex = 46;
            // 
            // label73
            // 
            this.label73.AutoSize = true;
            this.label73.Font = new System.Drawing.Font("微软雅黑", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label73.ForeColor = Color.FromArgb(0x2d, 0x2d, 0x2d);
            this.label73.Location = new System.Drawing.Point(9, 0x16);
            this.label73.Name = "label73";
            this.label73.Size = new System.Drawing.Size(0x71, 0x13);
            this.label73.TabIndex = 0x2d;
            this.label73.Text = "我创建的用户列表";
            // 
            // tbSearchContent
            // 
            this.tbSearchContent.Font = new System.Drawing.Font("微软雅黑", 9f);
            this.tbSearchContent.ForeColor = Color.Gray;
            this.tbSearchContent.Location = new System.Drawing.Point(0x94, 0x39);
            this.tbSearchContent.Name = "tbSearchContent";
            this.tbSearchContent.Size = new System.Drawing.Size(0x79, 0x17);
            this.tbSearchContent.TabIndex = 0x55;
            this.tbSearchContent.Text = "请输入关键字";
            this.tbSearchContent.Enter += new EventHandler(this.tbSearchContent_Enter);
            this.tbSearchContent.Leave += new EventHandler(this.tbSearchContent_Leave);
            // 
            // UC_MyCreate_UserList
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panel_C_MyCreate_UserList);
            this.Name = "UC_MyCreate_UserList";
            this.Padding = new Padding(0, 0, 4, 0);
            this.Size = new System.Drawing.Size(1121, 554);
            this.panel_C_MyCreate_UserList.ResumeLayout(false);
            this.panel28.ResumeLayout(false);
            this.pl_UserList_pagePrecss.ResumeLayout(false);
            this.pl_UserList_pagePrecss.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_MyCreate_UserList)).EndInit();
            this.panel30.ResumeLayout(false);
            this.panel30.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Dispatches on the label's Tag: "next", "prev", "first" or "last". Prev stops at page 0.
        /// Next stops at the last page, so with pageCount 3 and nowPage 2, 3 &gt; 2 returns without
        /// binding.
        /// </summary>
        public void pageChange(object sender, EventArgs e)
        {
            string str = ((Label) sender).Tag.ToString();
            if (str != null)
            {
                if (!(str == "next"))
                {
                    if (str == "prev")
                    {
                        if ((this.nowPage - 1) < 0)
                        {
                            return;
                        }
                        this.BindMyCreateUserList(this.nowPage - 1);
                    }
                    else if (str == "first")
                    {
                        this.BindMyCreateUserList(0);
                    }
                    else if (str == "last")
                    {
                        // Page indexes are zero-based, so the last page is pageCount - 1.
                        this.BindMyCreateUserList(this.pageCount - 1);
                    }
                }
                else
                {
                    if ((this.nowPage + 1) > (this.pageCount - 1))
                    {
                        return;
                    }
                    this.BindMyCreateUserList(this.nowPage + 1);
                }
            }
        }

        /// <summary>
        /// Builds an optional filter, fetches one page, and reformats dates. It returns false only
        /// when no table comes back and an error message is set. A null table without an error
        /// still returns true.
        /// </summary>
        private bool RefreshUserList()
        {
            string where = string.Empty;
            // Search is skipped when the box is blank. The placeholder text is not blank, so it
            // counts as a keyword.
            if ((this.comboBox_search.SelectedIndex >= 0) && !string.IsNullOrEmpty(this.tbSearchContent.Text.Trim()))
            {
                // For the account-ID option, non-numeric text becomes 0, giving "id=0". For the
                // name options, single quotes are doubled before the text goes into a LIKE
                // pattern, so O'Neil becomes name like '%O''Neil%'.
                string text = this.comboBox_search.Text;
                if (text == "犀牛云账号")
                {
                    where = "id=" + Shove._Convert.StrToLong(this.tbSearchContent.Text, 0L).ToString();
                }
                else if (text == "用户名")
                {
                    where = "name like '%" + this.tbSearchContent.Text.Replace("'", "''") + "%'";
                }
                else if (text == "公司名称")
                {
                    where = "company_name like '%" + this.tbSearchContent.Text.Replace("'", "''") + "%'";
                }
            }
            // A site ID that cannot be parsed becomes 0.
            CloudBusinessLogic logic = new CloudBusinessLogic(PublicValue.messageLogics);
            long siteId = Shove._Convert.StrToLong(PublicValue.nowSite.SiteId, 0L);
            string errInfo = string.Empty;
            // The call takes the page size and fills nowPage, rowsCount and pageCount through ref
            // parameters, which is how paging state gets updated.
            this.dtUserList = logic.Cloud_Get_User_MyCreateUserList(siteId, PublicValue.currentLoginedUser.ID, where, this.pageRowsCount, ref this.nowPage, ref this.rowsCount, ref this.pageCount, ref errInfo);
            if (this.dtUserList != null)
            {
                foreach (DataRow row in this.dtUserList.Rows)
                {
                    // Non-empty time values are rewritten as "yyyy-MM-dd HH:mm" strings. Values
                    // that cannot be parsed get the converter's fallback value.
                    if (!string.IsNullOrEmpty(row["register_time"].ToString()))
                    {
                        row["register_time"] = Shove._Convert.StrToDateTime(row["register_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                    }
                    if (!string.IsNullOrEmpty(row["last_login_time"].ToString()))
                    {
                        row["last_login_time"] = Shove._Convert.StrToDateTime(row["last_login_time"].ToString(), "2012-12-21 00:00").ToString("yyyy-MM-dd HH:mm");
                    }
                }
                // Commits the reformatted values so the rows are no longer marked as modified.
                this.dtUserList.AcceptChanges();
                return true;
            }
            if (!string.IsNullOrEmpty(errInfo))
            {
                new ShoveMessageBox("获取用户数据出现错误:" + errInfo, "系统提示!", MessageBoxButtons.OK, ShoveMessageBoxIcon.Information).ShowDialog();
                return false;
            }
            // No table and no error message still counts as success, and BindMyCreateUserList then
            // shows zero pages.
            return true;
        }

        /// <summary>
        /// This handler and the Leave handler work together to give the box a placeholder. The text
        /// must match the text set in InitializeComponent.
        /// </summary>
        private void tbSearchContent_Enter(object sender, EventArgs e)
        {
            if (this.tbSearchContent.Text == "请输入关键字")
            {
                this.tbSearchContent.Text = "";
            }
        }

        private void tbSearchContent_Leave(object sender, EventArgs e)
        {
            if (this.tbSearchContent.Text == "")
            {
                this.tbSearchContent.Text = "请输入关键字";
            }
        }
    }
}
