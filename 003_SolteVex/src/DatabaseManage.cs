/*
 * Browses and edits one SQLite database file in a Windows Forms window: a tree on the left lists
 * its tables, each table's columns and its indexes, and a tab control on the right holds pages
 * that show rows, edit a table's column layout or define a new table. The tree is filled from
 * sqlite_master, with column names parsed out of each table's CREATE statement. Right-clicking a
 * node sets which items of one shared context menu are visible, and those items open tab pages or
 * run drop, rename and index actions. Grid events set a per-page IsDirty flag. Row edits on an
 * opened table are written when the row is left; column-layout changes are saved with Ctrl+S or
 * when the page is closed, by rebuilding the table through a temporary backup copy. Alongside the
 * real schema the code keeps the metadata tables T_Tables and T_TableColumns (and reads V_Tables)
 * in step for table names, column aliases and a show flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Drawing;

using Shove.Database;
using Shove;

namespace SolteVex
{
    /// <summary>
    /// All working state lives in the controls and in each tab page's properties; the form itself
    /// keeps only the database path, and every action opens its own connection through the SQLite
    /// helper or ExeSqls.
    /// </summary>
    public class DatabaseManage : Form
    {
        #region 声明区域
        /// <summary>
        /// Despite its name this holds the database file path derived in the constructor, not the
        /// site path passed in; every connection string is built from it.
        /// </summary>
        private string _sitePath = null;
        /// <summary>
        /// Shared context menu for tree nodes; tv_MouseDown shows and hides its items by position,
        /// so the order they are added in is part of its contract.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menu;
        /// <summary>
        /// Menu for the tab headers, attached only while the pointer is over the selected tab's
        /// header.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip menuTabPage;
        /// <summary>
        /// Read and filled only by ConfirmComboText.
        /// </summary>
        private System.Windows.Forms.ComboBox cb;
        private System.Windows.Forms.TreeView tv;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// 打开的站点数据库文件（CreateIndex 在它上面建索引）。
        /// </summary>
        internal string DatabasePath
        {
            get { return _sitePath; }
        }

        #region 构造函数
        /// <summary>
        /// The database path is the directory part of sitePath plus App_Data\#sd.asmx. Example:
        /// C:\web\Default.aspx becomes C:\web\App_Data\#sd.asmx. With no backslash, LastIndexOf
        /// gives -1, the kept prefix is empty and the path is relative.
        /// </summary>
        public DatabaseManage(string sitePath)
        {
            _sitePath = sitePath.Substring(0, sitePath.LastIndexOf("\\") + 1) + "App_Data\\#sd.asmx";

            // InitializeComponent creates tv and tabControl1, so it must run before the tree is
            // filled.
            InitializeComponent();
            InitiaTreeView();

            // Menu handlers read tv.SelectedNode only when clicked, so building the menus after
            // the tree is fine.
            InitiaContextMenu();
        }
        #endregion

        #region 方法区域


        /// <summary>
        /// Rebuilds the whole tree each time (RefreshTreeView calls it too): root node for the file
        /// (DataBase), one 表 node (TableBase), then one node per table (Table) with 字段
        /// (ColumnNameBase) and 索引 (IndexNameBase) children. The Tag enum values drive both the
        /// context menu and the Delete key.
        /// </summary>
        private void InitiaTreeView()
        {
            tv.Nodes.Clear();

            TreeNode rootNode = new TreeNode();
            // Root text is the part of the path after the last backslash, the database file name.
            rootNode.Text = _sitePath.Substring(_sitePath.LastIndexOf("\\") + 1);
            rootNode.Tag = DataBaseMagageTvType.DataBase;
            tv.Nodes.Add(rootNode);

            TreeNode tableNode = new TreeNode();

            tableNode.Text = "表";
            tableNode.Tag = DataBaseMagageTvType.TableBase;
            tv.Nodes[0].Nodes.Add(tableNode);

            string ConnectString = SQLite.BuildConnectString(_sitePath);
            // Names starting with sqlite_ are SQLite's internal tables and are left out; the sql
            // column holds each table's CREATE TABLE text, which GetColName parses for column
            // names.
            DataTable dt = SQLite.Select(ConnectString, "select name, sql from sqlite_master where type = 'table' and name not like 'sqlite_%' order by name;");

            foreach (DataRow dr in dt.Rows)
            {
                // The two metadata tables are hidden, so they cannot be renamed, dropped or edited
                // from the tree.
                if (dr["name"].ToString() == "T_Tables" || dr["name"].ToString() == "T_TableColumns")
                {
                    continue;
                }
                tableNode = new TreeNode();
                tableNode.Text = dr["name"].ToString();

                tv.Nodes[0].Nodes[0].Nodes.Add(tableNode);

                tableNode.Tag = DataBaseMagageTvType.Table;
                // Building the children issues one extra index query per table.
                tableNode.Nodes.AddRange(GetNode(dr));
            }

            tv.Nodes[0].Nodes[0].Expand();

            tv.Nodes[0].Expand();
        }
        
        /// <summary>
        /// Always returns exactly two nodes, 字段 with the parsed columns and 索引 with the table's
        /// indexes, in that order.
        /// </summary>
        private TreeNode[] GetNode(DataRow dr)
        {
            TreeNode[] childrenNode = new TreeNode[2];
            if (childrenNode.Length > 0)
            {
                childrenNode[0] = new TreeNode();
                childrenNode[0].Text = "字段";
                childrenNode[0].Tag = DataBaseMagageTvType.ColumnNameBase;
                GetColName(childrenNode[0], dr);

                childrenNode[1] = new TreeNode();
                childrenNode[1].Text = "索引";
                childrenNode[1].Tag = DataBaseMagageTvType.IndexNameBase;
                GetIndex(childrenNode[1], dr);


            }
            return childrenNode;
        }

        /// <summary>
        /// Each entry from SplitParameters is normalized to "name type length autoinc pk notnull",
        /// so the first space-separated token is the column name. Example: [Title] NVARCHAR(50)
        /// NULL becomes "Title NVARCHAR 50 0 0 0" and yields a node named Title.
        /// </summary>
        private void GetColName(TreeNode node, DataRow dr)
        {
            string[] strArray = SplitParameters(dr["sql"].ToString());

            TreeNode[] childNode = new TreeNode[strArray.Length];

            for (int i = 0; i < strArray.Length; i++)
            {
                string[] strArr = strArray[i].ToString().Split(' ');
                childNode[i] = new TreeNode();
                childNode[i].Text = strArr[0];
                childNode[i].Tag = DataBaseMagageTvType.ColumnName;
            }
            node.Nodes.AddRange(childNode);
        }


        /// <summary>
        /// Delete drops the selected table or index, depending on the node's Tag; other node types
        /// ignore the key. The cast expects a selected node whose Tag is the tree-type enum.
        /// </summary>
        private void tv_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                switch ((DataBaseMagageTvType)tv.SelectedNode.Tag)
                {
                    case DataBaseMagageTvType.Table:
                        DelteTable();
                        break;
                    case DataBaseMagageTvType.IndexName:
                        DeleteIndex();
                        break;
                }
            }
        }

        /// <summary>
        /// Runs when the label edit started by ReName_Click ends. The old name is read from the
        /// node before EndEdit, while the node still shows it.
        /// </summary>
        private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            string oldName = tv.SelectedNode.Text;
            tv.SelectedNode.EndEdit(true);
            // Switched off again so only the rename menu item can start a label edit.
            tv.LabelEdit = false;
            if (oldName != e.Label) //如果名称有修改
            {
                string sql;
                // The rename and the T_Tables update run in one transaction through ExeSqls. Table
                // names go in as bare identifiers; quoted values pass through SqlText.
                sql = "begin transaction;alter table " + oldName + " rename to " + e.Label + ";";
                sql = sql + "update T_Tables set Name = '" + SqlText(e.Label) + "' where Name ='" + SqlText(oldName) + "';";
                sql = sql + "commit;";
                int result = ExeSqls(sql);
                // On failure the edit is cancelled, so the node keeps its old text.
                if (result < 0)
                {
                    e.CancelEdit = true;
                }
            }
        }


        /// <summary>
        /// Builds both menus. Every tree-menu item starts hidden; tv_MouseDown shows the subset
        /// that fits the clicked node.
        /// </summary>
        private void InitiaContextMenu()
        {
            #region 创建菜单
            menu = new ContextMenuStrip();
            ToolStripMenuItem menuItemRefresh = new ToolStripMenuItem();

            ToolStripMenuItem menuitemCreateTable = new ToolStripMenuItem();
            ToolStripMenuItem menuitemCreateTableIndex = new ToolStripMenuItem();
            ToolStripMenuItem menuitemEditeTable = new ToolStripMenuItem();
            ToolStripMenuItem menuitemShowData = new ToolStripMenuItem();
            ToolStripMenuItem menuitemDeleteTable = new ToolStripMenuItem();
            ToolStripMenuItem menuitemEdite = new ToolStripMenuItem();
            ToolStripMenuItem menuitemDelete = new ToolStripMenuItem();
            ToolStripMenuItem menuitemCreateColumn = new ToolStripMenuItem();
            ToolStripMenuItem menuitemEditeColumn = new ToolStripMenuItem();
            ToolStripMenuItem menuitemDeleteColumn = new ToolStripMenuItem();
            ToolStripMenuItem menuitemReName = new ToolStripMenuItem();


            // 
            // menu
            // 
            menu.Items.AddRange(new ToolStripItem[] {
                        menuitemCreateTable,
						menuitemCreateTableIndex,
						menuitemEditeTable,
						menuitemShowData,
                        menuitemDeleteTable,
						menuitemEdite,
                        menuitemDelete,
                        menuitemCreateColumn,
                        menuitemEditeColumn,
                        menuitemDeleteColumn,
						menuItemRefresh,
                        menuitemReName});

            // Item positions follow the AddRange order above: 0 create table, 1 create index, 2
            // edit table, 3 open table, 4 delete table, 5 edit index, 6 delete index, 7 to 9
            // create, edit and delete column, 10 refresh, 11 rename. tv_MouseDown toggles items by
            // these indexes.
            menu.Name = "NodeFileContent";
            menu.Size = new System.Drawing.Size(153, 92);
            // 
            // refresh
            // 
            menuItemRefresh.Name = "refresh";
            menuItemRefresh.Visible = false;
            menuItemRefresh.Size = new System.Drawing.Size(152, 22);
            menuItemRefresh.Text = "刷新";
            menuItemRefresh.Click += new System.EventHandler(Refresh_Click);

            // 
            // CreateTableItem
            // 
            menuitemCreateTable.Name = "CreateTableItem";
            menuitemCreateTable.Visible = false;
            menuitemCreateTable.Size = new System.Drawing.Size(152, 22);
            menuitemCreateTable.Text = "创建表";
            menuitemCreateTable.Click += new System.EventHandler(CreateTable_Click);

            // 
            // CreateTableItemIndex
            // 
            menuitemCreateTableIndex.Name = "CreateTableIndex";
            menuitemCreateTableIndex.Visible = false;
            menuitemCreateTableIndex.Size = new System.Drawing.Size(152, 22);
            menuitemCreateTableIndex.Text = "创建索引";
            menuitemCreateTableIndex.Click += new System.EventHandler(CreateIndex_Click);

            // 
            // CreateFloderItem
            // 
            menuitemEditeTable.Name = "CreateFloderItem";
            menuitemEditeTable.Visible = false;
            menuitemEditeTable.Size = new System.Drawing.Size(152, 22);
            menuitemEditeTable.Text = "编辑表";
            menuitemEditeTable.Click += new System.EventHandler(EditeTable_Click);

            // 
            // OpenFileItem
            // 
            menuitemShowData.Name = "OpenFileItem";
            menuitemShowData.Visible = false;
            menuitemShowData.Size = new System.Drawing.Size(152, 22);
            menuitemShowData.Text = "打开表";
            menuitemShowData.Click += new System.EventHandler(ShowData_Click);

            // 
            // DeleteTableItem
            // 
            menuitemDeleteTable.Name = "DeleteTableItem";
            menuitemDeleteTable.Visible = false;
            menuitemDeleteTable.Size = new System.Drawing.Size(152, 22);
            menuitemDeleteTable.Text = "删除表";
            menuitemDeleteTable.Click += new System.EventHandler(DeleteTable_Click);

            // 
            // editeIndex
            // 
            menuitemEdite.Name = "editeIndexItem";
            menuitemEdite.Visible = false;
            menuitemEdite.Size = new System.Drawing.Size(152, 22);
            menuitemEdite.Text = "编辑索引";
            menuitemEdite.Click += new System.EventHandler(EditeIndex_Click);

            // 
            // deleteIndex
            // 
            menuitemDelete.Name = "deleteIndexItem";
            menuitemDelete.Visible = false;
            menuitemDelete.Size = new System.Drawing.Size(152, 22);
            menuitemDelete.Text = "删除索引";
            menuitemDelete.Click += new System.EventHandler(DeleteIndex_Click);

            // 
            // createColumn
            // 
            menuitemCreateColumn.Name = "createColumn";
            menuitemCreateColumn.Visible = false;
            menuitemCreateColumn.Size = new System.Drawing.Size(152, 22);
            menuitemCreateColumn.Text = "创建列";
            menuitemCreateColumn.Click += new System.EventHandler(CreateColumn_Click);

            // 
            // editeColumn
            // 
            menuitemEditeColumn.Name = "editeColumn";
            menuitemEditeColumn.Visible = false;
            menuitemEditeColumn.Size = new System.Drawing.Size(152, 22);
            menuitemEditeColumn.Text = "编辑列";
            menuitemEditeColumn.Click += new System.EventHandler(EditeColumn_Click);

            // 
            // deleteColumn
            // 
            menuitemDeleteColumn.Name = "deleteColumn";
            menuitemDeleteColumn.Visible = false;
            menuitemDeleteColumn.Size = new System.Drawing.Size(152, 22);
            menuitemDeleteColumn.Text = "删除列";
            menuitemDeleteColumn.Click += new System.EventHandler(DeleteColumn_Click);

            // 
            // menuitemReName
            // 
            menuitemReName.Name = "reName";
            menuitemReName.Visible = false;
            menuitemReName.Size = new System.Drawing.Size(152, 22);
            menuitemReName.Text = "重命名";
            menuitemReName.Click += new System.EventHandler(ReName_Click);

            //tabPageMenu
            menuTabPage = new ContextMenuStrip();
            // The tab menu has two items: close the selected page, and close every page except the
            // selected one.
            ToolStripMenuItem menuitemTabItemClose = new ToolStripMenuItem();
            ToolStripMenuItem menuitemTabItemCloseExceptCurrent = new ToolStripMenuItem();
            // 
            // TabPageMenu
            // 
            menuTabPage.Items.AddRange(new ToolStripItem[] {
                        
                        menuitemTabItemClose,
                        menuitemTabItemCloseExceptCurrent});

            menu.Name = "TabPageMenu";
            menu.Size = new System.Drawing.Size(153, 92);
            // 
            // closeItem
            // 
            menuitemTabItemClose.Name = "closeItem";
            menuitemTabItemClose.Size = new System.Drawing.Size(152, 22);
            menuitemTabItemClose.Text = "关闭";
            menuitemTabItemClose.Click += new System.EventHandler(CloseItem_Click);

            // 
            // closeAllInAdditionThis
            // 
            menuitemTabItemCloseExceptCurrent.Name = "closeAllInAdditionThis";
            menuitemTabItemCloseExceptCurrent.Size = new System.Drawing.Size(152, 22);
            menuitemTabItemCloseExceptCurrent.Text = "除些之外全部关闭";
            menuitemTabItemCloseExceptCurrent.Click += new System.EventHandler(CloseAllInAdditionThis_Click);

            #endregion
        }

        #region 菜单事件

        #region 重命名
        /// <summary>
        /// Turns on label editing just for this edit; tv_AfterLabelEdit turns it off and applies
        /// the rename.
        /// </summary>
        private void ReName_Click(object sender, EventArgs e)
        {
            tv.LabelEdit = true;
            tv.SelectedNode.BeginEdit();
        }
        #endregion

        #region 创建列

        /// <summary>
        /// Finds the table name by walking up the tree: a ColumnName node sits two levels below its
        /// table, a ColumnNameBase node one level. Any other node type leaves the name empty.
        /// </summary>
        private void CreateColumn_Click(object sender, EventArgs e)
        {
            string tableName = "";
            switch ((DataBaseMagageTvType)tv.SelectedNode.Tag)
            {
                case DataBaseMagageTvType.ColumnName:
                    tableName = tv.SelectedNode.Parent.Parent.Text;
                    break;
                case DataBaseMagageTvType.ColumnNameBase:
                    tableName = tv.SelectedNode.Parent.Text;
                    break;
            }
            //检查当前页面是否已经打开


            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                //新增表-编辑
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                // Titles keep the form "表 - name"; DelteTable, CheckTableName and CloseTabPage
                // recover names by stripping this prefix, so the format must stay in step with
                // them.
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                // gv_CellBeginEdit only intercepts pages in the Show state, so this page's first
                // cell edit goes through.
                page.TableEditeState = ShoveSQLiteTabPage.EditeState.CreateNewColumn;
                tabControl1.Controls.Add(page);

                // Builds and binds the column-definition grid for the page.
                EditeTable(page);


                tabControl1.SelectedTab = page;
            }



        }
        #endregion

        #region 删除列


        private void DeleteColumn_Click(object sender, EventArgs e)
        {
            // Expects a ColumnName node, two levels under its table. The column itself is removed
            // later, by pressing Delete in the edit grid.
            string tableName = tv.SelectedNode.Parent.Parent.Text;

            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                //新增表-编辑
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                tabControl1.Controls.Add(page);

                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }
        #endregion

        #region 编辑列


        /// <summary>
        /// Opens, or brings forward, the table's column-edit page; the edit happens in the grid and
        /// is saved with Ctrl+S or on close.
        /// </summary>
        private void EditeColumn_Click(object sender, EventArgs e)
        {
            string tableName = tv.SelectedNode.Parent.Parent.Text;

            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                //新增表-编辑
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                tabControl1.Controls.Add(page);

                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }
        #endregion

        #region 删表
        private void DeleteTable_Click(object sender, EventArgs e)
        {
            DelteTable();
        }

        /// <summary>
        /// Asks for confirmation, looks up the table's ID in T_Tables, then drops the table and
        /// deletes its T_Tables and T_TableColumns rows in one transaction.
        /// </summary>
        private void DelteTable()
        {
            if (MessageBox.Show("是否确定要删除?", "请确定", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {

                int i = -1;

                string ConnectString = SQLite.BuildConnectString(_sitePath);

                string strsql = "select ID from T_Tables where Name = '" + SqlText(tv.SelectedNode.Text) + "'";

                DataTable dt = SQLite.Select(ConnectString, strsql);

                // Exactly one metadata row is required; a table with no T_Tables entry, or with
                // several, is left alone without a message.
                if (dt == null || dt.Rows.Count != 1)
                {
                    return;
                }

                // StrToInt returns the default -1 when the text does not parse.
                i = _Convert.StrToInt(dt.Rows[0]["ID"].ToString(), -1);

                strsql = "";
                // The selected node's text is the table name; both callers reach this only from a
                // Table node.
                strsql = "begin transaction;drop table " + tv.SelectedNode.Text + ";";
                strsql = strsql + "delete from T_Tables where ID = " + i.ToString() + ";";
                strsql = strsql + "delete from T_TableColumns where TableId = " + i.ToString() + ";";
                strsql += "commit;";
                i = ExeSqls(strsql);

                // Only after the drop succeeds are the table's tab and its tree node removed.
                if (i >= 0)
                {
                    // The first tab whose title, minus the 表 prefix, equals the table name is
                    // closed.
                    foreach (TabPage tpage in tabControl1.TabPages)
                    {
                        if (tpage.Text.Replace("表 - ", "") == tv.SelectedNode.Text)
                        {
                            tabControl1.TabPages.Remove(tpage);
                            break;
                        }
                    }
                    tv.SelectedNode.Remove();
                }
            }
        }

        #endregion

        #region 关闭TabPage

        /// <summary>
        /// Pages are copied into an array first because CloseTabPage removes pages from TabPages;
        /// looping over the live collection while removing would skip pages. A page whose close the
        /// user cancels stays open.
        /// </summary>
        private void CloseAllInAdditionThis_Click(object sender, EventArgs e)
        {
            ShoveSQLiteTabPage currentPage = tabControl1.SelectedTab as ShoveSQLiteTabPage;

            ShoveSQLiteTabPage[] tempPage = new ShoveSQLiteTabPage[tabControl1.TabPages.Count];

            for (int i = 0; i < tempPage.Length; i++)
            {
                tempPage[i] = tabControl1.TabPages[i] as ShoveSQLiteTabPage;
            }

            for (int i = 0; i < tempPage.Length; i++)
            {
                if (currentPage != tempPage[i])
                {
                    CloseTabPage(tempPage[i]);
                }


            }
        }

        private void CloseItem_Click(object sender, EventArgs e)
        {
            ShoveSQLiteTabPage currentPage = tabControl1.SelectedTab as ShoveSQLiteTabPage;

            CloseTabPage(currentPage);
        }

        /// <summary>
        /// Closing a dirty Create or Edit page asks Yes/No/Cancel. Yes saves first and keeps the
        /// page open if the save returns a negative code; No discards the changes; Cancel keeps the
        /// page. Open pages and clean pages close straight away, because row edits are already
        /// written when the row is left.
        /// </summary>
        private void CloseTabPage(ShoveSQLiteTabPage currentPage)
        {
            if (currentPage.TableState == ShoveSQLiteTabPage.ShowState.Create && currentPage.IsDirty)
            {
                // The prompt shows the title without its 表 prefix and without any * marker.
                DialogResult CreateTableClose = MessageBox.Show("表 - " + currentPage.Text.Replace("表 - ", "").Replace("*", "") +
                    " 尚未保存,你确定要保存吗?", "请确定", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (CreateTableClose == DialogResult.Yes)
                {
                    // SaveCreateTableDirty returns negative codes when a column name or type is
                    // empty, the new table is missing afterwards, no ID is found, or the name
                    // dialog is declined. Any of these keeps the page open.
                    if (SaveCreateTableDirty(currentPage.GvEditeTable, currentPage) < 0)
                    {
                        return;
                    }
                }
                else if (CreateTableClose == DialogResult.Cancel)
                {
                    return;
                }

                tabControl1.TabPages.Remove(currentPage);
            }
            else if (currentPage.TableState == ShoveSQLiteTabPage.ShowState.Edit && currentPage.IsDirty)
            {
                DialogResult CreateTableClose = MessageBox.Show("表 - " + currentPage.TableName +
                    " 尚未保存,你确定要保存吗?", "请确定", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (CreateTableClose == DialogResult.Yes)
                {
                    // SaveUpdateTableDirty returns -1 when the rebuild fails, which keeps the page
                    // open.
                    if (SaveUpdateTableDirty(currentPage.GvEditeTable, currentPage) < 0)
                    {
                        return;
                    }
                }
                else if (CreateTableClose == DialogResult.Cancel)
                {
                    return;
                }
                tabControl1.TabPages.Remove(currentPage);
            }
            else
            {
                tabControl1.TabPages.Remove(currentPage);
            }
        }
        #endregion

        //删索引
        private void DeleteIndex_Click(object sender, EventArgs e)
        {
            DeleteIndex();
        }

        /// <summary>
        /// Drops the index named by the selected node. The node is removed only when
        /// ExecuteNonQuery reports a non-negative result; otherwise a warning is shown.
        /// </summary>
        private void DeleteIndex()
        {
            if (tv.SelectedNode != null)
            {
                if (MessageBox.Show("是否确定要删除?", "请确定:", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    string ConnectString = SQLite.BuildConnectString(_sitePath);
                    string strsql = "drop index " + tv.SelectedNode.Text;
                    int intResult = SQLite.ExecuteNonQuery(ConnectString, strsql);
                    if (intResult < 0)
                    {
                        MessageBox.Show("删除失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        tv.SelectedNode.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Passes the table name (two levels up from an IndexName node) and the current index name
        /// to the CreateIndex dialog. On Accept only this node's text is updated, with no tree
        /// rebuild.
        /// </summary>
        private void EditeIndex_Click(object sender, EventArgs e)
        {
            CreateIndex f_indexName = new CreateIndex(tv.SelectedNode.Parent.Parent.Text, tv.SelectedNode.Text);
            f_indexName.ShowDialog();
            if (f_indexName.Accept)
            {
                tv.SelectedNode.Text = f_indexName.IndexName;
            }
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            RefreshTreeView();
        }

        /// <summary>
        /// The page title takes the first free Table_N name from CheckTableName. TableName stays
        /// unset until SaveCreateTableDirty assigns the name chosen in the CreateTable dialog.
        /// </summary>
        private void CreateTable_Click(object sender, EventArgs e)
        {

            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Create, tv.SelectedNode.Text))
            {
                //创建表 
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + CheckTableName("Table_");
                page.TableState = ShoveSQLiteTabPage.ShowState.Create;

                tabControl1.Controls.Add(page);

                EditeTable(page);

                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// The owning table is resolved from the node type: the Table node itself, the parent of
        /// 索引, or the grandparent of an index node. An accepted dialog triggers a full tree refresh
        /// so the new index shows.
        /// </summary>
        private void CreateIndex_Click(object sender, EventArgs e)
        {
            string tableName = "";
            switch ((DataBaseMagageTvType)tv.SelectedNode.Tag)
            {
                case DataBaseMagageTvType.Table:
                    tableName = tv.SelectedNode.Text.Trim();
                    break;
                case DataBaseMagageTvType.IndexNameBase:
                    tableName = tv.SelectedNode.Parent.Text.Trim();
                    break;
                case DataBaseMagageTvType.IndexName:
                    tableName = tv.SelectedNode.Parent.Parent.Text.Trim();
                    break;
            }

            CreateIndex f = new CreateIndex(tableName, "");
            f.ShowDialog();
            if (f.Accept)
            {
                RefreshTreeView();
            }
        }

        /// <summary>
        /// If an Edit page for this table is already open, CheckPageisExists selects it and no
        /// second page is made.
        /// </summary>
        private void EditeTable_Click(object sender, EventArgs e)
        {
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tv.SelectedNode.Text))
            {
                //新增表-编辑
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tv.SelectedNode.Text;
                page.TableName = tv.SelectedNode.Text;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                tabControl1.Controls.Add(page);

                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// Opens the table's rows in a page, reusing an existing Open page for the same table.
        /// </summary>
        private void ShowData_Click(object sender, EventArgs e)
        {
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Open, tv.SelectedNode.Text))
            {
                //打开
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tv.SelectedNode.Text;
                page.TableName = tv.SelectedNode.Text;
                page.TableState = ShoveSQLiteTabPage.ShowState.Open;
                tabControl1.Controls.Add(page);

                OpenTable(page);

                tabControl1.SelectedTab = page;
            }
        }

        #region 取索引
        /// <summary>
        /// Lists every index that sqlite_master records for the table, including indexes SQLite
        /// creates automatically. With no rows, the 索引 node is left without children.
        /// </summary>
        private void GetIndex(TreeNode node, DataRow dr)
        {
            string ConnectString = SQLite.BuildConnectString(_sitePath);
            DataTable dt = SQLite.Select(ConnectString, "select name from sqlite_master where type = 'index' and tbl_name = '" + SqlText(dr["name"].ToString()) + "'");
            if (dt != null && dt.Rows.Count > 0)
            {
                TreeNode[] childNode = new TreeNode[dt.Rows.Count];
                for (int i = 0; i < childNode.Length; i++)
                {
                    childNode[i] = new TreeNode();
                    childNode[i].Text = dt.Rows[i]["name"].ToString();
                    childNode[i].Tag = DataBaseMagageTvType.IndexName;
                }
                node.Nodes.AddRange(childNode);
            }
        }
        #endregion

        #region 左边树mousedown事件
        //右键时选择该节点
        private void tv_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A right-click in a TreeView does not change the selection by itself, so the node
            // under the pointer is found and selected here. The shared menu is attached to that
            // node and its items are toggled. Node types without a case here (root, 字段, columns)
            // get no menu from this handler.
            if (e.Button == MouseButtons.Right)
            {
                Point vPoint = new Point(e.X, e.Y);
                TreeNode currentNode = tv.GetNodeAt(vPoint);
                if (currentNode != null && currentNode.Tag != null)
                {
                    switch ((DataBaseMagageTvType)currentNode.Tag)
                    {
                        // Table-group node: create table and refresh.
                        case DataBaseMagageTvType.TableBase:
                            currentNode.ContextMenuStrip = menu;

                            currentNode.ContextMenuStrip.Items[0].Visible = true;
                            currentNode.ContextMenuStrip.Items[1].Visible = false;
                            currentNode.ContextMenuStrip.Items[2].Visible = false;
                            currentNode.ContextMenuStrip.Items[3].Visible = false;
                            currentNode.ContextMenuStrip.Items[4].Visible = false;
                            currentNode.ContextMenuStrip.Items[5].Visible = false;
                            currentNode.ContextMenuStrip.Items[6].Visible = false;
                            currentNode.ContextMenuStrip.Items[7].Visible = false;
                            currentNode.ContextMenuStrip.Items[8].Visible = false;
                            currentNode.ContextMenuStrip.Items[9].Visible = false;
                            currentNode.ContextMenuStrip.Items[10].Visible = true;
                            currentNode.ContextMenuStrip.Items[11].Visible = false;
                            break;
                        // Table node: create table, create index, edit table, open table, delete
                        // table, refresh and rename.
                        case DataBaseMagageTvType.Table:
                            currentNode.ContextMenuStrip = menu;
                            currentNode.ContextMenuStrip.Items[0].Visible = true;

                            currentNode.ContextMenuStrip.Items[1].Visible = true;
                            currentNode.ContextMenuStrip.Items[2].Visible = true;
                            currentNode.ContextMenuStrip.Items[3].Visible = true;
                            currentNode.ContextMenuStrip.Items[4].Visible = true;
                            currentNode.ContextMenuStrip.Items[5].Visible = false;
                            currentNode.ContextMenuStrip.Items[6].Visible = false;
                            currentNode.ContextMenuStrip.Items[7].Visible = false;
                            currentNode.ContextMenuStrip.Items[8].Visible = false;
                            currentNode.ContextMenuStrip.Items[9].Visible = false;
                            currentNode.ContextMenuStrip.Items[10].Visible = true;
                            currentNode.ContextMenuStrip.Items[11].Visible = true;
                            break;
                        // Index-group node: create index and refresh.
                        case DataBaseMagageTvType.IndexNameBase:
                            currentNode.ContextMenuStrip = menu;
                            currentNode.ContextMenuStrip.Items[0].Visible = false;
                            currentNode.ContextMenuStrip.Items[1].Visible = true;
                            currentNode.ContextMenuStrip.Items[2].Visible = false;
                            currentNode.ContextMenuStrip.Items[3].Visible = false;
                            currentNode.ContextMenuStrip.Items[4].Visible = false;
                            currentNode.ContextMenuStrip.Items[5].Visible = false;
                            currentNode.ContextMenuStrip.Items[6].Visible = false;
                            currentNode.ContextMenuStrip.Items[7].Visible = false;
                            currentNode.ContextMenuStrip.Items[8].Visible = false;
                            currentNode.ContextMenuStrip.Items[9].Visible = false;
                            currentNode.ContextMenuStrip.Items[10].Visible = true;
                            currentNode.ContextMenuStrip.Items[11].Visible = false;
                            break;
                        // Index node: create index, edit index and delete index.
                        case DataBaseMagageTvType.IndexName:
                            currentNode.ContextMenuStrip = menu;
                            currentNode.ContextMenuStrip.Items[0].Visible = false;
                            currentNode.ContextMenuStrip.Items[1].Visible = true;
                            currentNode.ContextMenuStrip.Items[2].Visible = false;

                            currentNode.ContextMenuStrip.Items[3].Visible = false;
                            currentNode.ContextMenuStrip.Items[4].Visible = false;
                            currentNode.ContextMenuStrip.Items[5].Visible = true;
                            currentNode.ContextMenuStrip.Items[6].Visible = true;
                            currentNode.ContextMenuStrip.Items[7].Visible = false;
                            currentNode.ContextMenuStrip.Items[8].Visible = false;
                            currentNode.ContextMenuStrip.Items[9].Visible = false;
                            currentNode.ContextMenuStrip.Items[10].Visible = false;
                            currentNode.ContextMenuStrip.Items[11].Visible = false;
                            break;
                    }
                    // Selected after the menu is set up, because every menu handler reads
                    // tv.SelectedNode.
                    tv.SelectedNode = currentNode;
                }
            }

        }
        #endregion
        #endregion

        #region 公共方法

        /// <summary>
        /// One pass over the tabs, raising the number each time a title matches the current
        /// candidate. Example: tabs "表 - Table_1" then "表 - Table_2" make num go 1 to 2 to 3, so
        /// the result is Table_3.
        /// </summary>
        private string CheckTableName(string Name)
        {
            int num = 1;
            foreach (TabPage page in tabControl1.TabPages)
            {
                if (page.Text.Replace("表 - ", "") == Name + num.ToString())
                {
                    num++;
                }
            }
            return Name + num.ToString();
        }

        private void RefreshTreeView()
        {
            InitiaTreeView();
        }

        // 是否已经打开编辑界面
        private bool CheckPageisExists(ShoveSQLiteTabPage.ShowState state, string tableName)
        {
            // Every tab is cast to ShoveSQLiteTabPage. A tab matching both state and table name is
            // selected as a side effect, and true is returned if any matched.
            bool kuang = false;
            ShoveSQLiteTabPage page;
            foreach (TabPage tpage in tabControl1.TabPages)
            {
                page = (ShoveSQLiteTabPage)tpage;
                if (page.TableState == state && page.TableName == tableName)
                {
                    tabControl1.SelectedTab = tpage;
                    kuang = true;
                }
            }

            return kuang;

        }

        // 转义SQL字符串中的单引号
        private string SqlText(string value)
        {
            // Doubles single quotes so a value can sit inside a '...' literal, for example O'Neil
            // becomes O''Neil; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion

        #region 表编辑状态

        /// <summary>
        /// Builds the column-definition grid. Its six columns are name, alias, type, hidden old
        /// name, hidden old alias and show flag, and their positions matter: the save and delete
        /// code reads cells 0 to 5 by index. The hidden old name is what tells an existing column
        /// from a newly added one when saving.
        /// </summary>
        private void EditeTable(ShoveSQLiteTabPage page)
        {
            DataGridView gv = new DataGridView();
            // With AutoGenerateColumns off, binding to GetTableColumnInfos' table fills only these
            // six columns, matched by DataPropertyName.
            gv.AutoGenerateColumns = false;
            page.GvEditeTable = gv;
            gv.CellBeginEdit += new DataGridViewCellCancelEventHandler(gv_CellBeginEdit);
            gv.CurrentCellDirtyStateChanged += new EventHandler(gv_CurrentCellDirtyStateChanged);
            // 单元格的值提交时标记修改
            gv.CellValueChanged += new DataGridViewCellEventHandler(gv_CurrentCellDirtyStateChanged);
            gv.PreviewKeyDown += new PreviewKeyDownEventHandler(gv_PreviewKeyDown);
            // Lets the type combo take typed text; gv_CellValidating then checks it.
            gv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(gv_EditingControlShowing);
            gv.CellValidating += new DataGridViewCellValidatingEventHandler(gv_CellValidating);



            DataGridViewTextBoxColumn ColName = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn ColAlias = new DataGridViewTextBoxColumn();
            DataGridViewComboBoxColumn ColType = new DataGridViewComboBoxColumn();
            DataGridViewCheckBoxColumn HiddenName = new DataGridViewCheckBoxColumn();
            DataGridViewCheckBoxColumn HiddenAlisName = new DataGridViewCheckBoxColumn();
            DataGridViewCheckBoxColumn isShow = new DataGridViewCheckBoxColumn();
            gv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // This order fixes the cell indexes the save code relies on: 0 name, 1 alias, 2 type,
            // 3 old name, 4 old alias, 5 show flag.
            gv.Columns.AddRange(new DataGridViewColumn[] { ColName, ColAlias, ColType, HiddenName, HiddenAlisName, isShow });
            gv.Name = "gv";
            gv.Dock = DockStyle.Fill;
            gv.TabIndex = 0;
            ColName.HeaderText = "列名";
            ColName.Name = "ColName";
            ColName.DataPropertyName = "ColName";

            ColAlias.HeaderText = "别名";
            ColAlias.Name = "ColAlias";
            ColAlias.DataPropertyName = "ColAlias";

            ColType.HeaderText = "数据类型";
            ColType.Width = 150;
            ColType.Name = "ColType";
            // Base type list; CheckColType and GetTableColumnInfos test against the same names.
            ColType.Items.AddRange(new string[] { "NVARCHAR", "TEXT", "INTEGER", "FLOAT", "TIMESTAMP", "BOOLEAN" });
            ColType.DataPropertyName = "ColType";

            HiddenName.HeaderText = "旧值";
            HiddenName.Name = "HiddenName";
            HiddenName.Visible = false;
            HiddenName.DataPropertyName = "HiddenName";

            HiddenAlisName.HeaderText = "旧别名";
            HiddenAlisName.Name = "HiddenAlisName";
            HiddenAlisName.Visible = false;
            HiddenAlisName.DataPropertyName = "HiddenAlisName";


            isShow.HeaderText = "是否后台显示";
            isShow.Name = "isShow";
            isShow.ValueType = typeof(bool);
            isShow.DataPropertyName = "isShow";

            // Open pages never come here; OpenTable builds its own grid.
            if (page.TableState == ShoveSQLiteTabPage.ShowState.Edit)
            {
                //选择为列表类型
                BindEditTableColumns(page, gv, ColType);

            }
            else if (page.TableState == ShoveSQLiteTabPage.ShowState.Create)
            {
                //新建表
                BindCreateTableColumns(gv);
            }

            page.Controls.Add(gv);
        }

        /// <summary>
        /// Applies only to the ColType combo column. A typed type that CheckColType accepts is
        /// added to the combo's Items (a combo cell cannot hold a value missing from Items) and
        /// written into the cell; a rejected one cancels validation, keeping focus in the cell.
        /// </summary>
        private void gv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView gv = sender as DataGridView;
            if (gv.Columns[e.ColumnIndex].Name == "ColType" && gv.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                DataGridViewComboBoxColumn ColumnType = gv.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;

                // The check is made on the upper-cased text.
                bool isTrue = CheckColType(e.FormattedValue.ToString().ToUpper());

                if (!ColumnType.Items.Contains(e.FormattedValue) && isTrue)
                {
                    ColumnType.Items.Add(e.FormattedValue);
                }

                if (isTrue)
                {
                    gv.CurrentCell.Value = e.FormattedValue;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Accepts a listed base type, or NVARCHAR with an optional non-negative length in
        /// parentheses. Examples: NVARCHAR passes; NVARCHAR(50) leaves (50), then 50, which is at
        /// least 0, so it passes; NVARCHAR(x) gives -1 from StrToInt and fails; NVARCHAR50 has no
        /// parentheses and fails.
        /// </summary>
        private bool CheckColType(string text)
        {
            if("NVARCHAR,TEXT,INTEGER,FLOAT,TIMESTAMP,BOOLEAN".Contains(text) || text.ToUpper().Contains("NVARCHAR"))
            {
                if (text.ToUpper().Contains("NVARCHAR"))
                {
                    string Value = text.ToUpper().Replace("NVARCHAR","");
                    if (Value == "")
                    {
                        return true;
                    }
                    else if (Value.Substring(0,1) == "(" &&
                             Value.Substring(Value.Length-1) == ")")
                    {
                        Value = Value.Replace("(", "").Replace(")", "");

                        int i = _Convert.StrToInt(Value, -1);

                        if (i < 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                    
                return true;
            }
            else
            return false;
        }

        /// <summary>
        /// The combo normally allows only listed items; DropDown style lets the user type a type
        /// such as NVARCHAR(100). This applies only to the ColType column.
        /// </summary>
        private void gv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewComboBoxEditingControl)
            {
                DataGridView gv = sender as DataGridView;
                if (gv.CurrentCell.OwningColumn.Name == "ColType")
                {
                    DataGridViewComboBoxEditingControl ColType = e.Control as DataGridViewComboBoxEditingControl;

                    ColType.DropDownStyle = ComboBoxStyle.DropDown;
                }
            }
        }

        /// <summary>
        /// A page in the Show state (set after a new table is saved or its name dialog is declined)
        /// ignores its first edit attempt and only switches to Eidt; the next attempt edits
        /// normally.
        /// </summary>
        private void gv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            ShoveSQLiteTabPage page = tabControl1.SelectedTab as ShoveSQLiteTabPage;

            if (page != null)
            {
                if (page.TableEditeState == ShoveSQLiteTabPage.EditeState.Show)
                {
                    page.TableEditeState = ShoveSQLiteTabPage.EditeState.Eidt;
                    e.Cancel = true;
                }
            }
        }

        #region 初始化列数据

        /// <summary>
        /// Seeds a new-table grid with a read-only ID row (name ID, alias ID, type INTEGER). The
        /// BlanchedAlmond background marks system rows, and gv_PreviewKeyDown refuses to delete
        /// them. SaveCreateTableDirty skips this row in the CREATE statement but still records it
        /// in T_TableColumns.
        /// </summary>
        private void BindCreateTableColumns(DataGridView gv)
        {
            DataGridViewRow dgvr = new DataGridViewRow();

            DataGridViewTextBoxCell dtc = new DataGridViewTextBoxCell();
            dtc.Value = "ID";
            DataGridViewTextBoxCell dtc2 = new DataGridViewTextBoxCell();
            dtc2.Value = "ID";
            DataGridViewTextBoxCell dtc3 = new DataGridViewTextBoxCell();
            dtc3.Value = "INTEGER";
            dgvr.Cells.AddRange(dtc, dtc2, dtc3);

            dgvr.ReadOnly = true;
            dgvr.DefaultCellStyle.BackColor = Color.BlanchedAlmond;
            gv.Rows.Add(dgvr);
        }

        /// <summary>
        /// Binds the grid to the table's parsed columns, then locks every row whose column
        /// T_TableColumns flags as a system column, giving it the same BlanchedAlmond marker. Rows
        /// are matched by the name in cell 0, and only an isSystem value that prints as True
        /// counts.
        /// </summary>
        private void BindEditTableColumns(ShoveSQLiteTabPage currentPage, DataGridView gv, DataGridViewComboBoxColumn ColType)
        {
            if (currentPage != null)
            {
                // ColType is passed so types outside the base list are added to the combo's Items
                // before the bound rows show them.
                gv.DataSource = GetTableColumnInfos(currentPage.TableName, ColType);

                DataTable tempTable = GetTableSystemColumns(currentPage.TableName);
                string ColumnName = "";
                foreach (DataGridViewRow dgvr in gv.Rows)
                {
                    ColumnName = dgvr.Cells[0].Value == null ? "" : dgvr.Cells[0].Value.ToString();
                    foreach (DataRow dr in tempTable.Rows)
                    {
                        if (ColumnName == dr["ColumnName"].ToString() && dr["isSystem"].ToString() == "True")
                        {
                            dgvr.ReadOnly = true;
                            dgvr.DefaultCellStyle.BackColor = Color.BlanchedAlmond;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the table's CREATE statement into one row per column: name and old name from the
        /// parsed name, alias and old alias from T_TableColumns, show flag from V_Tables, and a
        /// type string. Each column costs two more queries. Example: "Title NVARCHAR 50 0 0 0"
        /// gives ColType NVARCHAR(50), and that string is added to the combo's Items.
        /// </summary>
        private DataTable GetTableColumnInfos(string tableName, DataGridViewComboBoxColumn ColType)
        {
            string ConnectString = SQLite.BuildConnectString(_sitePath);
            DataTable dt = SQLite.Select(ConnectString, "select sql from sqlite_master where type = 'table' and [name] = '" + SqlText(tableName) + "' ;");
            DataTable resultDt = new DataTable();

            resultDt.Columns.Add("ColName", typeof(string));
            resultDt.Columns.Add("ColAlias", typeof(string));
            resultDt.Columns.Add("ColType", typeof(string));
            resultDt.Columns.Add("HiddenName", typeof(string));
            resultDt.Columns.Add("HiddenAlisName", typeof(string));
            // DataRow lookups by name ignore case when only one column matches, so the isShow
            // writes below reach this IsShow column.
            resultDt.Columns.Add("IsShow",typeof(bool));


            if (dt != null && dt.Rows.Count > 0)
            {
                string[] strArray = SplitParameters(dt.Rows[0]["sql"].ToString());
                for (int i = 0; i < strArray.Length; i++)
                {
                    string[] strArr = strArray[i].ToString().Split(' ');
                    DataRow newDr = resultDt.NewRow();
                    newDr["ColName"] = strArr[0].ToString();
                    newDr["HiddenName"] = strArr[0].ToString();
                    newDr["ColAlias"] = GetAlias(tableName, strArr[0].ToString());
                    newDr["HiddenAlisName"] = newDr["ColAlias"].ToString();

                    // GetIsShow returns upper-cased text, so only a stored value that prints as
                    // True counts as shown.
                    newDr["isShow"] = GetIsShow(tableName, strArr[0].ToString()) == "TRUE" ? true : false;

                    // A listed base type with length 0 is stored upper-cased; any other case ends
                    // up in the else branch.
                    if (("NVARCHAR,TEXT,INTEGER,FLOAT,TIMESTAMP,BOOLEAN").Contains(strArr[1].ToString().ToUpper())
                        &&
                        strArr[2].ToString() == "0")
                    {
                        newDr["ColType"] = strArr[1].ToString().ToUpper();
                    }
                    else
                    {
                        string ColTypeS = "";
                        if (strArr[2].ToString()!= "0")
                        {
                            // A non-zero length is put back in parentheses, and the type keeps the
                            // case it was written in.
                            ColTypeS = strArr[1].ToString().Trim() + "(" + strArr[2].ToString()+ ")";
                            newDr["ColType"] = ColTypeS;
                        }
                        else
                        {
                            ColTypeS = strArr[1].ToString().ToUpper();
                            newDr["ColType"] = ColTypeS;
                        }
                        if (ColType != null)
                        {
                            ColType.Items.Add(ColTypeS);
                        }
                        else
                        {
                            newDr["ColType"] = ColTypeS;
                        }
                    }
                    resultDt.Rows.Add(newDr);
                }
            }
            return resultDt;
        }
        /// <summary>
        /// Reads the show flag from V_Tables, requiring exactly one row; otherwise the result is
        /// "FALSE".
        /// </summary>
        private string GetIsShow(string TableName, string ColumnName)
        {

            DataTable dt = SQLite.Select(
                SQLite.BuildConnectString(_sitePath), 
                "select isShow from V_Tables where Name='" + SqlText(TableName) + 
                "' and ColumnName='" + SqlText(ColumnName) +
                "'");

            if (dt != null && dt.Rows.Count == 1)
            {
                return dt.Rows[0]["isShow"].ToString().ToUpper();
            }
            else
                return "FALSE";
        }

        /// <summary>
        /// Despite its name, the alias parameter carries a column name. The alias is returned only
        /// when the join yields exactly one row; otherwise it is empty.
        /// </summary>
        private string GetAlias(string tableName, string alias)
        {
            string str = "";
            string ConnectString = SQLite.BuildConnectString(_sitePath);
            DataTable dt = SQLite.Select(ConnectString, "select ColumnAliasName from T_Tables left join T_TableColumns " +
                "on T_Tables.ID = T_TableColumns.TableId " +
                "where T_Tables.Name = '" + SqlText(tableName) + "' and T_TableColumns.ColumnName = '" + SqlText(alias) + "'");
            if (dt != null && dt.Rows.Count == 1)
            {
                str = dt.Rows[0]["ColumnAliasName"].ToString();
            }
            return str;
        }
        #endregion

        /// <summary>
        /// Resets cb to the base type list, adds the given text if it is not already there, and
        /// shows it.
        /// </summary>
        private void ConfirmComboText(string text)
        {
            cb.Items.Clear();
            cb.Items.AddRange(new object[] { "NVARCHAR", "TEXT", "INTEGER", "FLOAT", "TIMESTAMP", "BOOLEAN" });
            bool kuang = false;
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.Items[i].ToString() == text)
                {
                    kuang = true;
                }
            }
            if (!kuang)
            {
                cb.Items.Add(text);
            }
            cb.Text = text;
        }

        #endregion

        #region 表打开

        /// <summary>
        /// Builds the data grid for an Open page, bound to every row of the selected node's table.
        /// Edits mark the page dirty, and both RowLeave and RowValidated go to gv_RowValidated,
        /// which writes the row.
        /// </summary>
        private void OpenTable(ShoveSQLiteTabPage page)
        {
            DataGridView gv = new DataGridView();
            gv.AutoGenerateColumns = false;
            gv.CurrentCellDirtyStateChanged += new EventHandler(gv_CurrentCellDirtyStateChanged);
            gv.PreviewKeyDown += new PreviewKeyDownEventHandler(gv_PreviewKeyDown);
            gv.RowValidated += new DataGridViewCellEventHandler(gv_RowValidated);
            // 单元格的值提交时标记修改，离开该行时写入
            gv.CellValueChanged += new DataGridViewCellEventHandler(gv_CurrentCellDirtyStateChanged);
            gv.RowLeave += new DataGridViewCellEventHandler(gv_RowValidated);
            gv.Dock = DockStyle.Fill;
            gv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Columns are generated from the DataTable, so their names and value types match the
            // table's columns; gv_RowValidated uses both to build its SQL.
            gv.AutoGenerateColumns = true;

            page.GvShowTable = gv;
            page.Controls.Add(gv);

            string ConnectString = SQLite.BuildConnectString(_sitePath);
            DataTable dt = SQLite.Select(ConnectString, "select * from " + tv.SelectedNode.Text);
            if (dt != null)
            {
                gv.DataSource = dt;
                // The first column is made read-only because the insert and update code treat it
                // as the row's ID and fill it themselves.
                gv.Columns[0].ReadOnly = true;
                tabControl1.SelectedTab = page;
            }
            else
            {
                MessageBox.Show("数据读取出错", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Shared by Edit, Create and Open grids. Ctrl+S saves Edit and Create pages; Open pages do
        /// not react to it, because their rows are written when left. Delete with selected rows
        /// asks first: on an Open page it deletes the rows by ID, on a column page it rebuilds the
        /// table without the selected columns.
        /// </summary>
        private void gv_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DataGridView gv = sender as DataGridView;
            ShoveSQLiteTabPage page = tabControl1.SelectedTab as ShoveSQLiteTabPage;

            if (e.Control == true && e.KeyCode == Keys.S)
            {
                if (page.TableState == ShoveSQLiteTabPage.ShowState.Edit)
                {
                    SaveUpdateTableDirty(gv, page);
                }
                else if (page.TableState == ShoveSQLiteTabPage.ShowState.Create)
                {
                    SaveCreateTableDirty(gv, page);
                }
            }

            if (e.KeyCode == Keys.Delete)
            {
                DataGridViewSelectedRowCollection dgvr = gv.SelectedRows;
                if (dgvr.Count > 0)
                {

                    if (MessageBox.Show("您确定要删除吗？", "删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        // PreviewKeyDown runs before the grid handles the key, so turning on
                        // AllowUserToDeleteRows here lets the grid remove the selected rows itself
                        // afterwards. On cancel, or for a protected row, it is turned off so
                        // nothing is removed.
                        gv.AllowUserToDeleteRows = true;

                        // Each selected row is deleted with its own statement, keyed on the ID in
                        // cell 0.
                        if (page.TableState == ShoveSQLiteTabPage.ShowState.Open)
                        {
                            foreach (DataGridViewRow dr in dgvr)
                            {
                                SQLite.ExecuteNonQuery(SQLite.BuildConnectString(_sitePath), "delete from " +
                                    page.TableName + " where Id = " + dr.Cells[0].Value.ToString());
                            }
                            gv.AllowUserToDeleteRows = true;
                        }
                        else
                        {
                            // A single selected system row is refused outright; when several rows
                            // are selected, system rows are kept by the filter in the loop below.
                            if (dgvr.Count == 1 && dgvr[0].DefaultCellStyle.BackColor == Color.BlanchedAlmond)
                            {
                                MessageBox.Show("系统字段列，不能删除!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                gv.AllowUserToDeleteRows = false;
                                return;
                            }
                            // The column is removed by rebuilding the table: copy the kept columns
                            // into a temporary backup, drop the table, recreate it with those
                            // columns, copy the data back, drop the backup and commit, all in one
                            // ExeSqls batch.
                            string sql1 = "BEGIN TRANSACTION; CREATE TEMPORARY TABLE [t1_backup]([Id] INTEGER  " +
             "NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                            string sql2 = "INSERT INTO t1_backup SELECT ";

                            string sql3 = "DROP TABLE " + page.TableName + "; ";
                            string sql4 = "CREATE TABLE " + page.TableName + "([Id] INTEGER  NOT NULL" +
                                " PRIMARY KEY AUTOINCREMENT ,";
                            string sql5 = "INSERT INTO " + page.TableName + " SELECT  ";
                            string sql6 = "DROP TABLE t1_backup;COMMIT;";

                            string sql7 = "delete from T_TableColumns where TableId =(select Id from T_Tables " +
                                "where [name] = '" + SqlText(page.TableName) + "') and ColumnName not in( ";

                            DataGridViewRow dgvR;
                            for (int i = 0; i < gv.Rows.Count; i++)
                            {
                                dgvR = gv.Rows[i];
                                // A row is kept unless it is both selected and not a system row;
                                // the grid's empty new-row placeholder is always skipped.
                                if (
                                    !(dgvr.Contains(dgvR)
                                    &&
                                    dgvR.DefaultCellStyle.BackColor != Color.BlanchedAlmond)
                                    &&
                                    !dgvR.IsNewRow)
                                {
                                    // The ID column is left out of the definitions because both
                                    // CREATE statements already start with an autoincrement Id,
                                    // but it stays in the copy lists, so existing IDs survive.
                                    if (dgvR.Cells[0].Value.ToString().ToLower() != "id")
                                    {
                                        // Every kept column is declared with its type from cell 2
                                        // and made nullable.
                                        sql1 += "[" + dgvR.Cells[0].Value.ToString() + "] " + dgvR.Cells[2].Value.ToString() + " NULL,";
                                        sql4 += "[" + dgvR.Cells[0].Value.ToString() + "] " + dgvR.Cells[2].Value.ToString() + " NULL,";
                                    }
                                    sql2 += "[" + dgvR.Cells[0].Value.ToString() + "],";
                                    sql5 += "[" + dgvR.Cells[0].Value.ToString() + "],";

                                    // Collects the kept names so the metadata delete removes
                                    // T_TableColumns rows only for dropped columns.
                                    sql7 += "'" + SqlText(dgvR.Cells[0].Value.ToString()) + "',";
                                }


                            }
                            // Drops the trailing comma and closes the list, for example
                            // "...,[Title] NVARCHAR(50) NULL," becomes "...,[Title] NVARCHAR(50)
                            // NULL);".
                            sql1 = sql1.Substring(0, sql1.Length - 1) + ");";
                            sql4 = sql4.Substring(0, sql4.Length - 1) + ");";

                            sql2 = sql2.Substring(0, sql2.Length - 1) + " FROM " + page.TableName + ";";
                            sql5 = sql5.Substring(0, sql5.Length - 1) + " FROM t1_backup;";

                            sql7 = sql7.Substring(0, sql7.Length - 1) + ")";

                            // The rebuild batch and the metadata delete are separate calls; the
                            // metadata delete runs after the batch.
                            ExeSqls(sql1 + sql2 + sql3 + sql4 + sql5 + sql6);

                            SQLite.ExecuteNonQuery(SQLite.BuildConnectString(_sitePath), sql7);
                        }
                    }
                    else
                    {
                        gv.AllowUserToDeleteRows = false;
                        return;
                    }
                }
            }
        }

        #region Gv数据加载完毕后执行事件

        /// <summary>
        /// 编辑事件
        /// </summary>
        private void gv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Also bound to CellValueChanged. It flags the selected tab, which is expected to be a
            // ShoveSQLiteTabPage.
            ShoveSQLiteTabPage page = tabControl1.SelectedTab as ShoveSQLiteTabPage;
            page.IsDirty = true;
        }

        /// <summary>
        /// Runs on both RowLeave and RowValidated for the same row. It acts only while the page is
        /// dirty and clears the flag on success, so the second call does nothing. A row whose ID
        /// cell is empty is inserted; any other row is updated by its ID.
        /// </summary>
        private void gv_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView gv = sender as DataGridView;
            string sql = "insert into " + ((ShoveSQLiteTabPage)tabControl1.SelectedTab).TableName + " ( ";
            string sql2 = " values ( ";

            bool kuang = false;
            string Values = "";

            // A new row bound to a DataTable holds DBNull in its ID cell: not null, but printing
            // as an empty string, which is how an unsaved row is recognized.
            if (gv.Rows[e.RowIndex].Cells[0].Value != null &&
                gv.Rows[e.RowIndex].Cells[0].Value.ToString() == "" &&
                ((ShoveSQLiteTabPage)tabControl1.SelectedTab).IsDirty)
            {
                //插入数据

                for (int i = 0; i < gv.Columns.Count; i++)
                {
                    Type s = gv.Columns[i].ValueType;

                    // Empty values are left out so the column default applies, except for
                    // booleans, which are always written; read-only columns such as the ID are
                    // left out too.
                    Values = gv.Rows[e.RowIndex].Cells[i].Value.ToString();
                    if (Values == "" && s.FullName != "System.Boolean")
                    {
                        continue;
                    }
                    if (gv.Columns[i].ReadOnly)
                    {
                        continue;
                    }
                    // The last column closes both lists with ")"; kuang records that so its value
                    // gets ")" instead of ",".
                    if (i == gv.Columns.Count - 1)
                    {
                        sql += "[" + gv.Columns[i].Name + "])";
                        kuang = true;
                    }
                    else
                    {
                        sql += "[" + gv.Columns[i].Name + "],";
                    }

                    if (s.FullName == "System.DateTime")
                    {
                        try
                        {
                            DateTime dTime = _Convert.StrToDateTime(Values, DateTime.Now.ToString());
                            // Dates are written as text in the sortable "s" pattern,
                            // yyyy-MM-ddTHH:mm:ss.
                            sql2 += "'" + dTime.ToString("s") + "'" + (kuang == true ? ")" : ",");
                        }
                        catch (Exception nn)
                        {
                            MessageBox.Show(nn.Message);
                            return;
                        }
                    }
                    else if (s.FullName == "System.String")
                    {
                        sql2 += "'" + SqlText(Values) + "'" + (kuang == true ? ")" : ",");
                    }
                    else if (s.FullName == "System.Boolean")
                    {
                        // Booleans are stored as 1 or 0.
                        string temp = Values == "True" ? "1" : "0";
                        sql2 += temp + (kuang == true ? ")" : ",");
                    }
                    else
                    {
                        sql2 += Values + (kuang == true ? ")" : ",");
                    }
                }

                // If the last column was skipped, neither list has been closed; the trailing comma
                // is swapped for ")". Example: ID read-only, Title "abc", Hits empty gives "(
                // [Title]," then "( [Title])", and values "'abc'," then "'abc')".
                if (!sql.Contains(")"))
                {
                    sql = sql.Substring(0, sql.Length - 1) + ")";
                }
                if (!sql2.Contains(")"))
                {
                    sql2 = sql2.Substring(0, sql2.Length - 1) + ")";
                }


                //自增ID值
                DataTable dt1 = SQLite.Select(SQLite.BuildConnectString(_sitePath), "select ID from "
                    + ((ShoveSQLiteTabPage)tabControl1.SelectedTab).TableName + " order by ID DESC");
                if (dt1 == null || dt1.Rows.Count < 0)
                {
                    MessageBox.Show("保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    // After a successful insert, the highest ID in the table is read back and
                    // written into the row's ID cell, so the next edit of this row takes the
                    // update path.
                    int i = SQLite.ExecuteNonQuery(SQLite.BuildConnectString(_sitePath), sql + sql2);
                    if (i >= 0)
                    {
                        string[] colName = sql2.Replace(" values ( ", "").Replace(")", "").Split(',');

                        string[] colValue = sql.Replace("insert into " + ((ShoveSQLiteTabPage)tabControl1.SelectedTab).TableName + " ( ", "").Split(',');

                        dt1 = SQLite.Select(SQLite.BuildConnectString(_sitePath), "select ID from "
                            + ((ShoveSQLiteTabPage)tabControl1.SelectedTab).TableName + " order by ID DESC");
                        if (dt1 == null || dt1.Rows.Count == 0)
                        {
                            // If the read-back returns nothing, the ID cell is set to 1.
                            gv.Rows[e.RowIndex].Cells[0].Value = 1;
                        }
                        else
                        {
                            gv.Rows[e.RowIndex].Cells[0].Value = _Convert.StrToInt(dt1.Rows[0]["ID"].ToString(), -1);
                        }
                        ((ShoveSQLiteTabPage)tabControl1.SelectedTab).IsDirty = false;
                    }
                    else
                    {
                        MessageBox.Show("保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }



            }
            else if (((ShoveSQLiteTabPage)tabControl1.SelectedTab).IsDirty)
            {
                //更新数据
                sql = "update " + ((ShoveSQLiteTabPage)tabControl1.SelectedTab).TableName + " set ";
                // Update path: every writable column is set, in grid order, and the statement is
                // keyed on the row's ID.
                sql2 = "";

                for (int i = 0; i < gv.Columns.Count; i++)
                {
                    // Read-only columns, such as the ID, are not written.
                    Values = gv.Rows[e.RowIndex].Cells[i].Value.ToString();
                    if (gv.Columns[i].ReadOnly)
                    {
                        continue;
                    }

                    sql2 += "[" + gv.Columns[i].Name + "] = ";
                    // kuang marks the last column, so its value ends with a space before the WHERE
                    // clause instead of a comma.
                    if (i == gv.Columns.Count - 1)
                    {
                        kuang = true;
                    }

                    Type s = gv.Columns[i].ValueType;
                    if (s.FullName == "System.DateTime")
                    {
                        try
                        {
                            DateTime dTime = _Convert.StrToDateTime(Values, DateTime.Now.ToString());
                            sql2 += "'" + dTime.ToString("s") + "'" + (kuang == true ? " " : ",");
                        }
                        catch (Exception nn)
                        {
                            MessageBox.Show(nn.Message);
                            return;
                        }
                    }
                    else if (s.FullName == "System.String")
                    {
                        sql2 += "'" + SqlText(Values) + "'" + (kuang == true ? " " : ",");
                    }
                    else if (s.FullName == "System.Boolean")
                    {
                        string temp = Values == "True" ? "1" : "0";
                        sql2 += temp + (kuang == true ? " " : ",");
                    }
                    else
                    {
                        // An empty numeric value is written as 0.
                        Values = Values == "" ? "0" : Values;
                        sql2 += Values + (kuang == true ? " " : ",");
                    }
                }

                // The ID in cell 0 must parse to a non-negative number; otherwise nothing is
                // written.
                int j = _Convert.StrToInt(gv.Rows[e.RowIndex].Cells[0].Value.ToString(), -1);
                if (j < 0)
                {
                    MessageBox.Show("修改失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                sql2 = sql2 + "where ID = " + j.ToString();

                int result = SQLite.ExecuteNonQuery(SQLite.BuildConnectString(_sitePath), sql + sql2);
                if (result < 0)
                {
                    MessageBox.Show("修改失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ((ShoveSQLiteTabPage)tabControl1.SelectedTab).IsDirty = false;
            }
        }

        #endregion

        #region 分便数据

        /// <summary>
        /// Takes the text between the first "(" and the last ")" of a CREATE statement, splits it
        /// on commas and normalizes each part. Example: "CREATE TABLE T([Id] INTEGER NOT NULL
        /// PRIMARY KEY AUTOINCREMENT ,[Title] NVARCHAR(50) NULL)" gives "Id INTEGER 0 1 1 1" and
        /// "Title NVARCHAR 50 0 0 0".
        /// </summary>
        private string[] SplitParameters(string input)
        {
            input = input.Substring(input.IndexOf("(") + 1);
            input = input.Substring(0, input.LastIndexOf(")"));

            string[] inputs = input.Split(',');
            if (inputs == null || inputs.Length < 1)
            {
                return null;
            }

            for (int i = 0; i < inputs.Length; i++)
            {
                inputs[i] = FilterLengthDescription(inputs[i]);
            }

            return inputs;
        }

        // 过滤自动增长字段
        private string FilterLengthDescription(string input)
        {
            // Produces "name type length autoincrement primarykey notnull", with the flags as 1 or
            // 0. Input with fewer than two space-separated tokens gives an empty string.
            input = input.Replace("\r\n", "").Trim();

            bool isAutoIncrement = input.ToUpper().Contains(" AUTOINCREMENT");
            bool isPrimaryKey = input.ToUpper().Contains("PRIMARY KEY");
            bool isNotNull = input.ToUpper().Contains(" NOT NULL");

            string[] strArr = input.Split(' ');
            if (strArr == null || strArr.Length < 2)
            {
                return "";
            }
            // 字段名
            if (strArr[0].StartsWith("["))
            {
                // Surrounding brackets are removed by dropping the first and last characters of
                // the name token.
                strArr[0] = strArr[0].Substring(1, strArr[0].Length - 2);
            }
            // 字段类型
            int length = 0;
            // A length such as (50) is split off the type token. int.Parse throws if the text
            // inside the parentheses is not an integer.
            if (strArr[1].Contains("("))
            {
                string temp = strArr[1].Substring(strArr[1].IndexOf("("));
                temp = temp.Substring(1, temp.Length - 2);
                length = int.Parse(temp);

                strArr[1] = strArr[1].Substring(0, strArr[1].IndexOf("("));
            }
            return strArr[0] + " " + strArr[1] + " " + length.ToString()
                + " " + (isAutoIncrement ? "1" : "0") + " " + (isPrimaryKey ? "1" : "0") + " " + (isNotNull ? "1" : "0");
        }
        #endregion

        /// <summary>
        /// Saves a dirty column-edit page by rebuilding the table from the grid, then syncs
        /// T_TableColumns. It returns -1 when the page or its grid is missing or the rebuild fails,
        /// and 0 otherwise. It always clears IsDirty and rebuilds the tree on the success path.
        /// </summary>
        private int SaveUpdateTableDirty(DataGridView dgv, ShoveSQLiteTabPage currentPage)
        {
            if (currentPage == null || currentPage.GvEditeTable == null)
            {
                return -1;
            }

            if (currentPage.IsDirty)
            {
                #region 修改
                string sql1 = "BEGIN TRANSACTION; CREATE TEMPORARY TABLE [t1_backup]([Id] INTEGER  " +
                 "NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                string sql2 = "INSERT INTO t1_backup ( ";
                string sql3 = "";

                string sql4 = "DROP TABLE " + currentPage.TableName + "; ";
                string sql5 = "CREATE TABLE " + currentPage.TableName + "([Id] INTEGER  NOT NULL" +
                    " PRIMARY KEY AUTOINCREMENT ,";
                // SELECT * works because the backup and the recreated table declare the same
                // columns in the same order, both built in the loop below.
                string sql6 = "INSERT INTO " + currentPage.TableName + " SELECT *";
                string sql7 = "DROP TABLE t1_backup;COMMIT;";



                DataTable dt1 = GetTableColumnInfos(currentPage.TableName, null);

                ArrayList newColInfos = new ArrayList();
                ArrayList delColInfos = new ArrayList();
                Field colInfo;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    DataGridViewRow dgvR = dgv.Rows[i];
                    if (dgvR.IsNewRow)
                    {
                        continue;
                    }

                    // A non-empty old name (cell 3) marks a column loaded from the table; its data
                    // is copied from the old name into the name now in cell 0, so a rename keeps
                    // its data. Columns the user added have no old name (DBNull reads as empty)
                    // and start with no data.
                    if (dgvR.Cells[3].Value.ToString() != "")
                    {
                        sql2 += "[" + dgvR.Cells[0].Value.ToString() + "],";
                        // Example: Title renamed to Heading gives sql2 "[Heading]," and sql3
                        // "[Title],", later becoming "INSERT INTO t1_backup ( [Heading])SELECT
                        // [Title] FROM T;".
                        sql3 += "[" + dgvR.Cells[3].Value.ToString() + "],";

                        colInfo = new Field();
                        colInfo.OldColName = dgvR.Cells[3].Value.ToString();
                        colInfo.OldColAlisName = dgvR.Cells[4].Value.ToString();

                        colInfo.NewcolName = dgvR.Cells[0].Value.ToString();
                        colInfo.NewcolAlisName = dgvR.Cells[1].Value.ToString();
                        if (dgvR.Cells[5].Value != null && dgvR.Cells[5].Value.ToString().ToUpper() == "TRUE")
                        {
                            colInfo.IsShow = 1;
                        }
                        else
                        {
                            colInfo.IsShow = 0;
                        }

                        newColInfos.Add(colInfo);
                    }
                    else
                    {
                        colInfo = new Field();
                        colInfo.NewcolName = dgvR.Cells[0].Value.ToString();
                        colInfo.NewcolAlisName = dgvR.Cells[1].Value.ToString();
                        delColInfos.Add(colInfo);
                    }

                    // The ID is left out here because both CREATE statements already declare it.
                    if (dgvR.Cells[0].Value.ToString().ToLower() != "id")
                    {
                        sql1 += "[" + dgvR.Cells[0].Value.ToString() + "] " + dgvR.Cells[2].Value.ToString() + " NULL,";
                        sql5 += "[" + dgvR.Cells[0].Value.ToString() + "] " + dgvR.Cells[2].Value.ToString() + " NULL,";
                    }
                }

                sql1 = sql1.Substring(0, sql1.Length - 1) + ");";
                sql5 = sql5.Substring(0, sql5.Length - 1) + ");";
                sql2 = sql2.Substring(0, sql2.Length - 1) + ")";
                sql3 = sql3.Substring(0, sql3.Length - 1);
                sql2 = sql2 + "SELECT " + sql3 + " FROM " + currentPage.TableName + ";";
                sql6 = sql6 + " FROM t1_backup;";

                // The whole rebuild runs as one transaction through ExeSqls; a failure shows a
                // message and returns -1 before any metadata is touched.
                if (ExeSqls(sql1 + sql2 + sql4 + sql5 + sql6 + sql7) < 0)
                {
                    MessageBox.Show("保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return -1;
                }



                string sql = "BEGIN TRANSACTION;";
                // ExecuteScalar may return null; adding "" turns that into an empty string, so the
                // metadata step is skipped for a table with no T_Tables row.
                object o2 = SQLite.ExecuteScalar(SQLite.BuildConnectString(_sitePath), "select id from T_Tables where [name] = '" + SqlText(currentPage.TableName) + "'");
                if (!string.IsNullOrEmpty(o2 + ""))
                {
                    for (int i = 0; i < newColInfos.Count; i++)
                    {
                        colInfo = newColInfos[i] as Field;
                        // Existing columns are matched by their old name and get the new name,
                        // alias and show flag.
                        sql += "update T_TableColumns set [ColumnName] = '" + SqlText(colInfo.NewcolName) +
                            "',[ColumnAliasName] = '" + SqlText(colInfo.NewcolAlisName) + "',[IsShow] = '" + colInfo.IsShow.ToString() + "' where TableId = " + int.Parse(o2.ToString()) +
                            " and [ColumnName] = '" + SqlText(colInfo.OldColName) + "';";
                    }
                    for (int i = 0; i < delColInfos.Count; i++)
                    {
                        colInfo = delColInfos[i] as Field;
                        sql += "insert into T_TableColumns([TableId],[ColumnName],[ColumnAliasName],[isSystem]) values(" + int.Parse(o2.ToString())
                            + ",'" + SqlText(colInfo.NewcolName) + "','" + SqlText(colInfo.NewcolAlisName) + "',0); ";
                    }
                    ExeSqls(sql + " COMMIT;");
                }
                #endregion
            }

            currentPage.IsDirty = false;
            RefreshTreeView();

            return 0;
        }
        /// <summary>
        /// Asks for the new table's name and alias, creates the table with an autoincrement ID plus
        /// the grid's columns, records it in T_Tables and T_TableColumns, then turns the page into
        /// an Edit page for the new table. Codes: -1 no page or grid, -2 empty column name, -3
        /// empty type, -4 table missing afterwards, -5 no ID found, -6 dialog declined, 0
        /// otherwise.
        /// </summary>
        private int SaveCreateTableDirty(DataGridView dgv, ShoveSQLiteTabPage currentPage)
        {
            if (currentPage == null || currentPage.GvEditeTable == null)
            {
                return -1;
            }
            if (currentPage.IsDirty)
            {
                #region 新建表部分

                CreateTable f = new CreateTable();


                f.ShowDialog();
                if (f.Accept)
                {
                    string ConnectString = SQLite.BuildConnectString(_sitePath);

                    string strsql = "begin transaction; create table " + f.TableName + "\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,";

                    string sql1 = "insert into T_Tables(Name,AliasName,isSystem) values('" + SqlText(f.TableName) + "','" + SqlText(f.TableAliax) + "',0);";


                    string sql = "";
                    #region 遍历配置属性
                    //遍历配置属性
                    foreach (DataGridViewRow item in dgv.Rows)
                    {
                        // The last grid row is the empty new-row placeholder and ends the loop.
                        if (item == dgv.Rows[dgv.Rows.Count - 1])
                        {
                            break;
                        }
                        if (item.Cells[0].Value == null || item.Cells[0].Value.ToString() == "")
                        {
                            MessageBox.Show("列名不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return -2;
                        }
                        if (item.Cells[2].Value == null || item.Cells[2].Value.ToString() == "")
                        {
                            MessageBox.Show("类型不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return -3;
                        }

                        //插入T_TableCoumn
                        sql += "insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,isSystem) values(";
                        // The metadata inserts carry a {0} placeholder, because the table's
                        // T_Tables ID is known only after the CREATE batch has run.
                        sql += "{0},'" + SqlText(item.Cells[0].Value.ToString()) + "','" + SqlText(item.Cells[1].Value == null ? "" : item.Cells[1].Value.ToString()) + "',0);";

                        // Row 0 is the seeded ID row; the CREATE statement already declares ID, so
                        // the row is only recorded in T_TableColumns.
                        if (item != dgv.Rows[0])
                        {
                            strsql += item.Cells[0].Value.ToString().Trim() + " " + item.Cells[2].Value.ToString() + ",";
                        }
                    }
                    #endregion

                    // Removes the trailing comma. Example: rows ID and Title NVARCHAR(50) give
                    // "create table News\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,Title
                    // NVARCHAR(50)\n);".
                    strsql = strsql.Substring(0, strsql.Length - 1);
                    strsql += "\n);";
                    strsql += sql1;
                    strsql += "commit;";
                    ExeSqls(strsql);

                    // Success is judged by whether the table now exists in sqlite_master, not by
                    // ExeSqls' return value.
                    DataTable dtIsExists = SQLite.Select(SQLite.BuildConnectString(_sitePath), "select * from sqlite_master where name = '" + SqlText(f.TableName) + "'");
                    if (dtIsExists == null || dtIsExists.Rows.Count != 1)
                    {
                        return -4;
                    }

                    // The newest T_Tables row, the one with the highest ID, is taken to be the one
                    // just inserted.
                    int intTableID = _Convert.StrToInt(SQLite.ExecuteScalar(SQLite.BuildConnectString(_sitePath), "Select ID from T_Tables order by ID DESC limit 1;").ToString(), -1);

                    if (intTableID < 0)
                    {
                        return -5;
                    }

                    // Puts the new table's ID into every {0} placeholder, then runs the metadata
                    // inserts.
                    sql = string.Format(sql, intTableID);
                    ExeSqls(sql);

                    //将当前页修改成 Edit状态，使用户可以进一步修改编辑表
                    currentPage.TableEditeState = ShoveSQLiteTabPage.EditeState.Show;
                    currentPage.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                    currentPage.IsDirty = false;
                    currentPage.Text = "表 - " + f.TableName;
                    currentPage.TableName = f.TableName;
                    // The grid is bound again as 编辑表 binds it, so each column keeps the stored name its edits update.
                    BindEditTableColumns(currentPage, dgv, dgv.Columns["ColType"] as DataGridViewComboBoxColumn);
                    // The tree is rebuilt so the new table appears.
                    RefreshTreeView();
                }
                else
                {
                    // Declining the name dialog resets the page to Show and returns -6, which
                    // keeps the page open when called from CloseTabPage.
                    currentPage.TableEditeState = ShoveSQLiteTabPage.EditeState.Show;
                    return -6;
                }
                #endregion
            }

            return 0;
        }

        /// <summary>
        /// Returns the CREATE statement row for one table from sqlite_master.
        /// </summary>
        private DataTable GetTableInfos(string tableName)
        {
            string ConnectString = SQLite.BuildConnectString(_sitePath);
            DataTable dt = SQLite.Select(ConnectString, "select sql from sqlite_master where type = 'table' and [name] = '" + SqlText(tableName) + "'");
            return dt;
        }

        // 判断列是否为系统字段
        private DataTable GetTableSystemColumns(string tableName)
        {
            // Returns every T_TableColumns row for the table, found through its T_Tables ID;
            // BindEditTableColumns reads ColumnName and isSystem from it.
            string ConnectString = SQLite.BuildConnectString(_sitePath);

            DataTable dt = SQLite.Select(ConnectString, "select * from T_TableColumns where TableId = " +
                "(select Id from T_Tables where [Name] = '" + SqlText(tableName) + "')");
            return dt;
        }

        // 鼠标关闭当期TabPage
        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            // The tab menu is attached only when a right-click lands strictly inside the selected
            // tab's header rectangle; MouseLeave detaches it, so right-clicks on the page body do
            // not show it.
            if (tabControl1.SelectedIndex < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                int X = e.X;
                int Y = e.Y;
                Rectangle rect = tabControl1.GetTabRect(tabControl1.SelectedIndex);
                if (X > rect.X && X < rect.Right && Y > rect.Y && Y < rect.Bottom)
                {
                    tabControl1.ContextMenuStrip = menuTabPage;
                }
            }
        }

        private void tabControl1_MouseLeave(object sender, EventArgs e)
        {
            tabControl1.ContextMenuStrip = null;
        }


        // 标签双击事件
        private void tabControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the selected tab's header closes that page through CloseTabPage,
            // which may prompt to save first.
            if (tabControl1.SelectedIndex < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                int X = e.X;
                int Y = e.Y;
                Rectangle rect = tabControl1.GetTabRect(tabControl1.SelectedIndex);
                if (X > rect.X && X < rect.Right && Y > rect.Y && Y < rect.Bottom)
                {
                    ShoveSQLiteTabPage currentPage = tabControl1.SelectedTab as ShoveSQLiteTabPage;

                    CloseTabPage(currentPage);
                }
            }
        }

        /// <summary>
        /// Runs a whole semicolon-separated batch, for example BEGIN ... COMMIT, as one command on
        /// its own connection built from the database path. It returns -1 if anything throws and 0
        /// otherwise. When a statement fails, the connection is closed before COMMIT, so the open
        /// transaction is not committed.
        /// </summary>
        private int ExeSqls(string sqls)
        {
            SQLiteConnection conn = new SQLiteConnection(string.Format("data source={0}", _sitePath));
            try
            {
                if (!(conn.State == ConnectionState.Open))
                {
                    conn.Open();
                    SQLiteCommand cmd = new SQLiteCommand(sqls, conn);
                    cmd.ExecuteNonQuery();
                }
            }
            catch
            {
                conn.Close();
                return -1;
            }
            finally
            {
                conn.Close();
            }
            return 0;
        }
        #endregion
        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// Disposes designer-created components, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree, splitter and tab control and wires their events. Docking follows add
        /// order in reverse: the tree, added last, takes the left 200 pixels first, the splitter
        /// sits beside it and the tab control fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseManage));
            this.tv = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tv
            // 
            this.tv.Dock = System.Windows.Forms.DockStyle.Left;
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            this.tv.Size = new System.Drawing.Size(200, 506);
            this.tv.TabIndex = 0;
            this.tv.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tv_AfterLabelEdit);
            this.tv.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tv_PreviewKeyDown);
            this.tv.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tv_MouseDown);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(10, 506);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(210, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(674, 506);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.MouseLeave += new System.EventHandler(this.tabControl1_MouseLeave);
            this.tabControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDoubleClick);
            this.tabControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDown);
            // 
            // DatabaseManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 506);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tv);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DatabaseManage";
            this.ShowInTaskbar = false;
            this.Text = "SolteVex.0数据库管理工具";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Carries one column's old and new name, old and new alias, and show flag (1 or 0) from
        /// the grid pass of SaveUpdateTableDirty to its T_TableColumns pass.
        /// </summary>
        public class Field
        {
            private string _oldcolName;

            public string OldColName
            {
                get { return _oldcolName; }
                set { _oldcolName = value; }
            }


            private string _oldcolAlisName;

            public string OldColAlisName
            {
                get { return _oldcolAlisName; }
                set { _oldcolAlisName = value; }
            }


            private string _newcolName;

            public string NewcolName
            {
                get { return _newcolName; }
                set { _newcolName = value; }
            }


            private string _newcolAlisName;

            public string NewcolAlisName
            {
                get { return _newcolAlisName; }
                set { _newcolAlisName = value; }
            }

            private int _isShow;

            public int IsShow
            {
                get { return _isShow; }
                set { _isShow = value; }
            }



        }

    }
}
