/*
 * Wraps three site requests to the message server: 312 reads one site's details, 313 transfers a
 * site to a new owner and 314 changes a site's contact details. Each method follows the same
 * sequence under lockObj. It logs the call, makes sure the connection is up with KeepConnectOK,
 * builds the request on the shared msgChl with ReloadRequest and AddReqArg, and sends it with Do.
 * The read request then copies the reply fields into XML. All three return 0 on success, -3 when
 * no connection can be kept and -1 when Do fails.
 */
namespace SolteVex.MessageClient
{
    public partial class Logics
    {
        /// <summary>
        /// 获取站点详细信息
        /// </summary>
        /// <param name="site_id">站点编号</param>
        /// <param name="xml_result">站点详细信息</param>
        /// <param name="error_description">错误描述</param>
        /// <returns>link 操作状态: <para>0 成功</para><para>-1 失败</para><para>-3 连接建立失败</para></returns> 
        public int get_site_information_by_id(long site_id, ref string xml_result, ref string error_description)
        {
            // Every call writes its method name to the Debug log before anything else, so failed
            // calls are logged as well.
            new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            // idx never changes from 0, so it is simply the success code returned at the end.
            int idx = 0;

            string path;

            // Holding lockObj across connect, send and read keeps another thread from replacing
            // msgChl's request or reply partway through.
            lock (lockObj)
            {
                // KeepConnectOK reports failure through its return value and fills
                // error_description, which reaches the caller unchanged because the method returns
                // right after.
                bool connected = KeepConnectOK(out error_description);

                if (!connected)
                {
                    return -3;
                }

                // Request 312 carries only the site id, and the reply describes that one site.
                msgChl.ReloadRequest("312", "0", "1");
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());

                // connected is reused for the outcome of Do. A false result returns -1 with Do's
                // error text and leaves xml_result untouched.
                connected = msgChl.Do(out error_description);
                if (!connected) return -1;
                // All reply fields live under the single site node, so the base path ends with a
                // slash and each field name is appended to it.
                path = GetPath("message", "data", "site") + "/";

                #region 输出为标准的XML格式
                // Appends one t_sites row inside a DocumentElement wrapper to whatever xml_result
                // already held. The id element is read from the reply's site_id field, and
                // app_install_count is always 0. Several elements are renamed from their reply
                // fields: pc_release_time comes from releaseIng_time, the weixin_ elements from
                // wx_ fields, and the is_open_ flags from open_ fields.
                xml_result = 
                    xml_result
                    + "<DocumentElement><t_sites>"
                    + "<id>" + msgChl.GetReplyArg(path + GetPath("site_id")) + "</id>"
			        + "<owner_id>" + msgChl.GetReplyArg(path + GetPath("owner_id")) + "</owner_id>"
			        + "<name>" + msgChl.GetReplyArg(path + GetPath("name")) + "</name>"
			        + "<builder_version>" + msgChl.GetReplyArg(path + GetPath("builder_ver")) + "</builder_version>"
			        + "<description>" + msgChl.GetReplyArg(path + GetPath("description")) + "</description>"
			        + "<site_alias>" + msgChl.GetReplyArg(path + GetPath("site_alias")) + "</site_alias>"
			        + "<short_company_name>" + msgChl.GetReplyArg(path + GetPath("short_company_name")) + "</short_company_name>"
			        + "<creater_id>" + msgChl.GetReplyArg(path + GetPath("creater_id")) + "</creater_id>"
			        + "<company_name>" + msgChl.GetReplyArg(path + GetPath("company_name")) + "</company_name>"
			        + "<create_time>" + msgChl.GetReplyArg(path + GetPath("create_time")) + "</create_time>"
			        + "<app_install_count>0</app_install_count>"
			        + "<trade_type_id>" + msgChl.GetReplyArg(path + GetPath("trade_type_id")) + "</trade_type_id>"
			        + "<province_id>" + msgChl.GetReplyArg(path + GetPath("province_id")) + "</province_id>"
			        + "<city_id>" + msgChl.GetReplyArg(path + GetPath("city_id")) + "</city_id>"
			        + "<area_id>" + msgChl.GetReplyArg(path + GetPath("area_id")) + "</area_id>"
			        + "<domain_name>" + msgChl.GetReplyArg(path + GetPath("domain_name")) + "</domain_name>"
			        + "<m_domain_name>" + msgChl.GetReplyArg(path + GetPath("m_domain_name")) + "</m_domain_name>"
			        + "<ftp_ip>" + msgChl.GetReplyArg(path + GetPath("ftp_ip")) + "</ftp_ip>"
			        + "<ftp_port>" + msgChl.GetReplyArg(path + GetPath("ftp_port")) + "</ftp_port>"
			        + "<ftp_username>" + msgChl.GetReplyArg(path + GetPath("ftp_username")) + "</ftp_username>"
			        + "<ftp_password>" + msgChl.GetReplyArg(path + GetPath("ftp_password")) + "</ftp_password>"
			        + "<ftp_path>" + msgChl.GetReplyArg(path + GetPath("ftp_path")) + "</ftp_path>"
			        + "<address>" + msgChl.GetReplyArg(path + GetPath("address")) + "</address>"
			        + "<member_on>" + msgChl.GetReplyArg(path + GetPath("member_on")) + "</member_on>"
			        + "<pc_on>" + msgChl.GetReplyArg(path + GetPath("pc_on")) + "</pc_on>"
			        + "<is_buy_pc>" + msgChl.GetReplyArg(path + GetPath("is_buy_pc")) + "</is_buy_pc>"
			        + "<pc_language>" + msgChl.GetReplyArg(path + GetPath("pc_language")) + "</pc_language>"
			        + "<open_time>" + msgChl.GetReplyArg(path + GetPath("open_time")) + "</open_time>"
			        + "<expire_time>" + msgChl.GetReplyArg(path + GetPath("expire_time")) + "</expire_time>"
			        + "<pc_release_time>" + msgChl.GetReplyArg(path + GetPath("releaseIng_time")) + "</pc_release_time>"
			        + "<m_on>" + msgChl.GetReplyArg(path + GetPath("m_on")) + "</m_on>"
			        + "<is_buy_m>" + msgChl.GetReplyArg(path + GetPath("is_buy_m")) + "</is_buy_m>"
			        + "<m_language>" + msgChl.GetReplyArg(path + GetPath("m_language")) + "</m_language>"
			        + "<m_open_time>" + msgChl.GetReplyArg(path + GetPath("m_open_time")) + "</m_open_time>"
			        + "<m_expire_time>" + msgChl.GetReplyArg(path + GetPath("m_expire_time")) + "</m_expire_time>"
			        + "<m_release_time>" + msgChl.GetReplyArg(path + GetPath("m_releaseIng_time")) + "</m_release_time>"
			        + "<weixin_on>" + msgChl.GetReplyArg(path + GetPath("wx_on")) + "</weixin_on>"
			        + "<is_buy_weixin>" + msgChl.GetReplyArg(path + GetPath("is_buy_wx")) + "</is_buy_weixin>"
			        + "<weixin_language>" + msgChl.GetReplyArg(path + GetPath("wx_language")) + "</weixin_language>"
			        + "<weixin_open_time>" + msgChl.GetReplyArg(path + GetPath("wx_open_time")) + "</weixin_open_time>"
			        + "<weixin_expire_time>" + msgChl.GetReplyArg(path + GetPath("wx_expire_time")) + "</weixin_expire_time>"
			        + "<weixin_release_time>" + msgChl.GetReplyArg(path + GetPath("wx_releaseIng_time")) + "</weixin_release_time>"
			        + "<app_on>" + msgChl.GetReplyArg(path + GetPath("app_on")) + "</app_on>"
			        + "<is_buy_app>" + msgChl.GetReplyArg(path + GetPath("is_buy_app")) + "</is_buy_app>"
			        + "<app_language>" + msgChl.GetReplyArg(path + GetPath("app_language")) + "</app_language>"
			        + "<app_open_time>" + msgChl.GetReplyArg(path + GetPath("app_open_time")) + "</app_open_time>"
			        + "<app_expire_time>" + msgChl.GetReplyArg(path + GetPath("app_expire_time")) + "</app_expire_time>"
			        + "<app_release_time>" + msgChl.GetReplyArg(path + GetPath("app_releaseIng_time")) + "</app_release_time>"
			        + "<source>" + msgChl.GetReplyArg(path + GetPath("source")) + "</source>"
			        + "<is_preview>" + msgChl.GetReplyArg(path + GetPath("is_preview")) + "</is_preview>"
			        + "<telephone>" + msgChl.GetReplyArg(path + GetPath("telephone")) + "</telephone>"
			        + "<fax>" + msgChl.GetReplyArg(path + GetPath("fax")) + "</fax>"
			        + "<postcode>" + msgChl.GetReplyArg(path + GetPath("postcode")) + "</postcode>"
			        + "<icp_number>" + msgChl.GetReplyArg(path + GetPath("icp_number")) + "</icp_number>"
			        + "<manager_name>" + msgChl.GetReplyArg(path + GetPath("manager_name")) + "</manager_name>"
			        + "<manager_sex>" + msgChl.GetReplyArg(path + GetPath("manager_sex")) + "</manager_sex>"
			        + "<manager_eims_id>" + msgChl.GetReplyArg(path + GetPath("manager_eims_id")) + "</manager_eims_id>"
			        + "<manager_phone>" + msgChl.GetReplyArg(path + GetPath("manager_phone")) + "</manager_phone>"
			        + "<manager_fax>" + msgChl.GetReplyArg(path + GetPath("manager_fax")) + "</manager_fax>"
			        + "<manager_home_address>" + msgChl.GetReplyArg(path + GetPath("manager_home_addr")) + "</manager_home_address>"
			        + "<manager_email>" + msgChl.GetReplyArg(path + GetPath("manager_email")) + "</manager_email>"
			        + "<count_password>" + msgChl.GetReplyArg(path + GetPath("count_password")) + "</count_password>"
			        + "<is_open_order>" + msgChl.GetReplyArg(path + GetPath("open_order")) + "</is_open_order>"
			        + "<is_open_comment>" + msgChl.GetReplyArg(path + GetPath("open_comment")) + "</is_open_comment>"
			        + "<is_open_page_password>" + msgChl.GetReplyArg(path + GetPath("open_page_password")) + "</is_open_page_password>"
			        + "<is_check_content>" + msgChl.GetReplyArg(path + GetPath("check_content")) + "</is_check_content>"
			        + "<is_aspx_to_html>" + msgChl.GetReplyArg(path + GetPath("aspx_2_html")) + "</is_aspx_to_html>"
			        + "<is_show_on_desk>" + msgChl.GetReplyArg(path + GetPath("show_on_desk")) + "</is_show_on_desk>"
			        + "<is_open_discount>" + msgChl.GetReplyArg(path + GetPath("open_discount")) + "</is_open_discount>"
			        + "<is_open_orderassistdetail>" + msgChl.GetReplyArg(path + GetPath("open_orderassistdetail")) + "</is_open_orderassistdetail>"
			        + "<is_open_shop_card_manager>" + msgChl.GetReplyArg(path + GetPath("open_shop_card_manager")) + "</is_open_shop_card_manager>"
			        + "<is_open_integral_set>" + msgChl.GetReplyArg(path + GetPath("open_integral_set")) + "</is_open_integral_set>"
			        + "<is_open_site_notify>" + msgChl.GetReplyArg(path + GetPath("open_site_notify")) + "</is_open_site_notify>"
			        + "<is_open_finance_manager>" + msgChl.GetReplyArg(path + GetPath("open_finance_manager")) + "</is_open_finance_manager>"
			        + "<is_open_statistical_report>" + msgChl.GetReplyArg(path + GetPath("open_statistical_report")) + "</is_open_statistical_report>"
			        + "<is_open_statistical_access_content>" + msgChl.GetReplyArg(path + GetPath("open_statistical_access_content")) + "</is_open_statistical_access_content>"
			        + "<is_open_cps>" + msgChl.GetReplyArg(path + GetPath("open_cps")) + "</is_open_cps>"
			        + "<is_open_salestorage>" + msgChl.GetReplyArg(path + GetPath("open_salestorage")) + "</is_open_salestorage>"
			        + "<is_open_usergrouplevel>" + msgChl.GetReplyArg(path + GetPath("open_usergrouplevel")) + "</is_open_usergrouplevel>"
			        + "<is_open_department>" + msgChl.GetReplyArg(path + GetPath("open_department")) + "</is_open_department>"
			        + "<is_open_advisory>" + msgChl.GetReplyArg(path + GetPath("open_advisory")) + "</is_open_advisory>"
			        + "<is_open_cashcoupon>" + msgChl.GetReplyArg(path + GetPath("open_cashcoupon")) + "</is_open_cashcoupon>"
			        + "<is_open_giftcoupon>" + msgChl.GetReplyArg(path + GetPath("open_giftcoupon")) + "</is_open_giftcoupon>"
			        + "<is_open_instalment>" + msgChl.GetReplyArg(path + GetPath("open_instalment")) + "</is_open_instalment>"
			        + "<is_open_pgdiscount>" + msgChl.GetReplyArg(path + GetPath("open_pgdiscount")) + "</is_open_pgdiscount>"
			        + "<is_open_messagenotify>" + msgChl.GetReplyArg(path + GetPath("open_messagenotify")) + "</is_open_messagenotify>"
                    + "</t_sites></DocumentElement>";

                #endregion
            }

