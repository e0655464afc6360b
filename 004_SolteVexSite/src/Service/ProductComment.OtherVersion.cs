/*
 * Represents a product comment or reply stored in T_ProductComments, with the related order
 * detail, order, user and product each loaded on first access. The Create overloads build an empty
 * instance, one loaded by id, or one filled from a DataRow, all without caching. Current instead
 * reads Id from the request's query string and caches the loaded comment for 3*60*60. Both
 * constructors that load data finish in Init, which copies columns into properties using -1 as the
 * fallback for numbers. ReplyByManager fills the reply fields and saves through Update, while
 * ReplyByUser adds a new unreviewed child comment through ProductCommentCollection.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 产品评论
    /// </summary>
    public class ProductComment : Base.Service, IDisposable
    {
        /// <summary>
        /// 审核记录Id
        /// </summary>
        public long AuditId { get; set; }

        /// <summary>
        /// 审核结果
        /// </summary>
        public string AuditResult { get; set; }

        /// <summary>
        /// 评论内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 发表内容的设备类型
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }

        /// <summary>
        /// 时间信息
        /// </summary>
        public DateTime DateTime { get { return _DateTime; } set { _DateTime = value; } } private DateTime _DateTime = System.DateTime.Now;

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow { get; set; }

        /// <summary>
        /// 评论人昵称
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 订单明细Id
        /// </summary>
        public long OrderDetailId { get; set; }
        /// <summary>
        /// 订单明细实体
        /// </summary>
        public OrderDetail OrderDetail
        {
            get
            {
                // The detail comes from OrderDetail.Create, so it can be the instance shared
                // through that method's cache. There is no id guard here: an OrderDetailId of -1
                // still makes the call and returns an empty detail.
                if (this._OrderDetail != null) { return this._OrderDetail; }
                this._OrderDetail = OrderDetail.Create(this.OrderDetailId);
                return this._OrderDetail;
            }
        }
        private OrderDetail _OrderDetail;

        /// <summary>
        /// 订单Id
        /// </summary>
        public long OrderId { get; set; }

        /// <summary>
        /// 订单实体
        /// </summary>
        public Order Order
        {
            get
            {
                if (this._Order != null) { return this._Order; }
                // Order has no id guard either, so Order.Create receives whatever OrderId holds,
                // including the -1 fallback from Init.
                this._Order = Order.Create(this.OrderId);
                return this._Order;
            }
        }
        private Order _Order;

        /// <summary>
        /// 产品Id
        /// </summary>
        public long ProductID { get; set; }

        /// <summary>
        /// 评论状态
        /// </summary>
        public SitePublicEnum.CommentStatus Status { get { return _Status; } set { _Status = value; } } private SitePublicEnum.CommentStatus _Status = SitePublicEnum.CommentStatus.未审核;

        /// <summary>
        /// 喜欢的数量
        /// </summary>
        public int SupportCount { get; set; }

        /// <summary>
        /// 评论用户Id
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// 用户实体
        /// </summary>
        public User User
        {
            get
            {
                if (this._User != null) { return this._User; }
                // The user is loaded once through User.Create(UserId) and kept in _User. Later
                // UserId changes do not reload it.
                this._User = User.Create(this.UserId);
                return this._User;
            }
        }
        private User _User;

        /// <summary>
        /// 评论的星级1-5
        /// </summary>
        public int CommentStar { get; set; }

        /// <summary>
        /// 管理员回复时间
        /// </summary>
        public DateTime ReplyDateTime { get; set; }

        /// <summary>
        /// 管理员回复的内容
        /// </summary>
        public string ReplyContent { get; set; }

        /// <summary>
        /// 父评论ID
        /// </summary>
        public long ParentId { get { return _ParentId; } set { _ParentId = value; } } private long _ParentId = -1;

        /// <summary>
        /// 图片
        /// </summary>
        public string Images { get; set; }

        /// <summary>
        /// 评论的产品实体
        /// </summary>
        public Product Product
        {
            get
            {
                // Only negative ids return null. A ProductID of 0 still calls Product.Create.
                if (this.ProductID < 0) { return null; }
                if (this.m_Product == null)
                {
                    this.m_Product = Product.Create(this.ProductID);
                }
                return this.m_Product;
            }
        }
        private Product m_Product;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductComment()
            : this(-1)
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">产品评论Id</param>
        protected ProductComment(long id)
        {
            // TableName is set before the id check, so an empty comment can still be saved through
            // Update.
            this.TableName = "T_ProductComments";
            // Ids of 0 or less, including the -1 from the parameterless constructor, skip the
            // database and keep the defaults (Status 未审核, ParentId -1, DateTime set at
            // construction).
            if (id <= 0) { return; }

            if (!this.OpenFactory(false)) { return; }
            DataTable dt = null;
            try
            {
                // Reads the QueryFields columns for the single row whose Id equals the given id.
                dt = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(ProductComment.QueryFields), "Id=" + id, "", 0, 0);
            }
            catch (Exception exc)
            {
                // On a query exception the factory is closed with true, the error is recorded and
                // the comment stays unpopulated.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, the comment stays unpopulated and the table is still disposed.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null) { dt.Dispose(); }
                return;
            }
            // Only the first row is used, and it is copied by Init before the table is disposed.
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        protected ProductComment(DataRow rowInfo)
        {
            this.TableName = "T_ProductComments";
            // Init indexes the row directly with no null check, so rowInfo must be non-null and
            // contain every QueryFields column.
            this.Init(rowInfo);
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        private void Init(DataRow rowInfo)
        {
            // Numeric columns fall back to -1 here rather than 0, so a value that does not convert
            // reads as -1. Checks such as ID < 1 in Current rely on this.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.AuditId = _Convert.StrToLong(rowInfo["AuditId"].ToString(), -1);
            this.AuditResult = rowInfo["AuditResult"].ToString();
            this.Content = rowInfo["Content"].ToString();
            // The property DeviceType maps to the column DataType. Update writes it back under
            // that same column name.
            this.DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DataType"].ToString(), -1);
            // DateTime is assigned through its backing field. A value that does not convert falls
            // back to the current time, passed as formatted text.
            this._DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            this.IsShow = _Convert.StrToBool(rowInfo["IsShow"].ToString(), false);
            this.NickName = rowInfo["NickName"].ToString();
            this.OrderId = _Convert.StrToLong(rowInfo["OrderId"].ToString(), -1);
            this.OrderDetailId = _Convert.StrToLong(rowInfo["OrderDetailId"].ToString(), -1);
            this.ProductID = _Convert.StrToLong(rowInfo["ProductID"].ToString(), -1);
            // ParentId is a long but is read through StrToInt, so loaded values are held to the
            // int range.
            this._ParentId = _Convert.StrToInt(rowInfo["ParentId"].ToString(), -1);
            // The stored number is cast straight to CommentStatus. The -1 fallback, or any number
            // with no member, is kept as that raw number.
            this.Status = (SitePublicEnum.CommentStatus)_Convert.StrToInt(rowInfo["Status"].ToString(), -1);
            // A SupportCount that does not convert becomes -1, not 0, so totals built from it must
            // allow for negative values.
            this.SupportCount = _Convert.StrToInt(rowInfo["SupportCount"].ToString(), -1);
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
            this.CommentStar = _Convert.StrToInt(rowInfo["CommentStar"].ToString(), -1);
            this.Images = rowInfo["Images"].ToString();
            this.ReplyDateTime = _Convert.StrToDateTime(rowInfo["ReplyDateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            this.ReplyContent = rowInfo["ReplyContent"].ToString();
        }
        #endregion

        #region 静态创建产品评论对象
        /// <summary>
        /// 创建产品评论对象
        /// </summary>
        /// <returns>产品评论对象</returns>
        public static ProductComment Create()
        {
            // Builds an empty, unsaved comment with the field defaults and no database access.
            ProductComment pComment = new ProductComment();
            return pComment;
        }

        /// <summary>
        /// 创建产品评论对象
        /// </summary>
        /// <param name="id">产品评论Id</param>
        /// <returns>产品评论对象</returns>
        public static ProductComment Create(long id)
        {
            // Loads straight from the database on every call. Only Current uses the cache.
            ProductComment pComment = new ProductComment(id);
            return pComment;
        }

        /// <summary>
        /// 创建产品评论对象
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        /// <returns>产品评论对象</returns>
        public static ProductComment Create(DataRow rowInfo)
        {
            // Builds straight from an existing row with no database access and no caching.
            ProductComment pComment = new ProductComment(rowInfo);
            return pComment;
        }
        #endregion

        #region 析构函数
        /// <summary>
        /// 析构函数
        /// </summary>
        ~ProductComment()
        {
            // The finalizer runs the same idempotent cleanup as Dispose.
            this._Dispose();
        }
        #endregion

        #region IDisposable 成员
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // Cleanup has already run, so the finalizer is suppressed to avoid running it again.
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// Cleanup only sets the isDispose flag; the cached related entities are left in place.
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose) { return; }
            this.isDispose = true;
        }
        #endregion

        #region Current
        /// <summary>
        /// 获取当前请求页面中传递参数确定的实体
        /// </summary>
        /// <returns>当前请求页面中传递参数确定的实体</returns>
        public static ProductComment Current()
        {
            //分析参数
            long id = _Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString["Id"], -1);
            // A missing or invalid Id is reported and an empty comment is returned rather than
            // null, so callers always get an object and must check its ID.
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return new ProductComment();
            }

            //拼接缓存key
            string cacheKey = "ProductComment." + id;
            //获取缓存数据
            ProductComment feedBack = CacheData.Get<ProductComment>(cacheKey);
            // A cached comment is shared across requests, so changing its properties affects later
            // readers until the entry expires.
            if (feedBack != null) { return feedBack; }

            //获取新数据，并加入缓存
            feedBack = new ProductComment(id);
            // Unknown ids are reported and not cached, so a later request for the same id queries
            // the database again.
            if (feedBack.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return new ProductComment();
            }
            // The lifetime passed is 3*60*60, which is 10800.
            CacheData.Set(cacheKey, feedBack, 3 * 60 * 60);

            //返回结果
            return feedBack;
        }
        #endregion

        #region 管理员回复
        /// <summary>
        /// Sets the reply time and text on this comment, then saves the whole row through Update,
        /// so VerifyUpdate's ProductID check applies.
        /// </summary>
        public bool ReplyByManager(long managerId, string content, out string erMsg)
        {
            erMsg = string.Empty;
            this.ReplyDateTime = System.DateTime.Now;
            this.ReplyContent = content;
            // If Update fails, ReplyDateTime and ReplyContent stay changed in memory even though
            // nothing was saved.
            return this.Update(out erMsg);
        }
        #endregion

        #region 用户回复
        public bool ReplyByUser(long userId, string content, out string erMsg)
        {
            erMsg = string.Empty;
            // The reply is a new comment whose ParentId is this comment's ID and whose Status is
            // 未审核, so it needs review before it is treated as approved. Its OrderId and
            // OrderDetailId are not set, so they keep the type defaults.
            ProductComment aModel = new ProductComment();
            aModel.ParentId = this.ID;
            aModel.ProductID = this.ProductID;
            aModel.UserId = userId;
            aModel.Status = SitePublicEnum.CommentStatus.未审核;
            aModel.Content = content;
            aModel.DateTime = System.DateTime.Now;
            // ProductCommentCollection.Add returns null on failure and supplies erMsg through the
            // out parameter, replacing the empty message set above.
            var model = ProductCommentCollection.Create().Add(aModel, out erMsg);
            if (model == null) { return false; }
            return true;
        }
        #endregion

        #region 修改产品评论
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>是否更新成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate checks only that ProductID is positive, so other fields can hold their
            // -1 fallbacks when the row is written.
            if (!this.VerifyUpdate(out erMsg)) { return false; }

            // Names and values are matched by position and must stay aligned. DeviceType is
            // written to the DataType column. Id is excluded, so the row's key is never changed.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                "DateTime", "UserId", "NickName", "ProductID", "Content", "IsShow", "ParentId",
                "SupportCount", "OrderId", "OrderDetailId", "DataType", "CommentStar", "Status", "AuditResult",
                "AuditId", "Images", "ReplyDateTime", "ReplyContent"});
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValues = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
                this.DateTime, this.UserId, this.NickName, this.ProductID, this.Content, this.IsShow, this.ParentId,
                this.SupportCount, this.OrderId, this.OrderDetailId, this.DeviceType, this.CommentStar, this.Status, this.AuditResult,
                this.AuditId, this.Images, this.ReplyDateTime, this.ReplyContent});
            //拼接扩展字段
            this.AddExtendFieldCollect(ref fields, ref fieldValues);
            // When the factory cannot be opened, the message comes from BuildReturnMsg(1) and
            // nothing is written.
            if (!this.OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg(1); return false; }
            try { this.Factory.Update(this.TableName, fields, fieldValues, "Id=" + this.ID); }
            catch (Exception exc)
            {
                this.CloseFactory(true);
                erMsg = exc.Message;
                // On failure only the message text is recorded, through RecordMsg, and it is also
                // returned in erMsg.
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        #endregion

        #region VerifyAdd
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否验证通过</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        #endregion

        #region VerifyUpdate
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否验证通过</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ProductID <= 0)
            {
                // A non-positive ProductID fails with the text from BuildReturnMsg(30001).
                erMsg = SitePublicFunction.BuildReturnMsg(30001);
                return false;
            }

            return true;
        }
        #endregion

        #region ToJSONString
        /// <summary>
        /// 转换成json格式字符串
        /// </summary>
        /// <returns>JSON格式的字符串</returns>
        public string ToJSONString()
        {
            // An unloaded comment renders as an empty string literal, not as an empty object, so
            // client code must handle both shapes.
            if (this.ID <= 0) { return "\"\""; }
            StringBuilder sb = new StringBuilder();
            // The output is a JavaScript object literal with unquoted keys and single-quoted
            // strings. Text passes through JavaScriptStringEncode, which escapes the single quotes
            // inside it. Both dates use a 24-hour clock in the pattern yyyy/MM/dd HH:mm:ss, and
            // Status is written as its enum member name.
            sb.Append("{Id:").Append(this.ID);
            sb.Append(",OrderId:").Append(this.OrderId);
            sb.Append(",OrderDetailId:").Append(this.OrderDetailId);
            sb.Append(",AuditId:").Append(this.AuditId);
            sb.Append(",AuditResult:'").Append(HttpUtility.JavaScriptStringEncode(this.AuditResult)).Append("'");
            sb.Append(",CommentStar:").Append(this.CommentStar);
            sb.Append(",Content:'").Append(HttpUtility.JavaScriptStringEncode(this.Content)).Append("'");
            sb.Append(",DateTime:'").Append(this.DateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            sb.Append(",Images:'").Append(HttpUtility.JavaScriptStringEncode(this.Images)).Append("'");
            sb.Append(",IsShow:'").Append(this.IsShow).Append("'");
            sb.Append(",NickName:'").Append(HttpUtility.JavaScriptStringEncode(this.NickName)).Append("'");
            sb.Append(",ParentId:").Append(this.ParentId);
            sb.Append(",ProductID:").Append(this.ProductID);
            sb.Append(",ReplyContent:'").Append(HttpUtility.JavaScriptStringEncode(this.ReplyContent)).Append("'");
            sb.Append(",ReplyDateTime:'").Append(this.ReplyDateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            sb.Append(",Status:'").Append(this.Status).Append("'");
            sb.Append(",SupportCount:").Append(this.SupportCount);
            sb.Append(" }");
            return sb.ToString();
        }
        #endregion

        #region 静态变量
        /// <summary>
        /// 查询属性
        /// </summary>
        public static string[] QueryFields = new string[]{"Id", "DateTime", "UserId", "NickName", "ProductID", "Content",
            "IsShow", "ParentId", "SupportCount", "OrderId", "OrderDetailId", "DataType", "CommentStar", "Status", "AuditResult",
            "AuditId", "Images", "ReplyDateTime", "ReplyContent"
        };
        #endregion
    }
}
