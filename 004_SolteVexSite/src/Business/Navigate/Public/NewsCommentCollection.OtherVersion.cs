/*
 * Adds and reads comments in T_NewsComments, limited to one News item when one is given at
 * creation. Add validates and inserts a comment, then reloads top-level comments by the new id.
 * The paged read and the plain Count both add the same visibility filter, shown and Status 2
 * top-level comments, plus the news id when set. The paged read turns the matching ids into
 * NewsComment objects. The grouped Count is answered by the query cache proxy for the current
 * visit device instead of the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Business.Navigate.Public
{
    /// <summary>
    /// 评论集合
    /// </summary>
    public class NewsCommentCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<NewsComment>
    {
        /// <summary>
        /// When set with an ID above 0, reads and counts are limited to this news item's comments.
        /// </summary>
        public News m_News = null;
        public SolteVex.Site.Service.OrderDetail m_OrderDetail = null;

        protected NewsCommentCollection()
        {
        }

        protected NewsCommentCollection(News news)
        {
            m_News = news;
        }

        public static NewsCommentCollection Create()
        {
            return new NewsCommentCollection();
        }

        public static NewsCommentCollection Create(News news)
        {
            return new NewsCommentCollection(news);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="t"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public NewsComment Add(NewsComment t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }

            // Names and values match by position; the DeviceType property is stored in the
            // DataType column and NewsID in NewsId.
            FieldCollect fields = new FieldCollect("DateTime", "UserId","NickName","NewsId", "Content", "IsShow", "ParentId", "SupportCount", "DataType", "CommentStar", "Status", "AuditResult", "AuditId");
            FieldValueCollect values = new FieldValueCollect(SitePublicFunction.FormatDateTimeToString(t.DateTime), t.UserId,t.NickName, t.NewsID, t.Content, t.IsShow, t.ParentId, t.SupportCount, t.DeviceType, t.CommentStar,t.Status,t.AuditResult,t.AuditId);
            long id = -1;
            // This opens the factory with true, while the read methods in this class open it with
            // false.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnType.ServerError);
                return null;
            }
            try
            {
                id = Factory.Insert("T_NewsComments", fields, values);

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // On an exception the error is recorded and null is returned, with erMsg left
                // empty.
                erMsg = string.Empty;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            // A top-level comment (ParentId below 1) is reloaded by its new id, so the returned
            // object is a fresh instance; a reply only has its ID set on the object passed in.
            if (t.ParentId < 1)
            {
                t = NewsComment.Create(id);
                // A reload that yields ID 0 or less closes with true and returns null.
                if (t.ID <= 0)
                {
                    CloseFactory(true);
                    return null;
                }
            }
            else
            {
                t.ID = id;
            }
            CloseFactory(false);
            return t; 
        }

        /// <summary>
        /// 根据当前页获取子集
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">大小</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>返回子集</returns>
        public List<NewsComment> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnType.ServerError);
                return new List<NewsComment>();
            }
            // The filter is joined with " and " only when the caller gave a condition; an empty
            // condition becomes just "IsShow and Status=2 and ParentId=-1", so only shown, Status
            // 2, top-level comments match.
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            if (m_News != null && m_News.ID > 0)
            {
                condition += " and NewsId=" + m_News.ID;
            }
            DateTime starttimeValue = DateTime.Now;
            try
            {
                // The column list comes from ProductComment.QueryFields; only the Id column is
                // used below.
                dt = Factory.Open("T_NewsComments", new FieldCollect(SolteVex.Site.Service.ProductComment.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return new List<NewsComment>();
            }
            CloseFactory(false);
            // Logs the Milliseconds component of the elapsed TimeSpan, which runs 0 to 999, not
            // the total time.
            RuntimeLog.Write.Debug("#查询 -->表:T_NewsComments -->ID:" + condition + " -->Order:" + order + " --->执行时间:" + DateTime.Now.Subtract(starttimeValue).Milliseconds);
            if (dt == null)
            {
                return new List<NewsComment>();
            }
            int index = 0;
            // Ids are collected in the row order the query returned, after the order and paging
            // arguments were applied.
            long[] ids = new long[dt.Rows.Count];
            foreach (DataRow row in dt.Rows)
            {
                ids[index++] = Shove._Convert.StrToLong(row["Id"].ToString(), 0);
            }
            dt.Dispose();
            return NewsComment.Create(ids);
        }

        /// <summary>
        /// 根据当前页获取子集
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">大小</param>
        /// <param name="erMsg">错误消息</param>
        /// <returns>返回子集</returns>
        public System.Data.DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            throw new Exception("不支持此方法");
        }

        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public bool Remove(NewsComment obj, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public bool Update(FieldCollect fields, FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        /// <summary>
        /// 获取当前集合数量
        /// </summary>
        /// <param name="condition">条件</param>
        /// <returns>返回实体的个数</returns>
        public int Count(string condition)
        {
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                return 0;
            }
            // Same filter as ChildrensByObject, so the count covers the same rows that paging can
            // reach.
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            if (m_News != null && m_News.ID > 0)
            {
                condition += " and NewsId=" + m_News.ID;
            }
            DateTime starttimeValue = DateTime.Now;
            try
            {
                // count(1) yields a single row and column, read by index below.
                dt = Factory.Open("T_NewsComments", new FieldCollect("count(1)"), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            CloseFactory(false);
            RuntimeLog.Write.Debug("#Count -->表:T_NewsComments -->ID:" + condition + " --->执行时间:" + DateTime.Now.Subtract(starttimeValue).Milliseconds);
            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 获取当前集合数据量，分组
        /// </summary>
        /// <param name="condition">聚合条件</param>
        /// <param name="groupBy">统计的字段，可为空</param>
        /// <returns>返回实体的个数</returns>
        public List<IService> Count(string condition, string[] groupBy)
        {
            if (string.IsNullOrEmpty(condition))
            {
                // An empty condition is rejected, so the next line always takes the " and "
                // branch.
                throw new Exception("条件不能为空");
            }
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            SitePublicEnum.DeviceDataType type = (SitePublicEnum.DeviceDataType)Site.Cache.CachePage.CurrentVisitDevice;
            // The count comes from the query cache for the current visit device, with 11 and the
            // grouping fields passed through.
            return QueryCacheProxy.Create(type, 11, condition, groupBy).RowCount;
        }

        public int BCount(string condition) 
        {
            // Delegates to Count(condition), so it applies the same filter and news scope.
            return Count(condition);
        }
    }
}
