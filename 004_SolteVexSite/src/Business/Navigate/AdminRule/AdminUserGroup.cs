/*
 * Represents an administrator user group read from the local table T_TempSiteUserGroup, which
 * GetRemoteTempData fills from the cloud through SynCloudData whenever the table is missing, and
 * which Refresh drops to force a new download. Instances come from Create, which caches them by
 * id, or from the rows returned by QueryByObject. Each group loads its navigation and system
 * permissions from T_BPower on first use and keeps them for the life of the instance. Permission
 * checks are answered from those lists, and the navigation list is filtered on each read by the
 * device type of the current visit.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web.Caching;
using System.Web.SessionState;
using Shove;
using Shove._IO;
using Shove._Web;
using Shove.DatabaseFactory;
using Shove._Security;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Business.Navigate.AdminRule
{
    /// <summary>
    /// 管理员用户组类
    /// </summary>
    public class AdminUserGroup : SolteVex.Site.Service.Base.Service, IAdminUser
    {
        /// <summary>
        /// These are the columns read for every group, and Init reads the same names, so adding a
        /// property means adding its column here as well.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "id",
            "name",
            "menber_counts",
            "site_id",
            "description",
            "user_id",
            "create_date",
            "site_name"
         };
        protected static long TableID = 154;
        protected static string TableName = "T_TempSiteUserGroup";

        /// <summary>
        /// Filled on the first read of NavigateRules or SystemRule and kept afterwards, so a cached
        /// instance goes on serving the same permissions for as long as it stays in the cache.
        /// </summary>
        private List<Rule> _NavigateRules;
        private List<Rule> _SystemRule;

        #region 属性

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 分组里的成员数量
        /// </summary>
        public int MenberCounts
        {
            get;
            set;
        }

        /// <summary>
        /// 站点Id
        /// </summary>
        public int SiteId
        {
            get;
            set;
        }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// 创建人Id
        /// </summary>
        public int UserId
        {
            get;
            set;
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateDate
        {
            get;
            set;
        }

        /// <summary>
        /// 站点名称
        /// </summary>
        public string SiteName
        {
            get;
            set;
        }

        /// <summary>
        /// 是否为最高权限
        /// </summary>
        public bool IsOwer
        {
            // Always false for a group, so the owner shortcut in the Has methods never applies and
            // every answer comes from the rule lists.
            get
            {
                return false;
            }
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">编号</param>
        protected AdminUserGroup(long id)
        {
            base.TableID = TableID;
            string erMsg = string.Empty;
            // The local table must exist before it is read. If the cloud download fails, the
            // constructor returns without setting ID or any property.
            if (!GetRemoteTempData(out erMsg))
            {

                return;
            }
            // An id of zero or less, or a factory that cannot be opened, marks the instance as not
            // found with ID -1.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dtTemp = null;

            try
            {
                // A query error is logged and returns early, and this constructor does not set ID
                // in that case.
                dtTemp = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            CloseFactory(false);

            // No matching row also gives ID -1, after the empty table is disposed.
            if (dtTemp == null || dtTemp.Rows.Count < 1)
            {
                if (dtTemp != null)
                {
                    dtTemp.Dispose();
                }

                ID = -1;
                return;
            }
            Init(dtTemp.Rows[0]);

            dtTemp.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">从数据库中读取出来的行数据集</param>
        protected AdminUserGroup(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            // Numeric columns fall back when the text does not parse: ID to 0 and the other
            // numbers to -1, so a menber_counts of abc gives MenberCounts -1. The Id lookup
            // differs from the id in QueryFields only by case, which DataRow column lookup by name
            // matches when just one column fits.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            Name = rowInfo["name"].ToString();
            MenberCounts = _Convert.StrToInt(rowInfo["menber_counts"].ToString(), -1);
            SiteId = _Convert.StrToInt(rowInfo["site_id"].ToString(), -1);
            Description = rowInfo["description"].ToString();
            UserId = _Convert.StrToInt(rowInfo["user_id"].ToString(), -1);
            CreateDate = rowInfo["create_date"].ToString();
            SiteName = rowInfo["site_name"].ToString();

        }

        #endregion

        #region 创建类方法

        /// <summary>
        /// 创建类实例，可利用缓存
        /// </summary>
        /// <param name="id">编号</param>
        /// <returns>类实例</returns>
        public static AdminUserGroup Create(long id)
        {
            // Ids below 1 get an uncached instance, whose constructor sets ID -1.
            if (id < 1)
            {
                return new AdminUserGroup(-1);
            }
            // The cache key is AdminUserGroup. followed by the id, for example AdminUserGroup.7. A
            // hit returns the shared instance together with any rules it has already loaded.
            AdminUserGroup item = CacheData.Get<AdminUserGroup>("AdminUserGroup." + id);

            if (item != null)
            {
                return item;
            }
            item = new AdminUserGroup(id);
            // Every instance whose ID is not 0 is stored, including one with ID -1 from an id that
            // has no row.
            if (item.ID != 0)
            {
                CacheData.Set("AdminUserGroup." + id, item);
            }

            return item;

        }

        /// <summary>
        /// 创建类实例(无缓存)
        /// </summary>
        /// <param name="rowInfo">从数据库中读取出来的行数据集</param>
        /// <returns>类实例</returns>
        public static AdminUserGroup Create(DataRow rowInfo)
        {

            // Creating from a row skips the cache and goes through ServiceFactoryCreator.
            return ServiceFactoryCreator.Create<AdminUserGroup>(rowInfo, 50000);
        }

        /// <summary>
        /// 创建本站点指定的编号列表的管理员用户组类实例列表
        /// </summary>
        /// <param name="ids">编号列表</param>
        /// <returns>类实例列表</returns>
        public static List<AdminUserGroup> CreateGeneral(long[] ids)
        {
            // Both list overloads pass the same table id, ids and columns, so they return the same
            // result.
            return ServiceFactoryCreator.Create<AdminUserGroup, AdminUserGroup>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 创建类实例列表
        /// </summary>
        /// <param name="ids">编号列表</param>
        /// <returns>类实例列表</returns>
        public static List<AdminUserGroup> Create(long[] ids)
        {
            return ServiceFactoryCreator.Create<AdminUserGroup, AdminUserGroup>(TableID, ids, QueryFields);
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="codition">条件表达式</param>
        /// <returns>记录条数</returns>
        public static long Count(string codition)
        {
            string erMsg = string.Empty;
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // Returns the row count for the condition. On an error it logs and returns 0,
                // which looks the same to the caller as an empty result.
                long count = dbf.Factory.GetRowCount(TableName, codition);
                dbf.CloseFactory(false);
                return count;
            }
            catch (Exception exc)
            {
                dbf.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
            }
            dbf.CloseFactory(false);
            return 0;
        }

        protected void QuerySetProperty(long id)
        {

        }

        /// <summary>
        /// 获取导航权限
        /// </summary>
        public List<Rule> NavigateRules
        {
            get
            {
                // Loaded once per instance. A failed open or query returns an empty list without
                // storing it, so the next read tries the database again.
                if (_NavigateRules == null)
                {
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }

                    long[] ids = null;

                    DataTable dtTemp = null;

                    try
                    {
                        // Rows are matched by the group's own ID in the UserId column with Type
                        // navigate. Id values that do not parse become -1 in the id array.
                        dtTemp = Factory.Open("T_BPower", new Factory.FieldCollect(new string[] { "Id" }), "UserId=" + ID + " and Type='navigate'", string.Empty, 0, 0);
                        CloseFactory(false);
                    }
                    catch (Exception exc)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(exc);
                        return new List<Rule>();
                    }
                    if (dtTemp == null)
                    {
                        return new List<Rule>();
                    }
                    ids = new long[dtTemp.Rows.Count];

                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        ids[i] = _Convert.StrToLong(dtTemp.Rows[i]["Id"].ToString(), -1);
                    }

                    _NavigateRules = Rule.Create(ids);
                }
                // The device filter runs on every read: 手机数据 visits keep rules whose IsMobile is
                // true, 微信数据 visits IsWeixin, APP数据 visits IsApp, and all other visits IsPc.
                // FindAll returns a new list each time, so changes to it do not reach the stored
                // rules.
                string deviceAttribte = "IsPc";
                if (CachePage.CurrentVisitDevice == (int)SitePublicEnum.DeviceDataType.手机数据)
                {
                    deviceAttribte = "IsMobile";
                }
                else if (CachePage.CurrentVisitDevice == (int)SitePublicEnum.DeviceDataType.微信数据)
                {
                    deviceAttribte = "IsWeixin";
                }
                else if (CachePage.CurrentVisitDevice == (int)SitePublicEnum.DeviceDataType.APP数据)
                {
                    deviceAttribte = "IsApp";
                }
                return _NavigateRules.FindAll(item => item.RuleInfo.GetPropertyToBool(deviceAttribte));
            }
        }

        /// <summary>
        /// 获取系统权限
        /// </summary>
        public List<Rule> SystemRule
        {
            get
            {
                // Same lazy load as NavigateRules but with Type system, and the stored list itself
                // is returned whole, with no device filter.
                if (_SystemRule == null)
                {
                    if (!OpenFactory(false))
                    {
                        return new List<Rule>();
                    }

                    long[] ids = null;

                    DataTable dtTemp = null;

                    try
                    {
                        dtTemp = Factory.Open("T_BPower", new Factory.FieldCollect(new string[] { "Id" }), "UserId=" + ID + " and Type='system'", string.Empty, 0, 0);
                        CloseFactory(false);
                    }
                    catch (Exception exc)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(exc);
                        return new List<Rule>();
                    }
                    if (dtTemp == null)
                    {
                        return new List<Rule>();
                    }
                    ids = new long[dtTemp.Rows.Count];

                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        ids[i] = _Convert.StrToLong(dtTemp.Rows[i]["Id"].ToString(), -1);
                    }

                    _SystemRule = Rule.Create(ids);
                }
                return _SystemRule;
            }
        }
        /// <summary>
        /// 判断是否存在某个系统权限
        /// </summary>
        /// <param name="ruleID"></param>
        /// <returns></returns>
        public bool HasSystemRule(long ruleID)
        {
            //判断最高权限
            if (IsOwer)
            {
                return true;
            }
            // A system rule is matched on RuleInfoId alone.
            return SystemRule.Exists(item => item.RuleInfoId == ruleID) ? false : true;
        }

        /// <summary>
        /// 判断是否存在某个导航权限
        /// </summary>
        /// <param name="navigateID">导航栏目ID</param>
        /// <returns></returns>
        public bool HasNavigateRule(long navigateID)
        {
            //判断最高权限
            if (IsOwer)
            {
                return true;
            }
            // Only top-level navigation rules, those whose ParentId is below 1, are matched
            // against navigateID.
            return NavigateRules.Exists(item => item.ParentId < 1 && item.RuleInfoId == navigateID) ? false : true;
        }

        /// <summary>
        /// 判断是否存在某个导航权限
        /// </summary>
        /// <param name="navigateID">导航栏目ID</param>
        /// <param name="typeID">操作类型ID</param>
        /// <returns></returns>
        public bool HasNavigateRule(long navigateID, long typeID)
        {
            //判断最高权限
            if (IsOwer)
            {
                return true;
            }
            // Operation rules are child entries, with ParentId holding the navigation id and
            // RuleInfoId the operation type id.
            return NavigateRules.Exists(item => item.ParentId == navigateID && item.RuleInfoId == typeID) ? false : true;
        }

        #endregion

        public static bool Refresh()
        {
            string erMsg = string.Empty;
            // Dropping the local table first makes GetRemoteTempData find it missing and download
            // the group list again; if the drop fails, nothing is fetched.
            if (!Field.TableFactory.Create((int)TableID).Drop(true,out erMsg))
            {
                return false;
            }
            return GetRemoteTempData(out erMsg);
        }

        public static bool GetRemoteTempData(out string erMsg)
        {
            erMsg = string.Empty;
            try
            {
                // The cloud is contacted only when the table is missing, so an existing table is
                // used as it is, whatever its contents, until Refresh drops it.
                if (!Field.TableFactory.Create((int)TableID).Exist())
                {
                    SynCloudData cloud = SynCloudData.Create(SitePublicValue.SiteId);

                    if (!cloud.Cloud_Get_UserGroup_GroupList(out erMsg))
                    {
                        Log.RuntimeLog.Write.Warning("初始化站点用户组列表失败,原因:" + erMsg);
                        return false;
                    }
                }
            }
            catch (Exception rexc)
            {
                // Exceptions from the existence check or from the download are logged as warnings
                // and returned as false, with their message in erMsg.
                erMsg = rexc.Message;
                Log.RuntimeLog.Write.Warning("初始化站点用户组列表异常" + erMsg);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 按条件多条记录
        /// </summary>
        /// <param name="condition">条件表达式</param>
        /// <param name="order">排序表达式</param>
        /// <param name="beginIndex">起始记录位置</param>
        /// <param name="pageSize">选择的记录数</param>
        /// <param name="erMsg">出错时的信息</param>
        /// <returns>类实例列表</returns>
        public static List<AdminUserGroup> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            if (!GetRemoteTempData(out erMsg))
            {
                return new List<AdminUserGroup>();
            }
            DataTable dtTemp = null;
            List<AdminUserGroup> items = new List<AdminUserGroup>();
            DBFactory dbf = DBFactory.Create(false);
            try
            {
                // condition and order go straight to the factory along with beginIndex and
                // pageSize for paging, and each returned row becomes an uncached instance through
                // Create(DataRow).
                dtTemp = dbf.Factory.Open(TableName, new Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception exc)
            {
                dbf.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return items;
            }
            dbf.CloseFactory(false);
            if (dtTemp == null)
            {
                return items;
            }
            foreach (DataRow row in dtTemp.Rows)
            {
                items.Add(Create(row));
            }

            return items;
        }
    }
}
