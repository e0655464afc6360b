/*
 * Represents a site administrator loaded from a local copy of the user authorization table. That
 * local table is pulled from the cloud whenever it does not yet exist. Instances are built by id
 * and cached under an "AdminUser." key, built from a DataRow, or read in pages through
 * QueryByObject, and the id and paging paths first make sure the local table exists through
 * GetRemoteTempData. Permission rule lists are read lazily from T_BPower on first access and kept
 * on the instance, so a cached user keeps them until ClearCache evicts it. The site owner is
 * special-cased: it skips rule lookups and keeps its id even when no row exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    public class AdminUser : SolteVex.Site.Service.Base.Service, IAdminUser
    {
        /// <summary>
        /// TableID drives the existence check, the cloud sync and the drop in Refresh, while
        /// TableName is used for the actual queries. Both must refer to the same table, or a
        /// refresh will not rebuild what the queries read.
        /// </summary>
        protected static long TableID = 155;
        protected static string TableName = "T_TempImpowerUser";

        /// <summary>
        /// Columns selected on every full load. Init reads each of them by name, so a column added
        /// here needs a matching property and Init line, and a column removed here makes Init
        /// throw. The array also serves as the lock object in Create(long).
        /// </summary>
        public static string[] QueryFields = 
        new string[]
        {
            "id",
            "name",
            "reality_name",
            "register_time",
            "is_allow_login",
            "login_count",
            "last_login_time",
            "last_login_ip",
            "is_online",
            "is_actived",
            "default_identity",
            "soft_type",
            "soft_owner_id",
            "soft_user_id",
            "site_owner_id",
            "company_name",
            "email",
            "telephone",
            "mobile",
            "id_card_number",
            "address",
            "postcode",
            "is_allow_design",
            "is_allow_edit_data",
            "group_id",
            "group_name",
            "impowerproduct",
            "softpower",
            "sitepower"
        };

        private string _Name = string.Empty;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public string Reality_Name { get; set; }
        public string Register_Time { get; set; }
        public string Is_Allow_Login { get; set; }
        public string Login_Count { get; set; }
        public string Last_Login_Time { get; set; }
        public string Last_Login_Ip { get; set; }
        public string Is_Online { get; set; }
        public string Is_Actived { get; set; }
        public string Default_Identity { get; set; }
        public string Soft_Type { get; set; }
        public string Soft_Owner_Id { get; set; }
        public string Soft_User_Id { get; set; }
        public string Site_Owner_Id { get; set; }
        public string Company_Name { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string Mobile { get; set; }
        public string Id_Card_Number { get; set; }
        public string Address { get; set; }
        public string PostCode { get; set; }
        public string Is_Allow_Design { get; set; }
        public string Is_Allow_Edit_Data { get; set; }
        public string Group_Id { get; set; }
        public string Group_Name { get; set; }
        public string ImpowerProduct { get; set; }
        public string SoftPower { get; set; }
        public string SitePower { get; set; }

        /// <summary>
        /// Loads one user by id and leaves the properties empty whenever the row cannot be read, so
        /// ID alone tells callers the outcome. Create(long) relies on this and caches only results
        /// with ID &gt;= 1.
        /// </summary>
        protected AdminUser(long id)
        {
            base.TableID = TableID;
            string erMsg = string.Empty;
            // If the local table is missing and cannot be pulled from the cloud, the id is still
            // taken as given but no fields are loaded, so such an instance looks valid by ID.
            if (!GetRemoteTempData(out erMsg))
            {
                ID = id;
                return;
            }

            // A non-positive id or a connection that cannot be opened marks the instance invalid
            // with ID = -1. The new AdminUser(-1) calls made by Create and Ower end with ID = -1
            // either here or at the branch above.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id.ToString(), string.Empty, 0, 0);
            }
            catch (System.Exception ex)
            {
                // On a query error ID is not assigned here and the fields stay empty.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }

            CloseFactory(false);
            // When no row is found, a non-owner id returns at once with ID left as the base class
            // set it. For the site owner, the local table is refreshed (dropped and pulled again)
            // and ID is set to id whether or not the refresh succeeds, with the fields still
            // empty. As a result, the owner always resolves to a usable ID even without a row.
            if (dt == null || dt.Rows.Count <= 0)
            {
                if (SitePublicValue.SiteInfo.OwnerId != id || Refresh())
                {
                    if (dt != null)
                        dt.Dispose();

                    if(SitePublicValue.SiteInfo.OwnerId == id)
                        ID = id;

                    return;
                }

                ID = id;
                return;
            }
            // Only the first matching row is used.
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        protected AdminUser(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        public static AdminUser Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<AdminUser>(rowInfo, 50000);
        }

        /// <summary>
        /// CreateGeneral and Create(long[]) make the identical call, passing TableID and
        /// QueryFields so a batch load selects the same columns as a single load.
        /// </summary>
        public static List<AdminUser> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<AdminUser, AdminUser>(TableID, ids, QueryFields);
        }
        public static List<AdminUser> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<AdminUser, AdminUser>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// Counts rows matching a raw condition string that is placed into the query as given. Any
        /// exception is logged and 0 is returned, so a failure looks the same as no matches. Unlike
        /// the id and paging loaders, it does not call GetRemoteTempData first.
        /// </summary>
        public static long Count(string codition)
        {
            string erMsg = string.Empty;

            DBFactory dbf = DBFactory.Create(false);
            try
            {
                long count = dbf.Factory.GetRowCount(AdminUser.TableName, codition);
                dbf.CloseFactory(false);
                return count;
            }
            catch (System.Exception e1)
            {
                dbf.CloseFactory(true);
                erMsg = e1.Message;
                SitePublicFunction.RecordError(e1);
            }
            dbf.CloseFactory(false);

            return 0;
        }
    
        /// <summary>
        /// Copies a row into the properties as strings; only Id is parsed, and it falls back to 0
        /// when it is not a number. A null row leaves everything at its defaults. Flags and dates
        /// stay raw text, so callers compare them as strings.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["name"].ToString();
            Reality_Name = rowInfo["reality_name"].ToString();
            Register_Time = rowInfo["register_time"].ToString();
            Is_Allow_Login = rowInfo["is_allow_login"].ToString();
            Login_Count = rowInfo["login_count"].ToString();
            Last_Login_Time = rowInfo["last_login_time"].ToString();
            Last_Login_Ip = rowInfo["last_login_ip"].ToString();
            Is_Online = rowInfo["is_online"].ToString();
            Is_Actived = rowInfo["is_actived"].ToString();
            Default_Identity = rowInfo["default_identity"].ToString();
            Soft_Type = rowInfo["soft_type"].ToString();
            Soft_Owner_Id = rowInfo["soft_owner_id"].ToString();
            Soft_User_Id = rowInfo["soft_user_id"].ToString();
            Site_Owner_Id = rowInfo["site_owner_id"].ToString();
            Company_Name = rowInfo["company_name"].ToString();
            Email = rowInfo["email"].ToString();
            Telephone = rowInfo["telephone"].ToString();
            Mobile = rowInfo["mobile"].ToString();
            Id_Card_Number = rowInfo["id_card_number"].ToString();
            Address = rowInfo["address"].ToString();
            PostCode = rowInfo["postcode"].ToString();
            Is_Allow_Design = rowInfo["is_allow_design"].ToString();
            Is_Allow_Edit_Data = rowInfo["is_allow_edit_data"].ToString();
            Group_Id = rowInfo["group_id"].ToString();
            Group_Name = rowInfo["group_name"].ToString();
            ImpowerProduct = rowInfo["impowerproduct"].ToString();
            SoftPower = rowInfo["softpower"].ToString();
            SitePower = rowInfo["sitepower"].ToString();
        }

        /// <summary>
        /// Returns a cached instance when one exists, otherwise loads and caches it. It never
        /// returns null, so callers check ID instead.
        /// </summary>
        public static AdminUser Create(long id)
        {
            if (id < 1)
                return new AdminUser(-1);

            // The lock spans the lookup, the load and the store, so two requests for the same id
            // cannot both miss the cache and build separate instances. It also serializes loads
            // for different ids.
            lock (QueryFields)
            {
                // For example, id 42 gives the key "AdminUser.42". ClearCache removes entries
                // using the same format, so both must change together.
                string cacheKey = "AdminUser." + id.ToString();
                AdminUser adminUser = CacheData.Get<AdminUser>(cacheKey);
                if (adminUser != null)
                    return adminUser;

                adminUser = new AdminUser(id);
                // Invalid results are returned but not cached, so a later call retries the load.
                if (adminUser.ID < 1)
                    return adminUser;

                CacheData.Set(cacheKey, adminUser);

                return adminUser;
            }
           
        }

        /// <summary>
        /// Built once per instance on first read. Failed reads are not stored, so the next access
        /// queries again.
        /// </summary>
        private List<Rule> _NavigateRules;
        public List<Rule> NavigateRules
        {
            get
            {
                // The owner gets a fresh empty list each time and never touches T_BPower.
                if (IsOwer)
                    return new List<Rule>();

                if (_NavigateRules == null)
                {
                    DataTable dt = null;
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }

                    long[] ruleIds = null;
                    try
                    {
                        // Selects the T_BPower ids for this user whose Type is 'navigate'. ID is a
                        // long, so the concatenation yields a plain numeric condition.
                        dt = Factory.Open("T_BPower", new FieldCollect(new string[] { "Id" }), "UserId=" + ID + " and Type='navigate'", string.Empty, 0, 0);
                        CloseFactory(false);
                    }
                    catch (Exception ex)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return new List<Rule>();
                    }

                    if (dt == null)
                    {
                        return new List<Rule>();
                    }
                    ruleIds = new long[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // An Id that does not parse becomes -1 and is still passed on to
                        // Rule.Create.
                        ruleIds[i] = _Convert.StrToLong(dt.Rows[i]["Id"].ToString(), -1);
                    }

                    _NavigateRules = Rule.Create(ruleIds);
                }

                return _NavigateRules;
            }
        }

        private List<Rule> _SystemRule;
        /// <summary>
        /// Uses the same lazy load as NavigateRules, but for rows with Type 'system'; the two lists
        /// are cached separately.
        /// </summary>
        public List<Rule> SystemRule
        {
            get
            {
                if (IsOwer)
                    return new List<Rule>();

                if (_SystemRule == null)
                {
                    DataTable dt = null;
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }

                    long[] ruleIds = null;
                    try
                    {
                        dt = Factory.Open("T_BPower", new FieldCollect(new string[] { "Id" }), "UserId=" + ID + " and Type='system'", string.Empty, 0, 0);
                        CloseFactory(false);
                    }
                    catch (Exception ex)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return new List<Rule>();
                    }

                    if (dt == null)
                    {
                        return new List<Rule>();
                    }
                    ruleIds = new long[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ruleIds[i] = _Convert.StrToLong(dt.Rows[i]["Id"].ToString(), -1);
                    }

                    _SystemRule = Rule.Create(ruleIds);
                }

                return _SystemRule;
            }
        }

        public bool HasSystemRule(long ruleID)
        {
            return !SystemRule.Exists(delegate(Rule item) { return item.RuleInfoId == ruleID; });
        }

        public bool HasNavigateRule(long navigateID)
        {
            return !NavigateRules.Exists(delegate(Rule item) { return item.ParentId < 1 && item.RuleInfoId == navigateID; });
        }

        public bool HasNavigateRule(long navigateID, long typeID)
        {
            if (IsOwer)
                return true;

            return !NavigateRules.Exists(delegate(Rule item) { return item.ParentId == navigateID && item.RuleInfoId == typeID; });
        }
        /// <summary>
        /// True when ID equals the configured site owner id. An instance with ID = -1 is never the
        /// owner as long as OwnerId is positive.
        /// </summary>
        public bool IsOwer
        {
            get { return ID == SitePublicValue.SiteInfo.OwnerId; }
        }
        /// <summary>
        /// Grants access to the owner outright and denies invalid ids. Otherwise it requires a row
        /// with this id in the local user table, and a query error also denies. It reads the
        /// database on every call rather than using the cache.
        /// </summary>
        public bool IsEIMSVisitPower()
        {
            if (IsOwer)
                return true;

            if (ID < 1)
                return false;

            DBFactory dbf = DBFactory.Create(false);
            DataTable dt = null;
            try
            {
                dt = dbf.Factory.Open("T_TempImpowerUser", new FieldCollect(new string[] { "id" }), "id=" + ID, "", 0, 0);
            }
            catch (System.Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }

            dbf.CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();

                return false;
            }
            dt.Dispose();

            return true;
        }
        /// <summary>
        /// Takes the user id from the loginid cookie. A missing or non-numeric value becomes -1,
        /// which Create turns into an instance with ID = -1 rather than null.
        /// </summary>
        public static AdminUser Current()
        {
            string cookieValue = SitePublicFunction.GetCookieParas("loginid");
            long id = _Convert.StrToLong(cookieValue, -1);
            return Create(id);
        }

        /// <summary>
        /// Returns the site owner through the same cache as other users, or an instance with ID =
        /// -1 when no owner id is configured.
        /// </summary>
        public static AdminUser Ower()
        {
            if (SitePublicValue.SiteInfo.OwnerId < 1)
            {
                return new AdminUser(-1);
            }
            return Create(SitePublicValue.SiteInfo.OwnerId);
        }

        /// <summary>
        /// Forces a fresh pull: dropping the local table makes GetRemoteTempData see it as missing
        /// and fetch the list again. Returns false if the drop fails, leaving the old data in
        /// place. Cached AdminUser instances are not touched here.
        /// </summary>
        public static bool Refresh()
        {
            string erMsg = string.Empty;
            if (!TableFactory.Drop(Table.Create(TableID).Name, false, out erMsg))
                return false;

            return GetRemoteTempData(out erMsg);
        }

        /// <summary>
        /// Pulls the user list from the cloud only when the local table does not exist. An existing
        /// table returns true without any sync, so the data stays as it is until Refresh drops it.
        /// On failure erMsg holds the sync error and a warning is logged.
        /// </summary>
        public static bool GetRemoteTempData(out string erMsg)
        {
            erMsg = string.Empty;
            if (!TableFactory.Create((int)TableID).Exist())
            {
                //如果不存在,则初始化站点
                SynCloudData sync = SynCloudData.Create(SitePublicValue.SiteId);
                if (!sync.Cloud_Get_User_ImpowerList(out erMsg))
                {
                    RuntimeLog.Write.Warning("初始化站点用户列表失败,原因:" + erMsg);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Pages through the user table using caller-supplied condition and order strings, passed
        /// through unchanged; beginIndex and pageSize go straight to the factory. Returns an empty
        /// list with erMsg set if the table cannot be ensured or the query throws. Rows are wrapped
        /// through Create(DataRow), not the id cache.
        /// </summary>
        public static List<AdminUser> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            if (!GetRemoteTempData(out erMsg))
                return new List<AdminUser>();

            DataTable dt = null;
            List<AdminUser> result = new List<AdminUser>();
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                dt = dbf.Factory.Open(TableName, new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (System.Exception ex)
            {
                dbf.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

                return result;
            }

            dbf.CloseFactory(false);

            if (dt == null)
                return result;

            foreach (DataRow dr in dt.Rows)
            {
                result.Add(Create(dr));
            }

            return result;
        }

        /// <summary>
        /// Evicts every cached user whose id is currently in the table, using the same key format
        /// as Create(long). Ids cached earlier but no longer in the table are not removed, and
        /// nothing happens when the table is missing.
        /// </summary>
        public static void ClearCache()
        {
            if (!TableFactory.Create((int)TableID).Exist())
                return;

            DBFactory dbf = DBFactory.Create(false);
            DataTable dt = null;
            try
            {
                dt = dbf.Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), string.Empty, string.Empty, 0, 0);
            }
            catch (System.Exception ex)
            {
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                return;
            }

            dbf.CloseFactory(false);
            foreach (DataRow dr in dt.Rows)
            {
                CacheData.Remove("AdminUser." + dr["Id"].ToString());
            }
        }
    }
}
