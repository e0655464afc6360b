/*
 * Reads and writes rows of the F8_UserDetails table through the inherited database factory,
 * optionally scoped to one user. When the collection is built with Create(user), every condition
 * passed to the query, update, delete and count methods is wrapped and joined with that user's
 * UserId, and Add stamps the user's ID onto the new record. Each public method opens the factory,
 * runs one operation and closes it again. Failure is reported through a null, false or zero result
 * and an error message rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Others;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户充值明细对象组
    /// </summary>
    public class UserBalanceDetailCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<UserBalanceDetail>
    {
        /// <summary>
        /// Set only by the constructor. Null means an unscoped collection whose conditions reach
        /// the database unchanged. It is read on every call, so one instance applies the same user
        /// filter for its whole life.
        /// </summary>
        private User m_User;

        protected UserBalanceDetailCollection()
            : base()
        {

        }

        protected UserBalanceDetailCollection(User user)
            : base()
        {
            this.m_User = user;
        }

        public static UserBalanceDetailCollection Create()
        {
            return new UserBalanceDetailCollection();
        }

        public static UserBalanceDetailCollection Create(User user)
        {
            return new UserBalanceDetailCollection(user);
        }

        /// <summary>
        /// Returns the same object it was given, with ID filled in, or null on any failure. The
        /// checks run in order: the record's own VerifyAdd, then the user rule below, then the
        /// connection, and the first failure stops the insert. When the insert throws, the error is
        /// recorded and null is returned, with erMsg left as VerifyAdd set it.
        /// </summary>
        public UserBalanceDetail Add(UserBalanceDetail t, out string erMsg)
        {
            erMsg = string.Empty;

            if (t.VerifyAdd(out erMsg) == false)
            {
                return null;
            }

            // The bound user always overrides t.UserId. Without a bound user, the record must
            // already carry a positive UserId.
            if (this.m_User != null)
            {
                t.UserId = this.m_User.ID;
            }
            else if (t.UserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.USER_NO_MSG);

                return null;
            }

            // Field names and values are matched by position, so a column added to one list must
            // be added to the other at the same index. DateTime is sent as text formatted by
            // FormatDateTimeToString rather than as a DateTime value.
            FieldCollect fields = new FieldCollect(new string[] { "DateTime",
                        		                  "Description",
                        		                  "FormalitiesFees",
                        		                  "Money",
                        		                  "OperType",
                        		                  "OrderType",
                        		                  "OrderId",
                        		                  "PayBank",
                        		                  "RelatedUserId",
                                                  "UserId",
                        		                  "UserPayDetailId"});
            FieldValueCollect values = new FieldValueCollect(new object[] {SitePublicFunction.FormatDateTimeToString(t.DateTime),
                        		                  t.Description,
                        		                  t.FormalitiesFees,
                        		                  t.Money,
                        		                  t.OperType,
                        		                  t.OrderType,
                        		                  t.OrderId,
                        		                  t.PayBank,
                        		                  t.RelatedUserId,
                                                  t.UserId,
                        		                  t.UserPayDetailId});

            long result = -1;

            // Write operations in this class open the factory with true, and reads open it with
            // false.
            if (this.OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return null;
            }

            try
            {
                result = this.Factory.Insert("F8_UserDetails", fields, values);
            }
            catch (Exception e)
            {
                // Failure paths close with true, while the success path calls CloseFactory with no
                // argument. Any change to this method should keep each path closing exactly once
                // before it returns.
                CloseFactory(true);

                SitePublicFunction.RecordError(e);

                return null;
            }

            // The insert result is stored without being checked, so callers should test the
            // returned record's ID.
            t.ID = result;

            CloseFactory();

            return t;
        }

        /// <summary>
        /// Never returns null. A connection failure or a query error yields an empty list, so
        /// callers must check erMsg to tell an error from a condition that matched nothing.
        /// beginIndex and pageSize go straight to the factory's Open for paging.
        /// </summary>
        public List<UserBalanceDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable temp = null;
            List<UserBalanceDetail> items = new List<UserBalanceDetail>();

            if (this.m_User != null)
            {
                // Appends the user filter. For example, "OperType=1" for user 42 becomes
                // "(OperType=1) and UserId=42", and an empty condition becomes "UserId=42".
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            }

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return items;
            }

            try
            {
                temp = this.Factory.Open(
                            "F8_UserDetails",
                            new FieldCollect(UserBalanceDetail.QueryFields),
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

                return items;
            }

            CloseFactory();

            // Each row is turned into an object directly from the queried columns, without a
            // second lookup by ID.
            if (temp == null)
            {
                return items;
            }

            foreach (DataRow rowInfo in temp.Rows)
            {
                items.Add(UserBalanceDetail.Create(rowInfo));
            }

            // The table is disposed only on this path, after every object has already been built
            // from its row.
            temp.Dispose();

            return items;
        }

        /// <summary>
        /// Returns null on a connection failure or a query error, and the caller owns the returned
        /// DataTable.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable temp = null;

            if (this.m_User != null)
            {
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            }

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return null;
            }

            try
            {
                temp = this.Factory.Open(
                            "F8_UserDetails",
                            new FieldCollect(UserBalanceDetail.QueryFields),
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
        /// Applies the given field/value pairs to every row matching the condition. It returns true
        /// whenever the update did not throw, because the factory's return value is ignored, so a
        /// condition that matches no rows still reports success.
        /// </summary>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;

            if (this.m_User != null)
            {
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            }

            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            try
            {
                Factory.Update("F8_UserDetails", fields, values, condition);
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
        /// With no bound user the empty condition reaches the delete unchanged; with a bound user
        /// it becomes that user's filter alone.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;

            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(UserBalanceDetail obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Deletes by primary key. For example, a record with ID 15 gives the condition Id=15,
            // and in a collection bound to user 42 the next overload turns it into (Id=15) and
            // UserId=42, so a record belonging to another user is left in place.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// Returns true whenever the delete did not throw, whether or not any row matched.
        /// </summary>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            // A bound user with no valid ID is refused, so that the filter never becomes UserId=0
            // or a negative value.
            if (this.m_User != null)
            {
                if (this.m_User.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.USER_NO_MSG);

                    return false;
                }

                condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            }

            if (OpenFactory(true) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(MethodReturnMessage.KEEP_CONNECTION_FAIL);

                return false;
            }

            try
            {
                Factory.Delete("F8_UserDetails", condition);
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
        /// Returns 0 on a connection failure, a query error, an empty result or an unparsable
        /// value, so a caller cannot tell an error from a real count of zero. Errors are only
        /// recorded, not reported.
        /// </summary>
        public int Count(string condition)
        {
            if (this.m_User != null)
            {
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + this.m_User.ID : "(" + condition + ") and UserId=" + this.m_User.ID;
            }

            DataTable temp = null;

            if (OpenFactory(false) == false)
            {
                return 0;
            }

            try
            {
                // The count comes back as a one-cell table; its first cell is parsed, and 0 is
                // returned if it cannot be parsed.
                temp = this.Factory.Open(
                    "F8_UserDetails",
                    new FieldCollect(new string[] { "count(1)" }),
                    condition,
                    string.Empty,
                    0,
                    0);
            }
            catch (Exception e)
            {
                CloseFactory(true);

                SitePublicFunction.RecordError(e);

                return 0;
            }

            // Covers a count query that comes back with no rows: the table is disposed and the
            // factory closed before 0 is returned.
            if (temp.Rows == null || temp.Rows.Count <= 0)
            {
                temp.Dispose();

                CloseFactory();

                return 0;
            }

            CloseFactory();

            return _Convert.StrToInt(temp.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Same result as Count, including the user filter.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

    }
}
