/*
 * Keeps a static table that maps descriptive field names to the short tags used in message
 * packets, and turns a sequence of field names into a slash-separated tag path. LoadConfig fills
 * the table and has to run before GetLabelPath, which otherwise finds no entries and returns an
 * empty string. The table maps one way only: several names share a tag, so a tag cannot be turned
 * back into a single name. Repeated LoadConfig calls leave existing entries untouched.
 */
using System;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// mcLabelConfig 的摘要说明
    /// </summary>
    public class mcLabelConfig
    {
        /// <summary>
        /// All members are static, so an instance carries no state of its own.
        /// </summary>
        public mcLabelConfig()
        {
        }

        /// <summary>
        /// Filled only by LoadConfig through TryAddPair_. Keys are the names that callers pass to
        /// GetLabelPath, and values are the tags. Lookups are case-sensitive because the dictionary
        /// uses the default string comparer.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, string> messageLabels = new System.Collections.Generic.Dictionary<string, string>();
        /// <summary>
        /// 获取标签值得路径，如：msg
        /// 
        /// </summary>
        public static string GetLabelPath(params string[] labels)
        {
            // Each name is looked up in turn and the tags are joined with "/". For example,
            // GetLabelPath("message", "data", "user_id") gives "msg/dt/ui", a single name gives
            // its tag alone, and no names give an empty string.
            string returnvalue = "";
            try
            {
                for (int i = 0; i < labels.Length; i++)
                {
                    // The first tag gets no leading slash, and none of the tags contain "/", so
                    // the joined string splits back into exactly one tag per name.
                    if (i > 0)
                        returnvalue = returnvalue + "/" + messageLabels[labels[i]];
                    else
                        returnvalue = returnvalue + messageLabels[labels[i]];
                }
                return returnvalue;
            }
            catch (Exception es)
            {
                // A name missing from the table lands here, and so does every name when LoadConfig
                // has not run. The names are concatenated without separators for the log entry, so
                // "message" and "foo" are logged as "messagefoo。" followed by the exception text,
                // and an empty path is returned.
                string s = "";
                for (int i = 0; i < labels.Length; i++)
                {
                    s += labels[i];
                }
                new Shove._IO.Log("Error").Write(s + "。" + es.Message);
                return "";
            }
        }
        private static void TryAddPair_(ref System.Collections.Generic.Dictionary<string, string> collect, string key, string value)
        {
            // Only the first value stored for a key is kept. A later call with the same key is
            // ignored instead of throwing, which lets LoadConfig run more than once.
            if (!collect.ContainsKey(key))
            {
                collect.Add(key, value);
            }
        }
        /// <summary>
        /// Must complete before the first GetLabelPath call. Pairs are added in the order listed,
        /// and for a repeated name the value listed first is the one kept.
        /// </summary>
        public static void LoadConfig()
        {

            #region 协议包中数据节的标签
            //通信包协议根节（若通信包版本不同，根节的名称不相同）
            //协议包中数据节的标签
            TryAddPair_(ref messageLabels, "message", "msg");
            // Together with "message" these are the packet-section tags, so a data field path such
            // as GetLabelPath("message", "data", "id") is "msg/dt/id".
            TryAddPair_(ref messageLabels, "errlev", "el");
            TryAddPair_(ref messageLabels, "instruction", "ic");
            TryAddPair_(ref messageLabels, "data", "dt");
            //消息节的标签
            TryAddPair_(ref messageLabels, "id", "id");
            // ver and version in the APP group both map to "ver", so either name builds the same
            // path.
            TryAddPair_(ref messageLabels, "ver", "ver");
            TryAddPair_(ref messageLabels, "sign", "sn");
            TryAddPair_(ref messageLabels, "user_id", "ui");
            // error_desc and err_desc, the latter added in the update group, both give "ed".
            TryAddPair_(ref messageLabels, "error_desc", "ed");
            TryAddPair_(ref messageLabels, "user", "us");
            TryAddPair_(ref messageLabels, "password", "pw");
            TryAddPair_(ref messageLabels, "default_identity", "di");
            TryAddPair_(ref messageLabels, "client_id", "cli");
            TryAddPair_(ref messageLabels, "ip", "ip");
            TryAddPair_(ref messageLabels, "mobile", "mb");
            TryAddPair_(ref messageLabels, "place", "pl");
            TryAddPair_(ref messageLabels, "gender", "gd");
            TryAddPair_(ref messageLabels, "notify", "nt");
            TryAddPair_(ref messageLabels, "title", "tl");
            TryAddPair_(ref messageLabels, "content", "cnt");
            TryAddPair_(ref messageLabels, "url", "url");
            TryAddPair_(ref messageLabels, "show_second", "se");
            // sender_id gives "cni", a tag not formed from the letters of its name, so tags cannot
            // be guessed from names and have to be read from this list.
            TryAddPair_(ref messageLabels, "sender_id", "cni");
            TryAddPair_(ref messageLabels, "type_id", "ti");
            TryAddPair_(ref messageLabels, "reader_count", "rrc");
            // is_show_window shares "sod" with is_show_on_desk and show_on_desk further down.
            TryAddPair_(ref messageLabels, "is_show_window", "sod");
            TryAddPair_(ref messageLabels, "receive_id", "ri");
            TryAddPair_(ref messageLabels, "user_msg", "um");
            TryAddPair_(ref messageLabels, "sender_time", "snt");
            TryAddPair_(ref messageLabels, "app_notify", "an");
            TryAddPair_(ref messageLabels, "notify_id", "ni");
            // read_count and rowcount both map to "rc".
            TryAddPair_(ref messageLabels, "read_count", "rc");
            TryAddPair_(ref messageLabels, "notify_type", "ntt");
            TryAddPair_(ref messageLabels, "data_ver", "dv");
            TryAddPair_(ref messageLabels, "parent_id", "pi");
            TryAddPair_(ref messageLabels, "name", "nm");
            // description and desc both give "dc".
            TryAddPair_(ref messageLabels, "description", "dc");
            TryAddPair_(ref messageLabels, "desc", "dc");
            TryAddPair_(ref messageLabels, "order", "od");
            TryAddPair_(ref messageLabels, "is_use", "iu");
            //APP协议
            TryAddPair_(ref messageLabels, "app", "app");
            // data_type ("dtt") and d_type ("dtp") are separate from data ("dt"), so a one-letter
            // slip in a tag names another field.
            TryAddPair_(ref messageLabels, "data_type", "dtt");
            TryAddPair_(ref messageLabels, "create_time", "crt");
            TryAddPair_(ref messageLabels, "app_type_id", "ati");
            TryAddPair_(ref messageLabels, "trade_type_id", "tti");
            TryAddPair_(ref messageLabels, "trade_type_detail_id", "tdi");
            TryAddPair_(ref messageLabels, "brief_description", "bd");
            TryAddPair_(ref messageLabels, "features", "ft");
            TryAddPair_(ref messageLabels, "fees", "fe");
            TryAddPair_(ref messageLabels, "version", "ver");
            TryAddPair_(ref messageLabels, "is_commend", "cmd");
            TryAddPair_(ref messageLabels, "commend_desc1", "cd1");
            TryAddPair_(ref messageLabels, "commend_desc2", "cd2");
            TryAddPair_(ref messageLabels, "commend_desc3", "cd3");
            TryAddPair_(ref messageLabels, "price", "pr");
            TryAddPair_(ref messageLabels, "price_unit", "pu");
            TryAddPair_(ref messageLabels, "vote_high", "vh");
            TryAddPair_(ref messageLabels, "vote_medium", "vm");
            TryAddPair_(ref messageLabels, "vote_bad", "vb");
            TryAddPair_(ref messageLabels, "icon", "ico");
            TryAddPair_(ref messageLabels, "is_commend_top", "ict");
            TryAddPair_(ref messageLabels, "commend_top_image", "cmt");
            TryAddPair_(ref messageLabels, "company_name", "cn");
            // telephone and tel both give "tel".
            TryAddPair_(ref messageLabels, "telephone", "tel");
            TryAddPair_(ref messageLabels, "fax", "fx");
            TryAddPair_(ref messageLabels, "state", "ste");
            TryAddPair_(ref messageLabels, "url_target_new", "utn");
            TryAddPair_(ref messageLabels, "is_auto_install", "iai");
            TryAddPair_(ref messageLabels, "is_private", "ipr");
            TryAddPair_(ref messageLabels, "is_system", "ist");
            TryAddPair_(ref messageLabels, "is_show_on_desk", "sod");
            TryAddPair_(ref messageLabels, "install_count", "isn");
            TryAddPair_(ref messageLabels, "all_user_count", "auc");
            TryAddPair_(ref messageLabels, "app_id", "ai");
            TryAddPair_(ref messageLabels, "try_time", "tt");
            // memo gives "mm", which is distinct from manager_mobile ("mmb") and mobile ("mb").
            TryAddPair_(ref messageLabels, "memo", "mm");
            TryAddPair_(ref messageLabels, "handle_result", "hr");
            TryAddPair_(ref messageLabels, "handle_user_id", "hui");
            TryAddPair_(ref messageLabels, "handle_time", "ht");
            TryAddPair_(ref messageLabels, "contact", "ct");
            TryAddPair_(ref messageLabels, "app_name", "anm");
            // owner_id shares "io" with is_online in the user-check group, so a packet field
            // tagged "io" can come from either name.
            TryAddPair_(ref messageLabels, "owner_id", "io");
            TryAddPair_(ref messageLabels, "user_count_in_group", "ucg");
            TryAddPair_(ref messageLabels, "user_count_in_site", "ucs");
            TryAddPair_(ref messageLabels, "cur_ver", "cv");
            TryAddPair_(ref messageLabels, "newver", "nv");
            // ///////////////////////////更新相关的key
            TryAddPair_(ref messageLabels, "ftp", "ftp");
            TryAddPair_(ref messageLabels, "ftp_ip", "fi");
            TryAddPair_(ref messageLabels, "ftp_port", "fp");
            // ftp_username and ftp_user share "fu", and ftp_password and ftp_pwd share "fpw", so
            // either spelling builds the same path.
            TryAddPair_(ref messageLabels, "ftp_username", "fu");
            TryAddPair_(ref messageLabels, "ftp_user", "fu");
            TryAddPair_(ref messageLabels, "ftp_password", "fpw");
            TryAddPair_(ref messageLabels, "ftp_pwd", "fpw");
            TryAddPair_(ref messageLabels, "ftp_path", "fpt");
            TryAddPair_(ref messageLabels, "update_filename", "uf");
            TryAddPair_(ref messageLabels, "line_type", "lt");
            TryAddPair_(ref messageLabels, "trade", "ta");
            TryAddPair_(ref messageLabels, "code", "cod");
            TryAddPair_(ref messageLabels, "ctl_type", "clt");
            TryAddPair_(ref messageLabels, "control_type_id", "cti");
            TryAddPair_(ref messageLabels, "creater_user_id", "cui");
            TryAddPair_(ref messageLabels, "keyword", "kw");
            TryAddPair_(ref messageLabels, "is_free", "if");
            TryAddPair_(ref messageLabels, "frequency_of_use", "fou");
            TryAddPair_(ref messageLabels, "help", "hlp");
            TryAddPair_(ref messageLabels, "sample_url", "su");
            TryAddPair_(ref messageLabels, "fun_ctl", "fc");
            TryAddPair_(ref messageLabels, "guid", "gu");
            TryAddPair_(ref messageLabels, "svr_info", "svi");
            TryAddPair_(ref messageLabels, "err_desc", "ed");
            //站点协议
            TryAddPair_(ref messageLabels, "site_id", "si");
            TryAddPair_(ref messageLabels, "is_allow_edit", "ae");
            TryAddPair_(ref messageLabels, "is_allow_design", "ad");
            TryAddPair_(ref messageLabels, "old_owner_id", "ooi");
            TryAddPair_(ref messageLabels, "new_owner_id", "noi");
            TryAddPair_(ref messageLabels, "site_alias", "sa");
            // short_company_name and short_com_name both give "scn".
            TryAddPair_(ref messageLabels, "short_company_name", "scn");
            TryAddPair_(ref messageLabels, "creater_id", "cri");
            // builder_version and builder_ver both give "bv".
            TryAddPair_(ref messageLabels, "builder_version", "bv");
            TryAddPair_(ref messageLabels, "builder_ver", "bv");
            TryAddPair_(ref messageLabels, "app_install_count", "aic");
            TryAddPair_(ref messageLabels, "province_id", "pvi");
            TryAddPair_(ref messageLabels, "city_id", "cii");
            TryAddPair_(ref messageLabels, "area_id", "aid");
            TryAddPair_(ref messageLabels, "domain_name", "dn");
            TryAddPair_(ref messageLabels, "m_domain_name", "mdn");
            TryAddPair_(ref messageLabels, "address", "ar");
            // member_on is "mo" but member_open below is "mop", so similar names can carry
            // unrelated tags.
            TryAddPair_(ref messageLabels, "member_on", "mo");
            TryAddPair_(ref messageLabels, "pc_on", "po");
            TryAddPair_(ref messageLabels, "is_buy_pc", "ibp");
            // The pc, m, wx and app products follow one letter pattern. The open times are "ot",
            // "mot", "wot" and "aot", the expire times "et", "met", "wet" and "aet", and the
            // release times "rt", "mrt", "wrt" and "art".
            TryAddPair_(ref messageLabels, "open_time", "ot");
            TryAddPair_(ref messageLabels, "expire_time", "et");
            TryAddPair_(ref messageLabels, "releaseIng_time", "rt");
            TryAddPair_(ref messageLabels, "m_on", "mn");
            TryAddPair_(ref messageLabels, "is_buy_m", "ibm");
            TryAddPair_(ref messageLabels, "m_open_time", "mot");
            TryAddPair_(ref messageLabels, "m_expire_time", "met");
            TryAddPair_(ref messageLabels, "m_releaseIng_time", "mrt");
            TryAddPair_(ref messageLabels, "wx_on", "wo");
            TryAddPair_(ref messageLabels, "is_buy_wx", "ibw");
            TryAddPair_(ref messageLabels, "wx_open_time", "wot");
            TryAddPair_(ref messageLabels, "wx_expire_time", "wet");
            TryAddPair_(ref messageLabels, "wx_releaseIng_time", "wrt");
            TryAddPair_(ref messageLabels, "app_on", "ao");
            TryAddPair_(ref messageLabels, "is_buy_app", "iba");
            TryAddPair_(ref messageLabels, "app_open_time", "aot");
            TryAddPair_(ref messageLabels, "app_expire_time", "aet");
            TryAddPair_(ref messageLabels, "app_releaseIng_time", "art");
            // source and src both give "sr".
            TryAddPair_(ref messageLabels, "source", "sr");
            TryAddPair_(ref messageLabels, "src", "sr");
            TryAddPair_(ref messageLabels, "is_preview", "ipv");
            TryAddPair_(ref messageLabels, "postcode", "pcd");
            // icp_number and icp_num both give "in".
            TryAddPair_(ref messageLabels, "icp_number", "in");
            TryAddPair_(ref messageLabels, "manager_name", "mnn");
            TryAddPair_(ref messageLabels, "manager_sex", "ms");
            TryAddPair_(ref messageLabels, "manager_eims_id", "mei");
            TryAddPair_(ref messageLabels, "manager_phone", "mp");
            TryAddPair_(ref messageLabels, "manager_fax", "mf");
            TryAddPair_(ref messageLabels, "manager_home_addr", "mha");
            TryAddPair_(ref messageLabels, "manager_email", "me");
            TryAddPair_(ref messageLabels, "manager_post_code", "mpc");
            // count_password ("cp") is separate from password ("pw") and open_page_password
            // ("opp").
            TryAddPair_(ref messageLabels, "count_password", "cp");
            TryAddPair_(ref messageLabels, "open_order", "oo");
            TryAddPair_(ref messageLabels, "open_comment", "oc");
            TryAddPair_(ref messageLabels, "open_page_password", "opp");
            TryAddPair_(ref messageLabels, "check_content", "cct");
            // aspx_2_html and aspx_to_html both give "a2h".
            TryAddPair_(ref messageLabels, "aspx_2_html", "a2h");
            TryAddPair_(ref messageLabels, "show_on_desk", "sod");
            TryAddPair_(ref messageLabels, "open_discount", "odc");
            // open_orderassistdetail and orderassistdetail_open share "odo". The other open_x and
            // x_open pairs, such as open_order "oo" and order_open "oop", have separate tags.
            TryAddPair_(ref messageLabels, "open_orderassistdetail", "odo");
            TryAddPair_(ref messageLabels, "open_shop_card_manager", "osm");
            TryAddPair_(ref messageLabels, "open_integral_set", "ois");
            TryAddPair_(ref messageLabels, "open_site_notify", "osn");
            TryAddPair_(ref messageLabels, "open_finance_manager", "ofm");
            TryAddPair_(ref messageLabels, "open_statistical_report", "osr");
            TryAddPair_(ref messageLabels, "open_statistical_access_content", "osa");
            TryAddPair_(ref messageLabels, "open_cps", "ocp");
            TryAddPair_(ref messageLabels, "open_salestorage", "oss");
            TryAddPair_(ref messageLabels, "open_usergrouplevel", "oul");
            TryAddPair_(ref messageLabels, "open_department", "odp");
            TryAddPair_(ref messageLabels, "open_advisory", "oa");
            TryAddPair_(ref messageLabels, "open_cashcoupon", "occ");
            TryAddPair_(ref messageLabels, "open_giftcoupon", "ogc");
            TryAddPair_(ref messageLabels, "open_instalment", "oim");
            TryAddPair_(ref messageLabels, "open_pgdiscount", "opd");
            TryAddPair_(ref messageLabels, "open_messagenotify", "omn");

            //用户校验相关的key
            TryAddPair_(ref messageLabels, "icp_num", "in");
            TryAddPair_(ref messageLabels, "manager_gender", "mg");
            TryAddPair_(ref messageLabels, "manager_mobile", "mmb");
            TryAddPair_(ref messageLabels, "email", "em");
            TryAddPair_(ref messageLabels, "d_type", "dtp");
            TryAddPair_(ref messageLabels, "c_id", "cid");

            TryAddPair_(ref messageLabels, "login_count", "lc");
            TryAddPair_(ref messageLabels, "create_date", "cdt");
            TryAddPair_(ref messageLabels, "group_id", "gid");
            TryAddPair_(ref messageLabels, "group_name", "gn");
            TryAddPair_(ref messageLabels, "last_login_time", "llt");
            TryAddPair_(ref messageLabels, "result", "res");
            // Like id, ip, url, ver, app, ftp, tel and pay, domain uses the name itself as its
            // tag.
            TryAddPair_(ref messageLabels, "domain", "domain");
            TryAddPair_(ref messageLabels, "m_domain", "mdm");
            TryAddPair_(ref messageLabels, "m_style_range", "msr");
            TryAddPair_(ref messageLabels, "years", "yrs");
            TryAddPair_(ref messageLabels, "member_open", "mop");
            TryAddPair_(ref messageLabels, "order_open", "oop");
            TryAddPair_(ref messageLabels, "comment_open", "cmp");
            TryAddPair_(ref messageLabels, "page_pwd_open", "ppo");
            TryAddPair_(ref messageLabels, "aspx_to_html", "a2h");
            TryAddPair_(ref messageLabels, "discount_open", "dop");
            TryAddPair_(ref messageLabels, "orderassistdetail_open", "odo");
            TryAddPair_(ref messageLabels, "shop_card_mrg_open", "cmo");
            TryAddPair_(ref messageLabels, "integral_set_open", "iso");
            TryAddPair_(ref messageLabels, "site_notify_open", "sno");
            TryAddPair_(ref messageLabels, "finance_mrg_open", "fmo");
            TryAddPair_(ref messageLabels, "statistical_report_open", "sro");
            TryAddPair_(ref messageLabels, "statistical_access_content_open", "sac");
            TryAddPair_(ref messageLabels, "cps_open", "cop");
            TryAddPair_(ref messageLabels, "salestorage_open", "sop");
            TryAddPair_(ref messageLabels, "usergrouplevel_open", "ulo");
            TryAddPair_(ref messageLabels, "department_open", "dpo");
            TryAddPair_(ref messageLabels, "advisory_open", "aop");
            TryAddPair_(ref messageLabels, "cashcoupon_open", "cco");
            TryAddPair_(ref messageLabels, "giftcoupon_open", "gco");
            TryAddPair_(ref messageLabels, "instalment_open", "ilo");
            TryAddPair_(ref messageLabels, "pgdiscount_open", "pdo");
            TryAddPair_(ref messageLabels, "message_open", "mso");
            TryAddPair_(ref messageLabels, "reality_name", "rn");
            // register_time and reg_time both map to "ret".
            TryAddPair_(ref messageLabels, "register_time", "ret");
            TryAddPair_(ref messageLabels, "is_allow_login", "ial");
            TryAddPair_(ref messageLabels, "last_login_ip", "lli");
            TryAddPair_(ref messageLabels, "is_online", "io");
            TryAddPair_(ref messageLabels, "is_actived", "ia");

            TryAddPair_(ref messageLabels, "soft_type", "st");
            TryAddPair_(ref messageLabels, "soft_owner_id", "soi");
            TryAddPair_(ref messageLabels, "soft_user_id", "sui");
            TryAddPair_(ref messageLabels, "site_owner_id", "sti");
            // id_card_number and id_card_num both give "icn".
            TryAddPair_(ref messageLabels, "id_card_number", "icn");
            TryAddPair_(ref messageLabels, "site", "sit");
            TryAddPair_(ref messageLabels, "m_style", "msl");
            TryAddPair_(ref messageLabels, "verified_code", "vc");
            TryAddPair_(ref messageLabels, "parent_pwd", "pp");
            TryAddPair_(ref messageLabels, "child_id", "chi");
            TryAddPair_(ref messageLabels, "child_pwd", "chp");
            TryAddPair_(ref messageLabels, "old_pwd", "opw");
            TryAddPair_(ref messageLabels, "new_pwd", "npw");
            TryAddPair_(ref messageLabels, "reg_time", "ret");
            TryAddPair_(ref messageLabels, "email_verified", "ev");
            TryAddPair_(ref messageLabels, "mobile_verified", "mv");
            TryAddPair_(ref messageLabels, "home_addr", "ha");
            TryAddPair_(ref messageLabels, "balance", "bl");
            TryAddPair_(ref messageLabels, "ukey", "uk");
            TryAddPair_(ref messageLabels, "tel", "tel");
            TryAddPair_(ref messageLabels, "id_card_num", "icn");
            TryAddPair_(ref messageLabels, "office_tel", "otl");
            TryAddPair_(ref messageLabels, "user_state", "uss");
            TryAddPair_(ref messageLabels, "site_group_name", "sgn");
            TryAddPair_(ref messageLabels, "site_group_desc", "sgd");
            TryAddPair_(ref messageLabels, "user_or_group_id", "ugi");
            TryAddPair_(ref messageLabels, "set_type", "set");
            TryAddPair_(ref messageLabels, "role", "rol");
            TryAddPair_(ref messageLabels, "optioner_id", "opi");

            TryAddPair_(ref messageLabels, "group", "grp");
            TryAddPair_(ref messageLabels, "menber_counts", "mc");
            TryAddPair_(ref messageLabels, "site_name", "snm");

            // Each of the *_ver names from ctls_ver to citys_ver has its own tag, and none of
            // these tags equals "ver" or "dv".
            TryAddPair_(ref messageLabels, "ctls_ver", "clv");
            TryAddPair_(ref messageLabels, "ctl_type_ver", "ctv");
            TryAddPair_(ref messageLabels, "app_int_ver", "aiv");
            TryAddPair_(ref messageLabels, "app_ver", "apv");
            TryAddPair_(ref messageLabels, "app_type_ver", "atv");
            TryAddPair_(ref messageLabels, "trade_types_ver", "ttv");
            TryAddPair_(ref messageLabels, "provinces_ver", "pv");
            TryAddPair_(ref messageLabels, "notify_types_ver", "ntv");
            TryAddPair_(ref messageLabels, "areas_ver", "av");
            TryAddPair_(ref messageLabels, "mode_ver", "mdv");
            TryAddPair_(ref messageLabels, "fun_ctl_ver", "fcv");
            TryAddPair_(ref messageLabels, "user_ctl_ver", "ucv");
            TryAddPair_(ref messageLabels, "citys_ver", "cyv");
            TryAddPair_(ref messageLabels, "have_msg", "hm");
            TryAddPair_(ref messageLabels, "site_ver", "sv");
            TryAddPair_(ref messageLabels, "ver_id", "vi");
            TryAddPair_(ref messageLabels, "read_only_create_id", "onc");
            TryAddPair_(ref messageLabels, "condition", "cnd");
            // page_size and page_no give "ps" and "pn", while pageno in a later group gives "pno"
            // and pagecount gives "pgc". The two spellings of page number do not share a tag.
            TryAddPair_(ref messageLabels, "page_size", "ps");
            TryAddPair_(ref messageLabels, "page_no", "pn");
            TryAddPair_(ref messageLabels, "count_create_site", "ccs");
            TryAddPair_(ref messageLabels, "count_create_user", "ccu");

            TryAddPair_(ref messageLabels, "soft_login_id", "sli");
            // delete_user_id gives "dui", and the other user-id names (user_id "ui", soft_user_id
            // "sui", handle_user_id "hui") each have distinct tags.
            TryAddPair_(ref messageLabels, "delete_user_id", "dui");
            TryAddPair_(ref messageLabels, "allow_login", "al");
            TryAddPair_(ref messageLabels, "province", "prv");
            TryAddPair_(ref messageLabels, "city", "cy");
            TryAddPair_(ref messageLabels, "area", "aa");
            TryAddPair_(ref messageLabels, "short_com_name", "scn");
            TryAddPair_(ref messageLabels, "m_state", "mst");
            TryAddPair_(ref messageLabels, "m_expire", "mex");
            TryAddPair_(ref messageLabels, "is_deleted", "idl");
            TryAddPair_(ref messageLabels, "creater_soft_owner_id", "cso");
            TryAddPair_(ref messageLabels, "creater_soft_user_id", "csu");
            TryAddPair_(ref messageLabels, "creater_site_owner_id", "cto");
            // The owner_* triple mirrors the creater_* triple above it: cso/csu/cto for creater
            // and oso/osu/oto for owner.
            TryAddPair_(ref messageLabels, "owner_soft_owner_id", "oso");
            TryAddPair_(ref messageLabels, "owner_soft_user_id", "osu");
            TryAddPair_(ref messageLabels, "owner_site_owner_id", "oto");
            TryAddPair_(ref messageLabels, "status", "stu");

            TryAddPair_(ref messageLabels, "pagecount", "pgc");
            TryAddPair_(ref messageLabels, "rowcount", "rc");
            TryAddPair_(ref messageLabels, "pageno", "pno");

            //额外信息
            TryAddPair_(ref messageLabels, "app_type", "at");
            TryAddPair_(ref messageLabels, "app_url", "au");
            TryAddPair_(ref messageLabels, "receive_url", "ru");
            TryAddPair_(ref messageLabels, "is_allow_edit_data", "iae");
            // site_all and site_use give "sl" and "ss", and site_use_ver at the end gives "suv".
            TryAddPair_(ref messageLabels, "site_all", "sl");
            TryAddPair_(ref messageLabels, "site_use", "ss");
            TryAddPair_(ref messageLabels, "app_all", "apa");
            TryAddPair_(ref messageLabels, "have_new_notify", "hnn");
            TryAddPair_(ref messageLabels, "have_new_site", "hns");
            TryAddPair_(ref messageLabels, "have_new_use_site", "hnu");


            TryAddPair_(ref messageLabels, "wx_language", "wxl");
            TryAddPair_(ref messageLabels, "m_language", "ml");
            TryAddPair_(ref messageLabels, "pc_language", "pcl");
            TryAddPair_(ref messageLabels, "app_language", "apl");


            //支付信息
            TryAddPair_(ref messageLabels, "start", "stt");
            TryAddPair_(ref messageLabels, "get_count", "gcn");
            // pay_id is "pid" while parent_id is "pi", so the two tags differ by one letter.
            TryAddPair_(ref messageLabels, "pay_id", "pid");
            TryAddPair_(ref messageLabels, "order_no", "odn");
            TryAddPair_(ref messageLabels, "pay_time", "ptm");
            TryAddPair_(ref messageLabels, "out_amount", "omt");
            TryAddPair_(ref messageLabels, "in_amount", "imt");
            TryAddPair_(ref messageLabels, "pay_type", "pty");
            TryAddPair_(ref messageLabels, "order_title", "odt");
            TryAddPair_(ref messageLabels, "all_count", "acn");
            TryAddPair_(ref messageLabels, "pay", "pay");

            //门户
            TryAddPair_(ref messageLabels, "page_id", "pgi");
            // Each page section has its own tag plus a separate *_url tag, such as head "hed" and
            // head_url "hul". background_url is "bkr" and bottom_url is "bur", so the url tags do
            // not share one suffix.
            TryAddPair_(ref messageLabels, "head", "hed");
            TryAddPair_(ref messageLabels, "head_url", "hul");
            TryAddPair_(ref messageLabels, "navigate", "nav");
            TryAddPair_(ref messageLabels, "navigate_url", "nul");
            TryAddPair_(ref messageLabels, "banner", "ban");
            TryAddPair_(ref messageLabels, "banner_url", "bul");
            TryAddPair_(ref messageLabels, "content_url", "cul");
            TryAddPair_(ref messageLabels, "bottom", "btm");
            TryAddPair_(ref messageLabels, "bottom_url", "bur");
            TryAddPair_(ref messageLabels, "marketing", "mkt");
            TryAddPair_(ref messageLabels, "marketing_url", "mul");
            TryAddPair_(ref messageLabels, "background", "bck");
            TryAddPair_(ref messageLabels, "background_url", "bkr");
            TryAddPair_(ref messageLabels, "creatives", "crv");
            TryAddPair_(ref messageLabels, "javascript", "jst");
            TryAddPair_(ref messageLabels, "page", "pag");
            TryAddPair_(ref messageLabels, "site_use_ver", "suv");
            // Last entry. A name added after it uses the same TryAddPair_ call, and if that name
            // already appears above, the earlier tag stays.
            TryAddPair_(ref messageLabels, "varified_count", "vct");
        }
        #endregion
    }




}
