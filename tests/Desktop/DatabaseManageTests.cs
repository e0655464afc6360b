using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// DatabaseManage (the designer's manager of a site's SQLite database) on the site database that
    /// the site template is made with (build/site-schema.sql and build/site-seed.sql): the tree of
    /// tables and their columns read from sqlite_master, a table's columns in 编辑表's grid with
    /// their 是否后台显示 read through the view V_Tables, and a table's rows opened in a page of the
    /// window. The window reads the site's App_Data\#sd.asmx, the path it builds from the site's
    /// project file with '\' separators.
    /// </summary>
    public class DatabaseManageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dbmanage-" + Guid.NewGuid().ToString("N"));
        private readonly string project;
        private readonly string database;

        public DatabaseManageTests()
        {
            Directory.CreateDirectory(root);
            // The site's project file as the designer names it; the database is the site's App_Data\#sd.asmx.
            project = Path.Combine(root, "demo") + "\\demo.eims";
            database = Path.Combine(root, "demo", "App_Data", "#sd.asmx");
            Directory.CreateDirectory(Path.GetDirectoryName(database));
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + database))
            {
                conn.Open();
                foreach (string script in new[] { "site-schema.sql", "site-seed.sql" })
                {
                    Execute(conn, File.ReadAllText(Path.Combine(SolteVex.Tests.Admin.AddUserGroupTests.Repo, "build", script)));
                }
            }
        }

        private static void Execute(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        /// <summary>The first column of each row the query gives on the site database, read as the window reads it.</summary>
        private string[] Strings(string sql)
        {
            return Shove.Database.SQLite.Select(Shove.Database.SQLite.BuildConnectString(database), sql).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>Runs one of the window's commands (a handler of its tree's menu) on the selected node.</summary>
        private static void Click(DatabaseManage form, string handler)
        {
            typeof(DatabaseManage).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
            }
            return null;
        }

        [Fact]
        public void TablesOfTheSiteDatabaseAreListedWithTheirColumnsForEditingAndATableOpensWithItsRows()
        {
            // T_News's first columns as pragma table_info gives them, with their types and V_Tables' isShow
            // (BigImageUrl's is the first set; ChargePrice's REAL is none of the grid's own types).
            string[] columns = Strings("select p.name || ' ' || p.type || ' ' || ifnull(v.isShow, 0) from pragma_table_info('T_News') as p"
                + " left join V_Tables as v on v.Name = 'T_News' and v.ColumnName = p.name limit 10");
            Assert.Equal("BigImageUrl NVARCHAR(200) 1", columns[8]);
            Assert.Equal("ChargePrice REAL 0", columns[9]);

            using (DatabaseManage form = new DatabaseManage(project))
            {
                form.Show();
                Application.DoEvents();

                TreeView tv = Find<TreeView>(form);
                Assert.Equal("#sd.asmx", tv.Nodes[0].Text);
                TreeNode[] tables = tv.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().ToArray();
                // The designer's own bookkeeping tables are not shown.
                Assert.DoesNotContain(tables, t => t.Text == "T_Tables" || t.Text == "T_TableColumns");
                TreeNode news = Assert.Single(tables, t => t.Text == "T_News");
                Assert.Equal(columns.Select(c => c.Split(' ')[0]), news.Nodes[0].Nodes.Cast<TreeNode>().Take(columns.Length).Select(n => n.Text));

                tv.SelectedNode = news;
                Click(form, "EditeTable_Click");
                ShoveSQLiteTabPage page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                Assert.Equal("表 - T_News", page.Text);
                // 列名, 数据类型 and 是否后台显示 of the grid's first rows.
                Assert.Equal(columns, page.GvEditeTable.Rows.Cast<DataGridViewRow>().Take(columns.Length)
                    .Select(r => r.Cells["ColName"].Value + " " + r.Cells["ColType"].Value + " " + (true.Equals(r.Cells["isShow"].Value) ? 1 : 0)));

                tv.SelectedNode = Assert.Single(tables, t => t.Text == "T_Products");
                Click(form, "ShowData_Click");
                page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                Assert.Equal("表 - T_Products", page.Text);
                DataTable rows = Assert.IsType<DataTable>(page.GvShowTable.DataSource);
                Assert.Equal(2, rows.Rows.Count);
                Assert.Equal("示例产品二", rows.Rows[1]["Name"]);
                Assert.Equal(200.0, Convert.ToDouble(rows.Rows[1]["Price"]));
            }
        }

        [Fact]
        public void TheEditorOpenedFromAColumnNodeShowsTheTablesStoredAliases()
        {
            using (DatabaseManage form = new DatabaseManage(project))
            {
                form.Show();
                Application.DoEvents();
                TreeView tv = Find<TreeView>(form);
                TreeNode news = tv.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(t => t.Text == "T_News");
                // 新建列 on T_News's column Title: the table's editor opens while the column's node is selected.
                tv.SelectedNode = news.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Title");
                Click(form, "CreateColumn_Click");
                ShoveSQLiteTabPage page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                Assert.Equal("表 - T_News", page.Text);
                DataGridViewRow title = page.GvEditeTable.Rows.Cast<DataGridViewRow>().Single(r => "Title".Equals(r.Cells["ColName"].Value));
                Assert.Equal("标题:", title.Cells["ColAlias"].Value);
            }
        }

        [Fact]
        public void CreateTableSavesAColumnWithAnEmptyAliasFromAnEmptyCell()
        {
            using (DatabaseManage form = new DatabaseManage(project))
            {
                form.Show();
                Application.DoEvents();
                TreeView tv = Find<TreeView>(form);
                tv.SelectedNode = tv.Nodes[0].Nodes[0];
                Click(form, "CreateTable_Click");
                ShoveSQLiteTabPage page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                DataGridView gv = page.GvEditeTable;
                // A column with its 别名 left empty; the save starts from its unticked 是否后台显示 cell.
                DataGridViewRow row = gv.Rows[gv.Rows.Add()];
                row.Cells["ColName"].Value = "Title";
                row.Cells["ColType"].Value = "TEXT";
                gv.CurrentCell = row.Cells["isShow"];
                // The name dialog is answered as a user would: a table name and 确定.
                EventHandler answer = null;
                answer = (s, e) =>
                {
                    CreateTable dialog = Application.OpenForms.OfType<CreateTable>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    Application.Idle -= answer;
                    dialog.Controls.OfType<TextBox>().First().Text = "T_Notes";
                    dialog.Controls.OfType<Button>().First(b => b.Text == "确定").PerformClick();
                };
                Application.Idle += answer;
                try
                {
                    Assert.Equal(0, typeof(DatabaseManage).GetMethod("SaveCreateTableDirty", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { gv, page }));
                }
                finally
                {
                    Application.Idle -= answer;
                }
                Assert.Equal("表 - T_Notes", page.Text);
            }
            Assert.Equal(new[] { "T_Notes" }, Strings("select name from sqlite_master where type = 'table' and name = 'T_Notes'"));
            Assert.Equal(new[] { "ID ID", "Title " }, Strings("select ColumnName || ' ' || ColumnAliasName from T_TableColumns"
                + " where TableId = (select Id from T_Tables where Name = 'T_Notes') order by Id"));
        }

        [Fact]
        public void ATableJustCreatedSavesItsNextEditAsAnUpdate()
        {
            using (DatabaseManage form = new DatabaseManage(project))
            {
                form.Show();
                Application.DoEvents();
                TreeView tv = Find<TreeView>(form);
                tv.SelectedNode = tv.Nodes[0].Nodes[0];
                Click(form, "CreateTable_Click");
                ShoveSQLiteTabPage page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                DataGridView gv = page.GvEditeTable;
                DataGridViewRow row = gv.Rows[gv.Rows.Add()];
                row.Cells["ColName"].Value = "Title";
                row.Cells["ColType"].Value = "TEXT";
                // Each name dialog is answered: the first with T_Notes and 确定, any later one with 取消.
                int dialogs = 0;
                EventHandler answer = (s, e) =>
                {
                    CreateTable dialog = Application.OpenForms.OfType<CreateTable>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    if (++dialogs == 1) dialog.Controls.OfType<TextBox>().First().Text = "T_Notes";
                    dialog.Controls.OfType<Button>().First(b => b.Text == (dialogs == 1 ? "确定" : "取消")).PerformClick();
                };
                Application.Idle += answer;
                try
                {
                    // Ctrl+S in the grid, then again after 别名 of Title is changed on the same page.
                    MethodInfo keyDown = typeof(DatabaseManage).GetMethod("gv_PreviewKeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
                    keyDown.Invoke(form, new object[] { gv, new PreviewKeyDownEventArgs(Keys.Control | Keys.S) });
                    row = gv.Rows.Cast<DataGridViewRow>().Single(r => "Title".Equals(r.Cells["ColName"].Value));
                    row.Cells["ColAlias"].Value = "标题";
                    page.IsDirty = true;
                    keyDown.Invoke(form, new object[] { gv, new PreviewKeyDownEventArgs(Keys.Control | Keys.S) });
                }
                finally
                {
                    Application.Idle -= answer;
                }
                Assert.Equal(1, dialogs);
            }
            Assert.Equal(new[] { "ID ID", "Title 标题" }, Strings("select ColumnName || ' ' || ColumnAliasName from T_TableColumns"
                + " where TableId = (select Id from T_Tables where Name = 'T_Notes') order by Id"));
        }
    }
}
