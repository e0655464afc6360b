// Stand-in for the cloud sign-in and account service (not to be had): the answers to the
// client's instruction codes, computed from the request and the data file. Every licence, trial,
// expiry or purchase answer refuses: site services are never opened or bought, trials are not
// granted, applications are not owned and no payment is on record.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using SolteVex.MessageClient;

namespace CloudServer
{
    /// <summary>
    /// Answers the client's instruction codes from a CloudStore. Answer parses the request, picks
    /// the handler registered in the constructor and runs it under store.Sync, so handlers change
    /// records without locking of their own. A handler returns null for success, or the error text
    /// for the reply. Reply maps long field names to the label table's short tags, dropping names
    /// whose tag is empty, password fields and read. Login puts the user id in the Session, which
    /// Heartbeat and Versions check. Controller answers only 101 with the server list, and
    /// SiteUpdate only action 402 with a site's builder_ver.
    /// </summary>
    public class Instructions
    {
        private const string NotLoggedIn = "您尚未登陆或登陆已超时";
        private const string Expired = "1970-01-01 00:00:00";

        private readonly CloudStore store;
        private readonly Dictionary<string, Func<Session, Request, Reply, string>> handlers;
        private readonly Dictionary<string, string> codes = new Dictionary<string, string>();

        public Instructions(CloudStore store)
        {
            this.store = store;
            handlers = new Dictionary<string, Func<Session, Request, Reply, string>>
            {
                { "201", Login }, { "202", Logout }, { "203", GetUserState }, { "204", SetUserState },
                { "205", SetPassword }, { "206", ResetPassword }, { "207", GetUserByEmail }, { "208", SetSubordinatePassword },
                { "211", GetUserInformation }, { "212", UpdateUserInformation }, { "214", EditUserAllowLogin }, { "215", GetAllUsers },
                { "220", SendMobileCode }, { "221", CheckMobileCode }, { "222", SendEmailCode }, { "223", CheckEmailCode },
                { "224", SendMobileCode }, { "225", CheckMobileCode },
                { "301", EditSite }, { "310", EditSite }, { "314", EditSite }, { "318", EditSite }, { "311", EditSite },
                { "302", GetAllSites }, { "303", GetOwnSites }, { "304", GetUsedSites }, { "305", GetSiteUsers },
                { "307", AddSiteUser }, { "308", RemoveSiteUser }, { "309", DeleteSite }, { "312", GetSiteInformation }, { "316", CheckUserInSite },
                { "324", Refuse("手机站试用未开通") }, { "325", Refuse("手机站服务未购买") }, { "326", Refuse("站点服务未开通") },
                { "327", CreateSite }, { "332", GetSiteVersions },
                { "401", DeleteGroup }, { "402", GetGroups }, { "403", GrantGroup }, { "404", EditGroup }, { "405", AddGroupUser },
                { "406", RemoveGroupUser }, { "408", CreateGroup },
                { "501", GetNotify }, { "502", SendUserMessage }, { "503", GetUserMessages }, { "504", GetAppNotify },
                { "505", ReadAppNotify }, { "506", ReadNotify }, { "507", (s, q, r) => List(q, r, "notify_types", "notify_type") },
                { "601", (s, q, r) => List(q, r, "apps", "app") }, { "609", GetUserApps }, { "612", GetUserApps }, { "613", CreateSoftOwner }, { "614", CreateSoftUser }, { "615", GetApp },
                { "633", NotAppUser }, { "702", NoPayments },
                { "801", Versions }, { "802", UpdateInformation }, { "813", UpdateInformation },
                { "803", (s, q, r) => List(q, r, "trades", "trade") }, { "804", (s, q, r) => List(q, r, "ctl_types", "ctl_type") },
                { "805", (s, q, r) => List(q, r, "fun_ctls", "fun_ctl") }, { "806", (s, q, r) => List(q, r, "provinces", "province") },
                { "807", (s, q, r) => List(q, r, "citys", "city") }, { "808", (s, q, r) => List(q, r, "areas", "area") },
                { "812", ServerInformation }, { "814", Heartbeat },
            };
        }

        // ---------- controller ----------

        /// <summary>The controller speaks plain XML with long names; 101 lists the message servers.</summary>
        public string Controller(string request)
        {
            XmlDocument doc = new XmlDocument();
            string instruction = "";
            try
            {
                doc.LoadXml(request);
                XmlNode ic = doc.SelectSingleNode("message/instruction");
                instruction = ic == null ? "" : ic.InnerText;
            }
            catch (XmlException)
            {
            }
            StringBuilder sb = new StringBuilder("<message><instruction>" + instruction + "</instruction>");
            if (instruction != "101")
            {
                sb.Append("<errlev>1</errlev><data><error_desc>不支持的指令</error_desc></data></message>");
                return sb.ToString();
            }
            sb.Append("<errlev>0</errlev><data><servers>");
            int i = 1;
            lock (store.Sync)
            {
                foreach (Record s in store.Table("servers"))
                {
                    sb.Append("<server" + i + "><name>" + Escape(s.Get("name")) + "</name><ip>" + Escape(s.Get("ip")) + "</ip><port>" + Escape(s.Get("port")) + "</port></server" + i + ">");
                    i++;
                }
            }
            sb.Append("</servers></data></message>");
            return sb.ToString();
        }

