/*
 * Wraps server calls for region data, app queries, payment records and site groups on the shared
 * msgChl channel, and turns each reply into XML text or plain values. Every networked method runs
 * the same sequence under lockObj: KeepConnectOK, ReloadRequest with an operation code, AddReqArg
 * for each input, Do, then reading msgChl.msgReply at paths built with GetPath. Return codes match
 * across the file: 0 on success, -3 when KeepConnectOK fails, -1 when Do fails or the method is
 * not enabled, and -4 when a returned group id will not parse. List results are appended to the
 * caller's xml_result string, one element per child node of the reply list.
 */
namespace SolteVex.MessageClient
{
    using Microsoft.Win32;
    using Shove;
    using static Shove._Convert;
    using Shove._Security;
    using System;
    using System.Data.Common;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Web.Services.Protocols;
    using System.Windows.Forms;

    public partial class Logics
    {
        //----------------------------------------------------
        // 地域服务.
        //----------------------------------------------------

        #region get_provinces : 获得换成了地区的省份.

        /// <summary>
        /// 获得换成了地区的省份.
        /// [send]
        /// message:
        /// data:
        /// data_ver
        /// [recv]
        /// message:
        /// data:
        /// provinces:
        /// province:
        /// id
        /// name
        /// data_ver
        /// </summary>
        public int get_provinces(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            // GetLocalTime turns both version numbers into DateTime values so they can be compared
            // directly. The client value is also the one sent to the server.
            DateTime client_time = GetLocalTime(client_version);
            DateTime server_time = GetLocalTime(server_version);

            // The request is built in steps on the shared msgChl and its reply is read afterwards.
            // Holding lockObj for the whole sequence keeps these steps from interleaving with any
            // other call that takes the same lock.
            lock (lockObj)
            {
                // The wrapper element is appended whether or not a request is made. When no fetch
                // happens, the caller gets an empty get_provinces element and the return value 0.
                xml_result += "<get_provinces>";
                // A fetch happens only when the server version is strictly newer. With equal
                // versions, or a client version ahead of the server's, nothing is sent, the
                // connection is not checked, and the result is 0.
                if (server_time > client_time)
                {
                    // The connection is checked only when a fetch is needed. Returning from inside
                    // the lock still releases it, because the lock statement exits through a
                    // finally block. error_description holds whatever KeepConnectOK wrote.
                    if (!KeepConnectOK(out error_description)) return -3;

                    #region do

                    msgChl.ReloadRequest("806", "0", "1");
                    // The client version is sent as text in year-month-day hour:minute:second
                    // form, using a 24-hour clock.
                    msgChl.AddReqArg(GetPath("data_ver"), client_time.ToString("yyyy-MM-dd HH:mm:ss"));
                    // On failure, error_description carries the channel's text and the method
                    // returns -1 without reading any reply.
                    if (!msgChl.Do(out error_description)) return -1;

                    mcMessage msg = msgChl.msgReply;

                    // The list node's path is the item path with "s" appended to it. The number of
                    // children under that node sets how many rows are read, so zero children
                    // leaves only the wrapper element.
                    int provinces_name_nodes_count = msg.GetChildNodeCount(GetPath("message", "data", "province") + "s");
                    for (int province_index = 0; province_index < provinces_name_nodes_count; province_index++)
                    {
                        // Each row is addressed by appending the zero-based index directly after
                        // the single-item path, followed by a slash. Row 2 is therefore that path
                        // with 2/ added, and its fields are read beneath it.
                        string provinces_path = GetPath("message", "data", "province") + "s/" + GetPath("province") + province_index + "/";
                        // Each row's data_ver is passed through GetTimeStamp before it is written,
                        // so callers get it back in the same numeric form as the version arguments
                        // they passed in.
                        xml_result += @"<t_provinces>" +
                                           "<id>" + msgChl.GetReplyArg(provinces_path + GetPath("id")) + "</id>" +
                                           "<name>" + msgChl.GetReplyArg(provinces_path + GetPath("name")) + "</name>" +
                                           "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(provinces_path + GetPath("data_ver"))) + "</data_version>" +
                                       "</t_provinces>";
                    }

                    #endregion
                }
                xml_result += "</get_provinces>";
            }
            // 0 covers both a completed fetch and the case where the client was already current.
            return 0;
        }