            // Reached only after the XML was appended; idx is still 0 here.
            return idx;
        }

        /// <summary>
        /// 转移站点 并 让原拥有者成为管理员
        /// </summary>
        /// <param name="operator_id">操作人</param>
        /// <param name="site_id">站点编号</param>
        /// <param name="old_owner_id">原所有者编号</param>
        /// <param name="new_owner_id">新所有者编号</param>
        /// <param name="error_description">错误描述</param>
        /// <returns>link 操作状态: <para>0 成功</para><para>-1 失败</para><para>-3 连接建立失败</para></returns> 
        public int transfer_and_add_user_for_site(long operator_id,long site_id,long old_owner_id,long new_owner_id, ref string error_description)
        {
            new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int idx = 0;

            // Same lock and connection check as the read above; KeepConnectOK failing gives -3.
            lock (lockObj)
            {
                bool connected = KeepConnectOK(out error_description);

                if (!connected)
                {
                    return -3;
                }
                // Request 313 sends the operator under the user_id field, together with the site
                // and both owner ids.
                msgChl.ReloadRequest("313", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), operator_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("old_owner_id"), old_owner_id.ToString());
                msgChl.AddReqArg(GetPath("new_owner_id"), new_owner_id.ToString());


                // The reply is never read, so success means only that Do returned true; false
                // returns -1 with Do's error text.
                connected = msgChl.Do(out error_description);
                if (!connected) return -1;
            }
        
