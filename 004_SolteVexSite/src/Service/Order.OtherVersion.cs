/*
 * Loads one order row from the F8_Orders table into typed properties and carries the order through
 * its life: payment, shipping, receipt confirmation, cancellation and invalidation. Each of these
 * steps calls ChangeState. ChangeState saves the row through Update and writes an order log inside
 * an open factory, and the step then queues SMS, e-mail or in-site notices through
 * SendOrderStatusMsg. Related objects are loaded on first access. The user, detail collection, log
 * collection, status and carriage company are kept in private fields. The address and carriage-way
 * objects are rebuilt on every read. ToJSONString and AllProducts render the order and its lines
 * as JavaScript object literals, with every string value passed through JsStringEncode.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Shove;
using Shove._Web;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// Instances come only from the static Create overloads, because every constructor is
    /// protected. Every factory open on a failure path is matched by CloseFactory(true), and on
    /// success by CloseFactory(false).
    /// </summary>
    public class Order : SolteVex.Site.Service.Base.Service, IDisposable
    {
        /// <summary>
        /// Column list used by the id constructor and by Create(long[]). Init reads every one of
        /// these columns by name, so a new column has to be added here, read in Init, and, if it
        /// should be saved, added at the same position in both lists in Update.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id",
            "UserId",
            "DateTime",
            "ProductNames",
            "OrderNo",
            "OrderType",
            "ExchageOrderId",
            "InvalidType",
            "IsInvoice",
            "InvoiceTitle",
            "TaxInvoiceId",
            "PayType",
            "PrintNum",
            "CarriageWayId",
            "CarriageCompanyId",
            "CarriageCost",
            "CarriageNo",
            "CouponIDs",
            "CouponToMoney",
            "GiftCouponIDs",
            "IntegralToMoney",
            "ProduceIntegral",
            "DeliveryAddressId",
            "DeliveryTime",
            "CountryId",
            "ProvinceId",
            "CityId",
            "AreaId",
            "PostCode",
            "Receiver",
            "ReceiveTime",
            "Address",
            "Telephone",
            "Mobile",
            "Email",
            "Description",
            "DepartmentId",
            "Status",
            "TotalMoney",
            "TotalPrepaidAmount",
            "TotalWeight",
            "UseBanlance",
            "UsedIntegral",
            "UseOnlineMoney",
            "ActualTotalMoney",
            "DeviceType"
        };

        #region 属性
        /// <summary>
        /// 实际订单总额(= TotalMoney - UseBanlance - UseOnlineMoney)
        /// </summary>
        public double ActualTotalMoney { get; set; }
        /// <summary>
        /// 运输方式的ID(若大于0，将以运输方式的信息为准；反之，则继续按原生字段执行)
        /// </summary>
        public long CarriageWayId { get; set; }
        /// <summary>
        /// 运输方式的对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.Carriage CarriageWay
        {
            // Builds a new Carriage object on every read; nothing is kept in a field, so repeated
            // reads repeat the lookup.
            get { return SolteVex.Site.Service.Carriage.Create(CarriageWayId); }
        }
        /// <summary>
        /// 物流公司ID
        /// </summary>
        public long CarriageCompanyId { get; set; }

        /// <summary>
        /// 运费
        /// </summary>
        public double CarriageCost { get; set; }
        /// <summary>
        /// 物流公司运单编号（如果为空，系统会自动生成运单编号）
        /// </summary>
        public string CarriageNo { get; set; }
        /// <summary>
        /// 用户的收货地址ID
        /// </summary>
        public long DeliveryAddressId { get; set; }
        /// <summary>
        /// 送货时间
        /// </summary>
        public string DeliveryTime { get; set; }
        /// <summary>
        /// 收货地址国家ID
        /// </summary>
        public int CountryId { get; set; }
        /// <summary>
        /// 收货地址的国家的对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Country Country
        {
            // Built again on each read from CountryId, not cached.
            get { return SolteVex.Site.Business.Navigate.Others.Country.Create(CountryId); }
        }
        /// <summary>
        /// 收货地址省ID
        /// </summary>
        public int ProvinceId { get; set; }
        /// <summary>
        /// 收货地址省的对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Province Province
        {
            // Built again on each read from ProvinceId, not cached.
            get { return SolteVex.Site.Business.Navigate.Others.Province.Create(ProvinceId); }
        }
        /// <summary>
        /// 收货地址城市ID(V.3.7.5.9)
        /// </summary>
        public int CityId { get; set; }
        /// <summary>
        /// 收货地址城市的对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.City City
        {
            // Built again on each read from CityId, not cached.
            get { return SolteVex.Site.Business.Navigate.Others.City.Create(CityId); }
        }
        /// <summary>
        /// 收货地址区ID
        /// </summary>
        public int AreaId { get; set; }
        /// <summary>
        /// 收货地址区的对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Business.Navigate.Others.Area Area
        {
            // Built again on each read from AreaId, not cached.
            get { return SolteVex.Site.Business.Navigate.Others.Area.Create(AreaId); }
        }
        /// <summary>
        /// 收货地址邮编
        /// </summary>
        public string PostCode { get; set; }
        /// <summary>
        /// 收货地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 收货电话
        /// </summary>
        public string Telephone { get; set; }
        /// <summary>
        /// 收货手机号码
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 收货者E-MAIL
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 订单描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 订单使用的优惠券ID集合信息(用“,”来分隔)
        /// </summary>
        public string CouponIDs { get; set; }
        /// <summary>
        /// 优惠券抵消金额
        /// </summary>
        public double CouponToMoney { get; set; }
        /// <summary>
        /// 订单时间
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// 经销商ID
        /// </summary>
        public long DepartmentId { get; set; }
        /// <summary>
        /// 兑换订单ID
        /// </summary>
        public long ExchageOrderId { get; set; }
        /// <summary>
        /// 配置赠送时使用的优惠券ID集合信息(用“,”来分隔)
        /// </summary>
        public string GiftCouponIDs { get; set; }
        /// <summary>
        /// 积分抵消的金额
        /// </summary>
        public double IntegralToMoney { get; set; }
        /// <summary>
        /// 订单无效类型：
        /// -1：默认,即订单未失效, 
        /// 0：用户取消, 
        /// 1：客服无效, 
        /// 2：运送无效,
        /// 3：客服取消
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.OrderInvalidType InvalidType { get; set; }
        /// <summary>
        /// 是否需要发票(1：需要; 0：不需要)
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.InvoicesType IsInvoice { get; set; }
        /// <summary>
        /// 发票抬头
        /// </summary>
        public string InvoiceTitle { get; set; }
        /// <summary>
        /// 发票ID
        /// </summary>
        public long TaxInvoiceId { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 订单类型：
        /// 0:未知
        /// 1:普通订单；
        /// 2：换货临时订单
        /// 3：换货新订单；
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.OrderType OrderType { get; set; }
        /// <summary>
        /// 支付类型(0：未知; 1：在线支付; 2：分期付款; 3：货到付款; 4：邮局汇款; 5：公司转账; 6：预存款; 7：积分; 8：来款确认; 9：来料确认)
        /// </summary>
        public SolteVex.Site.Business.SitePublicEnum.OrderPayType PayType { get; set; }
        /// <summary>
        /// 订单的打印次数
        /// </summary>
        public int PrintNum { get; set; }
        /// <summary>
        /// 购物获送积分
        /// </summary>
        public int ProduceIntegral { get; set; }
        /// <summary>
        /// 订单中相关产品名称信息
        /// </summary>
        public string ProductNames { get; set; }
        /// <summary>
        /// 订单状态(-2:作废; -1:删除; 1：等待付款; 2：已付款; 3：待发货; 4: 已经发货; 5: 已确认收货)
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 订单总金额(不包含运费)
        /// </summary>
        public double TotalMoney { get; set; }
        /// <summary>
        /// 订单定金总额
        /// </summary>
        public double TotalPrepaidAmount { get; set; }
        /// <summary>
        /// 订单总重量
        /// </summary>
        public double TotalWeight { get; set; }
        /// <summary>
        /// 使用的余额的金额
        /// </summary>
        public double UseBanlance { get; set; }
        /// <summary>
        /// 使用的积分
        /// </summary>
        public int UsedIntegral { get; set; }
        /// <summary>
        /// 使用的线上支付模式(支付宝等等)的金额
        /// </summary>
        public double UseOnlineMoney { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 用户对象(动态关联，只读)
        /// </summary>
        private SolteVex.Site.Service.User m_User = null;
        /// <summary>
        /// 用户对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.User User
        {
            get
            {
                // Loaded from UserId on the first read and kept; changing UserId afterwards does
                // not reload it.
                if (m_User == null)
                    m_User = SolteVex.Site.Service.User.Create(UserId);
                return m_User;
            }
        }
        /// <summary>
        /// 收货人
        /// </summary>
        public string Receiver { get; set; }
        /// <summary>
        /// 订单签收时间
        /// </summary>
        public DateTime ReceiveTime { get; set; }
        /// <summary>
        /// 订单所有商品：{Id:商品ID,OrderId:订单ID,AliaName:别名,SmallImageUrl:小图路径,ProductCode:商品编码,StoreQuantity:库存,OrderQuantity:订单数量,OrderPriceOrig:价格}
        /// </summary>
        private string _AllProducts = null;
        /// <summary>
        /// 订单所有商品：{Id:商品ID,OrderId:订单ID,AliaName:别名,SmallImageUrl:小图路径,ProductCode:商品编码,StoreQuantity:库存,OrderQuantity:订单数量,OrderPriceOrig:价格}
        /// </summary>
        public string AllProducts
        {
            get
            {
                // The built text always holds at least "[]", so once built it is returned for the
                // rest of the object's life, even if the detail rows change.
                if (!string.IsNullOrEmpty(_AllProducts))
                    return _AllProducts;

                string erMsg = string.Empty;
                // Reads the detail rows through a fresh collection created for this order, not
                // through the cached OrderDetail property.
                List<OrderDetail> orderDetailList = OrderDetailCollection.Create(this).ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
                StringBuilder sbReturn = new StringBuilder();
                // Output is a JavaScript array literal with unquoted keys, not strict JSON.
                sbReturn.Append("[");
                for (int idx = 0; idx < orderDetailList.Count; idx++)
                {
                    OrderDetail detail = orderDetailList[idx];
                    // Only the first item goes without a leading comma, so commas fall between
                    // items. Zero rows give "[]".
                    if (idx == 0)
                        sbReturn.Append("{Id:").Append(detail.Product.ID).Append(",OrderId:").Append(detail.OrderId);
                    else
                        sbReturn.Append(",{Id:").Append(detail.Product.ID).Append(",OrderId:").Append(detail.OrderId);
                    // Text fields are wrapped in double quotes and escaped. The numeric fields
                    // after them are appended as they are.
                    sbReturn.Append(",AliaName:\"").Append(JsStringEncode(detail.Product.AliaName)).Append("\"");
                    sbReturn.Append(",SmallImageUrl:\"").Append(JsStringEncode(detail.Product.SmallImageUrl)).Append("\"");
                    sbReturn.Append(",ProductCode:\"").Append(JsStringEncode(detail.Product.ProductCode)).Append("\"");
                    sbReturn.Append(",StoreQuantity:").Append(detail.Product.Quantity);
                    sbReturn.Append(",OrderQuantity:").Append(detail.Quantity);
                    sbReturn.Append(",OrderPriceOrig:").Append(detail.PriceOrig);
                    sbReturn.Append("}");
                }
                sbReturn.Append("]");
                // Example: one line for product 7 in order 9, with 2 ordered at 15.5 and 30 in
                // stock, gives
                // [{Id:7,OrderId:9,AliaName:"…",SmallImageUrl:"…",ProductCode:"…",StoreQuantity:30,OrderQuantity:2,OrderPriceOrig:15.5}].
                _AllProducts = sbReturn.ToString();
                return _AllProducts;
            }
        }
        /// <summary>
        /// 订单明细数据集合对象(动态关联，只读)
        /// </summary>
        private SolteVex.Site.Service.OrderDetailCollection m_OrderDetailCollection = null;
        /// <summary>
        /// 订单明细数据集合对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.OrderDetailCollection OrderDetail
        {
            get
            {
                // Created on the first read and reused. CancelOrder reads the detail rows through
                // this cached collection.
                if (m_OrderDetailCollection == null)
                    m_OrderDetailCollection = OrderDetailCollection.Create(this);
                return m_OrderDetailCollection;
            }
        }
        /// <summary>
        /// 订单日志对象(动态关联，只读)
        /// </summary>
        private SolteVex.Site.Service.OrderLogCollection m_OrderLogCollection = null;
        /// <summary>
        /// 订单日志对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.OrderLogCollection OrderLog
        {
            get
            {
                // Created on the first read and reused afterwards.
                if (m_OrderLogCollection == null)
                    m_OrderLogCollection = OrderLogCollection.Create(this);
                return m_OrderLogCollection;
            }
        }
        /// <summary>
        /// 订单状态对象(动态关联，只读)
        /// </summary>
        private SolteVex.Site.Service.OrderStatus m_OrderStatus = null;
        /// <summary>
        /// 订单状态对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.OrderStatus OrderStatus
        {
            get
            {
                // Computed from Status at the first read and then kept. A later change of Status,
                // for example by ChangeState, does not recompute it.
                if (m_OrderStatus == null)
                    m_OrderStatus = SolteVex.Site.Service.OrderStatus.StatusName(Status);
                return m_OrderStatus;
            }
        }
        /// <summary>
        /// 物流公司对象(动态关联，只读)
        /// </summary>
        private SolteVex.Site.Service.CarriageCompany m_CarriageCompany = null;
        /// <summary>
        /// 物流公司对象(动态关联，只读)
        /// </summary>
        public SolteVex.Site.Service.CarriageCompany CarriageCompany
        {
            get
            {
                // A negative id gives null. Zero and positive ids go to CarriageCompany.Create.
                // ToJSONString uses the same test before it reads Name and CompanyUrl.
                if (CarriageCompanyId < 0)
                    return null;
                if (m_CarriageCompany == null)
                    m_CarriageCompany = SolteVex.Site.Service.CarriageCompany.Create(CarriageCompanyId);
                return m_CarriageCompany;
            }
        }
        /// <summary>
        /// 数据来源类型，如：WEB、BA等
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }
        /// <summary>
        /// （现在只返回使用优惠券)
        /// </summary>
        public string CouponName { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        public int Quantity
        {
            get
            {
                if (this.OrderDetail == null)
                    return 0;
                try
                {
                    // Sums Quantity over the detail rows with OrderId equal to this ID, grouped by
                    // OrderId, so at most one group is expected. Example: lines of 2 and 3 give 5.
                    List<SolteVex.Site.Service.Base.IService> serviceList = this.OrderDetail.Sum(new string[] { "Quantity" }, "  OrderId=" + this.ID, new string[] { "OrderId" });
                    if (serviceList == null || serviceList.Count <= 0)
                        return 0;
                    // Text that is not a number becomes 0.
                    return _Convert.StrToInt(serviceList[0].GetPropertyToString("Quantity"), 0);
                }
                catch (Exception e)
                {
                    // The error is recorded and 0 is returned, so a failed query looks the same to
                    // callers as an order with no lines.
                    SolteVex.Site.Business.SitePublicFunction.RecordError(e);
                    return 0;
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Chains to the id constructor with -1, which sets ID to -1 without touching the database.
        /// Create() uses this to start a blank order.
        /// </summary>
        protected Order()
            : this(-1)
        {
        }
        /// <summary>
        /// Reads a single row by primary key and fills the properties through Init.
        /// </summary>
        protected Order(long orderId)
        {
            TableName = "F8_Orders";

            // A non-positive id marks the object as not loaded and skips the database.
            if (orderId <= 0)
            {
                ID = -1;
                return;
            }

            // The factory is opened with false for this read. Failing to open leaves ID at -1.
            if (!OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dtTable = null;
            try
            {
                // The filter is built from the numeric id, so only digits enter the condition
                // text.
                dtTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + orderId, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // On an exception the factory is closed with true and the error is recorded. The
                // constructor then returns without calling Init, so the fields keep their
                // defaults.
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);

            // No matching row sets ID to -1, which Update and ToJSONString both treat as "no
            // order".
            if (dtTable == null || dtTable.Rows.Count == 0)
            {
                ID = -1;
                if (dtTable != null)
                    dtTable.Dispose();
                return;
            }
            // Only the first row is used, because the Id filter should match at most one.
            this.Init(dtTable.Rows[0]);
            dtTable.Dispose();
        }
        /// <summary>
        /// Builds from a row that has already been fetched, for example by a list query, with no
        /// database access of its own.
        /// </summary>
        protected Order(DataRow rowInfo)
        {
            TableName = "F8_Orders";
            this.Init(rowInfo);
        }
        private DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// Copies each column by name. DBNull converts to an empty string through ToString, so NULL
        /// columns fall back to the default passed to each _Convert call.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            // An empty or unparsable date becomes the current time, formatted before it is
            // converted.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ProductNames = rowInfo["ProductNames"].ToString();
            OrderNo = rowInfo["OrderNo"].ToString();
            // The integer is cast to the enum without a range check, so an unknown code becomes an
            // undefined enum value rather than an error.
            OrderType = (SitePublicEnum.OrderType)_Convert.StrToInt(rowInfo["OrderType"].ToString(), 0);
            ExchageOrderId = _Convert.StrToLong(rowInfo["ExchageOrderId"].ToString(), 0);
            // The fallback is -1, the "not invalid" value described on InvalidType.
            InvalidType = (SitePublicEnum.OrderInvalidType)_Convert.StrToInt(rowInfo["InvalidType"].ToString(), -1);
            // The fallback is -1, which is not one of the 1 and 0 values listed on IsInvoice.
            IsInvoice = (SitePublicEnum.InvoicesType)_Convert.StrToInt(rowInfo["IsInvoice"].ToString(), -1);
            InvoiceTitle = rowInfo["InvoiceTitle"].ToString();
            TaxInvoiceId = _Convert.StrToLong(rowInfo["TaxInvoiceId"].ToString(), 0);
            PayType = (SitePublicEnum.OrderPayType)_Convert.StrToInt(rowInfo["PayType"].ToString(), 0);
            PrintNum = _Convert.StrToInt(rowInfo["PrintNum"].ToString(), 0);
            CarriageWayId = _Convert.StrToLong(rowInfo["CarriageWayId"].ToString(), 0);
            CarriageCompanyId = _Convert.StrToLong(rowInfo["CarriageCompanyId"].ToString(), 0);
            CarriageCost = _Convert.StrToDouble(rowInfo["CarriageCost"].ToString(), 0.00);
            CarriageNo = rowInfo["CarriageNo"].ToString();
            CouponIDs = rowInfo["CouponIDs"].ToString();
            CouponToMoney = _Convert.StrToDouble(rowInfo["CouponToMoney"].ToString(), 0.00);
            GiftCouponIDs = rowInfo["GiftCouponIDs"].ToString();
            IntegralToMoney = _Convert.StrToDouble(rowInfo["IntegralToMoney"].ToString(), 0.00);
            ProduceIntegral = _Convert.StrToInt(rowInfo["ProduceIntegral"].ToString(), 0);

            DeliveryAddressId = _Convert.StrToLong(rowInfo["DeliveryAddressId"].ToString(), 0);
            DeliveryTime = rowInfo["DeliveryTime"].ToString();
            CountryId = _Convert.StrToInt(rowInfo["CountryId"].ToString(), 0);
            ProvinceId = _Convert.StrToInt(rowInfo["ProvinceId"].ToString(), 0);
            CityId = _Convert.StrToInt(rowInfo["CityId"].ToString(), 0);
            AreaId = _Convert.StrToInt(rowInfo["AreaId"].ToString(), 0);
            PostCode = rowInfo["PostCode"].ToString();
            Receiver = rowInfo["Receiver"].ToString();
            // A NULL or empty ReceiveTime becomes the current time, so an order that has not been
            // signed for still carries a time after loading.
            ReceiveTime = _Convert.StrToDateTime(rowInfo["ReceiveTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Address = rowInfo["Address"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            Email = rowInfo["Email"].ToString();
            Description = rowInfo["Description"].ToString();
            DepartmentId = _Convert.StrToLong(rowInfo["DepartmentId"].ToString(), 0);
            Status = _Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            TotalMoney = _Convert.StrToDouble(rowInfo["TotalMoney"].ToString(), 0.00);
            TotalPrepaidAmount = _Convert.StrToDouble(rowInfo["TotalPrepaidAmount"].ToString(), 0.00);
            TotalWeight = _Convert.StrToDouble(rowInfo["TotalWeight"].ToString(), 0.00);
            UseBanlance = _Convert.StrToDouble(rowInfo["UseBanlance"].ToString(), 0.00);
            UsedIntegral = _Convert.StrToInt(rowInfo["UsedIntegral"].ToString(), 0);
            UseOnlineMoney = _Convert.StrToDouble(rowInfo["UseOnlineMoney"].ToString(), 0.00);
            ActualTotalMoney = _Convert.StrToDouble(rowInfo["ActualTotalMoney"].ToString(), 0.00);
            // DeviceType falls back to 1 when the column is empty. Update does not write it back.
            DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 1);
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static SolteVex.Site.Service.Order Create()
        {
            return new SolteVex.Site.Service.Order();
        }
        /// <summary>
        /// 创建数据对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static SolteVex.Site.Service.Order Create(long id)
        {
            // Loads by id through the shared creator, passing 20 through unchanged.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Order>(id, 20);
        }
        /// <summary>
        /// 创建数据对象
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static SolteVex.Site.Service.Order Create(DataRow rowInfo)
        {
            // Wraps an existing row through the shared creator, passing 20 through unchanged.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Order>(rowInfo, 20);
        }
        /// <summary>
        /// 创建数据对象集合
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<SolteVex.Site.Service.Order> Create(long[] ids)
        {
            // Batch load from F8_Orders using the same QueryFields column list as the single-row
            // constructor.
            return SolteVex.Site.Service.Base.ServiceFactoryCreator.Create<SolteVex.Site.Service.Order, SolteVex.Site.Service.Order>("F8_Orders", ids, QueryFields);
        }
        ~Order()
        {
            // The finalizer only drops references, so it holds no database or unmanaged work.
            this._Dispose();
        }
        public void Dispose()
        {
            this._Dispose();
            // Finalization is skipped after an explicit Dispose, because the same cleanup has
            // already run.
            GC.SuppressFinalize(this);
        }
        private bool isDispose = false;
        private void _Dispose()
        {
            // The flag makes a second call, from Dispose or the finalizer, do nothing.
            if (isDispose)
                return;
            // Only the detail collection, the log collection and the carriage company are
            // released. m_User, m_OrderStatus and _AllProducts keep their values.
            m_OrderDetailCollection = null;
            m_OrderLogCollection = null;
            m_CarriageCompany = null;
            isDispose = true;
        }

        //还原库存和销量时，会挂在orderLocked下，防止并发修改
        private static readonly object orderLocked = new object();
        #endregion

        #region 业务逻辑方法
        /// <summary>
        /// 改变订单状态
        /// </summary>
        /// <param name="newState">新状态</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool ChangeState(int newState, out string erMsg)
        {
            erMsg = string.Empty;
            // The order is refused if Status is already -1 or lower. It is also refused if the new
            // state is non-negative but not above the current one. Examples: Status 1 to 3 passes;
            // Status 3 to 2 fails; Status 3 to 3 fails; Status 1 to -2 passes, because a negative
            // target skips the second test.
            if (this.Status <= -1 || newState <= this.Status && newState >= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20008);
                return false;
            }
            // Update and the log insert both run while this factory is open, and every failure
            // path below closes it with true.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Status is set on the object before Update runs. A later failure does not restore
                // the old value in memory.
                this.Status = newState;
                if (newState == 5)
                {
                    // Only the move to state 5 stamps ReceiveTime, and Update then saves it.
                    this.ReceiveTime = DateTime.Now;
                }
                // If Update fails, no log is written, the factory is rolled back and false is
                // returned with erMsg set by Update.
                if (this.Update(out erMsg))
                {
                    //插入订单日志记录
                    SolteVex.Site.Service.OrderLog orderLogTemp = SolteVex.Site.Service.OrderLog.Create();
                    // The order's own UserId is stored as the operator of the log entry.
                    orderLogTemp.OptionId = this.UserId;
                    orderLogTemp.ReleationId = this.ID;
                    orderLogTemp.Status = newState;
                    orderLogTemp.DateTime = DateTime.Now;
                    // The log text is the FontStatus of the new state's status object.
                    orderLogTemp.OptionContent = OrderStatus.StatusName(newState).FontStatus;
                    // The returned object replaces the temporary one. A null result or an ID below
                    // 1 means the insert did not happen.
                    orderLogTemp = OrderLogCollection.Create(this).Add(orderLogTemp, out erMsg);
                    if (orderLogTemp == null || orderLogTemp.ID < 1)
                    {
                        this.CloseFactory(true);
                        erMsg = "订单日志记录写入失败";
                        // A fixed text is recorded in addition to the error message returned to
                        // the caller.
                        SitePublicFunction.RecordMsg("OnlinePayedLogic,29:订单日志记录写入失败");
                        return false;
                    }
                }
                else
                {
                    this.CloseFactory(true);
                    // erMsg still holds the message set by Update or VerifyUpdate.
                    return false;
                }
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                // The exception text is returned as the error message.
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            // Reached only when both the update and the log insert succeeded.
            this.CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 取消订单
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool CancelOrder(out string erMsg)
        {
            erMsg = string.Empty;
            // Only an order in state 1 can be cancelled this way. Any other state returns the
            // message for code 20008.
            if (this.Status != 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20008);
                return false;
            }
            // The state is switched to -2 inside the same factory as the return of points and
            // coupons, so a failure in any later step rolls the whole cancel back.
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            // From state 1 the move to -2 always passes the ChangeState guard, so a failure here
            // comes from opening the factory, Update or the log insert.
            if (!this.ChangeState(-2, out erMsg))
            {
                this.CloseFactory(true);
                return false;
            }
            //退还该订单使用的积分
            if (UsedIntegral > 0)
            {
                // The points spent are added back to the user with a positive amount, logged under
                // the cancel-order type.
                if (!this.User.ChangeIntegral(UsedIntegral, this, SitePublicEnum.OperType.取消订单, "取消订单退还使用的积分", out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }
            }
            //还原该订单使用的优惠券
            string couponIDs = this.CouponIDs + "," + this.GiftCouponIDs;
            // Both lists are joined and split on commas with empty entries dropped. Example: "12,"
            // plus "" gives "12,,", which yields only "12". Two empty lists give nothing.
            foreach (string couponId in couponIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // An id that is not a number becomes -1. The created coupon then has an ID below
                // 1, and the whole cancel stops.
                Coupon coupon = Coupon.Create(_Convert.StrToLong(couponId, -1));
                if (coupon.ID < 1)
                {
                    this.CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(50001);
                    return false;
                }

                // A coupon with neither a release mobile nor a release user goes back to 已发放. Any
                // other coupon goes back to 未使用.
                if (string.IsNullOrEmpty(coupon.ReleaseMobile) && coupon.ReleaseUserId < 1)
                    coupon.Status = SitePublicEnum.CouponStatus.已发放; //如果是通过OCS等其它渠道生成的优惠券，那退还后的优惠券应该还是已发放状态
                else
                    coupon.Status = SitePublicEnum.CouponStatus.未使用;
                // One failed coupon update ends the cancel with failure, even if earlier coupons
                // were already updated.
                if (!coupon.Update(out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }
            }
            //还原该订单中商品在库存和销量上的扣除(需要后台设置，默认的情况下是不还原的)
            bool isSubtract = Option.GetBoolean(11003);
            // When the option read above is false, stock and sales counts are left unchanged.
            if (isSubtract)
            {
                // The static lock lets only one cancel in this process restore stock at a time, so
                // two cancels cannot interleave their read-modify-write on the same product.
                lock (orderLocked)
                {
                    List<OrderDetail> orderDetailList = this.OrderDetail.ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
                    for (int idx = 0; idx < orderDetailList.Count; idx++)
                    {
                        // Example: stock 10 and sales 4, with 2 ordered, become stock 12 and sales
                        // 2 before Update writes them.
                        orderDetailList[idx].Product.Quantity += orderDetailList[idx].Quantity;
                        orderDetailList[idx].Product.SaleCount -= orderDetailList[idx].Quantity;
                        if (!orderDetailList[idx].Product.Update(out erMsg))
                        {
                            // On a failed product update the in-memory values of this line and
                            // every earlier line are reversed; the earlier lines were already
                            // written by their own Update calls, so only the objects are reverted,
                            // and the cancel then stops and reports failure.
                            for (int idx2 = idx; idx2 >= 0; idx2--)
                            {
                                // Counts down from the failing line to the first line, undoing the
                                // in-memory change made on each of them.
                                orderDetailList[idx2].Product.Quantity -= orderDetailList[idx2].Quantity;
                                orderDetailList[idx2].Product.SaleCount += orderDetailList[idx2].Quantity;
                            }
                            SolteVex.Site.Cache.CacheData.Remove("Product." + orderDetailList[idx].ID);
                            this.CloseFactory(true);
                            return false;
                        }
                        // The cached order entry is cleared after each product update that
                        // succeeds.
                        SolteVex.Site.Cache.CacheData.Remove("Order." + this.ID);
                    }
                }
            }
            //进行取消订单发送消息
            this.CloseFactory(false);
            // The factory is closed before messaging, and the result of the message call is
            // ignored. State -2 matches no template in SendOrderStatusMsg, so no message is
            // queued.
            this.SendOrderStatusMsg(-2, out erMsg);
            // Returns true once the database steps succeed, whatever happened with messaging.
            return true;
        }
        /// <summary>
        /// 订单发货
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool SendGoods(out string erMsg)
        {
            erMsg = string.Empty;
            // ChangeState needs the current Status to be 0 or above and below 4. Example: 3 to 4
            // passes; an order already at 4 or 5 is refused.
            if (this.ChangeState(4, out erMsg))
            {
                // After success Status is 4, so the "待确认" templates are used. The message result
                // is not passed back.
                this.SendOrderStatusMsg(this.Status, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 订单确认
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool ConfirmGoods(out string erMsg)
        {
            erMsg = string.Empty;
            // Moves to 5, which also stamps ReceiveTime. The current Status must be between 0 and
            // 4.
            if (this.ChangeState(5, out erMsg))
            {
                this.SendOrderStatusMsg(this.Status, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 订单无效
        /// </summary>
        /// <param name="description">无效理由</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool InvalidOrder(string description, out string erMsg)
        {
            erMsg = string.Empty;
            // Only the state moves to -2 here. Points, coupons and stock are not returned as they
            // are in CancelOrder, and the message call for -2 queues nothing.
            if (this.ChangeState(-2, out erMsg))
            {
                this.SendOrderStatusMsg(this.Status, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 订单状态改变时发送短信等消息
        /// </summary>
        /// <param name="status">订单状态</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns>操作是否成功</returns>
        public bool SendOrderStatusMsg(int status, out string erMsg)
        {
            erMsg = string.Empty;
            //订单状态信息（判断发送下单成功短信等消息，0否，1是）
            bool smsConfirmOrderSuccess = Option.GetBoolean(11007);
            bool emailConfirmOrderSuccess = Option.GetBoolean(11008);
            bool websiteInformConfirmOrderSuccess = Option.GetBoolean(11009);
            // With all three channels off, nothing is checked and true is returned.
            if (!smsConfirmOrderSuccess && !emailConfirmOrderSuccess && !websiteInformConfirmOrderSuccess)
                return true; //都没选择，就不玩了，也不提示任何信息

            string smsContent = string.Empty;
            string mailContent = string.Empty;
            string websiteInformContent = string.Empty;
            string StatusName = string.Empty;

            //订单提交
            string dateTime = DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
            if (status == 1)
            {
                // For these three pay types a new order uses the same templates as state 3 and is
                // called "待发货". Other pay types get the "待付款" templates.
                if (this.PayType == SitePublicEnum.OrderPayType.货到付款 || this.PayType == SitePublicEnum.OrderPayType.来款结价 || this.PayType == SitePublicEnum.OrderPayType.来料结价)
                {
                    if (smsConfirmOrderSuccess)
                        smsContent = Option.GetString(11089);
                    if (emailConfirmOrderSuccess)
                        mailContent = Option.GetString(11093);
                    if (websiteInformConfirmOrderSuccess)
                        websiteInformContent = Option.GetString(11097);
                    StatusName = "待发货";
                }
                else
                {
                    if (smsConfirmOrderSuccess)
                        smsContent = Option.GetString(11088);
                    if (emailConfirmOrderSuccess)
                        mailContent = Option.GetString(11092);
                    if (websiteInformConfirmOrderSuccess)
                        websiteInformContent = Option.GetString(11096);
                    StatusName = "待付款";
                }
            }
            //订单已付款
            if (status == 2)
            {
                if (smsConfirmOrderSuccess)
                    smsContent = Option.GetString(11176);
                if (emailConfirmOrderSuccess)
                    mailContent = Option.GetString(11175);
                if (websiteInformConfirmOrderSuccess)
                    websiteInformContent = Option.GetString(11177);
                StatusName = "已付款";
            }
            //订单正在处理
            if (status == 3)
            {
                if (smsConfirmOrderSuccess)
                    smsContent = Option.GetString(11089);
                if (emailConfirmOrderSuccess)
                    mailContent = Option.GetString(11093);
                if (websiteInformConfirmOrderSuccess)
                    websiteInformContent = Option.GetString(11097);
                StatusName = "待发货";
            }
            //订单已发货
            if (status == 4)
            {
                if (smsConfirmOrderSuccess)
                    smsContent = Option.GetString(11090);
                if (emailConfirmOrderSuccess)
                    mailContent = Option.GetString(11094);
                if (websiteInformConfirmOrderSuccess)
                    websiteInformContent = Option.GetString(11098);
                StatusName = "待确认";
            }
            //订单已签收
            if (status == 5)
            {
                if (smsConfirmOrderSuccess)
                    smsContent = Option.GetString(11091);
                if (emailConfirmOrderSuccess)
                    mailContent = Option.GetString(11095);
                if (websiteInformConfirmOrderSuccess)
                    websiteInformContent = Option.GetString(11099);
                StatusName = "已完成";
            }

                //判断发送短信
                if (!string.IsNullOrEmpty(smsContent))
                {
                    // SMS goes out only if the order or the user has a mobile number.
                    if (!string.IsNullOrEmpty(this.Mobile) || !string.IsNullOrEmpty(this.User.Mobile))
                    {
                        // The same placeholders are replaced in all three channels. The SMS and
                        // e-mail use 【商品名称】 for the product names.
                        smsContent = smsContent.Replace("【会员名称】", this.User.Name).Replace("【订单编号】", this.OrderNo).Replace("【订单状态】", StatusName).Replace("【商品名称】", this.ProductNames).Replace("【状态更改时间】", dateTime);

                        // When the order's number differs from the user's, a copy goes to the
                        // order's number only for states 4 and 5. If that copy fails, the method
                        // returns before the user's copy is queued.
                        if (this.Mobile != this.User.Mobile)
                        {
                            if (status == 5 || status == 4)
                            {
                                // The payload is the number, then "###", then the text, handed to
                                // the background thread queue.
                                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, this.Mobile + "###" + smsContent, "订单状态更改发送短信内容"))
                                {
                                    erMsg = "发送短信失败";
                                    return false;
                                }
                            }
                        }
                        // Past the check above, the user's own mobile always gets a copy.
                        if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, this.User.Mobile + "###" + smsContent, "订单状态更改发送短信内容"))
                        {
                            erMsg = "发送短信失败";
                            return false;
                        }
                    }
                }
                //判断发送邮件
                if (!string.IsNullOrEmpty(mailContent))
                {
                    // E-mail goes only to the user's address. The order's Email field is not used.
                    if (!string.IsNullOrEmpty(this.User.Email))
                    {
                        // The address is put in front before the placeholders are replaced, so the
                        // replacement runs over the whole payload.
                        mailContent = this.User.Email + "###" + mailContent;
                        mailContent = mailContent.Replace("【会员名称】", this.User.Name).Replace("【订单编号】", this.OrderNo).Replace("【订单状态】", StatusName).Replace("【商品名称】", this.ProductNames).Replace("【状态更改时间】", dateTime);

                        if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, mailContent, "订单状态更改发送邮件内容"))
                        {
                            erMsg = "发送邮件失败";
                            return false;
                        }
                    }
                }
                //发送站内信息
                if (!string.IsNullOrEmpty(websiteInformContent))
                {
                    // The in-site template uses 【产品名称】 for the product names, not the 【商品名称】 used
                    // by SMS and e-mail.
                    websiteInformContent = websiteInformContent.Replace("【会员名称】", this.User.Name).Replace("【订单编号】", this.OrderNo).Replace("【订单状态】", StatusName).Replace("【产品名称】", this.ProductNames).Replace("【状态更改时间】", dateTime);

                    // The template is split on "###": the first part becomes the letter title and
                    // the second part its content.
                    string[] strTemp = System.Text.RegularExpressions.Regex.Split(websiteInformContent, "###");

                    InnerLetter letterTemp = InnerLetter.Create();
                    letterTemp.Title = strTemp[0].ToString();
                    letterTemp.Content = strTemp[1].ToString();
                    letterTemp.CreateTime = DateTime.Now;
                    letterTemp.IsSystem = true;
                    letterTemp.From = 0;
                    // A system letter from 0, addressed to the user id as text.
                    letterTemp.To = this.UserId.ToString();
                    letterTemp = InnerLetterCollection.Create().Add(letterTemp, out erMsg);
                    // Only a null result counts as failure here; the ID of the added letter is not
                    // checked.
                    if (letterTemp == null)
                    {
                        erMsg = "发送站内信失败";
                        return false;
                    }
                }
            return true;
        }
        /// <summary>
        /// 订单付款
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public bool Pay(out string erMsg)
        {
            // The static lock lets only one Pay in this process run the debit and state change at
            // a time.
            lock (payLocked)
            {
                if (!this.OpenFactory(true))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
                List<OrderDetail> orderDetailList = new List<OrderDetail>();
                // The balance is debited by ActualTotalMoney, passed as a negative amount.
                // Example: 120.5 becomes -120.5, with the order number in the note.
                if (!this.User.ChangeBanlance(-this.ActualTotalMoney, 0, -1, this, string.Empty, -1, SitePublicEnum.OperType.购物消费, "关联订单号：" + this.OrderNo, out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }
                // The move to 3 needs Status 0 to 2. An order already at 3 or above fails here
                // after the debit, and the factory is then closed with true.
                if (!this.ChangeState(3, out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }
                // The factory is closed inside the lock, so the next payer waits until this order
                // is saved.
                this.CloseFactory(false);
            } //lock (payLocked)
            // Messaging runs outside the lock with Status now 3. Its result is ignored and true is
            // returned.
            this.SendOrderStatusMsg(this.Status, out erMsg);
            return true;
        }
        //订单付款时，会挂在payLocked下，防止并发付款
        private static readonly object payLocked = new object();
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // ID ≤ 0 or Status -1 stops the save before any database work.
            if (!VerifyUpdate(out erMsg))
                return false;

            // Column names matched by position with the values list below. Id and DeviceType are
            // not in the list, so this method does not change them.
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] {
                "UserId",
                "DateTime",
                "ProductNames",
                "OrderNo",
                "OrderType",
                "ExchageOrderId",
                "InvalidType",
                "IsInvoice",
                "InvoiceTitle",
                "TaxInvoiceId",
                "PayType",
                "PrintNum",

                "CarriageWayId",
                "CarriageCompanyId",
                "CarriageCost",
                "CarriageNo",

                "CouponIDs",
                "CouponToMoney",
                "GiftCouponIDs",
                "IntegralToMoney",
                "ProduceIntegral",

                //收获地址信息(20130116增字段)
                "DeliveryAddressId",
                "DeliveryTime",
                "CountryId",
                "ProvinceId",
                "CityId",
                "AreaId",
                "PostCode",
                "Receiver",
                "Address",
                "Telephone",
                "Mobile",
                "Email",

                "Description",
                "DepartmentId",
                "Status",
                "TotalMoney",
                "TotalPrepaidAmount",
                "TotalWeight",
                "UseBanlance",
                "UsedIntegral",
                "UseOnlineMoney",
                "ActualTotalMoney",
                "ReceiveTime",
            });

            // Values in the same order as the names. The two dates are formatted to text through
            // FormatDateTimeToString, and the enums are passed as enum values.
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValue = new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] {
                UserId,
                SitePublicFunction.FormatDateTimeToString(DateTime),
                ProductNames,
                OrderNo,
                OrderType,
                ExchageOrderId,
                InvalidType,
                IsInvoice,
                InvoiceTitle,
                TaxInvoiceId,
                PayType,
                PrintNum,

                CarriageWayId,
                CarriageCompanyId,
                CarriageCost,
                CarriageNo,

                CouponIDs,
                CouponToMoney,
                GiftCouponIDs,
                IntegralToMoney,
                ProduceIntegral,

                DeliveryAddressId,
                DeliveryTime,
                CountryId,
                ProvinceId,
                CityId,
                AreaId,
                PostCode,
                Receiver,
                Address,
                Telephone,
                Mobile,
                Email,

                Description,
                DepartmentId,
                Status,
                TotalMoney,
                TotalPrepaidAmount,
                TotalWeight,
                UseBanlance,
                UsedIntegral,
                UseOnlineMoney,
                ActualTotalMoney,
                SitePublicFunction.FormatDateTimeToString(ReceiveTime)
            });
            // Extension fields from the base class are appended to both lists together, which
            // keeps them aligned.
            this.AddExtendFieldCollect(ref fieldCollect, ref fieldValue);

            // Opened with false. ChangeState and Pay call Update while their own factory, opened
            // with true, is still open.
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Updates the single row whose Id equals this ID.
                Factory.Update(TableName, fieldCollect, fieldValue, "Id=" + ID);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                // The cached order is cleared whether or not the update succeeds.
                SolteVex.Site.Cache.CacheData.Remove("Order." + this.ID);
                // The exception text is returned as the error message after it is recorded.
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            this.CloseFactory(false);
            // After a successful write the cache entry under "Order." plus the ID is removed.
            SolteVex.Site.Cache.CacheData.Remove("Order." + this.ID);

            return true;
        }
        /// <summary>
        /// 修改数据前验证逻辑
        /// </summary>
        /// <returns></returns>
        /// <param name="erMsg"></param>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // A non-loaded order (ID ≤ 0) or Status -1 is refused with code 20002. Status -2
            // passes, which lets ChangeState save a cancelled order.
            if (this.ID <= 0 || this.Status == -1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20002);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 添加数据前验证逻辑
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // No checks: every add is accepted.
            return true;
        }

        /// <summary>
        /// 转义字符串，用于脚本字符串字面量
        /// </summary>
        private static string JsStringEncode(string value)
        {
            // Null and empty both give an empty string, so callers always get a non-null value to
            // quote.
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    // Backslash and both quote kinds are escaped, because ToJSONString wraps
                    // values in single quotes and AllProducts wraps them in double quotes.
                    case '\\': sb.Append("\\\\"); break;
                    case '\'': sb.Append("\\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '<': sb.Append("\\u003c"); break;
                    case '>': sb.Append("\\u003e"); break;
                    case '&': sb.Append("\\u0026"); break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 生成为JSON字符串
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // A non-loaded order renders as an empty quoted string instead of an object.
            if (this.ID <= 0)
                return "\"\"";
            StringBuilder sbReturn = new StringBuilder();
            // Keys are unquoted and strings use single quotes, so readers must accept JavaScript
            // literal syntax, not strict JSON.
            sbReturn.Append("{Id:").Append(this.ID);
            sbReturn.Append(",OrderNo:'").Append(JsStringEncode(this.OrderNo)).Append("'");
            sbReturn.Append(",Status:").Append(this.Status);
            sbReturn.Append(",StatusName:'").Append(JsStringEncode(SolteVex.Site.Service.OrderStatus.StatusName(this.Status).FontStatus)).Append("'");
            // OrderType and PayType are written as enum names, not numbers.
            sbReturn.Append(",OrderType:'").Append(this.OrderType).Append("'");
            sbReturn.Append(",CarriageCompanyId:").Append(this.CarriageCompanyId);
            sbReturn.Append(",PayType:'").Append(this.PayType).Append("'");
            sbReturn.Append(",UseBanlance:").Append(this.UseBanlance);
            sbReturn.Append(",UseOnlineMoney:").Append(this.UseOnlineMoney);
            sbReturn.Append(",TotalMoney:").Append(this.TotalMoney);
            sbReturn.Append(",ActualTotalMoney:").Append(this.ActualTotalMoney);
            // Both times use the yyyy/MM/dd HH:mm:ss pattern.
            sbReturn.Append(",DateTime:'").Append(this.DateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            sbReturn.Append(",ReceiveTime:'").Append(this.ReceiveTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            sbReturn.Append(",DeliveryTime:'").Append(JsStringEncode(this.DeliveryTime)).Append("'");
            sbReturn.Append(",CarriageCost:").Append(this.CarriageCost);
            sbReturn.Append(",CarriageNo:'").Append(JsStringEncode(this.CarriageNo)).Append("'");
            // Same negative-id test as the CarriageCompany property, which returns null in that
            // case. This test keeps Name and CompanyUrl from being read off null.
            if (this.CarriageCompanyId < 0)
            {
                sbReturn.Append(",CarriageCompName:''");
                sbReturn.Append(",CompanyUrl:''");
            }
            else
            {
                sbReturn.Append(",CarriageCompName:'").Append(JsStringEncode(this.CarriageCompany.Name)).Append("'");
                sbReturn.Append(",CompanyUrl:'").Append(JsStringEncode(this.CarriageCompany.CompanyUrl)).Append("'");
            }
            sbReturn.Append(",UsedIntegral:").Append(this.UsedIntegral);
            sbReturn.Append(",IntegralToMoney:").Append(this.IntegralToMoney);
            sbReturn.Append(",CouponIDs:'").Append(JsStringEncode(this.CouponIDs)).Append("'");
            sbReturn.Append(",CouponToMoney:").Append(this.CouponToMoney);
            sbReturn.Append(",GiftCouponIDs:'").Append(JsStringEncode(this.GiftCouponIDs)).Append("'");
            sbReturn.Append(",InvoiceTitle:'").Append(JsStringEncode(this.InvoiceTitle)).Append("'");
            sbReturn.Append(",Address:'").Append(JsStringEncode(this.Address)).Append("'");
            sbReturn.Append(",Receiver:'").Append(JsStringEncode(this.Receiver)).Append("'");
            sbReturn.Append(",Mobile:'").Append(JsStringEncode(this.Mobile)).Append("'");
            sbReturn.Append(",Telephone:'").Append(JsStringEncode(this.Telephone)).Append("'");
            sbReturn.Append(",PostCode:'").Append(JsStringEncode(this.PostCode)).Append("'");
            sbReturn.Append(",InvoiceTitle:'").Append(JsStringEncode(this.InvoiceTitle)).Append("'");
            sbReturn.Append(",Description:'").Append(JsStringEncode(this.Description)).Append("'");
            // AllProducts is already an array literal, so it is appended without quotes. Its
            // cached text is reused if it was built earlier.
            sbReturn.Append(",AllProducts:").Append(this.AllProducts);
            sbReturn.Append(" }");
            return sbReturn.ToString();
        }
        #endregion
  }
}