        /// <summary>The site update gateway (a form post answered as eplus/head): action 402 gives the site's version on the server.</summary>
        public string SiteUpdate(IDictionary<string, string> form)
        {
            string action, siteId, userId, result = "-1", description;
            form.TryGetValue("action", out action);
            form.TryGetValue("site_id", out siteId);
            form.TryGetValue("user_id", out userId);
            lock (store.Sync)
            {
                Record site = Sites().FirstOrDefault(x => x.Get("id") == siteId);
                if (action != "402")
                {
                    description = "不支持的操作 " + action;
                }
                else if (site == null)
                {
                    description = "站点不存在";
                }
                else if (site.Get("owner_id") != userId && !store.Table("site_users").Any(x => x.Get("site_id") == siteId && x.Get("user_id") == userId))
                {
                    description = "您没有该站点的权限";
                }
                else
                {
                    result = "0";
                    description = site.Get("builder_ver");
                }
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><eplus><head><result>" + result + "</result><description>" + Escape(description)
                + "</description></head><message></message></eplus>";
        }

        private static string Escape(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? "");
        }

        // ---------- message servers ----------

        public string Answer(Session session, string requestXml)
        {
            Request q = new Request(requestXml);
            Reply r = new Reply(q);
            Func<Session, Request, Reply, string> handler;
            string error;
            if (!q.Valid)
            {
                error = "消息格式错误";
            }
            else if (!handlers.TryGetValue(q.Instruction, out handler))
            {
                error = "云服务替身不支持指令 " + q.Instruction;
            }
            else
            {
                lock (store.Sync)
                {
                    error = handler(session, q, r);
                }
            }
            return error == null ? r.Ok() : r.Error(error);
        }

        private static Func<Session, Request, Reply, string> Refuse(string reason)
        {
            return (s, q, r) => reason;
        }

        private Record User(string id)
        {
            return store.Find("users", "id", id);
        }

        private string RequireLogin(Session s, Request q)
        {
            return s.UserId > 0 ? null : NotLoggedIn;
        }

        private string Login(Session s, Request q, Reply r)
        {
            long id;
            Record user = long.TryParse(q.Arg("user_id"), out id) && id > 0 ? User(id.ToString()) : null;
            if (user == null && q.Arg("mobile") != "")
            {
                user = store.Find("users", "mobile", q.Arg("mobile"));
            }
            if (user == null)
            {
                return "用户不存在";
            }
            if (!string.Equals(Shove._Security.Encrypt.MD5(q.Arg("password"), "utf-8"), user.Get("password_md5"), StringComparison.OrdinalIgnoreCase))
            {
                return "密码错误";
            }
            if (user.Get("is_allow_login") != "1")
            {
                return "该帐号已被禁止登录";
            }
            int count;
            int.TryParse(user.Get("login_count"), out count);
            user["login_count"] = (count + 1).ToString();
            r.Fields(user);
            r.Set("user_id", user.Get("id"));
            user["last_login_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            user["last_login_ip"] = "127.0.0.1";
            user["is_online"] = "1";
            s.UserId = long.Parse(user.Get("id"));
            s.Changed = true;
            string uid = user.Get("id");
            r.List("site_all", Sites().Where(x => x.Get("owner_id") == uid));
            r.List("site_use", UsedSites(uid));
            r.List("app_all", store.Table("apps"));
            r.List("app_type", store.Table("app_types"));
            r.List("notify_type", store.Table("notify_types"));
            return null;
        }

        private IEnumerable<Record> UsedSites(string userId)
        {
            foreach (Record su in store.Table("site_users").Where(x => x.Get("user_id") == userId))
            {
                Record site = Sites().FirstOrDefault(x => x.Get("id") == su.Get("site_id"));
                if (site != null)
                {
                    Record row = new Record();
                    foreach (var kv in site) row[kv.Key] = kv.Value;
                    foreach (var kv in su) if (kv.Key != "site_id" && kv.Key != "user_id") row[kv.Key] = kv.Value;
                    yield return row;
                }
            }
        }

        private string Logout(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user != null)
            {
                user["is_online"] = "0";
            }
            s.UserId = 0;
            return null;
        }

