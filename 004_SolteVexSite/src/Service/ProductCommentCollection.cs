/*
 * Reads and writes product comments in the T_ProductComments table through the DBFactory
 * connection it inherits. A collection is created either unbound or bound to a product; when the
 * bound product has a positive id, queries are narrowed to it. Add inserts a comment, and for a
 * top-level one it also marks the order detail as commented, tries a coupon donation and raises
 * the product's comment count. The query methods append fixed filters to the caller's condition
 * before reading. Every method that reads or writes the table opens the factory and closes it on
 * each exit path, so nothing stays open between calls.
 */
namespace SolteVex.Site.Service
{
    using SolteVex.Site.Log;
    using static SolteVex.Site.Log.RuntimeLog;
    using SolteVex.Site.Service.Base;
    using Shove;
    using static Shove.DatabaseFactory.Factory;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
	using SolteVex.Site.Business;

    /// <summary>
    /// OpenFactory, CloseFactory and Factory come from DBFactory; the constructors are protected,
    /// so instances come only from the Create methods.
    /// </summary>
    public class ProductCommentCollection : DBFactory, SolteVex.Site.Service.Base.ICollection<ProductComment>
    {
        /// <summary>
        /// When set with an ID above 0, ChildrensByObject, ChildrensByTable and the single-argument
        /// Count add ProductID=&lt;id&gt; to their filters; null or 0 leaves them unfiltered by
        /// product.
        /// </summary>
        public Product m_Product;
        public OrderDetail m_OrderDetail;

        protected ProductCommentCollection()
        {
        }

        protected ProductCommentCollection(Product product)
        {
            this.m_Product = product;
        }

        public static ProductCommentCollection Create()
        {
            return new ProductCommentCollection();
        }

        public static ProductCommentCollection Create(Product product)
        {
            return new ProductCommentCollection(product);
        }

        /// <summary>
        /// Validates with VerifyAdd and returns null with its message on failure. The insert stores
        /// t.DeviceType in the DataType column and the date as formatted text. A reply only gets
        /// the new id copied onto t, while a top-level comment (ParentId below 1) runs several
        /// follow-up steps. Any failing step returns null.
        /// </summary>
        public ProductComment Add(ProductComment t, out string erMsg)
        {
            erMsg = string.Empty;
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            FieldCollect fields = new FieldCollect(new string[] { 
                "DateTime", "UserId", "NickName", "ProductID", "Content", "IsShow", "ParentId", "SupportCount", "OrderId", "OrderDetailId", "DataType", "CommentStar", 
                "Status", "AuditResult", "AuditId", "Images"
             });
            FieldValueCollect values = new FieldValueCollect(new object[] { 
                SitePublicFunction.FormatDateTimeToString(t.DateTime), t.UserId, t.NickName, t.ProductID, t.Content, t.IsShow, t.ParentId, t.SupportCount, t.OrderId, t.OrderDetailId, t.DeviceType, t.CommentStar, 
                t.Status, t.AuditResult, t.AuditId, t.Images
             });
            long num = -1L;
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
                return null;
            }
            try
            {
                num = this.Factory.Insert("T_ProductComments", fields, values);
            }
            catch (Exception exception)
            {
                this.CloseFactory(true);
                // On an insert error erMsg stays empty and the exception goes to the error log, so
                // callers see null with no message.
                erMsg = string.Empty;
                SitePublicFunction.RecordError(exception);
                return null;
            }
            if (t.ParentId < 1L)
            {
                // Reloads the comment by its new id so its order detail, user and product can be
                // reached. An id of 0 or less means the reload found nothing.
                t = ProductComment.Create(num);
                if (t.ID <= 0L)
                {
                    this.CloseFactory(true);
                    return null;
                }
                t.OrderDetail.IsCommented = true;
                // The order detail is saved only when OrderDetailId is above 0, although the
                // IsCommented flag is set on it either way.
                if (t.OrderDetailId > 0 && !t.OrderDetail.Update(out erMsg))
                {
                    this.CloseFactory(true);
                    return null;
                }
                CouponCollection.Create(SitePublicEnum.CouponType.优惠券).DonateByComment(t.User, t.OrderDetail, out erMsg);
                Product objectProduct = t.Product;
                objectProduct.CommentCount++;
                if (!t.Product.Update(out erMsg))
                {
                    this.CloseFactory(true);
                    return null;
                }
            }
            else
            {
                t.ID = num;
            }
            this.CloseFactory(false);
            return t;
        }
         
