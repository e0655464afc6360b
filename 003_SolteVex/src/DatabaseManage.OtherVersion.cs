/*
 * Lets the user browse and change the schema and rows of one SQLite database file kept under
 * App_Data next to the given site path. InitiaTreeView builds the tree on the left from
 * sqlite_master, with one node per user table and column and index nodes under it; node tags
 * decide which items of the shared context menu show and which handler runs. Tables open as tabs,
 * either as a column grid for structure edits (Edit or Create state) or as a data grid (Open
 * state), and each tab's state, table name and dirty flag live on its ShoveSQLiteTabPage.
 * Structure saves rebuild a table through a temporary backup copy and then update the T_Tables and
 * T_TableColumns metadata. Data grids write a row when it is validated. Statement batches go
 * through ExeSqls, which returns 0 or -1, and single queries go through the Shove.Database.SQLite
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Shove.Database;
using System.Collections;
using System.Data.SQLite;

namespace SolteVex
{
    public class DatabaseManage : Form
    {
        /// <summary>
        /// Full path of the database file, derived once in the constructor; every connection string
        /// in this form and the ExeSqls connection are built from it.
        /// </summary>
        private string _sitePath;

        /// <summary>
        /// Single context menu shared by all tree nodes. tv_MouseDown addresses its items by
        /// position, so the AddRange order in InitiaContextMenu (create table 0, create index 1,
        /// edit table 2, open 3, delete table 4, edit index 5, delete index 6, the three column
        /// items 7 to 9, refresh 10, rename 11) must stay in step with those indexes.
        /// </summary>
        private ContextMenuStrip menu;
        /// <summary>
        /// Menu for tab headers; it is attached to the tab control only while a right-click lands
        /// on the selected tab's header.
        /// </summary>
        private ContextMenuStrip menuTabPage;

        /// <summary>
        /// The site path is cut after its last backslash and App_Data\Sd.s3db is appended, so a
        /// path such as D:\web\default.aspx gives D:\web\App_Data\Sd.s3db; with no backslash
        /// LastIndexOf returns -1 and the relative path App_Data\Sd.s3db is used. The path must be
        /// set before InitiaTreeView, which queries the file, and InitializeComponent must run
        /// before it because the tree and tab control are created there.
        /// </summary>
        public DatabaseManage(string sitePath)
        {
            this._sitePath= sitePath.Substring(0, sitePath.LastIndexOf("\\") + 1) + "App_Data\\Sd.s3db";
            InitializeComponent();
            InitiaTreeView();
            InitiaContextMenu();
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch, and RefreshTreeView refreshes by calling it. The
        /// shape is root (database file name), then the table group node, one node per table, a
        /// column group and an index group, and finally column and index leaves. Handlers elsewhere
        /// rely on that depth when they climb Parent or Parent.Parent to find a table name.
        /// </summary>
        private void InitiaTreeView()
        {
            tv.Nodes.Clear();
            TreeNode tn = new TreeNode();
            // The root text is the file name after the last backslash, for example Sd.s3db.
            tn.Text = this._sitePath.Substring(this._sitePath.LastIndexOf("\\") + 1);
            tn.Tag = DataBaseMagageTvType.DataBase;
            tv.Nodes.Add(tn);
            tn = new TreeNode();
            tn.Text = "表";
            tn.Tag = DataBaseMagageTvType.TableBase;
            tv.Nodes[0].Nodes.Add(tn);
            //填充节点
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            // Internal sqlite_ tables are filtered out in SQL and rows come back sorted by name,
            // so table nodes appear alphabetically. The sql column is the CREATE TABLE text that
            // GetNode parses for columns.
            DataTable dt = Shove.Database.SQLite.Select(conn, "select name, sql from sqlite_master where type = 'table' and name not like 'sqlite_%' order by name;");
           
            foreach (DataRow dr in dt.Rows)
            {
                // T_Tables and T_TableColumns hold the names, aliases and flags that the rest of
                // this form reads and writes for each user table, so they are kept out of the list
                // the user can edit or drop.
                if (dr["name"].ToString() == "T_Tables"
                    || dr["name"].ToString() == "T_TableColumns")
                {
                    continue;
                }
                tn = new TreeNode();
                tn.Text = dr["name"].ToString();
                tv.Nodes[0].Nodes[0].Nodes.Add(tn);
                tn.Tag = DataBaseMagageTvType.Table;
                // Each table node gets exactly two children, the column group first and the index
                // group second.
                tn.Nodes.AddRange(GetNode(dr));
            }
            // Only the root and the table group are expanded, so after each rebuild the table list
            // is visible and every deeper node starts collapsed.
            tv.Nodes[0].Nodes[0].Expand();
            tv.Nodes[0].Expand();
        }

        /// <summary>
        /// Returns the column and index group nodes for one sqlite_master row. The column group is
        /// filled by parsing the row's CREATE statement and the index group by a separate
        /// sqlite_master query, so a table with no indexes still gets an empty index group.
        /// </summary>
        private TreeNode[] GetNode(DataRow dr)
        {
            TreeNode[] tns = new TreeNode[2];
            if (tns.Length > 0)
            {
                tns[0] = new TreeNode();
                tns[0].Text = "字段";
                tns[0].Tag = DataBaseMagageTvType.ColumnNameBase;
                GetColName(tns[0], dr);
                tns[1] = new TreeNode();
                tns[1].Text = "索引";
                tns[1].Tag = DataBaseMagageTvType.IndexNameBase;
                GetIndex(tns[1], dr);
            }
            return tns;
        }

        /// <summary>
        /// Each parsed parameter has the form name type length autoincrement primarykey notnull
        /// (see FilterLengthDescription), so its first space-separated token is the column name;
        /// leaves come out in declaration order.
        /// </summary>
        private void GetColName(TreeNode node, DataRow dr)
        {
            //解析字符串
            string[] parameters = SplitParameters(dr["sql"].ToString());
            TreeNode[] tns = new TreeNode[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                string[] arrayStr = parameters[i].ToString().Split(' ');
                tns[i] = new TreeNode();
                tns[i].Text = arrayStr[0];
                tns[i].Tag = DataBaseMagageTvType.ColumnName;
            }
            node.Nodes.AddRange(tns);
        }

        #region context menu event handler
        /// <summary>
        /// Delete on the tree acts only on table and index nodes, matched by the string form of the
        /// node tag. Both paths ask for confirmation before anything is executed.
        /// </summary>
        private void tv_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                switch(tv.SelectedNode.Tag.ToString())
                {
                    case "Table":
                        DelteTable();
                        break;
                    case "IndexName":
                        DeleteIndex();
                        break;
                    default:
                        break;
                }           
            }
        }

        /// <summary>
        /// Runs after a rename started by ReName_Click. LabelEdit is switched back off so labels
        /// can be edited only through that menu item. The table rename and the matching T_Tables
        /// row update go in one transaction string; if ExeSqls returns -1 the edit is cancelled and
        /// the node keeps its old label. When e.Label equals the old text, nothing is executed.
        /// </summary>
        private void tv_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            string oldName = tv.SelectedNode.Text;
            tv.SelectedNode.EndEdit(true);
            tv.LabelEdit = false;
            if (oldName != e.Label)
            {
                string sqls = "begin transaction;alter table " + oldName + " rename to " + e.Label + ";";
                int result ;
                sqls += "update T_Tables set Name = '" + e.Label + "' where Name ='" + oldName + "';";
                sqls += "commit;";
                result = ExeSqls(sqls);
                if (result < 0)
                {
                    e.CancelEdit = true;
                }
            }
        }

        /// <summary>
        /// Creates all twelve tree menu items hidden; tv_MouseDown later makes the right subset
        /// visible for the clicked node. Each item's Click is wired to one handler here, so adding
        /// an item means adding it to the AddRange array and also extending every case in
        /// tv_MouseDown by one index.
        /// </summary>
        private void InitiaContextMenu()
        {
            this.menu = new ContextMenuStrip();
            ToolStripMenuItem refresh = new ToolStripMenuItem();
            ToolStripMenuItem createTableItem = new ToolStripMenuItem();
            ToolStripMenuItem createTableIndexItem = new ToolStripMenuItem();
            ToolStripMenuItem editeTableItem = new ToolStripMenuItem();
            ToolStripMenuItem openTableItem = new ToolStripMenuItem();
            ToolStripMenuItem deleteTableItem = new ToolStripMenuItem();
            ToolStripMenuItem editeIndexItem = new ToolStripMenuItem();
            ToolStripMenuItem deleteIndexItem = new ToolStripMenuItem();
            ToolStripMenuItem createColumn = new ToolStripMenuItem();
            ToolStripMenuItem editeColumn = new ToolStripMenuItem();
            ToolStripMenuItem deleteColumn = new ToolStripMenuItem();
            ToolStripMenuItem reName = new ToolStripMenuItem();
            // Positions in this array are the indexes that tv_MouseDown uses to show and hide
            // items.
            this.menu.Items.AddRange(new ToolStripItem[] { createTableItem ,createTableIndexItem,editeTableItem,openTableItem, deleteTableItem,editeIndexItem,deleteIndexItem,createColumn,editeColumn,deleteColumn,refresh,reName});
            this.menu.Name = "NodeFileContent";
            this.menu.Size = new System.Drawing.Size(153, 92);
            //
            //refresh
            //
            refresh.Name = "refresh";
            refresh.Visible=false;
            refresh.Size = new System.Drawing.Size(152, 22);
            refresh.Text = "刷新";
            refresh.Click += new EventHandler(Refresh_Click);
            //
            //createTableItem
            //
            createTableItem.Name = "CreateTableItem";
            createTableItem.Visible = false;
            createTableItem.Size = new System.Drawing.Size(152, 22);
            createTableItem.Text = "创建表";
            createTableItem.Click += new EventHandler(CreateTable_Click);
            //
            //CreateTableIndex
            //
            createTableIndexItem.Name = "CreateTableIndex";
            createTableIndexItem.Visible = false;
            createTableIndexItem.Size = new System.Drawing.Size(152, 22);
            createTableIndexItem.Text = "创建索引";
            createTableIndexItem.Click += new EventHandler(CreateIndex_Click);
            //
            //EditetableItem
            //
            editeTableItem.Name = "CreateFloderItem";
            editeTableItem.Visible = false;
            editeTableItem.Size = new System.Drawing.Size(152, 22);
            editeTableItem.Text = "编辑表";
            editeTableItem.Click += new EventHandler(EditeTable_Click);
            //
            //OpenTable
            //
            openTableItem.Name = "OpenFileItem";
            openTableItem.Visible = false;
            openTableItem.Size = new System.Drawing.Size(152, 22);
            openTableItem.Text = "打开表";
            openTableItem.Click += new EventHandler(ShowData_Click);
            //
            //DeleteTableItem
            //
            deleteTableItem.Name = "DeleteTableItem";
            deleteTableItem.Visible = false;
            deleteTableItem.Size = new System.Drawing.Size(152, 22);
            deleteTableItem.Text = "删除表";
            deleteTableItem.Click += new EventHandler(DeleteTable_Click);
            //
            //EditeIndexItem
            //
            editeIndexItem.Name = "editeIndexItem";
            editeIndexItem.Visible = false;
            editeIndexItem.Size = new System.Drawing.Size(152, 22);
            editeIndexItem.Text = "编辑索引";
            editeIndexItem.Click += new EventHandler(EditeIndex_Click);
            //
            //DeleteIndexItem
            //
            deleteIndexItem.Name = "deleteIndexItem";
            deleteIndexItem.Visible = false;
            deleteIndexItem.Size = new System.Drawing.Size(152, 22);
            deleteIndexItem.Text = "删除索引";
            deleteIndexItem.Click += new EventHandler(DeleteIndex_Click);
            //
            //CreateColumn
            //
            createColumn.Name = "createColumn";
            createColumn.Visible = false;
            createColumn.Size = new System.Drawing.Size(152, 22);
            createColumn.Text = "创建列";
            createColumn.Click += new EventHandler(CreateColumn_Click);
            //
            //EditeColumn
            //
            editeColumn.Name = "editeColumn";
            editeColumn.Visible = false;
            editeColumn.Size = new System.Drawing.Size(152, 22);
            editeColumn.Text = "编辑列";
            editeColumn.Click += new EventHandler(EditeColumn_Click);
            //
            //DeleteColumn
            //
            deleteColumn.Name = "deleteColumn";
            deleteColumn.Visible = false;
            deleteColumn.Size = new System.Drawing.Size(152, 22);
            deleteColumn.Text = "删除列";
            deleteColumn.Click += new EventHandler(DeleteColumn_Click);
            //
            //ReName
            //
            reName.Name = "reName";
            reName.Visible = false;
            reName.Size = new System.Drawing.Size(152, 22);
            reName.Text = "重命名";
            reName.Click += new EventHandler(ReName_Click);
            #region TabPage Menu
            // Tab header menu with close and close-all-but-this; tabControl1_MouseDown attaches it
            // and tabControl1_MouseLeave removes it again.
            menuTabPage = new ContextMenuStrip();
            ToolStripMenuItem closeItem = new ToolStripMenuItem();
            ToolStripMenuItem closeAllInAdditionThis = new ToolStripMenuItem();
            menuTabPage.Items.AddRange(new ToolStripItem[]{closeItem,closeAllInAdditionThis});
            this.menu.Name = "TabPageMenu";
            this.menu.Size = new System.Drawing.Size(153, 92);
            closeItem.Name = "closeItem";
            closeItem.Size = new System.Drawing.Size(152, 22);
            closeItem.Text = "关闭";
            closeItem.Click += new EventHandler(CloseItem_Click);
            closeAllInAdditionThis.Name = "closeAllInAdditionThis";
            closeAllInAdditionThis.Size = new System.Drawing.Size(152, 22);
            closeAllInAdditionThis.Text = "除些之外全部关闭";
            closeAllInAdditionThis.Click += new EventHandler(CloseAllInAdditionThis_Click);
            #endregion
        }

        /// <summary>
        /// Turns label editing on for one edit only; tv_AfterLabelEdit switches it off again and
        /// performs the rename.
        /// </summary>
        private void ReName_Click(object sender, EventArgs e)
        {           
            tv.LabelEdit = true;
            tv.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// The table name is found by climbing the tree: a column leaf sits two levels under its
        /// table and the column group sits one level under it. Any other tag leaves the name empty.
        /// A new tab opens in Edit state with TableEditeState set to CreateNewColumn. If an Edit
        /// tab for the same table already exists, CheckPageisExists selects it and no new tab is
        /// made, so that state is not set on the existing tab.
        /// </summary>
        private void CreateColumn_Click(object sender, EventArgs e)
        {
            string tableName = "";
            switch (tv.SelectedNode.Tag.ToString())
            {
                case "ColumnName":
                    tableName = tv.SelectedNode.Parent.Parent.Text;
                    break;
                case "ColumnNameBase":
                    tableName = tv.SelectedNode.Parent.Text;
                    break;
            }

            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                page.TableEditeState = ShoveSQLiteTabPage.EditeState.CreateNewColumn;
                this.tabControl1.Controls.Add(page);
                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// Expects a column leaf, whose grandparent is the table. It only opens or selects the
        /// table's Edit tab; the column is removed there with the Delete key, which
        /// gv_PreviewKeyDown handles by rebuilding the table.
        /// </summary>
        private void DeleteColumn_Click(object sender, EventArgs e)
        {
            string tableName = tv.SelectedNode.Parent.Parent.Text;
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                this.tabControl1.Controls.Add(page);
                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// Like DeleteColumn_Click, it opens or selects the Edit tab of the column's table, where
        /// SaveUpdateTableDirty saves renames and type changes.
        /// </summary>
        private void EditeColumn_Click(object sender, EventArgs e)
        {
            string tableName = tv.SelectedNode.Parent.Parent.Text;
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tableName))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tableName;
                page.TableName = tableName;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                this.tabControl1.Controls.Add(page);
                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// Menu route to DelteTable; the Delete key on a table node reaches the same method through
        /// tv_PreviewKeyDown.
        /// </summary>
        private void DeleteTable_Click(object sender, EventArgs e)
        {
            DelteTable();
        }

        /// <summary>
        /// Dropping needs the table's ID from T_Tables, because T_TableColumns keys its metadata
        /// rows by TableId. When the lookup does not return exactly one row, the method returns
        /// without dropping anything. The drop and both metadata deletes are sent as one
        /// transaction string. The table's tab and tree node are removed only when ExeSqls returns
        /// 0.
        /// </summary>
        private void DelteTable()
        {
            
            if (MessageBox.Show("是否确定要删除?", "请确定", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                #region 获取要删除的表的ID，用于删除T_Tables、T_TableColumns中相应的记录
                int tableID = -1;
                string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
                string sql = "select ID from T_Tables where Name = '" + tv.SelectedNode.Text +"'";
                DataTable dt = Shove.Database.SQLite.Select(conn, sql);
                if (dt == null || dt.Rows.Count != 1)
                {
                    return;
                }
                // StrToInt gets -1 as its fallback, the same value that tableID starts with.
                tableID = Shove._Convert.StrToInt(dt.Rows[0]["ID"].ToString(), -1);
                #endregion
                #region 删除表及其信息
                sql = "";
                sql = "begin transaction;drop table " + tv.SelectedNode.Text + ";";
                sql += "delete from T_Tables where ID = " + tableID + ";";
                sql += "delete from T_TableColumns where TableId = " + tableID + ";";
                sql += "commit;";
                // tableID is reused here to hold the ExeSqls result, 0 on success or -1 on
                // failure, which the check below reads.
                tableID = ExeSqls(sql);
                #endregion
                #region 更新Tv、Tab
                if (tableID >= 0)
                {
                    // Tabs are matched by title with the table-name prefix removed. Only the first
                    // matching tab is closed, and it is removed directly, without the
                    // unsaved-changes prompt of CloseTabPage.
                    foreach (TabPage tp in this.tabControl1.TabPages)
                    {
                        if (tp.Text.Replace("表 - ", "") == tv.SelectedNode.Text)
                        {
                            tabControl1.TabPages.Remove(tp);
                            break;
                        }
                    }
                    tv.SelectedNode.Remove();
                }
                #endregion
            }
        }

        /// <summary>
        /// Tabs are copied into an array first because CloseTabPage removes pages from TabPages,
        /// which would shift the indexes of a loop over the live collection. Every page other than
        /// the selected one goes through CloseTabPage, so each dirty page still prompts; a Cancel
        /// or a failed save leaves that page open while the loop moves on.
        /// </summary>
        private void CloseAllInAdditionThis_Click(object sender, EventArgs e)
        {
            ShoveSQLiteTabPage currentPage = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
            ShoveSQLiteTabPage[] pages = new ShoveSQLiteTabPage[this.tabControl1.TabPages.Count];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = this.tabControl1.TabPages[i] as ShoveSQLiteTabPage;
            }
            for (int i = 0; i < pages.Length; i++)
            {
                if (currentPage != pages[i])
                {
                    CloseTabPage(pages[i]);
                }
            }
        }

        /// <summary>
        /// Closes the selected tab through the same prompt-and-save path as a double-click on its
        /// header.
        /// </summary>
        private void CloseItem_Click(object sender, EventArgs e)
        {
            ShoveSQLiteTabPage currentPage = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
            CloseTabPage(currentPage);            
        }

        /// <summary>
        /// Dirty Create and Edit tabs ask Yes/No/Cancel. Yes saves with SaveCreateTableDirty or
        /// SaveUpdateTableDirty and keeps the tab open when the save returns a negative code; No
        /// closes without saving; Cancel keeps the tab. Tabs in any other state, such as Open data
        /// grids, close at once, because gv_RowValidated writes their edits row by row.
        /// </summary>
        private void CloseTabPage(ShoveSQLiteTabPage currentPage)
        {
            if (currentPage.TableState == ShoveSQLiteTabPage.ShowState.Create)
            {
                if (currentPage.IsDirty)
                {
                    // The title is cleaned of the prefix and any asterisk before it is shown,
                    // because a create tab is identified only by its title, for example Table_1.
                    DialogResult dr = MessageBox.Show("表 - " + currentPage.Text.Replace("表 - ", "").Replace("*", "") + " 尚未保存,你确定要保存吗?", "请确定", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        if (SaveCreateTableDirty(currentPage.GvEditeTable, currentPage) < 0)
                        {
                            return;
                        }
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                this.tabControl1.TabPages.Remove(currentPage);
            }
            else if (currentPage.TableState == ShoveSQLiteTabPage.ShowState.Edit)
            {
                if (currentPage.IsDirty)
                {
                    DialogResult dr = MessageBox.Show("表 - " + currentPage.TableName + " 尚未保存,你确定要保存吗?", "请确定", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        if (SaveUpdateTableDirty(currentPage.GvEditeTable, currentPage) < 0)
                        {
                            return;
                        }
                    }
                    else if (dr == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                this.tabControl1.TabPages.Remove(currentPage);
            }
            else
            {
                this.tabControl1.TabPages.Remove(currentPage);
            }
        }

        private void DeleteIndex_Click(object sender, EventArgs e)
        {
            DeleteIndex();
        }

        /// <summary>
        /// Drops the index named by the selected node after confirmation. The tree node is removed
        /// only when ExecuteNonQuery returns a non-negative value; a negative result shows a
        /// warning and leaves the tree unchanged.
        /// </summary>
        private void DeleteIndex()
        {
            if (tv.SelectedNode != null)
            {
                if (MessageBox.Show("是否确定要删除?", "请确定:", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
                    string sql = "drop index " + tv.SelectedNode.Text;
                    int affectNum = Shove.Database.SQLite.ExecuteNonQuery(conn, sql);
                    if (affectNum < 0)
                    {
                        MessageBox.Show("删除失败", "系统提示",MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    tv.SelectedNode.Remove();
                }
            }
        }

        /// <summary>
        /// The CreateIndex dialog receives the table (the index leaf's grandparent) and the current
        /// index name. When the dialog reports Accept, only the node text changes to its IndexName;
        /// the tree is not rebuilt.
        /// </summary>
        private void EditeIndex_Click(object sender, EventArgs e)
        {
            CreateIndex frm = new CreateIndex(tv.SelectedNode.Parent.Parent.Text, tv.SelectedNode.Text);
            frm.ShowDialog();
            if (frm.Accept)
            {
                tv.SelectedNode.Text = frm.IndexName;
            }
        }

        private void Refresh_Click(object sender, EventArgs e)
        {
            RefreshTreeView();
        }

        /// <summary>
        /// A create tab has no table yet, so its title comes from CheckTableName, for example
        /// Table_1 when no tab already uses that title. The grid starts with the fixed ID row from
        /// BindCreateTableColumns, and the table is written only when the tab is saved.
        /// </summary>
        private void CreateTable_Click(object sender, EventArgs e)
        {
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Create, tv.SelectedNode.Text))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + CheckTableName("Table_");
                page.TableState = ShoveSQLiteTabPage.ShowState.Create;
                this.tabControl1.Controls.Add(page);
                EditeTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        /// <summary>
        /// The table is found from the node the menu was opened on: the table node itself, its
        /// index group (parent) or an index leaf (grandparent). Other tags pass an empty name.
        /// After an accepted dialog the whole tree is rebuilt so the new index appears under its
        /// table.
        /// </summary>
        private void CreateIndex_Click(object sender, EventArgs e)
        {
            string tableName = "";
            switch (tv.SelectedNode.Tag.ToString().Trim())
            {
                case "Table":
                    tableName = tv.SelectedNode.Text.Trim();
                    break;
                case "IndexNameBase":
                    tableName = tv.SelectedNode.Parent.Text.Trim();
                    break;
                case "IndexName":
                    tableName = tv.SelectedNode.Parent.Parent.Text.Trim();
                    break;
            }
            CreateIndex frm = new CreateIndex(tableName ,"");
            frm.ShowDialog();
            if (frm.Accept)
            {
                RefreshTreeView();
            }
        }

        /// <summary>
        /// One Edit tab per table: CheckPageisExists selects an existing one instead of adding a
        /// second. An Open tab for the same table is a separate state and table pair, so both can
        /// be open together.
        /// </summary>
        private void EditeTable_Click(object sender, EventArgs e)
        {
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Edit, tv.SelectedNode.Text))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tv.SelectedNode.Text;
                page.TableName = tv.SelectedNode.Text;
                page.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                this.tabControl1.Controls.Add(page);
                EditeTable(page);
                tabControl1.SelectedTab = page;

            }
        }

        /// <summary>
        /// Opens the data view of the selected table. OpenTable reads rows by the selected node's
        /// text, which is the same text set here as TableName.
        /// </summary>
        private void ShowData_Click(object sender, EventArgs e)
        {
            if (!CheckPageisExists(ShoveSQLiteTabPage.ShowState.Open, tv.SelectedNode.Text))
            {
                ShoveSQLiteTabPage page = new ShoveSQLiteTabPage();
                page.Text = "表 - " + tv.SelectedNode.Text;
                page.TableName = tv.SelectedNode.Text;
                page.TableState = ShoveSQLiteTabPage.ShowState.Open;
                this.tabControl1.Controls.Add(page);
                OpenTable(page);
                tabControl1.SelectedTab = page;
            }
        }

        #endregion

        /// <summary>
        /// Queries sqlite_master for every index whose tbl_name is this table and adds one leaf per
        /// row in query order. A null or empty result leaves the index group without children.
        /// </summary>
        private void GetIndex(TreeNode node, DataRow dr)
        {
            //解析索引
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            DataTable dtIndex = Shove.Database.SQLite.Select(conn, "select name from sqlite_master where type = 'index' and tbl_name = '" + dr["name"].ToString() + "'");
            if (dtIndex != null && dtIndex.Rows.Count > 0)
            {
                TreeNode[] tns = new TreeNode[dtIndex.Rows.Count];
                for (int i =0;i<tns.Length;i++)
                {
                    tns[i] = new TreeNode();
                    tns[i].Text = dtIndex.Rows[i]["name"].ToString();
                    tns[i].Tag = DataBaseMagageTvType.IndexName;
                }
                node.Nodes.AddRange(tns);
            }
        }

        /// <summary>
        /// On right-click, the node under the pointer gets the shared menu, with visibility set by
        /// tag. The table group shows create table and refresh. A table shows create table, create
        /// index, edit, open, delete, refresh and rename. The index group shows create index and
        /// refresh. An index shows create index, edit index and delete index. Items 7 to 9 are
        /// hidden in all four cases. Nodes with other tags get no menu here but are still selected.
        /// </summary>
        private void tv_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point(e.X, e.Y);
                TreeNode tn = tv.GetNodeAt(point);
                if (tn != null && tn.Tag != null)
                {
                    switch (tn.Tag.ToString())
                    {
                        case "TableBase":
                            tn.ContextMenuStrip = menu;
                            tn.ContextMenuStrip.Items[0].Visible = true;
                            tn.ContextMenuStrip.Items[1].Visible = false;
                            tn.ContextMenuStrip.Items[2].Visible = false;
                            tn.ContextMenuStrip.Items[3].Visible = false;
                            tn.ContextMenuStrip.Items[4].Visible = false;
                            tn.ContextMenuStrip.Items[5].Visible = false;
                            tn.ContextMenuStrip.Items[6].Visible = false;
                            tn.ContextMenuStrip.Items[7].Visible = false;
                            tn.ContextMenuStrip.Items[8].Visible = false;
                            tn.ContextMenuStrip.Items[9].Visible = false;
                            tn.ContextMenuStrip.Items[10].Visible = true;
                            tn.ContextMenuStrip.Items[11].Visible = false;
                            break;
                        case "Table":
                            tn.ContextMenuStrip = menu;
                            tn.ContextMenuStrip.Items[0].Visible = true;
                            tn.ContextMenuStrip.Items[1].Visible = true;
                            tn.ContextMenuStrip.Items[2].Visible = true;
                            tn.ContextMenuStrip.Items[3].Visible = true;
                            tn.ContextMenuStrip.Items[4].Visible = true;
                            tn.ContextMenuStrip.Items[5].Visible = false;
                            tn.ContextMenuStrip.Items[6].Visible = false;
                            tn.ContextMenuStrip.Items[7].Visible = false;
                            tn.ContextMenuStrip.Items[8].Visible = false;
                            tn.ContextMenuStrip.Items[9].Visible = false;
                            tn.ContextMenuStrip.Items[10].Visible = true;
                            tn.ContextMenuStrip.Items[11].Visible = true;
                            break;
                        case "IndexNameBase":
                            tn.ContextMenuStrip = menu;
                            tn.ContextMenuStrip.Items[0].Visible = false;
                            tn.ContextMenuStrip.Items[1].Visible = true;
                            tn.ContextMenuStrip.Items[2].Visible = false;
                            tn.ContextMenuStrip.Items[3].Visible = false;
                            tn.ContextMenuStrip.Items[4].Visible = false;
                            tn.ContextMenuStrip.Items[5].Visible = false;
                            tn.ContextMenuStrip.Items[6].Visible = false;
                            tn.ContextMenuStrip.Items[7].Visible = false;
                            tn.ContextMenuStrip.Items[8].Visible = false;
                            tn.ContextMenuStrip.Items[9].Visible = false;
                            tn.ContextMenuStrip.Items[10].Visible = true;
                            tn.ContextMenuStrip.Items[11].Visible = false;
                            break;
                        case "IndexName":
                            tn.ContextMenuStrip = menu;
                            tn.ContextMenuStrip.Items[0].Visible = false;
                            tn.ContextMenuStrip.Items[1].Visible = true;
                            tn.ContextMenuStrip.Items[2].Visible = false;
                            tn.ContextMenuStrip.Items[3].Visible = false;
                            tn.ContextMenuStrip.Items[4].Visible = false;
                            tn.ContextMenuStrip.Items[5].Visible = true;
                            tn.ContextMenuStrip.Items[6].Visible = true;
                            tn.ContextMenuStrip.Items[7].Visible = false;
                            tn.ContextMenuStrip.Items[8].Visible = false;
                            tn.ContextMenuStrip.Items[9].Visible = false;
                            tn.ContextMenuStrip.Items[10].Visible = false;
                            tn.ContextMenuStrip.Items[11].Visible = false;
                            break;
                    }
                    // Selecting the clicked node matters because every menu handler works on
                    // tv.SelectedNode rather than on the node the menu was opened from.
                    tv.SelectedNode= tn;
                }
            }
        }

        /// <summary>
        /// Builds a default name from the prefix and a counter that starts at 1. Tabs are visited
        /// in order, and the counter goes up each time a tab's title, with the prefix removed,
        /// equals the current candidate. For example, with tabs titled Table_1 and Table_2 in that
        /// order, the candidate goes from Table_1 to Table_2 to Table_3.
        /// </summary>
        private string CheckTableName(string Name)
        {
            int count = 1;
            foreach (TabPage tp in this.tabControl1.TabPages)
            {
                if (tp.Text.Replace("表 - ", "") == Name + count)
                {
                    count ++;
                }
            }
            return Name + count ;
        }

        /// <summary>
        /// Refreshing rebuilds the tree, so nodes below the two top levels come back collapsed.
        /// </summary>
        private void RefreshTreeView()
        {
            InitiaTreeView();
        }

        /// <summary>
        /// 检查相应的Page是否存在
        /// </summary>
        /// <param name="state">表示Page的状态</param>
        /// <param name="tableName">当前Page对应的表名</param>
        /// <returns>是否存在</returns>
        private bool CheckPageisExists(ShoveSQLiteTabPage.ShowState state, string tableName)
        {
            // Every tab is cast to ShoveSQLiteTabPage, so the tab control must hold only those
            // pages. A match needs both the state and the table name. A matching tab is also
            // selected, and this is how the open handlers bring an existing tab forward.
            bool result = false;
            foreach (TabPage tp in this.tabControl1.TabPages)
            {
                ShoveSQLiteTabPage page = (ShoveSQLiteTabPage)tp;
                if (page.TableState == state && page.TableName == tableName)
                {
                    this.tabControl1.SelectedTab= tp;
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the structure grid for an Edit or Create tab and stores it on page.GvEditeTable
        /// before binding, since the save and close paths read it from there. The six columns are
        /// added in a fixed order, and later code reads cells by position: 0 name, 1 alias, 2 type,
        /// 3 stored name, 4 stored alias, 5 show flag. Columns 3 and 4 are hidden and keep the
        /// names as loaded, so SaveUpdateTableDirty can map each edited column back to its old one.
        /// </summary>
        private void EditeTable(ShoveSQLiteTabPage page)
        {
            System.Windows.Forms.DataGridView gv = new DataGridView();
            gv.AutoGenerateColumns = false;
            page.GvEditeTable = gv;
            // These handlers are shared by every structure grid. Several of them find their tab
            // through tabControl1.SelectedTab rather than through the sender.
            gv.CellBeginEdit += new DataGridViewCellCancelEventHandler(gv_CellBeginEdit);
            #region editeGv - CurrentCellDirtyStateChanged
            gv.CurrentCellDirtyStateChanged += new EventHandler(gv_CurrentCellDirtyStateChanged);
            #endregion
            #region editeGv - PreviewKeyDown
            gv.PreviewKeyDown += new PreviewKeyDownEventHandler(gv_PreviewKeyDown);
            #endregion
            #region editeGv - EditingControlShowing
            gv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(gv_EditingControlShowing);
            #endregion
            #region editeGv - CellValidating
            gv.CellValidating += new DataGridViewCellValidatingEventHandler(gv_CellValidating);
            #endregion
            #region editeGv - ColumnsDefine
            System.Windows.Forms.DataGridViewTextBoxColumn ColName = new DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewTextBoxColumn ColAlias = new DataGridViewTextBoxColumn();
            System.Windows.Forms.DataGridViewComboBoxColumn ColType = new DataGridViewComboBoxColumn();
            System.Windows.Forms.DataGridViewCheckBoxColumn HiddenName = new DataGridViewCheckBoxColumn();
            System.Windows.Forms.DataGridViewCheckBoxColumn HiddenAlisName = new DataGridViewCheckBoxColumn();
            System.Windows.Forms.DataGridViewCheckBoxColumn IsShow = new DataGridViewCheckBoxColumn();
            gv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ColName,ColAlias,ColType,HiddenName,HiddenAlisName,IsShow });
            gv.Name = "gv";
            gv.Dock = DockStyle.Fill;
            gv.TabIndex = 0;
            ColName.HeaderText = "列名";
            ColName.Name = "ColName";
            // The DataPropertyName values match the column names of the DataTable built by
            // GetTableColumnInfos, which fills the grid in Edit state because AutoGenerateColumns
            // is off.
            ColName.DataPropertyName = "ColName";
            ColAlias.HeaderText = "别名";
            ColAlias.Name = "ColAlias";
            ColAlias.DataPropertyName = "ColAlias";
            ColType.HeaderText = "数据类型";
            ColType.Width = 150;
            ColType.Name = "ColType";
            // The fixed type list. GetTableColumnInfos and gv_CellValidating append other accepted
            // types, such as NVARCHAR(50), so the combo cells can hold them.
            ColType.Items.AddRange(new object[]          
            {"NVARCHAR","TEXT","INTEGER","FLOAT","TIMESTAMP","BOOLEAN"});
            ColType.DataPropertyName = "ColType";
            HiddenName.HeaderText = "旧值";
            HiddenName.Name = "HiddenName";
            HiddenName.Visible = false;
            HiddenName.DataPropertyName = "HiddenName";
            HiddenAlisName.HeaderText = "旧别名";
            HiddenAlisName.Name = "HiddenAlisName";
            HiddenAlisName.Visible = false;
            HiddenAlisName.DataPropertyName = "HiddenAlisName";
            IsShow.HeaderText = "是否后台显示";
            IsShow.Name = "isShow";
            IsShow.ValueType = typeof(bool);
            IsShow.DataPropertyName = "isShow";           
            // Edit tabs load the existing columns and Create tabs start with only the fixed ID
            // row; any other state leaves the grid empty.
            if (page.TableState == ShoveSQLiteTabPage.ShowState.Edit)
            {
                BindEditTableColumns(page, gv, ColType);
            }
            else if (page.TableState == ShoveSQLiteTabPage.ShowState.Create)
            {
                BindCreateTableColumns(gv);
            }
            #endregion
            page.Controls.Add(gv);
        }

        /// <summary>
        /// Only the ColType combo column is checked. The typed text is upper-cased for
        /// CheckColType, and a valid value not yet among the items is added as typed, because a
        /// combo cell does not accept a value missing from its item list. For example, nvarchar(20)
        /// passes as NVARCHAR(20) and is added in lower case. An invalid value cancels validation,
        /// so focus stays in the cell until the value is corrected.
        /// </summary>
        private void gv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv.Columns[e.ColumnIndex].Name == "ColType" && dgv.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                DataGridViewComboBoxColumn cb = dgv.Columns[e.ColumnIndex] as DataGridViewComboBoxColumn;
                bool isVeality = CheckColType(e.FormattedValue.ToString().ToUpper());
                if (!cb.Items.Contains(e.FormattedValue))
                {
                    if (isVeality)
                    {
                        cb.Items.Add(e.FormattedValue);
                    }
                }
                if (isVeality)
                {
                    dgv.CurrentCell.Value = e.FormattedValue;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Accepts a type when the comma-joined list contains the text as a substring or the text
        /// contains NVARCHAR. An NVARCHAR type must be bare or followed by a length in parentheses:
        /// NVARCHAR and NVARCHAR(50) pass, NVARCHAR50 fails the parenthesis test, and a length that
        /// converts to a value below zero fails. Other accepted text returns true without further
        /// checks.
        /// </summary>
        private bool CheckColType(string text)
        {
            if (("NVARCHAR,TEXT,INTEGER,FLOAT,TIMESTAMP,BOOLEAN").Contains(text) || text.ToUpper().Contains("NVARCHAR"))
            {
                if (text.ToUpper().Contains("NVARCHAR"))
                {
                    string lengthDescription = text.ToUpper().Replace("NVARCHAR", "");
                    if (lengthDescription == "")
                    {
                        return true;
                    }
                    else if (lengthDescription.Substring(0, 1) == "(" && lengthDescription.Substring(lengthDescription.Length - 1) == ")")
                    {
                        lengthDescription = lengthDescription.Replace("(", "").Replace(")", "");
                        int length = Shove._Convert.StrToInt(lengthDescription, -1);
                        if (length < 0)
                        {
                            return false;
                        }
                        else
                            return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The type combo's editing control is switched to DropDown so that a type with a length,
        /// such as NVARCHAR(100), can be typed; gv_CellValidating checks that text when the cell is
        /// left.
        /// </summary>
        private void gv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewComboBoxEditingControl)
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv.CurrentCell.OwningColumn.Name == "ColType")
                {
                    DataGridViewComboBoxEditingControl cb = e.Control as DataGridViewComboBoxEditingControl;
                    cb.DropDownStyle = ComboBoxStyle.DropDown;
                }
            }
        }

        /// <summary>
        /// When the selected tab is in the Show edit state, the first begin-edit switches it to
        /// Eidt and cancels that edit, so editing starts on the next attempt. SaveCreateTableDirty
        /// puts tabs into Show after a save or after its dialog is cancelled.
        /// </summary>
        private void gv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            ShoveSQLiteTabPage page = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
            if (page != null && page.TableEditeState == ShoveSQLiteTabPage.EditeState.Show)
            {
                page.TableEditeState = ShoveSQLiteTabPage.EditeState.Eidt;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Adds the ID row as three unbound cells (name, alias, type), read-only and tinted
        /// BlanchedAlmond. gv_PreviewKeyDown checks the tint to refuse deleting a system row.
        /// SaveCreateTableDirty skips this first row when it writes column definitions, because its
        /// CREATE prefix already holds the ID column.
        /// </summary>
        private void BindCreateTableColumns(DataGridView gv)
        {
            DataGridViewRow row = new DataGridViewRow();
            DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell();
            cell1.Value = "ID";
            DataGridViewTextBoxCell cell2 = new DataGridViewTextBoxCell();
            cell2.Value = "ID";
            DataGridViewTextBoxCell cell3 = new DataGridViewTextBoxCell();
            cell3.Value = "INTEGER";
            row.Cells.AddRange(new DataGridViewCell[] { cell1, cell2, cell3 });
            row.ReadOnly = true;
            row.DefaultCellStyle.BackColor = Color.BlanchedAlmond;
            gv.Rows.Add(row);
        }

        /// <summary>
        /// Binds the parsed column list, then compares each grid row's name with the T_TableColumns
        /// rows for the table. Rows flagged isSystem with the text True become read-only and are
        /// tinted BlanchedAlmond, the same marker used for the create tab's ID row. The inner loop
        /// stops at the first matching system row.
        /// </summary>
        private void BindEditTableColumns(ShoveSQLiteTabPage currentPage, DataGridView gv, DataGridViewComboBoxColumn ColType)
        {
            if (currentPage != null)
            {
                DataTable tableInfos = null;
                // Passing the ColType column lets GetTableColumnInfos add types that are not in
                // the list to its items before the data is bound, so those values can be shown.
                tableInfos = GetTableColumnInfos(currentPage.TableName, ColType);
                gv.DataSource = tableInfos;
                DataTable dtSystemInfos = GetTableSystemColumns(currentPage.TableName);
                string systemColumnsName = "";
                foreach (DataGridViewRow row in gv.Rows)
                {
                    // An empty name cell compares as an empty string.
                    systemColumnsName = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                    foreach (DataRow dr in dtSystemInfos.Rows)
                    {
                        if (systemColumnsName == dr["ColumnName"].ToString() && dr["isSystem"].ToString() == "True")
                        {
                            row.ReadOnly = true;
                            row.DefaultCellStyle.BackColor = Color.BlanchedAlmond;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the table's CREATE text into one DataRow per column: name, alias, type, stored
        /// copies of name and alias, and the show flag. Each parameter from SplitParameters is
        /// split into tokens: token 0 is the name, 1 the base type, 2 the length. For example, Name
        /// NVARCHAR 50 0 0 0 gives the type NVARCHAR(50), while Age INTEGER 0 0 0 0 gives INTEGER.
        /// The alias and the show flag come from two further queries for each column.
        /// </summary>
        private DataTable GetTableColumnInfos(string tableName, DataGridViewComboBoxColumn ColType)
        {
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            DataTable dt = Shove.Database.SQLite.Select(conn, "select sql from sqlite_master where type = 'table' and [name] = '" + tableName + "' ;");
            DataTable data = new DataTable();
            data.Columns.Add("ColName", typeof(string));
            data.Columns.Add("ColAlias", typeof(string));
            data.Columns.Add("ColType", typeof(string));
            data.Columns.Add("HiddenName", typeof(string));
            data.Columns.Add("HiddenAlisName", typeof(string));
            data.Columns.Add("IsShow", typeof(bool));
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (string table in SplitParameters(dt.Rows[0]["sql"].ToString()))
                {
                    string[] arrayStr = table.ToString().Split(' ');
                    DataRow newRow = data.NewRow();
                    newRow["ColName"] = arrayStr[0].ToString();
                    newRow["HiddenName"] = arrayStr[0].ToString();
                    newRow["ColAlias"] = GetAlias(tableName, arrayStr[0].ToString());
                    newRow["HiddenAlisName"] = newRow["ColAlias"].ToString();
                    newRow["isShow"]=GetIsShow(tableName,arrayStr[0].ToString())=="TRUE"?true:false;
                    // A listed type with length 0 is stored as it is. A non-zero length builds
                    // TYPE(length) and sets it on the row. When a combo column is passed, the
                    // built text is added to its items. A type that is not listed and has length 0
                    // is set on the row only when no combo column is given.
                    if (("NVARCHAR,TEXT,INTEGER,FLOAT,TIMESTAMP,BOOLEAN").Contains(arrayStr[1].ToString().ToUpper()) && arrayStr[2].ToString() == "0")
                    {
                        newRow["ColType"] = arrayStr[1].ToString().ToUpper();
                    }
                    else
                    {
                        string type = "";
                        if (arrayStr[2].ToString() != "0")
                        {
                            type = arrayStr[1].ToString().Trim() + "(" + arrayStr[2].ToString() + ")";
                            newRow["ColType"] = type;
                        }
                        else
                        {
                            type = arrayStr[1].ToString().ToUpper();
                        }
                        if (ColType != null)
                        {
                            ColType.Items.Add(type);
                        }
                        else
                        {
                            newRow["ColType"] = type;
                        }
                    }
                    data.Rows.Add(newRow);
                }              
            }
            return data;
        }

        /// <summary>
        /// Reads isShow from the V_Tables view for one table and column and returns it upper-cased,
        /// so a stored True compares equal to TRUE in GetTableColumnInfos. Anything other than
        /// exactly one row yields FALSE.
        /// </summary>
        private string GetIsShow(string TableName, string ColumnName)
        {
            DataTable dt= Shove.Database.SQLite.Select(Shove.Database.SQLite.BuildConnectString(this._sitePath), "select isShow from V_Tables where Name='"+ TableName +"' and ColumnName='"+ ColumnName +"'");
            if (dt != null && dt.Rows.Count == 1)
            {
                return dt.Rows[0]["isShow"].ToString().ToUpper();
            }
            else
            {
                return "FALSE";
            }
        }

        /// <summary>
        /// The second argument is matched against T_TableColumns.ColumnName, and the alias comes
        /// from the joined row. A missing table, a missing column or more than one row gives an
        /// empty alias.
        /// </summary>
        private string GetAlias(string tableName, string alias)
        {
            string result="";
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            DataTable dt = Shove.Database.SQLite.Select(conn, "select ColumnAliasName from T_Tables left join T_TableColumns on T_Tables.ID = T_TableColumns.TableId where T_Tables.Name = '"+ tableName +"' and T_TableColumns.ColumnName = '"+ alias +"'");
            if (dt != null && dt.Rows.Count == 1)
            {
                result = dt.Rows[0]["ColumnAliasName"].ToString();
            }
            return result;
        }

        private ComboBox cb;
        private void ConfirmComboText(string text)
        {
            cb.Items.Clear();
            cb.Items.AddRange(new object[]          
            {"NVARCHAR","TEXT","INTEGER","FLOAT","TIMESTAMP","BOOLEAN"});
            bool IsNew = false;
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (cb.Items[i].ToString() == text)
                {
                    IsNew = true;
                }
            }
            if (!IsNew)
            {
                cb.Items.Add(text);
            }
            cb.Text = text;
        }

        /// <summary>
        /// Builds the data grid for an Open tab, with columns generated from whatever select *
        /// returns, so the grid mirrors the live table. Column 0 is made read-only because
        /// gv_RowValidated and the Delete branch both use its cell as the row's ID. Only this grid
        /// has RowValidated wired, which writes each new or edited row back as it is left.
        /// </summary>
        private void OpenTable(ShoveSQLiteTabPage page)
        {
            System.Windows.Forms.DataGridView gv = new DataGridView();
            gv.AutoGenerateColumns = false;
            #region openGv - CurrentCellDirtyStateChanged
            gv.CurrentCellDirtyStateChanged += new EventHandler(gv_CurrentCellDirtyStateChanged);
            #endregion
            #region openGv - PreviewKeyDown
            gv.PreviewKeyDown += new PreviewKeyDownEventHandler(gv_PreviewKeyDown);
            #endregion
            #region openGv - RowValidated
            gv.RowValidated += new DataGridViewCellEventHandler(gv_RowValidated);
            #endregion
            gv.Dock = DockStyle.Fill;
            gv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            gv.AutoGenerateColumns = true;
            page.GvShowTable = gv;
            page.Controls.Add(gv);

            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            // The rows come from the selected node's name; ShowData_Click set page.TableName from
            // the same node, and the delete and write paths later use TableName.
            DataTable dt = Shove.Database.SQLite.Select(conn,"select * from "+tv.SelectedNode.Text);
            if (dt != null)
            {
                gv.DataSource = dt;
                gv.Columns[0].ReadOnly = true;
                tabControl1.SelectedTab = page;
            }
            else
            {
                // When the query returns no table, the tab stays open with an empty grid and only
                // a warning is shown.
                MessageBox.Show("数据读取出错", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        #region 编辑表，并提交修改
        /// <summary>
        /// Shared by all grids. Ctrl+S saves Edit and Create tabs; Open tabs are not saved here,
        /// because their rows are written on validation. Delete acts only when whole rows are
        /// selected and the user confirms. AllowUserToDeleteRows is turned on before the key
        /// reaches the grid, so the grid's own handling can remove the selected rows. It is turned
        /// off again on the paths that must keep the rows: a refused system row or a cancelled
        /// prompt.
        /// </summary>
        private void gv_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            DataGridView gv = sender as DataGridView;
            ShoveSQLiteTabPage page = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
            if (e.Control && e.KeyCode == Keys.S)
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
                DataGridViewSelectedRowCollection dgvrc = gv.SelectedRows;
                if (dgvrc.Count > 0)
                {
                    if (MessageBox.Show("您确定要删除吗？", "删除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        gv.AllowUserToDeleteRows = true;
                       
                        switch (page.TableState)
                        {
                            // For an Open tab, each selected row is deleted by the Id in its first
                            // cell, and the rows then leave the view through the grid's own
                            // delete.
                            case ShoveSQLiteTabPage.ShowState.Open:
                                foreach (DataGridViewRow dgvr in dgvrc)
                                {
                                    Shove.Database.SQLite.ExecuteNonQuery(Shove.Database.SQLite.BuildConnectString(this._sitePath), "delete from " + page.TableName + " where Id = " + dgvr.Cells[0].Value.ToString());
                                }
                                gv.AllowUserToDeleteRows = true;
                                return;                               
                            default :
                                // A single selected system row is refused. With several rows
                                // selected, the rebuild below runs and keeps any tinted rows,
                                // because only selected rows without the tint are skipped.
                                if (dgvrc.Count == 1 && dgvrc[0].DefaultCellStyle.BackColor == Color.BlanchedAlmond)
                                {
                                    MessageBox.Show("系统字段列，不能删除!", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    gv.AllowUserToDeleteRows = false;
                                    return;
                                }
                                else
                                {
                                    // Removing columns rebuilds the table. A temporary t1_backup
                                    // gets the kept columns and their data, the original is
                                    // dropped and created again with the same kept columns, and
                                    // the data is copied back before the backup is dropped, all
                                    // inside one BEGIN/COMMIT string. The metadata rows of the
                                    // removed columns are then deleted with a NOT IN list of the
                                    // kept names. For example, keeping Id and Name and removing
                                    // Age gives INSERT INTO t1_backup SELECT [Id],[Name] FROM T;
                                    // and the same column list is copied back from t1_backup.
                                    string createBackupTableSql = "BEGIN TRANSACTION; CREATE TEMPORARY TABLE [t1_backup]([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                                    string s = "INSERT INTO t1_backup SELECT ";
                                    string dropTablePrefix = "DROP TABLE " + page.TableName + "; ";
                                    string createNewTable = "CREATE TABLE " + page.TableName + "([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                                    string s1 = "INSERT INTO " + page.TableName + " SELECT  ";
                                    string dropBackupTabeExecSql = "DROP TABLE t1_backup;COMMIT;";
                                    string deleteMsgFromColTableSql = "delete from T_TableColumns where TableId =(select Id from T_Tables where [name] = '" + page.TableName + "') and ColumnName not in( ";

                                    for (int i = 0; i < gv.Rows.Count; i++)
                                    {
                                        DataGridViewRow dgvr = gv.Rows[i];
                                        if (dgvrc.Contains(dgvr) && dgvr.DefaultCellStyle.BackColor != Color.BlanchedAlmond)
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            if (dgvr.IsNewRow)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                // The fixed prefix defines the Id column once, so Id
                                                // is left out of the definitions but still copied in
                                                // both SELECT lists and kept in the NOT IN list.
                                                if (dgvr.Cells[0].Value.ToString().ToLower() != "id")
                                                {
                                                    createBackupTableSql += "[" + dgvr.Cells[0].Value.ToString() + "] " + dgvr.Cells[2].Value.ToString() + " NULL,";
                                                    createNewTable += "[" + dgvr.Cells[0].Value.ToString() + "] " + dgvr.Cells[2].Value.ToString() + " NULL,";
                                                }
                                                s += "[" + dgvr.Cells[0].Value.ToString() + "],";
                                                s1 += "[" + dgvr.Cells[0].Value.ToString() + "],";
                                                deleteMsgFromColTableSql += "'" + dgvr.Cells[0].Value.ToString() + "',";
                                            }
                                        }
                                    }
                                    // Each builder ends with a trailing comma, which is cut off
                                    // before the closing text is added.
                                    createBackupTableSql = createBackupTableSql.Substring(0, createBackupTableSql.Length - 1) + ");";
                                    createNewTable = createNewTable.Substring(0, createNewTable.Length - 1) + ");";
                                    s = s.Substring(0, s.Length - 1) + " FROM " + page.TableName + ";";
                                    s1 = s1.Substring(0, s1.Length - 1) + " FROM t1_backup;";
                                    deleteMsgFromColTableSql = deleteMsgFromColTableSql.Substring(0, deleteMsgFromColTableSql.Length - 1) + ")";

                                    ExeSqls(createBackupTableSql + s + dropTablePrefix + createNewTable + s1 + dropBackupTabeExecSql);
                                    Shove.Database.SQLite.ExecuteNonQuery(Shove.Database.SQLite.BuildConnectString(this._sitePath), deleteMsgFromColTableSql);
                                }                        
                                return;
                        }
                        
                    }
                    // Reached only after the confirmation was cancelled, because both switch
                    // branches return; the rows then stay in the grid.
                    gv.AllowUserToDeleteRows = false;
                }
            }
        }

        /// <summary>
        /// Any cell edit marks the selected tab dirty. CloseTabPage, the save methods and
        /// gv_RowValidated read and clear this flag.
        /// </summary>
        private void gv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            ShoveSQLiteTabPage page = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
            page.IsDirty = true;
        }

        /// <summary>
        /// Writes a row of an Open grid back when the user leaves it, but only if the tab is dirty.
        /// A row whose ID cell holds an empty string is treated as new and inserted; any other row
        /// is updated by its ID. Each value goes into the SQL text according to its column's
        /// ValueType: DateTime in 's' format inside quotes, strings in single quotes with inner
        /// quotes doubled, booleans as 1 or 0, and anything else as it is. The dirty flag is
        /// cleared after a successful write.
        /// </summary>
        private void gv_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView gv = sender as DataGridView;
            string insertSql = "insert into " + (tabControl1.SelectedTab as ShoveSQLiteTabPage).TableName + " ( ";
            string valuesSql = " values ( ";
            bool isEnd = false;
            string value = "";
            //创建新行
            if (gv.Rows[e.RowIndex].Cells[0].Value != null
                && gv.Rows[e.RowIndex].Cells[0].Value.ToString() == "" && (this.tabControl1.SelectedTab as ShoveSQLiteTabPage).IsDirty)
            {
                // The insert skips read-only columns and empty non-boolean values. When the last
                // grid column is included, its closing parenthesis is written inline; otherwise
                // the trailing comma is replaced below. For example, with Id read-only, Name set
                // to a'b and a checked bool column Flag as the last column, the text becomes
                // insert into T ( [Name],[Flag]) values ( 'a''b',1).
                for (int i = 0; i < gv.Columns.Count; i++)
                {
                    Type type = gv.Columns[i].ValueType;
                    value = gv.Rows[e.RowIndex].Cells[i].Value.ToString();
                    if (value == "" && type.FullName != "System.Boolean")
                    {
                        continue;
                    }
                    else
                    {
                        if (!gv.Columns[i].ReadOnly)
                        {
                            if (i == (gv.Columns.Count) - 1)
                            {
                                insertSql += "[" + gv.Columns[i].Name + "])";
                                isEnd = true;
                            }
                            else
                            {
                                insertSql += "[" + gv.Columns[i].Name + "],";
                            }

                            if (type.FullName == "System.DateTime")
                            {
                                try
                                {
                                    // StrToDateTime gets the current time as its fallback text,
                                    // and the result is written as yyyy-MM-ddTHH:mm:ss.
                                    DateTime dt = Shove._Convert.StrToDateTime(value, DateTime.Now.ToString());
                                    valuesSql += "'" + dt.ToString("s") + "'" + (isEnd ? ")" : ",");
                                }
                                catch (Exception dtErrMsg)
                                {
                                    MessageBox.Show(dtErrMsg.Message);
                                    return;
                                }
                            }
                            else if (type.FullName == "System.String")
                            {
                                valuesSql += "'" + value.Replace("'", "''") + "'" + (isEnd ? ")" : ",");
                            }
                            else if (type.FullName == "System.Boolean")
                            {
                                string BoolValue = value == "True" ? "1" : "0";
                                valuesSql += BoolValue + (isEnd ? ")" : ",");
                            }
                            else
                            {
                                valuesSql += value + (isEnd ? ")" : ",");
                            }
                        }
                    }
                }
                // Contains(")") tells whether the last column already closed the list; if it did
                // not, the trailing comma is replaced by the closing parenthesis.
                if (!insertSql.Contains(")"))
                {
                    insertSql = insertSql.Substring(0, insertSql.Length - 1) + ")";
                }
                if (!valuesSql.Contains(")"))
                {
                    valuesSql = valuesSql.Substring(0, valuesSql.Length - 1) + ")";
                }
                DataTable dt = Shove.Database.SQLite.Select(Shove.Database.SQLite.BuildConnectString(this._sitePath), "select ID from " + (tabControl1.SelectedTab as ShoveSQLiteTabPage).TableName + " order by ID DESC");
                if (dt == null || dt.Rows.Count < 0)
                {
                    MessageBox.Show("保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                int affectNum = Shove.Database.SQLite.ExecuteNonQuery(Shove.Database.SQLite.BuildConnectString(this._sitePath), insertSql + valuesSql, null);
                if (affectNum < 0)
                {
                    MessageBox.Show("保存失败","系统提示",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                    return;
                }
                string[] values = valuesSql.Replace(" values ( ", "").Replace(")", "").Split(',');
                string[] keys = insertSql.Replace("insert into " + (tabControl1.SelectedTab as ShoveSQLiteTabPage).TableName + " ( ", "").Split(',');
                // After the insert, the largest ID in the table is read back and placed in the
                // row's first cell, or 1 when the query returns no rows. Later edits of this row
                // then go through the update branch.
                dt = Shove.Database.SQLite.Select(Shove.Database.SQLite.BuildConnectString(this._sitePath), "select ID from " + (tabControl1.SelectedTab as ShoveSQLiteTabPage).TableName + " order by ID DESC");
                if (dt == null || dt.Rows.Count == 0)
                {
                    gv.Rows[e.RowIndex].Cells[0].Value = 1;
                }
                else
                {
                    gv.Rows[e.RowIndex].Cells[0].Value = Shove._Convert.StrToInt(dt.Rows[0]["ID"].ToString(), -1);
                }
                (tabControl1.SelectedTab as ShoveSQLiteTabPage).IsDirty = false;
            }
            //修改行并产生dirty
            else if ((this.tabControl1.SelectedTab as ShoveSQLiteTabPage).IsDirty)
            {
                // The update sets every non-read-only column, turns empty numeric values into 0
                // and matches the row by the ID in its first cell. For example, Name x and an
                // unchecked last column Flag in row 7 give update T set [Name] = 'x',[Flag] = 0
                // where ID = 7.
                string updateSql = "update " + (tabControl1.SelectedTab as ShoveSQLiteTabPage).TableName + " set ";
                valuesSql = "";
                for (int i = 0; i < gv.Columns.Count; i++)
                {
                    value = gv.Rows[e.RowIndex].Cells[i].Value.ToString();
                    if (!gv.Columns[i].ReadOnly)
                    {
                        valuesSql += "[" + gv.Columns[i].Name + "] = ";
                        if (i == (gv.Columns.Count - 1))
                        {
                            isEnd = true;
                        }
                        Type type = gv.Columns[i].ValueType;
                        if (type.FullName == "System.DateTime")
                        {
                            try
                            {
                                DateTime dt = Shove._Convert.StrToDateTime(value, DateTime.Now.ToString());
                                valuesSql += "'" + dt.ToString("s") + "'" + (isEnd ? " " : ",");
                            }
                            catch (Exception dtErrMsg)
                            {
                                MessageBox.Show(dtErrMsg.Message);
                                return;
                            }
                        }
                        else if (type.FullName == "System.String")
                        {
                            valuesSql += "'" + value.Replace("'", "''") + "'" + (isEnd ? " " : ",");
                        }
                        else if (type.FullName == "System.Boolean")
                        {
                            string BoolValue = value == "True" ? "1" : "0";
                            valuesSql += BoolValue + (isEnd ? " " : ",");
                        }
                        else
                        {
                            value = value == "" ? "0" : value;
                            valuesSql += value + (isEnd ? " " : ",");
                        }
                    }
                }
                // If the first cell does not convert to a non-negative number, the update stops
                // with a warning.
                int id = Shove._Convert.StrToInt(gv.Rows[e.RowIndex].Cells[0].Value.ToString(), -1);
                if (id < 0)
                {
                    MessageBox.Show("修改失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                valuesSql += "where ID = " + id.ToString();
                int affectNum = Shove.Database.SQLite.ExecuteNonQuery(Shove.Database.SQLite.BuildConnectString(this._sitePath), updateSql + valuesSql);
                if (affectNum < 0)
                {
                    MessageBox.Show("修改失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                (tabControl1.SelectedTab as ShoveSQLiteTabPage).IsDirty = false;
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Takes the text between the first '(' and the last ')' of a CREATE TABLE statement,
        /// splits it on commas and normalizes each part. For example, CREATE TABLE T([Id] INTEGER
        /// NOT NULL PRIMARY KEY AUTOINCREMENT ,[Name] NVARCHAR(50) NULL) yields Id INTEGER 0 1 1 1
        /// and Name NVARCHAR 50 0 0 0. The parentheses around a length survive because only the
        /// outermost pair is cut.
        /// </summary>
        private string[] SplitParameters(string input)
        {
            input = input.Substring(input.IndexOf("(") + 1);
            input = input.Substring(0, input.LastIndexOf(")"));
            string[] parameters = input.Split(',');
            if (parameters == null || parameters.Length < 1)
            {
                return null;
            }
            for (int i = 0; i < parameters.Length; i++)
            {
                parameters[i] = FilterLengthDescription(parameters[i]);
            }
            return parameters;
        }

        /// <summary>
        /// Reduces one column definition to six space-separated fields: name, base type, length,
        /// then 1 or 0 for AUTOINCREMENT, PRIMARY KEY and NOT NULL. The three flags are found by a
        /// case-insensitive substring search over the whole part. A part with fewer than two
        /// space-separated tokens returns an empty string.
        /// </summary>
        private string FilterLengthDescription(string input)
        {
            input = input.Replace("\r\n", "");
            bool increment = input.ToUpper().Contains(" AUTOINCREMENT");
            bool primaryKey = input.ToUpper().Contains("PRIMARY KEY");
            bool notNull = input.ToUpper().Contains(" NOT NULL");
            string[] parts = input.Split(' ');
            if (parts == null || parts.Length < 2)
            {
                return "";
            }
            if (parts[0].StartsWith("["))
            {
                // Removes the first and last character of the name, so [Name] becomes Name.
                parts[0] = parts[0].Substring(1, parts[0].Length - 2);
            }          
            int length = 0;
            if (parts[1].Contains("("))
            {
                // For NVARCHAR(50), the slice from '(' is (50), its inner text 50 is parsed as the
                // length, and the type becomes NVARCHAR.
                string intLength = parts[1].Substring(parts[1].IndexOf("("));
                intLength = intLength.Substring(1, intLength.Length - 2);
                length = int.Parse(intLength);
                parts[1] = parts[1].Substring(0, parts[1].IndexOf("("));
            }
            return parts[0] + " " + parts[1] + " " + length.ToString() + " " + (increment ? "1" : "0") + " " + (primaryKey ? "1" : "0") + " " + (notNull ? "1" : "0");
        }

        /// <summary>
        /// Saves structure edits of an Edit tab by rebuilding the table and then bringing the
        /// metadata in line. Rows with a stored name (cell 3) are existing columns, and their data
        /// is copied from the stored name into the new name. Rows without one are new columns and
        /// get no data. Returns -1 when the page has no grid or the rebuild fails. Otherwise it
        /// clears the dirty flag, rebuilds the tree and returns 0, also when nothing was dirty.
        /// </summary>
        private int SaveUpdateTableDirty(DataGridView dgv, ShoveSQLiteTabPage currentPage)
        {
            if (currentPage == null || currentPage.GvEditeTable == null)
            {
                return -1;
            }
            if (currentPage.IsDirty)
            {
                #region 更新表以及相应的字段表中的数据
                string createBackupTbaleSql = "BEGIN TRANSACTION; CREATE TEMPORARY TABLE [t1_backup]([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                string insertSqlPrefix = "INSERT INTO t1_backup ( ";
                string strJoin = "";
                string dropSqlPrefix = "DROP TABLE " + currentPage.TableName + "; ";
                string createTable_2 = "CREATE TABLE " + currentPage.TableName + "([Id] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT ,";
                string insertSql = "INSERT INTO " + currentPage.TableName + " SELECT *";
                string dropBackupTabeExecSql = "DROP TABLE t1_backup;COMMIT;";
                DataTable dt = GetTableColumnInfos(currentPage.TableName, null);
                ArrayList newFields = new ArrayList();
                ArrayList createFields = new ArrayList();
                Field field;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    DataGridViewRow dgvr = dgv.Rows[i];
                    // The new-row placeholder ends the loop, so rows after it are never read.
                    if (dgvr.IsNewRow)
                    {
                        break;
                    }
                    // For a column renamed from Name to FullName, the copy becomes INSERT INTO
                    // t1_backup ( [Id],[FullName])SELECT [Id],[Name] FROM T; the Id row carries
                    // its own stored name and is copied like the other columns.
                    if (dgvr.Cells[3].Value.ToString() != "")
                    {
                        insertSqlPrefix += "[" + dgvr.Cells[0].Value.ToString() + "],";
                        strJoin += "[" + dgvr.Cells[3].Value.ToString() + "],";
                        field = new Field();
                        field.OldColName = dgvr.Cells[3].Value.ToString();
                        field.OldColAlisName = dgvr.Cells[4].Value.ToString();
                        field.NewcolName = dgvr.Cells[0].Value.ToString();
                        field.NewcolAlisName = dgvr.Cells[1].Value.ToString();
                        if (dgvr.Cells[5].Value != null && dgvr.Cells[5].Value.ToString().ToUpper() == "TRUE")
                        {
                            field.IsShow = 1;
                        }
                        else
                        {
                            field.IsShow = 0;
                        }
                        newFields.Add(field);
                    }
                    else
                    {
                        field = new Field();
                        field.NewcolName = dgvr.Cells[0].Value.ToString();
                        field.NewcolAlisName = dgvr.Cells[1].Value.ToString();
                        createFields.Add(field);
                    }
                    // The definitions for t1_backup and for the new table come from the same rows
                    // in the same order, which is what lets the copy back use SELECT * below.
                    if (dgvr.Cells[0].Value.ToString().ToLower() != "id")
                    {
                        createBackupTbaleSql += "[" + dgvr.Cells[0].Value.ToString() + "] " + dgvr.Cells[2].Value.ToString() + " NULL,";
                        createTable_2 += "[" + dgvr.Cells[0].Value.ToString() + "] " + dgvr.Cells[2].Value.ToString() + " NULL,";
                    }
                }

                createBackupTbaleSql = createBackupTbaleSql.Substring(0, createBackupTbaleSql.Length - 1) + ");";
                createTable_2 = createTable_2.Substring(0, createTable_2.Length - 1) + ");";          
                insertSqlPrefix = insertSqlPrefix.Substring(0, insertSqlPrefix.Length - 1) + ")";
                strJoin = strJoin.Substring(0, strJoin.Length - 1);
                insertSqlPrefix += "SELECT " + strJoin + " FROM " + currentPage.TableName + ";";
                insertSql += " FROM t1_backup;";
                // The rebuild runs as one BEGIN/COMMIT string; a -1 result stops the method before
                // the metadata step.
                if (ExeSqls(createBackupTbaleSql + insertSqlPrefix + dropSqlPrefix + createTable_2 + insertSql + dropBackupTabeExecSql) < 0)
                {
                    MessageBox.Show("保存失败", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return -1;
                }
                #endregion
                #region 提交表相应列中的数据
                string updateColumnSqls = "BEGIN TRANSACTION;";
                // The table ID is read once, and when it is missing the metadata step is skipped.
                // Existing column rows are updated by TableId and stored name, so a renamed column
                // keeps its alias and flags on the same metadata row; new columns are inserted
                // with isSystem 0.
                object obj = Shove.Database.SQLite.ExecuteScalar(Shove.Database.SQLite.BuildConnectString(this._sitePath), "select id from T_Tables where [name] = '" + currentPage.TableName + "'");
                if (!String.IsNullOrEmpty(String.Concat(obj)))
                {
                    for (int i = 0; i < newFields.Count; i++)
                    {
                        field = newFields[i] as Field;
                        updateColumnSqls += "update T_TableColumns set [ColumnName] = '" + field.NewcolName + "',[ColumnAliasName] = '" + field.NewcolAlisName + "',[IsShow] = '" + field.IsShow.ToString() + "' where TableId = " + int.Parse(obj.ToString()) + " and [ColumnName] = '" + field.OldColName + "';";
                    }

                    for (int i = 0; i < createFields.Count; i++)
                    {
                        field = createFields[i] as Field;
                        updateColumnSqls += "insert into T_TableColumns([TableId],[ColumnName],[ColumnAliasName],[isSystem]) values(" + int.Parse(obj.ToString()) + ",'" + field.NewcolName + "','" + field.NewcolAlisName + "',0); ";
                    }
                    ExeSqls(updateColumnSqls + " COMMIT;");
                }
                #endregion
            }   
            currentPage.IsDirty = false;
            RefreshTreeView();
            return 0;
        }

        /// <summary>
        /// Creates the table for a Create tab after the CreateTable dialog supplies its name and
        /// alias. Returns 0 when nothing was dirty or the save completed, -1 when there is no grid,
        /// -2 or -3 for an empty column name or type (before anything is written), -4 when the
        /// table is not found afterwards, -5 when there is no table ID, and -6 when the dialog is
        /// cancelled. On success the tab becomes an Edit tab for the new table.
        /// </summary>
        private int SaveCreateTableDirty(DataGridView dgv, ShoveSQLiteTabPage currentPage)
        {
            if (currentPage == null || currentPage.GvEditeTable == null)
            {
                return -1;
            }
            if (currentPage.IsDirty)
            {
                string id = dgv.SelectedCells[0].Value.ToString();
                CreateTable ct = new CreateTable();
                ct.ShowDialog();
                if (ct.Accept)
                {
                    string conn = Shove.Database.SQLite.BuildConnectString(_sitePath);
                    string sqls = "begin transaction; create table " + ct.TableName + "\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,";
                    string insertTableInfos = "insert into T_Tables(Name,AliasName,isSystem) values('" + ct.TableName + "','" + ct.TableAliax + "',0);";
                    string insertColInfos = "";
                    // The loop stops at the grid's last row, which it treats as the new-row
                    // placeholder. Every other row gets a T_TableColumns insert whose TableId is
                    // left as {0}, and only rows after the first (the fixed ID row) add a column
                    // definition. For example, rows ID and Name NVARCHAR(50) give the column list
                    // [ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,Name NVARCHAR(50).
                    foreach (DataGridViewRow dgvr in dgv.Rows)
                    {
                        if (dgvr == dgv.Rows[dgv.Rows.Count - 1])
                        {
                            break;
                        }
                        if (dgvr.Cells[0].Value == null || dgvr.Cells[0].Value.ToString() == "")
                        {
                            MessageBox.Show("列名不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return -2;
                        }
                        if (dgvr.Cells[2].Value == null || dgvr.Cells[2].Value.ToString() == "")
                        {
                            MessageBox.Show("类型不能为空", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return -3;
                        }
                        
                        insertColInfos += "insert into T_TableColumns(TableId,ColumnName,ColumnAliasName,isSystem) values(";
                        insertColInfos += "{0},'" + dgvr.Cells[0].Value.ToString() + "','" + String.Concat(dgvr.Cells[1].Value) + "',0);";
                        if (dgvr != dgv.Rows[0])
                        {
                            sqls += dgvr.Cells[0].Value.ToString().Trim() + " " + dgvr.Cells[2].Value.ToString() + ",";
                        }
                    }
                    // Cuts the trailing comma; with only the ID row, this is the comma after the
                    // ID definition.
                    sqls = sqls.Substring(0, sqls.Length - 1);
                    sqls += "\n);";
                    sqls += insertTableInfos;
                    sqls += "commit;";
                    ExeSqls(sqls);
                    // Success is judged by looking the new table up in sqlite_master.
                    DataTable dt = Shove.Database.SQLite.Select(conn, "select * from sqlite_master where name = '" + ct.TableName + "'");
                    if (dt == null || dt.Rows.Count != 1)
                    {
                        return -4;
                    }
                    // The new T_Tables row is taken to be the one with the highest ID, and
                    // String.Format puts that number into every {0} placeholder.
                    int tableID = Shove._Convert.StrToInt(Shove.Database.SQLite.ExecuteScalar(Shove.Database.SQLite.BuildConnectString(_sitePath), "Select ID from T_Tables order by ID DESC limit 1;").ToString(), -1);
                    if (tableID < 0)
                    {
                        return -5;
                    }
                    insertColInfos = String.Format(insertColInfos, tableID);
                    ExeSqls(insertColInfos);
                    // The tab becomes an Edit tab in the Show state, so its first edit attempt in
                    // gv_CellBeginEdit only switches the state.
                    currentPage.TableEditeState = ShoveSQLiteTabPage.EditeState.Show;
                    currentPage.TableState = ShoveSQLiteTabPage.ShowState.Edit;
                    currentPage.IsDirty = false;
                    currentPage.Text = "表 - " + ct.TableName;
                    currentPage.TableName = ct.TableName;
                    // The grid is bound again as 编辑表 binds it, so each column keeps the stored name its edits update.
                    BindEditTableColumns(currentPage, dgv, dgv.Columns["ColType"] as DataGridViewComboBoxColumn);
                    RefreshTreeView();
                }
                else
                {
                    currentPage.TableEditeState = ShoveSQLiteTabPage.EditeState.Show;
                    return -6;
                }
            }
            return 0;
        }
        #endregion

        private DataTable GetTableInfos(string tableName)
        {
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            DataTable dt = Shove.Database.SQLite.Select(conn, "select sql from sqlite_master where type = 'table' and [name] = '" + tableName + "'");
            return dt;
        }

        /// <summary>
        /// Returns every metadata row of the table, system or not; BindEditTableColumns reads
        /// ColumnName and isSystem from it.
        /// </summary>
        private DataTable GetTableSystemColumns(string tableName)
        {
            string conn = Shove.Database.SQLite.BuildConnectString(this._sitePath);
            DataTable dt = Shove.Database.SQLite.Select(conn, "select * from T_TableColumns where TableId = (select Id from T_Tables where [Name] = '" + tableName + "')");
            return dt;
        }

        /// <summary>
        /// A right-click strictly inside the selected tab's header rectangle attaches the tab menu;
        /// tabControl1_MouseLeave clears it again when the pointer leaves the tab control.
        /// </summary>
        private void tabControl1_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.tabControl1.SelectedIndex < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                int x = e.X;
                int y = e.Y;
                Rectangle rect = this.tabControl1.GetTabRect(this.tabControl1.SelectedIndex);
                if (x>rect.X && x< rect.Right && y > rect.Y && y< rect.Bottom)
                {
                    this.tabControl1.ContextMenuStrip = menuTabPage;
                }
            }
        }

        private void tabControl1_MouseLeave(object sender, EventArgs e)
        {
            this.tabControl1.ContextMenuStrip = null;
        }

        /// <summary>
        /// A left double-click inside the selected tab's header closes that tab through
        /// CloseTabPage, so a dirty tab still prompts before closing.
        /// </summary>
        private void tabControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.tabControl1.SelectedIndex < 0)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                int x = e.X;
                int y = e.Y;
                Rectangle rect = this.tabControl1.GetTabRect(this.tabControl1.SelectedIndex);
                if (x > rect.X && x < rect.Right && y > rect.Y && y < rect.Bottom)
                {
                    ShoveSQLiteTabPage currentPage = this.tabControl1.SelectedTab as ShoveSQLiteTabPage;
                    CloseTabPage(currentPage);
                }
            }
        }

        #region 执行sql语句
        /// <summary>
        /// Runs a whole batch string, such as the BEGIN ... COMMIT texts built above, as one
        /// command on its own connection to the file. Any exception is caught and turned into -1,
        /// and success returns 0, so callers learn of failures only through the return value. The
        /// connection is closed on both paths.
        /// </summary>
        private int ExeSqls(string sqls)
        {
            SQLiteConnection con = new SQLiteConnection(String.Format("data source={0}", this._sitePath));
            try
            {
                con.Open();
                SQLiteCommand cmd = new SQLiteCommand(sqls, con);
                cmd.ExecuteNonQuery();
            }
            catch 
            {
                con.Close();
                return -1;
            }
            finally
            {
                con.Close();
            }
            return 0;
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView tv;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl1;

        /// <summary>
        /// Disposes the designer components and then the form itself.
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
        /// Lays out the tree docked left at 200 pixels, a splitter, and the tab control filling the
        /// rest. Controls are added fill-first, so the tree, added last, is docked first and takes
        /// the left edge. Only the tree and tab control events are wired here; grid events are
        /// wired for each grid in EditeTable and OpenTable.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseManage));
            this.tv = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            //
            //tv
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
            //splitter1
            //
            this.splitter1.Location = new System.Drawing.Point(200, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(10, 506);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            //
            //tabControl1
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
            //DatabaseManage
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

        /// <summary>
        /// Carries one grid row from SaveUpdateTableDirty into its metadata SQL. Existing columns
        /// fill the stored and new name and alias plus IsShow; new columns fill only the new name
        /// and alias.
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

            /// <summary>
            /// Holds 1 or 0 and is written into the metadata IsShow column as that text.
            /// </summary>
            public int IsShow
            {
                get { return _isShow; }
                set { _isShow = value; }
            }
        }
    }
}
