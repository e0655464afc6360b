/*
 * Represents one row of T_ProductComments. A comment can be loaded by id, from a DataRow, or
 * through Current(), which reads the request's "Id" query value and caches the result. The related
 * Order, OrderDetail, User and Product objects load lazily on first access and stay with the
 * instance. ReplyByManager writes a merchant reply onto this row through Update. ReplyByUser
 * instead adds a new child comment, linked by ParentId, through ProductCommentCollection.
 * ToJSONString renders the values as a JavaScript object literal for page output.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Xml.XPath;
using System.Data;
using Shove;
using SolteVex.Site.Service;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
namespace SolteVex.Site.Service
{
    /// <summary>
    /// 产品
    /// </summary>
    public class ProductComment : SolteVex.Site.Service.Base.Service, IDisposable
    {
        #region Construction 构造相关
        /// <summary>
        /// Passes -1, so no query runs and the object keeps its default values.
        /// </summary>
        protected ProductComment() : this(-1) { }
        protected ProductComment(long id)
        {
            TableName = "T_ProductComments";

            // A non-positive id skips the lookup, so callers can detect a missing comment by ID <
            // 1.
            if (id <= 0) return;

            // When the factory cannot open, the object stays unloaded in the same way as a missing
            // row.
            if (!OpenFactory(false)) return;

            DataTable dt = null;
            // Only the QueryFields columns are read. The id is a long, so the condition text is
            // always numeric.
            try { dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0); }
            catch (Exception err) { CloseFactory(true); SitePublicFunction.RecordError(err); return; }
            CloseFactory(false);

            // No matching row leaves the defaults in place, and the table is disposed on every
            // path.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) dt.Dispose();
                return;
            }

            Init(dt.Rows[0]);
            dt.Dispose();

        }
        protected ProductComment(DataRow rowInfo)
        {
            TableName = "T_ProductComments";
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化-
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // Numbers that do not parse default to -1, and dates fall back to the current time.
            // DataType fills DeviceType, and Status is cast from its integer without a range
            // check.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            AuditId = _Convert.StrToLong(rowInfo["AuditId"].ToString(), -1);
            AuditResult = rowInfo["AuditResult"].ToString();
            Content = rowInfo["Content"].ToString();
            DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DataType"].ToString(), -1);
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            NickName = rowInfo["NickName"].ToString();
            OrderId = _Convert.StrToLong(rowInfo["OrderId"].ToString(), -1);
            OrderDetailId = _Convert.StrToLong(rowInfo["OrderDetailId"].ToString(), -1);
            ProductID = _Convert.StrToLong(rowInfo["ProductID"].ToString(), -1);
            ParentId = _Convert.StrToInt(rowInfo["ParentId"].ToString(), -1);
            Status = (SitePublicEnum.CommentStatus)_Convert.StrToInt(rowInfo["Status"].ToString(), -1);
            SupportCount = _Convert.StrToInt(rowInfo["SupportCount"].ToString(), -1);
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
            CommentStar = _Convert.StrToInt(rowInfo["CommentStar"].ToString(), -1);
            Images = rowInfo["Images"].ToString();
            ReplyDateTime = _Convert.StrToDateTime(rowInfo["ReplyDateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            ReplyContent = rowInfo["ReplyContent"].ToString();
        }

        public static ProductComment Create()
        {
            return new ProductComment();
        }
        public static ProductComment Create(long id)
        {
            return new ProductComment(id);
        }
        public static ProductComment Create(DataRow rowInfo)
        {
            return new ProductComment(rowInfo);
        }

        /// <summary>
        /// The finalizer and Dispose both go through _Dispose, which only sets the flag. No
        /// resources are held.
        /// </summary>
        ~ProductComment()
        {
            _Dispose();
        }
        #endregion

        #region IDispose 成员
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose;
        private void _Dispose()
        {
            if (isDispose) return;


            isDispose = true;
        }
        #endregion

        #region Property  属性
        public static ProductComment Current()
        {
            // A missing or non-positive Id is reported through SysError, and an empty unloaded
            // comment is returned instead of null.
            long id = _Convert.StrToLong(HttpContext.Current.Request.QueryString["Id"], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));

                return new ProductComment();
            }
            // The cache key is "ProductComment." plus the id. A cached instance is handed to every
            // later request until the entry lapses, so any change made to it is shared.
            ProductComment entity = CacheData.Get<ProductComment>("ProductComment." + id);
            if (entity == null)
            {
                entity = new ProductComment(id);
                // A comment that is not found is not cached, so the next request queries again.
                if (entity.ID < 1)
                {
                    SitePublicFunction.SysError(new Exception("无效的参数"));

                    return new ProductComment();
                }

                // The comment is stored in the cache with a lifetime value of 120.
                CacheData.Set("ProductComment." + id, entity, 120);
            }
            return entity;
        }

        public long AuditId { get; set; }

        public string AuditResult { get; set; }

        public string Content { get; set; }

        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// Defaults to the time the object was constructed, until Init or a setter replaces it.
        /// </summary>
        private DateTime _DateTime = DateTime.Now;
        public DateTime DateTime
        {
            get { return _DateTime; }
            set { _DateTime = value; }
        }

        public bool IsShow { get; set; }

        public string NickName { get; set; }


        public long OrderDetailId { get; set; }

        private OrderDetail _OrderDetail = null;
        public OrderDetail OrderDetail
        {
            get
            {
                // Loaded once and then kept: changing OrderDetailId afterwards does not reload it.
                // Order and User behave the same way.
                if (_OrderDetail != null) return _OrderDetail;
                _OrderDetail = OrderDetail.Create(OrderDetailId);
                return _OrderDetail;
            }
        }

        public long OrderId { get; set; }

        private Order _Order = null;
        public Order Order
        {
            get
            {
                if (_Order != null) return _Order;
                _Order = Order.Create(OrderId);
                return _Order;
            }
        }

        public long ProductID { get; set; }

        /// <summary>
        /// New comments start in the 未审核 state unless they are loaded or set otherwise.
        /// </summary>
        private SitePublicEnum.CommentStatus _Status = SitePublicEnum.CommentStatus.未审核;
        public SitePublicEnum.CommentStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public int SupportCount { get; set; }

        public long UserId { get; set; }

        private User _User = null;
        public User User
        {
            get
            {
                if (_User != null) return _User;

                _User = User.Create(UserId);
                return _User;
            }
        }

        public int CommentStar { get; set; }

        public DateTime ReplyDateTime { get; set; }

        public string ReplyContent { get; set; }

        private long _ParentId = -1;
        public long ParentId
        {
            get { return _ParentId; }
            set { _ParentId = value; }
        }

        public string Images { get; set; }

        private Product m_Product = null;
        /// <summary>
        /// 商品
        /// </summary>
        public Product Product
        {
            get
            {
                // A negative ProductID returns null without a lookup. A ProductID of zero still
                // goes to Product.Create.
                if (this.ProductID < 0)
                {
                    return null;
                }

                if (this.m_Product == null)
                {
                    this.m_Product = Product.Create(this.ProductID);
                }

                return this.m_Product;

            }
        }
        #endregion

        /// <summary>
        /// 商家回复
        /// </summary>
        /// <param name="managerId"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool ReplyByManager(long managerId, string content, out string erMsg)
        {
            erMsg = String.Empty;
            // The reply is set on this instance, and then the whole row is rewritten through
            // Update, so Update's ProductID check applies. If the update fails, the in-memory
            // values stay changed.
            this.ReplyDateTime = DateTime.Now;
            this.ReplyContent = content;
            return this.Update(out erMsg);

        }


        /// <summary>
        /// 用户继续评论
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool ReplyByUser(long userId, string content, out string erMsg)
        {
            erMsg =String.Empty;
            // The follow-up is a new comment that carries ProductID and points to this comment
            // through ParentId. Every field not set here keeps its default value.
            ProductComment pc = new ProductComment();
            pc.ParentId = this.ID;
            pc.ProductID = this.ProductID;
            pc.UserId = userId;
            pc.Status = SitePublicEnum.CommentStatus.未审核;
            pc.Content = content;
            pc.DateTime = DateTime.Now;

            // Add returns null on failure, with erMsg set. The new comment is not attached to this
            // instance.
            pc = ProductCommentCollection.Create().Add(pc, out erMsg);

            if (pc == null) { return false; }

            return true;

        }



        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Columns and values are paired by position, so a new column has to be added to both
            // lists at the same index. The DataType column takes DeviceType.
            FieldCollect fields = new FieldCollect(new string[]{
                "DateTime","UserId","NickName","ProductID","Content","IsShow","ParentId",
                "SupportCount","OrderId","OrderDetailId","DataType","CommentStar","Status",
                "AuditResult", "AuditId","Images","ReplyDateTime","ReplyContent"
            });
            FieldValueCollect values = new FieldValueCollect(new Object[]{
                 _DateTime,UserId,NickName,ProductID,Content,IsShow,ParentId,
                SupportCount,OrderId,OrderDetailId,DeviceType,CommentStar,Status,
                AuditResult, AuditId,Images,ReplyDateTime, ReplyContent
            });

            //数据转移字段
            AddExtendFieldCollect(ref fields, ref values);

            // When the factory cannot open, the message for code 1 is returned.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);
            }
            catch (Exception err)
            {
                // On a database error the factory is closed with true, the message is recorded and
                // returned in erMsg, and false results.
                CloseFactory(true);
                erMsg = err.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            CloseFactory(false);
            return true;

        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // A comment needs a positive ProductID to be updated. Otherwise the message for code
            // 30001 is returned.
            if (ProductID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(30001);
                return false;
            }

            return true;
        }



        /// <summary>
        ///转换为JSON格式
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // An unloaded comment renders as a quoted empty string, so the caller's output still
            // has a value in that place.
            if (this.ID <= 0)
            {
                return "\"\"";
            }

            System.Text.StringBuilder s = new System.Text.StringBuilder();
            // Keys are unquoted, and strings are single-quoted after JavaScriptStringEncode, so
            // the output is a JavaScript object literal rather than strict JSON. IsShow and Status
            // appear as text, such as 'True' or the enum member name, while UserId and DeviceType
            // are left out.
            s.Append("{Id:").Append(this.ID);
            s.Append(",OrderId:").Append(this.OrderId);
            s.Append(",OrderDetailId:").Append(this.OrderDetailId);
            s.Append(",AuditId:").Append(this.AuditId);
            s.Append(",AuditResult:'").Append(HttpUtility.JavaScriptStringEncode(this.AuditResult)).Append("'");
            s.Append(",CommentStar:").Append(this.CommentStar);
            s.Append(",Content:'").Append(HttpUtility.JavaScriptStringEncode(this.Content)).Append("'");
            s.Append(",DateTime:'").Append(this.DateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            s.Append(",Images:'").Append(HttpUtility.JavaScriptStringEncode(this.Images)).Append("'");
            s.Append(",IsShow:'").Append(this.IsShow).Append("'");
            s.Append(",NickName:'").Append(HttpUtility.JavaScriptStringEncode(this.NickName)).Append("'");
            s.Append(",ParentId:").Append(this.ParentId);
            s.Append(",ProductID:").Append(this.ProductID);
            s.Append(",ReplyContent:'").Append(HttpUtility.JavaScriptStringEncode(this.ReplyContent)).Append("'");
            s.Append(",ReplyDateTime:'").Append(this.ReplyDateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            s.Append(",Status:'").Append(this.Status).Append("'");
            s.Append(",SupportCount:").Append(this.SupportCount);

            s.Append(" }");
            return s.ToString();
        }

        /// <summary>
        /// The read column list: the same columns as Update plus Id. It is a public static array
        /// shared by every reader.
        /// </summary>
        public static string[] QueryFields = new string[]{
            "Id","DateTime","UserId","NickName","ProductID","Content","IsShow","ParentId",
            "SupportCount","OrderId","OrderDetailId","DataType","CommentStar","Status",
            "AuditResult", "AuditId","Images","ReplyDateTime","ReplyContent"
        };

    }
}
