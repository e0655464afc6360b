// Stand-in for LumiSoft.Net.TCP.TCP_Client (outside library, not served): a TCP client session
// over System.Net.Sockets.TcpClient whose stream is offered as a SmartStream.
using System;
using System.Net.Sockets;
using LumiSoft.Net.IO;

namespace LumiSoft.Net.TCP
{
    public class TCP_Client : IDisposable
    {
        private TcpClient client;
        private SmartStream stream;

        /// <summary>Connects to host:port; a failure throws as the framework's socket does.</summary>
        public void Connect(string host, int port)
        {
            if (IsConnected)
            {
                throw new InvalidOperationException("TCP client is already connected.");
            }
            TcpClient c = new TcpClient();
            c.Connect(host, port);
            client = c;
            stream = new SmartStream(c.GetStream(), true);
        }

        public bool IsConnected
        {
            get { return client != null && client.Connected; }
        }

        public SmartStream TcpStream
        {
            get
            {
                if (client == null)
                {
                    throw new InvalidOperationException("TCP client is not connected.");
                }
                return stream;
            }
        }

        public void Disconnect()
        {
            if (client == null)
            {
                return;
            }
            try
            {
                stream.Dispose();
                client.Close();
            }
            finally
            {
                stream = null;
                client = null;
            }
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
