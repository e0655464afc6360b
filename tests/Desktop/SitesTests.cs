/*
 * Seeds a copy of the template database in this user's data folder with one owned site and two
 * used-site rows, one of which reuses the owned site's UnifyId. It then reads sites back by
 * UnifyId through Sites.GetSiteInformationByUnifyId. The asserts pin which row wins for each id
 * and that an unknown id gives null.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// Sites reads the user's own database (a copy of the program's Data/Templates/eims3.s3db in the
    /// user data folder, as the login makes it): owned sites first, then sites the user may use.
    /// </summary>
    public class SitesTests : IDisposable
    {
        private const long UserId = 990001;
        private readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", UserId.ToString());

        public SitesTests()
        {
            Directory.CreateDirectory(userDir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
            {
                conn.Open();
                // Carries the publishing fields that the first test reads back: source 1, FTP port
                // 2121 and the folder path.
                Execute(conn, "insert into t_sites ([UnifyId],[Name],[site_alias],[company_name],[domain_name],[source],[ftp_ip],[ftp_port],[ftp_username],[DirectoryPath]) values (20001,'demo-site','演示站点','示例企业','site.example',1,'127.0.0.1',2121,'demo','/sites/demo')");
                Execute(conn, "insert into t_usesites ([UnifyId],[Name],[OwnerId]) values (20002,'shared-site',10002)");
                // Same UnifyId as the owned row. The first test expects the owned row's fields,
                // not this copy's name.
                Execute(conn, "insert into t_usesites ([UnifyId],[Name],[OwnerId]) values (20001,'same id, used copy',10002)");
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
        public void OwnedSiteIsReadWithItsPublishingSettings()
        {
            Sites site = Sites.GetSiteInformationByUnifyId(20001, UserId);

            Assert.Equal("demo-site", site.Name);
            Assert.Equal("演示站点", site.Alias);
            Assert.Equal(1, site.Source);
            Assert.Equal(2121, site.FtpPort);
            Assert.Equal("/sites/demo", site.DirectoryPath);
        }

        [Fact]
        public void UsedSiteIsFoundWhenTheUserOwnsNoneWithThatId()
        {
            Assert.Equal(10002, Sites.GetSiteInformationByUnifyId(20002, UserId).OwnerId);
            // 29999 is in neither table, so no Sites object is expected.
            Assert.Null(Sites.GetSiteInformationByUnifyId(29999, UserId));
        }
    }
}
