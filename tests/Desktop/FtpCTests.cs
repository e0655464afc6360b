using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// _FtpC against a real FTP server: Debian's vsftpd, started here on 127.0.0.1 (anonymous, its
    /// root a folder the test makes). The update and publishing code use it to compare local and
    /// remote file sizes and to fetch files with resume (GetFileFromFtp pumps WinForms events, so the
    /// tests run under a display, as build/test.sh does).
    /// </summary>
    public class FtpCTests : IDisposable
    {
        /// <summary>
        /// 51 ASCII characters, so its length in characters equals the file's size in bytes, which
        /// the size checks compare against.
        /// </summary>
        private const string Content = "<html><body>demo site page 0123456789</body></html>";
        private readonly string root = Path.Combine(Path.GetTempPath(), "ftpc-" + Guid.NewGuid().ToString("N"));
        private readonly string local;
        private readonly string server;
        private readonly Process vsftpd;

        public FtpCTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "site", "html"));
            local = Path.Combine(root, "local");
            Directory.CreateDirectory(local);
            File.WriteAllText(Path.Combine(root, "site", "html", "index.html"), Content);

            // Binding to port 0 lets the system choose a free port; the listener is stopped at
            // once so vsftpd can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = "127.0.0.1:" + port;

            string conf = Path.Combine(root, "vsftpd.conf");
            File.WriteAllText(conf, string.Join("\n", new[]
            {
                "listen=YES", "listen_address=127.0.0.1", "listen_port=" + port, "background=NO",
                "run_as_launching_user=YES", "anonymous_enable=YES", "no_anon_password=YES", "local_enable=NO",
                "anon_root=" + Path.Combine(root, "site"), "write_enable=YES", "anon_upload_enable=YES",
                "anon_mkdir_write_enable=YES", "anon_world_readable_only=NO", "seccomp_sandbox=NO", ""
            }));
            vsftpd = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", conf) { UseShellExecute = false });
            // Waits up to 50 × 100 ms for the server to accept a TCP connection before any test
            // runs.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    using (TcpClient c = new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Each cleanup step swallows its own error, so a failed kill still lets the folder be
            // deleted.
            try { vsftpd.Kill(); vsftpd.WaitForExit(5000); } catch { }
            try { Directory.Delete(root, true); } catch { }
        }

        [Fact]
        public void A_local_file_of_the_remote_size_is_no_transfer_error_and_a_missing_remote_file_is()
        {
            string page = Path.Combine(local, "index.html");
            File.WriteAllText(page, Content);

            // The local copy has the remote file's content and size, so no error is reported; a
            // missing remote file counts as an error.
            Assert.False(_FtpC.FtpTransferFileError(page, server + "\\html\\index.html", "anonymous", "", "21"));
            Assert.True(_FtpC.FtpTransferFileError(page, server + "\\html\\missing.html", "anonymous", "", "21"));
        }

        [Fact]
        public void GetFileSize_tells_a_missing_file_from_an_existing_one()
        {
            bool isError = false, isExists = false;
            Assert.Equal(Content.Length, _FtpC.GetFileSize(server + "\\html\\index.html", "anonymous", "", ref isError, ref isExists));
            Assert.False(isError);
            Assert.True(isExists);

            // A missing file returns 0 and sets isError true and isExists false.
            Assert.Equal(0, _FtpC.GetFileSize(server + "\\html\\gone.html", "anonymous", "", ref isError, ref isExists));
            Assert.True(isError);
            Assert.False(isExists);
        }

        [Fact]
        public void GetFileFromFtp_resumes_a_partly_downloaded_file()
        {
            string page = Path.Combine(local, "index.html");
            // The local file holds only the first 12 characters. The call is told the full size 51
            // and the 12 already present, and the file must end up with the whole Content.
            File.WriteAllText(page, Content.Substring(0, 12));
            bool isError = false, isExists = false;

            _FtpC.GetFileFromFtp(server, "html\\index.html", page, "anonymous", "", Content.Length, 12, ref isError, ref isExists);

            Assert.Equal(Content, File.ReadAllText(page, Encoding.UTF8));
        }

        [Fact]
        public void GetFileFromFtp_reports_a_download_that_fails_as_an_error()
        {
            bool isError = false, isExists = false;

            // The remote file does not exist, so the download must fail and set isError.
            _FtpC.GetFileFromFtp(server, "html\\gone.html", Path.Combine(local, "gone.html"), "anonymous", "", Content.Length, 0, ref isError, ref isExists);

            Assert.True(isError);
        }
    }
}
