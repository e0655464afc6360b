/*
 * Exercises TableFactory and UpdateFactory on the content system's SQLite file; the constructor
 * calls NavigateDatabase.Create for every test and adds one T_Links row. The tests use table id 7
 * for T_Links and id 2 for the table whose rows sit in T_Advisorys. Column tests check both the
 * altered table and the registry rows in T_TableColumns. Upgrade tests pass statements ending in
 * "go;" and check the returned flag. The stamp test writes a page under Admin and checks that each
 * script and style link gets a numeric d query value.
 */
using System;
using System.IO;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Update;
using Xunit;

namespace SolteVex.Tests.Navigate
{
    /// <summary>
    /// The content system's table work on the site's SQLite file: a content table copied and given
    /// a column through TableFactory, and a database upgrade batch run through UpdateFactory, which
    /// also stamps the script and style links of the back office pages after an upgrade.
    /// </summary>
    public class ContentTableTests
    {
        public ContentTableTests()
        {
            // The constructor runs before every fact, since xUnit creates the class anew for each
            // one.
            NavigateDatabase.Create();
            NavigateDatabase.Execute("insert into T_Links (Name, Url, DeviceP) values ('示例', 'https://www.example.org/', 1);");
        }

        [Fact]
        public void CopyToCreatesTheTableWithItsRows()
        {
            string erMsg;

            // erMsg serves as the assert message, so a failed copy shows its error text.
            Assert.True(TableFactory.Create(7).CopyTo("T_LinksBackup", out erMsg), erMsg);

            Assert.True(TableFactory.ExistTable("T_LinksBackup"));
            Assert.Equal("示例", NavigateDatabase.Scalar("select Name from T_LinksBackup"));
        }

        [Fact]
        public void AddColumnAltersTheTableAndRegistersTheColumn()
        {
            TableFactory table = TableFactory.Create(2);

            // The only difference from the next test's call is the eighth argument, false here and
            // true there. That test ties the true value to isSystem = 1.
            Assert.True(table.AddColumn("Remark", "备注", "varchar", "text", 50, 0, string.Empty, false, false, string.Empty, true, false, false));

            Assert.True(table.ExistColumn("Remark"));
            Assert.Equal(2L, Convert.ToInt64(NavigateDatabase.Scalar("select TableId from T_TableColumns where ColumnName='Remark'")));
        }

        [Fact]
        public void AddColumnRegistersASystemColumnAsSystem()
        {
            Assert.True(TableFactory.Create(2).AddColumn("Remark", "备注", "varchar", "text", 50, 0, string.Empty, true, false, string.Empty, false, false, false));

            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select isSystem from T_TableColumns where ColumnName='Remark'")));
        }

        [Fact]
        public void AddColumnOfAnExistingColumnRegistersNothing()
        {
            Assert.True(TableFactory.Create(2).AddColumn("Title", "标题", "varchar", "text", 100, 0, string.Empty, false, false, string.Empty, true, false, false));

            // Title already exists in table 2, so AddColumn returns true yet adds no registry row,
            // and the count stays 0.
            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_TableColumns")));
        }

        [Fact]
        public void ModifyColumnRegistersTheTypeWithoutItsLength()
        {
            TableFactory table = TableFactory.Create(2);
            Assert.True(table.AddColumn("Remark", "备注", "varchar", "text", 50, 0, string.Empty, false, false, string.Empty, true, false, false));

            Assert.True(table.ModifyColumn("Remark", "Remark", "varchar", 100, 0, string.Empty));

            // ModifyColumn gets length 100, but the registry holds "varchar", not "varchar(100)".
            Assert.Equal("varchar", NavigateDatabase.Scalar("select ColumnType from T_TableColumns where ColumnName='Remark'"));
        }

        [Fact]
        public void DeleteColumnKeepsTheRowsOfATableWithADecimalColumn()
        {
            // The decimal(10,2) column puts a type with precision and scale in the table.
            // DeleteColumn must still keep the row while it drops Remark.
            NavigateDatabase.Execute("alter table T_Advisorys add Price decimal(10,2); alter table T_Advisorys add Remark varchar(50);"
                + " insert into T_Advisorys (Title, Price, Remark) values ('咨询', 1.5, 'x');");
            TableFactory table = TableFactory.Create(2);

            Assert.True(table.DeleteColumn("Remark"));

            Assert.False(table.ExistColumn("Remark"));
            Assert.Equal("咨询", NavigateDatabase.Scalar("select Title from T_Advisorys"));
        }

        [Fact]
        public void UpgradeBatchAddsTheColumnAndSkipsTheRepeat()
        {
            // The same ALTER appears twice. The repeat would add a duplicate column, yet the batch
            // must still return true and leave Keyword in place.
            string batch = "ALTER TABLE [T_Links] ADD [Keyword] varchar(50);go;ALTER TABLE [T_Links] ADD [Keyword] varchar(50);go;";

            Assert.True(UpdateFactory.ExcuteUpdateSQL(batch));

            Assert.True(TableFactory.Create(7).ExistColumn("Keyword"));
        }

        [Fact]
        public void UpgradeBatchStopsAtAFailingStatement()
        {
            // A batch whose only statement fails must return false.
            Assert.False(UpdateFactory.ExcuteUpdateSQL("UPDATE [T_NoSuchTable] SET [Name]='x';go;"));
        }

        [Fact]
        public void PageStampKeepsEveryTagOfALine()
        {
            string admin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Admin");
            string page = Path.Combine(admin, "Stamp.aspx");
            Directory.CreateDirectory(admin);
            // Both tags sit on one line. Each version value (v=1 and v=2) must become d followed
            // by digits, with the rest of the line unchanged.
            File.WriteAllText(page, "<script src=\"a.js?v=1\"></script><link href=\"b.css?v=2\" rel=\"stylesheet\" />");
            try
            {
                UpdateFactory.RefreshPageRegisteJS();

                Assert.Matches("^<script src=\"a\\.js\\?d=\\d+\"></script><link href=\"b\\.css\\?d=\\d+\" rel=\"stylesheet\" />$", File.ReadAllText(page));
            }
            finally
            {
                Directory.Delete(admin, true);
            }
        }
    }
}
