using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace SolteVex.Tests.Web
{
    public class WebRootTests
    {
        /// <summary>
        /// Serves the web root as build/web.sh makes it (bin/ from the build, the site database) on
        /// the port, and hands use the back office's login page once it answers.
        /// </summary>
        public static void Serve(int port, Action<string> use)
        {
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
            ProcessStartInfo start = new ProcessStartInfo("bash", "build/web.sh --no-build --no-cloud " + port)
            {
                WorkingDirectory = repo,
                UseShellExecute = false
            };
            using (Process host = Process.Start(start))
            {
                try
                {
                    string html = null;
                    for (int i = 0; i < 180 && html == null && !host.HasExited; i++)
                    {
                        try
                        {
                            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                            {
                                html = client.DownloadString("http://127.0.0.1:" + port + "/Admin/Login.aspx");
                            }
                        }
                        catch (WebException)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    Assert.NotNull(html);
                    use(html);
                }
                finally
                {
                    if (!host.HasExited)
                    {
                        host.Kill();
                        host.WaitForExit(5000);
                    }
                }
            }
        }

        [Fact]
        public void StartedByWebSh_TheLoginPageOpens()
        {
            Serve(8095, html =>
            {
                Assert.Contains("name=\"tbUserName\"", html);
                Assert.Contains("name=\"tbCheckCode\"", html);
                Assert.Contains("CheckCode.aspx", html);
            });
        }
    }
}
