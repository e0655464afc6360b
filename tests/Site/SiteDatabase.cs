using System;
using System.Data.SQLite;
using System.IO;

namespace SolteVex.Tests.Site
{
    /// <summary>
    /// Creates the SQLite file that the test App.config names (App_Data/SiteTests.db) with the
    /// site table T_PropertyKeys, empty, and registers it in the table register T_Tables as table 99
    /// (the id its Service class ProductPropertyKey names).
    /// </summary>
    public static class SiteDatabase
    {
        public static string Create()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "SiteTests.db");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "create table if not exists T_PropertyKeys (Id integer primary key autoincrement, Name nvarchar(50), ParentId integer, [Type] integer, [Status] integer default 0);"
                        + "delete from T_PropertyKeys;"
                        + "create table if not exists T_Tables (Id integer primary key, Name varchar(50), AliasName varchar(50));"
                        + "insert or replace into T_Tables (Id, Name, AliasName) values (99, 'T_PropertyKeys', '产品属性键');";
                    cmd.ExecuteNonQuery();
                }
            }
            return file;
        }
    }
}
