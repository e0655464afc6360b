/*
 * Loads the page-permission rows of one group from T_PowerList and keeps them in a static
 * per-group cache guarded by a lock. The two Create overloads search a group's cached list by id
 * or by page name, and the first request for a group triggers its load. Init turns each row into a
 * rule entity.
 */
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Service.Base;
using System;
using Shove;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户权限页面
    /// </summary>
    public class UserPageRule : Base.Service
    {
        public static string[] QueryFields = new string[] {
            "Id",
            "ParentId",
            "PowerName",
            "GroupId"
        };

        #region 实体属性

        /// <summary>
        /// Maps a group id to its rules. The dictionary is created lazily and never cleared, so a
        /// group keeps the list it was first given.
        /// </summary>
        private static Dictionary<long, List<UserPageRule>> _UserPageRule;

        /// <summary>
        /// Serializes the lookup and fill so two threads can't both add the same group key, which
        /// Dictionary.Add would reject.
        /// </summary>
        private static readonly object _CacheLock = new object();

        /// <summary>
        /// 组Id
        /// </summary>
        public long GroupId { get; set; }

        /// <summary>
        /// 页面权限名称
        /// </summary>
        public string PageName { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool Value
        {
            get { return true; }
        }

        #endregion
        #region 构造

        /// <summary>
        /// 通过指定的行信息生成页面访问权限实体对象
        /// </summary>
        /// <param name="rowInfo">记录对象包含的行数据</param>
        protected UserPageRule(DataRow rowInfo)
        {
            this.Init(rowInfo);
        }

        #endregion


        public static UserPageRule Create(long groupId, long id) {
            List<UserPageRule> rules = GetCache(groupId);
            // Returns null when no rule in the group has this id.
            return rules.Find(item => item.ID == id);
        }

        public static UserPageRule Create(long groupId, string page) {
            List<UserPageRule> rules = GetCache(groupId);
            // Only the stored name is lowercased, so page must already be lowercase to match.
            // Returns null when nothing matches.
            return rules.Find(item => item.PageName.ToLower() == page);
        }


        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null) return;

            // An unparseable id becomes -1, e.g. "abc" gives -1.
            this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);

            this.GroupId = Shove._Convert.StrToLong(rowInfo["GroupId"].ToString(), -1);

            this.PageName = rowInfo["PowerName"].ToString();
        }


        #region Private Methods

        private static List<UserPageRule> GetCache(long groupId)
        {
            lock (_CacheLock)
            {
            if (_UserPageRule != null && _UserPageRule.ContainsKey(groupId)) return _UserPageRule[groupId];
            DBFactory dbFactory = DBFactory.Create(false);
            DataTable table = null;
            if (!dbFactory.OpenFactory(false))
            {
                // This empty list is not cached, so the next call for this group tries the
                // database again.
                return new List<UserPageRule>();
            }
            try
            {
                table = dbFactory.Factory.ExecuteQuery("select * from T_PowerList where GroupId=" + groupId); //查找表中符合条件的数据存入另一张表table
            }
            catch (Exception e)
            {
                dbFactory.CloseFactory(true);
                SitePublicFunction.RecordError(e); //记录错误日志
            }
            dbFactory.CloseFactory(false);
            if (_UserPageRule == null)
            {
                _UserPageRule = new Dictionary<long, List<UserPageRule>>();
            }
            List<UserPageRule> userPageRules = new List<UserPageRule>();
            // The list is cached before any rows are added, so later calls reuse it even when the
            // query threw and table stayed null.
            _UserPageRule.Add(groupId, userPageRules);
            if (table == null)
                return userPageRules;


            foreach (DataRow dr in table.Rows)
            {
                userPageRules.Add(new UserPageRule(dr));
            }
            return userPageRules;
            }
        }

        #endregion

    }
}