        #endregion


        #region get_citys : 获得换成了地区的城市.

        /// <summary>
        /// 获得换成了地区的城市.
        /// [send]
        /// message:data:data_ver
        /// [recv]
        /// message:
        /// data:
        /// citys:
        /// city:
        /// id
        /// province_id
        /// name
        /// data_ver
        /// </summary>
        public int get_citys(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            // Same version comparison as get_provinces: equal or newer client versions skip the
            // request and the connection check.
            DateTime client_time = GetLocalTime(client_version);
            DateTime server_time = GetLocalTime(server_version);

            lock (lockObj)
            {
                xml_result += "<get_citys>";
                // A fetch is made only when the server version is strictly newer than the client
                // version.
                if (server_time > client_time)
                {
                    if (!KeepConnectOK(out error_description)) return -3;

                    #region do

                    // Operation code "807" selects the city list. The request carries the same
                    // data_ver argument as the province request.
                    msgChl.ReloadRequest("807", "0", "1");
                    msgChl.AddReqArg(GetPath("data_ver"), client_time.ToString("yyyy-MM-dd HH:mm:ss"));

                    if (!msgChl.Do(out error_description)) return -1;

                    mcMessage msg = msgChl.msgReply;

                    // The loop variables carry province names, but they count and read the city
                    // list built from the "city" path plus "s".
                    int provinces_name_nodes_count = msg.GetChildNodeCount(GetPath("message", "data", "city") + "s");
                    for (int province_index = 0; province_index < provinces_name_nodes_count; province_index++)
                    {
                        string provinces_path = GetPath("message", "data", "city") + "s/" + GetPath("city") + province_index + "/";
                        // Each city row also carries province_id, copied as text from the reply.
                        // data_ver is converted through GetTimeStamp, as in get_provinces.
                        xml_result += @"<t_citys>" +
                                           "<id>" + msgChl.GetReplyArg(provinces_path + GetPath("id")) + "</id>" +
                                           "<province_id>" + msgChl.GetReplyArg(provinces_path + GetPath("province_id")) + "</province_id>" +
                                           "<name>" + msgChl.GetReplyArg(provinces_path + GetPath("name")) + "</name>" +
                                           "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(provinces_path + GetPath("data_ver"))) + "</data_version>" +
                                       "</t_citys>";
                    }

                    #endregion
                }
                xml_result += "</get_citys>";
            }
            return 0;
        }

        #endregion


        #region get_areas : 获得换成了地区的区域.

        /// <summary>
        /// 获得换成了地区的区域.
        /// [send]
        /// message:data:data_ver
        /// [recv]
        /// message:
        /// data:
        /// areas:
        /// area:
        /// id
        /// city_id
        /// name
        /// data_ver
        /// </summary>
        public int get_areas(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            // Same version gate as the other two region methods. The area list is fetched only
            // when the server is ahead of the client.
            DateTime client_time = GetLocalTime(client_version);
            DateTime server_time = GetLocalTime(server_version);

            lock (lockObj)
            {
                xml_result += "<get_areas>";
                if (server_time > client_time)
                {
                    if (!KeepConnectOK(out error_description)) return -3;

                    #region do

                    // Operation code "808" selects the area list, again filtered by the client's
                    // data_ver text.
                    msgChl.ReloadRequest("808", "0", "1");
                    msgChl.AddReqArg(GetPath("data_ver"), client_time.ToString("yyyy-MM-dd HH:mm:ss"));

                    if (!msgChl.Do(out error_description)) return -1;

                    mcMessage msg = msgChl.msgReply;

                    // Rows are counted under the "area" path plus "s", using the same indexing
                    // scheme as the province and city lists.
                    int provinces_name_nodes_count = msg.GetChildNodeCount(GetPath("message", "data", "area") + "s");
                    for (int province_index = 0; province_index < provinces_name_nodes_count; province_index++)
                    {
                        string provinces_path = GetPath("message", "data", "area") + "s/" + GetPath("area") + province_index + "/";
                        // Each area row carries the city_id copied from the reply alongside id,
                        // name and the converted data_version.
                        xml_result += @"<t_areas>" +
                                           "<id>" + msgChl.GetReplyArg(provinces_path + GetPath("id")) + "</id>" +
                                           "<city_id>" + msgChl.GetReplyArg(provinces_path + GetPath("city_id")) + "</city_id>" +
                                           "<name>" + msgChl.GetReplyArg(provinces_path + GetPath("name")) + "</name>" +
                                           "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(provinces_path + GetPath("data_ver"))) + "</data_version>" +
                                       "</t_areas>";
                    }

                    #endregion
                }
                xml_result += "</get_areas>";
            }
            return 0;
        }
        #endregion


