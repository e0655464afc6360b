/*
 * Reads and writes integral detail rows in the F8_UserIntegral table, either bound to one user or
 * unbound. When bound, every query, update, delete and count wraps the caller's condition with a
 * UserId filter, and Add writes the bound user's ID into the item. When unbound, conditions are
 * used as given and Add requires the item to carry a positive UserId. Each method that touches the
 * database opens the factory, makes one Factory call and closes it, reporting failures through
 * erMsg. Add, Update and Remove do not inspect the Factory result, so they report success whenever
 * no exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using System.Data;
using Shove;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户积分明细集合
    /// </summary>
    public class UserIntegralDetailCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<UserIntegralDetail>
    {
        /// <summary>
        /// Null means unbound: conditions then reach every user's rows.
        /// </summary>
        private User m_User;

        #region 构造与析构

        /// <summary>
        /// 构造方法
        /// </summary>
        protected UserIntegralDetailCollection() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        protected UserIntegralDetailCollection(User user) { m_User = user; }

        /// <summary>
        /// Unbound collection: Add needs t.UserId set, and conditions are not limited to any user.
        /// </summary>
        public static UserIntegralDetailCollection Create()
        {
            return new UserIntegralDetailCollection();
        }

        /// <summary>
        /// Bound collection; the user's ID is not validated here, and only Remove rejects an ID
        /// below 1.
        /// </summary>
        public static UserIntegralDetailCollection Create(User user)
        {
            return new UserIntegralDetailCollection(user);
        }

        #endregion

        #region ICollection 成员

        /// <summary>
        /// 在集合后添加新的积分明细
        /// </summary>
        /// <param name="t">积分明细</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public UserIntegralDetail Add(UserIntegralDetail t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg)) return null;
            // A bound user overrides the item's UserId: an item with UserId 3 added through a
            // collection bound to user 8 is stored with 8. The bound ID itself is not checked
            // here.
            if (m_User != null) t.UserId = m_User.ID;
            else if (t.UserId <= 0L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return null; }
            FieldCollect fields = new FieldCollect(new string[] { "DateTime", "UserId", "OperType", "Integral", "OperIp", "OrderType", "OrderId", "Description" });
            // DateTime is formatted to a string by FormatDateTimeToString before the insert;
            // fields and values are matched by position.
            FieldValueCollect values = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(t.DateTime), t.UserId, t.OperType, t.Integral, t.OperIp, t.OrderType, t.OrderId, t.Description });
            long result = -1;
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return null; }
            try { result = Factory.Insert("F8_UserIntegral", fields, values); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return null; }
            // The Insert result is not checked, so t.ID takes whatever value came back and t is
            // returned with an empty erMsg.
            t.ID = result;
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 获取积分明细对象集合
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">查询的起始位置</param>
        /// <param name="pageSize">取出的记录数量，为0时，读取全部记录</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public List<UserIntegralDetail> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            List<UserIntegralDetail> result = new List<UserIntegralDetail>();
            // Appends the user filter so a bound collection never reads other users' rows; for
            // example "OperType=1" becomes "(OperType=1) and UserId=5".
            if(m_User != null) condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return result; }
            // The order argument is passed on, so rows come back in the requested
            // order.
            try { dt = Factory.Open("F8_UserIntegral", new FieldCollect(UserIntegralDetail.QueryFields), condition, order, beginIndex, pageSize); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message;SitePublicFunction.RecordError(e); return result; }
            CloseFactory(false);
            // A null table yields an empty list; the list is never null, so erMsg is the only
            // error signal.
            if (dt == null) return result;
            foreach (DataRow r in dt.Rows) result.Add(UserIntegralDetail.Create(r));
            // The table is disposed only after every row has been passed to
            // UserIntegralDetail.Create.
            dt.Dispose();
            return result;
        }

        /// <summary>
        /// 获取积分明细数据表
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">查询的起始位置</param>
        /// <param name="pageSize">取出的记录数量，为0时，读取全部记录</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            // Same wrapping as ChildrensByObject; unlike Remove, a bound user with ID 0 is not
            // rejected and simply yields "UserId=0".
            if (m_User != null) condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return null; }
            try { dt = Factory.Open("F8_UserIntegral", new FieldCollect(UserIntegralDetail.QueryFields), condition, order, beginIndex, pageSize); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return null; }
            CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 更新集合属性
        /// </summary>
        /// <param name="fields">属性字段集合</param>
        /// <param name="values">待更新值集合</param>
        /// <param name="condition">过虑条件</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            // When bound, "Id=9" becomes "(Id=9) and UserId=" plus the user's ID; the number of
            // updated rows is ignored, so true is returned even if nothing matched.
            if (m_User != null) condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            if (!OpenFactory(true)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            try { Factory.Update("F8_UserIntegral", fields, values, condition); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 清空集合
        /// </summary>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // Bound, the empty condition becomes the user's UserId filter; unbound, Delete
            // receives an empty condition.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 通过对象方式删除集合
        /// </summary>
        /// <param name="obj">待删除的对象</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public bool Remove(UserIntegralDetail obj, out string erMsg)
        {
            erMsg = string.Empty;
            // For an item with ID 12, Remove receives "Id=12" and adds the user filter when bound.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 通过条件方式删除集合
        /// </summary>
        /// <param name="condition">过虑条件</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                // Only Remove rejects a bound user whose ID is 0 or below.
                if (m_User.ID <= 0L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return false; }
                condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            }
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            // The Delete result is discarded, so removing zero rows still returns true.
            try { Factory.Delete("F8_UserIntegral", condition); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 使用条件方式求积分明细数量
        /// </summary>
        /// <param name="condition">过虑条件</param>
        /// <returns>返回汇总结果</returns>
        public int Count(string condition)
        {
            if (m_User != null) condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            DataTable dt = null;
            if (!OpenFactory(false)) { return 0; }
            // Counting selects count(1) through Open with the possibly wrapped condition, rather
            // than calling GetRowCount.
            try { dt = Factory.Open("F8_UserIntegral", new FieldCollect(new string[] { "count(1)" }), condition, string.Empty, 0, 0); }
            catch (Exception e) { CloseFactory(true); SitePublicFunction.RecordError(e); return 0; }
            // No result row gives 0, as do connection failures and exceptions.
            if (dt.Rows == null || dt.Rows.Count <= 0) { dt.Dispose(); CloseFactory(false); return 0; }
            CloseFactory(false);
            // The first cell is parsed with a fallback of 0, so a cell "12" gives 12 and an
            // unparsable value gives 0.
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 使用条件查询记录数量
        /// </summary>
        /// <param name="condition">过虑条件</param>
        /// <returns>返回汇总结果</returns>
        public int BCount(string condition) { return Count(condition); }

        #endregion
    }
}