        private string Heartbeat(Session s, Request q, Reply r)
        {
            if (s.UserId <= 0 || q.Arg("user_id") != s.UserId.ToString())
            {
                return NotLoggedIn;
            }
            Record user = User(q.Arg("user_id"));
            bool changed = s.Changed || UnreadMessages(user.Get("id")).Any();
            s.Changed = false;
            r.Set("login_count", user.Get("login_count"));
            r.Set("user_state", user.Get("user_state"));
            r.Set("result", changed ? "1" : "0");
            return null;
        }

        private IEnumerable<Record> UnreadMessages(string userId)
        {
            return store.Table("user_msgs").Where(m => m.Get("receive_id") == userId && m.Get("read") != "1");
        }

        private string Versions(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null || s.UserId.ToString() != user.Get("id"))
            {
                return NotLoggedIn;
            }
            string uid = user.Get("id");
            r.Set("user_state", user.Get("user_state"));
            r.Set("login_count", user.Get("login_count"));
            r.Set("have_new_notify", Notifies(q.Arg("default_identity")).Any() ? "1" : "0");
            r.Set("have_msg", UnreadMessages(uid).Any() ? "1" : "0");
            r.Set("have_new_site", store.Newer("sites", q.Arg("site_ver")).Any(x => x.Get("owner_id") == uid) ? "1" : "0");
            r.Set("have_new_use_site", store.Newer("site_users", q.Arg("site_use_ver")).Any(x => x.Get("user_id") == uid) ? "1" : "0");
            r.Set("ctls_ver", store.LatestVersion("fun_ctls"));
            r.Set("ctl_type_ver", store.LatestVersion("ctl_types"));
            r.Set("app_ver", store.LatestVersion("apps"));
            r.Set("app_type_ver", store.LatestVersion("app_types"));
            r.Set("trade_types_ver", store.LatestVersion("trades"));
            r.Set("provinces_ver", store.LatestVersion("provinces"));
            r.Set("notify_types_ver", store.LatestVersion("notify_types"));
            r.Set("areas_ver", store.LatestVersion("areas"));
            r.Set("fun_ctl_ver", store.LatestVersion("fun_ctls"));
            r.Set("citys_ver", store.LatestVersion("citys"));
            return null;
        }

        private IEnumerable<Record> Notifies(string identity)
        {
            return store.Table("notifys").Where(n => n.Get("default_identity") == "" || n.Get("default_identity") == identity);
        }

        private string GetNotify(Session s, Request q, Reply r)
        {
            r.List("notify", Notifies(q.Arg("default_identity")));
            return null;
        }

        private string GetUserMessages(Session s, Request q, Reply r)
        {
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            List<Record> unread = UnreadMessages(q.Arg("user_id")).ToList();
            r.List("user_msg", unread);
            foreach (Record m in unread)
            {
                m["read"] = "1";
            }
            return null;
        }

