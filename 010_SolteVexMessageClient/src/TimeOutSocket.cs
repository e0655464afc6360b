/*
 * Connects a TcpClient to a host name or dotted IPv4 address within a time limit the caller gives,
 * and returns null with a recorded reason when it fails. TryConnect sends names without a dotted
 * quad to TryResolveAddress. That method starts Dns.BeginResolve and waits up to 2000 ms on
 * allDone for RespCallback to store the host entry. TryConnect then starts BeginConnect and blocks
 * on TimeoutObject until CallBackMethod signals it or the timeout runs out. The success flag, the
 * connect event and the error text are static, so every instance shares them, and GetErrorReason
 * reports whichever call wrote last.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;

namespace SolteVex.MessageClient
{
	/// <summary>
	/// Carries the host entry from TryResolveAddress into RespCallback as the async state object;
	/// host stays null until EndResolve succeeds.
	/// </summary>
	public class RequestState
	{	
		public IPHostEntry host;
		
		public RequestState()
		{
			host = null;
		}
	}


	public class TimeOutSocket
	{
		/// <summary>
		/// Written by CallBackMethod and read by TryConnect after the wait; because it is static,
		/// connect attempts on any instance share it.
		/// </summary>
		static bool IsConnectionSuccessful = false;
		/// <summary>
		/// TryConnect resets it before each attempt, and CallBackMethod sets it in its finally
		/// block, so it is signalled whether the connect succeeds or throws.
		/// </summary>
		static ManualResetEvent TimeoutObject = new ManualResetEvent(false);
        static string errorreason;

        /// <summary>
        /// Recreated on every TryResolveAddress call; RespCallback sets it only after EndResolve
        /// has succeeded.
        /// </summary>
        private ManualResetEvent allDone = null;
        /// <summary>
        /// RespCallback sets this true on a successful resolve; nothing in this class sets it back
        /// to false.
        /// </summary>
        static bool isResolveDone = false;

        #region 对外接口 属性

        public static string GetErrorReason()
        {
            return errorreason;
        }

        #endregion
        #region 核心方法

        public TcpClient TryConnect(string addr, int port, int timeoutMiliSecond)
        {
            RequestState State = new RequestState();
            IPAddress address = null;
            // The pattern is not anchored, so it matches whenever a dotted quad appears anywhere
            // in addr; such strings go to IPAddress.TryParse below, and strings without one are
            // resolved by DNS.
            bool bIsIPAddr = Regex.IsMatch(addr, @"((?:(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(?:25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d))))");
            if (bIsIPAddr == false)
            {
                IPAddress[] TempAddress = null;
                try
                {
                    TempAddress = TryResolveAddress(addr);
                }
                catch (Exception err)
                {
                    errorreason = err.Message;
                    return null;
                }

                if (TempAddress == null || TempAddress.Length == 0)
                {
                    Shove._IO.Log log = new Shove._IO.Log("Info");
                    log.Write("解析失败，域名：" + addr);
                    return null;
                }
                if (TempAddress.Length > 0)
                {
                    // Only the first resolved address is used; any further addresses in the list
                    // are ignored.
                    address = TempAddress[0];
                    Shove._IO.Log log = new Shove._IO.Log("Info");
                    log.Write("解析域名：" + addr + ",结果：" + TempAddress[0].ToString());
                }
                else
                {
                    errorreason = "地址解析失败";
                    return null;
                }
            }
            else
            {
                if (IPAddress.TryParse(addr, out address) == false)
                {
                    errorreason = "地址解析失败";
                    return null;
                }
            }

            // Clearing the event before BeginConnect keeps a signal left over from an earlier
            // attempt from ending this wait at once.
            TimeoutObject.Reset();
            IPEndPoint EndPt = new IPEndPoint(address, port);
            string strIpaddr = Convert.ToString(EndPt.Address);
            int intPort = EndPt.Port;


            TcpClient tcpc = new TcpClient();
            tcpc.BeginConnect(strIpaddr,
                                intPort,
                                new AsyncCallback(CallBackMethod),
                                tcpc);

            // WaitOne returns true only if the callback ran within timeoutMiliSecond. For example,
            // with 3000, a server that accepts after 500 ms returns the client, while one silent
            // for 3 s gets Close and the "Timeout" reason.
            if (TimeoutObject.WaitOne(timeoutMiliSecond, false))
            {
                if (IsConnectionSuccessful == true)
                {
                    return tcpc;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                tcpc.Close();
                errorreason = "Timeout";
                return null;
            }
        }

        #endregion

        #region 回调函数 和 TCP扫描

        /// <summary>
        /// Runs when BeginConnect completes. EndConnect rethrows any connect error, which is caught
        /// so the flag stays false and the full exception text is kept.
        /// </summary>
        private void CallBackMethod(IAsyncResult asyncresult)
        {
            try
            {
                IsConnectionSuccessful = false;
                TcpClient tcpc = asyncresult.AsyncState as TcpClient;

                if (tcpc.Client != null)
                {
                    tcpc.EndConnect(asyncresult);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception err)
            {
                IsConnectionSuccessful = false;
                errorreason = err.ToString();
            }
            finally
            {
                TimeoutObject.Set();
            }
        }

        #endregion

        #region IP地址解析


        /// <summary>
        /// Blocks the caller for at most 2000 ms. It returns the host's address list once a resolve
        /// has succeeded, and otherwise null with a reason.
        /// </summary>
        public IPAddress[] TryResolveAddress(string addr)
        {
            allDone = new ManualResetEvent(false);
            RequestState state = new RequestState();
            IAsyncResult temp = Dns.BeginResolve(addr, new AsyncCallback(RespCallback), state);


            allDone.WaitOne(2000, false);

            if (isResolveDone == true)
            {
                return state.host.AddressList;
            }
            else
            {
                errorreason = "服务器地址解析失败";
                return null;
            }
        }

        /// <summary>
        /// On failure only the reason is recorded and allDone is not set, so TryResolveAddress
        /// waits out its full 2000 ms.
        /// </summary>
        private void RespCallback(IAsyncResult ar)
        {
            try
            {

                RequestState state = (RequestState)ar.AsyncState;
                state.host = Dns.EndResolve(ar);
                isResolveDone = true;
                allDone.Set();

            }
            catch (ArgumentNullException ae)
            {
                errorreason = "ArgumentNullException caught!!!Source : " + ae.Source + "Message : " + ae.Message;
            }
            catch (Exception e)
            {
                errorreason = "Exception caught!!!Source : " + e.Source + "Message : " + e.Message;
            }
        }

        #endregion
	}
}
