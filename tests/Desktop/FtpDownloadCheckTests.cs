using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// The check before a whole site is downloaded from its FTP server (FtpHelper.IsCanDownload, which
    /// SiteOptionHelp.FtpDownload asks): it fetches the server's project file and compares its version
    /// with the local one. The server is Debian's vsftpd, started here on 127.0.0.1 (anonymous, its
    /// root a folder the test makes).
    /// </summary>
    public class FtpDownloadCheckTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "ftpdownload-" + Guid.NewGuid().ToString("N"));
        private readonly int port;
        private readonly Process vsftpd;
        private readonly string projectPath;

        public FtpDownloadCheckTests()
        {
            // The program's folder (System.config, Data/Templates) as the desk has it: reading the
            // local project's version compiles code that uses PublicValue, whose setup reads it.
            SolteVex.Tests.MessageClient.AppFolder.Prepare();
            Directory.CreateDirectory(Path.Combine(root, "server", "www"));
            Directory.CreateDirectory(Path.Combine(root, "local"));
            Directory.CreateDirectory(Path.Combine(root, "temp"));

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string conf = Path.Combine(root, "vsftpd.conf");
            File.WriteAllText(conf, string.Join("\n", new[]
            {
                "listen=YES", "listen_address=127.0.0.1", "listen_port=" + port, "background=NO",
                "run_as_launching_user=YES", "anonymous_enable=YES", "local_enable=NO",
                "anon_root=" + Path.Combine(root, "server"), "write_enable=YES", "anon_upload_enable=YES",
                "anon_mkdir_write_enable=YES", "anon_other_write_enable=YES", "anon_world_readable_only=NO",
                "seccomp_sandbox=NO", ""
            }));
            vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false });
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (TcpClient c = new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException) { Thread.Sleep(100); }
            }

            projectPath = AppConfig.App_System_Ftp_Project_Path;
            AppConfig.App_System_Ftp_Project_Path = Path.Combine(root, "temp");
        }

        public void Dispose()
        {
            AppConfig.App_System_Ftp_Project_Path = projectPath;
            try { vsftpd.Kill(); vsftpd.WaitForExit(5000); } catch { }
            try { Directory.Delete(root, true); } catch { }
        }

        [Fact]
        public void A_server_without_the_sites_project_file_refuses_the_download()
        {
            Sites site = new Sites
            {
                UnifyId = 30521, Name = "demo", DirectoryPath = Path.Combine(root, "local"),
                FtpIp = "127.0.0.1", FtpPort = port, FtpUser = "anonymous", FtpPass = "guest", FtpRootDir = "www"
            };

            Assert.False(FtpHelper.IsCanDownload(site));
        }
    }
}
