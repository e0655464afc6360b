/*
 * Wraps a message-channel client so one Logics object sends numbered requests
 * (msgChl.ReloadRequest, AddReqArg, Do) and turns the replies into XML fragments for its caller.
 * Every request method first calls KeepConnectOK under the static lockObj, which initializes the
 * channel and chooses either a TCP connection or the fallback channel. get_heart_packet only
 * contacts the server once every heartInterval + 1 calls, logs in again when the session has
 * expired, and when the server reports a state change it calls the other fetch methods and joins
 * their fragments into one packet. HttpProxy instead forwards raw base64 bytes through ThreadTcp,
 * and helper methods convert between dates and the scaled integer version stamps.
 */
using System;
using System.Text;
using Shove;
using Shove._IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        string sesKey;
        /// <summary>
        /// Static, so every Logics instance shares it, and all requests through msgChl are
        /// serialized no matter which instance sends them.
        /// </summary>
        private static object lockObj = new object();
        /// <summary>
        /// These four fields and is_request_siteid_list_temp are the arguments passed to login when
        /// a heartbeat finds that the session has expired, so they must hold valid credentials
        /// before that happens.
        /// </summary>
        private long user_id_temp;
        private string password_temp;
        private long site_id_temp;
        private string splace_temp;
        private bool is_request_siteid_list_temp;
        /// <summary>
        /// Number of heartbeat calls skipped between real server round trips; see the heartCount
        /// check in get_heart_packet.
        /// </summary>
        private int heartInterval = 20;

        public Logics(string Key)
        {
            sesKey = Key;
        }

        /// <summary>
        /// Returns "" and fills error_description when the exchange fails, otherwise returns the
        /// received bytes base64-encoded. A badly formed input string makes
        /// Convert.FromBase64String throw before any network work starts.
        /// </summary>
        public string HttpProxy(string input, ref string error_description)
        {
            error_description = "";
            // Shows the wait cursor for the caller's UI thread during the exchange; only the error
            // branch resets it to Default.
            Cursor.Current = Cursors.WaitCursor;
            #region base64解码
            byte[] toSend = Convert.FromBase64String(input);

            #endregion

            // HasError and ReceiveData are read directly after Run returns, so the exchange is
            // expected to be complete at that point.
            ThreadTcp tt = new ThreadTcp(this, toSend);
            tt.Run();

            if (tt.HasError)
            {
                error_description = tt.Tcp_ErrorDescription;
                // Marks the failed worker as stoppable before returning the empty result.
                tt.IsCanStop = true;
                Cursor.Current = Cursors.Default;
                return "";
            }
            else
            {
                // Both payloads are logged decoded as UTF-8, so binary data appears in the log as
                // whatever UTF-8 decoding makes of it.
                new Log("Info").Write("发送：" + Encoding.UTF8.GetString(toSend) + "，接收：" + Encoding.UTF8.GetString(tt.ReceiveData));
                return Convert.ToBase64String(tt.ReceiveData);
            }
        }

        /// <summary>
        /// Returns true when the channel is ready for a request. It initializes the channel once,
        /// then either reconnects over TCP (only after the retry interval has passed) or switches
        /// to the fallback channel, and in both cases it fetches the session's talk elements if
        /// they are missing. errDesc carries a user-facing message on failure, and the detailed
        /// reason goes to the error log.
        /// </summary>
        private bool KeepConnectOK(out string errDesc)
        {
            errDesc = string.Empty;

            // Initialization is attempted on each call until it succeeds, after which isInitOK
            // skips this step.
            if (!msgChl.isInitOK)
            {
                if (!msgChl.Initialize())
                {
                    errDesc = "初始化失败！";
                    new Log("Error").Write(msgChl.GetErrorReason());
                    return false;
                }
            }

            if (!msgChl.isNetOK)
            {
                double secondsSinceFailure = (DateTime.Now - msgChl._preTryErrorTime).TotalSeconds;
                // Because of short-circuit evaluation, Connect is only attempted once more than
                // _tcpTrySpanTime seconds have passed since _preTryErrorTime. Before that, the
                // call goes straight to the fallback branch without touching the network.
                if ((secondsSinceFailure > msgChl._tcpTrySpanTime) && (msgChl.Connect()))
                {
                    // The retry interval is halved only while it is above 30 seconds: 120 becomes
                    // 60, 60 becomes 30, and 30 stays 30.
                    msgChl._tcpTrySpanTime = msgChl._tcpTrySpanTime <= 30d ? msgChl._tcpTrySpanTime : msgChl._tcpTrySpanTime / 2;
                    msgChl._isGoTcp = true;
                    if (!msgChl.isTalkOK)
                    {
                        // The TCP path fetches talk elements a second time after a 2-second pause;
                        // both attempts must fail before it returns false.
                        if (!msgChl.GetTalkElements())
                        {
                            System.Threading.Thread.Sleep(2000);//2秒后重试一遍
                            if (!msgChl.GetTalkElements())
                            {
                                errDesc = "连接服务器没有成功，请稍候重试！";
                                new Log("Error").Write(msgChl.GetErrorReason());
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    new Log("Error").Write("网络连接失败，正在转向备用通道。");
                    // With _isGoTcp false the channel uses the fallback route, and the talk
                    // elements are fetched twice in a row with no pause before giving up.
                    msgChl._isGoTcp = false;
                    if (!msgChl.isTalkOK)
                    {
                        if (!msgChl.GetTalkElements())
                        {
                            if (!msgChl.GetTalkElements())
                            {
                                errDesc = "获取远程服务器的必需信息失败，请检查您的网络是否正常！";
                                new Log("Error").Write(msgChl.GetErrorReason());
                                return false;
                            }
                        }
                    }
                    new Log("Debug").Write("对话信息正常，无需向服务器获取");
                }
            }
            else
            {
                // An already working TCP link also shrinks the retry interval by the same rule as
                // a new connection.
                msgChl._tcpTrySpanTime = msgChl._tcpTrySpanTime <= 30d ? msgChl._tcpTrySpanTime : msgChl._tcpTrySpanTime/2;
                new Log("Debug").Write("TCP连接成功，连接间隔时间减半，间隔时间当前值为：" + msgChl._tcpTrySpanTime.ToString());
            }
            return true;
        }

        /// <summary>
        /// Resolves label names to the reply and request node paths used by AddReqArg, GetReplyArg
        /// and GetChildNodeCount; callers join several results with "/" and index suffixes.
        /// </summary>
        private string GetPath(params string[] labels)
        {
            return mcLabelConfig.GetLabelPath(labels);
        }

        /// <summary>
        /// Turns an internal version stamp into local time: the stamp is divided by 1,000,000 with
        /// integer division, 1261440000 is added, and the sum is added in seconds to 1970-01-01
        /// converted to local time. For example, stamp 5,000,000 gives 1261440005 seconds after
        /// that local epoch, and stamp 0 gives 1261440000 seconds after it.
        /// </summary>
        private DateTime GetLocalTime(long timeStamp)
        {
            long tt = timeStamp / 1000000 + 1261440000;
            DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            localTime = localTime.AddSeconds(tt);
            return localTime;
        }

        private DateTime GetLocalTime(string timeStamp)
        {
            long tt = 0;
            // A non-numeric string returns the bare local 1970 epoch, while "0" returns the epoch
            // plus 1261440000 seconds, so the two cases give different dates.
            if (!long.TryParse(timeStamp, out tt))
                return TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
           
            tt = tt / 1000000 + 1261440000;
            DateTime localTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            localTime = localTime.AddSeconds(tt);
            return localTime;
        }
        /// <summary>
        /// Inverse of GetLocalTime: the whole seconds since local 1970-01-01, minus 1261440000,
        /// times 1,000,000, returned as a string. DateTime.Parse throws on text it cannot read.
        /// </summary>
        private string GetTimeStamp(string timsStamp)
        {
            DateTime t1 = DateTime.Parse(timsStamp);
            DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // The cast to long drops fractional seconds, so converting a date to a stamp and back
            // keeps it only to the second.
            long seconds = (long)(t1 - dt1970).TotalSeconds;
            return ((seconds - 1261440000) * 1000000).ToString();
        }

        /// <summary>
        /// Same conversion as GetTimeStamp but returns a long, and text that cannot be parsed is
        /// logged and gives 0 instead of throwing. For a date exactly 1261440005 seconds after the
        /// local epoch it returns 5,000,000.
        /// </summary>
        private long GetTimeStamp_Ex(string timsStamp)
        {
            DateTime t1 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            if (!DateTime.TryParse(timsStamp, out t1))
            {
                new Log("Error").Write("数据版本的格式错误。");
                return 0;
            }

            DateTime dt1970 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            long seconds = (long)(t1 - dt1970).TotalSeconds;
            return (seconds - 1261440000) * 1000000;
        }

        /// <summary>
        /// Writes the client version to mcMessageChannel.localCache, not to a field of this object.
        /// </summary>
        public void setLocalClientVersion(string ver)
        {
            mcMessageChannel.localCache.clientVersion = ver;
        }

        /// <summary>
        /// Runs one heartbeat tick and returns a status: -200 while skipping ticks, -3 when the
        /// connection cannot be made ready, -1 when a request fails or login again fails, -101
        /// after a successful new login, and 0 when heart_packet holds the assembled XML. Only
        /// Dict_Sites_Version, Dict_Siteslist_Version and the dictionary versions passed to the
        /// get_* calls feed the requests, and the login_count argument is overwritten from the
        /// reply before it is logged.
        /// </summary>
        public int get_heart_packet(int user_state, long login_count, long user_id, short identity,
                                                              long Dict_Sites_Version, long Dict_Siteslist_Version,
                                                              long Dict_Control_Types_Version, long Dict_Applications_Version,
                                                              long Dict_App_Interface_Version, long Dict_App_Type_Version,
                                                              long Dict_Controls_Version,
                                                              long Dict_Trade_Types_Version,
                                                              long Dict_Provinces_Version,
                                                              long Dict_Citys_Version,
                                                              long Dict_Areas_Version,
                                                              long Dict_Notify_Types_Version,
                                                              long T_Mode_Version,
                                                              long T_Control_Version,
                                                              long T_Usercontrol_Version,
                                                              long Get_Data_Count,
                                                              string T_Model_Use_Count,
                                                              string T_Control_Use_Count,
                                                              string T_Usecontrol_Use_Count,
                                                              ref string heart_packet, ref string errDesc)
        {
            heart_packet = string.Empty;
            errDesc = string.Empty;
            StringBuilder heart_packet_builder = new StringBuilder();
            int result = 0;
            int call_result = 0;

            // With heartInterval at 20 and heartCount at 0, calls one to twenty only increment the
            // counter and return -200, and the twenty-first call resets it and talks to the
            // server.
            if (heartCount < heartInterval)
            {
                heartCount += 1;
                return -200;
            }
            heartCount = 0;

            #region 获取新数据
            long Dict_Controls_Version_new = 0;
            long Dict_Applications_Version_new = 0;
            long Dict_Control_Types_Version_new = 0;
            long Dict_App_Type_Version_new = 0;
            long Dict_Trade_Types_Version_new = 0;
            long Dict_Provinces_Version_new = 0;
            long Dict_Notify_Types_Version_new = 0;
            long Dict_Areas_Version_new = 0;
            long T_Control_Version_new = 0;
            long Dict_Citys_Version_new = 0;

            bool is_site_ver_change = false;
            bool is_site_use_ver_change = false;
            bool is_have_new_notify = false;
            bool is_have_msg = false;
            #endregion

            // Only the heartbeat and the version query run under this lock. Later fetches each
            // take the lock again on their own, so requests from other threads can run between
            // them.
            lock (lockObj)
            {
                if (!KeepConnectOK(out errDesc)) return -3;

                #region 心跳
                // Request "814" sends only user_id. Its reply carries login_count, user_state and
                // a result flag that decides whether anything needs to be synchronized.
                msgChl.ReloadRequest("814", "0", "1");

                msgChl.AddReqArg(this.GetPath("user_id"), user_id.ToString());

                if (!msgChl.Do(out errDesc))
                {
                    // The session is re-established only when the error text is the server's
                    // not-logged-in or timed-out message; any other failure returns -1.
                    if (errDesc.Contains("您尚未登陆或登陆已超时"))
                    {
                        #region 重新登录
                        string u_state = "";
                        string u_right = "";
                        string user_name = "";
                        string user_dept_name = "";
                        string user_site_name = "";
                        short vs_identity = 0;
                        short user_identity = 0;
                        long u_site_id = 0L;
                        long u_site_ver = 0L;
                        long ctls_ver = 0L;
                        string login_times = "";
                        string key = "";
                        bool create_site = false;
                        bool create_shop = false;
                        bool set_default_site = false;
                        string default_site_name = "";
                        string default_site_consumption_tax_rate = "";
                        string default_site_tax_rate = "";
                        string default_site_price_form_id = "";
                        string default_site_price_form_name = "";
                        string ext_info_1 = "";
                        string ext_info_2 = "";
                        string ext_info_3 = "";
                        string ext_info_4 = "";

                        // Logs in again with the stored credentials. The many ref outputs are
                        // collected here but are not used by this method.
                        int r = login(user_id_temp, password_temp, site_id_temp, splace_temp, is_request_siteid_list_temp,
                                                        ref u_state, ref u_right, ref set_default_site, ref user_name, ref user_dept_name, ref user_site_name,
                                                        ref user_identity, ref vs_identity, ref u_site_id, ref u_site_ver,
                                                        ref ctls_ver, ref login_times, ref key, ref create_site, ref default_site_name,
                                                        ref default_site_consumption_tax_rate, ref create_shop, ref default_site_tax_rate,
                                                        ref default_site_price_form_id, ref default_site_price_form_name,
                                                        ref ext_info_1, ref ext_info_2, ref ext_info_3, ref ext_info_4);

                        new Log("Debug").Write("超时，已重新登陆。");
                        if (r >= 0)//登陆成功
                        {
                            // Setting the counter to heartInterval's value makes the next call
                            // perform a real heartbeat at once instead of waiting another twenty
                            // ticks.
                            heartCount = 20;
                            return -101;
                        }
                        else
                        {
                            new Log("Error").Write("重新登陆失败。");
                            return -1;
                        }
                        #endregion
                    }
                    else
                    {
                        new Log("Error").Write("【心跳】获取同步数据失败。" + errDesc);
                        return -1;
                    }
                }
                string user_login_count = msgChl.GetReplyArg(GetPath("message", "data", "login_count"));
                string reply_user_state = msgChl.GetReplyArg(GetPath("message", "data", "user_state"));
                // If login_count is not numeric, TryParse sets login_count to 0, and that value is
                // what gets logged.
                long.TryParse(user_login_count, out login_count);
                new Log("Debug").Write("进程号：" + Process.GetCurrentProcess().Id.ToString() + "，心跳获取的远端的登陆次数为：" + login_count.ToString());

                // Only the exact reply value "1" counts as a change; an empty or missing value is
                // treated as no change.
                bool HostStateIsChange = msgChl.GetReplyArg(GetPath("message", "data", "result"))=="1" ? true : false;

                // Without a change, the packet still contains every section tag, left empty, so
                // the caller always receives the same set of elements in the same order.
                if (!HostStateIsChange)//用户状态没有改变时，不需要同步数据
                {
                    heart_packet_builder.Append("<get_current_user_state><t_users><user_state>" + reply_user_state + "</user_state>");
                    heart_packet_builder.Append("<login_count>" + user_login_count + "</login_count></t_users></get_current_user_state><get_notify></get_notify><get_current_user_msg></get_current_user_msg>");
                    heart_packet_builder.Append("<get_all_sites></get_all_sites><get_all_sites_using></get_all_sites_using><get_control_types></get_control_types><get_applications></get_applications>");
                    heart_packet_builder.Append("<get_controls></get_controls><get_trade_types></get_trade_types><get_provinces></get_provinces><get_citys></get_citys><get_areas></get_areas>");
                    heart_packet_builder.Append("<get_notify_types></get_notify_types><get_app_notify></get_app_notify>");
                    new Log("Debug").Write("本次心跳不需要同步数据，服务器返回的消息为：" + heart_packet_builder.ToString());
                    heart_packet = heart_packet_builder.ToString();
                    return 0;
                }
                else
                {
                    // Request "801" sends the user, the default identity and the two site version
                    // stamps, rendered as local "yyyy-MM-dd HH:mm:ss" text through GetLocalTime,
                    // and the reply says which data has newer versions.
                    msgChl.ReloadRequest("801", "0", "1");

                    msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                    msgChl.AddReqArg(GetPath("default_identity"), identity.ToString());
                    DateTime siteVersionTime = GetLocalTime(Dict_Sites_Version);
                    msgChl.AddReqArg(GetPath("site_ver"), siteVersionTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    DateTime siteListVersionTime =  GetLocalTime(Dict_Siteslist_Version);
                    msgChl.AddReqArg(GetPath("site_use_ver"), siteListVersionTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (!msgChl.Do(out errDesc))
                    {
                        new Log("Error").Write("【心跳】获取服务器各项信息的最新版本失败。" + errDesc);
                        return -1;
                    }

                    // Prefix for the reply's data node; each field path is this prefix followed by
                    // the field's label path.
                    string xml = GetPath("message", "data") + "/";

                    heart_packet_builder.Append("<get_current_user_state><t_users><user_state>" + (msgChl.GetReplyArg(xml + GetPath("user_state"))) + "</user_state>");
                    heart_packet_builder.Append("<login_count>" + (msgChl.GetReplyArg(xml + GetPath("login_count"))) + "</login_count></t_users></get_current_user_state>");

                    // Each flag is true only when its reply value is exactly "1", and it decides
                    // whether the matching fetch below runs or an empty element is appended
                    // instead.
                    is_have_new_notify = msgChl.GetReplyArg(xml + GetPath("have_new_notify"))=="1" ? true : false;
                    is_have_msg = msgChl.GetReplyArg(xml + GetPath("have_msg"))=="1" ? true : false;
                    is_site_ver_change = msgChl.GetReplyArg(xml + GetPath("have_new_site"))=="1" ? true : false;
                    is_site_use_ver_change = msgChl.GetReplyArg(xml + GetPath("have_new_use_site"))=="1" ? true : false;

                    // Server versions come back as date text and are turned into stamps by
                    // GetTimeStamp_Ex; missing or unreadable text gives 0 and an error log entry.
                    Dict_Controls_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "ctls_ver")));
                    Dict_Control_Types_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "ctl_type_ver")));
                    Dict_Applications_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "app_ver")));
                    Dict_App_Type_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "app_type_ver")));
                    Dict_Trade_Types_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "trade_types_ver")));
                    Dict_Provinces_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "provinces_ver")));
                    Dict_Notify_Types_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "notify_types_ver")));
                    Dict_Areas_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "areas_ver")));
                    T_Control_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "fun_ctl_ver")));
                    Dict_Citys_Version_new = GetTimeStamp_Ex(msgChl.GetReplyArg(GetPath("message", "data", "citys_ver")));
                }
                #endregion
            }

            #region 获取用户通知

            // The notify, message, site and site-usage sections are appended in a fixed order.
            // Each one is fetched only when its flag is set, and an empty element stands in when
            // the fetch is skipped or fails.
            if (is_have_new_notify)//通知有变化
            {
                string notify_data = string.Empty;
                if (get_notify(user_id, identity, ref notify_data, ref errDesc) == 0)//获取通知
                    heart_packet_builder.Append(notify_data);
                else
                {
                    new Log("Error").Write("【心跳】获取通知失败。");
                    heart_packet_builder.Append("<get_notify></get_notify>");
                }
            }
            else
            {
                heart_packet_builder.Append("<get_notify></get_notify>");
            }

            #endregion

            #region 获取用户消息

            if (is_have_msg)
            {
                string msg_data = string.Empty;
                if (get_user_msg(user_id, ref msg_data, ref errDesc) == 0)//获取消息
                {
                    heart_packet_builder.Append(msg_data);
                }
                else
                {
                    new Log("Error").Write("【心跳】获取用户消息失败。");
                    heart_packet_builder.Append("<get_current_user_msg></get_current_user_msg>");
                }
            }
            else
            {
                heart_packet_builder.Append("<get_current_user_msg></get_current_user_msg>");
            }

            #endregion

            #region 获取站点信息

            if (is_site_ver_change)
            {
                string site_data = string.Empty;
                // Passes the caller's current sites version (not the value read from the reply) to
                // get_all_sites.
                if (get_all_sites(user_id, Dict_Sites_Version, ref site_data, ref errDesc) == 0)
                {
                    heart_packet_builder.Append(site_data);
                }
                else
                {
                    new Log("Error").Write("【心跳】获取用户站点失败。");
                    heart_packet_builder.Append("<get_all_sites></get_all_sites>");
                }
            }
            else
            {
                heart_packet_builder.Append("<get_all_sites></get_all_sites>");
            }

            #endregion

            #region 站点来往

            if (is_site_use_ver_change)
            {
                string site_use_data = string.Empty;
                if (get_all_sites_using(user_id, Dict_Siteslist_Version, ref site_use_data, ref errDesc) == 0)
                {
                    heart_packet_builder.Append(site_use_data);
                }
                else
                {
                    new Log("Error").Write("【心跳】获取正在使用中的所有站点失败。");
                    heart_packet_builder.Append("<get_all_sites_using></get_all_sites_using>");
                }
            }
            else
            {
                heart_packet_builder.Append("<get_all_sites_using></get_all_sites_using>");
            }

            #endregion

            #region 控件类型

            // Each dictionary fetch receives the caller's current version and the server's newer
            // stamp by ref. Whatever string it returns is appended even after a failure, which is
            // only logged, so a section can be missing from the packet rather than left empty.
            string ctl_types_data = string.Empty;
            call_result = get_control_types(Dict_Control_Types_Version, ref Dict_Control_Types_Version_new, ref ctl_types_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新控件类型失败。");
            heart_packet_builder.Append(ctl_types_data);

            #endregion

            #region 应用

            string applications_data = string.Empty;
            call_result = get_applications(Dict_Applications_Version, ref Dict_Applications_Version_new, ref applications_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新应用失败。");
            heart_packet_builder.Append(applications_data);

            #endregion

            #region 控件

            string ctls_data = string.Empty;
            call_result = get_controls(Dict_Controls_Version, ref Dict_Controls_Version_new, ref ctls_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新控件失败。");
            heart_packet_builder.Append(ctls_data);

            #endregion

            #region 行业类别

            string trade_types_data = string.Empty;
            call_result = get_trade_types(Dict_Trade_Types_Version, ref Dict_Trade_Types_Version_new, ref trade_types_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新行业类型失败。");
            heart_packet_builder.Append(trade_types_data);

            #endregion

            #region 省份信息

            string provinces_data = string.Empty;
            call_result = get_provinces(Dict_Provinces_Version, ref Dict_Provinces_Version_new, ref provinces_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新省份列表失败。");
            heart_packet_builder.Append(provinces_data);

            #endregion

            #region 城市信息

            string citys_data = string.Empty;
            call_result = get_citys(Dict_Citys_Version, ref Dict_Citys_Version_new, ref citys_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新城市列表失败。");
            heart_packet_builder.Append(citys_data);

            #endregion

            #region 区县信息

            string areas_data = string.Empty;
            call_result = get_areas(Dict_Areas_Version, ref Dict_Areas_Version_new, ref areas_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新区县列表失败。");
            heart_packet_builder.Append(areas_data);

            #endregion

            #region 通知类别

            string notify_types_data = string.Empty;
            call_result = get_notify_types(Dict_Notify_Types_Version, ref Dict_Notify_Types_Version_new, ref notify_types_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新通知类型列表失败。");
            heart_packet_builder.Append(notify_types_data);

            #endregion

            #region 应用端通知

            string app_notify_data = string.Empty;
            // Application notifications are fetched on every synchronizing heartbeat, with no flag
            // or version check.
            call_result = get_application_notify(user_id, ref app_notify_data, ref errDesc);
            if (call_result != 0) new Log("Error").Write("【心跳】获取最新通知列表失败。");
            heart_packet_builder.Append(app_notify_data);
            #endregion

            heart_packet = string.Copy(heart_packet_builder.ToString());

            // result is never changed from 0, so reaching this line always reports success even
            // when some fetches above failed.
            return result;
        }

        /// <summary>
        /// Sends request "503" for the user's messages and appends a &lt;get_current_user_msg&gt;
        /// element with one &lt;t_messages&gt; child per reply item to xml_result. The text is
        /// appended rather than assigned, so the caller must pass an empty string (as the heartbeat
        /// does) or text it wants to keep. Returns -3 or -1 with error_description set, and
        /// xml_result unchanged, when the connection or request fails.
        /// </summary>
        public int get_user_msg(long user_id, ref string xml_result, ref string error_description)
        {
            int i_count;
            string strSubPath;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description)) return -3;

                msgChl.ReloadRequest("503", "0", "1");

                msgChl.AddReqArg(this.GetPath("user_id"), user_id.ToString());


                if (!msgChl.Do(out error_description)) return -1;

                xml_result = xml_result + "<get_current_user_msg>";

                // Item count of the list node whose path is the user_msg label path plus "s"; zero
                // items still produce an empty wrapper element.
                i_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "user_msg") + "s");

                for (int i = 0; i < i_count; i++)
                {
                    // Item paths use a zero-based index after the per-item label, so the third
                    // message is read from the list path, "/", the user_msg label path followed by
                    // "2", then "/".
                    strSubPath = GetPath("message", "data", "user_msg")
                        + "s/" + GetPath("user_msg") + i.ToString() + "/";
                    // Values are inserted as GetReplyArg returns them, already escaped, so reply
                    // text cannot change the packet's structure.
                    xml_result = xml_result
                         + "<t_messages><id>"
                         + msgChl.GetReplyArg(strSubPath + GetPath("id"))
                         + "</id><sender_id>"
                         + msgChl.GetReplyArg(strSubPath + GetPath("sender_id"))
                         + "</sender_id><sender_time>"
                         + msgChl.GetReplyArg(strSubPath + GetPath("sender_time"))
                         + "</sender_time><content>"
                         + msgChl.GetReplyArg(strSubPath + GetPath("content"))
                         + "</content></t_messages>";
                }

                xml_result = xml_result + "</get_current_user_msg>";
            }
            return 0;

        }

        /// <summary>
        /// Same pattern as get_user_msg for request "504": the result is appended to xml_result as
        /// &lt;get_app_notify&gt; holding one &lt;t_application_notify&gt; per item, read from the
        /// app_notify list paths. The reply field app_id is written out as application_id.
        /// </summary>
        public int get_application_notify(long user_id,ref string xml_result, ref string error_description)
        { 
            int i_count;
            string strSubPath;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description)) return -3;

                msgChl.ReloadRequest("504", "0", "1");

                msgChl.AddReqArg(this.GetPath("user_id"),user_id.ToString());


                if (!msgChl.Do(out error_description)) return -1;

                xml_result = xml_result + "<get_app_notify>";

                // Count of app_notify items; the loop below indexes them from 0 to one less than
                // this count.
                i_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "app_notify") + "s");

                for (int i = 0; i < i_count; i++)
                {
                    strSubPath = GetPath("message", "data", "app_notify")
                        + "s/" + GetPath("app_notify") + i.ToString() + "/";
                    xml_result = xml_result
                         + "<t_application_notify><id>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("id"))

                                                     + "</id><title>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("title"))

                                                     + "</title><url>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("url"))

                                                     + "</url><show_second>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("show_second"))

                                                     + "</show_second><sender_id>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("sender_id"))

                                                     + "</sender_id><application_id>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("app_id"))

                                                     + "</application_id><type_id>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("type_id"))

                                                     + "</type_id><reader_count>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("reader_count"))

                                                     + "</reader_count><is_show_window>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("is_show_window"))

                                                     + "</is_show_window><content>"
                                                     + msgChl.GetReplyArg(strSubPath + GetPath("content"))
                                                     + "</content></t_application_notify>";
                }

                xml_result = xml_result + "</get_app_notify>";
            }
            return 0;

        }

        /// <summary>
        /// Like the other requests, this one runs inside lockObj.
        /// </summary>
        public int get_serverInformation(ref string serverInformation, ref string error_description)
        {
            // The method name is logged before the lock is taken, so the entry is written even
            // while another request holds lockObj.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            lock (lockObj)
            {
            if (!KeepConnectOK(out error_description)) return -3;

            // Request "812" takes no arguments, and svr_info is read from the reply as a single
            // string; the method returns -3 or -1 with error_description set when the connection
            // or request fails.
            msgChl.ReloadRequest("812", "0", "1");

            if (!msgChl.Do(out error_description)) return -1;

            serverInformation = msgChl.GetReplyArg(GetPath("message", "data", "svr_info"));
            }
            return 0;
        }

    }
}
