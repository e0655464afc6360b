/*
 * Fetches client update settings, notifications and the trade, control-type and control catalogs
 * from the message server, and turns each reply into an XML string for the caller. Every public
 * method follows the same sequence under lockObj: check the connection with KeepConnectOK, reset
 * the shared msgChl request with ReloadRequest and a numeric request code, add arguments, send
 * with Do, then walk the indexed child nodes of the reply and append one element per entry. The
 * lock keeps these steps together because msgChl holds a single request and reply shared across
 * calls. Results come back through ref parameters. The return value is 0 on success, -3 when the
 * connection check fails and -1 when the exchange fails, and those two calls fill
 * error_description. The three catalog methods convert a client and a server version from long to
 * DateTime with GetLocalTime, and contact the server only when the server's date is later.
 */
using System;
using Shove;
using Shove._IO;
using static Shove._Convert;
using Shove._Security;

namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        #region 获取客户端更新信息

        /// <summary>
        /// 获取客户端更新信息
        /// </summary>
        /// <param name="old_client_version">原客户端的版本号</param>
        /// <param name="client_version">返回的新版客户端版本号</param>
        /// <param name="xml_result">返回客户端最新版本Ftp设置</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_update_information(string old_client_version, ref string client_version, ref string xml_result, ref string error_description)
        {
            // Writes the method name, found through reflection, to the Debug log on each call,
            // before any connection work.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            // iRes is never changed below, so reaching the end always returns 0.
            int iRes = 0;
            // The lock spans the whole exchange because the request built by ReloadRequest and
            // AddReqArg, and the reply read after Do, both live in the shared msgChl. Another call
            // running between these steps would mix requests and replies.
            lock (lockObj)
            {

                // KeepConnectOK overwrites error_description through its out parameter. On failure
                // the method returns -3 before any request is built, leaving client_version and
                // xml_result as they were.
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }
                // Resets msgChl to a fresh request with code 802. It must come before AddReqArg,
                // or arguments from an earlier call could be sent again.
                msgChl.ReloadRequest("802", "0", "1");

                // Sends the caller's current version under the path that GetPath builds for
                // cur_ver.
                msgChl.AddReqArg(this.GetPath("cur_ver"), old_client_version);

                // Do sends the request and fills msgChl's reply. On failure it sets
                // error_description, and the method returns -1 with xml_result untouched.
                if (!msgChl.Do(out error_description)) return -1;

                // client_version is replaced with the newver value from the reply, before the FTP
                // list is read.
                client_version = msgChl.GetReplyArg(this.GetPath("message", "data", "newver"));


                // The list container is the message/data/ftp path with an s appended. The number
                // of its children sets how many entries are written, and zero gives an empty
                // DocumentElement.
                int ftpsCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "ftp") + "s");

                // xml_result is appended to, not reset, so any text the caller passed in stays in
                // front of the new DocumentElement.
                xml_result += "<DocumentElement>";

                for (int i = 0; i < ftpsCount; i++)
                {
                    string formPathTag;
                    // Entries are addressed by a zero-based index appended to the ftp item name.
                    // With ftpsCount 3 the loop reads items 0, 1 and 2. Each path ends in a slash
                    // so that field names can be concatenated directly.
                    formPathTag = this.GetPath("message", "data", "ftp") + "s/" + this.GetPath("ftp") + i.ToString() + "/";

                    xml_result += "<t_client_update_ftps>";

                    // Fields are read with GetNodeValue on msgReply with a second argument of 0,
                    // unlike get_notify and the catalog methods, which use GetReplyArg. Each value
                    // is placed between its tags exactly as returned.
                    xml_result += "<id>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("id"), 0) + "</id>";

                    xml_result += "<ftp_ip>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_ip"), 0) + "</ftp_ip>";

                    xml_result += "<ftp_port>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_port"), 0) + "</ftp_port>";

                    xml_result += "<ftp_username>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_username"), 0) + "</ftp_username>";

                    xml_result += "<ftp_password>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_password"), 0) + "</ftp_password>";

                    xml_result += "<update_filename>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("update_filename"), 0) + "</update_filename>";

                    xml_result += "<line_type>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("line_type"), 0) + "</line_type>";

                    xml_result += "</t_client_update_ftps>";
                }

                // The opening tag is appended only after Do succeeds, so every early return
                // happens before any part of DocumentElement is written.
                xml_result += "</DocumentElement>";
            }
            return iRes;
        }

        #endregion

        #region 获取客户端更新信息（DB）

        /// <summary>
        /// 获取客户端更新信息（DB）
        /// </summary>
        /// <param name="old_client_version">原客户端的版本号</param>
        /// <param name="client_version">返回的新版客户端版本号</param>
        /// <param name="xml_result">返回客户端最新版本Ftp设置</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_update_information_db(string old_client_version, ref string client_version, ref string xml_result, ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int iRes = 0;
            lock (lockObj)
            {

                // Returns -3 on a failed connection check, before msgChl is touched.
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }
                // Same sequence as get_update_information, differing only in request code 813. The
                // reply is read with the same paths and written to the same element names, so
                // callers can handle both results alike.
                msgChl.ReloadRequest("813", "0", "1");

                msgChl.AddReqArg(this.GetPath("cur_ver"), old_client_version);

                if (!msgChl.Do(out error_description)) return -1;

                client_version = msgChl.GetReplyArg(this.GetPath("message", "data", "newver"));



                // Same reply layout as the 802 request: the ftps container's child count drives
                // the loop, and zero children still give an empty DocumentElement.
                int ftpsCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "ftp") + "s");

                xml_result += "<DocumentElement>";

                for (int i = 0; i < ftpsCount; i++)
                {
                    string formPathTag;
                    formPathTag = this.GetPath("message", "data", "ftp") + "s/" + this.GetPath("ftp") + i.ToString() + "/";

                    xml_result += "<t_client_update_ftps>";

                    xml_result += "<id>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("id"), 0) + "</id>";

                    xml_result += "<ftp_ip>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_ip"), 0) + "</ftp_ip>";

                    xml_result += "<ftp_port>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_port"), 0) + "</ftp_port>";

                    xml_result += "<ftp_username>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_username"), 0) + "</ftp_username>";

                    xml_result += "<ftp_password>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("ftp_password"), 0) + "</ftp_password>";

                    xml_result += "<update_filename>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("update_filename"), 0) + "</update_filename>";

                    xml_result += "<line_type>" + msgChl.msgReply.GetNodeValue(formPathTag + this.GetPath("line_type"), 0) + "</line_type>";

                    xml_result += "</t_client_update_ftps>";
                }

                xml_result += "</DocumentElement>";
            }
            return iRes;
        }

        #endregion




        #region 获取通知信息

        /// <summary>
        /// 获取通知信息
        /// </summary>
        /// <param name="user_id">当前登录者</param>
        /// <param name="default_identity">当前登录者身份（角色）</param>
        /// <param name="xml_result">通知信息</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_notify(long user_id, short default_identity, ref string xml_result, ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int iRes = 0;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }
                // Request 501 carries the user id and the identity, both converted to decimal
                // strings with ToString.
                msgChl.ReloadRequest("501", "0", "1");

                msgChl.AddReqArg(this.GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(this.GetPath("default_identity"), default_identity.ToString());

                if (!msgChl.Do(out error_description)) return -1;

                // Opened only after Do succeeds, so an early -3 or -1 return leaves no partial
                // get_notify element in xml_result.
                xml_result += "<get_notify>";

                // Declared once outside the loop and rebuilt on each pass.
                string formPathTag;

                // The entry count comes from the notify container path with an s appended; zero
                // entries produce an empty get_notify element.
                int msgCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "notify") + "s");
                for (int i = 0; i < msgCount; i++)
                {
                    // For i = 0 the path is the notify list container, a slash, the notify item
                    // name followed by 0, and a trailing slash. Each field path appends its own
                    // name to this.
                    formPathTag = this.GetPath("message", "data", "notify") + "s/" + this.GetPath("notify") + i.ToString() + "/";

                    xml_result += "<t_notify>";
                    // Values come from GetReplyArg with the full path, producing one t_notify
                    // element per entry with nine child fields.
                    xml_result += "<id>" + msgChl.GetReplyArg(formPathTag + this.GetPath("id")) + "</id>";
                    xml_result += "<title>" + msgChl.GetReplyArg(formPathTag + this.GetPath("title")) + "</title>";
                    xml_result += "<content>" + msgChl.GetReplyArg(formPathTag + this.GetPath("content")) + "</content>";
                    xml_result += "<url>" + msgChl.GetReplyArg(formPathTag + this.GetPath("url")) + "</url>";
                    xml_result += "<show_second>" + msgChl.GetReplyArg(formPathTag + this.GetPath("show_second")) + "</show_second>";
                    xml_result += "<sender_id>" + msgChl.GetReplyArg(formPathTag + this.GetPath("sender_id")) + "</sender_id>";
                    xml_result += "<type_id>" + msgChl.GetReplyArg(formPathTag + this.GetPath("type_id")) + "</type_id>";
                    xml_result += "<reader_count>" + msgChl.GetReplyArg(formPathTag + this.GetPath("reader_count")) + "</reader_count>";
                    xml_result += "<is_show_window>" + msgChl.GetReplyArg(formPathTag + this.GetPath("is_show_window")) + "</is_show_window>";
                    xml_result += "</t_notify>";
                }

                xml_result += "</get_notify>";
            }
            // Returns 0 whenever the reply was read, even when it holds no notifications.
            return iRes;
        }

        #endregion

        #region 获取交易类型
        /// <summary>
        /// 获取交易类型
        /// </summary>
        /// <param name="client_version">原始版本号</param>
        /// <param name="server_version">最新版本号</param>
        /// <param name="xml_result">交易类型(XML格式)</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_trade_types(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            // Both long versions go through GetLocalTime so the two can be compared as DateTime
            // values.
            DateTime client_lastdate = this.GetLocalTime(client_version);
            DateTime server_lastdate = this.GetLocalTime(server_version);

            lock (lockObj)
            {
                // The wrapper is opened before the version check, so an up-to-date client still
                // gets an empty get_trade_types element.
                xml_result += "<get_trade_types>";

                // The server is contacted only when the server date is strictly later. Equal dates
                // count as up to date and skip both the connection check and the request.
                if (server_lastdate > client_lastdate)
                {
                    // The connection is checked only inside this branch, so no network work
                    // happens for an up-to-date client.
                    if (!KeepConnectOK(out error_description)) return -3;
                    msgChl.ReloadRequest("803", "0", "1");

                    // The client's date is sent as text under data_ver, using a 24-hour clock with
                    // no fractional seconds or zone.
                    msgChl.AddReqArg(GetPath("data_ver"), client_lastdate.ToString("yyyy-MM-dd HH:mm:ss"));

                    if (!msgChl.Do(out error_description)) return -1;

                    // The number of children under the trade container with an s appended sets how
                    // many t_trade_types rows are written.
                    int sysCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "trade") + "s");

                    for (int i = 0; i < sysCount; i++)
                    {
                        // Each row path is the container, a slash, the trade item name with its
                        // zero-based index, and a trailing slash.
                        string formPathTag = (this.GetPath("message", "data", "trade") + "s/" + this.GetPath("trade") + i.ToString() + "/");

                        xml_result += "<t_trade_types>";
                        xml_result += "<id>" + msgChl.GetReplyArg(formPathTag + GetPath("id")) + "</id>";
                        xml_result += "<parent_id>" + msgChl.GetReplyArg(formPathTag + GetPath("parent_id")) + "</parent_id>";
                        xml_result += "<name>" + msgChl.GetReplyArg(formPathTag + GetPath("name")) + "</name>";
                        xml_result += "<code>" + msgChl.GetReplyArg(formPathTag + GetPath("code")) + "</code>";
                        xml_result += "<description>" + msgChl.GetReplyArg(formPathTag + GetPath("description")) + "</description>";
                        xml_result += "<order>" + msgChl.GetReplyArg(formPathTag + GetPath("order")) + "</order>";
                        xml_result += "<is_use>" + msgChl.GetReplyArg(formPathTag + GetPath("is_use")) + "</is_use>";
                        // Each item's data_ver text is passed through GetTimeStamp before it is
                        // written, so data_version holds the result of that conversion, not the
                        // raw reply text.
                        xml_result += "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(formPathTag + GetPath("data_ver"))) + "</data_version>";
                        xml_result += "</t_trade_types>";
                    }
                }

                xml_result += "</get_trade_types>";
            }

            // Returns the literal 0, so a skipped fetch and a completed fetch both report success.
            return 0;
        }

        #endregion
        #region 获取控制类型
        /// <summary>
        /// 获取控制类型
        /// </summary>
        /// <param name="client_version">原始版本号</param>
        /// <param name="server_version">最新版本号</param>
        /// <param name="xml_result">控制类型(XML格式)</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_control_types(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            // Converts both versions to DateTime exactly as in get_trade_types, for the same
            // strict later-than test below.
            DateTime client_lastdate = this.GetLocalTime(client_version);
            DateTime server_lastdate = this.GetLocalTime(server_version);

            lock (lockObj)
            {
                xml_result += "<get_control_types>";

                // Same flow as get_trade_types; only request code 804, the ctl_type node names and
                // the wrapper and row element names differ.
                if (server_lastdate > client_lastdate)
                {
                    if (!KeepConnectOK(out error_description)) return -3;
                    msgChl.ReloadRequest("804", "0", "1");

                    // The client date goes out in the same yyyy-MM-dd HH:mm:ss text form used by
                    // the trade-type request.
                    msgChl.AddReqArg(GetPath("data_ver"), client_lastdate.ToString("yyyy-MM-dd HH:mm:ss"));

                    if (!msgChl.Do(out error_description)) return -1;

                    // The child count of the ctl_type container with an s appended drives the
                    // loop; zero yields an empty get_control_types element.
                    int sysCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "ctl_type") + "s");

                    for (int i = 0; i < sysCount; i++)
                    {
                        string formPathTag = (this.GetPath("message", "data", "ctl_type") + "s/" + this.GetPath("ctl_type") + i.ToString() + "/");

                        xml_result += "<t_control_types>";
                        xml_result += "<id>" + msgChl.GetReplyArg(formPathTag + GetPath("id")) + "</id>";
                        xml_result += "<parent_id>" + msgChl.GetReplyArg(formPathTag + GetPath("parent_id")) + "</parent_id>";
                        xml_result += "<name>" + msgChl.GetReplyArg(formPathTag + GetPath("name")) + "</name>";
                        xml_result += "<code>" + msgChl.GetReplyArg(formPathTag + GetPath("code")) + "</code>";
                        xml_result += "<description>" + msgChl.GetReplyArg(formPathTag + GetPath("description")) + "</description>";
                        xml_result += "<order>" + msgChl.GetReplyArg(formPathTag + GetPath("order")) + "</order>";
                        xml_result += "<is_use>" + msgChl.GetReplyArg(formPathTag + GetPath("is_use")) + "</is_use>";
                        // As with trade types, data_ver is converted through GetTimeStamp while
                        // every other field is copied as returned.
                        xml_result += "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(formPathTag + GetPath("data_ver"))) + "</data_version>";
                        xml_result += "</t_control_types>";
                    }
                }

                xml_result += "</get_control_types>";
            }

            // Returns 0 both when the fetch was skipped and when it completed.
            return 0;
        }

        #endregion
        #region 获取控制

        /// <summary>
        /// 获取控制
        /// </summary>
        /// <param name="client_version">原始版本号</param>
        /// <param name="server_version">最新版本号</param>
        /// <param name="xml_result">控制(XML格式)</param>
        /// <param name="error_description">异常及描述</param>
        /// <returns>执行结果</returns>
        public int get_controls(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            // The same GetLocalTime conversion as the other catalog methods; the request is sent
            // only when the server date is later.
            DateTime client_lastdate = this.GetLocalTime(client_version);
            DateTime server_lastdate = this.GetLocalTime(server_version);

            lock (lockObj)
            {
                // Opened before the version check, so an up-to-date client receives an empty
                // get_controls element.
                xml_result += "<get_controls>";

                if (server_lastdate > client_lastdate)
                {
                    if (!KeepConnectOK(out error_description)) return -3;
                    // Request 805 reads the fun_ctl container. Each row has eighteen fields copied
                    // from the reply, plus data_version.
                    msgChl.ReloadRequest("805", "0", "1");

                    // The client's last date is sent under data_ver in the same text form as
                    // requests 803 and 804.
                    msgChl.AddReqArg(GetPath("data_ver"), client_lastdate.ToString("yyyy-MM-dd HH:mm:ss"));

                    if (!msgChl.Do(out error_description)) return -1;

                    int sysCount = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "fun_ctl") + "s");

                    for (int i = 0; i < sysCount; i++)
                    {
                        // Row paths follow the same pattern: the container, a slash, fun_ctl with
                        // the zero-based index, and a trailing slash.
                        string formPathTag = (this.GetPath("message", "data", "fun_ctl") + "s/" + this.GetPath("fun_ctl") + i.ToString() + "/");

                        xml_result += "<t_controls>";
                        xml_result += "<id>" + msgChl.GetReplyArg(formPathTag + GetPath("id")) + "</id>";
                        xml_result += "<guid>" + msgChl.GetReplyArg(formPathTag + GetPath("guid")) + "</guid>";
                        xml_result += "<name>" + msgChl.GetReplyArg(formPathTag + GetPath("name")) + "</name>";
                        xml_result += "<description>" + msgChl.GetReplyArg(formPathTag + GetPath("description")) + "</description>";
                        xml_result += "<keyword>" + msgChl.GetReplyArg(formPathTag + GetPath("keyword")) + "</keyword>";
                        xml_result += "<control_type_id>" + msgChl.GetReplyArg(formPathTag + GetPath("control_type_id")) + "</control_type_id>";
                        xml_result += "<creater_user_id>" + msgChl.GetReplyArg(formPathTag + GetPath("creater_user_id")) + "</creater_user_id>";
                        // create_time is copied as the raw reply text; only data_ver goes through
                        // GetTimeStamp.
                        xml_result += "<create_time>" + msgChl.GetReplyArg(formPathTag + GetPath("create_time")) + "</create_time>";
                        xml_result += "<is_free>" + msgChl.GetReplyArg(formPathTag + GetPath("is_free")) + "</is_free>";
                        xml_result += "<ftp_ip>" + msgChl.GetReplyArg(formPathTag + GetPath("ftp_ip")) + "</ftp_ip>";
                        xml_result += "<ftp_port>" + msgChl.GetReplyArg(formPathTag + GetPath("ftp_port")) + "</ftp_port>";
                        xml_result += "<ftp_username>" + msgChl.GetReplyArg(formPathTag + GetPath("ftp_username")) + "</ftp_username>";
                        xml_result += "<ftp_password>" + msgChl.GetReplyArg(formPathTag + GetPath("ftp_password")) + "</ftp_password>";
                        xml_result += "<ftp_path>" + msgChl.GetReplyArg(formPathTag + GetPath("ftp_path")) + "</ftp_path>";
                        xml_result += "<frequency_of_use>" + msgChl.GetReplyArg(formPathTag + GetPath("frequency_of_use")) + "</frequency_of_use>";
                        xml_result += "<help>" + msgChl.GetReplyArg(formPathTag + GetPath("help")) + "</help>";
                        xml_result += "<sample_url>" + msgChl.GetReplyArg(formPathTag + GetPath("sample_url")) + "</sample_url>";
                        xml_result += "<version>" + msgChl.GetReplyArg(formPathTag + GetPath("version")) + "</version>";
                        // The data_version element is built from data_ver after the GetTimeStamp
                        // conversion, matching the other two catalog methods.
                        xml_result += "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(formPathTag + GetPath("data_ver"))) + "</data_version>";
                        xml_result += "</t_controls>";
                    }
                }

                // Closed on both the skip path and the fetch path, so the returned fragment always
                // has a matching wrapper once this point is reached.
                xml_result += "</get_controls>";
            }
            // Success is always reported as 0 here; failures leave earlier with -3 or -1.
            return 0;
        }

        #endregion
    }
}