        /// <summary>
        /// Returns one page of visible top-level comments as objects. The fixed filter "IsShow and
        /// Status=2 and ParentId=-1" is joined to the caller's condition with "and": passing
        /// "UserId=5" gives "UserId=5 and IsShow and Status=2 and ParentId=-1", plus the product
        /// filter when bound. On an open failure or query error the list comes back empty with
        /// erMsg set, so an empty list alone does not mean there are no comments.
        /// </summary>
        public List<ProductComment> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable obj = null;
            List<ProductComment> lstReturn = new List<ProductComment>();
            if(!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return lstReturn;
            }
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            if (m_Product != null && m_Product.ID > 0)
            {
                condition += " and ProductID=" + m_Product.ID;
            }
            DateTime begin = DateTime.Now;
            try
            {
                obj = this.Factory.Open("T_ProductComments", new FieldCollect(ProductComment.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return lstReturn;
            }
            this.CloseFactory(false);
            // Logs the final condition and the elapsed time at debug level.
            RuntimeLog.Write.Debug(string.Concat(new object[] { "#查询 -->表:T_ProductComments -->ID:", condition, " -->Order:", order, " --->执行时间:", DateTime.Now.Subtract(begin).Milliseconds.ToString() }));
            if (obj == null)
            {
                return lstReturn;
            }
            foreach (DataRow row in obj.Rows)
            {
                lstReturn.Add(ProductComment.Create(row));
            }
            obj.Dispose();
            return lstReturn;
        }

        /// <summary>
        /// Returns the raw page as a DataTable with only the ParentId=-1 and product filters.
        /// Unlike ChildrensByObject, it therefore includes hidden and unaudited comments. It
        /// returns null with erMsg set on an open failure or query error.
        /// </summary>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable obj = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            condition += string.IsNullOrEmpty(condition) ? "ParentId=-1" : " and ParentId=-1";
            if (m_Product != null && m_Product.ID > 0)
            {
                condition += " and ProductID=" + m_Product.ID;
            }
            try
            {
                obj = this.Factory.Open("T_ProductComments", new FieldCollect(ProductComment.QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return null;
            }
            this.CloseFactory(false);
            return obj;
        }


        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            return false;
        }

        public bool Remove(ProductComment obj, out string erMsg)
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
        /// Counts with the same visible top-level filter as ChildrensByObject by selecting count(1)
        /// and parsing the first cell, giving 0 when the cell can't be parsed. An open failure or
        /// query error also gives 0, so 0 does not tell an error from an empty result.
        /// </summary>
        public int Count(string condition)
        {
            DataTable obj = null;
            if (!this.OpenFactory(false))
            {
                return 0;
            }
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            if (m_Product != null && m_Product.ID > 0)
            {
                condition += " and ProductID=" + m_Product.ID;
            }
            DateTime begin = DateTime.Now;
            try
            {
                obj = this.Factory.Open("T_ProductComments", new FieldCollect(new string[] { "count(1)" }), condition, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return 0;
            }
            this.CloseFactory(false);
            RuntimeLog.Write.Debug(string.Concat(new object[] { "#Count -->表:T_ProductComments -->ID:", condition, " --->执行时间:", DateTime.Now.Subtract(begin).Milliseconds.ToString() }));
            return _Convert.StrToInt(obj.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// Gives the same result as Count with the same condition.
        /// </summary>
        public int BCount(string condition)
        {
            return this.Count(condition);
        }

        /// <summary>
        /// Throws on an empty condition, then adds the visible top-level filter. The grouped count
        /// is handed to QueryCacheProxy for the current visit device, and its RowCount list is
        /// returned. This overload never opens the inherited factory itself.
        /// </summary>
        public List<IService> Count(string condition, string[] groupBy)
        {
            if (string.IsNullOrEmpty(condition))
            {
                throw new Exception("条件不能为空");
            }
            condition += string.IsNullOrEmpty(condition) ? "IsShow and Status=2 and ParentId=-1" : " and IsShow and Status=2 and ParentId=-1";
            SitePublicEnum.DeviceDataType dataType = (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice;
            SolteVex.Site.Business.Query.QueryCacheProxy proxy = SolteVex.Site.Business.Query.QueryCacheProxy.Create(dataType, 0x10L, condition, groupBy);
            return proxy.RowCount;
        }
    }
}