        //----------------------------------------------------
        // 应用系统服务.
        //----------------------------------------------------


        #region update_get_controls_frequency_of_use

        public int update_get_controls_frequency_of_use(
            string models_frequency_of_use,
            string controls_frequency_of_use,
            string usercontrols_frequency_of_use,
            ref string xml_result,
            ref string error_description)
        {
            // Returns -1 without contacting the server. error_description becomes the method name
            // followed by a fixed notice, and xml_result is left as the caller passed it.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        #endregion

        #region get_applicatoin_user

        /// <summary>
        /// Requests the app list for user_id and writes one t_app_private_user_id_list row per
        /// returned app, each holding only app_id, inside a DocumentElement wrapper.
        /// </summary>
        public int get_applicatoin_user(long user_id, ref string xml_result, ref string error_description)
        {
            int result = 0;

            lock (lockObj)
            {
                // Unlike the region methods, the connection is always checked first. Its failure
                // returns -3 before anything is appended to xml_result.
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "612" takes only user_id, sent as its decimal text.
                msgChl.ReloadRequest("612", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());

                if (!msgChl.Do(out error_description)) return -1;

                mcMessage msg = msgChl.msgReply;

                int applications_count = msg.GetChildNodeCount(GetPath("message", "data", "app") + "s");
                // The DocumentElement wrapper is added only after Do succeeds, so -3 and -1
                // returns leave xml_result as the caller passed it.
                xml_result += "<DocumentElement>";
                for (int application_index = 0; application_index < applications_count; application_index++)
                {
                    string path_applications = GetPath("message", "data", "app") + "s/" + GetPath("app") + application_index + "/";
                    xml_result += "<t_app_private_user_id_list>";
                    // This method reads the value with msg.GetNodeValue at index 0, while most
                    // other list readers in this file use msgChl.GetReplyArg.
                    xml_result += "<app_id>" + msg.GetNodeValue(path_applications + GetPath("app_id"), 0) + "</app_id>";
                    xml_result += "</t_app_private_user_id_list>";
                }
                xml_result += "</DocumentElement>";

                #endregion
            }

            // result is never changed, so a completed request always returns 0.
            return result;
        }

        #endregion

        #region application_vote

        public int application_vote(
            long user_id,
            long application_id,
            short vote,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice, and sends nothing.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region try_release_application

        public int try_release_application(
            long user_id,
            string name,
            int application_type_id,
            int trade_type_id,
            int trade_type_detail_id,
            string brief_description,
            string description,
            string features,
            string fees,
            string version,
            float price,
            string price_unit,
            string icon,
            string company_name,
            string telephone,
            string email,
            string fax,
            string interfaces,
            string application_url,
            string receive_url,
            int is_private,
            int is_auto_install,
            int url_target_new,
            string guid,
            string app_user_list,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice, and sends nothing.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";

            return -1;
        }
        #endregion

        #region get_try_release_applications

        /// <summary>
        /// 获得某个用户发布的自定义产品信息列表.
        /// </summary>
        public int get_try_release_applications(
            long user_id,
            ref string xml_result,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice. xml_result is not touched.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region create_user_pay_sequence

        /// <summary>
        /// 获得充值序列号.
        /// </summary>
        public int create_user_pay_sequence(
            double pay_money,
            ref string sequence_id,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice. sequence_id keeps the caller's
            // value.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region get_user_pay_sequence

        /// <summary>
        /// 获得充值序列.
        /// </summary>
        public int get_user_pay_sequence(
            string sequence_id,
            ref string pay_money,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice. pay_money keeps the caller's
            // value.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region get_user_pay_details

        /// <summary>
        /// 获得某个用户的消费详情.
        /// [send]
        /// message:
        /// data:
        /// user_id
        /// start
        /// get_count
        /// [recv]
        /// message:
        /// data:
        /// pays:
        /// pay:
        /// pay_id
        /// order_no
        /// app_id
        /// pay_time
        /// out_amount
        /// in_amount
        /// pay_type
        /// balance
        /// order_title
        /// description
        /// status
        /// all_count
        /// </summary>
        public int get_user_pay_details(
            long user_id,
            long start,
            long get_count,
            ref string xml_result,
            ref string error_description)
        {

            // Takes the shared lock for the whole request-and-read sequence on msgChl, like the
            // other networked methods.
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "702" fetches one page of payment records. start and get_count go
                // to the server as decimal text with no range check here.
                msgChl.ReloadRequest("702", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("start"), start.ToString());
                msgChl.AddReqArg(GetPath("get_count"), get_count.ToString());
                if (!msgChl.Do(out error_description))
                {
                    return -1;
                }

                mcMessage msg = msgChl.msgReply;


                // Each pay node under the "pay" path plus "s" becomes one row, so an empty page
                // yields an empty DocumentElement.
                int pays_count = msg.GetChildNodeCount(GetPath("message", "data", "pay") + "s");
                xml_result += "<DocumentElement>";
                for (int pay_index = 0; pay_index < pays_count; pay_index++)
                {
                    string path_applications = GetPath("message", "data", "pay") + "s/" + GetPath("pay") + pay_index + "/";
                    // The reply's app_id is written out as application_id. all_count is read from
                    // inside each pay node, so every row carries its own copy of that value.
                    xml_result += "<t_user_pay_details>" +
                                      "<pay_id>" + msgChl.GetReplyArg(path_applications + GetPath("pay_id")) + "</pay_id>" +
                                      "<order_no>" + msgChl.GetReplyArg(path_applications + GetPath("order_no")) + "</order_no>" +
                                      "<application_id>" + msgChl.GetReplyArg(path_applications + GetPath("app_id")) + "</application_id>" +
                                      "<pay_time>" + msgChl.GetReplyArg(path_applications + GetPath("pay_time")) + "</pay_time>" +
                                      "<out_amount>" + msgChl.GetReplyArg(path_applications + GetPath("out_amount")) + "</out_amount>" +
                                      "<in_amount>" + msgChl.GetReplyArg(path_applications + GetPath("in_amount")) + "</in_amount>" +
                                      "<pay_type>" + msgChl.GetReplyArg(path_applications + GetPath("pay_type")) + "</pay_type>" +
                                      "<balance>" + msgChl.GetReplyArg(path_applications + GetPath("balance")) + "</balance>" +
                                      "<order_title>" + msgChl.GetReplyArg(path_applications + GetPath("order_title")) + "</order_title>" +
                                      "<description>" + msgChl.GetReplyArg(path_applications + GetPath("description")) + "</description>" +
                                      "<status>" + msgChl.GetReplyArg(path_applications + GetPath("status")) + "</status>" +
                                      "<all_count>" + msgChl.GetReplyArg(path_applications + GetPath("all_count")) + "</all_count>" +
                                  "</t_user_pay_details>";
                }
                xml_result += "</DocumentElement>";

                #endregion

            }
            return 0;
        }
        #endregion


        #region check_user_is_apps_user

        /// <summary>
        /// 检查某个用户是否为应用的用户.
        /// [send]
        /// message:data:
        /// user_id
        /// app_id
        /// [recv]
        /// message:data:
        /// result
        /// </summary>
        public int check_user_is_apps_user(long application_id, long user_id, ref bool return_is_user, ref string error_description)
        {
            // result is never changed afterwards, so a completed check always returns 0, and the
            // answer travels in return_is_user.
            int result = 0;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "633" receives user_id and app_id. The parameter order here is
                // application_id first, which differs from the order the arguments are added.
                msgChl.ReloadRequest("633", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("app_id"), application_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;

                mcMessage msg = msgChl.msgReply;

                // The answer is a single node read at index 0.
                string return_str = msg.GetNodeValue(GetPath("message", "data", "result"), 0);

                // Only the exact text "1" yields true. Anything else, including an empty value,
                // yields false. On -3 or -1 returns this line is never reached, so return_is_user
                // keeps the caller's value.
                return_is_user = return_str == "1" ? true : false;

                #endregion
            }
            // result is never changed, so a completed request always returns 0.
            return result;
        }

        #endregion


        #region execute_sql

        /// <summary>
        /// 查询数据库.
        /// </summary>
        public int execute_sql(string cmd, ref string error_description)
        {
            cmd = Encrypt.EncryptSES(cmd, sesKey, "GB2312");
            cmd += Encrypt.MD5(cmd + sesKey, "GB2312");
            // Whatever cmd holds after the lines above, the method reports the method name plus a
            // fixed notice and returns -1 without contacting the server.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region execute_sql_with_query

        /// <summary>
        /// 查询数据库.
        /// </summary>
        public int execute_sql_with_query(string cmd, ref string xml_result, ref string error_description)
        {
            cmd = Encrypt.EncryptSES(cmd, sesKey, "GB2312");
            cmd += Encrypt.MD5(cmd + sesKey, "GB2312");
            // Same as execute_sql: returns -1 with the method name plus a fixed notice, and
            // xml_result is left unchanged.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion

        #region create_group_by_userid_and_site_id

        /// <summary>
        /// Creates a group under site_id for user_id and returns the server-assigned id through
        /// group_id.
        /// </summary>
        public int create_group_by_userid_and_siteid(
            long user_id,
            long site_id,
            string site_group_name,
            string site_gropu_description,
            ref long group_id,
            ref string error_description)
        {
            int returnint = 0;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }
                #region do

                // Operation code "408" creates the group. The description parameter is sent under
                // the request name site_group_desc.
                msgChl.ReloadRequest("408", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("site_group_name"), site_group_name);
                msgChl.AddReqArg(GetPath("site_group_desc"), site_gropu_description);
                if (!msgChl.Do(out error_description)) return -1;
                mcMessage msg = msgChl.msgReply;
                // The new id comes back as text at message/data/group_id, read at index 0.
                string str_groupid = msg.GetNodeValue(GetPath("message", "data", "group_id"), 0);
                // long.TryParse sets group_id to 0 when it fails. For example, "12" gives group_id
                // 12 and a return of 0, while empty or non-numeric text gives 0 and a return of -4
                // with a fixed error message.
                if (!long.TryParse(str_groupid, out group_id))
                {
                    error_description = "服务端返回的参数错误"; return -4;
                }

                #endregion
            }
            return returnint;
        }
        #endregion

        #region delete_group_by_group_id
        /// <summary>
        /// 根据组id删除组信息.
        /// [send]
        /// message:data:group_id optioner_id
        /// [recv]
        /// messge:
        /// </summary>
        public int delete_group_by_group_id(
            long optioner_id,
            long group_id,
            ref string error_description)
        {
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }
                #region do

                // Operation code "401" deletes a group. No reply field is read, so success means
                // only that Do returned true.
                msgChl.ReloadRequest("401", "0", "1");
                msgChl.AddReqArg(GetPath("group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("optioner_id"), optioner_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;

                #endregion
            }

            return returnint;
        }
        #endregion

        #region get_all_group_by_site_id
        /// <summary>
        /// 得到某个工作站下的所有的组信息.
        /// [send]
        /// message:data:site_id
        /// [recv]
        /// message:
        /// data:
        /// groups:
        /// group:
        /// id
        /// name
        /// menber_counts
        /// site_id
        /// description
        /// user_id
        /// create_date
        /// site_name
        /// </summary>
        public int get_all_group_by_site_id(
            long site_id,
            ref string xml_result,
            ref string error_description)
        {
            // returnint stays 0, so any path that gets past Do returns 0.
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }


                #region do

                // Operation code "402" lists every group for site_id.
                msgChl.ReloadRequest("402", "0", "1");
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;

                mcMessage msg = msgChl.msgReply;


                // Each child of the "group" path plus "s" becomes one t_site_group row inside
                // DocumentElement.
                int groups_count = msg.GetChildNodeCount(GetPath("message", "data", "group") + "s");
                xml_result += "<DocumentElement>";
                for (int group_index = 0; group_index < groups_count; group_index++)
                {
                    string path_applications = GetPath("message", "data", "group") + "s/" + GetPath("group") + group_index + "/";
                    // Fields are read through msgChl.msgReply at index 0, not through the local
                    // msg or GetReplyArg. Element names such as menber_counts match the reply
                    // field names exactly.
                    xml_result += "<t_site_group>" +
                                      "<id>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("id"), 0) + "</id>" +
                                      "<name>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("name"), 0) + "</name>" +
                                      "<menber_counts>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("menber_counts"), 0) + "</menber_counts>" +
                                      "<site_id>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("site_id"), 0) + "</site_id>" +
                                      "<description>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("description"), 0) + "</description>" +
                                      "<user_id>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("user_id"), 0) + "</user_id>" +
                                      "<create_date>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("create_date"), 0) + "</create_date>" +
                                      "<site_name>" + msgChl.msgReply.GetNodeValue(path_applications + GetPath("site_name"), 0) + "</site_name>" +
                                  "</t_site_group>";
                }
                xml_result += "</DocumentElement>";

                #endregion
            }

            return returnint;
        }
        #endregion

        #region add_group_in_applcaiton_instance
        /// <summary>
        /// 将组加到工作流程实例中.
        /// [send]
        /// message:data:group_id optioner_id site_id
        /// [recv]
        /// messge:
        /// </summary>
        public int add_group_in_application_instances(
            long group_id,
            long site_id,
            long optioner_id,
            ref string error_description)
        {
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "403". Arguments are added in the order group, operator, site,
                // which differs from the method's parameter order. Only the reply's success is
                // checked.
                msgChl.ReloadRequest("403", "0", "1");
                msgChl.AddReqArg(GetPath("group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("optioner_id"), optioner_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;
                #endregion
            }

            return returnint;
        }
        #endregion

        #region edit_group_information_by_group_id
        /// <summary>
        /// 编辑组信息.
        /// [send]
        /// messge:data:user_id group_id desc group_name
        /// [recv]
        /// messge:
        /// </summary>
        public int edit_group_information_by_group_id(
            long group_id,
            long user_id,
            string group_name,
            string description,
            ref string error_description)
        {
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "404" updates a group. The description is sent under desc and the
                // new name under group_name, and no reply field is read.
                msgChl.ReloadRequest("404", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("desc"), description);
                msgChl.AddReqArg(GetPath("group_name"), group_name);
                if (!msgChl.Do(out error_description)) return -1;


                #endregion
            }


            return returnint;
        }
        #endregion

        #region add_user_in_site_group
        /// <summary>
        /// 增加用户到组.
        /// [send]
        /// message:data:group_id optioner_id site_id user_id
        /// [recv]
        /// messge:
        /// </summary>
        public int add_user_in_site_group(
            long site_id,
            long optioner_id,
            long user_id,
            long group_id,
            ref string error_description)
        {
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }


                #region do

                // Operation code "405" adds user_id to the group. optioner_id identifies the user
                // performing the change, and only Do's success is checked.
                msgChl.ReloadRequest("405", "0", "1");
                msgChl.AddReqArg(GetPath("group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("optioner_id"), optioner_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;

                #endregion
            }
            return returnint;
        }
        #endregion

        #region delete_user_in_site_group
        /// <summary>
        /// 从组中删除用户.
        /// [send]
        /// message:data:group_id optioner_id site_id user_id
        /// [recv]
        /// messge:
        /// </summary>
        public int delete_user_in_site_group(
            long group_id, //组id
            long option_user_id,//操作用户id
            long delete_user_id,//被删除用户id
            long site_id,//工作站
            ref string error_description)
        {
            int returnint = 0;

            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                #region do

                // Operation code "406". option_user_id goes out as optioner_id and delete_user_id
                // as user_id, matching the field names used by add_user_in_site_group.
                msgChl.ReloadRequest("406", "0", "1");
                msgChl.AddReqArg(GetPath("group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("optioner_id"), option_user_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("user_id"), delete_user_id.ToString());
                if (!msgChl.Do(out error_description)) return -1;

                #endregion
            }
            return returnint;
        }
        #endregion

        #region get_group_menber_by_site_or_group
        /// <summary>
        /// 获取组成员.
        /// </summary>
        public int get_group_menber_by_site_or_group(
            short get_data_type, //1站群路 2组
            long user_id,
            ref string xml_result,
            ref string error_description)
        {
            // Returns -1 with the method name plus a fixed notice for either get_data_type value,
            // and sends nothing.
            error_description = MethodBase.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }
        #endregion
    }
}
