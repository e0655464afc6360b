// Stand-in for xsp4 (the web server of mono-xsp4, which does not start on this Mono): serves the
// ASP.NET application in one folder on the given address and port with HttpListener, the
// requests running in the application's own domain through System.Web's HttpRuntime.
//   mono WebHost.exe --address 127.0.0.1 --port 8080 --root <web root>
// The same options as xsp4. The program copies itself into <root>/bin, where the application
// domain loads it from, and starts the application again when its domain is unloaded (a change
// of web.config or bin/).
using System;
using System.IO;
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
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--address": address = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--root": root = args[i + 1]; break;
                }
            }
            root = Path.GetFullPath(root).TrimEnd('/') + "/";
            string self = typeof(Program).Assembly.Location;
            string bin = Path.Combine(root, "bin");
            Directory.CreateDirectory(bin);
            string copy = Path.Combine(bin, Path.GetFileName(self));
            if (!string.Equals(Path.GetFullPath(self), Path.GetFullPath(copy), StringComparison.Ordinal))
            {
                File.Copy(self, copy, true);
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
