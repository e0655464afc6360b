/*
 * Lays out the navigate test site and then adds two language rows to App_Data/SiteTests.db under
 * the test's base directory, the table the Ajax actions answer from.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace SolteVex.Tests.Ajax
{
    /// <summary>
    /// The site root that the content tests lay out (project file, web.config, App_Data/SiteTests.db)
    /// and in it the language table the Ajax actions answer from.
    /// </summary>
    public static class AjaxDatabase
    {
        public static void Create()
        {
            SolteVex.Tests.Navigate.NavigateDatabase.Create();
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            Directory.CreateDirectory(dir);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(dir, "SiteTests.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    // The table is created if missing, and the two Numbers are deleted before they
                    // are inserted, so repeated runs keep one row each.
                    cmd.CommandText = "create table if not exists F8_Language (Id integer primary key autoincrement, Number integer, [Group] nvarchar(50), IsCustom integer, CH nvarchar(200), EN nvarchar(200));"
                        + "delete from F8_Language where Number in (10011, 30001);"
                        + "insert into F8_Language (Number, [Group], IsCustom, CH, EN) values (10011, '会员', 0, '请先登录', 'Please log in first');"
                        + "insert into F8_Language (Number, [Group], IsCustom, CH, EN) values (30001, '商品', 0, '无效的商品', 'Invalid goods');";
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
