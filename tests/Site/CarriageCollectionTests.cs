/*
 * Checks that CarriageCollection.Clear for one carriage way removes only that way's children. The
 * test recreates F8_CarriageWay and F8_CarriageCompany with fixed ids on NavigateDatabase's file.
 * WayIds reads the remaining ids in ascending order for comparison.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using SolteVex.Site.Service;
using SolteVex.Tests.Navigate;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The shop's carriage ways (Service/CarriageCollection over F8_CarriageWay) on the SQLite test file.
    /// </summary>
    public class CarriageCollectionTests
    {
        /// <summary>
        /// Rows are read in Id order so the list can be compared with an ordered expected list.
        /// </summary>
        private static List<long> WayIds()
        {
            List<long> ids = new List<long>();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + NavigateDatabase.File))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand("select Id from F8_CarriageWay order by Id", conn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ids.Add(reader.GetInt64(0));
                    }
                }
            }
            return ids;
        }

        [Fact]
        public void ClearingAWaysChildrenLeavesTheOtherWays()
        {
            NavigateDatabase.Create();
            // Both tables are dropped first so no earlier rows remain. 9102 is the only child and
            // belongs to 9101, while 9103 is another top-level way with ParentId 0.
            NavigateDatabase.Execute("drop table if exists F8_CarriageWay; drop table if exists F8_CarriageCompany;"
                + "create table F8_CarriageWay (Id integer primary key autoincrement, ParentId integer, Name nvarchar(20), CooperationNo integer,"
                + " Description nvarchar(200), IsUsed boolean default 0, IsDefault boolean default 0, Sort integer default -1);"
                + "create table F8_CarriageCompany (Id integer primary key autoincrement, CarriageWayId integer, Name nvarchar(100));"
                + "insert into F8_CarriageWay (Id, ParentId, Name, IsUsed) values (9101, 0, '快递', 1);"
                + "insert into F8_CarriageWay (Id, ParentId, Name, IsUsed) values (9102, 9101, '次日达', 1);"
                + "insert into F8_CarriageWay (Id, ParentId, Name, IsUsed) values (9103, 0, '物流', 1);");

            string erMsg;
            // The collection is scoped to carriage 9101, so Clear must remove 9102 and leave both
            // 9101 itself and 9103.
            Assert.True(CarriageCollection.Create(Carriage.Create(9101)).Clear(out erMsg), erMsg);

            // 9101 and 9103 remain, in id order.
            Assert.Equal(new List<long> { 9101, 9103 }, WayIds());
        }
    }
}
