/*
 * Wraps a set of application, role and user requests sent over the shared message channel msgChl,
 * and turns the replies into flat XML strings. Every method takes lockObj and keeps the connection
 * up through KeepConnectOK. It then reloads the request with a numeric code, adds arguments, runs
 * Do and reads the reply from msgChl.msgReply. Results are appended to the caller's xml_result
 * reference rather than assigned. Status comes back as an int: 0 on success, -3 when the
 * connection can't be kept, and -1 (or -2 in the site check) when the request fails, with
 * error_description set by the failing call.
 */
using System;
using System.Web;

namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        #region ·μΨΏ
        /// <summary>
        /// Lists the application instances for one user as t_applications rows inside a
        /// DocumentElement. The reply holds a collection node named by the app path plus "s", whose
        /// children are named by the app element plus an index. e_count drives the loop, so a reply
        /// with no children still yields an empty DocumentElement pair.
        /// </summary>
        public int get_applications_instances_by_user_id(long user_id, ref string xml_result,ref string error_description)
        {
            int ret = 0;
            // The whole request and the reading of its reply sit under lockObj because msgChl
            // holds one request and one reply shared by every method here. Releasing the lock
            // earlier would let another call overwrite msgReply before it is read.
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    // Returns before anything is appended, so xml_result is left exactly as the
                    // caller passed it.
                    return -3;
                }
                msgChl.ReloadRequest("609", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                if (msgChl.Do(out error_description) == false)
                    return -1;

                mcMessage msg = msgChl.msgReply;
                int e_count = msg.GetChildNodeCount(GetPath("message", "data", "app") + "s");
                // Appends instead of assigning, so a caller that passes a non-empty string gets
                // these rows added after its old content.
                xml_result += "<DocumentElement>";
                for (int i = 0; i < e_count; i++)
                {
                    // Builds the per-item path. For i = 2 it is the collection path, "s/", the app
                    // element name, "2" and a trailing slash, and each field name is then added to
                    // that.
                    string path = GetPath("message", "data", "app") + "s/" + GetPath("app") + i.ToString() + "/";
                    xml_result += "<t_applications>";
                    xml_result += "<id>" + msgChl.msgReply.GetNodeValue(path + GetPath("id")) + "</id>";
                    xml_result += "<name>" + msgChl.msgReply.GetNodeValue(path + GetPath("name")) + "</name>";
                    xml_result += "<create_time>" + msgChl.msgReply.GetNodeValue(path + GetPath("create_time")) + "</create_time>";
                    // The reply's app_id and app_name are written as application_id and
                    // application_name, so output element names differ from reply field names.
                    xml_result += "<application_id>" + msgChl.msgReply.GetNodeValue(path + GetPath("app_id")) + "</application_id>";
                    xml_result += "<application_name>" + msgChl.msgReply.GetNodeValue(path + GetPath("app_name")) + "</application_name>";
                    xml_result += "<owner_id>" + msgChl.msgReply.GetNodeValue(path + GetPath("owner_id")) + "</owner_id>";
                    xml_result += "<state>" + msgChl.msgReply.GetNodeValue(path + GetPath("state")) + "</state>";
                    xml_result += "<user_count_in_group>" + msgChl.msgReply.GetNodeValue(path + GetPath("user_count_in_group")) + "</user_count_in_group>";
                    xml_result += "<user_count_in_site>" + msgChl.msgReply.GetNodeValue(path + GetPath("user_count_in_site")) + "</user_count_in_site>";
                    xml_result += "</t_applications>";
                }
                xml_result += "</DocumentElement>";
            }
            return ret;
        }

        #endregion

        #region R2001_»ώ·ΦΦ°
        /// <summary>
        /// Fetches the application catalogue only when the server's version is newer than the
        /// client's. Both long versions go through GetLocalTime first, so the comparison is between
        /// DateTime values. When the server is not newer, no request is sent and the result is just
        /// an empty get_applications pair.
        /// </summary>
        public int get_applications(long client_version, ref long server_version, ref string xml_result,ref string error_description)
        {
            DateTime cltime = GetLocalTime(client_version);
            DateTime svrtime = GetLocalTime(server_version);

            lock (lockObj)
            {
                // The opening tag is written before the connection check, so on a -3 or -1 return
                // xml_result already ends with an unclosed get_applications tag.
                xml_result += "<get_applications>";
                if (svrtime > cltime)
                {
                    if (KeepConnectOK(out error_description) == false)
                        return -3;
                    msgChl.ReloadRequest("601", "0", "1");
                    // The client's time, not the server's, is sent as data_ver in a fixed
                    // year-month-day 24-hour format.
                    msgChl.AddReqArg(GetPath("data_ver"), cltime.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (msgChl.Do(out error_description) == false)
                        return -1;

                    mcMessage msg = msgChl.msgReply;
                    // Same collection layout as the instance listing: children sit under the app
                    // path plus "s" and are indexed per item.
                    int e_count = msg.GetChildNodeCount(GetPath("message", "data", "app") + "s");
                    for (int i = 0; i < e_count; i++)
                    {
                        string path = GetPath("message", "data", "app") + "s/" + GetPath("app") + i.ToString() + "/";
                        // Each field is read through GetReplyArg and copied as-is, except
                        // data_ver, which is passed through GetTimeStamp before being written as
                        // data_version. Several tags rename reply fields, such as app_type_id to
                        // application_type_id and commend_desc1 to commend_description1.
                        xml_result += "<t_applications><id>" + msgChl.GetReplyArg(path + GetPath("id")) + "</id><name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name><create_time>" + msgChl.GetReplyArg(path + GetPath("create_time")) + "</create_time><application_type_id>" + msgChl.GetReplyArg(path + GetPath("app_type_id")) + "</application_type_id><trade_type_id>" + msgChl.GetReplyArg(path + GetPath("trade_type_id")) + "</trade_type_id><trade_type_detail_id>" + msgChl.GetReplyArg(path + GetPath("trade_type_detail_id")) + "</trade_type_detail_id><brief_description>" + msgChl.GetReplyArg(path + GetPath("brief_description")) + "</brief_description><description>" + msgChl.GetReplyArg(path + GetPath("description")) + "</description><features>" + msgChl.GetReplyArg(path + GetPath("features")) + "</features><fees>" + msgChl.GetReplyArg(path + GetPath("fees")) + "</fees><version>" + msgChl.GetReplyArg(path + GetPath("version")) + "</version><is_commend>" + msgChl.GetReplyArg(path + GetPath("is_commend")) + "</is_commend><commend_description1>" + msgChl.GetReplyArg(path + GetPath("commend_desc1")) + "</commend_description1><commend_description2>" + msgChl.GetReplyArg(path + GetPath("commend_desc2")) + "</commend_description2><commend_description3>" + msgChl.GetReplyArg(path + GetPath("commend_desc3")) + "</commend_description3><price>" + msgChl.GetReplyArg(path + GetPath("price")) + "</price><price_unit>" + msgChl.GetReplyArg(path + GetPath("price_unit")) + "</price_unit><vote_high>" + msgChl.GetReplyArg(path + GetPath("vote_high")) + "</vote_high><vote_medium>" + msgChl.GetReplyArg(path + GetPath("vote_medium")) + "</vote_medium><vote_bad>" + msgChl.GetReplyArg(path + GetPath("vote_bad")) + "</vote_bad><icon>" + msgChl.GetReplyArg(path + GetPath("icon")) + "</icon><is_commend_top>" + msgChl.GetReplyArg(path + GetPath("is_commend_top")) + "</is_commend_top><commend_top_image>" + msgChl.GetReplyArg(path + GetPath("commend_top_image")) + "</commend_top_image><user_id>" + msgChl.GetReplyArg(path + GetPath("user_id")) + "</user_id><company_name>" + msgChl.GetReplyArg(path + GetPath("company_name")) + "</company_name><telephone>" + msgChl.GetReplyArg(path + GetPath("telephone")) + "</telephone><email>" + msgChl.GetReplyArg(path + GetPath("email")) + "</email><fax>" + msgChl.GetReplyArg(path + GetPath("fax")) + "</fax><state>" + msgChl.GetReplyArg(path + GetPath("state")) + "</state><order>" + msgChl.GetReplyArg(path + GetPath("order")) + "</order><url_target_new>" + msgChl.GetReplyArg(path + GetPath("url_target_new")) + "</url_target_new><data_version>" + GetTimeStamp(msgChl.GetReplyArg(path + GetPath("data_ver"))) + "</data_version><is_auto_install>" + msgChl.GetReplyArg(path + GetPath("is_auto_install")) + "</is_auto_install><is_private>" + msgChl.GetReplyArg(path + GetPath("is_private")) + "</is_private><is_system>" + msgChl.GetReplyArg(path + GetPath("is_system")) + "</is_system><is_show_on_desk>" + msgChl.GetReplyArg(path + GetPath("is_show_on_desk")) + "</is_show_on_desk><install_count>" + msgChl.GetReplyArg(path + GetPath("install_count")) + "</install_count><all_user_count>" + msgChl.GetReplyArg(path + GetPath("all_user_count")) + "</all_user_count></t_applications>";
                    }
                }
                xml_result += "</get_applications>";
            }
            // Returns 0 both after a fetch and when the fetch was skipped, so the status alone
            // does not show which happened; only the content of xml_result does.
            return 0;
        }
        #endregion

        #region Ρ Χι»μΦ°
        /// <summary>
        /// Sets one user's role on a site with request 212 and set_type 0. set_group_role sends the
        /// same request with set_type 1. Success only means Do returned true, because no reply
        /// field is read.
        /// </summary>
        public int set_user_role(long user_id, long site_id, short role, ref string xml_result, ref string error_description)
        {
            int ret = 0;
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    return -3;
                }
                msgChl.ReloadRequest("212", "0", "1");
                msgChl.AddReqArg(GetPath("user_or_group_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                //set_type 0  ---"user"
                //set_type 1  ---"group"
                msgChl.AddReqArg(GetPath("set_type"), "0");
                // role is sent as its decimal text, so a negative short goes out with a minus
                // sign.
                msgChl.AddReqArg(GetPath("role"), role.ToString());
                if (msgChl.Do(out error_description) == false)
                    return -1;
            }
            return ret;
        }
        #endregion

        #region ¥Κ Χι»μΦ°
        /// <summary>
        /// Group counterpart of set_user_role. group_id travels in the same user_or_group_id
        /// argument, and set_type 1 tells the two cases apart. It takes no xml_result because
        /// nothing is read from the reply.
        /// </summary>
        public int set_group_role(long group_id, long site_id, short role, ref string error_description)
        {
            int ret = 0;
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    return -3;
                }
                msgChl.ReloadRequest("212", "0", "1");
                msgChl.AddReqArg(GetPath("user_or_group_id"), group_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                //set_type 0  ---"user"
                //set_type 1  ---"group"
                msgChl.AddReqArg(GetPath("set_type"), "1");
                msgChl.AddReqArg(GetPath("role"), role.ToString());
                if (msgChl.Do(out error_description) == false)
                    return -1;
            }
            return ret;
        }
        #endregion

        #region 1021_Ιζ΅¥³ωΦ°
        /// <summary>
        /// Reads one user record with request 211 and wraps it as a single t_users row inside a
        /// DocumentElement. Every field is read from a fixed path under the message and data
        /// elements.
        /// </summary>
        public int get_user_information_by_id(long user_id, ref string xml_result, ref string error_description)
        {
            int ret = 0;
            string path;
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    return -3;
                }
                msgChl.ReloadRequest("211", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                if (msgChl.Do(out error_description) == false)
                    return -1;
                // Joins the message and data elements with slashes and adds a trailing slash, so
                // each field path below is this prefix plus one element name.
                path = GetPath("message") + "/" + GetPath("data") + "/";
                xml_result += "<DocumentElement>";
                xml_result += "<t_users>";
                xml_result += "<id>" + msgChl.msgReply.GetNodeValue(path + GetPath("user_id")) + "</id>";
                xml_result += "<name>" + msgChl.msgReply.GetNodeValue(path + GetPath("name")) + "</name>";
                // Output names differ from reply names in this row: gender becomes sex, reg_time
                // becomes register_time, home_addr becomes home_address, office_tel becomes
                // office_telephone and fax becomes fax_number.
                xml_result += "<sex>" + msgChl.msgReply.GetNodeValue(path + GetPath("gender")) + "</sex>";
                xml_result += "<company_name>" + msgChl.msgReply.GetNodeValue(path + GetPath("company_name")) + "</company_name>";
                xml_result += "<login_count>" + msgChl.msgReply.GetNodeValue(path + GetPath("login_count")) + "</login_count>";
                // is_actived is written as 1 for every user and is not read from the reply.
                xml_result += "<is_actived>1</is_actived>";
                xml_result += "<register_time>" + msgChl.msgReply.GetNodeValue(path + GetPath("reg_time")) + "</register_time>";
                xml_result += "<last_login_time>" + msgChl.msgReply.GetNodeValue(path + GetPath("last_login_time")) + "</last_login_time>";
                xml_result += "<default_identity>" + msgChl.msgReply.GetNodeValue(path + GetPath("default_identity")) + "</default_identity>";
                xml_result += "<postcode>" + msgChl.msgReply.GetNodeValue(path + GetPath("postcode")) + "</postcode>";
                xml_result += "<email>" + msgChl.msgReply.GetNodeValue(path + GetPath("email")) + "</email>";
                xml_result += "<email_verified>" + msgChl.msgReply.GetNodeValue(path + GetPath("email_verified")) + "</email_verified>";
                xml_result += "<home_address>" + msgChl.msgReply.GetNodeValue(path + GetPath("home_addr")) + "</home_address>";
                xml_result += "<mobile>" + msgChl.msgReply.GetNodeValue(path + GetPath("mobile")) + "</mobile>";
                xml_result += "<mobile_verified>" + msgChl.msgReply.GetNodeValue(path + GetPath("mobile_verified")) + "</mobile_verified>";
                xml_result += "<office_telephone>" + msgChl.msgReply.GetNodeValue(path + GetPath("office_tel")) + "</office_telephone>";
                xml_result += "<fax_number>" + msgChl.msgReply.GetNodeValue(path + GetPath("fax")) + "</fax_number>";
                xml_result += "<soft_owner_id>" + msgChl.msgReply.GetNodeValue(path + GetPath("soft_owner_id")) + "</soft_owner_id>";
                xml_result += "<creater_id>" + msgChl.msgReply.GetNodeValue(path + GetPath("creater_id")) + "</creater_id>";
                xml_result += "<balance>" + msgChl.msgReply.GetNodeValue(path + GetPath("balance")) + "</balance>";
                xml_result += "</t_users>";
                xml_result += "</DocumentElement>";
            }
            return ret;
        }
        #endregion

        #region 1022 ÷ΑΔύ³ωΦ°
        /// <summary>
        /// Sends the editable profile fields for one user. sex is sent as the gender argument, the
        /// same name get_user_information_by_id reads back. Strings are added as passed, with no
        /// checks here on empty or null values.
        /// </summary>
        public int update_user_information_by_id(long user_id, string name, short sex, string email, string mobile, string office_telephone, string home_address, string fax_number, string postcode, string company_name, ref string error_description)
        {
            int ret = 0;
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    return -3;
                }
                msgChl.ReloadRequest("212", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("name"), name);
                msgChl.AddReqArg(GetPath("gender"), sex.ToString());
                msgChl.AddReqArg(GetPath("email"), email);
                msgChl.AddReqArg(GetPath("mobile"), mobile);
                msgChl.AddReqArg(GetPath("office_tel"), office_telephone);
                msgChl.AddReqArg(GetPath("home_addr"), home_address);
                msgChl.AddReqArg(GetPath("fax"), fax_number);
                msgChl.AddReqArg(GetPath("postcode"), postcode);
                msgChl.AddReqArg(GetPath("company_name"), company_name);
                if (msgChl.Do(out error_description) == false)
                    return -1;
            }
            return ret;
        }
        #endregion

        #region 1024 ÉδΖώ¶ ÷ΑΔΖω¶
        /// <summary>
        /// Asks whether a user belongs to a site. It returns 2 when the reply's result is exactly
        /// "1" and 0 for any other value, including an empty one. It returns -3 on connection
        /// failure and -2 when the request fails, unlike the -1 used by the other methods.
        /// </summary>
        public int check_user_is_in_sites(long user_id, long site_id, ref string error_description)
        {
            int ret = 0;
            // Local only: it holds the single result value and is never handed back to the caller.
            string xml_result = "";
            lock (lockObj)
            {
                if (KeepConnectOK(out error_description) == false)
                {
                    return -3;
                }
                msgChl.ReloadRequest("316", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                if (msgChl.Do(out error_description) == false)
                    return -2;
                xml_result = msgChl.GetReplyArg(GetPath("message", "data", "result"));
                // For example, a reply result of "1" gives 2, while "0" or "true" gives 0.
                ret = (xml_result == "1") ? 2 : 0;

            }
            return ret;
        }
        #endregion
    }
}
