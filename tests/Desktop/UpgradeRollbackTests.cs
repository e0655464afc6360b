/*
 * Checks that UpgradeClass.RollbackOption returns and sets CancelUpdate when the site's FTP server
 * does not answer, and when the site has no FTP settings. xUnit creates a new instance for each
 * fact, so the constructor and Dispose run around every test. The constructor copies the template
 * database into a folder named after LocalUser and points the shared login user and current site
 * at that user and SiteId. Each test then inserts its own site row with the FTP settings under
 * test. Dispose puts both shared values back and removes the folder.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using SolteVex.PublicClass;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The upgrade windows' rollback (UpgradeClass.RollbackOption) after a failed server site
    /// upgrade: it renames the server's backups back through the site's FTP settings (a copy of
    /// Data/Templates/eims3.s3db in the user data folder holds the site).
    /// </summary>
    public class UpgradeRollbackTests : IDisposable
    {
        /// <summary>
        /// The two ids must agree with the inserted row: LocalUser names the data folder and is
        /// written as OwnerId and CreaterId. SiteId is written as UnifyId and set as the current
        /// site.
        /// </summary>
        private const long LocalUser = 990011;
        private const long SiteId = 30511;
        private readonly string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", LocalUser.ToString());
        private long loggedIn;
        private string nowSite;

        public UpgradeRollbackTests()
        {
            SolteVex.Tests.MessageClient.AppFolder.Prepare();
            Directory.CreateDirectory(userDir);
            // Overwrite is true, so a database left by an earlier run is replaced by the template
            // and holds no old site rows.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            LogIn();
        }

        // Apart from the constructor: PublicValue's static setup reads System.config from the folder prepared above.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogIn()
        {
            // The previous values are kept, because PublicValue is static and shared by every test
            // in the process; Dispose writes them back.
            loggedIn = PublicValue.currentLoginedUser.ID;
            nowSite = PublicValue.nowSite.SiteId;
            PublicValue.currentLoginedUser.ID = LocalUser;
            PublicValue.nowSite.SiteId = SiteId.ToString();
        }

        public void Dispose()
        {
            PublicValue.currentLoginedUser.ID = loggedIn;
            PublicValue.nowSite.SiteId = nowSite;
            // A failed delete is swallowed so cleanup never fails the test.
            try { Directory.Delete(userDir, true); } catch { }
        }

        private static int FreePort()
        {
            // Port 0 lets the operating system pick a free loopback port. The listener is stopped
            // at once, so nothing in this test listens on the returned port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        private void AddSite(string ftpIp, int ftpPort, string ftpUser, string ftpPass)
        {
            // All values go in as parameters. FtpRootDir is fixed to '/www' and Source to 1.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
            using (SQLiteCommand cmd = new SQLiteCommand("insert into t_sites ([UnifyId],[Name],[company_name],[OwnerId],[CreaterId],[Source],[ftp_ip],[ftp_port],[ftp_username],[ftp_password],[FtpRootDir]) "
                + "values (@id, 'upgraded', 'Example Co', @user, @user, 1, @ip, @port, @ftpuser, @ftppass, '/www')", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@id", SiteId);
                cmd.Parameters.AddWithValue("@user", LocalUser);
                cmd.Parameters.AddWithValue("@ip", ftpIp);
                cmd.Parameters.AddWithValue("@port", ftpPort);
                cmd.Parameters.AddWithValue("@ftpuser", ftpUser);
                cmd.Parameters.AddWithValue("@ftppass", ftpPass);
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void A_rollback_whose_FTP_server_does_not_answer_ends()
        {
            // The row points at a loopback port with no listener, so any FTP connection the
            // rollback makes gets no server.
            AddSite("127.0.0.1", FreePort(), "demo", "demo");

            // As TorneniaUpdateSecond builds it for a server site upgrade, which the update gateway refused.
            UpgradeClass upgrade = new UpgradeClass(null, null, null, false, false, true);
            // The rollback runs on a background thread and the join waits at most 60 seconds, so a
            // hang fails the assert instead of blocking the run. Because the thread is a
            // background thread, a hung rollback does not keep the process alive.
            Thread rollback = new Thread(upgrade.RollbackOption) { IsBackground = true };
            rollback.Start();

            Assert.True(rollback.Join(TimeSpan.FromSeconds(60)));
            Assert.True(upgrade.CancelUpdate);
        }

        [Fact]
        public void A_rollback_of_a_site_without_FTP_settings_ends()
        {
            // The row has no FTP address or account, and the rollback runs on the test thread, so
            // it must return for the assert to be reached.
            AddSite("", 21, "", "");

            UpgradeClass upgrade = new UpgradeClass(null, null, null, false, false, true);
            upgrade.RollbackOption();

            Assert.True(upgrade.CancelUpdate);
        }
    }
}
