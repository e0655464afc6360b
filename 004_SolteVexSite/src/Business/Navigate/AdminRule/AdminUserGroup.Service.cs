/*
 * Represents a site admin user group that is read from a local temp table, and answers permission
 * checks for that group. The temp table is filled through SynCloudData when needed. Lookups go
 * through GetRemoteTempData, which pulls the group list only when the temp table is missing;
 * Refresh drops the table so the next call fetches it again. Create(long) caches results under
 * "AdminUserGroup.{id}", and QueryByObject builds groups from paged rows. Navigate and system
 * permissions are loaded lazily from T_BPower by group ID and kept on the instance, and the
 * navigate list is filtered by the current visit device on each read.
 */
using System;
using System.Collections.Generic;
using Shove;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using System.Data;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Cache.Base;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 系统管理组 -- 业务处理类[本服务为远程操作]
    /// </summary>
    public class AdminUserGroup : Service.Base.Service,IAdminUser
    {
        /// <summary>
        /// Full, unfiltered navigate rule list for this group, set on the first successful read of
        /// NavigateRules; it stays null after a failed load, so the next read tries again.
        /// </summary>
        private List<Rule> _NavigateRules;
        /// <summary>
        /// System rule list set by SystemRule on its first successful load; null means it has not
        /// been loaded yet.
        /// </summary>
        private List<Rule> _SystemRule;

        #region 构造函数

        /// <summary>
        /// 根据标识查询
        /// </summary>
        /// <param name="id">标识</param>
        protected AdminUserGroup(long id)
        {
            // Copies this class's static module code (TableID, 154) into the base member before
            // any lookup runs.
            base.TableID = TableID;

            // The temp table must exist before it is queried, so the remote fetch runs first; if
            // it fails, ID becomes 0, which Create treats as a result it does not cache.
            string erMsg = string.Empty;
            //获取用户组列表
            if (!GetRemoteTempData(out erMsg))
            {
                this.ID = 0;
                return;
            }

            //检查唯一标识
            if (id <= 0 || !this.OpenFactory(false))
            {
                // -1 marks an id below 1 or a factory that would not open; unlike 0, Create still
                // caches this result.
                this.ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                // A query exception also gives ID 0, so the next Create call queries again instead
                // of reading a cached entry.
                this.ID = 0;
                return;
            }
            CloseFactory(false);

            //检查结果集
            if (dt == null || dt.Rows.Count < 1)
            {
                // No matching row: the table is disposed if one was returned, and ID becomes -1 as
                // a not-found result.
                if (dt != null)
                {
                    dt.Dispose();
                }

                //无结果返回
                this.ID = -1;
                return;
            }

            // Only the first row is read into the properties, and the table is disposed
            // afterwards.
            Init(dt.Rows[0]);

            dt.Dispose();
        }

        /// <summary>
        /// 通过数据记录实例化
        /// </summary>
        /// <param name="rowInfo">数据记录信息</param>
        protected AdminUserGroup(DataRow rowInfo)
        {
            // Builds the instance straight from an existing row, with no database access and no
            // temp-table check.
            base.TableID = TableID;

            Init(rowInfo);
        }
        #endregion

        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves every property at its default value.
            if (rowInfo == null)
            {
                return;
            }
            // Each column is parsed with a fallback. ID falls back to 0, the integer columns fall
            // back to -1, and text columns are taken as they are, so an unparsable Id looks the
            // same as a failed load.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.Name = rowInfo["name"].ToString();
            this.MenberCounts = _Convert.StrToInt(rowInfo["menber_counts"].ToString(), -1);
            this.SiteId = _Convert.StrToInt(rowInfo["site_id"].ToString(), -1);
            this.Description = rowInfo["description"].ToString();
            this.UserId = _Convert.StrToInt(rowInfo["user_id"].ToString(), -1);
            this.CreateDate = rowInfo["create_date"].ToString();
            this.SiteName = rowInfo["site_name"].ToString();
        }
        #endregion

        #region 静态创建
        /// <summary>
        /// 根据标识查询转实体
        /// </summary>
        /// <param name="id">标识</param>
        public static AdminUserGroup Create(long id)
        {
            // Ids below 1 skip the cache. The constructor still runs the temp-table check and then
            // sets ID to -1.
            if (id < 1)
            {
                return new AdminUserGroup(-1);
            }

            // The cache key is the class name plus the id, e.g. id 42 gives "AdminUserGroup.42". A
            // cached instance is returned as it is, together with any rule lists it has already
            // loaded.
            AdminUserGroup info = CacheData.Get<AdminUserGroup>("AdminUserGroup." + id);
            if (info != null)
            {
                return info;
            }

            info = new AdminUserGroup(id);

            // Results with ID 0 (remote fetch or query failure) are not cached; found groups and
            // -1 not-found results are.
            if (info.ID != 0)
            {
                CacheData.Set("AdminUserGroup." + id, info);
            }

            return info;
        }

        /// <summary>
        /// 通过数据记录转实体
        /// </summary>
        /// <param name="rowInfo">数据记录信息</param>
        public static AdminUserGroup Create(DataRow rowInfo)
        {
            // Delegates row-to-entity creation to ServiceFactoryCreator.
            return ServiceFactoryCreator.Create<AdminUserGroup>(rowInfo, 50000);
        }
        #endregion

        #region 属性成员

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 成员数
        /// </summary>
        public int MenberCounts { get; set; }

        /// <summary>
        /// 站点标识
        /// </summary>
        public int SiteId { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 所属用户标识
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// 站点名称
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// 是否拥有者
        /// </summary>
        public bool IsOwer
        {
            get
            {
                // Always false here, so the owner shortcut in the Has*Rule methods never applies
                // and every answer comes from the rule lists.
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 统计记录数
        /// </summary>
        /// <param name="codition">查询条件</param>
        public static long Count(string codition)
        {
            long count = 0;
            // Uses its own DBFactory rather than the instance factory, so it needs no group
            // instance. Any exception returns 0, which looks the same as a condition that matches
            // nothing.
            DBFactory db = DBFactory.Create(false);
            try
            {
                count = db.Factory.GetRowCount(TableName, codition);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);
                SitePublicFunction.RecordError(ex);

                return 0;
            }

            db.CloseFactory(false);

            return count;
        }

        /// <summary>
        /// 查询并设置属性
        /// </summary>
        /// <param name="id">标识</param>
        protected void QuerySetProperty(long id)
        {
        }

        #region 权限
        /// <summary>
        /// 栏目权限
        /// </summary>
        public List<Rule> NavigateRules
        {
            get
            {
                // Loaded once per instance. An open failure, a query exception or a null table
                // returns an empty list without setting the field, so the next read retries.
                if (_NavigateRules == null)
                {
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }
                    long[] ids = null;
                    DataTable dt = null;
                    try
                    {
                        // Selects the Id column of T_BPower rows whose UserId is this group's ID
                        // and whose Type is 'navigate'.
                        dt = Factory.Open("T_BPower", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "UserId=" + this.ID + " and Type='navigate'", string.Empty, 0, 0);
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

                    ids = new long[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // An Id that does not parse becomes -1 in the array passed to Rule.Create.
                        ids[i] = _Convert.StrToLong(dt.Rows[i]["Id"].ToString(), -1);
                    }
                    _NavigateRules = Rule.Create(ids);
                }

                // The device filter is worked out on every read: CurrentVisitDevice 2 selects
                // IsMobile, 3 selects IsWeixin, 4 selects IsApp, and any other value selects IsPc.
                string deviceAttribte = "IsPc";
                if (CachePage.CurrentVisitDevice == 2)
                {
                    deviceAttribte = "IsMobile";
                }
                else if (CachePage.CurrentVisitDevice == 3)
                {
                    deviceAttribte = "IsWeixin";
                }
                else if (CachePage.CurrentVisitDevice == 4)
                {
                    deviceAttribte = "IsApp";
                }

                // Returns a new filtered list on each call while the cached list stays complete;
                // e.g. on device 3, only rules whose RuleInfo reports IsWeixin as true are
                // returned.
                return _NavigateRules.FindAll(item => item.RuleInfo.GetPropertyToBool(deviceAttribte));
            }
        }

        /// <summary>
        /// 系统权限
        /// </summary>
        public List<Rule> SystemRule
        {
            get
            {
                // Same lazy load as NavigateRules but with Type 'system'; the cached list is
                // returned without any device filter.
                if (_SystemRule == null)
                {
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }
                    long[] ids = null;
                    DataTable dt = null;
                    try
                    {
                        dt = Factory.Open("T_BPower", new Shove.DatabaseFactory.Factory.FieldCollect("Id"), "UserId=" + this.ID + " and Type='system'", string.Empty, 0, 0);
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

                    ids = new long[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        ids[i] = _Convert.StrToLong(dt.Rows[i]["Id"].ToString(), -1);
                    }
                    _SystemRule = Rule.Create(ids);
                }

                return _SystemRule;
            }
        }

        /// <summary>
        /// 检查系统权限
        /// </summary>
        /// <param name="ruleID">权限标识</param>
        public bool HasSystemRule(long ruleID)
        {
            if (IsOwer)
            {
                return true;
            }

            // Matches RuleInfoId against the unfiltered system rule list.
            return SystemRule.Exists(item => item.RuleInfoId == ruleID);
        }

        /// <summary>
        /// 检查栏目权限
        /// </summary>
        /// <param name="navigateID">栏目标识</param>
        public bool HasNavigateRule(long navigateID)
        {
            if (IsOwer)
            {
                return true;
            }

            // Top-level check: only rules with ParentId below 1 count, so a type-level rule under
            // the same navigate id does not grant it. The list used is the device-filtered one.
            return NavigateRules.Exists(item => item.ParentId < 1 && item.RuleInfoId == navigateID);
        }

        /// <summary>
        /// 检查栏目类型权限
        /// </summary>
        /// <param name="navigateID">栏目标识</param>
        /// <param name="typeID">类型标识</param>
        public bool HasNavigateRule(long navigateID, long typeID)
        {
            if (IsOwer)
            {
                return true;
            }

            // Type-level check: a rule must have ParentId equal to navigateID and RuleInfoId equal
            // to typeID, e.g. (5, 12) needs a rule with ParentId 5 and RuleInfoId 12.
            return NavigateRules.Exists(item => item.ParentId == navigateID && item.RuleInfoId == typeID);
        }
        #endregion

        #region 远程数据
        /// <summary>
        /// 刷新用户组列表
        /// </summary>
        public static bool Refresh()
        {
            string erMsg = string.Empty;

            // Drops the local temp table named by the Table record for TableID; if the drop fails,
            // no fetch is attempted.
            if (!Navigate.Field.TableFactory.Drop(Navigate.Base.Table.Create(TableID).Name, false, out erMsg))
            {
                return false;
            }

            // With the table gone, GetRemoteTempData fetches the group list again. The error text
            // is discarded and only the flag is returned.
            return GetRemoteTempData(out erMsg);
        }

        /// <summary>
        /// 获取远程用户组列表
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        public static bool GetRemoteTempData(out string erMsg)
        {
            erMsg = string.Empty;

            // Fetches the list only when the temp table is missing; an existing table is used as
            // it is.
            if (!Navigate.Field.TableFactory.Create((int)TableID).Exist())
            {
                SynCloudData cloud = SynCloudData.Create(SitePublicValue.SiteId);
                if (!cloud.Cloud_Get_UserGroup_GroupList(out erMsg))
                {
                    // A failed fetch is logged as a warning, and erMsg carries the fetch error
                    // back to the caller.
                    SolteVex.Site.Log.RuntimeLog.Write.Warning("初始化站点用户组列表失败,原因:" + erMsg);
                    return false;
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 用户列表通过权限范围获取
        /// </summary>
        public static List<AdminUserGroup> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            //获取用户组列表
            if (!GetRemoteTempData(out erMsg))
            {
                // If the temp table cannot be filled, an empty list is returned, with erMsg set by
                // the fetch.
                return new List<AdminUserGroup>();
            }

            DataTable dt = null;
            List<AdminUserGroup> list = new List<AdminUserGroup>();

            DBFactory db = DBFactory.Create(false);
            try
            {
                // condition and order go to the query unchanged, and beginIndex and pageSize are
                // passed straight to the paged open.
                dt = db.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);

                // The exception message is returned through erMsg together with the still-empty
                // list.
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);

                return list;
            }

            db.CloseFactory(false);

            if (dt == null)
            {
                return list;
            }

            foreach (DataRow dr in dt.Rows)
            {
                // Each row becomes an entity through Create(DataRow).
                list.Add(Create(dr));
            }

            return list;
        }
        #region 静态创建
        /// <summary>
        /// 根据标识查询转实体
        /// </summary>
        /// <param name="ids">标识</param>
        public static List<AdminUserGroup> CreateGeneral(long[] ids)
        {
            // Loads several groups by id through ServiceFactoryCreator with this class's table
            // code and field list; Create(long[]) makes the same call.
            return ServiceFactoryCreator.Create<AdminUserGroup, AdminUserGroup>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 根据标识查询转实体
        /// </summary>
        /// <param name="ids">标识</param>
        public static List<AdminUserGroup> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<AdminUserGroup, AdminUserGroup>(TableID, ids, QueryFields);
        }

        
        #endregion

        /// <summary>
        /// 当前系统模块唯一编码
        /// </summary>
        protected static long TableID = 154;

        /// <summary>
        /// 数据表名
        /// </summary>
        protected static string TableName = "T_TempSiteUserGroup";

        /// <summary>
        /// 查询字段集
        /// </summary>
        public static string[] QueryFields = new string[] { "id", "name", "menber_counts", "site_id", "description", "user_id", "create_date", "site_name" };
    }
}
