using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace SolteVex.Tests.TelviRen
{
    /// <summary>
    /// WinForms under Mono needs an X display. When the tests run without one, this starts an
    /// Xvfb server for the rest of the test run and points DISPLAY at it.
    /// </summary>
    public static class TestDisplay
    {
        private static readonly object sync = new object();
        private static Process xvfb;

        public static void Ensure()
        {
            lock (sync)
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                {
                    return;
                }
                int number = 90;
                while (File.Exists("/tmp/.X11-unix/X" + number) || File.Exists("/tmp/.X" + number + "-lock"))
                {
                    number++;
                }
                xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + number + " -nolisten tcp -screen 0 1024x768x24")
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                });
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + number); i++)
                {
                    Thread.Sleep(100);
                }
                Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
                // The server stays up while WinForms may still talk to it, until the process ends.
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
                AppDomain.CurrentDomain.DomainUnload += (s, e) => Stop();
            }
        }

        // SIGTERM lets Xvfb remove its socket and lock file.
        private static void Stop()
        {
            try
            {
                if (!xvfb.HasExited)
                {
                    Process.Start("kill", "-TERM " + xvfb.Id).WaitForExit();
                    xvfb.WaitForExit(5000);
                }
            }
            catch
            {
            }
        }
    }
}