        private string SendUserMessage(Session s, Request q, Reply r)
        {
            if (User(q.Arg("user_id")) == null || User(q.Arg("receive_id")) == null)
            {
                return "用户不存在";
            }
            Record m = new Record();
            m["id"] = store.NextId("user_msgs").ToString();
            m["sender_id"] = q.Arg("user_id");
            m["receive_id"] = q.Arg("receive_id");
            m["sender_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            m["content"] = q.Arg("content");
            store.Table("user_msgs").Add(m);
            return null;
        }

        private string GetAppNotify(Session s, Request q, Reply r)
        {
            r.List("app_notify", store.Table("app_notifys"));
            return null;
        }

        private string ReadNotify(Session s, Request q, Reply r)
        {
            return CountRead("notifys", q, r);
        }

        private string ReadAppNotify(Session s, Request q, Reply r)
        {
            return CountRead("app_notifys", q, r);
        }

        private string CountRead(string table, Request q, Reply r)
        {
            Record n = store.Find(table, "id", q.Arg("notify_id"));
            if (n == null)
            {
                return "通知不存在";
            }
            int count;
            int.TryParse(n.Get("reader_count"), out count);
            n["reader_count"] = (count + 1).ToString();
            r.Set("read_count", n.Get("reader_count"));
            return null;
        }

        private string List(Request q, Reply r, string table, string label)
        {
            r.List(label, store.Newer(table, q.Arg("data_ver")));
            return null;
        }

        private string UpdateInformation(Session s, Request q, Reply r)
        {
            string newest = store.Single("update").Get("newver");
            r.Set("newver", newest);
            // Download places are given only when the client is older than the newest version;
            // versions are "X.Y.Z,NNNN" and compare by the number after the comma.
            r.List("ftp", VersionNumber(q.Arg("cur_ver")) < VersionNumber(newest) ? store.Table("update") : new List<Record>());
            return null;
        }

        private static int VersionNumber(string version)
        {
            int number;
            return int.TryParse(version.Substring(version.IndexOf(',') + 1), out number) ? number : -1;
        }

        private string ServerInformation(Session s, Request q, Reply r)
        {
            r.Set("svr_info", store.Single("server_info").Get("svr_info"));
            return null;
        }

        private string GetUserState(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            r.Set("id", user.Get("id"));
            r.Set("user_state", user.Get("user_state"));
            r.Set("name", user.Get("name"));
            return null;
        }

        private string SetUserState(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            user["user_state"] = q.Arg("state");
            return null;
        }

        private string SetPassword(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            if (!string.Equals(Shove._Security.Encrypt.MD5(q.Arg("old_pwd"), "utf-8"), user.Get("password_md5"), StringComparison.OrdinalIgnoreCase))
            {
                return "原密码错误";
            }
            user["password_md5"] = Shove._Security.Encrypt.MD5(q.Arg("new_pwd"), "utf-8");
            return null;
        }

        private string ResetPassword(Session s, Request q, Reply r)
        {
            // No mail can be sent from here, so a reset is refused rather than pretended.
            return User(q.Arg("user_id")) == null ? "用户不存在" : "无法发送重置密码邮件";
        }

        private string GetUserByEmail(Session s, Request q, Reply r)
        {
            Record user = store.Find("users", "email", q.Arg("email"));
            if (user == null)
            {
                return "该邮箱未注册";
            }
            r.Set("user_id", user.Get("id"));
            r.Set("name", user.Get("name"));
            return null;
        }

        private string SetSubordinatePassword(Session s, Request q, Reply r)
        {
            Record parent = User(q.Arg("parent_id"));
            Record child = User(q.Arg("child_id"));
            if (parent == null || child == null)
            {
                return "用户不存在";
            }
            if (!string.Equals(Shove._Security.Encrypt.MD5(q.Arg("parent_pwd"), "utf-8"), parent.Get("password_md5"), StringComparison.OrdinalIgnoreCase))
            {
                return "密码错误";
            }
            if (child.Get("creater_id") != parent.Get("id"))
            {
                return "不是您的下级帐号";
            }
            child["password_md5"] = Shove._Security.Encrypt.MD5(q.Arg("child_pwd"), "utf-8");
            return null;
        }

        private string GetUserInformation(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            r.Fields(user);
            r.Set("user_id", user.Get("id"));
            r.Set("reg_time", user.Get("register_time"));
            r.Set("home_addr", user.Get("address"));
            r.Set("office_tel", user.Get("telephone"));
            return null;
        }

        private string UpdateUserInformation(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                // 212 also sets roles (user_or_group_id); roles are not kept by the stand-in.
                return q.Arg("user_or_group_id") != "" ? "云服务替身不支持角色设置" : "用户不存在";
            }
            foreach (string field in new[] { "name", "gender", "email", "mobile", "fax", "postcode", "company_name" })
            {
                if (q.Has(field)) user[field] = q.Arg(field);
            }
            if (q.Has("home_addr")) user["address"] = q.Arg("home_addr");
            if (q.Has("office_tel")) user["telephone"] = q.Arg("office_tel");
            return null;
        }

