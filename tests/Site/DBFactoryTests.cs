/*
 * Exercises the site's DBFactory wrapper and its Factory on a SQLite site database that is rebuilt
 * before every test, with rows counted through a separate short-lived factory. The tests cover
 * single-row insert, read, update and delete, and paging. They also cover the transaction rules:
 * Create(true) opens a transaction, and Create(false) while a factory is open joins it. Only the
 * opener's CloseFactory commits or rolls back, with its flag choosing the rollback.
 * FactoryTranscation's own open and close pair is checked the same way.
 */
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Service.Base;
using Xunit;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// The site's shared data factory (Service/Base/DBFactory) on a SQLite file, as the Service
    /// classes use it: one Factory per thread, joined by nested opens, committed or rolled back
    /// by the instance that opened the transaction.
    /// </summary>
    public class DBFactoryTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so every test starts on a database created again
        /// here.
        /// </summary>
        public DBFactoryTests()
        {
            SiteDatabase.Create();
        }

        private static long Count(string condition)
        {
            // Count is called only after the test's own factories are closed, so it opens a fresh
            // factory and reads what was committed.
            DBFactory db = DBFactory.Create(false);
            long n = db.Factory.GetRowCount("T_PropertyKeys", condition);
            db.CloseFactory(false);
            return n;
        }

        private static long AddKey(DBFactory db, string name)
        {
            // Every test key gets ParentId -1 and Type 1. Insert's return value is used as the new
            // row's id.
            return db.Factory.Insert("T_PropertyKeys", new Factory.FieldCollect("Name", "ParentId", "Type"), new Factory.FieldValueCollect(name, -1, 1));
        }

        [Fact]
        public void RowsInsertedReadBackUpdateAndDelete()
        {
            DBFactory db = DBFactory.Create(false);
            long id = AddKey(db, "颜色");
            Assert.True(id > 0);

            DataTable dt = db.Factory.Open("T_PropertyKeys", new Factory.FieldCollect("Id", "Name", "Type"), "Id=" + id, "");
            Assert.Equal("颜色", dt.Rows[0]["Name"].ToString());

            // Update and Delete return the number of rows touched, which is 1 here because the
            // condition names a single id.
            Assert.Equal(1, db.Factory.Update("T_PropertyKeys", new Factory.FieldCollect("Name"), new Factory.FieldValueCollect("尺码"), "Id=" + id));
            Assert.Equal("尺码", db.Factory.ExecuteScalar("select Name from T_PropertyKeys where Id=" + id).ToString());

            Assert.Equal(1, db.Factory.Delete("T_PropertyKeys", "Id=" + id));
            db.CloseFactory(false);
            // This is read after CloseFactory through another factory, so it proves the delete was
            // kept.
            Assert.Equal(0, Count("Id=" + id));
        }

        [Fact]
        public void PagingReadsTheAskedWindowAndZeroReadsAll()
        {
            DBFactory db = DBFactory.Create(false);
            long first = 0;
            for (int i = 0; i < 5; i++)
            {
                long id = AddKey(db, "k" + i);
                if (i == 0)
                {
                    first = id;
                }
            }

            // Both paging arguments are 2 and the order is by Id. On a fresh table the ids run
            // first to first+4, so this window holds first+2 and first+3.
            DataTable page = db.Factory.Open("T_PropertyKeys", new Factory.FieldCollect("Id"), "", "[Id]", 2, 2);
            Assert.Equal(2, page.Rows.Count);
            Assert.Equal(first + 2, (long)page.Rows[0]["Id"]);
            Assert.Equal(first + 3, (long)page.Rows[1]["Id"]);

            // A null field list with 0 for both paging arguments reads all 5 rows.
            Assert.Equal(5, db.Factory.Open("T_PropertyKeys", null, "", "", 0, 0).Rows.Count);
            // Asking for count() as the only field yields one long cell holding the row count.
            Assert.Equal(5L, (long)db.Factory.Open("T_PropertyKeys", new Factory.FieldCollect("count()"), "", "").Rows[0][0]);
            db.CloseFactory(false);
        }

        [Fact]
        public void AnErrorRollsBackTheSharedTransactionOfNestedOpens()
        {
            DBFactory outer = DBFactory.Create(true);
            AddKey(outer, "outer");

            DBFactory inner = DBFactory.Create(false);
            // Create(false) while a transaction is open hands back the very same Factory, not a
            // second connection.
            Assert.Same(outer.Factory, inner.Factory);
            AddKey(inner, "inner");
            // The joined instance neither commits nor closes the factory it did not open.
            inner.CloseFactory(false);
            // The outer factory is still open after the inner close, so its transaction goes on.
            Assert.NotNull(outer.Factory);

            outer.CloseFactory(true);
            // Closing the opener clears Factory, and the true flag rolls back both inserts,
            // leaving 0 rows.
            Assert.Null(outer.Factory);
            Assert.Equal(0, Count(""));
        }

        [Fact]
        public void TheOpenerCommitsWhenItClosesWithoutError()
        {
            DBFactory outer = DBFactory.Create(true);
            AddKey(outer, "outer");
            DBFactory inner = DBFactory.Create(false);
            AddKey(inner, "inner");
            inner.CloseFactory(false);
            outer.CloseFactory(false);

            // Both rows are kept, including the one added through the joined instance, by the
            // opener's error-free close.
            Assert.Equal(2, Count(""));
        }

        [Fact]
        public void AFailedStatementInsideATransactionLeavesNothingBehind()
        {
            DBFactory db = DBFactory.Create(true);
            AddKey(db, "kept only if all succeed");
            // Inserting into a column the table lacks throws. Closing with true then undoes the
            // earlier good insert as well.
            Assert.ThrowsAny<System.Exception>(() => db.Factory.Insert("T_PropertyKeys", new Factory.FieldCollect("NoSuchColumn"), new Factory.FieldValueCollect(1)));
            db.CloseFactory(true);

            Assert.Equal(0, Count(""));
        }

        [Fact]
        public void FactoryTranscationRollsBackItsOwnTransactionOnError()
        {
            // The second argument true opens the factory with a transaction.
            Factory factory = FactoryTranscation.OpenConnection(null, true);
            factory.Insert("T_PropertyKeys", new Factory.FieldCollect("Name"), new Factory.FieldValueCollect("x"));
            // The third argument true rolls back, so "x" is gone and the call reports true.
            Assert.True(FactoryTranscation.CloseConnection(factory, false, true, true));
            Assert.Equal(0, Count(""));

            factory = FactoryTranscation.OpenConnection(null, true);
            factory.Insert("T_PropertyKeys", new Factory.FieldCollect("Name"), new Factory.FieldValueCollect("y"));
            // The same call with the third argument false commits, leaving exactly one "y" row.
            FactoryTranscation.CloseConnection(factory, false, false, true);
            Assert.Equal(1, Count("Name='y'"));
        }
    }
}
