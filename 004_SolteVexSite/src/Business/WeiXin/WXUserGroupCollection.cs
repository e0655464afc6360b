/*
 * Manages the locally stored WeChat member-group records. Most methods open the shared database
 * factory, run one insert, select, update or delete on the group table, then close it, passing
 * true to CloseFactory on failure and false on success, with errors reported through the erMsg out
 * parameter. Add first creates the group on WeChat when it has no WeChat id yet, then inserts the
 * local row. Remove reads the matching ids before deleting, so it can evict the cached
 * "WXUserGroup.<id>" entries afterwards. SyncUserGroup pulls the full group list from WeChat and
 * adds or updates local rows one by one, through Add and the group's own Update.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;
using Shove;
using Shove.Gateways.Weixin;
using Shove.Gateways.Weixin.Gongzhong;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
 

namespace SolteVex.Site.Business.WeiXin
{
	/// <summary>
	/// WXUserGroupCollection 的摘要说明
	/// </summary>
	public class WXUserGroupCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<WXUserGroup>
	{
		/// <summary>
		/// 受保护的默认构造
		/// </summary>
		protected WXUserGroupCollection()
		{
		}

		/// <summary>
		/// 创建一个新的WXUserGroupCollection
		/// </summary>
		/// <returns>WXUserGroupCollection类型的新对象</returns>
		public static WXUserGroupCollection Create()
		{
			// The constructor is protected, so code outside derived types gets instances only
			// through this method.
			return new WXUserGroupCollection();
		}
		/// <summary>
		/// 添加一个新的组员
		/// </summary>
		/// <param name="t">组员</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>添加成功返回组员，否则null</returns>
		public WXUserGroup Add(WXUserGroup t, out string erMsg)
		{
			erMsg = string.Empty;
            // When VerifyAdd rejects the group, its reason is in erMsg and the method returns null
            // before any remote or database call.
            if (!t.VerifyAdd(out erMsg))
                return null;

			long i = -1;

            int groupID = -1;
            // A negative WeiXinGroupId means the group has no WeChat id yet, so it is created
            // remotely first and the returned id is stored on t; a group whose id is zero or more
            // is only inserted locally.
            if (t.WeiXinGroupId < 0)
            {
                #region 调用微信会员组建立接口
                bool ret = false;
                try
                {
                    // erMsg is passed by ref and carries the reason that is logged on a false
                    // return; an exception instead replaces erMsg with a fixed message.
                    ret = Information.CreateGroups(t.Name, ref erMsg, ref groupID);
                    if (!ret)
                    {
                        SitePublicFunction.RecordMsg("调用创建微信会员组接口失败,原因：" + erMsg);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    erMsg = "调用创建微信会员组接口失败";
                    RuntimeLog.Write.Error(erMsg, ex);
                    return null;
                }
                #endregion

                t.WeiXinGroupId = groupID;
            }

            // Failure to open the factory returns null with the message from BuildReturnMsg(1),
            // after any remote group creation above has already happened.
            if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
			}

			FieldCollect f1 = new FieldCollect("DateTime", "Name", "WeiXinGroupId");
			// Column names and values are paired by position: DateTime, Name, WeiXinGroupId.
			FieldValueCollect f2 = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(t.DateTime), t.Name, t.WeiXinGroupId);
			try
			{
                i = Factory.Insert(WXUserGroup.TableName, f1, f2);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
                return null;
			}

            // The returned object is rebuilt from the new row id, not the t passed in; an id of
            // zero or less means no row was produced, so the factory is closed with true and null
            // is returned.
            t = WXUserGroup.Create(i);
            if (i <= 0)
			{
				CloseFactory(true);
                return null;
			}

			CloseFactory(false);

            return t;
		}
		/// <summary>
		/// 从业务对象列表获取业务对象列表
		/// </summary>
		/// <param name="condition">条件</param>
		/// <param name="order">排序</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>业务对象列表</returns>
		public List<WXUserGroup> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;
			DataTable dt = null;

			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
			}

			try
			{
				// Only the Id column is read, and full objects are then built by
				// WXUserGroup.Create from the id array; beginIndex and pageSize are passed
				// straight through, and Remove passes 0 and 0.
				dt = Factory.Open(WXUserGroup.TableName, new FieldCollect("Id"), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
                // A query error returns an empty list, but failure to open the factory returns
                // null, so callers can receive either.
                return new List<WXUserGroup>();
			}

			CloseFactory(false);
			if (dt == null || dt.Rows.Count == 0)
			{
                return new List<WXUserGroup>();
			}

			int i = 0;
			long[] ids = new long[dt.Rows.Count];
			foreach (DataRow row in dt.Rows)
			{
				// An Id that fails to parse becomes 0 instead of being skipped.
				ids[i++] = Shove._Convert.StrToLong(row["Id"].ToString(), 0);
			}

			dt.Dispose();
			return WXUserGroup.Create(ids);
		}

		/// <summary>
		/// 从数据表获取业务对象列表
		/// </summary>
		/// <param name="condition">条件</param>
		/// <param name="order">排序</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>数据表，失败返回null</returns>
		public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
		{
			erMsg = string.Empty;
			DataTable dt = null;

			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
			}

			try
			{
				// Unlike ChildrensByObject, this returns the raw rows with the
				// WXUserGroup.QueryFields columns, and null on any failure.
				dt = Factory.Open(WXUserGroup.TableName, new FieldCollect(WXUserGroup.QueryFields), condition, order, beginIndex, pageSize);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
                return null;
			}

			CloseFactory(false);

			return dt;
		}

		/// <summary>
		/// 清空所有的组员
		/// </summary>
		/// <param name="erMsg">错误信息</param>
		/// <returns>清空成功返回true否则false</returns>
		public bool Clear(out string erMsg)
		{
			erMsg = string.Empty;
			// An empty condition is passed on to Remove, which hands it unchanged to both the
			// select and the delete.
			return Remove(string.Empty, out erMsg);
		}

		/// <summary>
		/// 删除组员
		/// </summary>
		/// <param name="obj">组员</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>删除成功返回true否则false</returns>
		public bool Remove(WXUserGroup obj, out string erMsg)
		{
			erMsg = string.Empty;
			// The condition is built from obj.ID alone, so only the row with that id is targeted.
			return Remove("Id=" + obj.ID, out erMsg);
		}

		/// <summary>
		/// 删除组员
		/// </summary>
		/// <param name="condition">条件</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>删除成功返回true否则false</returns>
		public bool Remove(string condition, out string erMsg)
		{
			erMsg = string.Empty;

			if (!OpenFactory(true))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			// The matching groups are loaded before the delete so their cache keys are still known
			// afterwards; this call opens and closes the factory itself while running inside the
			// factory opened just above.
			List<WXUserGroup> ws = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

			try
			{
				Factory.Delete( WXUserGroup.TableName, condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return false;
			}

			CloseFactory(false);

			// Cache entries are evicted only after the delete succeeds, using the "WXUserGroup."
			// prefix plus each record id.
			foreach (WXUserGroup w in ws)
			{
				CacheData.Remove("WXUserGroup." + w.ID);
			}
			return true;
		}

		/// <summary>
		/// 更新会员组对象
		/// </summary>
		/// <param name="fields">字段</param>
		/// <param name="values">值</param>
		/// <param name="condition">条件</param>
		/// <param name="erMsg">错误信息</param>
		/// <returns>更新成功返回true否则false</returns>
		public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
		{
			erMsg = string.Empty;

			if (!OpenFactory(false))
			{
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return false;
			}

			try
			{
				// condition selects the rows to change, and fields and values are paired by
				// position as in Add.
				Factory.Update("T_WXUserGroup", fields, values, condition);
			}
			catch (Exception ex)
			{
				CloseFactory(true);
				erMsg = ex.Message;
				SitePublicFunction.RecordError(ex);
				return false;
			}

			CloseFactory(false);
			 
			return true;
		}

		/// <summary>
		/// 获取会员组数量
		/// </summary>
		/// <param name="condition">条件</param>
		/// <returns>会员组数量</returns>
		public int Count(string condition)
		{
			DataTable table = null;

			if (!OpenFactory(false))
				return 0;

			try
			{
				// count(1) is selected as a single column with no order or paging; every failure
				// path yields 0.
				table = Factory.Open(WXUserGroup.TableName, new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
			}
			catch (Exception e)
			{
				CloseFactory(true);
				SitePublicFunction.RecordError(e);
				return 0;
			}

			CloseFactory(false);

			if (table == null || table.Rows == null || table.Rows.Count == 0)
				return 0;

			// The first cell of the first row is parsed, and a non-numeric value also yields 0.
			return _Convert.StrToInt(table.Rows[0][0].ToString(), 0);
		}

		/// <summary>
		/// 获取会员数量
		/// </summary>
		/// <param name="condition">条件</param>
		/// <returns>会员数量</returns>
		public int BCount(string condition)
		{
			// Returns the same group count as Count for the same condition.
			return this.Count(condition);
		}
        /// <summary>
        /// 同步微信会员组
        /// </summary>
        /// <param name="erMsg">返回同步失败信息</param>
        /// <returns>成功与否</returns>
        public bool SyncUserGroup(out string erMsg)
        {
            erMsg = string.Empty;
            #region 如果是直接获取粉丝则此功能不需要
            // When option 11163 equals 2, the sync is skipped and reported as success.
            if (SolteVex.Site.Service.Option.GetInt(11163) == 2)
            {
                return true;
            }
            #endregion

            RuntimeLog.Write.Info("同步微信会员组 --> 开始");

            List<GroupsInfromation> list = null;
            try
            {
                list = Information.AllGroupsInfromation(ref erMsg);
            }
            catch (Exception ex)
            {
                erMsg = "同步微信会员组失败";
                RuntimeLog.Write.Error(erMsg, ex);
                return false;
            }

            // A null or empty list counts as failure, logged with whatever erMsg the remote call
            // left.
            if (list == null || list.Count <= 0)
            {
                RuntimeLog.Write.Warning("同步微信会员组失败,原因:" + erMsg);
                return false;
            }

            long userGroupID = -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    RuntimeLog.Write.Warning("同步微信会员组,接口返回的会员组列表第" + i + "个为null");
                    continue;
                }

                // An id that does not parse becomes -1 before the local lookup.
                userGroupID = _Convert.StrToLong(list[i].Id, -1);

                // A null result aborts the whole sync; a result whose ID is below 1 is treated
                // below as a group not yet stored locally.
                WXUserGroup userGroup = WXUserGroup.CreateByWXGroupID(userGroupID);
                if (userGroup == null)
                {
                    RuntimeLog.Write.Warning("同步微信会员组失败,原因:通过 WXGroupID 创建对象失败");
                    return false;
                }

                userGroup.Name = list[i].Name;
                userGroup.WeiXinGroupId = _Convert.StrToLong(list[i].Id, -1);

                #region 落地
                // When the parsed WeChat id is zero or more, it is already set on the group, so
                // Add skips the remote create call and only inserts the row.
                if (userGroup.ID < 1)
                {
                    userGroup = this.Add(userGroup, out erMsg);
                    if (userGroup == null || userGroup.ID < 1)
                    {
                        RuntimeLog.Write.Error("同步微信会员组失败,原因:" + erMsg);
                        return false;
                    }
                }
                else if (userGroup.WeiXinGroupId > 2)//自定义组别则更新,排除保留的三个组
                {
                    
                    // Stored groups with WeChat id 0, 1 or 2 are left unchanged; the first failed
                    // add or update stops the sync, leaving groups handled earlier already
                    // written.
                    if (!userGroup.Update(out erMsg))
                    {
                        RuntimeLog.Write.Error("同步微信会员组失败,原因:" + erMsg);
                        return false;
                    }
                }
                #endregion
            }

            // Reached only when every non-null entry was added, updated or left unchanged.
            RuntimeLog.Write.Info("同步微信会员组 --> 完成");
            return true;
        }
	}
}
