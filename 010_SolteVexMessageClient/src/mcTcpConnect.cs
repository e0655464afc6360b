/*
 * Keeps one TCP connection to the server and exchanges length-prefixed frames over it: each send
 * writes a 4-byte length then the body, and each receive reads a 4-byte length then loops until
 * that many bytes have arrived. The IP and port last given to OpenConnect are kept so that send
 * and receive failures can close the socket, wait 500 ms and reconnect with
 * MessageClientFunction.timeoutValue. Failures come back as false or null, with a user-facing
 * message left in errorDesc for GetErrorReason and details written to the log.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Net.NetworkInformation;

using System.Threading;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// 说明：与服务器连接和通讯。
    /// </summary>
    class mcTcpConnect
    {
        /// <summary>
        /// 与服务器通讯的连接句柄
        /// </summary>
        private TcpClient tcpCnt = new TcpClient();

        /// <summary>
        /// 连接的服务器IP
        /// </summary>
        private string  remoteIP;
        /// <summary>
        /// 连接的服务器端口
        /// </summary>
        private int remotePort;

        /// <summary>
        /// 异常的描述
        /// </summary>
        string errorDesc;

        /// <summary>
        /// 获取异常原因
        /// </summary>
        /// <returns>返回异常信息</returns>
        public string GetErrorReason()
        {
            return errorDesc;
        }

        /// <summary>
        /// 创建与服务端连接
        /// </summary>
        /// <param name="ip">服务端IP</param>
        /// <param name="port">服务端Port</param>
        /// <param name="timeout">连接超时时间</param>
        /// <returns>ture,false</returns>
        public bool OpenConnect(string ip, int port, int timeout)
        {
            remoteIP = ip;
            remotePort = port;
            new Shove._IO.Log("Info").Write("连接服务器，" + remoteIP + "," + remotePort.ToString());
            // The timeout is given in seconds and converted to milliseconds; a null result marks a
            // failed connect.
            tcpCnt = new TimeOutSocket().TryConnect(ip, port, timeout * 1000);

            if (null == tcpCnt)
            {
                // The detailed reason is logged, then replaced by a generic message for the
                // caller.
                errorDesc = TimeOutSocket.GetErrorReason();
                new Shove._IO.Log("Error").Write(errorDesc);
                errorDesc = "打开网络失败，请检查网络连接状态";
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void CloseConnect()
        {
            if (tcpCnt != null)
            {
                try
                {
                    // Both the socket and the client are closed and any exception is ignored;
                    // tcpCnt stays null until OpenConnect assigns a new client.
                    tcpCnt.Client.Close();
                    tcpCnt.Close();
                }
                catch
                { }
            }
            tcpCnt = null;
        }

        /// <summary>
        /// 收到数据
        /// </summary>
        /// <param name="tcp">用来获取数据的TcpClient。</param>
        /// <param name="len">需要接收的字节数。</param>
        /// <returns>收到的字符ABCD内容,byte[]数组</returns>
        private byte[] GetReceiveData(ref TcpClient tcp, int len)
        {
            byte[] rev = new byte[len];

            int receiveLength = 0;	//记录已收到长度
            int count = 0;			//记录剩余长度
            do
            {
                try
                {
                    // Receive can return fewer bytes than requested, so count advances and the
                    // next call fills from there; for len 10, a first read of 6 leads to a second
                    // request for 4 bytes at offset 6.
                    receiveLength = tcp.Client.Receive(rev, count, len - count, SocketFlags.None);
                    // Zero bytes from a blocking Receive means the peer closed the connection.
                    if (receiveLength == 0)
                    {
                        new Shove._IO.Log("Error").Write("接收数据失败，连接已关闭");
                        return null;
                    }
                    count = count + receiveLength;
                }
                catch (Exception ex)
                {
                    new Shove._IO.Log("Error").Write("接收数据失败，错误描述：" + ex.ToString());
                    return null;
                }
            }
            while (len - count > 0);
            return rev;
        }

        /// <summary>
        /// 获取网络返回的数据
        /// </summary>
        /// <param name="talkOk">通讯状态为true:正常接收，false:接收对方为关闭了连接</param>
        /// <returns>return:返回的为一个xml格式的内容</returns>
        public byte[] RecvDataToBytes(ref bool talkOk)
        {
            int allLength = 0;				//数据总长度
            byte[] aAllLength = new byte[4];
            byte[] retByte = null;

            try
            {
                // Blocking mode makes Receive wait for data instead of returning early.
                tcpCnt.Client.Blocking = true;

                if (tcpCnt.Connected)
                {
                    tcpCnt.Client.Receive(aAllLength, 4, SocketFlags.None);
                }
                else
                {
                    return null;
                }

                // The length is decoded in machine byte order, the same order the send methods
                // write it with BitConverter.GetBytes.
                allLength = BitConverter.ToInt32(aAllLength, 0);

                // Lengths above 2,000,000 bytes are refused before any buffer is allocated; the
                // unread body would leave the stream out of step, so the connection is rebuilt.
                if (allLength > 2000000)
                {
                    new Shove._IO.Log("Error").Write("数据超长，可能对计算机有伤害，关闭连接");
                    CloseConnect();

                    OpenConnect(remoteIP, remotePort, MessageClientFunction.timeoutValue);
                    return null;
                }

                // Zero or a negative length sets talkOk to false so the caller can tell this case
                // apart from a network error.
                if (allLength <= 0)
                {
                    talkOk = false;
                    new Shove._IO.Log("Error").Write("连接服务器失败，可能是服务端的登录信息已超时。");
                    errorDesc = "连接服务器失败，请重试";
                    return null;
                }

                // On success the result is exactly the body, without the 4-byte length.
                return GetReceiveData(ref tcpCnt, allLength);
            }
            catch (SocketException er)
            {
                errorDesc = "网络连接失败，请检查网络连接状态";
                new Shove._IO.Log("Error").Write("RecvDataToBytes()，" + errorDesc + er.ToString());

                CloseConnect();
                Thread.Sleep(500);

                // After a reconnect the message is not read again; control falls through and the
                // method returns retByte, which is still null.
                if (!OpenConnect(remoteIP, remotePort, MessageClientFunction.timeoutValue))
                {
                    errorDesc = "网络连接失败，请检查网络连接状态";
                    new Shove._IO.Log("Error").Write(remoteIP + "," + remotePort.ToString() + " 重新连接服务端失败。");
                    return null;
                }
            }
            return retByte;
        }

        /// <summary>
        /// 获取网络返回的数据（UTF-8 文本）
        /// </summary>
        /// <returns>返回的xml内容，失败时为null</returns>
        public string RecvDataToString()
        {
            bool talkOk = true;
            byte[] recvData = RecvDataToBytes(ref talkOk);
            if (recvData == null)
                return null;
            // Decoded as UTF-8, the encoding SendDataFromString uses.
            return Encoding.UTF8.GetString(recvData);
        }

        /// <summary>
        /// 发送数据包
        /// </summary>
        /// <param name="data">数据包内容</param>
        /// <returns>true:成功,false:失败</returns>
        public bool SendDataFromString(string data)
        {
            if (data == null || data == "")
            {
                errorDesc = "发送网络数据时，传入的参数为空";
                return false;
            }

            // The length prefix counts UTF-8 bytes, not characters.
            byte[] bData = Encoding.UTF8.GetBytes(data);
            int length = bData.Length;
            byte[] baLength = BitConverter.GetBytes(length);

            try
            {
                tcpCnt.Client.Send(baLength, 4, SocketFlags.None);
                tcpCnt.Client.Send(bData, length, SocketFlags.None);
            }
            catch (Exception er)
            {
                errorDesc = "网络连接失败，请检查网络连接状态";
                new Shove._IO.Log("Error").Write("发送数据到服务端失败，" + er.ToString());

                CloseConnect();
                Thread.Sleep(500);

                // The same length and body are resent once on the new connection; a second failure
                // returns false.
                if (OpenConnect(remoteIP, remotePort, MessageClientFunction.timeoutValue))
                {
                    try
                    {
                        tcpCnt.Client.Send(baLength, 4, SocketFlags.None);
                        tcpCnt.Client.Send(bData, length, SocketFlags.None);
                    }
                    catch (Exception er2)
                    {
                        new Shove._IO.Log("Error").Write("发送数据到服务端失败，" + er2.ToString());
                        errorDesc = "网络连接失败，请检查网络连接状态。";
                        return false;
                    }
                    return true;
                }
                else
                    return false;
                
            }

            return true;
        }

        /// <summary>
        /// 发送数据包
        /// </summary>
        /// <param name="data">数据包内容</param>
        /// <returns>true:成功,false:失败</returns>
        public bool SendDataFromBytes(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                errorDesc = "发送网络数据时，传入的参数为空";
                return true;
            }

            // Same framing as SendDataFromString, but the bytes are sent as given with no encoding
            // step.
            int length = data.Length;
            byte[] baLength = BitConverter.GetBytes(length);

            try
            {
                tcpCnt.Client.Send(baLength, 4, SocketFlags.None);
                tcpCnt.Client.Send(data, length, SocketFlags.None);
            }
            catch (Exception er)
            {
                errorDesc = "网络连接失败，请检查网络连接状态";
                new Shove._IO.Log("Error").Write("发送数据到服务端失败，" + er.ToString());

                CloseConnect();
                Thread.Sleep(500);

                // One resend is tried on the new connection; if reconnecting fails the method
                // returns false without resending.
                if (OpenConnect(remoteIP, remotePort, MessageClientFunction.timeoutValue))
                {
                    try
                    {
                        tcpCnt.Client.Send(baLength, 4, SocketFlags.None);
                        tcpCnt.Client.Send(data, length, SocketFlags.None);
                    }
                    catch (Exception er2)
                    {
                        new Shove._IO.Log("Error").Write("再次发送数据到服务端失败，" + er2.ToString());
                        errorDesc = "网络连接失败，请检查网络连接状态";
                        return false;
                    }
                    return true;
                }
                else
                    return false;
            }

            return true;
        }
    }
}
