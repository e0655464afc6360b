using System.IO;
using CloudServer;

namespace SolteVex.Tests.MessageClient
{
    /// <summary>
    /// Starts the cloud server stand-in (stubs/CloudServer) once in the test process, on
    /// 127.0.0.1, with the data file that ships with it. The client finds it by its fixed host
    /// names, which .ci/run maps to 127.0.0.1 in /etc/hosts.
    /// </summary>
    internal static class CloudFixture
    {
        private static readonly object locker = new object();
        private static CloudHost host;

        public static CloudHost Start()
        {
            lock (locker)
            {
                if (host == null)
                {
                    string dir = AppFolder.Prepare();
                    host = new CloudHost(Path.Combine(dir, "CloudData.xml"), 80);
                    host.Start();
                }
                return host;
            }
        }
    }
}
