// Stand-in for the cloud sign-in and account service (not to be had): a console program that
// serves the controller (TCP 3002), the message servers of CloudData.xml and the SOAP relay
// (HTTP, port 80 by default) on 127.0.0.1 until it is stopped.
//   mono CloudServer.exe [--data CloudData.xml] [--http-port 80]
// The client reaches it by the fixed host names login.portal.example and isv.portal.example,
// which /etc/hosts maps to 127.0.0.1; the site's visit statistics (VisitReport) by
// c.report.example and c.stats.example, mapped the same way.
using System;
using System.IO;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudData.xml");
            int httpPort = 80;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else if (args[i] == "--http-port" && !int.TryParse(args[i + 1], out httpPort))
                {
                    Console.Error.WriteLine("--http-port needs a number");
                    return 2;
                }
            }
            CloudHost host = new CloudHost(data, httpPort);
            foreach (string failed in host.Start())
            {
                Console.Error.WriteLine("could not open " + failed + " on 127.0.0.1");
            }
            Console.WriteLine("cloud server stand-in ready on 127.0.0.1 (controller " + CloudHost.ControllerPort + ", relay http " + httpPort + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
