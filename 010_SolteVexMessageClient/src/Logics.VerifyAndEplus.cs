/*
 * Wraps remote operations for applications, users, notices, phone and email verification and eplus
 * sites. Each operation is a method that returns a status code. A working method takes `lockObj`,
 * checks the connection with `KeepConnectOK`, reloads a request on the shared `msgChl` channel and
 * adds arguments. It then calls `Do` and reads reply values with `GetReplyArg`, often building an
 * XML string from them. Connection failure gives -3, a failed `Do` gives -1, and success gives 0
 * unless the method computes another value. Several methods only set `error_description` to their
 * own name plus a not-enabled message and return -1, so the code alone does not tell them apart
 * from a failed `Do`.
 */
using System;
using System.Web;
using System.Reflection;
using Shove;
using System.Web.Services;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// 提供EIMS3的所有逻辑操作
    /// </summary>
    public partial class Logics
    {
        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int get_apps_information_by_id(long app_id, ref string xml_result, ref string error_description)
        {
            // The status stays 0 on success; only the early returns inside the lock produce the
            // negative codes listed in the returns comment.
            int iRet = 0;

            // Request and reply both live on the one `msgChl` object, so the lock keeps another
            // thread from reloading the request between `Do` and the `GetReplyArg` reads below.
            // The early returns inside still release the lock, because a lock statement exits
            // through its own finally.
            lock (lockObj)
            {
                string rootPath;
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                // The channel must connect before the request is reloaded, and arguments are added
                // only after the reload. Reply values are read only after `Do` reports success.
                msgChl.ReloadRequest("615", "0", "1");
                msgChl.AddReqArg(GetPath("app_id"), app_id.ToString());

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                // The text is appended to whatever the caller passed in `xml_result` rather than
                // replacing it, so a caller that reuses one string gets results one after another.
                xml_result += "<DocumentElement>";

                // The reply path of the app node is built once with a trailing slash and then
                // prefixed to each field path below.
                rootPath = GetPath("message", "data", "app") + "/";
                xml_result += "<t_applications>";
                xml_result += "<id>" + msgChl.GetReplyArg(rootPath + GetPath("id")) + "</id>";
                xml_result += "<name>" + msgChl.GetReplyArg(rootPath + GetPath("name")) + "</name>";
                xml_result += "<user_id>" + msgChl.GetReplyArg(rootPath + GetPath("user_id")) + "</user_id>";
                xml_result += "<description>" + msgChl.GetReplyArg(rootPath + GetPath("description")) + "</description>";
                xml_result += "<company_name>" + msgChl.GetReplyArg(rootPath + GetPath("company_name")) + "</company_name>";
                xml_result += "<price>" + msgChl.GetReplyArg(rootPath + GetPath("price")) + "</price>";
                xml_result += "<price_unit>" + msgChl.GetReplyArg(rootPath + GetPath("price_unit")) + "</price_unit>";
                xml_result += "<state>" + msgChl.GetReplyArg(rootPath + GetPath("state")) + "</state>";
                // Output tag names do not always match reply field names: here `app_url` becomes
                // `application_url`, and below `all_user_count` becomes `all_users_count`.
                xml_result += "<application_url>" + msgChl.GetReplyArg(rootPath + GetPath("app_url")) + "</application_url>";
                xml_result += "<receive_url>" + msgChl.GetReplyArg(rootPath + GetPath("receive_url")) + "</receive_url>";
                xml_result += "<install_count>" + msgChl.GetReplyArg(rootPath + GetPath("install_count")) + "</install_count>";
                xml_result += "<is_auto_install>" + msgChl.GetReplyArg(rootPath + GetPath("is_auto_install")) + "</is_auto_install>";
                xml_result += "<is_private>" + msgChl.GetReplyArg(rootPath + GetPath("is_private")) + "</is_private>";
                xml_result += "<is_system>" + msgChl.GetReplyArg(rootPath + GetPath("is_system")) + "</is_system>";
                xml_result += "<all_users_count>" + msgChl.GetReplyArg(rootPath + GetPath("all_user_count")) + "</all_users_count>";
                xml_result += "</t_applications>";

                xml_result += "</DocumentElement>";
            }

            return iRet;
        }

        #region 用户管理

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int delet_user_by_soft_owner_id(long soft_owner_id, long soft_login_id, long delete_user_id, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                // Only success or failure of `Do` is checked; no reply value is read for this
                // operation.
                msgChl.ReloadRequest("213", "0", "1");
                msgChl.AddReqArg(GetPath("soft_owner_id"), soft_owner_id.ToString());
                msgChl.AddReqArg(GetPath("soft_login_id"), soft_login_id.ToString());
                msgChl.AddReqArg(GetPath("delete_user_id"), delete_user_id.ToString());                                

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            return iRet;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int check_private_app_member(long user_id, long app_id, ref string xml_result, ref string error_description)
        {            
            // Stub: `GetCurrentMethod().Name` yields "check_private_app_member", which prefixes
            // the not-enabled message, and the -1 matches the code a failed `Do` returns
            // elsewhere.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int edit_user_info_by_id(long user_id, bool is_allow_login, ref string error_description)
        {
            int iRet = 0;
            string sIsAllowLogin;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("214", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                // The flag goes to the server as text, "1" for allowed and "0" for not allowed.
                sIsAllowLogin = is_allow_login ? "1" : "0";
                msgChl.AddReqArg(GetPath("allow_login"), sIsAllowLogin);
                
                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            return iRet;
        }

        #endregion

        #region 公告管理

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int get_notify_types(long client_version, ref string xml_result, ref string error_description)
        {
            // Stub overload; it never contacts the server. The overload below that also takes
            // `server_version` does the work.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int get_notify_types(long client_version, ref long server_version, ref string xml_result, ref string error_description)
        {
            // Both long versions are turned into `DateTime` values by `GetLocalTime`, so the
            // freshness test below compares times, not raw numbers.
            DateTime dCliVer = GetLocalTime(client_version);
            DateTime dSrvVer = GetLocalTime(server_version);
            
            int count;
            string path;

            lock (lockObj)
            {
                // The opening tag is appended before the connection check, so a -3 or -1 return
                // leaves `xml_result` holding an unclosed `<get_notify_types>`.
                xml_result += "<get_notify_types>";
                // The server is queried only when its version is newer than the client's. When the
                // versions are equal, or the client's is newer, the result is an empty
                // `<get_notify_types></get_notify_types>` pair and a 0 return. In that case
                // `error_description` is left as the caller passed it.
                if (dSrvVer > dCliVer)
                {
                    bool isOK = KeepConnectOK(out error_description);
                    if (!isOK) return -3;

                    msgChl.ReloadRequest("507", "0", "1");
                    // The client version goes out as text in "yyyy-MM-dd HH:mm:ss" form, so any
                    // sub-second part of `dCliVer` is dropped.
                    msgChl.AddReqArg(GetPath("data_ver"), dCliVer.ToString("yyyy-MM-dd HH:mm:ss"));

                    isOK = msgChl.Do(out error_description);
                    if (!isOK) return -1;                                        

                    // The list node's path is the `notify_type` path with "s" appended, and its
                    // child count sets how many items are read. A count of 0 gives only the
                    // wrapper tags.
                    count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "notify_type") + "s");
                    for (int i = 0; i < count; i++)
                    {
                        // Each item path appends the loop index to the `notify_type` segment, so
                        // for i = 2 the segment ends in "2", followed by a slash so field names
                        // can be joined on.
                        path = GetPath("message", "data", "notify_type") + "s/" + GetPath("notify_type") + i + "/";
                        // Every field except `data_version` is copied as returned. `data_version`
                        // is turned back into a timestamp by `GetTimeStamp`, matching the long
                        // form the caller passes in as `client_version`.
                        xml_result += "<t_notify_type>" +
                                                                "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>" +
                                                                "<parent_id>" + msgChl.GetReplyArg(path + GetPath("parent_id")) + "</parent_id>" +
                                                                "<name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name>" +
                                                                "<description>" + msgChl.GetReplyArg(path + GetPath("description")) + "</description>" +
                                                                "<order>" + msgChl.GetReplyArg(path + GetPath("order")) + "</order>" +
                                                                "<is_use>" + msgChl.GetReplyArg(path + GetPath("is_use")) + "</is_use>" +
                                                                "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(path + GetPath("data_ver"))) + "</data_version>" +
                                                             "</t_notify_type>";
                    }
                }
                xml_result += "</get_notify_types>";
            }

            // Returns 0 both after a fetch and when the fetch was skipped, so the caller tells the
            // cases apart only by whether `t_notify_type` elements appear.
            return 0;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int set_notify_read_count(long notify_id, ref long read_count, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("506", "0", "1");
                msgChl.AddReqArg(GetPath("notify_id"), notify_id.ToString());

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                // `Int64.Parse` throws if `read_count` is missing or not a whole number. The
                // exception leaves the method, the lock is released, and `read_count` keeps the
                // caller's value.
                read_count = Int64.Parse(msgChl.GetReplyArg(GetPath("message", "data", "read_count")));
            }

            return iRet;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int set_application_notify_read_count(long notify_id, ref long read_count, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                // Same steps as the method above, but with a different request code; the reply's
                // `read_count` is parsed the same way.
                msgChl.ReloadRequest("505", "0", "1");
                msgChl.AddReqArg(GetPath("notify_id"), notify_id.ToString());

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                read_count = Int64.Parse(msgChl.GetReplyArg(GetPath("message", "data", "read_count")));
            }

            return iRet;
        }

        #endregion

        #region 验证管理

        /// <returns>
        /// 0,失败；
        /// 1，成功，初次绑定；
        /// 2，"成功，更换过绑定，已更换" + count + "次。";
        /// -101,手机号码格式不正确；
        /// -1，参数错误；-3，平台连接失败</returns>
        public int try_mobile_verify(long user_id, string mobile, ref string error_description)
        {                    
            int iRet;

            // The number must be exactly 11 characters: a three-digit prefix of 13, 14, 15, 17 or
            // 18 plus any digit, then five digits, then either three digits or three asterisks.
            // "13912345678" and "13912345***" both pass, while "12012345678" fails and returns
            // -101 before any connection is made.
            bool isRight = System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^(?:13\d|14\d|15\d|17\d|18\d)\d{5}(\d{3}|\*{3})$");
            if (!isRight)
            {
                error_description = "手机号码 格式不正确。";
                return -101;
            }

            // `iRet` is set to 0 here so that the value stays 0 if no count is parsed from the
            // reply.
            iRet = 0;
            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("220", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("mobile"), mobile);

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                // `TryParse` sets `iRet` to 0 when `varified_count` is missing or not numeric, so
                // this line never throws, unlike the `Int64.Parse` calls in the notice methods.
                int.TryParse(msgChl.GetReplyArg(GetPath("message", "data", "varified_count")), out iRet);
            }

            // The server's count is returned as is when positive and clamped to 0 otherwise: a
            // reply of "2" returns 2, and "-5" or "abc" returns 0.
            return iRet > 0 ? iRet : 0;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int mobile_verify(long user_id, string verify_code, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                // No reply value is read; the return is 0 once `Do` succeeds, and the code is sent
                // under the `verified_code` key.
                msgChl.ReloadRequest("221", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("verified_code"), verify_code);

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            return iRet;
        }

        public int try_email_only_verify(long user_id, string email, ref string error_description)
        {
            bool isRight = System.Text.RegularExpressions.Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
            if (!isRight)
            {
                error_description = "Email 格式不正确。";
                return -101;
            }

			// A well-formed address still ends here with the not-enabled message, so valid input
			// returns -1 and invalid input returns -101.
			error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        public int email_only_verify(long user_id, string verify_code, ref string error_description)
        {
			error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        public int try_mobile_only_verify(long user_id, string mobile, ref string error_description)
        {
            int iRet;
            // A looser check than in `try_mobile_verify`: the text starts with 1, then one
            // character from the bracketed class, one digit, then 4 to 8 digits, so lengths 7 to
            // 11 pass. "13812345678" passes, while "13812" is too short and returns -101.
            bool isRight = System.Text.RegularExpressions.Regex.IsMatch(mobile, @"^1[3|4|5|7|8][0-9]\d{4,8}$");
            if (!isRight)
            {
                error_description = "手机号码 格式不正确。";
                return -101;
            }

            iRet = 0;
            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("224", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("mobile"), mobile);

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            // The reply is not read, so success always returns 0.
            return iRet;
        }

        public int mobile_only_verify(long user_id, string verify_code, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                // Same steps as `mobile_verify`, but with a different request code.
                msgChl.ReloadRequest("225", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("verified_code"), verify_code);

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            return iRet;
        }

        #endregion

        #region eplus站点管理

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int eplus_get_resoures_path(long site_id, ref string xml_result, ref string error_description)
        {
            int count;
            string path;            

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("317", "0", "1");
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                // Unlike the notice list, this wrapper is appended only after `Do` succeeds, so
                // failure returns leave `xml_result` as the caller passed it.
                xml_result += "<get_default>";
                // The page list is read from the same reply path as the notice type list in
                // `get_notify_types`, with "s" added for the list node and an index added per
                // item.
                count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "notify_type") + "s");
                for (int i = 0; i < count; i++)
                {
                    path = GetPath("message", "data", "notify_type") + "s/" + GetPath("notify_type") + i + "/";
                    // Each `page` element copies sixteen reply fields in a fixed order; a field
                    // absent from an item still produces an element with whatever `GetReplyArg`
                    // returns for it.
                    xml_result += "<page><name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name>" +
                                                        "<page_id>" + msgChl.GetReplyArg(path + GetPath("page_id")) + "</page_id>" +
                                                        "<head>" + msgChl.GetReplyArg(path + GetPath("head")) + "</head>" +
                                                        "<head_url>" + msgChl.GetReplyArg(path + GetPath("head_url")) + "</head_url>" +
                                                        "<navigate>" + msgChl.GetReplyArg(path + GetPath("navigate")) + "</navigate>" +
                                                        "<navigate_url>" + msgChl.GetReplyArg(path + GetPath("navigate_url")) + "</navigate_url>" +
                                                        "<banner>" + msgChl.GetReplyArg(path + GetPath("banner")) + "</banner>" +
                                                        "<banner_url>" + msgChl.GetReplyArg(path + GetPath("banner_url")) + "</banner_url>" +
                                                        "<content>" + msgChl.GetReplyArg(path + GetPath("content")) + "</content>" +
                                                        "<content_url>" + msgChl.GetReplyArg(path + GetPath("content_url")) + "</content_url>" +
                                                        "<bottom>" + msgChl.GetReplyArg(path + GetPath("bottom")) + "</bottom>" +
                                                        "<bottom_url>" + msgChl.GetReplyArg(path + GetPath("bottom_url")) + "</bottom_url>" +
                                                        "<marketing>" + msgChl.GetReplyArg(path + GetPath("marketing")) + "</marketing>" +
                                                        "<marketing_url>" + msgChl.GetReplyArg(path + GetPath("marketing_url")) + "</marketing_url>" +
                                                        "<background>" + msgChl.GetReplyArg(path + GetPath("background")) + "</background>" +
                                                        "<background_url>" + msgChl.GetReplyArg(path + GetPath("background_url")) + "</background_url></page>";
                }

                // The `creatives` block is read once from fixed paths outside the loop, so it
                // appears even when the page count is 0.
                xml_result += "<creatives><style>" + msgChl.GetReplyArg(GetPath("message", "data", "creatives", "style")) + "</style>" +
                                                        "<javascript>" + msgChl.GetReplyArg(GetPath("message", "data", "creatives", "javascript")) + "</javascript></creatives>";              

                xml_result += "</get_default>";
            }            

            return 0;

        }

        public int get_trade_orders(ref string xml_result, ref string error_description)
        {
            // Stub with no parameters but the two ref strings; it returns the not-enabled message
            // and -1.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int edit_site_infomation(long operator_id, long site_id, string site_alias, string company_name, string short_company_name, string domain_name, string m_domain_name,
            string telephone, string fax, string postcode, string icp_number, string address, int trade_type_id, int province_id, int city_id, int area_id, ref string error_description)
        {
            int iRet = 0;

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("318", "0", "1");
                // Some request keys differ from the parameter names: `operator_id` is sent as
                // `user_id`, `short_company_name` as `short_com_name`, `telephone` as `telphone`
                // and `icp_number` as `icp_num`. A rename must keep the key strings, not the
                // parameter names.
                msgChl.AddReqArg(GetPath("user_id"), operator_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("site_alias"), site_alias);
                msgChl.AddReqArg(GetPath("company_name"), company_name);
                msgChl.AddReqArg(GetPath("short_com_name"), short_company_name);
                msgChl.AddReqArg(GetPath("domain_name"), domain_name);
                msgChl.AddReqArg(GetPath("telphone"), telephone);
                msgChl.AddReqArg(GetPath("fax"), fax);
                msgChl.AddReqArg(GetPath("postcode"), postcode);
                msgChl.AddReqArg(GetPath("icp_num"), icp_number);
                msgChl.AddReqArg(GetPath("address"), address);
                msgChl.AddReqArg(GetPath("trade_type_id"), trade_type_id.ToString());
                msgChl.AddReqArg(GetPath("province_id"), province_id.ToString());
                // `m_domain_name` is added after `province_id` rather than beside `domain_name`;
                // the key string, not this position, pairs it with its value.
                msgChl.AddReqArg(GetPath("m_domain_name"), m_domain_name);
                msgChl.AddReqArg(GetPath("city_id"), city_id.ToString());
                msgChl.AddReqArg(GetPath("area_id"), area_id.ToString());

                // As with the other update calls, only the success of `Do` decides the result; no
                // reply value is read.
                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;
            }

            return iRet;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int eplus_get_unbuilt_pages(long site_id, long resource_id, ref string xml_result, ref string error_description)
        {
            // Stub: it returns -1 and the not-enabled message, and `site_id` and `resource_id` are
            // ignored.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int eplus_get_site_versions(long site_id, ref string xml_result, ref string error_description)
        {
            int iRet = 0;
            string path;            

            lock (lockObj)
            {
                bool isOK = KeepConnectOK(out error_description);
                if (!isOK)
                {
                    return -3;
                }

                msgChl.ReloadRequest("332", "0", "1");
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());

                isOK = msgChl.Do(out error_description);
                if (!isOK) return -1;

                // This is the one method that clears `xml_result` before writing, so any text the
                // caller passed is discarded here.
                xml_result = "";

                // The `site` and `version` blocks read the same two fields, `ver_id` and `name`,
                // from two different parent nodes in the reply.
                path = GetPath("message", "data", "site") + "/";
                xml_result += "<get_site_version>";
                xml_result += "<site>";
                xml_result += "<version_id>" + msgChl.GetReplyArg(path + GetPath("ver_id")) + "</version_id>";
                xml_result += "<name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name>";
                xml_result += "</site>";
                
                path = GetPath("message", "data", "version") + "/";
                xml_result += "<version>";
                xml_result += "<version_id>" + msgChl.GetReplyArg(path + GetPath("ver_id")) + "</version_id>";
                xml_result += "<name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name>";
                xml_result += "</version>";
                xml_result += "</get_site_version>";
            }

            return iRet;
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int eplus_get_site_dbcofnig(long site_id, short type, ref string xml_result, ref string error_description)
        {            
            // Stub: it returns -1 and the not-enabled message, and `type` is ignored.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;            
        }

        /// <returns>0,成功；-1，参数错误（根据MSG LogicGuide.doc）；-2,通讯协议异常；-3，平台连接失败；-4，远程调用失败； -100，出现异常； -101，数据验证错误；-102，IP和SN校验未通过</returns>
        public int eplus_get_site_dbcofnig_front(long site_id, short type, ref string xml_result, ref string error_description)
        {
            // Stub matching the method above; only the method name in `error_description` differs.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        public int eplus_set_site_versions(long site_owner_id, long site_id, int version_id, ref string error_description)
        {            
            // Stub: no version is set and no request is sent; only the not-enabled message and -1
            // are returned.
            error_description = MethodInfo.GetCurrentMethod().Name + "该功能暂未开启";
            return -1;
        }

        #endregion        
    }
}
