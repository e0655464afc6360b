using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// DatabaseManage (the designer's manager of a site's SQLite database) on a database the test
    /// makes: the tree of tables, columns and indexes read from sqlite_master, and a table's rows
    /// opened in a page of the window. The window reads the site's App_Data\#sd.asmx, the path it
    /// builds from the site's project file with '\' separators.
    /// </summary>
    public class DatabaseManageTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "dbmanage-" + Guid.NewGuid().ToString("N"));
        private readonly string project;

        public DatabaseManageTests()
        {
            Directory.CreateDirectory(root);
            // The site's project file as the designer names it; the database is the site's App_Data\#sd.asmx.
            project = Path.Combine(root, "demo") + "\\demo.eims";
            string database = Path.Combine(root, "demo", "App_Data", "#sd.asmx");
            Directory.CreateDirectory(Path.GetDirectoryName(database));
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + database))
            {
                conn.Open();
                // Tables as the window itself creates them (see DatabaseManage.SaveCreateTableDirty).
                Execute(conn, "create table T_Tables\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,Name NVARCHAR(50),AliasName NVARCHAR(50),isSystem INTEGER\n)");
                Execute(conn, "create table T_TableColumns\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,TableId INTEGER,ColumnName NVARCHAR(50),ColumnAliasName NVARCHAR(50),isSystem INTEGER\n)");
                Execute(conn, "create table Products\n([ID] INTEGER  PRIMARY KEY AUTOINCREMENT NULL,Name NVARCHAR(50),Price REAL\n)");
                Execute(conn, "create index IX_Products_Name on Products (Name)");
                Execute(conn, "insert into Products (Name, Price) values ('Tea', 12.5)");
                Execute(conn, "insert into Products (Name, Price) values ('Coffee', 30)");
            }
        }

        private static void Execute(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) cmd.ExecuteNonQuery();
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
        public void TablesOfTheSiteDatabaseAreListedAndATableOpensWithItsRows()
        {
            using (DatabaseManage form = new DatabaseManage(project))
            {
                form.Show();
                Application.DoEvents();

                TreeView tv = Find<TreeView>(form);
                Assert.Equal("#sd.asmx", tv.Nodes[0].Text);
                TreeNodeCollection tables = tv.Nodes[0].Nodes[0].Nodes;
                // The designer's own bookkeeping tables are not shown.
                Assert.Single(tables);
                TreeNode products = tables[0];
                Assert.Equal("Products", products.Text);
                Assert.Equal(new string[] { "ID", "Name", "Price" }, new string[] { products.Nodes[0].Nodes[0].Text, products.Nodes[0].Nodes[1].Text, products.Nodes[0].Nodes[2].Text });
                Assert.Equal("IX_Products_Name", products.Nodes[1].Nodes[0].Text);

                tv.SelectedNode = products;
                typeof(DatabaseManage).GetMethod("ShowData_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
                Application.DoEvents();

                ShoveSQLiteTabPage page = Assert.IsType<ShoveSQLiteTabPage>(Find<TabControl>(form).SelectedTab);
                Assert.Equal("表 - Products", page.Text);
                DataTable rows = Assert.IsType<DataTable>(page.GvShowTable.DataSource);
                Assert.Equal(2, rows.Rows.Count);
                Assert.Equal("Coffee", rows.Rows[1]["Name"]);
                Assert.Equal(30.0, Convert.ToDouble(rows.Rows[1]["Price"]));
            }
        }
    }
}
