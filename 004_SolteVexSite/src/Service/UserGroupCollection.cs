/*
 * Provides the table-level operations for user groups in T_UserGroup: inserting a UserGroup,
 * listing groups as objects or as a DataTable, bulk updates, counting, finding the default group
 * and deleting groups. The class inherits DBFactory, so each method opens and closes the inherited
 * Factory connection around its own work. Add and Remove set the parent group's _Childrens to null
 * after a change, and Remove also drops each deleted group's cache entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户组对象组
    /// </summary>
    public class UserGroupCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<UserGroup>
    {
        protected UserGroupCollection()
            : base()
        {

        }

        public static UserGroupCollection Create()
        {
            return new UserGroupCollection();
        }

        /// <summary>
        /// t must pass its own VerifyAdd first. The field names and values below are matched by
        /// position, so both lists have to change together.
        /// </summary>
        public UserGroup Add(UserGroup t, out string erMsg)
        {
            erMsg = string.Empty;

            if (t.VerifyAdd(out erMsg) == false)
            {
                return null;
            }

            FieldCollect fields = new FieldCollect(new string[] {"Name",
                        		  "Order",
                        		  "ParentId",
                        		  "Integral",
                        		  "Discount",
                        		  "DetailPage",
                        		  "Default",
                        		  "PriceField",
                        		  "ShoppingMoney",
                                  "BackUGroupId",
                                  "ImageUrl",
                                  "Description"});
            FieldValueCollect values = new FieldValueCollect(new object[] {t.Name,
                        		  t.Order,
                        		  t.ParentId,
                        		  t.Integral,
                        		  t.Discount,
                        		  t.DetailPage,
                        		  t.Default,
                        		  t.PriceField,
                        		  t.ShoppingMoney,
                                  t.BackUGroupId,
                                  t.ImageUrl,
                                  t.Description});

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return null;
            }

            try
            {
                // Insert's result becomes the new group's ID. A value of 0 or less closes the
                // connection with true and returns null without setting erMsg.
                t.ID = this.Factory.Insert("T_UserGroup",
                                fields,
                                values);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return null;
            }

            if (t.ID <= 0)
            {
                CloseFactory(true);

                return null;
            }

            CloseFactory();

            // Only a group with a parent touches the parent; its held _Childrens list is discarded
            // so it no longer omits the new group.
            if (t.ParentId > 0)
            {
                t.Parent._Childrens = null;
            }

            return t;
        }

        /// <summary>
        /// Loads the matching Ids first and then full groups through UserGroup.Create(ids). It
        /// returns null only when the connection cannot be opened, while query errors and empty
        /// results give an empty list, so callers must handle both.
        /// </summary>
        public List<UserGroup> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable temp = null;

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return null;
            }

            try
            {
                temp = this.Factory.Open(
                                "T_UserGroup",
                                new FieldCollect(new string[] { "Id" }),
                                condition,
                                order,
                                beginIndex,
                                pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return new List<UserGroup>();
            }

            CloseFactory();

            if (temp == null || temp.Rows.Count == 0)
            {
                return new List<UserGroup>();
            }

            int i = 0;
            long[] ids = new long[temp.Rows.Count];

            foreach (DataRow rowInfo in temp.Rows)
            {
                ids[i++] = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            }

            temp.Dispose();

            return UserGroup.Create(ids);
        }

        /// <summary>
        /// Runs the same query as ChildrensByObject but with UserGroup.QueryFields and returns the
        /// raw DataTable, undisposed, to the caller; it returns null on a connection or query
        /// failure.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable temp = null;

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return null;
            }

            try
            {
                temp = this.Factory.Open(
                        "T_UserGroup",
                        new FieldCollect(UserGroup.QueryFields),
                        condition,
                        order,
                        beginIndex,
                        pageSize);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return null;
            }

            CloseFactory();

            return temp;
        }

        /// <summary>
        /// The condition is used as given, and the affected-row count from Factory.Update is
        /// ignored, so an update matching no rows still returns true.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            try
            {
                Factory.Update("T_UserGroup", fields, values, condition);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                erMsg = e.Message;

                SitePublicFunction.RecordError(e);

                return false;
            }

            CloseFactory();

            return true;
        }

        /// <summary>
        /// 读取默认用户组
        /// </summary>
        /// <returns></returns>
        public UserGroup GetDefaultGroup(out string erMsg)
        {
            erMsg = string.Empty;
            // Reads from the cache under a fixed key first. Only a group that was found gets
            // cached, so when no default exists the table is queried again on every call.
            UserGroup obj = CacheData.Get<UserGroup>("UserGroupCollection.GetDefaultGroup");
            if (obj != null)
            {
                return obj;
            }

            // The result is read as a list, and a null result (no connection) is treated as no
            // match. With several defaults, the first row returned wins.
            List<UserGroup> items = ChildrensByObject("[Default]=1", string.Empty, 0, 0, out erMsg);

            if (items == null || items.Count == 0)
            {
                return null;
            }

            CacheData.Set("UserGroupCollection.GetDefaultGroup", items[0], 104400);

            return items[0];
        }

        /// <summary>
        /// An empty condition makes Remove list every group. Removal stops at the first default
        /// group or group with users, so Clear returns false whenever such a group exists; groups
        /// handled earlier in the loop have already had their delete issued.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(UserGroup obj, out string erMsg)
        {
            erMsg = string.Empty;

            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            // Each group is checked and then deleted inside one loop. The first group that is the
            // default or still counts users ends the loop, returning false with the matching
            // message.
            List<UserGroup> groups = ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);

            foreach (UserGroup gp in groups)
            {
                if (gp.Default == true)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.CANNOT_REMOVE_DEFAULT_USER_GROUP);

                    CloseFactory(true);

                    return false;
                }

                if (gp.Users.Count(string.Empty) > 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.CANNOT_REMOVE_USER_GROUP_WHEN_USER_EXIST);

                    CloseFactory(true);

                    return false;
                }

                try
                {
                    // Deletes by the group's own TableName and Id; a negative result closes the
                    // connection with true and returns false without a message.
                    if (this.Factory.Delete(gp.TableName, "Id=" + gp.ID) < 0)
                    {
                        CloseFactory(true);

                        return false;
                    }
                }
                catch (Exception e)
                {
                    CloseFactory(true);

                    erMsg = e.Message;

                    SitePublicFunction.RecordError(e);

                    return false;
                }
            }

            CloseFactory();

            // Cache cleanup runs only after every group was deleted. For each group the entry
            // "UserGroup." plus its Id is removed, for example "UserGroup.5" for Id 5, and its
            // parent's child list is reset.
            foreach (UserGroup gp in groups)
            {
                CacheData.Remove("UserGroup." + gp.ID);

                if (gp.Parent != null)
                    gp.Parent._Childrens = null;
            }

            return true;
        }

        /// <summary>
        /// Appends " where " and the condition only when one is given. A connection failure, a
        /// query error, a null result and an unparsable value all give 0.
        /// </summary>
        public int Count(string condition)
        {
            object count = null;

            if (OpenFactory(false) == false)
            {
                return 0;
            }

            try
            {
                count = this.Factory.ExecuteScalar(
                                "select count(1) from T_UserGroup" + (string.IsNullOrEmpty(condition) ? string.Empty : " where " + condition));
            }
            catch (Exception e)
            {
                CloseFactory(true);

                SitePublicFunction.RecordError(e);

                return 0;
            }

            CloseFactory();

            if (count != null)
            {
                return _Convert.StrToInt(count.ToString(), 0);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns exactly what Count returns for the same condition.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

    }
}
