/*
 * Asks the message server for every site a given user can access, and turns the reply into an XML
 * text of v_sites rows. The whole exchange runs under lockObj. It first checks the connection,
 * then builds request "303" with the user id and a fixed data version, and sends it through
 * msgChl. On success it walks the reply's site nodes by index and copies each site's fields into
 * one element. The outcome comes back through the int result and the two ref strings; xml_result
 * is appended to rather than replaced.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
 
using System.Data.SQLite;

using Shove;


namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        #region 获取某用户可以访问的所有站点

        /// <summary>
        /// Returns 0 on success, -3 if KeepConnectOK fails and -1 if the request fails; in both
        /// failure cases error_description holds the reason and xml_result is left as it came in.
        /// On success xml_result gains one DocumentElement after any text it already held, so
        /// callers pass an empty string to get a document alone.
        /// </summary>
        public int get_all_sites_owner(long user_id, ref string xml_result, ref string error_description)
        {
            // The method name is logged on every call, before the lock is taken and before any
            // connection check.
            new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");

            // From ReloadRequest through the last GetReplyArg, msgChl is used only inside this
            // lock, so other code that locks lockObj cannot reload the request or reply in
            // between.
            lock (lockObj)
            {
                // Fails with -3 before any request is built, so msgChl keeps whatever request it
                // held.
                if (KeepConnectOK(out error_description) == false)
                    return -3;

                // ReloadRequest starts a new request, and the arguments must be added after it.
                msgChl.ReloadRequest("303", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), user_id.ToString());
                // Every call sends this same fixed timestamp as data_ver; nothing in this method
                // changes it.
                msgChl.AddReqArg(GetPath("data_ver"), "1970-10-01 00:00:01");

                // With -1, nothing has been appended to xml_result yet, because the opening tag is
                // written only after Do succeeds.
                if (!msgChl.Do(out error_description))
                    return -1;

                // The rows go under one root element, so the text stays a single XML document even
                // with many sites.
                xml_result += "<DocumentElement>";

                // Counts the children of the site list node in the reply; with zero sites the loop
                // is skipped and the result is just an empty DocumentElement.
                int nSiteCount = msgChl.msgReply.GetChildNodeCount(GetPath("message", "data", "site") + "s");
                for (int i = 0; i < nSiteCount; i++)
                {
                    // Each site's root path is the list path, then "/", then GetPath("site")
                    // followed by the index, then "/". For i = 2 the index part ends in "2", and
                    // each field is read at that root plus GetPath of the field name.
                    string strRootPath = GetPath("message", "data", "site") + "s/" + GetPath("site") + i.ToString() + "/";

                    // Some reply names differ from the element names: builder_ver becomes
                    // builder_version, manager_home_addr becomes manager_home_address and app_id
                    // becomes application_id. data_ver is passed through GetTimeStamp. m_expire,
                    // m_on and m_style are written as constants and are not read from the reply.
                    xml_result +=
                        "<v_sites>" +
                            "<id>" + msgChl.GetReplyArg(strRootPath + GetPath("id")) + "</id>" +
                            "<name>" + msgChl.GetReplyArg(strRootPath + GetPath("name")) + "</name>" +
                            "<site_alias>" + msgChl.GetReplyArg(strRootPath + GetPath("site_alias")) + "</site_alias>" +
                            "<description>" + msgChl.GetReplyArg(strRootPath + GetPath("description")) + "</description>" +
                            "<guid>" + msgChl.GetReplyArg(strRootPath + GetPath("guid")) + "</guid>" +
                            "<create_time>" + msgChl.GetReplyArg(strRootPath + GetPath("create_time")) + "</create_time>" +
                            "<company_name>" + msgChl.GetReplyArg(strRootPath + GetPath("company_name")) + "</company_name>" +
                            "<trade_type_id>" + msgChl.GetReplyArg(strRootPath + GetPath("trade_type_id")) + "</trade_type_id>" +
                            "<province_id>" + msgChl.GetReplyArg(strRootPath + GetPath("province_id")) + "</province_id>" +
                            "<city_id>" + msgChl.GetReplyArg(strRootPath + GetPath("city_id")) + "</city_id>" +
                            "<area_id>" + msgChl.GetReplyArg(strRootPath + GetPath("area_id")) + "</area_id>" +
                            "<domain_name>" + msgChl.GetReplyArg(strRootPath + GetPath("domain_name")) + "</domain_name>" +
                            "<ftp_ip>" + msgChl.GetReplyArg(strRootPath + GetPath("ftp_ip")) + "</ftp_ip>" +
                            "<ftp_port>" + msgChl.GetReplyArg(strRootPath + GetPath("ftp_port")) + "</ftp_port>" +
                            "<ftp_username>" + msgChl.GetReplyArg(strRootPath + GetPath("ftp_username")) + "</ftp_username>" +
                            "<ftp_password>" + msgChl.GetReplyArg(strRootPath + GetPath("ftp_password")) + "</ftp_password>" +
                            "<ftp_path>" + msgChl.GetReplyArg(strRootPath + GetPath("ftp_path")) + "</ftp_path>" +
                            "<m_state>" + msgChl.GetReplyArg(strRootPath + GetPath("m_state")) + "</m_state>" +
                            "<m_domain_name>" + msgChl.GetReplyArg(strRootPath + GetPath("m_domain_name")) + "</m_domain_name>" +
                            "<m_style_range>" + msgChl.GetReplyArg(strRootPath + GetPath("m_style_range")) + "</m_style_range>" +
                            "<m_expire>1990-09-17 0:00:00</m_expire>" +
                            "<m_on>0</m_on>" +
                            "<m_style>-1</m_style>" +
                            "<is_deleted>" + msgChl.GetReplyArg(strRootPath + GetPath("is_deleted")) + "</is_deleted>" +
                            "<creater_id>" + msgChl.GetReplyArg(strRootPath + GetPath("creater_id")) + "</creater_id>" +
                            "<creater_soft_owner_id>" + msgChl.GetReplyArg(strRootPath + GetPath("creater_soft_owner_id")) + "</creater_soft_owner_id>" +
                            "<creater_soft_user_id>" + msgChl.GetReplyArg(strRootPath + GetPath("creater_soft_user_id")) + "</creater_soft_user_id>" +
                            "<creater_site_owner_id>" + msgChl.GetReplyArg(strRootPath + GetPath("creater_site_owner_id")) + "</creater_site_owner_id>" +
                            "<owner_id>" + msgChl.GetReplyArg(strRootPath + GetPath("owner_id")) + "</owner_id>" +
                            "<builder_version>" + msgChl.GetReplyArg(strRootPath + GetPath("builder_ver")) + "</builder_version>" +
                            "<owner_soft_owner_id>" + msgChl.GetReplyArg(strRootPath + GetPath("owner_soft_owner_id")) + "</owner_soft_owner_id>" +
                            "<owner_soft_user_id>" + msgChl.GetReplyArg(strRootPath + GetPath("owner_soft_user_id")) + "</owner_soft_user_id>" +
                            "<owner_site_owner_id>" + msgChl.GetReplyArg(strRootPath + GetPath("owner_site_owner_id")) + "</owner_site_owner_id>" +
                            "<telephone>" + msgChl.GetReplyArg(strRootPath + GetPath("telephone")) + "</telephone>" +
                            "<fax>" + msgChl.GetReplyArg(strRootPath + GetPath("fax")) + "</fax>" +
                            "<postcode>" + msgChl.GetReplyArg(strRootPath + GetPath("postcode")) + "</postcode>" +
                            "<icp_number>" + msgChl.GetReplyArg(strRootPath + GetPath("icp_number")) + "</icp_number>" +
                            "<manager_name>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_name")) + "</manager_name>" +
                            "<manager_sex>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_sex")) + "</manager_sex>" +
                            "<manager_eims_id>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_eims_id")) + "</manager_eims_id>" +
                            "<manager_mobile>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_mobile")) + "</manager_mobile>" +
                            "<manager_phone>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_phone")) + "</manager_phone>" +
                            "<manager_fax>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_fax")) + "</manager_fax>" +
                            "<manager_home_address>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_home_addr")) + "</manager_home_address>" +
                            "<manager_post_code>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_post_code")) + "</manager_post_code>" +
                            "<manager_email>" + msgChl.GetReplyArg(strRootPath + GetPath("manager_email")) + "</manager_email>" +
                            "<data_version>" + GetTimeStamp(msgChl.GetReplyArg(strRootPath + GetPath("data_ver"))) + "</data_version>" +
                            "<application_id>" + msgChl.GetReplyArg(strRootPath + GetPath("app_id")) + "</application_id>" +
                            "<status>" + msgChl.GetReplyArg(strRootPath + GetPath("status")) + "</status>" +
                            "<is_show_on_desk>" + msgChl.GetReplyArg(strRootPath + GetPath("is_show_on_desk")) + "</is_show_on_desk>" +
                            "<count_password>" + msgChl.GetReplyArg(strRootPath + GetPath("count_password")) + "</count_password>" +
                            "<source>" + msgChl.GetReplyArg(strRootPath + GetPath("source")) + "</source>" +
                        "</v_sites>";
                }
                // The closing tag is written only after the loop ends, so a run that returns 0
                // leaves the root element closed.
                xml_result += "</DocumentElement>";
            }

            // Reached only after Do succeeded and the lock has been released.
            return 0;
        }

        #endregion
    }
}