        private string EditUserAllowLogin(Session s, Request q, Reply r)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            string allow = q.Arg("allow_login").ToLowerInvariant();
            user["is_allow_login"] = allow == "1" || allow == "true" ? "1" : "0";
            return null;
        }

        private string GetAllUsers(Session s, Request q, Reply r)
        {
            string uid = q.Arg("user_id");
            if (User(uid) == null)
            {
                return "用户不存在";
            }
            bool onlyCreated = q.Arg("read_only_create_id").ToLowerInvariant() == "true";
            string condition = q.Arg("condition");
            List<Record> users = store.Table("users")
                .Where(u => u.Get("creater_id") == uid || (!onlyCreated && u.Get("soft_owner_id") == User(uid).Get("soft_owner_id")))
                .Where(u => condition == "" || condition == "0" || u.Get("name").Contains(condition) || u.Get("reality_name").Contains(condition))
                .ToList();
            int size, no;
            if (!int.TryParse(q.Arg("page_size"), out size) || size <= 0) size = 20;
            if (!int.TryParse(q.Arg("page_no"), out no) || no < 0) no = 0;
            int pages = Math.Max(1, (users.Count + size - 1) / size);
            r.Set("rowcount", users.Count.ToString());
            r.Set("pagecount", pages.ToString());
            r.Set("pageno", no.ToString());
            r.List("user", users.Skip(no * size).Take(size));
            return null;
        }

        /// <summary>A new account (613 registers an owner, 614 an account under its creator); it is not activated.</summary>
        private Record NewUser(Request q, Record creator)
        {
            Record user = new Record();
            user["id"] = store.NextId("users").ToString();
            foreach (string field in new[] { "name", "company_name", "email", "telephone", "mobile", "gender", "fax" })
            {
                user[field] = q.Arg(field);
            }
            user["password_md5"] = Shove._Security.Encrypt.MD5(q.Arg("password"), "utf-8");
            user["address"] = q.Arg("home_addr");
            user["reality_name"] = "";
            user["is_actived"] = "0";
            user["is_allow_login"] = user["user_state"] = "1";
            user["login_count"] = "0";
            user["register_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            user["email_verified"] = user["mobile_verified"] = "0";
            user["default_identity"] = creator == null ? "1" : "2";
            user["soft_type"] = creator == null ? q.Arg("soft_type") : creator.Get("soft_type");
            user["creater_id"] = creator == null ? "0" : creator.Get("id");
            user["soft_owner_id"] = creator == null ? user["id"] : creator.Get("soft_owner_id");
            user["site_owner_id"] = creator == null ? user["id"] : creator.Get("site_owner_id");
            user["soft_user_id"] = user["id"];
            store.Table("users").Add(user);
            return user;
        }

        private string CreateSoftOwner(Session s, Request q, Reply r)
        {
            if (store.Find("users", "name", q.Arg("name")) != null)
            {
                return "用户名已存在";
            }
            r.Set("soft_owner_id", NewUser(q, null).Get("id"));
            return null;
        }

        private string CreateSoftUser(Session s, Request q, Reply r)
        {
            Record creator = User(q.Arg("creater_id"));
            if (creator == null)
            {
                return "用户不存在";
            }
            if (store.Find("users", "name", q.Arg("name")) != null)
            {
                return "用户名已存在";
            }
            r.Set("soft_user_id", NewUser(q, creator).Get("id"));
            return null;
        }

        private string SendMobileCode(Session s, Request q, Reply r)
        {
            return SendCode(q, "mobile");
        }

        private string SendEmailCode(Session s, Request q, Reply r)
        {
            return SendCode(q, "email");
        }

        /// <summary>No SMS or mail leaves this machine: the code is printed on the stand-in's console.</summary>
        private string SendCode(Request q, string kind)
        {
            Record user = User(q.Arg("user_id"));
            if (user == null)
            {
                return "用户不存在";
            }
            string code = new Random().Next(100000, 999999).ToString();
            codes[kind + ":" + user.Get("id")] = code + "|" + q.Arg(kind);
            Console.WriteLine("verification code for user " + user.Get("id") + " (" + kind + " " + q.Arg(kind) + "): " + code);
            return null;
        }

        private string CheckMobileCode(Session s, Request q, Reply r)
        {
            return CheckCode(q, "mobile");
        }

        private string CheckEmailCode(Session s, Request q, Reply r)
        {
            return CheckCode(q, "email");
        }

        private string CheckCode(Request q, string kind)
        {
            Record user = User(q.Arg("user_id"));
            string sent;
            if (user == null || !codes.TryGetValue(kind + ":" + user.Get("id"), out sent) || sent.Split('|')[0] != q.Arg("verified_code"))
            {
                return "验证码错误";
            }
            codes.Remove(kind + ":" + user.Get("id"));
            user[kind] = sent.Split('|')[1];
            user[kind + "_verified"] = "1";
            return null;
        }

        private Record OwnSite(Request q, out string error)
        {
            Record site = Sites().FirstOrDefault(x => x.Get("id") == q.Arg("site_id"));
            error = site == null ? "站点不存在" : null;
            return site;
        }

        /// <summary>The sites that have not been deleted.</summary>
        private IEnumerable<Record> Sites()
        {
            return store.Table("sites").Where(x => x.Get("is_deleted") != "1");
        }

        private string EditSite(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            foreach (string field in site.Keys.ToList())
            {
                if (field != "id" && field != "owner_id" && q.Has(field))
                {
                    site[field] = q.Arg(field);
                }
            }
            foreach (string[] alias in new[] { new[] { "desc", "description" }, new[] { "icp_num", "icp_number" }, new[] { "telphone", "telephone" }, new[] { "short_com_name", "short_company_name" } })
            {
                if (q.Has(alias[0])) site[alias[1]] = q.Arg(alias[0]);
            }
            site["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return null;
        }

        private string GetAllSites(Session s, Request q, Reply r)
        {
            string uid = q.Arg("user_id");
            r.List("site", store.Newer("sites", q.Arg("data_ver")).Where(x => x.Get("is_deleted") != "1" && (x.Get("owner_id") == uid || x.Get("creater_id") == uid)));
            return null;
        }

        private string GetOwnSites(Session s, Request q, Reply r)
        {
            string uid = q.Arg("user_id");
            r.List("site", Sites().Where(x => x.Get("owner_id") == uid));
            return null;
        }

        private string GetUsedSites(Session s, Request q, Reply r)
        {
            r.List("site", UsedSites(q.Arg("user_id")));
            return null;
        }

        private string GetSiteUsers(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            List<Record> rows = new List<Record>();
            foreach (Record su in store.Table("site_users").Where(x => x.Get("site_id") == site.Get("id")))
            {
                Record user = User(su.Get("user_id"));
                if (user == null) continue;
                Record row = new Record();
                foreach (var kv in user) row[kv.Key] = kv.Value;
                foreach (var kv in su) if (kv.Key != "site_id" && kv.Key != "user_id") row[kv.Key] = kv.Value;
                rows.Add(row);
            }
            r.List("user", rows);
            return null;
        }

        private string AddSiteUser(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            Record su = store.Table("site_users").FirstOrDefault(x => x.Get("site_id") == site.Get("id") && x.Get("user_id") == q.Arg("user_id"));
            if (su == null)
            {
                su = new Record();
                su["site_id"] = site.Get("id");
                su["user_id"] = q.Arg("user_id");
                store.Table("site_users").Add(su);
            }
            su["is_allow_design"] = q.Arg("is_allow_design");
            su["is_allow_edit"] = q.Arg("is_allow_edit");
            su["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return null;
        }

        private string RemoveSiteUser(Session s, Request q, Reply r)
        {
            int removed = store.Table("site_users").RemoveAll(x => x.Get("site_id") == q.Arg("site_id") && x.Get("user_id") == q.Arg("user_id"));
            return removed == 0 ? "该用户不在站点中" : null;
        }

        private string DeleteSite(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            if (site.Get("owner_id") != q.Arg("soft_owner_id"))
            {
                return "您不是该站点的拥有者";
            }
            site["is_deleted"] = "1";
            site["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            return null;
        }

        private string CheckUserInSite(Session s, Request q, Reply r)
        {
            string uid = q.Arg("user_id"), sid = q.Arg("site_id");
            bool inSite = Sites().Any(x => x.Get("id") == sid && x.Get("owner_id") == uid)
                || store.Table("site_users").Any(x => x.Get("site_id") == sid && x.Get("user_id") == uid);
            r.Set("result", inSite ? "1" : "0");
            return null;
        }

        // ---------- the back office's permission groups of a site ----------

        private Record Group(Request q, out string error)
        {
            Record group = store.Find("groups", "id", q.Arg("group_id"));
            error = group == null ? "该组不存在" : null;
            return group;
        }

        private string GetGroups(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            List<Record> rows = new List<Record>();
            foreach (Record g in store.Table("groups").Where(x => x.Get("site_id") == site.Get("id")))
            {
                Record row = new Record();
                foreach (var kv in g) row[kv.Key] = kv.Value;
                row["menber_counts"] = store.Table("group_users").Count(x => x.Get("group_id") == g.Get("id")).ToString();
                row["site_name"] = site.Get("name");
                rows.Add(row);
            }
            r.List("group", rows);
            return null;
        }

        private string CreateGroup(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            if (store.Table("groups").Any(x => x.Get("site_id") == site.Get("id") && x.Get("name") == q.Arg("site_group_name")))
            {
                return "该组名已存在";
            }
            Record g = new Record();
            g["id"] = store.NextId("groups").ToString();
            g["name"] = q.Arg("site_group_name");
            g["description"] = q.Arg("site_group_desc");
            g["site_id"] = site.Get("id");
            g["user_id"] = q.Arg("user_id");
            g["create_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            store.Table("groups").Add(g);
            r.Set("group_id", g["id"]);
            return null;
        }

        private string EditGroup(Session s, Request q, Reply r)
        {
            string error;
            Record g = Group(q, out error);
            if (g == null)
            {
                return error;
            }
            g["name"] = q.Arg("group_name");
            g["description"] = q.Arg("desc");
            return null;
        }

        private string DeleteGroup(Session s, Request q, Reply r)
        {
            string error;
            Record g = Group(q, out error);
            if (g == null)
            {
                return error;
            }
            store.Table("groups").Remove(g);
            store.Table("group_users").RemoveAll(x => x.Get("group_id") == g.Get("id"));
            return null;
        }

        private string AddGroupUser(Session s, Request q, Reply r)
        {
            string error;
            Record g = Group(q, out error);
            if (g == null)
            {
                return error;
            }
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            if (!store.Table("group_users").Any(x => x.Get("group_id") == g.Get("id") && x.Get("user_id") == q.Arg("user_id")))
            {
                Record gu = new Record();
                gu["group_id"] = g.Get("id");
                gu["user_id"] = q.Arg("user_id");
                store.Table("group_users").Add(gu);
            }
            // A user of the group's site is that site's user under the group now (as GrantGroup).
            Record su = store.Table("site_users").FirstOrDefault(x => x.Get("site_id") == g.Get("site_id") && x.Get("user_id") == q.Arg("user_id"));
            if (su != null)
            {
                su["group_id"] = g.Get("id");
                su["group_name"] = g.Get("name");
                su["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return null;
        }

        private string RemoveGroupUser(Session s, Request q, Reply r)
        {
            int removed = store.Table("group_users").RemoveAll(x => x.Get("group_id") == q.Arg("group_id") && x.Get("user_id") == q.Arg("user_id"));
            return removed == 0 ? "该用户不在组中" : null;
        }

        /// <summary>Gives the members of a group the use of a site: each becomes a site user, under the group.</summary>
        private string GrantGroup(Session s, Request q, Reply r)
        {
            string error;
            Record g = Group(q, out error);
            Record site = g == null ? null : OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            foreach (Record gu in store.Table("group_users").Where(x => x.Get("group_id") == g.Get("id")))
            {
                Record su = store.Table("site_users").FirstOrDefault(x => x.Get("site_id") == site.Get("id") && x.Get("user_id") == gu.Get("user_id"));
                if (su == null)
                {
                    su = new Record();
                    su["site_id"] = site.Get("id");
                    su["user_id"] = gu.Get("user_id");
                    su["is_allow_design"] = su["is_allow_edit"] = "1";
                    store.Table("site_users").Add(su);
                }
                su["group_id"] = g.Get("id");
                su["group_name"] = g.Get("name");
                su["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            return null;
        }

        private string GetSiteInformation(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            Record row = new Record();
            foreach (var kv in site) row[kv.Key] = kv.Value;
            row["site_id"] = site.Get("id");
            // No site service has been bought or opened here, and every term has run out.
            foreach (string flag in new[] { "member_on", "pc_on", "is_buy_pc", "m_on", "is_buy_m", "wx_on", "is_buy_wx", "app_on", "is_buy_app", "is_preview",
                "open_order", "open_comment", "open_page_password", "check_content", "aspx_2_html", "open_discount", "open_orderassistdetail", "open_shop_card_manager",
                "open_integral_set", "open_site_notify", "open_finance_manager", "open_statistical_report", "open_statistical_access_content", "open_cps",
                "open_salestorage", "open_usergrouplevel", "open_department", "open_advisory", "open_cashcoupon", "open_giftcoupon", "open_instalment",
                "open_pgdiscount", "open_messagenotify" })
            {
                row[flag] = "0";
            }
            foreach (string time in new[] { "open_time", "expire_time", "releaseIng_time", "m_open_time", "m_expire_time", "m_releaseIng_time",
                "wx_open_time", "wx_expire_time", "wx_releaseIng_time", "app_open_time", "app_expire_time", "app_releaseIng_time" })
            {
                row[time] = Expired;
            }
            r.Item("site", row);
            return null;
        }

        private string CreateSite(Session s, Request q, Reply r)
        {
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            // An application with a price is installed only once bought, and no purchase is on record.
            Record app = store.Find("apps", "id", q.Arg("app_id"));
            decimal price;
            if (app != null && decimal.TryParse(app.Get("price"), out price) && price > 0)
            {
                return "该应用为收费应用，请先购买";
            }
            Record site = new Record();
            foreach (string field in new[] { "name", "site_alias", "description", "guid", "company_name", "trade_type_id", "province_id", "city_id", "area_id",
                "domain_name", "m_domain_name", "ftp_ip", "ftp_port", "ftp_username", "ftp_password", "ftp_path", "app_id", "source" })
            {
                site[field] = q.Arg(field);
            }
            site["id"] = Math.Max(store.NextId("sites"), 20001).ToString();
            site["owner_id"] = q.Arg("user_id");
            site["creater_id"] = q.Arg("user_id");
            site["create_time"] = site["data_ver"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            site["is_deleted"] = "0";
            site["status"] = "1";
            store.Table("sites").Add(site);
            r.Set("site_id", site["id"]);
            return null;
        }

        private string GetSiteVersions(Session s, Request q, Reply r)
        {
            string error;
            Record site = OwnSite(q, out error);
            if (site == null)
            {
                return error;
            }
            // The site's version and the newest one, each split as "name,number" ("4.2.15,4215").
            r.Item("site", VersionItem(site.Get("builder_ver")));
            r.Item("version", VersionItem(store.Single("update").Get("newver")));
            return null;
        }

        private static Record VersionItem(string version)
        {
            string[] parts = version.Split(',');
            Record item = new Record();
            item["name"] = parts[0];
            item["ver_id"] = parts.Length > 1 ? parts[1] : "";
            return item;
        }

        private string GetUserApps(Session s, Request q, Reply r)
        {
            if (User(q.Arg("user_id")) == null)
            {
                return "用户不存在";
            }
            // Only the free system applications are installed for a user; nothing is bought.
            r.List("app", store.Table("apps").Where(a => a.Get("is_system") == "1" && a.Get("price") == "0"));
            return null;
        }

        private string GetApp(Session s, Request q, Reply r)
        {
            Record app = store.Find("apps", "id", q.Arg("app_id"));
            if (app == null)
            {
                return "应用不存在";
            }
            r.Fields(app);
            return null;
        }

        private string NotAppUser(Session s, Request q, Reply r)
        {
            // Ownership of an application rests on a purchase, and none is on record.
            r.Set("result", "0");
            return null;
        }

        private string NoPayments(Session s, Request q, Reply r)
        {
            r.Set("all_count", "0");
            r.List("pay", new List<Record>());
            return null;
        }
    }

    /// <summary>A decrypted &lt;msg&gt; request: instruction and arguments under the short tags.</summary>
    public class Request
    {
        private readonly XmlDocument doc = new XmlDocument();
        public readonly bool Valid;
        public readonly string Instruction = "";

        public Request(string xml)
        {
            try
            {
                doc.LoadXml(xml);
                Instruction = Text(mcLabelConfig.GetLabelPath("message", "instruction"));
                Valid = Instruction != "";
            }
            catch (XmlException)
            {
            }
        }

        public string Text(string path)
        {
            XmlNode n = doc.SelectSingleNode(path);
            return n == null ? "" : n.InnerText;
        }

        public bool Has(string name)
        {
            string tag = Reply.Tag(name);
            return tag != "" && doc.SelectSingleNode(mcLabelConfig.GetLabelPath("message", "data") + "/" + tag) != null;
        }

        public string Arg(string name)
        {
            string tag = Reply.Tag(name);
            return tag == "" ? "" : Text(mcLabelConfig.GetLabelPath("message", "data") + "/" + tag);
        }

        public string Header(string name)
        {
            return Text(mcLabelConfig.GetLabelPath("message", name));
        }
    }

    /// <summary>A &lt;msg&gt; reply built with the short tags of the client's label table.</summary>
    public class Reply
    {
        private static readonly Dictionary<string, string> tags = new Dictionary<string, string>();
        private readonly XmlDocument doc = new XmlDocument();
        private readonly XmlElement data;

        public Reply(Request q)
        {
            XmlElement msg = doc.CreateElement(Tag("message"));
            doc.AppendChild(msg);
            foreach (string header in new[] { "ver", "id", "instruction", "sign" })
            {
                Append(msg, Tag(header), q.Header(header));
            }
            data = doc.CreateElement(Tag("data"));
        }

        /// <summary>Short tag of a long field name, "" for a name the label table lacks.</summary>
        public static string Tag(string name)
        {
            lock (tags)
            {
                string tag;
                if (!tags.TryGetValue(name, out tag))
                {
                    tag = mcLabelConfig.GetLabelPath(name);
                    tags[name] = tag;
                }
                return tag;
            }
        }

        private XmlElement Append(XmlElement parent, string tag, string value)
        {
            XmlElement e = doc.CreateElement(tag);
            e.InnerText = value ?? "";
            parent.AppendChild(e);
            return e;
        }

        public void Set(string name, string value)
        {
            string tag = Tag(name);
            if (tag == "")
            {
                return;
            }
            XmlNode old = data.SelectSingleNode(tag);
            if (old != null)
            {
                data.RemoveChild(old);
            }
            Append(data, tag, value);
        }

        private void Fill(XmlElement parent, Record record)
        {
            HashSet<string> used = new HashSet<string>();
            foreach (var kv in record)
            {
                string tag = kv.Key.StartsWith("password") || kv.Key == "read" ? "" : Tag(kv.Key);
                if (tag != "" && used.Add(tag))
                {
                    Append(parent, tag, kv.Value);
                }
            }
        }

        public void Fields(Record record)
        {
            Fill(data, record);
        }

        public void Item(string label, Record record)
        {
            XmlElement e = doc.CreateElement(Tag(label));
            Fill(e, record);
            data.AppendChild(e);
        }

        /// <summary>A list under the label's tag plus "s", items named tag0, tag1 ...</summary>
        public void List(string label, IEnumerable<Record> records)
        {
            string tag = Tag(label);
            XmlElement list = doc.CreateElement(tag + "s");
            int i = 0;
            foreach (Record r in records)
            {
                XmlElement item = doc.CreateElement(tag + i);
                Fill(item, r);
                list.AppendChild(item);
                i++;
            }
            data.AppendChild(list);
        }

        public string Ok()
        {
            Append(doc.DocumentElement, Tag("errlev"), "0");
            doc.DocumentElement.AppendChild(data);
            return doc.OuterXml;
        }

        public string Error(string description)
        {
            Append(doc.DocumentElement, Tag("errlev"), "1");
            XmlElement d = doc.CreateElement(Tag("data"));
            Append(d, Tag("error_desc"), description);
            doc.DocumentElement.AppendChild(d);
            return doc.OuterXml;
        }
    }
}
