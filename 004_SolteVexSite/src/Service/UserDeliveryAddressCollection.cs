/*
 * Reads and writes delivery address rows in the F8_DeliveryAddress table for the user passed to
 * Create. The class is itself a DBFactory: each method that touches the database calls
 * OpenFactory, makes one Factory call, then closes with CloseFactory(true) on an exception or
 * rejected result and CloseFactory(false) on success. Most failures come back as a null, false or
 * empty result with erMsg set from BuildReturnMsg or the exception message, while Count simply
 * returns 0. ChildrensByTable and Remove wrap the caller's condition with a UserId filter;
 * ChildrensByObject, Update and Count use the condition as given. ToJSONString is built on
 * ChildrensByTable, and SetDefault on ChildrensByObject plus each address's own Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using System.Data;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using Shove;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 用户送货地址集合
    /// </summary>
    public partial class UserDeliveryAddressCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<UserDeliveryAddress>
    {
        /// <summary>
        /// The owning user; Add, ChildrensByTable, Update, Remove and SetDefault refuse to run when
        /// it is null or its ID is below 1.
        /// </summary>
        private User m_User;

        #region 构造与析构

        /// <summary>
        /// 构造方法
        /// </summary>
        protected UserDeliveryAddressCollection(User user) { m_User = user; }

        /// <summary>
        /// No check on the user happens here; a null user is only caught when a method that needs
        /// it is called.
        /// </summary>
        public static UserDeliveryAddressCollection Create(User user)
        {
            return new UserDeliveryAddressCollection(user);
        }

        #endregion

        #region ICollection 成员

        /// <summary>
        /// 在集合后添加新的用户送货地址
        /// </summary>
        /// <param name="t">用户送货地址</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public UserDeliveryAddress Add(UserDeliveryAddress t, out string erMsg)
        {
            erMsg = string.Empty;
            // The item's own VerifyAdd runs before the user check, so its message is the one
            // returned when both would fail.
            if (!t.VerifyAdd(out erMsg)) return null;
            // The user is only validated here; the inserted UserId is t.UserId as the caller set
            // it, not m_User.ID.
            if (m_User == null || m_User.ID < 1L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return null; }
            // Field names and values are matched by position, so both arrays must keep the same
            // order.
            FieldCollect fields = new FieldCollect(new string[] { "UserId", "Telephone", "Mobile", "Email", "PostCode", "CompanyName", "Contacter", "Address", "CountryId", "ProvinceId", "CityId", "AreaId", "ForeignCountryName", "ForeignProvinceName", "ForeignCityName", "ForeignAreaName", "ForeignChargeId", "IsDefault" });
            FieldValueCollect values = new FieldValueCollect(new object[] { t.UserId, t.Telephone, t.Mobile, t.Email, t.PostCode, t.CompanyName, t.Contacter, t.Address, t.CountryId, t.ProvinceId, t.CityId, t.AreaId, t.ForeignCountryName, t.ForeignProvinceName, t.ForeignCityName, t.ForeignAreaName, t.ForeignChargeId, t.IsDefault });
            long result = -1L;
            if (!OpenFactory(true)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return null; }
            try { result = Factory.Insert("F8_DeliveryAddress", fields, values); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return null; }
            // A non-positive Insert result counts as failure; a positive one is taken as the new
            // row ID, so an insert returning 42 sets t.ID to 42 and returns the same t.
            if (result <= 0L) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.用户送货地址添加失败, new string[] { }); return null; }
            CloseFactory(false);
            t.ID = result;
            return t;
        }

        /// <summary>
        /// 获取送货地址对象集合
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">查询的起始位置</param>
        /// <param name="pageSize">取出的记录数量，为0时，读取全部记录</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public List<UserDeliveryAddress> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            List<UserDeliveryAddress> result = new List<UserDeliveryAddress>();
            // Unlike ChildrensByTable, this method checks no user and adds no UserId filter; it
            // always returns a list, empty on failure, so erMsg is the only way to tell an error
            // from no rows.
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return result; }
            try { dt = Factory.Open("F8_DeliveryAddress", new FieldCollect(UserDeliveryAddress.QueryFields), condition, order, beginIndex, pageSize); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message;SitePublicFunction.RecordError(e); return result; }
            CloseFactory(false);
            if (dt == null) return result;
            foreach (DataRow r in dt.Rows) result.Add(UserDeliveryAddress.Create(r));
            return result;
        }

        /// <summary>
        /// 获取数据，由外部参数指定检索条件、排序及起始行
        /// </summary>
        /// <param name="erMsg">操作结果消息</param>
        /// <returns>返回当前用户的送货地址数据表</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User == null || m_User.ID < 1L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return null; }
            // With user 7, an empty condition becomes "UserId=7" and "IsDefault=1 or Id=3" becomes
            // "(IsDefault=1 or Id=3) and UserId=7"; the parentheses keep an or in the caller's
            // condition from escaping the user filter.
            condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return null; }
            try { dt = Factory.Open("F8_DeliveryAddress", new FieldCollect(UserDeliveryAddress.QueryFields), condition, order, beginIndex, pageSize); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return null; }
            CloseFactory(false);
            return dt;
        }

        public string ToJSONString(out string erMsg)
        {
            erMsg = string.Empty;
            // Default address first, then newest Id; pageSize 0 reads all rows.
            DataTable dt = ChildrensByTable(string.Empty, "IsDefault DESC, Id DESC", 0, 0, out erMsg);
            // An error and an empty result both give "[]"; only erMsg tells them apart.
            if (dt == null || dt.Rows.Count < 1) { return "[]"; }
            StringBuilder sb = new StringBuilder(); sb.Append("["); int rcount = 0; string field = string.Empty;
            foreach (DataRow r in dt.Rows)
            {
                // rcount only marks that the first object has been written, so every later object
                // is prefixed with a comma.
                if (rcount != 0) sb.Append(",{");
                else { sb.Append("{"); rcount = 1; }
                field = string.Empty;
                // Every column in QueryFields is written as a JSON string, so a numeric value 3
                // appears as "3".
                for (int i = 0; i < UserDeliveryAddress.QueryFields.Length; i++)
                {
                    if (i > 0) sb.Append(",");
                    field = UserDeliveryAddress.QueryFields[i];
                    // Field names are quoted and values are escaped before being written.
                    sb.Append("\"").Append(field).Append("\":\"").Append(System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(r[field]))).Append("\"");
                }
                sb.Append("}");
            }
            sb.Append("]"); string result = sb.ToString(); sb = null; return result;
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
            // Only the user's validity is checked; the condition reaches Factory.Update unchanged,
            // without a UserId filter.
            if (m_User == null || m_User.ID < 1L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return false; }
            long result = -1L;
            if (!OpenFactory(true)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            try { result = Factory.Update("F8_DeliveryAddress", fields, values, condition); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message;SitePublicFunction.RecordError(e); return false; }
            // An update that affects no rows is reported as failure with the update-failed
            // message.
            if (result < 1) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.用户送货地址更新失败, new string[] { }); return false; }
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
            // The empty condition is turned into "UserId=" plus the user's ID inside Remove, so
            // only this user's rows are deleted.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 通过对象方式删除集合
        /// </summary>
        /// <param name="obj">待删除的对象</param>
        /// <param name="erMsg">返回操作结果消息</param>
        /// <returns>返回操作结果消息，为空为成功。</returns>
        public bool Remove(UserDeliveryAddress obj, out string erMsg)
        {
            // An address with ID 15 under user 7 yields the delete condition "(Id=15) and
            // UserId=7".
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
            if (m_User == null || m_User.ID < 1L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return false; }
            condition = (string.IsNullOrEmpty(condition) ? ("UserId=" + m_User.ID) : ("(" + condition + ") and UserId=" + m_User.ID));
            long result = -1L;
            if (!OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.数据库连接失败, new string[] { }); return false; }
            try { result = Factory.Delete("F8_DeliveryAddress", condition); }
            catch (Exception e) { CloseFactory(true); erMsg = e.Message; SitePublicFunction.RecordError(e); return false; }
            // Only a negative Delete result is a failure; deleting zero rows still returns true,
            // unlike Update.
            if (result < 0) { CloseFactory(true); erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.用户送货地址删除失败, new string[] { }); return false; }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// Makes the address with the given id the user's only default: each current default is
        /// cleared and the match is set, each through its own Update call.
        /// </summary>
        public bool SetDefault(long id, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User == null || m_User.ID < 1L) { erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.无效的用户ID, new string[] { }); return false; }
            // ChildrensByObject adds no user filter, so the UserId condition is written out here.
            List<UserDeliveryAddress> uddL = ChildrensByObject("UserId = " + m_User.ID, string.Empty, 0, 0, out erMsg);
            // False is returned both when loading failed, with erMsg set, and when the user has no
            // addresses, with erMsg empty.
            if (uddL.Count == 0) return false;
            for (int i = 0; i < uddL.Count; i++)
            {
                // If the target is already default it is cleared and then set again in the same
                // pass, costing two updates. A failed Update returns false at once; rows updated
                // in earlier passes keep their changes.
                if (uddL[i].IsDefault)
                {
                    uddL[i].IsDefault = false;
                    if (!uddL[i].Update(out erMsg)) return false;
                }
                if (uddL[i].ID == id)
                {
                    uddL[i].IsDefault = true;
                    if (!uddL[i].Update(out erMsg)) return false;
                }
            }
            // True is also returned when no address matches id, in which case every default has
            // been cleared.
            return true;
        }

        /// <summary>
        /// 使用条件查询记录数量
        /// </summary>
        /// <param name="condition">过虑条件</param>
        /// <returns>返回汇总结果</returns>
        /// <summary>
        /// 统计满足条件的记录数
        /// </summary>
        public int Count(string condition)
        {
            // Count takes the condition as given, with no UserId filter, and returns 0 on a
            // connection failure or exception, the same as for no matching rows.
            if (!OpenFactory(false))
            {
                return 0;
            }
            long count = 0;
            try
            {
                count = Factory.GetRowCount("F8_DeliveryAddress", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            return (int)count;
        }

        /// <summary>
        /// BCount is a plain alias for Count.
        /// </summary>
        public int BCount(string condition) { return Count(condition); }

        #endregion
    }
}
