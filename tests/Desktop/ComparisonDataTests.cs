/*
 * Builds two small SQLite files per test and runs ComparisonData.SynTable from one to the other.
 * The source has a column list table, a T_News with an extra Summary column, and a T_Links table;
 * the target lacks both Summary and T_Links. The assertions then read the target back to see which
 * tables, columns and rows it holds. Run and Select open their own connection on every call, and
 * Dispose clears the connection pool before deleting the folder.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SolteVex.PublicClass;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The structure merge that publishing runs between a site's database and the copy on the other
    /// side (ComparisonData with OnlyAdd and no row merge, as FrmPopupFtpThread does it): the target
    /// gains the source's new columns and tables and keeps its own rows.
    /// </summary>
    public class ComparisonDataTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per test instance. xUnit makes one instance per test, so the
        /// tests never share files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "compare-" + Guid.NewGuid().ToString("N"));
        private readonly string source;
        private readonly string target;

        public ComparisonDataTests()
        {
            Directory.CreateDirectory(root);
            source = Path.Combine(root, "site.s3db");
            target = Path.Combine(root, "back.s3db");
            // The source row 'server news' must not reach the target's T_News, while T_Links and
            // its row must.
            Run(source,
                "create table [T_TableColumns] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [TableId] INTEGER, [ColumnName] NVARCHAR(50))",
                "create table [T_News] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Title] NVARCHAR(50), [Summary] NVARCHAR(200))",
                "create table [T_Links] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Url] NVARCHAR(200))",
                "insert into [T_News] ([Title], [Summary]) values ('server news', 'from the server')",
                "insert into [T_Links] ([Url]) values ('http://site.example/')");
            Run(target,
                "create table [T_TableColumns] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [TableId] INTEGER, [ColumnName] NVARCHAR(50))",
                "create table [T_News] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Title] NVARCHAR(50))",
                "insert into [T_News] ([Title]) values ('local news')");
        }

        public void Dispose()
        {
            // Releases pooled connections, so no open handle keeps the database files when the
            // folder is deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(root, true);
        }

        private static void Run(string file, params string[] sqls)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                foreach (string sql in sqls)
                {
                    // Each statement gets its own command on the one open connection, in the order
                    // given.
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) cmd.ExecuteNonQuery();
                }
            }
        }

        private static DataTable Select(string file, string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, conn))
            {
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// OnlyAdd with row merge None: columns and tables are added to the target, and rows
        /// already in its tables are left as they are.
        /// </summary>
        private ComparisonData OnlyAddNoRows(string from, string to)
        {
            ComparisonData comparison = new ComparisonData(from, to);
            comparison.MergeFeildOption = ComparisonData.eMergeFeildOption.OnlyAdd;
            comparison.MergeRowOption = ComparisonData.eMergeRowOption.None;
            return comparison;
        }

        [Fact]
        public void TargetGainsNewColumnsAndTablesAndKeepsItsRows()
        {
            string error = "";
            Assert.True(OnlyAddNoRows(source, target).SynTable(ref error), error);

            DataTable news = Select(target, "select * from [T_News]");
            Assert.True(news.Columns.Contains("Summary"));
            // Still one row: the source's 'server news' row is not merged into a table the target
            // already has.
            Assert.Equal(1, news.Rows.Count);
            Assert.Equal("local news", news.Rows[0]["Title"]);
            // A table the target lacks is created and filled from the source.
            Assert.Equal("http://site.example/", Select(target, "select [Url] from [T_Links]").Rows[0]["Url"]);
        }

        [Fact]
        public void ATableTheTargetLacksIsCopiedWithItsTextAndBinaryValuesAsTheyAre()
        {
            // T_Settings exists only in the source, so it must be created in the target and its
            // row copied.
            Run(source,
                "create table [T_Settings] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Value] NVARCHAR(50), [Shown] BIT, [Data] BLOB)",
                "insert into [T_Settings] ([Value], [Shown], [Data]) values ('True', 1, X'0001FF')");

            string error = "";
            Assert.True(OnlyAddNoRows(source, target).SynTable(ref error), error);

            DataRow row = Select(target, "select * from [T_Settings]").Rows[0];
            Assert.Equal("True", row["Value"]);
            // The text 'True' must stay text, BIT 1 reads back as true, and X'0001FF' reads back
            // as the bytes 0, 1, 255.
            Assert.Equal(true, row["Shown"]);
            Assert.Equal(new byte[] { 0, 1, 255 }, (byte[])row["Data"]);
        }

        [Fact]
        public void ATargetWithoutTheColumnListGainsItWithItsRows()
        {
            string old = Path.Combine(root, "old.s3db");
            Run(old,
                "create table [T_News] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Title] NVARCHAR(50))",
                "insert into [T_News] ([Title]) values ('old news')");
            // Gives the source's column list a row, so the copy into the old target has a row to
            // check.
            Run(source, "insert into [T_TableColumns] ([TableId], [ColumnName]) values (1, 'Title')");

            string error = "";
            Assert.True(OnlyAddNoRows(source, old).SynTable(ref error), error);

            Assert.Equal("Title", Select(old, "select [ColumnName] from [T_TableColumns]").Rows[0]["ColumnName"]);
            Assert.True(Select(old, "select * from [T_News]").Columns.Contains("Summary"));
        }

        [Fact]
        public void SourceWithoutTheColumnListFailsAndLeavesTheTargetAsItWas()
        {
            string bare = Path.Combine(root, "bare.s3db");
            Run(bare, "create table [T_Other] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Name] NVARCHAR(50))");

            string error = "";
            // The source has no T_TableColumns, so SynTable returns false. The checks below show
            // that it changed nothing in the target first.
            Assert.False(OnlyAddNoRows(bare, target).SynTable(ref error));

            Assert.Equal(0, Select(target, "select * from sqlite_master where name = 'T_Other'").Rows.Count);
            Assert.False(Select(target, "select * from [T_News]").Columns.Contains("Summary"));
        }
    }
}
