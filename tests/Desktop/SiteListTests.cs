/*
 * Seeds a copy of the template database in this user's data folder with 21 owned sites, a site
 * owned by another account, and a used-site row. It then reads the manager's list through
 * ClientBusinessLogic with different list kinds, search fields, release filters and paging. The
 * seed rows give each assert one traced answer: creation times rise with the site number, and only
 * even-numbered sites carry a builder version. RowNames.Cast turns a result's rows into their
 * names.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SolteVex.Business;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The site manager's list (FrmSiteAnalysis through ClientBusinessLogic) read from the user's own
    /// database, a copy of the program's Data/Templates/eims3.s3db in the user data folder.
    /// </summary>
    public class SiteListTests : IDisposable
    {
        /// <summary>
        /// Differs from the ids used by the other database test classes, so each class copies into
        /// its own user folder.
        /// </summary>
        private const long UserId = 990002;
        private readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", UserId.ToString());

        public SiteListTests()
        {
            Directory.CreateDirectory(userDir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
            {
                conn.Open();
                for (int i = 1; i <= 21; i++)
                {
                    // For i from 1 to 21, the row gets UnifyId 30000+i, name site{i}, domain
                    // s{i}.example and a creation time at 10:00 on day i (zero-padded). Its
                    // version is set only when i is even.
                    Execute(conn, string.Format("insert into t_sites ([UnifyId],[Name],[site_alias],[domain_name],[OwnerId],[CreaterId],[create_time],[SiteBuilderVersion]) values ({0},'site{2}','站点{2}','s{2}.example',{1},{1},'2024-01-{2:00} 10:00:00','{3}')",
                        30000 + i, UserId, i, i % 2 == 0 ? "3.4.9" : ""));
                }
                // Owned by 10009 rather than UserId, so it is not among the 21 in the user's own
                // list. It is expected only in list kind 3.
                Execute(conn, "insert into t_sites ([UnifyId],[Name],[OwnerId],[CreaterId],[create_time]) values (31000,'family-site',10009,10009,'2024-02-01 10:00:00')");
                Execute(conn, "insert into t_usesites ([UnifyId],[Name],[OwnerId],[create_time]) values (32000,'used-site',10002,'2024-02-02 10:00:00')");
            }
        }

        private static void Execute(SQLiteConnection conn, string sql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
            Directory.Delete(userDir, true);
        }

        [Fact]
        public void MySitesAreListedNewestFirstOnePageAtATime()
        {
            ClientBusinessLogic logic = new ClientBusinessLogic();

            DataTable all = logic.Client_Get_SiteAnalyses_SiteList(UserId, 1, "网站简称", "", 0, 0, 0, 0);
            DataTable page2 = logic.Client_Get_SiteAnalyses_SiteList(UserId, 1, "网站简称", "", 0, 0, 19, 2);

            Assert.Equal(21, all.Rows.Count);
            Assert.Equal("site21", all.Rows[0]["Name"].ToString());
            // Newest first, the rows run site21 … site1, so the last two are site2 and site1.
            Assert.Equal(new[] { "site2", "site1" }, new[] { page2.Rows[0]["Name"].ToString(), page2.Rows[1]["Name"].ToString() });
            Assert.Equal(2, page2.Rows.Count);
        }

        [Fact]
        public void UsedAndFamilySitesComeFromTheirOwnRows()
        {
            ClientBusinessLogic logic = new ClientBusinessLogic();

            DataTable used = logic.Client_Get_SiteAnalyses_SiteList(UserId, 2, "网站简称", "", 0, 1, 0, 0);
            DataTable family = logic.Client_Get_SiteAnalyses_SiteList(UserId, 3, "网站简称", "", 0, 0, 0, 0);

            Assert.Equal("used-site", Assert.Single(used.Rows.Cast()).ToString());
            Assert.Equal("family-site", Assert.Single(family.Rows.Cast()).ToString());
        }

        [Fact]
        public void SearchAndReleaseStateNarrowTheList()
        {
            ClientBusinessLogic logic = new ClientBusinessLogic();

            DataTable byDomain = logic.Client_Get_SiteAnalyses_SiteList(UserId, 1, "域名", "s13.", 0, 0, 0, 0);
            // Release filter 2 is expected to keep the ten sites that have a version, i = 2, 4, …,
            // 20.
            DataTable released = logic.Client_Get_SiteAnalyses_SiteList(UserId, 1, "网站简称", "", 2, 0, 0, 0);
            // A search value carrying a quote and an always-true clause must match nothing, so it
            // is compared as plain text.
            DataTable quoted = logic.Client_Get_SiteAnalyses_SiteList(UserId, 1, "网站名称", "站点1' or '1'='1", 0, 0, 0, 0);

            Assert.Equal("site13", Assert.Single(byDomain.Rows.Cast()).ToString());
            Assert.Equal(10, released.Rows.Count);
            Assert.Empty(quoted.Rows);
        }
    }

    internal static class RowNames
    {
        /// <summary>
        /// The Name column of each row.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> Cast(this DataRowCollection rows)
        {
            // Lazy: rows are read only when the caller enumerates, as Assert.Single does.
            foreach (DataRow dr in rows) yield return dr["Name"].ToString();
        }
    }
}
