using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SolteVex.MessageClient;
using Xunit;

namespace SolteVex.Tests.MessageClient
{
    public class TcpConnectTests
    {
        [Fact]
        public void ReplyCutShortByTheServerEndsTheRead()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // The server announces a reply of 100 bytes, sends 10 of them and closes the connection.
                Task.Run(() =>
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        stream.Write(BitConverter.GetBytes(100), 0, 4);
                        stream.Write(new byte[10], 0, 10);
                    }
                });
                mcTcpConnect connect = new mcTcpConnect();
                Assert.True(connect.OpenConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 5));

                bool talkOk = true;
                Task<byte[]> read = Task.Run(() => connect.RecvDataToBytes(ref talkOk));

                Assert.True(read.Wait(10000));
                Assert.Null(read.Result);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
