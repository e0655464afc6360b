/*
 * Account operations of the Logics class, each sent as one request and reply over the shared
 * msgChl channel. Most methods follow the same steps: check inputs locally and return a code below
 * -100 on bad input, then take lockObj, call KeepConnectOK (-3 if that fails), start a request
 * with ReloadRequest and a numeric code, add GetPath-keyed arguments, and send with Do (-1 if that
 * fails). login also turns reply labels into its ref outputs and an XML summary, then saves its
 * arguments in the *_temp fields. logout closes the connection after its request succeeds.
 * set_user_information only validates its inputs and never contacts the server.
 */
using System;
using Shove._IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        /// <summary>
        /// 用户登录，并读取用户基本信息及站点、应用、通知类型列表。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="password">密码。</param>
        /// <param name="site_id">站点 ID。</param>
        /// <param name="splace">物理地址（如MAC地址）。</param>
        /// <param name="is_request_siteid_list">是否请求站点列表。</param>
        /// <param name="name">用户名。</param>
        /// <param name="reality_name">昵称。</param>
        /// <param name="is_actived">是否已审核。</param>
        /// <param name="last_login_time">上次登录时间。</param>
        /// <param name="last_login_ip">上次登录 IP。</param>
        /// <param name="register_time">注册时间。</param>
        /// <param name="default_identity">默认身份。</param>
        /// <param name="soft_type">支持的软件类型。</param>
        /// <param name="soft_owner_id">软件所有者 ID。</param>
        /// <param name="soft_user_id">软件用户 ID。</param>
        /// <param name="site_owner_id">站点所有者 ID。</param>
        /// <param name="company_name">企业名称。</param>
        /// <param name="email">Email。</param>
        /// <param name="email_verified">Email 是否已验证。</param>
        /// <param name="telephone">固定电话。</param>
        /// <param name="mobile">移动电话。</param>
        /// <param name="mobile_verified">移动电话是否已验证。</param>
        /// <param name="id_card_number">身份证。</param>
        /// <param name="address">通讯地址。</param>
        /// <param name="postcode">邮编。</param>
        /// <param name="ukey">密钥。</param>
        /// <param name="all_users_count">所有用户数量。</param>
        /// <param name="xml_result">Xml 格式的返回结果。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行登录操作。
        /// 其他：登录次数；
        /// -1：登录失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int login(
            long user_id,
            string password,
            long site_id,
            string splace,
            bool is_request_siteid_list,
            ref string name,
            ref string reality_name,
            ref bool is_actived,
            ref string last_login_time,
            ref string last_login_ip,
            ref string register_time,
            ref short default_identity,
            ref short soft_type,
            ref long soft_owner_id,
            ref long soft_user_id,
            ref long site_owner_id,

            ref string company_name,
            ref string email,
            ref bool email_verified,
            ref string telephone,
            ref string mobile,
            ref bool mobile_verified,
            ref string id_card_number,
            ref string address,
            ref string postcode,
            ref string ukey,

            ref string all_users_count,
            ref string xml_result,
            ref string error_description
            )
        {
            // re becomes the success value only through the TryParse at the end. count holds the
            // reply's login_count as text until then.
            int re = 0;
            string count = "-1";

            // The debug line is written on every call, before the lock, even when the connection
            // check below then fails.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            // All of the request building, the Do call and every read of msgChl.msgReply happen
            // inside this lock. A second thread's ReloadRequest cannot replace the request or
            // reply while it is being read.
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    // error_description was already filled by KeepConnectOK. The other ref outputs
                    // and the *_temp fields keep whatever the caller passed in.
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("201", "0", "1");
                // mobile here is the caller's incoming ref value, sent before it is overwritten
                // from the reply further down. The place argument is the fixed literal shown.
                // splace is only stored in splace_temp after success.
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                msgChl.AddReqArg(GetPath("mobile"), mobile);
                msgChl.AddReqArg(GetPath("password"), password);
                msgChl.AddReqArg(GetPath("place"), "未知");
                msgChl.AddReqArg(GetPath("site_id"), site_id + "");
                // On this path every ref output except error_description is left untouched.
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。

                // Parsed into the return value only at the end. A missing or non-numeric label
                // makes the return 0.
                count = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "login_count"));
                // 用户基本信息。
                name = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "name"));
                reality_name = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "reality_name"));
                // The flag is true only for the exact text "1". Empty, "0", "true" or any other
                // label gives false.
                is_actived = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "is_actived")) == "1" ? true : false;
                last_login_time = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "last_login_time"));
                last_login_ip = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "last_login_ip"));
                register_time = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "register_time"));
                // TryParse always writes its out target, so a label that does not parse sets the
                // caller's variable to 0, not its previous value.
                short.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "default_identity")), out default_identity);
                short.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "soft_type")), out soft_type);
                long.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "soft_owner_id")), out soft_owner_id);
                long.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "soft_user_id")), out soft_user_id);
                long.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "site_owner_id")), out site_owner_id);
                company_name = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "company_name"));
                email = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "email"));
                email_verified = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "email_verified")) == "1" ? true : false;
                // The reply label read for telephone is "tel", not "telephone".
                telephone = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "tel"));
                mobile = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "mobile"));
                mobile_verified = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "mobile_verified")) == "1" ? true : false;
                id_card_number = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "id_card_number"));
                address = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "address"));
                postcode = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "postcode"));
                ukey = msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "ukey"));

                // Set to "1" no matter what the reply contains.
                all_users_count = "1";
                xml_result = "";


                // 附加信息。
                error_description = "none";





                // This overwrites soft_user_id, which was just parsed from soft_user_id above. It
                // now holds the reply's user_id, or 0 if that label does not parse.
                long.TryParse(msgChl.msgReply.GetReplyLabel(GetPath("message", "data", "user_id")), out soft_user_id);// 用户的 ID（应尽量与当前请求的用户相同）。
                // Each list node is the singular path with "s" appended. Its children are named by
                // the singular GetPath plus a zero-based index. With 2 children, the items are
                // GetPath("message","data","site_all") + "s/" + GetPath("site_all") + "0/" and the
                // same ending in "1/".
                int node_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "site_all") + "s");
                // This plain assignment discards the empty value set above, and every later block
                // is appended with +=. The output is five sibling elements in a fixed order:
                // sites, sites in use, applications, application types and notify types. A list
                // with zero children still yields its empty pair, such as
                // <get_all_sites></get_all_sites>.
                xml_result = "<get_all_sites>";
                string path = string.Empty;

                for (int i = 0; i < node_count; i++)
                {
                    // The trailing slash lets a field name such as GetPath("id") be appended
                    // directly as a child of item i.
                    path = GetPath("message", "data", "site_all") + "s/" + GetPath("site_all") + i + "/";

                    xml_result += "<v_sites>";
                    // Item fields are read through msgChl.GetReplyArg, whereas the user fields
                    // above use msgChl.msgReply.GetReplyLabel. Reply values are concatenated in as
                    // they come.
                    xml_result += "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>";
                    xml_result += "</v_sites>";
                }
                xml_result += "</get_all_sites>";


                node_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "site_use") + "s");
                xml_result += "<get_all_sites_using>";
                for (int i = 0; i < node_count; i++)
                {
                    path = GetPath("message", "data", "site_use") + "s/" + GetPath("site_use") + i + "/";

                    xml_result += "<v_sites>";
                    xml_result += "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>";
                    xml_result += "</v_sites>";
                }
                xml_result += "</get_all_sites_using>";


                // Application items are the only ones in the summary with more than an id:
                // install_count and all_user_count are copied as well.
                node_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "app_all") + "s");
                xml_result += "<get_all_applications>";
                for (int i = 0; i < node_count; i++)
                {
                    path = GetPath("message", "data", "app_all") + "s/" + GetPath("app_all") + i + "/";

                    xml_result += "<t_applications>";
                    xml_result += "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>";
                    xml_result += "<install_count>" + msgChl.GetReplyArg(path + GetPath("install_count")) + "</install_count>";
                    xml_result += "<all_user_count>" + msgChl.GetReplyArg(path + GetPath("all_user_count")) + "</all_user_count>";
                    xml_result += "</t_applications>";
                }
                xml_result += "</get_all_applications>";


                node_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "app_type") + "s");
                xml_result += "<get_all_application_types>";
                for (int i = 0; i < node_count; i++)
                {
                    path = GetPath("message", "data", "app_type") + "s/" + GetPath("app_type") + i + "/";

                    xml_result += "<t_application_types>";
                    xml_result += "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>";
                    xml_result += "</t_application_types>";
                }
                xml_result += "</get_all_application_types>";


                node_count = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "notify_type") + "s");
                xml_result += "<get_notify_types>";
                for (int i = 0; i < node_count; i++)
                {
                    path = GetPath("message", "data", "notify_type") + "s/" + GetPath("notify_type") + i + "/";

                    xml_result += "<t_notify_type>";
                    xml_result += "<id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id>";
                    xml_result += "</t_notify_type>";
                }
                xml_result += "</get_notify_types>";

                // If count is not numeric, re becomes 0, the same value as a successful call that
                // reports no logins.
                int.TryParse(count, out re);
                // These fields change only after Do succeeded. A failed or -3 login leaves the
                // previous values in place.
                user_id_temp = user_id;
                password_temp = password;
                site_id_temp = site_id;
                splace_temp = splace;
                is_request_siteid_list_temp = is_request_siteid_list;

                return re;
            }
        }

        /// <summary>
        /// 用户注销，并关闭与通讯服务器的连接。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="site_id">站点 ID。</param>
        /// <param name="splace">物理地址（如MAC地址）。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行注销操作。
        /// 0：执行成功；
        /// -1：注销失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int logout(
            long user_id,
            long site_id,
            string splace,
            ref string error_description)
        {
            // The log line is written before the lock, so it also appears for calls that then
            // return -3 or -1.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            // Only user_id and site_id are sent. splace is not used by this method.
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("202", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                msgChl.AddReqArg(GetPath("site_id"), site_id + "");
                // Both early returns leave the connection open and _preTryErrorTime unchanged.
                // Only a successful logout request reaches the close below.
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }


            // This runs after the lock has been released.
            msgChl.CloseConnect();
            // Overwrites the channel's _preTryErrorTime with the fixed literal timestamp, on the
            // success path only.
            msgChl._preTryErrorTime = DateTime.Parse("1990-01-01 01:01:01");


            // re is never reassigned in this method, so success is always 0.
            return re;
        }

        /// <summary>
        /// 请求验证 E-Mail。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="email">Email 地址。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确申请。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器；
        /// -101：Email 格式不正确。
        /// </returns>
        public int try_email_verify(
            long user_id,
            string email,
            ref string error_description)
        {
            // 检查输入参数。
            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                error_description = "Email 格式不正确。";
                return -101;
            }

            // Logging and the connection check come only after the format check, so a rejected
            // address never takes the lock.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("222", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                msgChl.AddReqArg(GetPath("email"), email);
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // re is never reassigned, so a request that Do accepted returns 0. This method reads
            // nothing from the reply.
            return re;
        }

        /// <summary>
        /// 验证 E-Mail 帐号。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="verify_code">验证码。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否验证成功。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int email_verify(
            long user_id,
            string verify_code,
            ref string error_description)
        {
            // Unlike try_email_verify, the code is sent unchecked, so validating it is left to the
            // server.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("223", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                // The request key is "verified_code", while the parameter is verify_code.
                msgChl.AddReqArg(GetPath("verified_code"), verify_code);
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // Success is always 0. The verification result is not read from the reply, so only a
            // Do failure shows up as -1.
            return re;
        }


        /// <summary>
        /// 设置用户基本信息。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="name">用户名。</param>
        /// <param name="reality_name">昵称。</param>
        /// <param name="email">E-Mail。</param>
        /// <param name="telephone">固定电话。</param>
        /// <param name="mobile">移动电话。</param>
        /// <param name="id_card_number">身份证号码。</param>
        /// <param name="address">通讯地址。</param>
        /// <param name="postcode">邮政编码。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否成功请求功能。
        /// -1：该功能暂未开启；
        /// -101：用户名长度不合法；
        /// -102：Email 格式不正确。
        /// </returns>
        public int set_user_information(
            long user_id,
            string name,
            string reality_name,
            string email,
            string telephone,
            string mobile,
            string id_card_number,
            string address,
            string postcode,
            ref string error_description)
        {
            // Length is measured after Trim, so "  a  " counts as 1 and passes, while a name of
            // only spaces counts as 0 and fails. A null name throws here. The name check runs
            // before the email check, so input with both problems returns -101.
            if (name.Trim().Length < 1 || name.Trim().Length > 16)
            {
                error_description = "用户名长度必须在 1-16 个字符之间。";
                return -101;
            }

            // E-Mail 格式检查。
            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                error_description = "Email 格式不正确。";
                return -102;
            }


            // Only inputs that pass both checks are logged.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");



            // Input that passes both checks still ends here with -1. lockObj is not taken and
            // msgChl is not used, so none of the other arguments has any effect.
            error_description = "该功能暂未开启";
            return -1;
        }


        /// <summary>
        /// 请求修改密码。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="old_password">原密码。</param>
        /// <param name="new_password">新密码。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -101：密码长度不合法；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int set_password(
            long user_id,
            string old_password,
            string new_password,
            ref string error_description)
        {
            // 检查输入参数。
            if (new_password.Trim().Length < 6 || new_password.Trim().Length > 16)
            {
                // The bounds apply to the trimmed text, but the untrimmed new_password is what
                // gets sent. "abcdef  " trims to 6 and is accepted with its spaces, while "  abc12
                // " trims to 5 and is rejected. old_password is not checked here.
                error_description = "密码长度必须在 6-16 个字符之间。";
                return -101;
            }

            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    // As in the other methods, error_description comes from KeepConnectOK, and no
                    // request is built while the connection is being restored.
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("205", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                msgChl.AddReqArg(GetPath("old_pwd"), old_password);
                msgChl.AddReqArg(GetPath("new_pwd"), new_password);
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            return re;
        }

        /// <summary>
        /// 重置密码。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int reset_password(
            long user_id,
            ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("206", "0", "1");
                // user_id is the only argument. Request code 206 carries no password value from
                // the client.
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // re is never reassigned, so success is 0. Nothing is read from the reply.
            return re;
        }

        /// <summary>
        /// 请求通过用户 E-Mail 地址获取该用户的基本信息。
        /// </summary>
        /// <param name="email">用户 E-Mail 地址。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确申请。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器；
        /// -101：Email 格式不正确。
        /// </returns>
        public int get_user_by_email(
            string email,
            ref string error_description)
        {
            // 检查输入参数。
            if (!Regex.IsMatch(email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                error_description = "Email 格式不正确。";
                // The same address pattern as in try_email_verify. A rejected address returns
                // before any logging or locking.
                return -101;
            }

            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("207", "0", "1");
                msgChl.AddReqArg(GetPath("email"), email);
                // The reply is not read here, so the user information this request asks for is not
                // passed back through this method's parameters.
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // Success returns 0 whatever the reply holds.
            return re;
        }

        /// <summary>
        /// 请求为作为下级账户的用户设置密码。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="user_password">用户已有的登录密码。</param>
        /// <param name="subordinate_user_id">下级用户 ID。</param>
        /// <param name="new_subordinate_user_password">为下级用户设置的新密码。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -101：父子用户 ID 身份不能重复；
        /// -102：密码长度不合法；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int set_password_for_subordinate(
            long user_id,
            string user_password,
            long subordinate_user_id,
            string new_subordinate_user_password,
            ref string error_description)
        {
            // 检查输入参数。
            if (user_id == subordinate_user_id)
            {
                error_description = "不能自己给自己作为下级进行密码处理。";
                // The self check runs first, so a call that both targets itself and has a bad
                // password returns -101, not -102.
                return -101;
            }
            if (new_subordinate_user_password.Trim().Length < 6 || new_subordinate_user_password.Trim().Length > 16)
            {
                error_description = "密码长度必须在 6-16 个字符之间。";
                // Bounds use the trimmed password, but the untrimmed value is sent. user_password
                // is not length-checked.
                return -102;
            }

            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("208", "0", "1");
                // The request names the caller as parent and the subordinate as child. Both
                // passwords go in the same request.
                msgChl.AddReqArg(GetPath("parent_id"), user_id + "");
                msgChl.AddReqArg(GetPath("parent_pwd"), user_password);
                msgChl.AddReqArg(GetPath("child_id"), subordinate_user_id + "");
                msgChl.AddReqArg(GetPath("child_pwd"), new_subordinate_user_password);
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            return re;
        }

        /// <summary>
        /// 发送聊天内容。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="receive_id">接收者 id 串（逗号分隔）。</param>
        /// <param name="content">聊天内容。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -101：接收者中包含自己；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int set_user_msg(
            long user_id,
            string receive_id,
            string content,
            ref string error_description)
        {
            // 检查输入参数。
            if (("," + receive_id + ",").IndexOf("," + user_id + ",") >= 0)
            {
                // Wrapping both strings in commas means only whole IDs match. With user_id 12,
                // receive_id "112,5" becomes ",112,5,", which has no ",12,", so it passes. "5,12"
                // becomes ",5,12," and is rejected. "5, 12" passes, because ", 12," is not ",12,".
                error_description = "不能给自己发送聊天内容";
                return -101;
            }

            // Only this self-receipt check runs locally. An empty receive_id or empty content goes
            // to the server as given.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("502", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                msgChl.AddReqArg(GetPath("receive_id"), receive_id);
                msgChl.AddReqArg(GetPath("content"), content);
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // Success is always 0. re is never reassigned, and the reply is not read.
            return re;
        }

        /// <summary>
        /// 设置用户状态。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="user_state">用户状态。</param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int set_user_state(
            long user_id,
            int user_state,
            ref string error_description)
        {
            // There is no local check on user_state. Any int is sent as its decimal text.
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("204", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                // The state is sent as the decimal text of the int, such as "3" for 3.
                msgChl.AddReqArg(GetPath("state"), user_state + "");
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。
            }
            // Success returns 0. The reply is not read, so whether the server accepted the state
            // is not passed back.
            return re;
        }

        /// <summary>
        /// 请求获取用户状态。
        /// </summary>
        /// <param name="user_id">用户 ID。</param>
        /// <param name="xml_result">返回状态（XML 格式），追加在原有内容之后：<br />
        /// "&lt;get_user_state&gt;&lt;t_users&gt;&lt;id&gt;...&lt;/id&gt;&lt;user_state&gt;...&lt;/user_state&gt;&lt;name&gt;...&lt;/name&gt;&lt;/t_users&gt;&lt;/get_user_state&gt;"
        /// </param>
        /// <param name="error_description">错误描述。</param>
        /// <returns>是否正确执行。
        /// 0：执行成功；
        /// -1：执行失败（查看 error 参数运行失败的具体原因）；
        /// -3：正在重连通讯服务器。
        /// </returns>
        public int get_user_state(
            long user_id,
            ref string xml_result,
            ref string error_description)
        {
            new Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int re = 0;
            lock (lockObj)
            {
                // 确保连接成功。
                if (!KeepConnectOK(out error_description))
                {
                    return -3;
                }

                // 开始。
                msgChl.ReloadRequest("203", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id + "");
                if (!msgChl.Do(out error_description)) return -1;// 失败：断线或服务器进程终止。


                // The block is appended to whatever xml_result already holds, so two calls leave
                // two get_user_state blocks. A null xml_result becomes just the new text, since C#
                // treats null as empty in string concatenation. After a -3 or -1 return,
                // xml_result is unchanged.
                xml_result += "<get_user_state>";
                xml_result += "<t_users>";
                // The three fields are read from the reply's message/data node in the order id,
                // user_state, name, and copied into the XML as they come.
                xml_result += "<id>" + msgChl.GetReplyArg(GetPath("message", "data", "id")) + "</id>";
                xml_result += "<user_state>" + msgChl.GetReplyArg(GetPath("message", "data", "user_state")) + "</user_state>";
                xml_result += "<name>" + msgChl.GetReplyArg(GetPath("message", "data", "name")) + "</name>";
                xml_result += "</t_users>";
                xml_result += "</get_user_state>";
            }

            // re is never reassigned, so a successful call returns 0 and its result is only in
            // xml_result.
            return re;
        }
    }
}
