/*
 * Reads and writes rows of the F8_UserDetails balance-detail table, either across all users or
 * scoped to one User given at creation. When a user is set, every query, update, delete and count
 * adds a UserId filter, and Add stamps that user's ID onto the new row. Each operation opens the
 * factory inherited from DBFactory, makes a single Factory call, and closes it with true after an
 * exception or false otherwise. Failures are reported as null, an empty list, false or 0, with
 * erMsg carrying a built message or the exception text.
 */
using System.Collections.Generic;
using System.Linq;
using Shove.DatabaseFactory;
using DatabaseFactory = Shove.DatabaseFactory;
using System.Data;
using SolteVex.Site.Business;
using System;
using SolteVex.Site.Service.Base;
using Shove;

namespace SolteVex.Site.Service
{
    public class UserBalanceDetailCollection : DBFactory, Base.ICollection<UserBalanceDetail>
    {
        /// <summary>
        /// Null means an unscoped collection. Once set, it limits every operation to this user's
        /// rows.
        /// </summary>
        private User m_User;

        protected UserBalanceDetailCollection() { }
        protected UserBalanceDetailCollection(User user)
        {
            m_User = user;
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
        /// Returns the same object with its new ID, or null on failure. On an insert exception
        /// erMsg is not set; the error goes only to RecordError.
        /// </summary>
        public UserBalanceDetail Add(UserBalanceDetail t, out string erMsg)
        {
            erMsg = string.Empty;

            // Validation runs before any database access, so a rejected detail never opens a
            // connection.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // A scoping user overrides whatever UserId the detail carries. Without one, the detail
            // must already have a positive UserId, or the add fails with message 10001.
            if (m_User != null)
            {
                t.UserId = m_User.ID;
            }
            else if (t.UserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return null;
            }
            // Field names and values match by position, eleven of each. Adding or reordering a
            // column means changing both lists together.
            DatabaseFactory.Factory.FieldCollect fields = new DatabaseFactory.Factory.FieldCollect("DateTime", "Description", "FormalitiesFees", "Money", "OperType", "OrderType", "OrderId", "PayBank", "RelatedUserId", "UserId", "UserPayDetailId");
            DatabaseFactory.Factory.FieldValueCollect values = new DatabaseFactory.Factory.FieldValueCollect(
                SitePublicFunction.FormatDateTimeToString(t.DateTime), t.Description, t.FormalitiesFees, t.Money, t.OperType, t.OrderType, t.OrderId, t.PayBank, t.RelatedUserId, t.UserId, t.UserPayDetailId);
            long newId = -1;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                newId = Factory.Insert("F8_UserDetails", fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return null;
            }
            t.ID = newId;
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// A failure returns an empty list with erMsg set, so callers must check erMsg to tell an
        /// error from an empty result.
        /// </summary>
        public List<UserBalanceDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            List<UserBalanceDetail> ubDetails = new List<UserBalanceDetail>();

            if (m_User != null)
            {
                // The condition is wrapped in parentheses before the user filter is joined with "and",
                // so a condition containing "or" stays limited to this user.
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return ubDetails;
            }
            try
            {
                // beginIndex and pageSize pass straight through to Factory.Open for paging; Count
                // calls the same Open with 0 and 0.
                dt = Factory.Open("F8_UserDetails", new DatabaseFactory.Factory.FieldCollect(UserBalanceDetail.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return ubDetails;
            }
            CloseFactory(false);
            if (dt == null)
            {
                return ubDetails;
            }
            foreach (DataRow dr in dt.Rows)
            {
                ubDetails.Add(UserBalanceDetail.Create(dr));
            }
            dt.Dispose();
            return ubDetails;
        }

        /// <summary>
        /// Same filter and query as ChildrensByObject, but it returns the raw DataTable, or null on
        /// failure, and leaves disposal to the caller.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User != null)
            {
                // Wrapped in parentheses for the same reason as in ChildrensByObject, so an "or"
                // in the condition cannot widen the result beyond this user.
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                dt = Factory.Open("F8_UserDetails", new DatabaseFactory.Factory.FieldCollect(UserBalanceDetail.QueryFields), condition, order, beginIndex, pageSize);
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
        /// fields and values are aligned by position, as in Add. Without a scoping user, an empty
        /// condition is passed to Factory.Update unchanged.
        /// </summary>
        public bool Update(DatabaseFactory.Factory.FieldCollect fields, DatabaseFactory.Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update("F8_UserDetails", fields, values, condition);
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
        /// For a scoped collection this deletes only that user's rows. Unscoped, it passes an empty
        /// condition to Factory.Delete.
        /// </summary>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return Remove(string.Empty, out erMsg);
        }

        public bool Remove(UserBalanceDetail obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes by row ID. A scoping user still adds its UserId filter, so a detail
            // belonging to another user is not removed.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                // Only Remove rejects a scoping user without a positive ID. The other methods
                // build the filter with whatever ID the user has.
                if (m_User.ID <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10001);
                    return false;
                }
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Delete("F8_UserDetails", condition);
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

        public int Count(string condition)
        {
            if (m_User != null)
            {
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                return 0;
            }
            try
            {
                // Selects only count(1). The first cell of the first row is parsed, and anything
                // unparsable becomes 0.
                dt = Factory.Open("F8_UserDetails", new DatabaseFactory.Factory.FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // A failed open, an exception and an empty result all return 0, so callers cannot
                // tell an error from a count of zero.
                return 0;
            }
            if (dt.Rows == null || dt.Rows.Count <= 0)
            {
                dt.Dispose();
                CloseFactory(false);
                return 0;
            }
            CloseFactory(false);
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Only delegates to Count with the same condition and scoping.
        /// </summary>
        public int BCount(string condition)
        {
            return Count(condition);
        }
    }
}
