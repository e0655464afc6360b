/*
 * Rebuilds the navigation tables in the shared test database and seeds one column shown on DeviceP
 * and DeviceM. It then posts a DataList Delete for that column through EIMS3_AjaxHandler. Finally
 * it checks both the handler's reply text and the column's device flags, which it reads back
 * directly over SQLite. The schema statement must run before the seeding connection, because the
 * inserts go into tables it has just recreated, and the handler only runs after both are done.
 */
using System;
using System.Data.SQLite;
using System.Web;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The back office's column list (Managers/DataManager.aspx, DataList option data = 16): deleting a
    /// column from the PC list (DataList.Delete through the Ajax handler) takes it off the PC site and
    /// answers "true,2"; the row stays for the other devices. The column's news categories of the PC
    /// site (VT_NewsTypes_1) are read on the way.
    /// </summary>
    public class DataListDeleteTests
    {
        [Fact]
        public void ADeletedColumnLeavesThePcList()
        {
            // T_Tables is never created in this test, so it has to exist already once
            // NavigateDatabase.Create has run.
            NavigateDatabase.Create();
            // Dropping and recreating the three tables gives every run empty tables. The T_Tables
            // rows for ids 8, 10, 12 and 121 are deleted before they are inserted again, so the
            // insert cannot collide with rows left by an earlier run.
            NavigateDatabase.Execute("drop table if exists T_Navigates; drop table if exists T_NavigateExtends; drop table if exists VT_NewsTypes_1;"
                + "create table T_Navigates (Id integer primary key autoincrement, TypeID integer, ReleTypeId integer, ParentId integer, RelatedType nvarchar,"
                + " RelatedContent nvarchar, DeviceP nvarchar, DeviceM nvarchar, DeviceW nvarchar, DeviceApp nvarchar, DetailPageUrl nvarchar, RelUserGroup nvarchar,"
                + " TypeUrls nvarchar, LastDevStatus nvarchar(5), BackgroundShow nvarchar, IsAspxToHtml integer, HtmlSaveDirectory nvarchar, HtmlFileName nvarchar, Name nvarchar);"
                + "create table T_NavigateExtends (Id integer primary key autoincrement, Description nvarchar, DeviceType nvarchar, IsInvokeLink integer, IsManage integer,"
                + " IsShow integer, isShow1 integer, LinkUrl nvarchar, LinkUrl_Back nvarchar, MasterId integer, Name nvarchar, [Order] integer, ParentId integer,"
                + " ParentId_Back nvarchar, Target nvarchar);"
                + "create table VT_NewsTypes_1 (Id integer primary key, NavigateId integer, ParentId integer, Name nvarchar, [Order] integer, DeviceP nvarchar);"
                + "delete from T_Tables where Id in (8, 10, 12, 121);"
                + "insert into T_Tables (Id, Name, AliasName) values (8, 'T_Navigates', 'T_Navigates'), (10, 'T_News', 'T_News'), (12, 'T_NewsTypes', 'T_NewsTypes'),"
                + " (121, 'T_NavigateExtends', 'T_NavigateExtends');");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + NavigateDatabase.File))
            {
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                // Column 931 has ParentId -1. It is flagged '1' on DeviceP and DeviceM and '0' on
                // DeviceW and DeviceApp. Its T_NavigateExtends row with DeviceType 1 points back
                // to it through MasterId 931.
                cmd.CommandText = "insert into T_Navigates (Id, TypeID, ParentId, RelatedType, RelatedContent, DeviceP, DeviceM, DeviceW, DeviceApp, BackgroundShow, Name)"
                    + " values (@id, 2, -1, '12', '10', '1', '1', '0', '0', '1', @name);"
                    + "insert into T_NavigateExtends (DeviceType, MasterId, Name, IsManage, IsShow, isShow1, [Order]) values (1, @id, @name, 1, 1, 1, 1);";
                // Both statements share the @id and @name parameters, so the column and its
                // extension row always carry the same Id and name.
                cmd.Parameters.AddWithValue("@id", 931);
                cmd.Parameters.AddWithValue("@name", "新闻中心");
                cmd.ExecuteNonQuery();
            }

            // The query string picks the DataList class and its Delete method. The form gives
            // Option 16, the list the summary names, and DeleteId 931, the seeded row.
            HttpContext context = FakeRequest.Create("Admin/AjaxMethod.ashx", "class=DataList&method=Delete", "Option=16&DataType=1&NavigateId=1&DeleteId=931");
            new EIMS3_AjaxHandler().ProcessRequest(context);
            // Flush pushes what the handler wrote into the FakeRequest's Output, so the reply can
            // only be read after this call.
            context.Response.Flush();

            // The reply is taken from the FakeRequest behind the context, reached through its
            // HttpWorkerRequest service.
            Assert.Equal("true,2", ((FakeRequest)((IServiceProvider)context).GetService(typeof(HttpWorkerRequest))).Output.ToString());
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + NavigateDatabase.File))
            {
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                // Joining both flags into one scalar checks two things at once: DeviceP dropped to
                // '0' and DeviceM kept '1'. It also shows the row itself was not deleted, since a
                // missing row would return null instead.
                cmd.CommandText = "select DeviceP || ',' || DeviceM from T_Navigates where Id = @id";
                cmd.Parameters.AddWithValue("@id", 931);
                Assert.Equal("0,1", cmd.ExecuteScalar());
            }
        }
    }
}
