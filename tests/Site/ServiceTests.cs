/*
 * Runs the site's Service data factory through ProductPropertyKey against the SQLite file that
 * SiteDatabase.Create prepares. The Add helper inserts a key and reads it back by name to learn
 * its assigned ID. The tests use that ID to read, update, page and remove keys. Other tests check
 * that an entity resolves its table id from T_Tables by name, and that a DBFactory transaction
 * closed with an error drops rows added inside it.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The data factory as the site's Service classes use it, through ProductPropertyKey (product
    /// property keys in T_PropertyKeys) on the SQLite test file.
    /// </summary>
    public class ServiceTests
    {
        public ServiceTests()
        {
            // xUnit builds a new instance for each test, so every test starts with an empty
            // T_PropertyKeys and table 99 registered.
            SiteDatabase.Create();
        }

        /// <summary>
        /// Reading back by name is the only way this helper gets the ID. Names must be unique among
        /// the rows for [0] to be the row just added, which holds because each test starts from an
        /// empty table.
        /// </summary>
        private static ProductPropertyKey Add(string name, long parentId)
        {
            ProductPropertyKey key = ProductPropertyKey.Create();
            key.Name = name;
            key.ParentId = parentId;
            key.Type = 1;
            string erMsg;
            Assert.True(key.Add(out erMsg), erMsg);
            string er;
            return ProductPropertyKey.QueryByObject("Name='" + name + "'", "", 0, 0, out er)[0];
        }

        [Fact]
        public void AKeyIsAddedReadBackUpdatedAndRemoved()
        {
            ProductPropertyKey key = Add("颜色", -1);
            Assert.Equal("颜色", ProductPropertyKey.Create(key.ID).Name);

            string erMsg;
            key.Name = "尺码";
            Assert.True(key.Update(out erMsg), erMsg);
            // Update drops the cached object, so the next Create reads the row again.
            Assert.Equal("尺码", ProductPropertyKey.Create(key.ID).Name);

            Assert.True(ProductPropertyKey.Remove(key, out erMsg));
            Assert.Empty(ProductPropertyKey.QueryByObject("Id=" + key.ID, "", 0, 0, out erMsg));
        }

        [Fact]
        public void AKeyWithoutANameIsRefused()
        {
            ProductPropertyKey key = ProductPropertyKey.Create();
            string erMsg;
            Assert.False(key.Add(out erMsg));
            Assert.Equal("名称不能为空", erMsg);
        }

        [Fact]
        public void ChildrenArePagedAndKeepTheirParentFromBeingRemoved()
        {
            ProductPropertyKey parent = Add("颜色", -1);
            List<long> ids = new List<long>();
            for (int i = 0; i < 5; i++)
            {
                ids.Add(Add("c" + i, parent.ID).ID);
            }

            string erMsg;
            // Pages here are one-based: with children c0 to c4 ordered by [Id], page 1 of size 2
            // holds ids[0] and ids[1], so page 2 holds ids[2] and ids[3].
            List<ProductPropertyKey> page = ProductPropertyKey.QueryByObject("ParentId=" + parent.ID, "[Id]", 2, 2, out erMsg);
            Assert.Equal(new long[] { ids[2], ids[3] }, new long[] { page[0].ID, page[1].ID });
            Assert.Equal(5, parent.Childrens.Count);

            // Remove refuses a key that still has children and names the parent in the message.
            Assert.False(ProductPropertyKey.Remove(parent, out erMsg));
            Assert.Equal("属性'颜色'存在子属性", erMsg);
        }

        [Fact]
        public void AnEntityThatNamesOnlyItsTableFindsTheTableId()
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + SiteDatabase.Create()))
            {
                conn.Open();
                // Insert or replace keeps a rerun from failing on the primary key. Id 98 sits
                // beside the 99 that SiteDatabase registers.
                new SQLiteCommand("insert or replace into T_Tables (Id, Name, AliasName) values (98, 'F8_TaxInvoice', '增值税发票')", conn).ExecuteNonQuery();
            }

            Assert.Equal(98, TaxInvoice.Create(null).TableID);
        }

        [Fact]
        public void KeysAddedInsideATransactionClosedWithAnErrorAreRolledBack()
        {
            // The key's Add runs inside the transaction opened by Create(true). CloseFactory(true)
            // closes it with an error, so the insert is rolled back and the query below finds
            // nothing.
            DBFactory outer = DBFactory.Create(true);
            ProductPropertyKey key = ProductPropertyKey.Create();
            key.Name = "颜色";
            string erMsg;
            Assert.True(key.Add(out erMsg), erMsg);
            outer.CloseFactory(true);

            Assert.Empty(ProductPropertyKey.QueryByObject("Name='颜色'", "", 0, 0, out erMsg));
        }
    }
}
