/*
 * Reads and writes the F8_Favorites table, optionally on behalf of one user. When a User is
 * supplied, queries, counts and removes add a UserId filter to the caller's condition, while
 * Update uses the condition as given. Add needs a logged-in user, rejects a product the user has
 * already saved, inserts the row and returns a freshly loaded Favorite. Every method opens the
 * factory itself and closes it on each exit path, with true after a failure and false after
 * success.
 */
using System;
using System.Collections;
using System.Data;
using SolteVex.Site.Service.Base;
using System.Collections.Generic;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 文 件 名：FavoriteCollection.cs
    /// 文件功能描述：收藏夹操作通用类
    /// 创建标识：2014-5-21
    /// </summary>
    public class FavoriteCollection : Base.DBFactory, Base.ICollection<Favorite>
    {
        #region 构造
        /// <summary>
        /// A null user means no UserId filter in queries and a refusal in Add.
        /// </summary>
        public User m_User = null;
        protected FavoriteCollection() { }
        protected FavoriteCollection(User user)
        {
            m_User = user;
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns>对象</returns>
        public static FavoriteCollection Create()
        {
            return new FavoriteCollection();
        }
        public static FavoriteCollection Create(User user)
        {
            return new FavoriteCollection(user);
        }
        #endregion 
        #region 公共方法
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="obj">对象（引用传参）</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>对象</returns>
        public Favorite Add(Favorite t, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            // The checks run in order: no user gives UserNotExist, a user not logged in gives
            // UserNotLogout, and then the factory must open.
            if (m_User == null)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.UserNotExist);
                return null;
            }
            if (!m_User.IsLogin)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.UserNotLogout);
                return null;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryOpenerFail);
                return null;
            }
            try
            {
                // Duplicate check: for product 5 and user 7 the filter is "ProductId=5 and
                // UserId=7".
                dt = Factory.Open("F8_Favorites", new Factory.FieldCollect { "Id" }, "ProductId=" + t.ProductId + " and UserId="+m_User.ID, "", 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryDealFairt);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            // A duplicate returns null with the Success.ProductExist message, so a null result is
            // not always an error and callers must read erMsg.
            if (dt != null && dt.Rows.Count > 0)
            {
                CloseFactory(false);
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.Success.ProductExist);
                return null;
            }
            // Paired by position with the values below: t.Description fills Content, and the
            // collection's user, not anything on t, fills UserId.
            Factory.FieldCollect fields = new Factory.FieldCollect() 
            {
                 {"DateTime"},
                 {"Content"},
                 {"ProductId"},
                 {"UserId"}            
            };
            Factory.FieldValueCollect values = new Factory.FieldValueCollect() 
            {
                SitePublicFunction.FormatDateTimeToString(t.DateTime),t.Description,t.ProductId,this.m_User.ID
            };
            long lid = -1;
            try
            {
                // A failure here leaves no row and closes the factory with true.
                lid = Factory.Insert("F8_Favorites", fields, values);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryDealFairt);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            // The row is read back by its new id and a new Favorite replaces t, so the object
            // passed in is not the one returned.
            t = Favorite.Create(lid);
            // If the row cannot be read back the method reports failure, even though the insert
            // has already run.
            if (t.ID <= 0)
            {
                CloseFactory(true);
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryDealFairt);
                return null;
            }
            CloseFactory(false);
            return t;
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始记录数</param>
        /// <param name="pageSize">一页的大小</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>对象集合</returns>
        public List<Favorite> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                // With condition "ProductId=5" and user 7 this becomes "ProductId=5 and UserId=7";
                // an empty condition becomes just "UserId=7".
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            DataTable dt = null;
            List<Favorite> ets = new List<Favorite>();
            if (!OpenFactory(false))        
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryOpenerFail);
                // An open failure returns an empty list, as do a failed read and a null table, so
                // only erMsg tells these apart from no matches.
                return ets;
            }           
            try
            {
                // The extra subquery drops favorites whose ProductId no longer exists in
                // T_Products; with an empty condition only the subquery remains.
                dt = Factory.Open("F8_Favorites", new Factory.FieldCollect(Favorite.QueryFields), (string.IsNullOrEmpty(condition) ? string.Empty : condition + " and ") + "ProductId in (select Id from T_Products )", order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return ets;
            }
            CloseFactory(false);
            if (dt == null)
                return ets;
            foreach (DataRow dr in dt.Rows)
            {
                ets.Add(Favorite.Create(dr));
            }
            dt.Dispose();
            return ets;
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始记录数</param>
        /// <param name="pageSize">一页的大小</param>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>table</returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            DataTable dt = new DataTable();
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryOpenerFail);
                // Returns null on failure rather than an empty table.
                return null;
            }
            try
            {
                // Unlike ChildrensByObject, no T_Products filter is added, so favorites of removed
                // products are included.
                dt = Factory.Open("F8_Favorites", new Factory.FieldCollect(Favorite.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return null;
            }
            CloseFactory(false);
            return dt;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="fields">字段名</param>
        /// <param name="values">字段值</param>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误消息内容</param>
        /// <returns>操作是否成功</returns>
        public bool Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryOpenerFail);
                return false;
            }
            try
            {
                // The condition is used as given; no UserId filter is added here even when a user
                // is set.
                Factory.Update("F8_Favorites", fields, values, condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 清空收藏夹
        /// </summary>
        /// <param name="erMsg">错误信息消息</param>
        /// <returns>操作是否成功</returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // With a user set, the empty condition becomes "UserId=7" for user 7, which deletes
            // all of that user's favorites.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除收藏夹数据
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="erMsg">错误信息消息</param>
        /// <returns>操作是否成功</returns>
        public bool Remove(Favorite obj, out string erMsg)
        {
            erMsg = string.Empty;
            // The delete is still limited to the current user, so another user's favorite with
            // that id is not removed.
            return Remove("Id=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 删除收藏夹数据
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">错误信息消息</param>
        /// <returns>操作是否成功</returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (m_User != null)
            {
                // Here the caller's condition is wrapped in parentheses: "Id=3" with user 7
                // becomes "(Id=3) and UserId=7".
                condition = string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : "(" + condition + ") and UserId=" + m_User.ID;
            }
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorInfo.FactoryOpenerFail);
                return false;
            }
            try
            {
                Factory.Delete("F8_Favorites", condition);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;

        }
        /// <summary>
        /// 查询总条数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>返回总条数</returns>
        public int Count(string condition)
        {
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                return 0;
            }
            try
            {
                // A single count() column is selected, and its first cell is read as the total.
                dt = Factory.Open("F8_Favorites", new Factory.FieldCollect("count()"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return 0;
            }
            // Zero is returned alike for no rows, an open failure and a read failure.
            if (dt.Rows == null || dt.Rows.Count <= 0)
            {
                dt.Dispose();
                CloseFactory(false);
                return 0;
            }
            CloseFactory(false);
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }
        /// <summary>
        /// 基础普通从表，查询总条数
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>返回总条数</returns>
        public int BCount(string condition)
        {
            // Same result as Count, including the user filter.
            return Count(condition);
            
        }
        #endregion
    }
}
