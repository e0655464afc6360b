/*
 * Create must be called before anything else. It asks MessageClient.AppFolder.Prepare for the site
 * root, writes the project and config files there, makes sure App_Data exists and then runs one
 * multi-statement script. Execute and Scalar each open a fresh connection to File on every call
 * and bind their extra arguments in order as @p0, @p1 and so on. No connection or transaction is
 * held between calls. The tables whose content is under test are dropped and recreated, while the
 * registers, T_NewsComments and T_LinkExtends are kept and emptied, so every test starts from the
 * same rows.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace SolteVex.Tests.Navigate
{
    /// <summary>
    /// Lays out beside the test assembly what a site root holds for the content system: a
    /// project file (the site id), web.config with DataProvider sqlite, and adds to the site's
    /// SQLite test file (App_Data/SiteTests.db, named by the test App.config)
    /// the tables that the content system reads: the table register T_Tables, the column register
    /// T_TableColumns, the link content table T_Links (table 7) with its device extension table
    /// T_LinkExtends (table 129), the advisory content table T_Advisorys (table 2) and the news
    /// comments T_NewsComments, all emptied first.
    /// </summary>
    public static class NavigateDatabase
    {
        /// <summary>
        /// The path is resolved from the base directory on each read, so it always points at the
        /// file beside the test assembly.
        /// </summary>
        public static string File
        {
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"), "SiteTests.db"); }
        }

        public static void Create()
        {
            string root = SolteVex.Tests.MessageClient.AppFolder.Prepare();
            // Both files are written on every call, overwriting whatever an earlier test left.
            System.IO.File.WriteAllText(Path.Combine(root, "NavigateTests.eims"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Project unifyId=\"1\" />");
            // ConnectionString must name the same file as File, or the classes under test and
            // these helpers would work on different databases.
            System.IO.File.WriteAllText(Path.Combine(root, "web.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>"
                + "<add key=\"DataProvider\" value=\"sqlite\" /><add key=\"ConnectionString\" value=\"SiteTests.db\" /></appSettings></configuration>");
            // SQLite creates a missing database file but not its folder, so App_Data must exist
            // before the first connection opens.
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            // Statement order matters. T_Links, T_LinksBackup and T_Advisorys are dropped before
            // T_Links and T_Advisorys are created without if not exists, so columns an earlier
            // test added (Remark, Keyword, Price) never survive, and the copy test must create
            // T_LinksBackup itself. The deletes come after the creates so every table exists when
            // it is emptied. T_Tables ids 7, 129 and 2 are fixed because the tests pass them to
            // TableFactory.Create.
            Execute("create table if not exists T_Tables (Id integer primary key, Name varchar(50), AliasName varchar(50));"
                + "create table if not exists T_TableColumns (Id integer primary key autoincrement, TableId integer, ColumnName varchar(50), ColumnAliasName varchar(50),"
                + " ColumnType varchar(20), ColumnLength integer, ColumnRadixPoint integer, ColumnInitValue text, ColumnEditType varchar(20), isSystem boolean,"
                + " isShow boolean, IsMust boolean, IsReadOnly boolean, DisplayOrder integer, [Order] integer, MColumnName varchar(50), WeixinColumnName varchar(50),"
                + " AppColumnName varchar(50), PromptText varchar(200));"
                + "drop table if exists T_Links; drop table if exists T_LinksBackup; drop table if exists T_Advisorys;"
                + "create table if not exists T_LinkExtends (Id integer primary key autoincrement, DeviceType integer, MasterId integer, TypeId integer, [Order] integer,"
                + " IsShow boolean, DataVersion integer, IsPush boolean, ImageUrl varchar(200));"
                + "create table T_Advisorys (Id integer primary key autoincrement, Title varchar(100));"
                + "create table T_Links (Id integer primary key autoincrement, [DateTime] timestamp, IsAudited boolean, ReleVirtualType integer, HtmlFileName varchar(100),"
                + " UpdateHTML boolean, HtmlSaveDirectory varchar(100), LastDevStatus varchar(4), DeviceP boolean, DeviceM boolean, DeviceW boolean, DeviceApp boolean,"
                + " Name varchar(100), Url varchar(200), UserId integer);"
                + "create table if not exists T_NewsComments (Id integer primary key autoincrement, [DateTime] varchar(30), UserId integer, NickName varchar(50),"
                + " NewsId integer, Content text, IsShow boolean, ParentId integer, SupportCount integer, OrderId integer, OrderDetailId integer, DataType integer,"
                + " CommentStar integer, Status integer, AuditResult varchar(200), AuditId integer, Images text, ReplyDateTime varchar(30), ReplyContent text);"
                + "delete from T_Tables; delete from T_TableColumns; delete from T_NewsComments; delete from T_LinkExtends;"
                + "insert into T_Tables (Id, Name, AliasName) values (7, 'T_Links', '友情链接');"
                + "insert into T_Tables (Id, Name, AliasName) values (129, 'T_LinkExtends', '友情链接扩展');"
                + "insert into T_Tables (Id, Name, AliasName) values (2, 'T_Advisorys', '咨询');");
        }

        /// <summary>
        /// Runs sql, which may hold several statements separated by semicolons. Nothing is
        /// returned, so a failure shows only as an exception.
        /// </summary>
        public static void Execute(string sql, params object[] values)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + File))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // The i-th value binds to @p followed by i; for example, Execute(sql, 5) binds
                    // 5 to @p0.
                    for (int i = 0; i < values.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public static object Scalar(string sql, params object[] values)
        {
            // Works as ScalarOn does, but always on the site's test file.
            return ScalarOn(File, sql, values);
        }

        /// <summary>The first value that sql, with its parameters @p0, @p1, ..., answers on the database file.</summary>
        public static object ScalarOn(string file, string sql, params object[] values)
        {
            // Each call opens its own connection and disposes of it.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    for (int i = 0; i < values.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    // Returns the first column of the first row, or null when there are no rows.
                    // SQLite hands integers back as long, so callers convert or compare with long
                    // values.
                    return cmd.ExecuteScalar();
                }
            }
        }
    }
}
