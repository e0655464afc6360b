/*
 * Stores and queries news comments in the T_NewsComments table through the database factory this
 * class inherits from. Add validates a comment, inserts it and returns it with its new Id. The
 * read methods (ChildrensByObject and Count) all narrow the caller's condition to shown comments
 * with Status=2 and ParentId=-1. When the collection was created with a News that has a positive
 * ID, they also narrow it to that news. Each database call opens the factory, runs one query and
 * closes it again, passing true on error paths and false on success.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SolteVex.Site.Business;

using SolteVex.Site.Service.Base;

using SolteVex.Site.Service;

using Shove.DatabaseFactory;


namespace SolteVex.Site.Business.Navigate.Public
{
    public class NewsCommentCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<NewsComment>
    {
        /// <summary>
        /// When set with a positive ID, every list and plain count query gets an extra "NewsId="
        /// filter for this news.
        /// </summary>
        public News m_News;
        public OrderDetail m_OrderDetail;
        protected NewsCommentCollection() { }

        protected NewsCommentCollection(News news)
        {
            this.m_News = news;
        }
        /// <summary>
        /// The constructors are protected, so instances come only from these factories: Create()
        /// gives an unscoped collection and Create(news) one scoped to that news.
        /// </summary>
        public static NewsCommentCollection Create()
        {
            return new NewsCommentCollection();
        }

        public static NewsCommentCollection Create(News news)
        {
            return new NewsCommentCollection(news);
        }
        /// <summary>添加</summary>
        public NewsComment Add(NewsComment t, out string erMsg)
        {
            erMsg = string.Empty;

            // Validation happens before any database work; on failure the method returns null and
            // erMsg carries whatever the comment's own VerifyAdd wrote.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }


            // The field names here and the values below are matched by position, so any column
            // added, removed or reordered must change in both arrays together; note that
            // DeviceType is written into the DataType column.
            Factory.FieldCollect fields = new Factory.FieldCollect(new string[]{
                "DateTime",
                "UserId",
                "NickName",
                "NewsId",
                "Content",
                "IsShow",
                "ParentId",
                "SupportCount",
                "DataType",
                "CommentStar",
                "Status",
                "AuditResult",
                "AuditId"
            });
            Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[] {
                SitePublicFunction.FormatDateTimeToString(t.DateTime),              //"DateTime",
                t.UserId,                                                           //"UserId",
                t.NickName,                                                         //"NickName",
                t.NewsID,                                                           //"NewsId",
                t.Content,                                                          //"Content",
                t.IsShow,                                                           //"IsShow",
                t.ParentId,                                                         //"ParentId",
                t.SupportCount,                                                     //"SupportCount",
                t.DeviceType,                                                       //"DataType",
                t.CommentStar,                                                      //"CommentStar",
                t.Status,                                                           //"Status",
                t.AuditResult,                                                      //"AuditResult",
                t.AuditId                                                           //"AuditId",
            });

            long id = -1;
            
            // A failed open returns null with the message built by BuildReturnMsg(1).
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                id = this.Factory.Insert("T_NewsComments", fields, values);
            }
            catch (Exception e)
            {
                // An insert failure is only logged; the caller gets null and an empty erMsg.
                this.CloseFactory(true);
                erMsg = string.Empty;
                SitePublicFunction.RecordError(e);
                return null;
            }

            // Top-level comments (ParentId below 1, e.g. 0 or -1) are reloaded from the database
            // by the new id, so the returned object holds stored values, not the caller's copy. If
            // that reload yields ID <= 0, the factory is closed with true and null is returned.
            // Replies keep the caller's object and only receive the new id.
            if (t.ParentId < 1)
            {
                t = NewsComment.Create(id);

                if (t.ID <= 0)
                {
                    this.CloseFactory(true);
                    return null;
                }
            }
            else
            {
                t.ID = id;
            }

            // The factory stays open across the reload above and is closed with false only once
            // the returned comment is settled.
            this.CloseFactory(false);

            return t;
        }

        public List<NewsComment> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<NewsComment>();
            }

            // The visibility filter is appended with or without a leading "and" depending on
            // whether a condition was given. For example, an empty condition on a collection for
            // news 5 becomes "IsShow and Status=2 and ParentId=-1 and NewsId=5", and "UserId=9"
            // becomes "UserId=9 and IsShow and Status=2 and ParentId=-1 and NewsId=5".
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";

            if (this.m_News != null && m_News.ID > 0)
            {
                condition += " and NewsId=" + m_News.ID;
            }

            DateTime t = System.DateTime.Now;
            try
            {
                // The query reads the column list of ProductComment.QueryFields, but only the Id
                // column is used below; the full objects are built from those ids afterwards.
                dt = this.Factory.Open("T_NewsComments", new Factory.FieldCollect(ProductComment.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return new List<NewsComment>();
            }
            this.CloseFactory(false);


            Site.Log.RuntimeLog.Write.Debug("#查询 -->表:T_NewsComments -->ID:" + condition + " -->Order:" + order + " --->执行时间:" + System.DateTime.Now.Subtract(t).Milliseconds);


            if (dt == null)
            {
                return new List<NewsComment>();
            }

            int m = 0;
            long[] idCol = new long[dt.Rows.Count];
            foreach (DataRow dr in dt.Rows)
            {
                // Ids keep the row order given by the order argument, and an unreadable Id becomes
                // 0 before being passed to NewsComment.Create.
                idCol[m++] = Shove._Convert.StrToLong(dr["Id"].ToString(), 0);
            }
            dt.Dispose();

            return NewsComment.Create(idCol);
        }

        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // The DataTable form of the query is not offered; any call throws.
            throw new Exception("不支持此方法");
        }

        #region 不支持

        /// <summary>
        /// The members in this region do nothing and report failure with an empty erMsg.
        /// </summary>
        public Boolean Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public Boolean Remove(NewsComment obj, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public Boolean Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public Boolean Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        #endregion

        public int Count(string condition)
        {
            DataTable dt = null;

            // Failure to open and a query exception both yield 0, the same value as a count with
            // no matching rows.
            if (!this.OpenFactory(false))
            {
                return 0;
            }

            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            if (this.m_News != null && m_News.ID > 0)
            {
                condition += " and NewsId=" + m_News.ID;
            }

            DateTime t = System.DateTime.Now;
            try
            {
                // The query selects only count(1), so the result is a single row with a single
                // cell.
                dt = this.Factory.Open("T_NewsComments", new Factory.FieldCollect(new string[] { "count(1)" }), condition, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return 0;
            }
            this.CloseFactory(false);

            Site.Log.RuntimeLog.Write.Debug("#Count -->表:T_NewsComments -->ID:" + condition + " --->执行时间:" + System.DateTime.Now.Subtract(t).Milliseconds);

            return Shove._Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }
        public List<IService> Count(string condition, string[] groupBy)
        {
            // An empty condition is rejected, so the appended filter below always takes the " and
            // ..." form.
            if (string.IsNullOrEmpty(condition))
            {
                throw new Exception("条件不能为空");
            }

            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            // The grouped count comes from the query cache proxy keyed by the current visitor's
            // device type rather than a direct query; unlike the other Count, no NewsId filter is
            // added even when the collection is scoped to a news item.
            Business.SitePublicEnum.DeviceDataType deviceDataType = (Business.SitePublicEnum.DeviceDataType)Site.Cache.CachePage.CurrentVisitDevice;
            Query.QueryCacheProxy proxy = Query.QueryCacheProxy.Create(deviceDataType, 11, condition, groupBy);
            return proxy.RowCount;
        }
        public int BCount(string condition)
        {
            // Same result as Count(condition), including the visibility and news filters.
            return this.Count(condition);
        }

    }
}
