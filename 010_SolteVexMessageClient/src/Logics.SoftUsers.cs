/*
 * Creates software-owner and software-user accounts and pages through a user's subordinate users,
 * all over the shared message channel msgChl. Each method first checks some arguments locally and
 * logs the call. Then, under lockObj, it confirms the connection with KeepConnectOK, starts a
 * request with ReloadRequest, adds arguments through AddReqArg with keys built by GetPath, runs
 * the request with Do and reads values back with GetReplyArg. Results come back through ref
 * parameters. The int return is a status code: 0 on success, -1 when the transaction fails, -3
 * when no connection is available, and -101 to -104 for rejected input.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Shove;
using Shove._IO;

namespace SolteVex.MessageClient
{
	public partial class Logics
	{
		#region ::: 过程 :::
        /// <summary>
        /// 创建软件厂商帐户
        /// </summary>
        /// <param name="name">用户名</param>
        /// <param name="password">登录密码</param>
        /// <param name="company_name">公司名称</param>
        /// <param name="email">电子邮件</param>
        /// <param name="telephone">电话号码</param>
        /// <param name="mobile">手机号码</param>
        /// <param name="soft_type">软件行业</param>
        /// <param name="sex">用户性别</param>
        /// <param name="short_company_name">软件简称</param>
        /// <param name="home_address">家庭地址信息</param>
        /// <param name="office_telephone">办公电话</param>
        /// <param name="fax_number">传真号码</param>
        /// <param name="soft_owner_id">返回软件厂商ID</param>
        /// <param name="error_description">交易错误信息</param>
        /// <returns>返回创建帐户是否成功</returns>
        public int create_soft_owner(string name, string password, string company_name, string email, string telephone, string mobile, short soft_type, short sex, string short_company_name, string home_address, string office_telephone, string fax_number, ref long soft_owner_id, ref string error_description)
        {
            // Lengths are measured on trimmed text, so "  ab " has length 2 and passes. name must
            // not be null because Trim is called on it. The checks run in a fixed order and the
            // first failure decides the code, so a 20-character name with a bad email returns
            // -101.
            if ((name.Trim().Length < 1) || name.Trim().Length > 16)
            {
                error_description = "用户名长度必须在 1-16 个字符之间。";
                return -101;
            }

            // The password must be 6-16 characters after trimming, and a null password throws here
            // before any later check.
            if ((password.Trim().Length < 6) || (password.Trim().Length > 16))
            {
                error_description = "密码长度必须在 6-16 个字符之间。";
                return -102;
            }

            string patten = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            if (!System.Text.RegularExpressions.Regex.IsMatch(email, patten))
            {
                error_description = "Email 格式不正确。";
                return -103;
            }
            // The pattern is not anchored, so it only needs some run of letters directly followed
            // by digits, or digits directly followed by letters, somewhere in the trimmed
            // password. abc123 and 12abcd pass, while abcdef, 123456 and ab!!12 fail.
            Regex regex = new Regex("[0-9]*(([a-zA-Z]+[0-9]+)|([0-9]+[a-zA-Z]+))+[a-zA-Z]*");
            Match match = regex.Match(password.Trim());

            if (!match.Success)
            {
                error_description = "密码由6-16位字母+数字组成,区分大小写。";
                return -104;
            }
                
            // Logging happens only after every input check passes, so rejected calls leave no
            // debug entry.
            new Log("Debug").Write(MethodInfo.GetCurrentMethod().Name + " called!");

            int result = 0;

            // lockObj guards the shared msgChl. Reloading the request, adding arguments, running
            // Do and reading the reply must happen as one unit, or another call on the same object
            // could replace the request or reply in between. Early returns inside the block
            // release the lock.
            lock (lockObj)
            {
                // KeepConnectOK fills error_description on failure, and the method returns -3
                // before any request is built.
                if (!KeepConnectOK(out error_description))
                    return -3;

                // format request package
                msgChl.ReloadRequest("613", "0", "1");
                // Arguments are added only after ReloadRequest has started the request. Each key
                // goes through GetPath, the same helper later used to locate reply values.
                msgChl.AddReqArg(this.GetPath("name"), name);
                msgChl.AddReqArg(this.GetPath("password"), password);
                
                msgChl.AddReqArg(this.GetPath("company_name"), company_name);
                msgChl.AddReqArg(this.GetPath("email"), email);
                msgChl.AddReqArg(this.GetPath("telephone"), telephone);
                msgChl.AddReqArg(this.GetPath("mobile"), mobile);
                // sex is sent as its numeric text under the gender key, so 1 becomes "1".
                msgChl.AddReqArg(this.GetPath("gender"), sex.ToString());

                // short_company_name must be non-null because ToString is called on it, and it is
                // sent under the short_com_name key.
                msgChl.AddReqArg(this.GetPath("short_com_name"), short_company_name.ToString());
                msgChl.AddReqArg(this.GetPath("home_addr"), home_address);
                msgChl.AddReqArg(this.GetPath("office_tel"), office_telephone);
                msgChl.AddReqArg(this.GetPath("fax"), fax_number);
                // soft_type is sent as decimal text, and of the two create requests only this one
                // carries it.
                msgChl.AddReqArg(this.GetPath("soft_type"), soft_type.ToString());
                // run transaction
                if (!msgChl.Do(out error_description))
                    return -1;


                // handle response
                Int64.TryParse(msgChl.GetReplyArg(this.GetPath("message", "data", "soft_owner_id")), out soft_owner_id);
            }

            // Reaching here means Do succeeded, so 0 is returned. If the reply's soft_owner_id
            // text did not parse, Int64.TryParse has set soft_owner_id to 0, so a 0 id with a 0
            // status means no numeric id came back.
            return result;
        }

        /// <summary>
        /// 创建软件用户
        /// </summary>
        /// <param name="operator_id">主帐户所有者ID</param>
        /// <param name="name">用户名</param>
        /// <param name="password">登录密码</param>
        /// <param name="company_name">公司名称</param>
        /// <param name="email">电子邮件</param>
        /// <param name="telephone">电话号码</param>
        /// <param name="mobile">手机号码</param>
        /// <param name="sex">用户性别</param>
        /// <param name="short_company_name">软件简称</param>
        /// <param name="home_address">家庭地址信息</param>
        /// <param name="office_telephone">办公电话</param>
        /// <param name="fax_number">传真号码</param>
        /// <param name="soft_user_id">返回软件用户ID</param>
        /// <param name="error_description">交易错误信息</param>
        /// <returns>返回创建帐户是否成功</returns>
        public int create_soft_user(long operator_id, string name, string password, string company_name, string email, string telephone, string mobile, short sex, string short_company_name, string home_address, string office_telephone, string fax_number, ref long soft_user_id, ref string error_description)
        {
            // Name length, password length and email are checked with the same rules and codes
            // (-101 to -103) as in create_soft_owner. The letters-plus-digits password rule is not
            // applied here.
            if ((name.Trim().Length < 1) || name.Trim().Length > 16)
            {
                error_description = "用户名长度必须在 1-16 个字符之间。";
                return -101;
            }

            if ((password.Trim().Length < 6) || (password.Trim().Length > 16))
            {
                error_description = "密码长度必须在 6-16 个字符之间。";
                return -102;
            }

            string patten = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

            if (!System.Text.RegularExpressions.Regex.IsMatch(email, patten))
            {
                error_description = "Email 格式不正确。";
                return -103;
            }
                
            new Log("Debug").Write(MethodInfo.GetCurrentMethod().Name + " called!");

            int result = 0;

            // This is the same locked request cycle as create_soft_owner, with request code 614
            // and no soft_type argument.
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                    return -3;

                // format request package
                msgChl.ReloadRequest("614", "0", "1");
                // operator_id is sent as decimal text under the creater_id key.
                msgChl.AddReqArg(this.GetPath("creater_id"), operator_id.ToString());
                msgChl.AddReqArg(this.GetPath("name"), name);
                msgChl.AddReqArg(this.GetPath("password"), password);
                msgChl.AddReqArg(this.GetPath("company_name"), company_name);
                msgChl.AddReqArg(this.GetPath("email"), email);
                msgChl.AddReqArg(this.GetPath("telephone"), telephone);
                msgChl.AddReqArg(this.GetPath("mobile"), mobile);
                msgChl.AddReqArg(this.GetPath("gender"), sex.ToString());
                // short_company_name must be non-null here too, and it is sent under the
                // short_company_name key.
                msgChl.AddReqArg(this.GetPath("short_company_name"), short_company_name.ToString());
                msgChl.AddReqArg(this.GetPath("home_addr"), home_address);
                msgChl.AddReqArg(this.GetPath("office_tel"), office_telephone);
                msgChl.AddReqArg(this.GetPath("fax"), fax_number);

                // run transaction
                if (!msgChl.Do(out error_description))
                    return -1;

                // handle response
                Int64.TryParse(msgChl.GetReplyArg(this.GetPath("message", "data", "soft_user_id")), out soft_user_id);
            }

            // Returns 0 once Do succeeds, and soft_user_id is 0 if the reply value did not parse.
            return result;
        }

        /// <summary>
        /// 获取某一用户下的下级用户信息
        /// </summary>
        /// <param name="user_id">查询用户ID</param>
        /// <param name="read_only_creates_id">是否只获取主帐户信息</param>
        /// <param name="condition">查询条件</param>
        /// <param name="page_size">分页大小</param>
        /// <param name="page_no">页数</param>
        /// <param name="return_row_count">返回记录总数</param>
        /// <param name="return_page_count">返回页数总数</param>
        /// <param name="return_page_no">返回当前页数</param>
        /// <param name="xml_result">返回记录集</param>
        /// <param name="error_description">交易错误描述</param>
        /// <returns>返回用户查询是否成功</returns>
        public int get_all_users(long user_id, bool read_only_creates_id, string condition, int page_size, int page_no, ref long return_row_count, ref int return_page_count, ref int return_page_no, ref string xml_result, ref string error_description)
        {

            // No arguments are checked locally, so page_size and page_no go to the server as
            // given.
            new Log("Debug").Write(MethodInfo.GetCurrentMethod().Name + " called!");
            int result = 0;
            lock (lockObj)
            {
                if (!KeepConnectOK(out error_description))
                    return -3;

                // format request package
                msgChl.ReloadRequest("215", "0", "1");
                msgChl.AddReqArg(this.GetPath("user_id"), user_id.ToString());
                // The bool is sent as its .NET text, True or False.
                msgChl.AddReqArg(this.GetPath("read_only_create_id"), read_only_creates_id.ToString());
                // An empty condition is sent as "0", and any other value, including whitespace,
                // passes through unchanged.
                msgChl.AddReqArg(this.GetPath("condition"), condition == "" ? "0" : condition);
                msgChl.AddReqArg(this.GetPath("page_size"), page_size.ToString());
                msgChl.AddReqArg(this.GetPath("page_no"), page_no.ToString());


                // run transaction
                if (!msgChl.Do(out error_description))
                    return -1;

                // handle response
                string return_page_count_str = msgChl.GetReplyArg(this.GetPath("message", "data", "pagecount"));
                string return_row_count_str = msgChl.GetReplyArg(this.GetPath("message", "data", "rowcount"));
                string return_page_no_str = msgChl.GetReplyArg(this.GetPath("message", "data", "pageno"));

                // Each TryParse sets its output to 0 when the reply text is not a number, so a
                // failed parse shows up as zero rows or pages rather than an error. The row count
                // is a long, while the page count and page number are ints.
                Int64.TryParse(return_row_count_str, out return_row_count);
                Int32.TryParse(return_page_count_str, out return_page_count);
                Int32.TryParse(return_page_no_str, out return_page_no);

                // The users list node is addressed by appending "s" to the user path, and its
                // child count sets how many rows are read. With 0 children the result is just an
                // empty DocumentElement.
                int count = msgChl.msgReply.GetChildNodeCount(this.GetPath("message", "data", "user") + "s");

                // xml_result is appended to, not assigned, so the caller must pass an empty string
                // to get a single document. After a failed connection or transaction it is left as
                // passed in.
                xml_result += "<DocumentElement>";//根元素
                for (int i = 0; i < count; ++i)
                {
                    // Each row's base path is the users node, then the user key with the row index
                    // appended, then a trailing slash, so field keys from GetPath can be
                    // concatenated directly. For i = 2 the row key is the user key followed by 2.
                    string path = this.GetPath("message", "data", "user") + "s/" + this.GetPath("user") + i.ToString() + "/";
                    xml_result += "<t_users>";

                    xml_result += "<id>" + msgChl.GetReplyArg(path + this.GetPath("id")) + "</id>";
                    xml_result += "<name>" + msgChl.GetReplyArg(path + this.GetPath("name")) + "</name>";
                    xml_result += "<reality_name>" + msgChl.GetReplyArg(path + this.GetPath("reality_name")) + "</reality_name>";
                    xml_result += "<register_time>" + msgChl.GetReplyArg(path + this.GetPath("register_time")) + "</register_time>";
                    xml_result += "<is_allow_login>" + msgChl.GetReplyArg(path + this.GetPath("is_allow_login")) + "</is_allow_login>";//是否允许登陆
                    xml_result += "<login_count>" + msgChl.GetReplyArg(path + this.GetPath("login_count")) + "</login_count>";//登陆次数
                    xml_result += "<last_login_time>" + msgChl.GetReplyArg(path + this.GetPath("last_login_time")) + "</last_login_time>";//最后登陆时间
                    xml_result += "<last_login_ip>" + msgChl.GetReplyArg(path + this.GetPath("last_login_ip")) + "</last_login_ip>";//最后登陆IP
                    xml_result += "<is_online>" + msgChl.GetReplyArg(path + this.GetPath("is_online")) + "</is_online>";//是否在线
                    // is_actived is written as a fixed 1 and is not read from the reply.
                    xml_result += "<is_actived>1</is_actived>";

                    xml_result += "<default_identity>" + msgChl.GetReplyArg(path + this.GetPath("default_identity")) + "</default_identity>";//默认标识
                    xml_result += "<soft_type>" + msgChl.GetReplyArg(path + this.GetPath("soft_type")) + "</soft_type>";
                    xml_result += "<soft_owner_id>" + msgChl.GetReplyArg(path + this.GetPath("soft_owner_id")) + "</soft_owner_id>";

                    // Reply values are inserted exactly as GetReplyArg returns them, in this fixed
                    // element order.
                    xml_result += "<soft_user_id>" + msgChl.GetReplyArg(path + this.GetPath("soft_user_id")) + "</soft_user_id>";
                    xml_result += "<site_owner_id>" + msgChl.GetReplyArg(path + this.GetPath("site_owner_id")) + "</site_owner_id>";
                    xml_result += "<company_name>" + msgChl.GetReplyArg(path + this.GetPath("company_name")) + "</company_name>";
                    xml_result += "<email>" + msgChl.GetReplyArg(path + this.GetPath("email")) + "</email>";
                    xml_result += "<telephone>" + msgChl.GetReplyArg(path + this.GetPath("telephone")) + "</telephone>";
                    xml_result += "<mobile>" + msgChl.GetReplyArg(path + this.GetPath("mobile")) + "</mobile>";
                    xml_result += "<id_card_number>" + msgChl.GetReplyArg(path + this.GetPath("id_card_number")) + "</id_card_number>";
                    xml_result += "<address>" + msgChl.GetReplyArg(path + this.GetPath("address")) + "</address>";
                    xml_result += "<postcode>" + msgChl.GetReplyArg(path + this.GetPath("postcode")) + "</postcode>";
                    xml_result += "<count_create_site>" + msgChl.GetReplyArg(path + this.GetPath("count_create_site")) + "</count_create_site>";
                    xml_result += "<count_create_user>" + msgChl.GetReplyArg(path + this.GetPath("count_create_user")) + "</count_create_user>";
                    xml_result += "<creater_id>" + msgChl.GetReplyArg(path + this.GetPath("creater_id")) + "</creater_id>";



                    // Closing each row inside the loop gives one t_users element per child node.
                    xml_result += "</t_users>";
                }
                xml_result += "</DocumentElement>";//根元素
            }

            // Returns 0 after a successful Do, whatever the number of rows.
            return result;
        }
		#endregion
	}
}
