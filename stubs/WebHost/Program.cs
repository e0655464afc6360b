// Stand-in for xsp4 (the web server of mono-xsp4, which does not start on this Mono): serves the
// ASP.NET application in one folder on the given address and port with HttpListener, the
// requests running in the application's own domain through System.Web's HttpRuntime.
//   mono WebHost.exe --address 127.0.0.1 --port 8080 --root <web root>
// The same options as xsp4. The desktop program (part 003) starts it beside its exe as
// SolteVex.WebServer.exe with that server's options, /port:N /path:<site folder> [/silent:1]; it
// then answers http://localhost:N/, the address the desktop opens. The program copies itself into
// <root>/bin, where the application domain loads it from, and starts the application again when
// its domain is unloaded (a change of web.config or bin/).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = "127.0.0.1", root = Directory.GetCurrentDirectory();
            int port = 8080;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : "";
                switch (args[i].Split(':')[0])
                {
                    case "--address": address = value; i++; break;
                    case "--port": port = int.Parse(value); i++; break;
                    case "--root": root = value; i++; break;
                    case "/port": address = "localhost"; port = int.Parse(args[i].Substring(6)); break;
                    case "/path": root = args[i].Substring(6).Trim('"').Replace('\\', '/'); break;
                }
            }
            root = Path.GetFullPath(root).TrimEnd('/') + "/";
            string self = typeof(Program).Assembly.Location;
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            // The site's native library (SolteVex.EccEncry.dll) is loaded by name from assemblies that
            // the application domain shadow-copies: the root and bin/ go on the library path, as
            // build/web.sh sets it, and the program starts itself again with it (the loader reads
            // it at start).
            string libs = root.TrimEnd('/') + ":" + bin;
            string libraryPath = Environment.GetEnvironmentVariable("LD_LIBRARY_PATH") ?? "";
            if (!libraryPath.StartsWith(libs, StringComparison.Ordinal))
            {
                Environment.SetEnvironmentVariable("LD_LIBRARY_PATH", libs + (libraryPath == "" ? "" : ":" + libraryPath));
                List<string> argv = new List<string>(File.ReadAllText("/proc/self/cmdline").TrimEnd('\0').Split('\0'));
                argv.Add(null);
                execv("/proc/self/exe", argv.ToArray());
            }
            string copy = Path.Combine(bin, typeof(Program).Assembly.GetName().Name + Path.GetExtension(self));
            if (!string.Equals(Path.GetFullPath(self), Path.GetFullPath(copy), StringComparison.Ordinal))
            {
                File.Copy(self, copy, true);
            }
            if (address == "localhost")
            {
                // The desktop ends the running SolteVex.WebServer by its process name before it
                // starts another on its port; under Mono that name is mono's, so the server ends the
                // one recorded beside it for the port.
                string pidFile = Path.ChangeExtension(self, port + ".pid");
                try
                {
                    int previous = int.Parse(File.ReadAllText(pidFile));
                    if (File.ReadAllText("/proc/" + previous + "/cmdline").Contains(Path.GetFileName(self)))
                    {
                        Process.GetProcessById(previous).Kill();
                        Thread.Sleep(500);
                    }
                }
                catch (Exception)
                {
                }
                File.WriteAllText(pidFile, Process.GetCurrentProcess().Id.ToString());
            }
            string prefix = "http://" + address + ":" + port + "/";
            Console.WriteLine("Listening on " + prefix + " (root " + root + ")");
            while (true)
            {
                // The application runs on its own thread: when its domain is unloaded, the runtime
                // aborts the threads inside it, and this one starts the application again.
                Thread worker = new Thread(Serve);
                worker.Start(new[] { root, prefix });
                worker.Join();
                Thread.Sleep(200);
            }
        }

        [DllImport("libc")]
        private static extern int execv(string path, string[] argv);

        private static void Serve(object state)
        {
            string[] args = (string[])state;
            try
            {
                Server server = (Server)ApplicationHost.CreateApplicationHost(typeof(Server), "/", args[0]);
                server.Run(args[1]);
            }
            catch (Exception ex)
            {
                if (ex is System.Net.HttpListenerException || ex is System.Net.Sockets.SocketException)
                {
                    // The address cannot be served (the port is taken, for example).
                    Console.Error.WriteLine(ex.Message);
                    Environment.Exit(1);
                }
                if (!(ex is ThreadAbortException || ex is AppDomainUnloadedException || ex is System.Runtime.Remoting.RemotingException))
                {
                    Console.Error.WriteLine(ex);
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
