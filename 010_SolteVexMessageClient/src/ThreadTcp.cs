/*
 * Sends a prepared request buffer over TCP and reads back a length-prefixed reply, recording the
 * outcome in public fields for a caller to poll. Run calls Do, which sends a request whose bytes 4
 * to 12 read "<message>" to the controller address; any other request goes to the first reachable
 * server in the shared local cache, loading the controller and server lists first when the cache
 * is empty. Once connected, Do writes SendData unchanged, reads a 4-byte length, then reads that
 * many bytes into ReceiveData. Every failure sets HasError and Tcp_ErrorDescription and jumps to
 * End, so Complated becomes true on success and failure alike. Do_NET performs the same exchange
 * with a System.Net.Sockets TcpClient, always against the controller.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using LumiSoft.Net.TCP;

namespace SolteVex.MessageClient
{
    internal class ThreadTcp
    {
        /// <summary>
        /// Request bytes are sent exactly as given, and Do reads bytes 4 to 12 as a tag. A buffer
        /// shorter than 13 bytes makes GetString throw, which is caught and reported through
        /// HasError.
        /// </summary>
        private byte[] SendData;

        /// <summary>
        /// Reply payload without its 4-byte length prefix. It is assigned only on the success path,
        /// so it stays null whenever HasError is set.
        /// </summary>
        public byte[] ReceiveData = null;

        public bool HasError = false;

        public string Tcp_ErrorDescription = "";

        /// <summary>
        /// Both Do and Do_NET set this last on every path, so a caller should read HasError and
        /// ReceiveData only after it turns true.
        /// </summary>
        public bool Complated = false;

        public bool IsCanStop = false;

        /// <summary>
        /// The initializer runs before the constructor body, which then replaces this instance with
        /// the one passed in.
        /// </summary>
        private Logics logics = new Logics(MessageClientFunction.m_Key );

        public ThreadTcp(Logics _logics, byte[] _SendData)
        {
            logics = _logics;


            SendData = _SendData;
        }

        /// <summary>
        /// Runs only Do, so requests go through the tag-based routing and the server cache.
        /// </summary>
        public void Run()
        {
            Do();
        }

        protected void Do()
        {
            Shove._IO.Log _IOLog = new Shove._IO.Log("Debug");

            _IOLog.Write("开始通讯");

            TCP_Client tcpClient = new TCP_Client();
            try
            {
                // Example: four length bytes followed by "<message>" and more data give the tag
                // "<message>", so the request is routed to the controller.
                string messageTag = Encoding.UTF8.GetString(SendData, 4, 9);

                if (messageTag == "<message>")
                {
                    // 短消息获取
                    tcpClient.Connect(MessageClientFunction.m_ControllerAddress, MessageClientFunction.m_ControllerPort);
                }
                else
                {
                    // Lists are loaded only when the cache holds no servers. Once it is filled,
                    // later calls reuse the cached entries without refreshing them.
                    if (mcMessageChannel.localCache.svrList.Count <= 0)
                    {
                        // 在线数据获取
                        if (mcMessageChannel.localCache.LoadControler() == false)
                        {
                            new Shove._IO.Log("Error").Write(mcMessageChannel.localCache.errReason);
                            HasError = true;
                            Tcp_ErrorDescription = mcMessageChannel.localCache.errReason;
                            goto End;
                        }

                        // 服务器地址刷新
                        if (mcMessageChannel.localCache.LoadServerInfo() == false)
                        {
                            new Shove._IO.Log("Error").Write("服务器列表获取失败！");
                            HasError = true;
                            Tcp_ErrorDescription = "服务器列表获取失败！";
                            goto End;
                        }
                    }

                    // 遍历服务器清单，寻找一个可用的
                    foreach (mcServerInfo svr in mcMessageChannel.localCache.svrList)
                    {
                        try
                        {
                            tcpClient.Connect(svr.sIP, svr.sPort);
                        }
                        catch (Exception e)
                        {
                            _IOLog.Write(e.Message);
                            continue;
                        }

                        if (tcpClient.IsConnected)
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Catches exceptions from the tag read, the controller connect and the cache
                // loading.
                HasError = true;

                Tcp_ErrorDescription = err.Message;

                goto End;
            }

            // Reached without a connection when every listed server failed or the list was empty.
            if (!tcpClient.IsConnected)
            {
                HasError = true;
                Tcp_ErrorDescription = "没有连接到远程服务器。";

                goto End;
            }

            _IOLog.Write("建立连接完成，开始发送数据");

            try
            {
                // 数据格式：
                // 4字节长度-[SendData]
                tcpClient.TcpStream.Write(SendData, 0, SendData.Length);
            }
            catch (Exception err)
            {
                tcpClient.Disconnect();

                HasError = true;

                Tcp_ErrorDescription = err.Message;

                goto End;
            }

            _IOLog.Write("数据发送完成，正在读取数据");

            byte[] byteLen = new byte[4];
            try
            {
                tcpClient.TcpStream.Read(byteLen, 0, 4);
            }
            catch (Exception err)
            {
                tcpClient.Disconnect();

                HasError = true;

                Tcp_ErrorDescription = err.Message;

                goto End;
            }

            // The length uses BitConverter's host byte order. Example: bytes 10 00 00 00 give iLen
            // 16 on a little-endian host, and then 16 payload bytes are read.
            Int32 iLen = BitConverter.ToInt32(byteLen, 0);

            // Only negative lengths are rejected. A zero length passes and yields an empty
            // ReceiveData array rather than null.
            if (iLen < 0)
            {
                tcpClient.Disconnect();

                HasError = true;

                Tcp_ErrorDescription = "接收的数据长度无效。";

                goto End;
            }

            MemoryStream msData = new MemoryStream();
            try
            {
                // Requests exactly iLen bytes into msData. Any exception here is reported like the
                // other I/O errors.
                tcpClient.TcpStream.ReadFixedCount(msData, iLen);
            }
            catch (Exception err)
            {
                tcpClient.Disconnect();

                HasError = true;

                Tcp_ErrorDescription = err.Message;

                goto End;
            }

            byte[] replyBytes = msData.ToArray();

            // Disconnected only after the full payload is copied. Error paths after connecting
            // disconnect inside their own catch blocks.
            tcpClient.Disconnect();

            _IOLog.Write("通讯结束");

            ReceiveData = replyBytes;

        End:

            Complated = true;
        }

        /// <summary>
        /// Unlike Do, this never inspects the tag or the server cache and always targets the
        /// controller address.
        /// </summary>
        protected void Do_NET()
        {
            Shove._IO.Log _IOLog = new Shove._IO.Log("Debug");

            _IOLog.Write("开始通讯");

            // The using block disposes the client after End as well, including on paths that
            // already called Close.
            using (TcpClient kClient = new TcpClient())
            {
                try
                {
                    kClient.Connect(MessageClientFunction.m_ControllerAddress, MessageClientFunction.m_ControllerPort);
                }
                catch (Exception err)
                {
                    HasError = true;

                    Tcp_ErrorDescription = err.Message;

                    goto End;
                }

                if (!kClient.Connected)
                {
                    HasError = true;
                    Tcp_ErrorDescription = "没有连接到远程服务器。";

                    goto End;
                }

                _IOLog.Write("建立连接完成，开始发送数据");

                try
                {
                    // 数据格式：
                    // 4字节长度-[SendData]
                    kClient.Client.Send(SendData, SendData.Length, SocketFlags.None);
                }
                catch (Exception err)
                {
                    kClient.Close();

                    HasError = true;

                    Tcp_ErrorDescription = err.Message;

                    goto End;
                }

                _IOLog.Write("数据发送完成，开始读取数据");

                byte[] byteLen = new byte[4];
                try
                {
                    kClient.Client.Receive(byteLen, 4, SocketFlags.None);
                }
                catch (Exception err)
                {
                    kClient.Close();

                    HasError = true;

                    Tcp_ErrorDescription = err.Message;

                    goto End;
                }

                Int32 iLen = BitConverter.ToInt32(byteLen, 0);

                if (iLen < 0)
                {
                    kClient.Close();

                    HasError = true;

                    Tcp_ErrorDescription = "接收的数据长度无效。";

                    goto End;
                }

                byte[] dataArray = null;

                try
                {
                    MemoryStream msData = new MemoryStream();
                    // Math.Max keeps the buffer at least 1 byte, so every Receive call asks for a
                    // positive count.
                    byte[] buffer = new byte[Math.Max(kClient.ReceiveBufferSize, 1)];
                    int dataPos = 0;
                    while (dataPos < iLen)
                    {
                        // Each Receive is capped at the bytes still owed. Example: with iLen
                        // 100000 and a 65536-byte buffer, the first call takes up to 65536 bytes
                        // and a later call takes the remaining 34464.
                        int dataPCount = kClient.Client.Receive(buffer, 0, Math.Min(buffer.Length, iLen - dataPos), SocketFlags.None);
                        // A Receive result of 0 means the peer closed the connection, so it is
                        // turned into an IOException and recorded by the catch below.
                        if (dataPCount <= 0)
                        {
                            throw new IOException("连接已被远程服务器关闭。");
                        }

                        msData.Write(buffer, 0, dataPCount);

                        dataPos += dataPCount;
                    }

                    dataArray = msData.ToArray();
                }
                catch (Exception err)
                {
                    kClient.Close();

                    HasError = true;

                    Tcp_ErrorDescription = err.Message;

                    goto End;
                }

                kClient.Close();

                _IOLog.Write("结束通讯");

                ReceiveData = dataArray;

            // The label sits inside the using block, so Complated is set before the client is
            // disposed.
            End:

                Complated = true;
            }
        }
    }
}
