/*
 * Publishes a small temporary site folder through FtpClass to a vsftpd server that the test starts
 * on a loopback port, then checks the status table and the files that land on the server's disk.
 * The constructor makes three site files, writes an anonymous-write vsftpd config, starts the
 * server, and waits until it accepts connections. It then prepares the program folder before the
 * shared transfer queue starts, because the queue setup depends on that folder. Each test queues
 * uploads and calls WaitForTransfers, which pumps WinForms events so the timer-driven rows update.
 * xUnit makes a new instance for each test, so each test gets its own server and folder, and
 * Dispose removes both.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using SolteVex.SystemForms;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// Publishing a site folder through FtpClass (the queue of Shove._Net.Ftp tasks the publishing
    /// window shows) to a real FTP server: Debian's vsftpd, started here on 127.0.0.1 with
    /// anonymous upload into a folder the test makes. The status rows are refreshed by a WinForms
    /// timer, so the tests pump events (build/test.sh runs them under a display).
    /// </summary>
    public class FtpClassTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives a GUID of 32 hex digits with no dashes, so each instance gets its
        /// own folder. The site, the server root and vsftpd.conf all live under it, so one
        /// recursive delete in Dispose cleans up everything.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ftpclass-" + Guid.NewGuid().ToString("N"));
        private readonly string site;
        private readonly string serverRoot;
        private readonly int port;
        private readonly Process vsftpd;

        public FtpClassTests()
        {
            site = Path.Combine(root, "site");
            serverRoot = Path.Combine(root, "server");
            Directory.CreateDirectory(Path.Combine(site, "images"));
            Directory.CreateDirectory(Path.Combine(site, "css"));
            Directory.CreateDirectory(Path.Combine(serverRoot, "www"));
            File.WriteAllText(Path.Combine(site, "index.html"), "<html><body>demo site</body></html>");
            File.WriteAllText(Path.Combine(site, "css", "style.css"), "body { color: #333; }");
            // Twenty thousand zero bytes make the one binary file; its length is checked later
            // both on the server disk and through GetFileSize.
            File.WriteAllBytes(Path.Combine(site, "images", "logo.png"), new byte[20000]);

            port = FreePort();
            string conf = Path.Combine(root, "vsftpd.conf");
            // With background=NO the server stays in the foreground, so the Process handle tracks
            // it and Kill stops it. Anonymous login is rooted at serverRoot with upload, mkdir and
            // other write rights. The final empty entry ends the file with a newline.
            File.WriteAllText(conf, string.Join("\n", new[]
            {
                "listen=YES", "listen_address=127.0.0.1", "listen_port=" + port, "background=NO",
                "run_as_launching_user=YES", "anonymous_enable=YES", "local_enable=NO",
                "anon_root=" + serverRoot, "write_enable=YES", "anon_upload_enable=YES",
                "anon_mkdir_write_enable=YES", "anon_other_write_enable=YES", "anon_world_readable_only=NO",
                "seccomp_sandbox=NO", ""
            }));
            vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false });
            // Tries to connect up to 50 times, 100 ms apart (about 5 s). If the server never
            // listens, the loop ends quietly and the tests then fail on ConnectSucess or on the
            // transfer results.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    // The connection only proves the port is listening; using closes it at once
                    // and break leaves the retry loop.
                    using (TcpClient c = new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException) { Thread.Sleep(100); }
            }

            // The program's folder (System.config, Data/Templates) as the desk has it, then the shared
            // transfer queue that the desk starts once, at login.
            SolteVex.Tests.MessageClient.AppFolder.Prepare();
            StartTransferQueue();
        }

        // Apart from the constructor: Mono runs PublicValue's static setup when a method that uses it
        // is compiled, and that setup reads System.config from the folder prepared above.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartTransferQueue()
        {
            PublicValue.FtpTask = new Shove._Net.Ftp.Task();
        }

        public void Dispose()
        {
            // Kill, then up to 5 s for the exit. Any exception, such as a process that already
            // ended, is swallowed so the folder delete below still runs.
            try { vsftpd.Kill(); vsftpd.WaitForExit(5000); } catch { }
            try { Directory.Delete(root, true); } catch { }
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick a free loopback port. Stopping the
        /// listener releases it for vsftpd, or leaves it unanswered for the down-server test.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        // Pumps the timer that refreshes the status rows until every task of this FtpClass is done.
        private static void WaitForTransfers(FtpClass ftp)
        {
            // The loop stops at the first of three things: the 30 s deadline, every task complete
            // with the overall percent at 1 or more, or any task error.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < end && !(ftp.AllComplete && ftp.AllFinishedPercent >= 1f) && !ftp.IsHaveError)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // one more refresh of the rows (the timer ticks every 1.5 s)
            DateTime tick = DateTime.Now.AddSeconds(2);
            while (DateTime.Now < tick)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        [Fact]
        public void UploadDir_publishes_the_site_folder_and_reports_every_file_finished()
        {
            // Remote root "/www" under anon_root serverRoot puts uploads in serverRoot/www; the
            // last argument is passed as the other tests pass it.
            FtpClass ftp = new FtpClass("S1_publish", "127.0.0.1", port, "/www", "anonymous", "guest", true);
            try
            {
                Assert.True(ftp.ConnectSucess);

                // An empty remote folder sends the site tree straight into /www, keeping its
                // images and css subfolders.
                ftp.UploadDir("", site);
                WaitForTransfers(ftp);

                Assert.False(ftp.IsHaveError);
                Assert.True(ftp.AllComplete);
                Assert.Equal(1f, ftp.AllFinishedPercent);
                Assert.True(ftp.SingleComplete(Path.Combine(site, "images", "logo.png")));
                // Three rows, one for each file (index.html, css/style.css, images/logo.png); the
                // two folders get no row of their own.
                Assert.Equal(3, ftp.TansList.Rows.Count);
                foreach (DataRow row in ftp.TansList.Rows)
                {
                    // The texts compared are the literal direction and status values that the
                    // table holds for a finished upload.
                    Assert.Equal("上传", row["Direction"]);
                    Assert.Equal("完成", row["Status"]);
                    Assert.Equal(1f, (float)row["FinishedPercent"]);
                }

                Assert.Equal(File.ReadAllText(Path.Combine(site, "index.html")), File.ReadAllText(Path.Combine(serverRoot, "www", "index.html")));
                Assert.Equal(File.ReadAllText(Path.Combine(site, "css", "style.css")), File.ReadAllText(Path.Combine(serverRoot, "www", "css", "style.css")));
                Assert.Equal(20000, new FileInfo(Path.Combine(serverRoot, "www", "images", "logo.png")).Length);
                // The relative path resolves against the remote root, so this reads the same
                // 20000-byte file checked on disk just above.
                Assert.Equal(20000, ftp.GetFileSize("images/logo.png"));
            }
            finally
            {
                ftp.Dispose();
            }
        }

        [Fact]
        public void A_page_publish_to_a_server_without_the_database_sends_no_config_that_an_earlier_run_left()
        {
            const long user = 990004;
            const long siteId = 30401;
            // The per-user folder gets a fresh copy of the template database and one t_sites row.
            // That row points the site at the local site folder and at this test's FTP server.
            string userDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElbeMex Data", user.ToString());
            string backup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Web.Config.bak");
            Directory.CreateDirectory(userDir);
            Directory.CreateDirectory(Path.GetDirectoryName(backup));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Templates", "eims3.s3db"), Path.Combine(userDir, "eims3.s3db"), true);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(userDir, "eims3.s3db")))
            using (SQLiteCommand cmd = new SQLiteCommand("insert into t_sites ([UnifyId],[Name],[company_name],[OwnerId],[CreaterId],[DirectoryPath],[ftp_ip],[ftp_port],[ftp_username],[ftp_password],[FtpRootDir]) "
                + "values (@id, 'pages', 'Example Co', @user, @user, @dir, '127.0.0.1', @port, 'anonymous', 'guest', '/www')", conn))
            {
                conn.Open();
                cmd.Parameters.AddWithValue("@id", siteId);
                cmd.Parameters.AddWithValue("@user", user);
                cmd.Parameters.AddWithValue("@dir", site);
                cmd.Parameters.AddWithValue("@port", port);
                cmd.ExecuteNonQuery();
            }
            // The server config that a merge run for another site saved and left behind.
            File.WriteAllText(backup, "<configuration><!-- another site --></configuration>");

            // 上传网页文件 as SiteOptionHelp.DataTransfer queues it, then the transfer window with its merge step.
            SiteOptionHelp helper = new SiteOptionHelp();
            helper.InitializeData(Sites.GetSiteInformationByUnifyId(siteId, user), null, 1);
            helper.GetFilePathCollection(site, true);
            helper.ShoveFtpUpdateFilesList(helper.FilePathCollection);
            FrmPopupFtpThread window = new FrmPopupFtpThread(helper.ftp_class, siteId, user, true, "网页文件");
            try
            {
                window.Show();
                DateTime end = DateTime.Now.AddSeconds(60);
                // Waits up to 60 s until the window has started its merge thread and that thread
                // has stopped running.
                while (DateTime.Now < end && !(window.Is_Merge_Table_Column_Thread_Run && !window.Is_Merge_Table_Column_Thread_Runing))
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.True(window.Is_Merge_Table_Column_Thread_Run);
                Assert.Equal(File.ReadAllText(Path.Combine(site, "index.html")), File.ReadAllText(Path.Combine(serverRoot, "www", "index.html")));
                // No Web.Config on the server shows that the config backup left by the other site
                // was not sent with the pages.
                Assert.False(File.Exists(Path.Combine(serverRoot, "www", "Web.Config")));
            }
            finally
            {
                window.Dispose();
                // The FtpClass belongs to the helper, not the window, so it is disposed on its
                // own.
                helper.ftp_class.Dispose();
                File.Delete(backup);
                Directory.Delete(userDir, true);
            }
        }

        [Fact]
        public void An_upload_of_a_missing_file_queues_nothing_and_the_next_file_is_sent_under_its_own_row()
        {
            FtpClass ftp = new FtpClass("S1_missing", "127.0.0.1", port, "/www", "anonymous", "guest", true);
            try
            {
                // The missing file throws before anything is queued, so the first status row below
                // belongs to index.html.
                Assert.Throws<FileNotFoundException>(() => ftp.UploadFile("gone.html", Path.Combine(site, "gone.html")));
                ftp.UploadFile("index.html", Path.Combine(site, "index.html"));
                WaitForTransfers(ftp);

                Assert.False(ftp.IsHaveError);
                Assert.Equal("完成", ftp.TansList.Rows[0]["Status"]);
                Assert.True(File.Exists(Path.Combine(serverRoot, "www", "index.html")));
            }
            finally
            {
                ftp.Dispose();
            }
        }

        [Fact]
        public void An_upload_to_a_server_that_does_not_answer_is_reported_failed()
        {
            // The port comes from FreePort after its probe is stopped, so nothing answers there.
            FtpClass ftp = new FtpClass("S1_down", "127.0.0.1", FreePort(), "/www", "anonymous", "guest", true);
            try
            {
                // The failed connect does not stop UploadFile from queuing; the failure shows up
                // only in the task's status.
                Assert.False(ftp.ConnectSucess);

                ftp.UploadFile("index.html", Path.Combine(site, "index.html"));
                WaitForTransfers(ftp);

                Assert.True(ftp.IsHaveError);
                Assert.NotNull(ftp.GetOneErrorMessage);
                Assert.False(ftp.SingleComplete(Path.Combine(site, "index.html")));
                // The row holds the literal status text that the table uses for a failed transfer.
                Assert.Equal("传输失败", ftp.TansList.Rows[0]["Status"]);
            }
            finally
            {
                ftp.Dispose();
            }
        }
    }
}
