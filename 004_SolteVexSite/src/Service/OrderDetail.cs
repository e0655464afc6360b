/*
 * Holds one line of an order, read from and written back to the F8_OrderDetails table, with the
 * purchased Product and the parent Order loaded on first access. Instances come from the static
 * Create overloads: empty, loaded by id through a shared per-id cache, or filled from a DataRow
 * the caller already has. Every loading path ends in Init, which copies the columns into
 * properties. Update checks VerifyUpdate, builds matching field and value lists, adds the base
 * class's extension fields and writes the row by Id. ToJSONString renders the detail for page
 * scripts, and CheckComment reads an Id from the current request's query string to report whether
 * that detail has been commented.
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
    /// 订单详细
    /// </summary>
    public class OrderDetail : Base.Service, IDisposable
    {
        #region 属性
        #region ActualPrice
        /// <summary>
        /// 实际价格
        /// </summary>
        public double ActualPrice { get; set; }
        #endregion
        #region BindProducts
        /// <summary>
        /// 附加绑定商品
        /// </summary>
        public string BindProducts { get; set; }
        #endregion
        #region DepartmentTypeId
        /// <summary>
        /// 营业部门
        /// </summary>
        public long DepartmentTypeId { get; set; }
        #endregion
        #region Description
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        #endregion
        #region Params
        /// <summary>
        /// 款号
        /// </summary>
        public string Params { get; set; }
        #endregion
        #region DetailStatus
        /// <summary>
        /// 工单状态
        /// </summary>
        public SitePublicEnum.OrderDetailStatus DetailStatus { get; set; }
        #endregion
        #region Discount
        /// <summary>
        /// 折扣
        /// </summary>
        public double Discount { get; set; }
        #endregion
        #region EventPerson
        /// <summary>
        /// 制单人
        /// </summary>
        public string EventPerson { get; set; }
        #endregion
        #region Integral
        /// <summary>
        /// 购买商品所赠送的积分
        /// </summary>
        public int Integral { get; set; }
        #endregion
        #region IsCommented
        /// <summary>
        /// 是否被评论过
        /// </summary>
        public bool IsCommented { get; set; }
        #endregion
        #region OrderId
        /// <summary>
        /// 关联的订单Id（付款后，主订单转化为对应类型）
        /// </summary>
        public long OrderId { get; set; }
        #endregion
        #region PrepaidAmount
        /// <summary>
        /// 预存款金额
        /// </summary>
        public double PrepaidAmount { get; set; }
        #endregion
        #region PriceOrig
        /// <summary>
        /// 原价
        /// </summary>
        public double PriceOrig { get; set; }
        #endregion
        #region PriceVip
        /// <summary>
        /// VIP价
        /// </summary>
        public double PriceVip { get; set; }
        #endregion
        #region ProductCode
        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode { get; set; }
        #endregion
        #region ProductId
        /// <summary>
        /// 购买的商品Id
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 购买的产品实体
        /// </summary>
        public Product Product
        {
            get
            {
                // The product is loaded once through Product.Create(ProductId) and then kept in
                // m_Product. Changing ProductId later does not reload it while the stored instance
                // is non-null.
                if (this.m_Product == null) { this.m_Product = Product.Create(this.ProductId); }
                return this.m_Product;
            }
        }
        /// <summary>
        /// Backing store for Product. _Dispose clears it so the next access would fetch the product
        /// again.
        /// </summary>
        private Product m_Product;
        #endregion
        #region ProductName
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
        #endregion
        #region ProductPic
        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductPic { get; set; }
        #endregion
        #region Quantity
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
        #endregion
        #region RebateMoney
        /// <summary>
        /// 商品赠送的返利
        /// </summary>
        public double RebateMoney { get; set; }
        #endregion
        #region SwapIntegral
        /// <summary>
        /// 已兑换的积分
        /// </summary>
        public int SwapIntegral { get; set; }
        #endregion
        #region Weight
        /// <summary>
        /// 重量(含包装的重量)
        /// </summary>
        public double Weight { get; set; }
        #endregion
        #region CustomizedDesc
        /// <summary>
        /// 定制描述
        /// </summary>
        public string CustomizedDesc { get; set; }
        #endregion
        #region CustomizedMoney
        /// <summary>
        /// 定制金额
        /// </summary>
        public double CustomizedMoney { get; set; }
        #endregion
        #region ParentId
        /// <summary>
        /// 父订单详情Id
        /// </summary>
        public long ParentId { get; set; }
        #endregion
        #region PackageId
        /// <summary>
        /// 购买的商品为礼品包时的礼品包ID
        /// </summary>
        public long PackageId { get; set; }
        #endregion
        #region PackageProIds
        /// <summary>
        /// 购买的商品为礼品包时的礼品包子产品
        /// </summary>
        public string PackageProIds { get; set; }
        #endregion
        #region GiftCouponId
        /// <summary>
        /// 礼品券Id
        /// </summary>
        public long GiftCouponId { get; set; }
        #endregion
        /// <summary>
        /// 折扣合计
        /// </summary>
        public double DiscountAmount { get { return (this.PriceOrig - this.PriceVip) * this.Quantity; } }
        /// <summary>
        /// 订单实体
        /// </summary>
        public Order Order
        {
            get
            {
                // An OrderId below 1 means there is no linked order, so null is returned without a
                // lookup and callers must test for null.
                if (this.OrderId < 1) { return null; }
                if (this.m_Order == null)
                {
                    // Loaded once and kept in m_Order. Unlike m_Product, _Dispose does not clear
                    // it, so it lives as long as this object.
                    this.m_Order = Order.Create(this.OrderId);
                }
                return this.m_Order;
            }
        }
        private Order m_Order;
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        protected OrderDetail()
            : this(-1)
        { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="detailId">订单详情编号</param>
        protected OrderDetail(long detailId)
        {
            // TableName is set before any early return, so an empty object (id -1) still carries
            // the table name that Update and the base class use.
            this.TableName = "F8_OrderDetails";

            // Ids below 1, including the -1 passed by the parameterless constructor, skip the
            // database entirely and leave every property at its default.
            if (detailId < 1) { return; }
            // If the factory cannot be opened, the object stays unpopulated instead of throwing.
            if (!this.OpenFactory(false)) { return; }
            DataTable dt = null;
            try
            {
                // Reads only the QueryFields columns for the row whose Id equals detailId. Because
                // detailId is a long, the filter text is always a plain number.
                dt = this.Factory.Open(this.TableName, new Shove.DatabaseFactory.Factory.FieldCollect(OrderDetail.QueryFields), "Id=" + detailId, "", 0, 0);
            }
            catch (Exception exc)
            {
                // On an exception the factory is closed with true, the error is recorded and the
                // object stays unpopulated. Callers such as CheckComment detect this by testing
                // ID.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return;
            }
            this.CloseFactory(false);
            // When no row matches, the object stays empty and the table is still disposed.
            if (dt == null || dt.Rows.Count <= 0)
            {
                if (dt != null) { dt.Dispose(); }
                return;
            }
            // Only the first returned row is used. Init copies it before the table is disposed, so
            // no reference to the DataTable survives.
            this.Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        protected OrderDetail(DataRow rowInfo)
        {
            this.TableName = "F8_OrderDetails";
            // This path does no query, so the row must contain every column Init reads, or
            // indexing it throws.
            this.Init(rowInfo);
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="rowInfo">数据信息</param>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves the object at its defaults instead of failing.
            if (rowInfo == null) { return; }
            // Each column goes through ToString and then a _Convert parser. The second argument is
            // the value used for this field when the text does not convert: 0 for most numbers,
            // false for IsCommented and -1 for GiftCouponId.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.OrderId = _Convert.StrToLong(rowInfo["OrderId"].ToString(), 0);
            this.ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            this.ProductName = rowInfo["ProductName"].ToString();
            this.ProductPic = rowInfo["ProductPic"].ToString();
            this.ProductCode = rowInfo["ProductCode"].ToString();
            this.PriceOrig = _Convert.StrToDouble(rowInfo["PriceOrig"].ToString(), 0);
            this.PriceVip = _Convert.StrToDouble(rowInfo["PriceVip"].ToString(), 0);
            this.PrepaidAmount = _Convert.StrToDouble(rowInfo["PrepaidAmount"].ToString(), 0);
            this.RebateMoney = _Convert.StrToDouble(rowInfo["RebateMoney"].ToString(), 0);
            this.Quantity = _Convert.StrToInt(rowInfo["Quantity"].ToString(), 0);
            // Weight is a double and is parsed through StrToDouble.
            this.Weight = _Convert.StrToDouble(rowInfo["Weight"].ToString(), 0);
            this.ActualPrice = _Convert.StrToDouble(rowInfo["ActualPrice"].ToString(), 0);
            this.BindProducts = rowInfo["BindProducts"].ToString();
            this.SwapIntegral = _Convert.StrToInt(rowInfo["SwapIntegral"].ToString(), 0);
            this.Integral = _Convert.StrToInt(rowInfo["Integral"].ToString(), 0);
            // Discount is a double and is parsed through StrToDouble.
            this.Discount = _Convert.StrToDouble(rowInfo["Discount"].ToString(), 0);
            this.CustomizedDesc = rowInfo["CustomizedDesc"].ToString();
            this.CustomizedMoney = _Convert.StrToDouble(rowInfo["CustomizedMoney"].ToString(), 0);
            // DepartmentTypeId is a long but is read through StrToInt, so on load it is held to
            // the int range.
            this.DepartmentTypeId = _Convert.StrToInt(rowInfo["DepartmentTypeId"].ToString(), 0);
            this.Description = rowInfo["Description"].ToString();
            this.Params = rowInfo["Params"].ToString();
            // The stored integer is cast directly to OrderDetailStatus. A number with no matching
            // member still casts and is kept as that number.
            this.DetailStatus = (SitePublicEnum.OrderDetailStatus)_Convert.StrToInt(rowInfo["DetailStatus"].ToString(), 0);
            this.EventPerson = rowInfo["EventPerson"].ToString();
            this.IsCommented = _Convert.StrToBool(rowInfo["IsCommented"].ToString(), false);
            // GiftCouponId falls back to -1 where the other ids fall back to 0, so code testing
            // for "no coupon" must allow for -1.
            this.GiftCouponId = _Convert.StrToLong(rowInfo["GiftCouponId"].ToString(), -1);
        }
        #endregion

        #region 静态创建订单详情对象
        /// <summary>
        /// 创建订单详情对象
        /// </summary>
        /// <returns>订单详情对象</returns>
        public static OrderDetail Create()
        {
            // Builds an empty detail through the -1 constructor path, with no database access and
            // no cache entry.
            return new OrderDetail();
        }

        /// <summary>
        /// 创建订单详情对象
        /// </summary>
        /// <param name="id">订单详情Id</param>
        /// <returns>订单详情对象</returns>
        public static OrderDetail Create(long id)
        {
            // The cache key is "OrderDetail." plus the id, for example "OrderDetail.42". A cached
            // instance is shared by every caller, so changing its properties affects everyone who
            // reads it until the entry expires.
            OrderDetail orderDetail = CacheData.Get<OrderDetail>("OrderDetail." + id);
            if (orderDetail != null) { return orderDetail; }
            // On a cache miss the object is loaded and stored even when no row was found, so an
            // unknown id is also cached, as an empty object.
            orderDetail = new OrderDetail(id);
            CacheData.Set("OrderDetail." + id, orderDetail, 10);
            return orderDetail;
        }

        /// <summary>
        /// 创建订单详情对象
        /// </summary>
        /// <param name="rowInfo">订单详情数据信息</param>
        /// <returns>订单详情对象</returns>
        public static OrderDetail Create(DataRow rowInfo)
        {
            // Builds straight from the row and bypasses the cache, so the result is never shared
            // through CacheData.
            return new OrderDetail(rowInfo);
        }
        #endregion

        #region IDisposable 成员

        #region 析构函数
        /// <summary>
        /// 析构函数
        /// </summary>
        ~OrderDetail()
        {
            // The finalizer runs the same idempotent cleanup as Dispose.
            this._Dispose();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            // Cleanup has already run, so the finalizer is suppressed to avoid a second pass.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// isDispose makes repeated calls do nothing. The only resource dropped is the m_Product
        /// reference.
        /// </summary>
        private void _Dispose()
        {
            if (this.isDispose) { return; }
            this.m_Product = null;
            this.isDispose = true;
        }
        #endregion
        #endregion

        #region 订单详情修改

        /// <summary>
        /// 订单详情修改
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        /// <returns>是否更新成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyUpdate requires a positive OrderId and a positive ProductId but leaves erMsg
            // empty, so a failed check returns false with an empty message.
            if (!this.VerifyUpdate(out erMsg)) { return false; }

            // Field names and values are matched by position, so both arrays must stay the same
            // length and order. A new column also needs QueryFields and Init changed to be read
            // back. Id is not in the list, so ID is never rewritten.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[]{
                "OrderId", "ProductId", "ProductName", "ProductPic", "ProductCode", "PriceOrig", "PriceVip", 
                "PrepaidAmount", "RebateMoney", "Quantity", "Weight", "ActualPrice", "BindProducts", "SwapIntegral", 
				"Integral", "Discount", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId", "Description", "Params", "DetailStatus",
				"EventPerson", "IsCommented", "GiftCouponId"});
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValues = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[]{
                this.OrderId, this.ProductId, this.ProductName, this.ProductPic, this.ProductCode, this.PriceOrig, this.PriceVip, 
                this.PrepaidAmount, this.RebateMoney, this.Quantity, this.Weight, this.ActualPrice, this.BindProducts, this.SwapIntegral,
                this.Integral, this.Discount, this.CustomizedDesc, this.CustomizedMoney, this.DepartmentTypeId, this.Description,this.Params,this.DetailStatus,
				this.EventPerson, this.IsCommented, this.GiftCouponId});
            //拼接扩展字段
            this.AddExtendFieldCollect(ref fields, ref fieldValues);
            // When the factory cannot be opened, the message comes from BuildReturnMsg(1) and
            // nothing is written.
            if (!this.OpenFactory(false)) { erMsg = SitePublicFunction.BuildReturnMsg(1); return false; }
            // The row to update is chosen by Id=ID, which holds the value Init loaded.
            try { this.Factory.Update(this.TableName, fields, fieldValues, "Id=" + this.ID); }
            catch (Exception exc)
            {
                // The exception text is returned in erMsg and the error is recorded, after the
                // factory is closed with true.
                this.CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }
            // The factory is closed with false only on the success path, just before true is
            // returned.
            this.CloseFactory(false);
            return true;
        }
        #endregion

        #region 检查是否被评论了
        /// <summary>
        /// 检查是否被评论了
        /// </summary>
        /// <returns>是否已经被评论</returns>
        public static bool CheckComment()
        {
            //分析参数
            long id = _Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString["Id"], -1);
            // A missing or non-numeric Id parses to the -1 fallback and takes this error path.
            if (id <= 0)
            {
                // The invalid parameter is reported through SysError, and false is returned, the
                // same value as "not commented".
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }
            // The constructor is called directly rather than Create(id), so IsCommented comes
            // fresh from the database instead of from a possibly older cached copy.
            OrderDetail orderDetail = new OrderDetail(id);
            if (orderDetail.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }
            // Reflects the IsCommented column as stored at the time of this read.
            return orderDetail.IsCommented;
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
            // Both ids must be positive. For example, OrderId 0 with ProductId 5 fails, and Update
            // then writes nothing.
            if (this.OrderId <= 0 || this.ProductId <= 0) { return false; }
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
            // VerifyAdd accepts every object and always leaves erMsg empty.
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
            // An unloaded detail (ID below 1) renders as an empty object literal.
            if (this.ID < 1) { return "{}"; }
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // The output is a JavaScript object literal with unquoted keys. Text fields pass
            // through HttpUtility.JavaScriptStringEncode so embedded quotes and control characters
            // are escaped. Numbers, the bool and the enum use their default ToString: DetailStatus
            // gives the member name, IsCommented gives "True" or "False", and money values are
            // wrapped in double quotes.
            sb.Append("Id:").Append(this.ID);
            sb.Append(",Money:\"").Append(this.ActualPrice).Append("\"");
            sb.Append(",BindProducts:\"").Append(HttpUtility.JavaScriptStringEncode(this.BindProducts)).Append("\"");
            sb.Append(",CustomizedDesc:\"").Append(HttpUtility.JavaScriptStringEncode(this.CustomizedDesc)).Append("\"");
            sb.Append(",CustomizedMoney:\"").Append(this.CustomizedMoney).Append("\"");
            sb.Append(",DepartmentTypeId:").Append(this.DepartmentTypeId);
            sb.Append(",Description:\"").Append(HttpUtility.JavaScriptStringEncode(this.Description)).Append("\"");
            sb.Append(",DetailStatus:\"").Append(this.DetailStatus).Append("\"");
            sb.Append(",Discount:\"").Append(this.Discount).Append("\"");
            sb.Append(",EventPerson:\"").Append(HttpUtility.JavaScriptStringEncode(this.EventPerson)).Append("\"");
            sb.Append(",Integral:").Append(this.Integral);
            sb.Append(",IsCommented:\"").Append(this.IsCommented).Append("\"");
            sb.Append(",OrderId:").Append(this.OrderId);
            sb.Append(",PrepaidAmount:\"").Append(this.PrepaidAmount).Append("\"");
            sb.Append(",PriceOrig:\"").Append(this.PriceOrig).Append("\"");
            sb.Append(",PriceVip:\"").Append(this.PriceVip).Append("\"");
            sb.Append(",ProductCode:\"").Append(HttpUtility.JavaScriptStringEncode(this.ProductCode)).Append("\"");
            sb.Append(",ProductId:").Append(this.ProductId);
            sb.Append(",ProductName:\"").Append(HttpUtility.JavaScriptStringEncode(this.ProductName)).Append("\"");
            sb.Append(",ProductPic:\"").Append(HttpUtility.JavaScriptStringEncode(this.ProductPic)).Append("\"");
            sb.Append(",Quantity:").Append(this.Quantity);
            sb.Append(",RebateMoney:\"").Append(this.RebateMoney).Append("\"");
            sb.Append(",SwapIntegral:").Append(this.SwapIntegral);
            sb.Append(",Weight:").Append(this.Weight);
            sb.Append("}");
            return sb.ToString();
        }
        #endregion

        #region 静态变量
        /// <summary>
        /// 所有的查询字段
        /// </summary>
        public static string[] QueryFields = new string[]{"Id", "OrderId", "ProductId", "ProductName", "ProductPic", "ProductCode", "PriceOrig", "PriceVip", 
                                                           "PrepaidAmount", "RebateMoney", "Quantity", "Weight", "ActualPrice", "BindProducts", "SwapIntegral","Integral", 
                                                           "Discount", "CustomizedDesc", "CustomizedMoney", "DepartmentTypeId", "Params", "Description","DetailStatus", "EventPerson", 
                                                           "IsCommented", "GiftCouponId"};
        #endregion
    }
}