            return idx;
        }

        /// <summary>
        /// 修改站点服务平台基本信息
        /// </summary>
        /// <param name="operator_id">操作人编号</param>
        /// <param name="site_id">站点编号</param>
        /// <param name="company_name">公司名称</param>
        /// <param name="telephone">电话</param>
        /// <param name="fax">传真</param>
        /// <param name="postcode">邮编</param>
        /// <param name="icp_number">ICP备案号</param>
        /// <param name="manager_name">站点管理员名称</param>
        /// <param name="manager_sex">性别</param>
        /// <param name="manager_eims_id">EIMS会员编号</param>
        /// <param name="manager_mobile">移动电话</param>
        /// <param name="manager_phone">固定电话</param>
        /// <param name="manager_fax">传真</param>
        /// <param name="manager_home_address">联系地址</param>
        /// <param name="manager_post_code">邮编</param>
        /// <param name="manager_email">E-Mail</param>
        /// <param name="error_description">错误描述</param>
        /// <returns>link 操作状态: <para>0 成功</para><para>-1 失败</para><para>-3 连接建立失败</para></returns> 
        public int edit_site_infomation(long operator_id,
                                        long site_id,
                                        string company_name,
                                        string telephone,
                                        string fax,
                                        string postcode,
                                        string icp_number,
                                        string manager_name,
                                        bool manager_sex,
                                        long manager_eims_id,
                                        string manager_mobile,
                                        string manager_phone,
                                        string manager_fax,
                                        string manager_home_address,
                                        string manager_post_code,
                                        string manager_email,
                                        ref string error_description)
        {
            new Shove._IO.Log("Debug").Write(System.Reflection.MethodBase.GetCurrentMethod().Name + " called!");
            int idx = 0;

            // Holds the text form of manager_sex that the request carries.
            string manager_gender;
            lock (lockObj)
            {
                bool connected = KeepConnectOK(out error_description);

                if (!connected)
                {
                    return -3;
                }

                // Request 314 carries the operator as user_id and the site id, then the text
                // fields in the order below. Some go under shorter field names: icp_number as
                // icp_num, manager_home_address as manager_home_addr and manager_email as email.
                msgChl.ReloadRequest("314", "0", "1");
                msgChl.AddReqArg(GetPath("user_id"), operator_id.ToString());
                msgChl.AddReqArg(GetPath("site_id"), site_id.ToString());
                msgChl.AddReqArg(GetPath("company_name"), company_name);
                msgChl.AddReqArg(GetPath("telephone"), telephone);
                msgChl.AddReqArg(GetPath("fax"), fax);
                msgChl.AddReqArg(GetPath("postcode"), postcode);
                msgChl.AddReqArg(GetPath("icp_num"), icp_number);
                msgChl.AddReqArg(GetPath("manager_name"), manager_name);
                // The boolean is sent as "1" for true and "0" for false.
                manager_gender = manager_sex == true ? "1" : "0";
                msgChl.AddReqArg(GetPath("manager_gender"), manager_gender);
                // manager_eims_id is sent as its decimal text.
                msgChl.AddReqArg(GetPath("manager_eims_id"), manager_eims_id.ToString());
                msgChl.AddReqArg(GetPath("manager_mobile"), manager_mobile);
                msgChl.AddReqArg(GetPath("manager_phone"), manager_phone);
                msgChl.AddReqArg(GetPath("manager_fax"), manager_fax);
                msgChl.AddReqArg(GetPath("manager_home_addr"), manager_home_address);
                msgChl.AddReqArg(GetPath("email"), manager_email);

                // Only the success of Do is checked and nothing from the reply is read; a false
                // result returns -1.
                connected = msgChl.Do(out error_description);
                if (!connected) return -1;

            }

            return idx;
        }

    }
}
