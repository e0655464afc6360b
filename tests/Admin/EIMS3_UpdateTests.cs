using System;
using SolteVex.Site.Business.Navigate.Update;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Admin
{
    /// <summary>
    /// The site's database upgrade on the SQLite test file: step 78 to 79 adds YearPlan to the
    /// navigate plans (table 82) and records "3.4.00,79" in T_UpgradeLog, which GetSiteVersion then
    /// reads; the split of step 104 to 105 moves each master table into its extend table.
    /// </summary>
    public class EIMS3_UpdateTests
    {
        /// <summary>
        /// Takes the plans table's DDL as an argument, so a test decides whether YearPlan already
        /// exists. The log gets a single row, so GetSiteVersion has only one version to report.
        /// Table 82 is registered as T_NavigatePlans.
        /// </summary>
        private static void Prepare(string plansTable)
        {
            NavigateDatabase.Create();
            NavigateDatabase.Execute("drop table if exists T_NavigatePlans; drop table if exists T_UpgradeLog;"
                + plansTable
                + "create table T_UpgradeLog (Id integer primary key autoincrement, SiteVersion nvarchar(50), ADate datetime);"
                + "insert into T_UpgradeLog (SiteVersion, ADate) values ('3.4.00,78', '2020-01-01 00:00:00');"
                + "insert into T_Tables (Id, Name, AliasName) values (82, 'T_NavigatePlans', '栏目计划');");
        }

        private static long YearPlanColumns()
        {
            return Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from pragma_table_info('T_NavigatePlans') where name='YearPlan'"));
        }

        [Fact]
        public void Step78To79AddsYearPlanAndRecordsTheVersion()
        {
            Prepare("create table T_NavigatePlans (Id integer primary key autoincrement, NavigateId integer);");
            // Reading the version before the step confirms that the seeded log row is what
            // GetSiteVersion returns.
            Assert.Equal("3.4.00,78", new EIMS3_Update().GetSiteVersion());

            EIMS3_Update update = new EIMS3_Update();
            update.Update78_79(78, 79);

            Assert.Equal(1L, YearPlanColumns());
            Assert.Equal("3.4.00,79", update.GetSiteVersion());
            // GetPriviteVersion keeps the part after the comma, so "3.4.00,79" gives "79".
            Assert.Equal("79", update.GetPriviteVersion(update.GetSiteVersion()));
        }

        [Fact]
        public void Step78To79LeavesAnExistingYearPlan()
        {
            // YearPlan already exists here. The step must leave a single column and still move the
            // log to 79.
            Prepare("create table T_NavigatePlans (Id integer primary key autoincrement, NavigateId integer, YearPlan integer);");

            EIMS3_Update update = new EIMS3_Update();
            update.Update78_79(78, 79);

            Assert.Equal(1L, YearPlanColumns());
            Assert.Equal("3.4.00,79", update.GetSiteVersion());
        }

        [Fact]
        public void Step45To46RegistersTheNewsCommentReply()
        {
            // Prepare is reused for the log and plans table, and the statement below then rewinds
            // the log to "3.2.10,45".
            Prepare("create table T_NavigatePlans (Id integer primary key autoincrement, NavigateId integer);");
            // a site of step 45: its news comments have no ReplyContent yet
            NavigateDatabase.Execute("drop table T_NewsComments;"
                + "create table T_NewsComments (Id integer primary key autoincrement, NewsId integer, Content text);"
                + "create table if not exists T_ProductComments (Id integer primary key autoincrement, Content text);"
                + "create table if not exists T_NewsTypes (Id integer primary key autoincrement, Name varchar(50));"
                + "create table if not exists T_ProductTypes (Id integer primary key autoincrement, Name varchar(50));"
                + "update T_UpgradeLog set SiteVersion='3.2.10,45';"
                + "insert into T_Tables (Id, Name, AliasName) values (3, 'T_NewsComments', '新闻评论');");
            // The finally block drops the comment and type tables even when an assert fails, so
            // they don't carry into later tests.
            try
            {
                EIMS3_Update update = new EIMS3_Update();
                update.Update45_46(45, 46);

                // Both parts of the version move: "3.2.10,45" becomes "3.2.11,46".
                Assert.Equal("3.2.11,46", update.GetSiteVersion());
                Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from pragma_table_info('T_NewsComments') where name='ReplyContent'")));
                // The step must add the column to the table itself and also register it in
                // T_TableColumns under table 3.
                Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_TableColumns where TableId=3 and ColumnName='ReplyContent'")));
            }
            finally
            {
                NavigateDatabase.Execute("drop table T_NewsComments; drop table T_ProductComments; drop table T_NewsTypes; drop table T_ProductTypes;");
            }
        }

        [Fact]
        public void SplitGivesEachLinkOneExtendRowPerDevice()
        {
            NavigateDatabase.Create();
            // the registers with all the columns a site's database gives them
            NavigateDatabase.Execute("drop table if exists T_LinkExtends; drop table if exists T_AdvisoryExtends; drop table T_Tables; drop table T_TableColumns;"
                + "create table T_Tables (Id integer primary key, Name varchar(50), AliasName varchar(50), Description varchar(200), isSystem boolean, isDataBind boolean);"
                + "create table T_TableColumns (Id integer primary key autoincrement, TableId integer, ColumnName varchar(50), ColumnAliasName varchar(50),"
                + " ColumnType varchar(20), ColumnLength integer, ColumnRadixPoint integer, ColumnInitValue text, ColumnEditType varchar(20), isSystem boolean,"
                + " isShow boolean, IsMust boolean, IsReadOnly boolean, DisplayOrder integer, Description varchar(200), [Order] integer, MColumnName varchar(50),"
                + " WeixinColumnName varchar(50), AppColumnName varchar(50), PromptText varchar(200));"
                + "insert into T_Tables (Id, Name, AliasName) values (7, 'T_Links', '友情链接');"
                + "insert into T_Tables (Id, Name, AliasName) values (2, 'T_Advisorys', '咨询');"
                + "insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, isSystem) values (7, 'Url', '地址', 'NVARCHAR', 200, 0);"
                + "insert into T_TableColumns (TableId, ColumnName, ColumnAliasName, ColumnType, isSystem) values (7, 'Intro', '介绍', 'Text', 0);"
                + "insert into T_Links (Name, Url) values ('甲', 'http://127.0.0.1/a');"
                + "insert into T_Links (Name, Url) values ('乙', 'http://127.0.0.1/b');");

            // ExecAll must report success on this database.
            Assert.True(new Update_SplitTable().ExecAll());

            // The extend table of T_Links is registered under Id 129.
            Assert.Equal("T_LinkExtends", Convert.ToString(NavigateDatabase.Scalar("select Name from T_Tables where Id=129")));
            // Two links times four device types gives 8 extend rows.
            Assert.Equal(8L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_LinkExtends")));
            long masterId = Convert.ToInt64(NavigateDatabase.Scalar("select Id from T_Links where Name='乙'"));
            // The ordered subquery makes group_concat list the device types of one master row in
            // ascending order.
            Assert.Equal("1,2,3,4", Convert.ToString(NavigateDatabase.Scalar("select group_concat(DeviceType) from (select DeviceType from T_LinkExtends where MasterId=@p0 order by DeviceType)", masterId)));
            // Each device row gets a copy of the master's Url, checked here on device 3.
            Assert.Equal("http://127.0.0.1/b", Convert.ToString(NavigateDatabase.Scalar("select Url from T_LinkExtends where MasterId=@p0 and DeviceType=3", masterId)));
            // the big field stays in the master table; the fields of LinkExtend are there
            Assert.Equal(0L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from pragma_table_info('T_LinkExtends') where name='Intro'")));
            // Intro, a Text column, is not copied, while IsPush is one of the LinkExtend fields
            // added.
            Assert.Equal(1L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from pragma_table_info('T_LinkExtends') where name='IsPush'")));

            // a second run passes the registered extend table over
            Assert.True(new Update_SplitTable().ExecAll());
            // Still 8 rows after the second run, so the registered extend table is not filled
            // again.
            Assert.Equal(8L, Convert.ToInt64(NavigateDatabase.Scalar("select count(*) from T_LinkExtends")));
            // Drops the extend tables, so a later split starts without them.
            NavigateDatabase.Execute("drop table T_LinkExtends; drop table if exists T_AdvisoryExtends;");
        }
    }
}
