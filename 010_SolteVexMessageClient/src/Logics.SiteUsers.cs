/*
 * Wraps site and site-user requests to the system server for a caller that expects integer status
 * codes and XML text. Each public method logs its call, takes lockObj and checks the connection
 * through KeepConnectOK. It then builds a numbered request on the shared msgChl with arguments
 * placed by GetPath and runs it with Do. The two list methods then walk the reply nodes by index
 * and append one XML record per node to the caller's string. All return 0 on success, -3 when the
 * connection check fails and -1 when Do fails, with error_description set by whichever step
 * stopped the call.
 */
using System;
using System.Diagnostics;
using Shove;
using Shove._IO;
using System.Net.Sockets;
using System.Data.SQLite;
using System.Reflection;

namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        /// <summary>
        /// 获取某用户使用的所有站点
        /// </summary>
        /// <param name="user_id">操作员ID</param>
        /// <param name="xml_result">获取到的记录集(XML格式)</param>
        /// <param name="error_description">处理中发生的异常</param>
        /// <returns>
        /// 返回:0数据获取成功.-1:程序执行出错.-3:还未和系统服务器建立连接</returns>
        public int get_all_sites_using(Int64 user_id, Int64 data_version, ref string xml_result, ref string error_description)
        {
            // The method name comes from reflection at run time, so the debug line always matches
            // the method that wrote it. It is written before the lock is taken, so the call is
            // logged even while another thread holds the channel.
            new Log("Debug").Write(MethodBase.GetCurrentMethod().Name + " called!");
            // msgChl is shared by every method here: the request is set up, sent with Do and its
            // reply read all within this lock, so a second thread cannot reload the request or
            // replace the reply in between. A return from inside the block still releases the
            // lock.
            lock (lockObj)
            {
                // The connection check must come first. When it fails the method returns -3 before
                // any request is built, leaving xml_result untouched and error_description as
                // KeepConnectOK set it.
                bool isConnectOK = this.KeepConnectOK(out error_description);
                if (!isConnectOK)
                    return -3;

                // Request 304 asks for the sites the given user works with; the request is built
                // first, then the user and data version arguments are added to it before Do sends
                // it.
                msgChl.ReloadRequest("304", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                // data_version arrives as a number and is turned into a local DateTime by
                // GetLocalTime, then sent as text in a fixed year-month-day, 24-hour time form;
                // the reply's data_ver goes the other way through GetTimeStamp below.
                DateTime local_time = this.GetLocalTime(data_version);
                msgChl.AddReqArg(GetPath("data_ver"),
                    local_time.ToString("yyyy-MM-dd HH:mm:ss"));

                // Do overwrites error_description. On failure the method returns -1 before
                // anything is appended, so the caller's xml_result keeps exactly what it held
                // before.
                isConnectOK = msgChl.Do(out error_description);
                if (!isConnectOK)
                    return -1;

                // Text is appended with +=, not assigned, so anything the caller already put in
                // xml_result stays in front of this root element; a null string from the caller
                // acts as empty in C# string concatenation.
                xml_result += "<get_all_sites_using>";
                // The number of site nodes under the plural path in the reply sets how many
                // records are written; with zero nodes the result is just the empty root element
                // pair.
                int count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "site") + "s");

                for (int i = 0; i < count; i++)
                {
                    // Each site node is addressed by its index under the plural node: for i = 2
                    // the prefix is the sites path, then "s/", then GetPath("site") followed by 2
                    // and a trailing slash, and each field name from GetPath is appended to that
                    // prefix.
                    string str_path = GetPath("message", "data", "site") +
                                        @"s/" + GetPath("site") + i + @"/";
                    // One v_sites record per node, with fields read in a fixed order. Some output
                    // tags differ from the reply field names (builder_version from builder_ver,
                    // manager_home_address from manager_home_addr, application_id from app_id).
                    // m_expire, m_on and m_style are written as the same fixed values for every
                    // site instead of being read from the reply.
                    xml_result += "<v_sites>"
                                    + "<id>" + msgChl.GetReplyArg(str_path + GetPath("id")) + "</id>"//站点系统编号

                                    + "<name>" + msgChl.GetReplyArg(str_path + GetPath("name")) + "</name>"//站点编码
                                    + "<site_alias>" + msgChl.GetReplyArg(str_path + GetPath("site_alias")) + "</site_alias>"//站点名称
                                    + "<description>" + msgChl.GetReplyArg(str_path + GetPath("description")) + "</description>"//描述

                                    + "<guid>" + msgChl.GetReplyArg(str_path + GetPath("guid")) + "</guid>"//GUID
                                    + "<create_time>" + msgChl.GetReplyArg(str_path + GetPath("create_time")) + "</create_time>"//创建时间

                                    + "<company_name>" + msgChl.GetReplyArg(str_path + GetPath("company_name")) + "</company_name>"//单位名称
                                    + "<trade_type_id>" + msgChl.GetReplyArg(str_path + GetPath("trade_type_id")) + "</trade_type_id>"//行业类型ID
                                    + "<province_id>" + msgChl.GetReplyArg(str_path + GetPath("province_id")) + "</province_id>"//省(直辖市)ID
                                    + "<city_id>" + msgChl.GetReplyArg(str_path + GetPath("city_id")) + "</city_id>"//市(城市)ID
                                    + "<area_id>" + msgChl.GetReplyArg(str_path + GetPath("area_id")) + "</area_id>"//地区ID

                                    + "<domain_name>" + msgChl.GetReplyArg(str_path + GetPath("domain_name")) + "</domain_name>"//绑定域名
                                    + "<ftp_ip>" + msgChl.GetReplyArg(str_path + GetPath("ftp_ip")) + "</ftp_ip>"//暂存服务器IP
                                    + "<ftp_port>" + msgChl.GetReplyArg(str_path + GetPath("ftp_port")) + "</ftp_port>"//暂存服务器端口
                                    + "<ftp_username>" + msgChl.GetReplyArg(str_path + GetPath("ftp_username")) + "</ftp_username>"//暂存服务器用户名
                                    + "<ftp_password>" + msgChl.GetReplyArg(str_path + GetPath("ftp_password")) + "</ftp_password>"//暂存服务器密码
                                    + "<ftp_path>" + msgChl.GetReplyArg(str_path + GetPath("ftp_path")) + "</ftp_path>"//暂存服务器要保存的路径

                                    + "<m_state>" + msgChl.GetReplyArg(str_path + GetPath("m_state")) + "</m_state>"//状态(0未购买,1开通使用中，2关闭中，3关闭服务中，4使用测试中，5测试帐号到期关闭)
                                    + "<m_domain_name>" + msgChl.GetReplyArg(str_path + GetPath("m_domain_name")) + "</m_domain_name>"//购买域名
                                    + "<m_style_range>" + msgChl.GetReplyArg(str_path + GetPath("m_style_range")) + "</m_style_range>"//可使用范围
                                    + "<m_expire>1990-09-17 0:00:00</m_expire>"//软件服务过期时间
                                    + "<m_on>0</m_on>"//已登载(0未登载,1已登载)
                                    + "<m_style>-1</m_style>"//软件服务类型

                                    + "<is_deleted>" + msgChl.GetReplyArg(str_path + GetPath("is_deleted")) + "</is_deleted>"//是否删除
                                    + "<creater_id>" + msgChl.GetReplyArg(str_path + GetPath("creater_id")) + "</creater_id>"//创建者ID

                                    + "<creater_soft_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("creater_soft_owner_id")) + "</creater_soft_owner_id>"//站点创建者:所属软件拥有者ID
                                    + "<creater_soft_user_id>" + msgChl.GetReplyArg(str_path + GetPath("creater_soft_user_id")) + "</creater_soft_user_id>"//站点创建者:所属软件操作员ID
                                    + "<creater_site_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("creater_site_owner_id")) + "</creater_site_owner_id>"//站点创建者:所属站点拥有者ID

                                    + "<owner_id>" + msgChl.GetReplyArg(str_path + GetPath("owner_id")) + "</owner_id>"//预订人ID

                                    + "<builder_version>" + msgChl.GetReplyArg(str_path + GetPath("builder_ver")) + "</builder_version>"//构建站点用的软件条目版本号

                                    + "<owner_soft_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("owner_soft_owner_id")) + "</owner_soft_owner_id>"//操作人:所属软件拥有者ID
                                    + "<owner_soft_user_id>" + msgChl.GetReplyArg(str_path + GetPath("owner_soft_user_id")) + "</owner_soft_user_id>"//操作人:所属软件操作员ID
                                    + "<owner_site_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("owner_site_owner_id")) + "</owner_site_owner_id>"//操作人:所属站点拥有者ID

                                    + "<is_allow_design>" + msgChl.GetReplyArg(str_path + GetPath("is_allow_design")) + "</is_allow_design>"//是否允许设计
                                    + "<is_allow_edit_data>" + msgChl.GetReplyArg(str_path + GetPath("is_allow_edit_data")) + "</is_allow_edit_data>"//是否允许录入数据

                                    + "<telephone>" + msgChl.GetReplyArg(str_path + GetPath("telephone")) + "</telephone>"//固定电话
                                    + "<fax>" + msgChl.GetReplyArg(str_path + GetPath("fax")) + "</fax>"//传真
                                    + "<postcode>" + msgChl.GetReplyArg(str_path + GetPath("postcode")) + "</postcode>"//邮政编码
                                    + "<icp_number>" + msgChl.GetReplyArg(str_path + GetPath("icp_number")) + "</icp_number>"//ICP备案号

                                    + "<manager_name>" + msgChl.GetReplyArg(str_path + GetPath("manager_name")) + "</manager_name>"//管理人姓名
                                    + "<manager_sex>" + msgChl.GetReplyArg(str_path + GetPath("manager_sex")) + "</manager_sex>"//管理人性别
                                    + "<manager_eims_id>" + msgChl.GetReplyArg(str_path + GetPath("manager_eims_id")) + "</manager_eims_id>"//管理人系统帐号
                                    + "<manager_mobile>" + msgChl.GetReplyArg(str_path + GetPath("manager_mobile")) + "</manager_mobile>"//管理人手机号码
                                    + "<manager_phone>" + msgChl.GetReplyArg(str_path + GetPath("manager_phone")) + "</manager_phone>"//管理人固定电话
                                    + "<manager_fax>" + msgChl.GetReplyArg(str_path + GetPath("manager_fax")) + "</manager_fax>"//管理人传真号码
                                    + "<manager_home_address>" + msgChl.GetReplyArg(str_path + GetPath("manager_home_addr")) + "</manager_home_address>"//管理人家庭住址
                                    + "<manager_post_code>" + msgChl.GetReplyArg(str_path + GetPath("manager_post_code")) + "</manager_post_code>"//管理人家庭所在地邮编
                                    + "<manager_email>" + msgChl.GetReplyArg(str_path + GetPath("manager_email")) + "</manager_email>"//管理人e-mail

                                    + "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(str_path + GetPath("data_ver"))) + "</data_version>"//数据版本号
                                    + "<application_id>" + msgChl.GetReplyArg(str_path + GetPath("app_id")) + "</application_id>"//应用软件ID，用于标识应用软件

                                    + "<status>" + msgChl.GetReplyArg(str_path + GetPath("status")) + "</status>"//状态
                                    + "<is_show_on_desk>" + msgChl.GetReplyArg(str_path + GetPath("is_show_on_desk")) + "</is_show_on_desk>"//是否在桌面显示
                                    + "<group_id>" + msgChl.GetReplyArg(str_path + GetPath("group_id")) + "</group_id>"//分组标识
                                    + "<count_password>" + msgChl.GetReplyArg(str_path + GetPath("count_password")) + "</count_password>"//统计密码
                                    + "<source>" + msgChl.GetReplyArg(str_path + GetPath("source")) + "</source>"
                                 + "</v_sites>";
                }

                // The root is closed only after the loop, so the caller receives a single
                // get_all_sites_using element holding all records.
                xml_result += "</get_all_sites_using>";
            }

            // Reached only after Do succeeded; 0 says the reply was read, even when it held no
            // sites.
            return 0;
        }

        /// <summary>
        /// 授权某人使用该站点
        /// </summary>
        /// <param name="site_id">预订的站点编码</param>
        /// <param name="user_id">要预订站点的操作员ID</param>
        /// <param name="is_allow_design">是否允许设计</param>
        /// <param name="is_allow_edit_data">是否允许录入数据</param>
        /// <param name="error_description">处理中发生的异常</param>
        /// <returns>
        /// 返回:0数据获取成功.-1:程序执行出错.-3:还未和系统服务器建立连接</returns>
        public int add_site_user(Int64 operator_id, Int64 site_id, Int64 user_id, bool is_allow_design,
            bool is_allow_edit_data, ref string error_description)
        {
            new Log("Debug").Write(MethodBase.GetCurrentMethod().Name + " called!");
            lock (lockObj)
            {
                bool isConnectOK = this.KeepConnectOK(out error_description);
                if (!isConnectOK)
                    return -3;

                // Request 307 grants the user access to the site, carrying the two permission
                // flags below.
                msgChl.ReloadRequest("307", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                // Flags go over the wire as text, "1" for true and "0" for false.
                string str_is_allow_design = is_allow_design == true ? "1" : "0";
                msgChl.AddReqArg(GetPath("is_allow_design"), str_is_allow_design);

                string str_is_allow_edit_data = is_allow_edit_data == true ? "1" : "0";
                // The edit permission is sent under the argument name is_allow_edit, the same name
                // get_all_users_by_site_using reads back into its is_allow_edit_data tag.
                msgChl.AddReqArg(GetPath("is_allow_edit"), str_is_allow_edit_data);

                // Nothing is read from the reply: the outcome of Do alone decides between -1 and
                // 0.
                isConnectOK = msgChl.Do(out error_description);
                if (!isConnectOK)
                    return -1;
            }

            return 0;
        }

        /// <summary>
        /// 从站点中删除某操作员
        /// </summary>
        /// <param name="optioner_id">执行操作的操作员ID</param>
        /// <param name="user_id">要删除的操作员ID</param>
        /// <param name="site_id">站点编码</param>
        /// <param name="error_description">处理中发生的异常</param>
        /// <returns>
        /// 返回:0数据获取成功.-1:程序执行出错.-3:还未和系统服务器建立连接</returns>
        public int remove_site_user(Int64 optioner_id, Int64 site_id, Int64 user_id, ref string error_description)
        {
            new Log("Debug").Write(MethodBase.GetCurrentMethod().Name + " called!");
            lock (lockObj)
            {
                bool isConnectOK = this.KeepConnectOK(out error_description);
                if (!isConnectOK)
                    return -3;

                // Request 308 removes the user from the site; unlike 307, the acting operator is
                // sent as well, under optioner_id.
                msgChl.ReloadRequest("308", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("optioner_id"), optioner_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());

                // As with the grant, only the outcome of Do matters; the reply body is not
                // examined.
                isConnectOK = msgChl.Do(out error_description);
                if (!isConnectOK)
                    return -1;
            }

            return 0;
        }
        /// <summary>
        /// 获取站点授权使用的人员信息
        /// </summary>
        /// <param name="operator_id">操作员ID</param>
        /// <param name="site_id">要查询的站点</param>
        /// <param name="xml_result">获取到的记录集(XML格式)</param>
        /// <param name="error_description">处理中发生的异常</param>
        /// <returns>
        /// 返回:0数据获取成功.-1:程序执行出错.-3:还未和系统服务器建立连接</returns>
        public int get_all_users_by_site_using(Int64 operator_id, Int64 site_id, ref string xml_result, ref string error_description)
        {
            new Log("Debug").Write(MethodBase.GetCurrentMethod().Name + " called!");
            lock (lockObj)
            {
                bool isConnectOK = this.KeepConnectOK(out error_description);
                if (!isConnectOK)
                    return -3;

                // Request 305 lists a site's users. operator_id is sent as user_id, so here it
                // names the one asking.
                msgChl.ReloadRequest("305", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), operator_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());

                isConnectOK = msgChl.Do(out error_description);
                if (!isConnectOK)
                    return -1;

                // As in the site list, the wrapper is appended to the caller's string rather than
                // replacing it; the root is named DocumentElement and each record
                // v_site_user_id_list.
                xml_result += "<DocumentElement>";
                // The node count comes from the plural user path, read the same way as the site
                // count in get_all_sites_using; zero nodes give an empty DocumentElement.
                int count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "user") + "s");

                for (int i = 0; i < count; i++)
                {
                    // The per-user prefix is built like the site one: the plural users path, "s/",
                    // GetPath("user"), the index and a slash.
                    string str_path = GetPath("message", "data", "user") +
                                        @"s/" + GetPath("user") + i + @"/";
                    string id = msgChl.GetReplyArg(str_path + GetPath("id"));
                    // Nodes without an id are skipped, so fewer records than count can be written;
                    // for three nodes where the second has an empty id, only two records appear.
                    if (string.IsNullOrEmpty(id))
                        continue;

                    // Field tags match the reply names except is_allow_edit_data, which is read
                    // from the is_allow_edit field sent by add_site_user.
                    xml_result += "<v_site_user_id_list>"
                                   + "<id>" + id + "</id>"
                                   + "<name>" + msgChl.GetReplyArg(str_path + GetPath("name")) + "</name>"
                                   + "<reality_name>" + msgChl.GetReplyArg(str_path + GetPath("reality_name")) + "</reality_name>"
                                   + "<register_time>" + msgChl.GetReplyArg(str_path + GetPath("register_time")) + "</register_time>"
                                   + "<is_allow_login>" + msgChl.GetReplyArg(str_path + GetPath("is_allow_login")) + "</is_allow_login>"
                                   + "<login_count>" + msgChl.GetReplyArg(str_path + GetPath("login_count")) + "</login_count>"
                                   + "<last_login_time>" + msgChl.GetReplyArg(str_path + GetPath("last_login_time")) + "</last_login_time>"
                                   + "<last_login_ip>" + msgChl.GetReplyArg(str_path + GetPath("last_login_ip")) + "</last_login_ip>"
                                   + "<is_online>" + msgChl.GetReplyArg(str_path + GetPath("is_online")) + "</is_online>"
                                   + "<is_actived>" + msgChl.GetReplyArg(str_path + GetPath("is_actived")) + "</is_actived>"
                                   + "<default_identity>" + msgChl.GetReplyArg(str_path + GetPath("default_identity")) + "</default_identity>"
                                   + "<soft_type>" + msgChl.GetReplyArg(str_path + GetPath("soft_type")) + "</soft_type>"
                                   + "<soft_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("soft_owner_id")) + "</soft_owner_id>"
                                   + "<soft_user_id>" + msgChl.GetReplyArg(str_path + GetPath("soft_user_id")) + "</soft_user_id>"
                                   + "<site_owner_id>" + msgChl.GetReplyArg(str_path + GetPath("site_owner_id")) + "</site_owner_id>"
                                   + "<company_name>" + msgChl.GetReplyArg(str_path + GetPath("company_name")) + "</company_name>"
                                   + "<email>" + msgChl.GetReplyArg(str_path + GetPath("email")) + "</email>"
                                   + "<telephone>" + msgChl.GetReplyArg(str_path + GetPath("telephone")) + "</telephone>"
                                   + "<mobile>" + msgChl.GetReplyArg(str_path + GetPath("mobile")) + "</mobile>"
                                   + "<id_card_number>" + msgChl.GetReplyArg(str_path + GetPath("id_card_number")) + "</id_card_number>"
                                   + "<address>" + msgChl.GetReplyArg(str_path + GetPath("address")) + "</address>"
                                   + "<postcode>" + msgChl.GetReplyArg(str_path + GetPath("postcode")) + "</postcode>"
                                   + "<is_allow_design>" + msgChl.GetReplyArg(str_path + GetPath("is_allow_design")) + "</is_allow_design>"
                                   + "<is_allow_edit_data>" + msgChl.GetReplyArg(str_path + GetPath("is_allow_edit")) + "</is_allow_edit_data>"
                                   + "<group_id>" + msgChl.GetReplyArg(str_path + GetPath("group_id")) + "</group_id>"
                                   + "<group_name>" + msgChl.GetReplyArg(str_path + GetPath("group_name")) + "</group_name>"
                                 + "</v_site_user_id_list>";
                }

                // Closed after the loop, even when every node was skipped, so the result is always
                // a complete DocumentElement once Do has succeeded.
                xml_result += "</DocumentElement>";
            }

            return 0;
        }

        /// <summary>
        /// 转让站点拥有权
        /// </summary>
        /// <param name="site_id">站点编码</param>
        /// <param name="old_owner_id">之前的站点拥有者</param>
        /// <param name="new_owner_id">新的站点拥有者</param>
        /// <param name="error_description">处理中发生的异常</param>
        /// <returns>
        /// 返回:0站点转让成功.-1:程序执行出错.-3:还未和系统服务器建立连接</returns>
        public int transfer_site_owner(Int64 operator_id, Int64 site_id, Int64 old_owner_id, Int64 new_owner_id, ref string error_description)
        {
            new Log("Debug").Write(MethodBase.GetCurrentMethod().Name + " called!");
            // ret is never changed below, so a successful call returns 0 like the other methods.
            int ret = 0;
            lock (lockObj)
            {
                // Same order as the other methods: a failed connection check returns -3 before
                // request 306 is built.
                bool isConnectOK = this.KeepConnectOK(out error_description);
                if (!isConnectOK)
                    return -3;

                // Request 306 moves site ownership. Both the old and new owner IDs are sent
                // alongside the requester's operator_id.
                msgChl.ReloadRequest("306", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), operator_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("old_owner_id"), old_owner_id.ToString());
                msgChl.AddReqArg(GetPath("new_owner_id"), new_owner_id.ToString());

                // Only the outcome of Do is checked; no reply field is read, so 0 reports only
                // that Do raised no failure.
                isConnectOK = msgChl.Do(out error_description);
                if (!isConnectOK)
                    return -1;
            }

            return ret;
        }
    }
}
