/*
 * Loads, edits and saves one row of the F8_Orders table, and moves an order through its numbered
 * statuses. An instance is filled either by id, read through the factory, or from a ready DataRow;
 * both paths end in Init, which copies each column into a property with a fallback value. Update
 * writes those properties back under the same Id and drops the cache entry keyed "Order." plus the
 * Id. Pay, SendGoods, ConfirmGoods, CancelOrder and InvalidOrder each change Status through
 * ChangeState, which saves the row and appends a log entry. They then call SendOrderStatusMsg to
 * queue SMS, email or site-letter notices. Related objects such as the user, details, log, status
 * and carriage company are loaded on first read and held in private fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Others;
using System.Data;
using System.Text.RegularExpressions;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 订单 数据对象
    /// <CreateTime>2012-02-28</CreateTime>
    /// </summary>
    public class Order : SolteVex.Site.Service.Base.Service, IDisposable
    {
        #region 私有变量
        /// <summary>
        /// Filled on the first read of User from the UserId value at that moment. It is never
        /// reloaded, so a later change to UserId does not change the cached user.
        /// </summary>
        private User m_User;//本订单所属用户信息
        /// <summary>
        /// Cached JSON-like product list built by AllProducts. Once it is set to a non-empty
        /// string, later reads return it without querying the details again.
        /// </summary>
        private string _AllProducts = null;//此笔订单的产品信息
        /// <summary>
        /// Lazily created by the OrderDetail property. Dispose sets it back to null, so the next
        /// read builds a new collection.
        /// </summary>
        private OrderDetailCollection m_OrderDetailCollection = null; //订单明细 对象集合
        /// <summary>
        /// Lazily created by the OrderLog property and cleared by Dispose. ChangeState does not use
        /// it; it builds its own collection through OrderLogCollection.Create(this).
        /// </summary>
        private OrderLogCollection m_OrderLogCollection = null; //订单日志 对象集合
        /// <summary>
        /// Computed from Status on the first read of OrderStatus and then kept. A later ChangeState
        /// does not refresh this field.
        /// </summary>
        private OrderStatus m_OrderStatus = null;//订单状态 对象
        /// <summary>
        /// Cached company for CarriageCompanyId. The property skips it and returns null while the
        /// id is negative.
        /// </summary>
        private CarriageCompany m_CarriageCompany = null;//物流公司 对象
        /// <summary>
        /// Guards _Dispose, so the cleanup runs once whether Dispose or the finalizer gets there
        /// first.
        /// </summary>
        private bool isDispose = false;//资源是否已被释放

        #endregion

        #region 基本属性
        ///<summary>
        ///实际支付
        ///</summary>
        public double ActualTotalMoney { get; set; }
        ///<summary>
        ///配送方式Id
        ///</summary>
        public long CarriageWayId { get; set; }
        //配送方式
        public Carriage CarriageWay
        {
            // Unlike User, nothing is cached here: every read calls Carriage.Create with the
            // current CarriageWayId.
            get
            {
                // The lookup uses whatever CarriageWayId holds now. Init sets it to 0 when the
                // column does not parse.
                return Carriage.Create(CarriageWayId);
            }
        }
        /// <summary>
        /// 物流公司Id
        /// </summary>
        public long CarriageCompanyId { get; set; }
        ///<summary>
        ///配送费用
        ///</summary>
        public double CarriageCost { get; set; }
        ///<summary>
        ///物流单号
        ///</summary>
        public string CarriageNo { get; set; }
        ///<summary>
        ///收货地址 Id
        ///</summary>
        public long DeliveryAddressId { get; set; }
        ///<summary>
        ///配送时间
        ///</summary>
        public string DeliveryTime { get; set; }
        ///<summary>
        ///国家 Id
        ///</summary>
        public int CountryId { get; set; }
        //国家
        public Country Country
        {
            // Every read builds a new Country from CountryId. Init stores 0 when the column does
            // not parse.
            get
            {
                // Resolved through the type's static Create even though the property has the same
                // name. In C#, a member access on a name that is both a property and its type can
                // bind to the type.
                return Country.Create(CountryId);
            }
        }
        ///<summary>
        ///省份 Id
        ///</summary>
        public int ProvinceId { get; set; }
        //省份
        public Province Province
        {
            // No caching here: each read resolves ProvinceId afresh, so changing ProvinceId takes
            // effect on the next read.
            get
            {
                // The type is written out with its full namespace. The call always reaches the
                // static Province.Create with the current ProvinceId.
                return SolteVex.Site.Business.Navigate.Others.Province.Create(ProvinceId);
            }
        }
        ///<summary>
        ///城市 Id
        ///</summary>
        public int CityId { get; set; }
        //城市
        public City City
        {
            // Each read calls City.Create with the current CityId. No instance is kept between
            // reads.
            get
            {
                // The fully qualified name binds to the City type's static factory, not to this
                // property.
                return SolteVex.Site.Business.Navigate.Others.City.Create(CityId);
            }
        }
        ///<summary>
        ///地区 Id
        ///</summary>
        public int AreaId { get; set; }
        //地区
        public SolteVex.Site.Business.Navigate.Others.Area Area
        {
            // Each read resolves AreaId anew. The full namespace is spelled out on both the
            // property type and the Create call.
            get
            {
                // AreaId falls back to 0 in Init when the column value is not a number.
                return SolteVex.Site.Business.Navigate.Others.Area.Create(AreaId);
            }
        }
        ///<summary>
        ///邮编
        ///</summary>
        public string PostCode { get; set; }
        ///<summary>
        ///地址
        ///</summary>
        public string Address { get; set; }
        ///<summary>
        ///电话
        ///</summary>
        public string Telephone { get; set; }
        ///<summary>
        ///手机
        ///</summary>
        public string Mobile { get; set; }
        ///<summary>
        ///电子邮件
        ///</summary>
        public string Email { get; set; }
        ///<summary>
        ///订单描述
        ///</summary>
        public string Description { get; set; }
        ///<summary>
        ///使用的活动Id串(以','分割)
        ///</summary>
        public string CouponIDs { get; set; }
        ///<summary>
        ///优惠的金额(使用活动金额)
        ///</summary>
        public double CouponToMoney { get; set; }
        ///<summary>
        ///下订单时间
        ///</summary>
        public DateTime DateTime { get; set; }
        ///<summary>
        ///所属部门
        ///</summary>
        public long DepartmentId { get; set; }
        ///<summary>
        ///换货时对应的订单Id
        ///</summary>
        public long ExchageOrderId { get; set; }
        ///<summary>
        ///订单生成后奖励的活动Id串(以','分割)
        ///</summary>
        public string GiftCouponIDs { get; set; }
        ///<summary>
        ///积分折现金额
        ///</summary>
        public double IntegralToMoney { get; set; }
        ///<summary>
        ///订单作废类型
        ///</summary>
        public SitePublicEnum.OrderInvalidType InvalidType { get; set; }
        ///<summary>
        ///是否开发票
        ///</summary>
        public SitePublicEnum.InvoicesType IsInvoice { get; set; }
        ///<summary>
        ///发票抬头
        ///</summary>
        public string InvoiceTitle { get; set; }
        ///<summary>
        ///发票设置Id
        ///</summary>
        public long TaxInvoiceId { get; set; }
        ///<summary>
        ///订单号
        ///</summary>
        public string OrderNo { get; set; }
        ///<summary>
        ///订单类型
        ///</summary>
        public SitePublicEnum.OrderType OrderType { get; set; }
        ///<summary>
        ///付款方式
        ///</summary>
        public SitePublicEnum.OrderPayType PayType { get; set; }
        ///<summary>
        ///订单打印次数
        ///</summary>
        public int PrintNum { get; set; }
        ///<summary>
        ///订单完成后产生的积分
        ///</summary>
        public int ProduceIntegral { get; set; }
        ///<summary>
        ///产品字段冗余（例：A+B+C）
        ///</summary>
        public string ProductNames { get; set; }
        ///<summary>
        ///订单状态状态(参见订单状态参照表)
        ///</summary>
        public int Status { get; set; }
        ///<summary>
        ///总额
        ///</summary>
        public double TotalMoney { get; set; }
        ///<summary>
        ///总预付款
        ///</summary>
        public double TotalPrepaidAmount { get; set; }
        ///<summary>
        ///总重
        ///</summary>
        public double TotalWeight { get; set; }
        ///<summary>
        ///使用余额
        ///</summary>
        public double UseBanlance { get; set; }
        ///<summary>
        ///使用积分数
        ///</summary>
        public int UsedIntegral { get; set; }
        ///<summary>
        ///使用网络支付金额
        ///</summary>
        public double UseOnlineMoney { get; set; }
        /// <summary>
        /// 用户Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 用户
        /// </summary>
        public User User
        {
            // The User is loaded once per Order instance, on demand. Pay, CancelOrder and
            // SendOrderStatusMsg read balance, points, mobile, email and name through it.
            get
            {
                // A null field means the user has not been loaded yet. If User.Create returns null
                // for this id, the next read tries again.
                if (m_User == null)
                {
                    m_User = User.Create(UserId);
                }
                return m_User;
            }
        }

        /// <summary>
        /// 收货人名字
        /// </summary>
        public string Receiver { get; set; }

        /// <summary>
        /// Set to DateTime.Now by ChangeState when the new status is 5. Init falls back to the
        /// current time when the stored value does not parse.
        /// </summary>
        public DateTime ReceiveTime { get; set; }

        private DateTime _DateTime = DateTime.Now;

        /// <summary>
        /// 本订单所列产品
        /// </summary>
        public string AllProducts
        {
            // Builds a bracketed list of brace objects, one per order detail. Keys are unquoted
            // and string values are in double quotes; ToJSONString embeds the result unchanged.
            get
            {
                // Any non-empty cached value is returned as is. With no details, the result is
                // "[]", which is non-empty, so even an empty order is queried only once.
                if (string.IsNullOrEmpty(_AllProducts) == false)
                {
                    return _AllProducts;
                }
                string strExceptionMsg = string.Empty;
                // Fetches every detail of this order. The two empty strings and the zeros are
                // passed through to ChildrensByObject; any error text comes back in
                // strExceptionMsg and is not checked here.
                List<OrderDetail> orderDetails = OrderDetailCollection.Create(this).ChildrensByObject(string.Empty, string.Empty, 0, 0, out strExceptionMsg);
                StringBuilder tempBuilder = new StringBuilder();

                tempBuilder.Append("[");
                // Counter used only to tell the first element from the rest, so that commas go
                // between elements and never before the first.
                int i = 0;
                foreach (OrderDetail item in orderDetails)
                {
                    // Example with two details for products 7 and 9 on order 30: the output starts
                    // "[{Id:7,OrderId:30," and the second element starts ",{Id:9,OrderId:30,".
                    if (i == 0)
                    {
                        tempBuilder.Append("{Id:").Append(item.Product.ID).Append(",OrderId:").Append(item.OrderId);
                    }
                    else
                    {
                        tempBuilder.Append(",{Id:").Append(item.Product.ID).Append(",OrderId:").Append(item.OrderId);
                    }
                    // The alias, image URL and code are wrapped in double quotes and appended
                    // without escaping.
                    tempBuilder.Append(",AliaName:\"").Append(item.Product.AliaName).Append("\"");
                    tempBuilder.Append(",SmallImageUrl:\"").Append(item.Product.SmallImageUrl).Append("\"");
                    tempBuilder.Append(",ProductCode:\"").Append(item.Product.ProductCode).Append("\"");
                    // StoreQuantity is the product's current stock. OrderQuantity is the amount on
                    // this order line.
                    tempBuilder.Append(",StoreQuantity:").Append(item.Product.Quantity);
                    tempBuilder.Append(",OrderQuantity:").Append(item.Quantity);
                    // OrderPriceOrig is appended in the default string form of the PriceOrig
                    // value.
                    tempBuilder.Append(",OrderPriceOrig:").Append(item.PriceOrig);
                    tempBuilder.Append("}");
                    i++;
                }
                tempBuilder.Append("]");
                // Stored so that later reads, including the one inside ToJSONString, reuse this
                // text.
                _AllProducts = tempBuilder.ToString();
                return _AllProducts;
            }
        }
        /// <summary>
        /// 订单明细对象集合
        /// </summary>
        public OrderDetailCollection OrderDetail
        {
            // Created once per instance, until Dispose resets the field. SendGoods and Pay read
            // the detail rows through this property.
            get
            {
                // A null field is the only trigger for creation. The collection is tied to this
                // Order through Create(this).
                if (m_OrderDetailCollection == null)
                {
                    m_OrderDetailCollection = OrderDetailCollection.Create(this);
                }
                return m_OrderDetailCollection;
            }
        }
        /// <summary>
        /// 订单日志 对象集合 
        /// </summary>
        public OrderLogCollection OrderLog
        {
            // Lazily built log collection for this order. It stays null after Dispose until this
            // property is read again.
            get
            {
                if (m_OrderLogCollection == null)
                {
                    m_OrderLogCollection = OrderLogCollection.Create(this);
                }
                return m_OrderLogCollection;
            }
        }
        /// <summary>
        /// 订单状态 对象 
        /// </summary>
        public OrderStatus OrderStatus
        {
            // The status object comes from OrderStatus.StatusName applied to the Status value at
            // the first read.
            get
            {
                // Once set, the field is reused even if Status changes later on this instance.
                if (m_OrderStatus == null)
                {
                    m_OrderStatus = OrderStatus.StatusName(Status);
                }
                return m_OrderStatus;
            }
        }
        /// <summary>
        /// 物流公司 对象
        /// </summary>
        public CarriageCompany CarriageCompany
        {
            // A negative CarriageCompanyId means there is no company: ToJSONString checks the same
            // condition and writes empty name and URL fields.
            get
            {
                // Only negative ids are treated as absent. An id of 0 still reaches
                // CarriageCompany.Create.
                if (CarriageCompanyId < 0)
                {
                    return null;
                }
                // The company is created once and then reused. It is not reloaded if
                // CarriageCompanyId changes afterwards.
                if (m_CarriageCompany == null)
                {
                    m_CarriageCompany = CarriageCompany.Create(CarriageCompanyId);
                }
                return m_CarriageCompany;
            }
        }
        /// <summary>
        /// 订单打印方式
        /// </summary>
        public SitePublicEnum.DeviceDataType DeviceType { get; set; }
        /// <summary>
        /// 请查看活动名称
        /// </summary>
        public string CouponName { get; set; }
        /// <summary>
        /// Total quantity over all detail rows of this order, computed by the database on each
        /// read. Any exception gives 0.
        /// </summary>
        public int Quantity
        {
            get
            {
                // The OrderDetail getter creates the collection on demand, so this test only
                // returns 0 if Create returns null.
                if (this.OrderDetail == null)
                {
                    return 0;
                }
                try
                {
                    // Asks the detail collection to sum "Quantity" over rows matching OrderId
                    // equal to this ID, grouped by "OrderId". For this single order that yields at
                    // most one row.
                    List<Base.IService> ss = this.OrderDetail.Sum(new string[] { "Quantity" }, "  OrderId=" + this.ID, new string[] { "OrderId" });
                    if (ss == null && ss.Count <= 0)
                    {
                        return 0;
                    }
                    // Reads the summed value from the first result row as text and converts it to
                    // int, falling back to 0. Example: lines with quantities 2 and 3 give "5",
                    // which becomes 5.
                    return _Convert.StrToInt(ss[0].GetPropertyToString("Quantity"), 0);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
        #endregion

        #region 构造函数和析构函数
        /// <summary>
        /// 订单 构造函数
        /// </summary>
        protected Order()
            : this(-1)
        {
        }
        /// <summary>
        /// 订单 带参构造函数
        /// </summary>
        protected Order(long orderId)
        {
            // Every constructor sets TableName first; OpenFactory, Update and the Create overloads
            // in the base all work against this table.
            TableName = "F8_Orders";

            // Ids of 0 or below, and a factory that fails to open, both yield an object with ID
            // -1. Callers test ID < 1 to detect a missing order, as CancelOrder does for coupons.
            if (orderId <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }

            DataTable dt = null;

            try
            {
                // Reads only the QueryFields columns of the row whose Id equals orderId. Init then
                // indexes those same column names.
                dt = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + orderId, string.Empty, 0, 0);

            }
            catch (Exception ex)
            {
                // On a read error, the factory is closed with true and the exception is recorded.
                // ID is left untouched and Init is not run.
                CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                return;
            }
            // The factory is closed before the DataTable is examined, so Init runs with no open
            // factory.
            CloseFactory(false);
            // If no row matches the id, the result is the same as an invalid id: ID is set to -1
            // and no properties are filled.
            if (dt == null || dt.Rows.Count == 0)
            {
                ID = -1;
                if (dt != null)
                {
                    dt.Dispose();
                }

                return;
            }

            // Only the first row is used. A query on Id is expected to return at most one row.
            Init(dt.Rows[0]);

            dt.Dispose();
        }
        /// <summary>
        /// 订单 带参构造函数
        /// </summary>
        protected Order(DataRow rowInfo)
        {
            // The DataRow path does no database access. The row must carry every column that Init
            // reads, or the DataRow indexer throws.
            TableName = "F8_Orders";

            Init(rowInfo);
        }
        /// <summary>
        /// Copies each column into its property through the _Convert helpers, so a null or
        /// malformed value becomes the stated fallback instead of throwing. A null row leaves every
        /// property at its default.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            // A row whose Id does not parse gives ID 0. VerifyUpdate and ToJSONString then treat
            // the order as absent.
            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), 0);
            // The fallback is the current time formatted as "yyyy-MM-dd HH:mm:ss". An unparsable
            // DateTime therefore becomes the moment Init ran.
            DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ProductNames = rowInfo["ProductNames"].ToString();
            OrderNo = rowInfo["OrderNo"].ToString();
            OrderType = (SitePublicEnum.OrderType)(_Convert.StrToInt(rowInfo["OrderType"].ToString(), 0));
            ExchageOrderId = _Convert.StrToLong(rowInfo["ExchageOrderId"].ToString(), 0);
            // InvalidType and IsInvoice fall back to -1, while the other enum casts fall back to
            // 0.
            InvalidType = (SitePublicEnum.OrderInvalidType)_Convert.StrToInt(rowInfo["InvalidType"].ToString(), -1);
            IsInvoice = (SitePublicEnum.InvoicesType)_Convert.StrToInt(rowInfo["IsInvoice"].ToString(), -1);
            InvoiceTitle = rowInfo["InvoiceTitle"].ToString();
            TaxInvoiceId = _Convert.StrToLong(rowInfo["TaxInvoiceId"].ToString(), 0);
            PayType = (SitePublicEnum.OrderPayType)_Convert.StrToInt(rowInfo["PayType"].ToString(), 0);
            PrintNum = _Convert.StrToInt(rowInfo["PrintNum"].ToString(), 0);
            CarriageWayId = _Convert.StrToLong(rowInfo["CarriageWayId"].ToString(), 0);
            // A company id that does not parse becomes 0, not negative, so the CarriageCompany
            // getter still looks it up.
            CarriageCompanyId = _Convert.StrToLong(rowInfo["CarriageCompanyId"].ToString(), 0);
            CarriageCost = _Convert.StrToDouble(rowInfo["CarriageCost"].ToString(), 0.0);
            CarriageNo = rowInfo["CarriageNo"].ToString();
            CouponIDs = rowInfo["CouponIDs"].ToString();
            CouponToMoney = _Convert.StrToDouble(rowInfo["CouponToMoney"].ToString(), 0.0);
            GiftCouponIDs = rowInfo["GiftCouponIDs"].ToString();
            IntegralToMoney = _Convert.StrToDouble(rowInfo["IntegralToMoney"].ToString(), 0.0);
            ProduceIntegral = _Convert.StrToInt(rowInfo["ProduceIntegral"].ToString(), 0);
            DeliveryAddressId = _Convert.StrToLong(rowInfo["DeliveryAddressId"].ToString(), 0);
            DeliveryTime = rowInfo["DeliveryTime"].ToString();
            CountryId = _Convert.StrToInt(rowInfo["CountryId"].ToString(), 0);
            ProvinceId = _Convert.StrToInt(rowInfo["ProvinceId"].ToString(), 0);
            CityId = _Convert.StrToInt(rowInfo["CityId"].ToString(), 0);
            AreaId = _Convert.StrToInt(rowInfo["AreaId"].ToString(), 0);
            PostCode = rowInfo["PostCode"].ToString();
            Receiver = rowInfo["Receiver"].ToString();
            // ReceiveTime uses the same fallback as DateTime: when the column is empty or
            // unparsable, it becomes the time of loading.
            ReceiveTime = _Convert.StrToDateTime(rowInfo["ReceiveTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            Address = rowInfo["Address"].ToString();
            Telephone = rowInfo["Telephone"].ToString();
            Mobile = rowInfo["Mobile"].ToString();
            Email = rowInfo["Email"].ToString();
            Description = rowInfo["Description"].ToString();
            DepartmentId = _Convert.StrToLong(rowInfo["DepartmentId"].ToString(), 0);
            // Status drives every transition below. ChangeState and VerifyUpdate refuse to act
            // when it is -1, and ChangeState also refuses any lower value.
            Status = _Convert.StrToInt(rowInfo["Status"].ToString(), 0);
            TotalMoney = _Convert.StrToDouble(rowInfo["TotalMoney"].ToString(), 0.0);
            TotalPrepaidAmount = _Convert.StrToDouble(rowInfo["TotalPrepaidAmount"].ToString(), 0.0);
            TotalWeight = _Convert.StrToDouble(rowInfo["TotalWeight"].ToString(), 0.0);
            UseBanlance = _Convert.StrToDouble(rowInfo["UseBanlance"].ToString(), 0.0);
            UsedIntegral = _Convert.StrToInt(rowInfo["UsedIntegral"].ToString(), 0);
            UseOnlineMoney = _Convert.StrToDouble(rowInfo["UseOnlineMoney"].ToString(), 0.0);
            ActualTotalMoney = _Convert.StrToDouble(rowInfo["ActualTotalMoney"].ToString(), 0.0);
            // DeviceType falls back to 1. It is read from the row, but the field list in Update
            // does not include it.
            DeviceType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["DeviceType"].ToString(), 1);
        }
        /// <summary>
        /// 创建一个新对象
        /// </summary>
        public static Order Create()
        {
            // Returns an unsaved order with ID -1: the parameterless constructor chains to the id
            // constructor with -1, which returns before touching the database.
            return new Order();
        }
        /// <summary>
        /// 从对象池中构造一个 ORDER 对象
        /// </summary>
        public static Order Create(long id)
        {
            // Builds the order through Base.ServiceFactoryCreator, passing 10 along with the id.
            // That creator decides when to run the id constructor.
            return Base.ServiceFactoryCreator.Create<Order>(id, 10);
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        public static Order Create(DataRow rowInfo)
        {
            // Same creator, fed with a row, so no query is run for the order itself.
            return Base.ServiceFactoryCreator.Create<Order>(rowInfo, 10);
        }
        /// <summary>
        /// 检索多个对象
        /// </summary>
        public static List<Order> Create(long[] ids)
        {
            // Loads several orders in one call against F8_Orders using the shared QueryFields
            // list. The creator builds each Order from the returned rows.
            return Base.ServiceFactoryCreator.Create<Order, Order>("F8_Orders", ids, QueryFields);
        }
        //析构
        ~Order()
        {
            // The finalizer and Dispose share _Dispose, and the isDispose flag makes a second call
            // a no-op.
            _Dispose();
        }
        //释放
        public void Dispose()
        {
            _Dispose();
            // After an explicit Dispose the finalizer is not needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        //资源释放
        private void _Dispose()
        {
            // Only the two lazily built collections are released. User, OrderStatus,
            // CarriageCompany and _AllProducts keep their cached values.
            if (isDispose)
            {
                return;
            }
            m_OrderDetailCollection = null;
            m_OrderLogCollection = null;
            isDispose = true;
        }
        #endregion

        #region 订单状态
        /// <summary>
        /// A single lock object shared by every Order in the process. Pay takes it, so two Pay
        /// calls never run their database steps at the same time, even on different orders.
        /// </summary>
        private static object payLocked = new object();
        /// <summary>
        /// 修改订单状态
        /// </summary>
        public bool ChangeState(int newState, out string erMsg)
        {
            // With Status 3: a newState of 4 passes, while 3 or 2 fail with 20008. A negative
            // target such as -2 passes from any Status of 0 or more. A current Status of -1 or
            // below rejects every target.
            erMsg = string.Empty;
            //不能改为一个比当前状态低的状态
            if (Status <= -1 || (newState <= Status && newState >= 0))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20008);
                return false;
            }
            // Opened with true. Pay and CancelOrder open the factory themselves before calling
            // here, and every failure path below closes it with true.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The new status is assigned before Update, because Update writes the in-memory
                // properties. If Update then fails, Status keeps the new value on this instance.
                Status = newState;

                // Status 5 is the one the code pairs with ConfirmGoods. Stamping ReceiveTime here
                // makes the same Update write both values.
                if (newState == 5)
                {
                    ReceiveTime = DateTime.Now;
                }

                // Update runs VerifyUpdate first, so an order with ID <= 0 fails here and no log
                // entry is written.
                if (Update(out erMsg))
                {
                    // The log entry records UserId as the operator, this order's ID as the related
                    // id, the new status and its FontStatus text.
                    OrderLog orderLog = SolteVex.Site.Service.OrderLog.Create();
                    orderLog.OptionId = UserId;
                    orderLog.ReleationId = ID;
                    orderLog.Status = newState;
                    orderLog.DateTime = DateTime.Now;
                    // The log text comes straight from the static StatusName for newState, not
                    // from the cached OrderStatus property.
                    orderLog.OptionContent = OrderStatus.StatusName(newState).FontStatus;
                    orderLog = OrderLogCollection.Create(this).Add(orderLog, out erMsg);
                    // Add hands back the stored log. A null result, or an ID below 1, counts as a
                    // failed write and fails the whole change.
                    if (orderLog == null || orderLog.ID < 1)
                    {
                        CloseFactory(true);
                        erMsg = "订单日志记录写入失败";
                        SitePublicFunction.RecordMsg("OnlinePayedLogic,29:订单日志记录写入失败");
                        return false;
                    }
                }
                else
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            return true;
        }
        /// <summary>
        /// 订单状态改为 “取消”
        /// </summary>
        public bool CancelOrder(out string erMsg)
        {
            // Cancelling is allowed only from Status 1. Any other status fails with 20008 before
            // the factory is opened.
            erMsg = string.Empty;
            if (Status != 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20008);
                return false;
            }
            // ChangeState runs inside the same factory as the return of points and coupons, so a
            // failure in any later step rolls the -2 status and its log entry back.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            // ChangeState to -2 passes its own check here, because a negative target is accepted
            // whenever the current Status is 0 or more.
            if (!ChangeState(-2, out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            // Points go back to the user only when UsedIntegral is above zero.
            //退积分
            if (UsedIntegral > 0 && !User.ChangeIntegral(UsedIntegral, this, SitePublicEnum.OperType.取消订单, "取消订单退还使用的积分", out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            // Used and gift coupon ids are joined by a comma and split again with empty parts
            // removed. Example: CouponIDs "12,15" and an empty GiftCouponIDs give "12,15,", which
            // yields "12" and "15"; both empty gives no coupons at all.
            string[] strCouponsArray = (CouponIDs + "," + GiftCouponIDs).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strChId in strCouponsArray)
            {
                // Gift entries are "couponId-productId" (ShoppingCart), so the id is the part
                // before '-'. An id that does not parse becomes -1. Any coupon that comes back
                // with an ID below 1 stops the cancel with 50001.
                Coupon ch = Coupon.Create(_Convert.StrToLong(strChId.Split('-')[0], -1));
                // Create on an unknown id is expected to give ID below 1. A coupon id of -1 from a
                // failed parse ends the same way.
                if (ch.ID < 1)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(50001);
                    return false;//优惠券信息错误
                }
                // A coupon with neither a release mobile nor a release user id goes back to 已发放;
                // any coupon bound to a mobile or user goes back to 未使用.
                if (string.IsNullOrEmpty(ch.ReleaseMobile) && ch.ReleaseUserId < 1)
                {
                    ch.Status = SitePublicEnum.CouponStatus.已发放;
                }
                else
                {
                    ch.Status = SitePublicEnum.CouponStatus.未使用;
                }
                // Each coupon is saved one at a time. The first failed Update closes the factory
                // with true and stops the loop.
                if (!ch.Update(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            // The factory is closed with false only after the status, points and every coupon have
            // been handled.
            CloseFactory(false);

            // Runs after the factory is closed and its result is ignored. SendOrderStatusMsg picks
            // no template for status -2, so this call never queues a message.
            SendOrderStatusMsg(-2, out erMsg);
            return true;
        }
        /// <summary>
        /// 发货
        /// </summary>
        public bool SendGoods(out string erMsg)
        {
            // Stock is reduced here only for cash-on-delivery orders with option 11002 set; Pay
            // reduces stock in the other cases, but only when that same option is on.
            erMsg = string.Empty;
            if (PayType == SitePublicEnum.OrderPayType.货到付款 && Option.GetBoolean(11002))
            {
                //清库存
                List<OrderDetail> orderDetails = this.OrderDetail.ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
                // Each line lowers the product's Quantity and raises its SaleCount by the ordered
                // amount, then saves the product before the next line is handled.
                for (int i = 0; i < orderDetails.Count; i++)
                {
                    orderDetails[i].Product.Quantity -= orderDetails[i].Quantity;
                    orderDetails[i].Product.SaleCount += orderDetails[i].Quantity;
                    if (!orderDetails[i].Product.Update(out erMsg))
                    {
                        // On a failed save, lines i down to 0 get their in-memory Quantity and
                        // SaleCount restored. Example: if the second of three lines fails, the
                        // first two are restored and the third was never touched.
                        for (int j = i; j >= 0; j--)
                        {
                            orderDetails[j].Product.Quantity += orderDetails[j].Quantity;
                            orderDetails[j].Product.SaleCount -= orderDetails[j].Quantity;
                        }
                        // The cached order entry is dropped so the next load reads fresh data.
                        CacheData.Remove("Order." + ID);
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            // Status 4 is the target; ChangeState fails if the order is already at 4 or higher, or
            // is negative.
            if (ChangeState(4, out erMsg))
            {
                // The notice is sent only after a successful change, and its own result does not
                // affect the return value.
                SendOrderStatusMsg(4, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 确认收货
        /// </summary>
        public bool ConfirmGoods(out string erMsg)
        {
            erMsg = string.Empty;
            // ChangeState stamps ReceiveTime when the target is 5, so confirming receipt also
            // records the receipt time.
            if (ChangeState(5, out erMsg))
            {
                // Notices for status 5 use the 已完成 templates. Its failure does not change the true
                // result.
                SendOrderStatusMsg(5, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 订单作废
        /// </summary>
        public bool InvalidOrder(string description, out string erMsg)
        {
            erMsg = string.Empty;
            // Same transition as CancelOrder, but without the Status 1 check and without returning
            // points or coupons. The description argument is not used.
            if (ChangeState(-2, out erMsg))
            {
                // As in CancelOrder, status -2 has no template, so no notice is queued.
                SendOrderStatusMsg(-2, out erMsg);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 发送订单状态变更消息
        /// </summary>
        public bool SendOrderStatusMsg(int status, out string erMsg)
        {
            erMsg = string.Empty;
            // Three option flags decide which channels are active. With all three off, the method
            // returns true without reading any template.
            bool isSendMobile = Option.GetBoolean(11007);
            bool isSendEmail = Option.GetBoolean(11008);
            bool isSendLetter = Option.GetBoolean(11009);
            if (!isSendMobile && !isSendEmail && !isSendLetter)
            {
                return true;
            }
            string smsMsg = string.Empty;
            string emailMsg = string.Empty;
            string letterMsg = string.Empty;
            string strStatusName = string.Empty;
            // Fills the 【状态更改时间】 placeholder. A time of 14:05:09 on that day appears as HH时mm分ss秒
            // with those digits, for example "14时05分09秒".
            string date = DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
            // Only statuses 1 to 5 choose templates. Any other value, such as -2, leaves all three
            // messages empty, so nothing is sent and the method returns true.
            if (status == 1)
            {
                // For status 1, these three pay types use the same templates and name as status 3
                // (待发货). All other pay types get the 待付款 templates.
                if (PayType == SitePublicEnum.OrderPayType.货到付款
                    || PayType == SitePublicEnum.OrderPayType.来款结价
                    || PayType == SitePublicEnum.OrderPayType.来料结价)
                {
                    if (isSendMobile)
                    {
                        smsMsg = Option.GetString(11089);
                    }
                    if (isSendEmail)
                    {
                        emailMsg = Option.GetString(11093);
                    }
                    if (isSendLetter)
                    {
                        letterMsg = Option.GetString(11097);
                    }
                    strStatusName = "待发货";
                }
                else
                {
                    if (isSendMobile)
                    {
                        smsMsg = Option.GetString(11088);
                    }
                    if (isSendEmail)
                    {
                        emailMsg = Option.GetString(11092);
                    }
                    if (isSendLetter)
                    {
                        letterMsg = Option.GetString(11096);
                    }
                    strStatusName = "待付款";
                }
            }
            else if (status == 2)
            {
                // Status 2 has its own template set, named 已付款.
                if (isSendMobile)
                {
                    smsMsg = Option.GetString(11176);
                }
                if (isSendEmail)
                {
                    emailMsg = Option.GetString(11175);
                }
                if (isSendLetter)
                {
                    letterMsg = Option.GetString(11177);
                }
                strStatusName = "已付款";
            }
            else if (status == 3)
            {
                // Status 3 uses the same option keys as the status-1 branch for the three listed
                // pay types.
                if (isSendMobile)
                {
                    smsMsg = Option.GetString(11089);
                }
                if (isSendEmail)
                {
                    emailMsg = Option.GetString(11093);
                }
                if (isSendLetter)
                {
                    letterMsg = Option.GetString(11097);
                }
                strStatusName = "待发货";
            }
            else if (status == 4)
            {
                // Status 4 (set by SendGoods) uses the 待确认 templates.
                if (isSendMobile)
                {
                    smsMsg = Option.GetString(11090);
                }
                if (isSendEmail)
                {
                    emailMsg = Option.GetString(11094);
                }
                if (isSendLetter)
                {
                    letterMsg = Option.GetString(11098);
                }
                strStatusName = "待确认";

            }
            else if (status == 5)
            {
                // Status 5 (set by ConfirmGoods) uses the 已完成 templates.
                if (isSendMobile)
                {
                    smsMsg = Option.GetString(11091);
                }
                if (isSendEmail)
                {
                    emailMsg = Option.GetString(11095);
                }
                if (isSendLetter)
                {
                    letterMsg = Option.GetString(11099);
                }
                strStatusName = "已完成";
            }
            // An SMS is queued only when a template was found and either the order mobile or the
            // user's mobile is non-empty.
            if (!string.IsNullOrEmpty(smsMsg))
            {
                if (!string.IsNullOrEmpty(Mobile) || !string.IsNullOrEmpty(User.Mobile))
                {
                    // Five placeholders are replaced by literal text: member name, order number,
                    // status name, product names and the change time.
                    smsMsg = smsMsg.Replace("【会员名称】", User.Name)
                        .Replace("【订单编号】", OrderNo)
                        .Replace("【订单状态】", strStatusName)
                        .Replace("【商品名称】", ProductNames)
                        .Replace("【状态更改时间】", date);
                    //订单绑定的手机与用户账户中手机不同时发送订单信息消息
                    if (Mobile != User.Mobile)
                    {
                        if (status == 4 || status == 5)
                        {
                            // The queued payload is the phone number, "###", then the message
                            // text. The first queue failure returns false with 发送短信失败.
                            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, Mobile + "###" + smsMsg, "订单状态更改发送短信内容"))
                            {
                                erMsg = "发送短信失败";
                                return false;
                            }
                        }
                    }
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, User.Mobile + "###" + smsMsg, "订单状态更改发送短信内容"))
                    {
                        erMsg = "发送短信失败";
                        return false;
                    }
                }
            }
            // Email needs both a template and a user email. The address is put in front of the
            // text with "###" before the placeholders are replaced.
            if (!string.IsNullOrEmpty(emailMsg) && !string.IsNullOrEmpty(User.Email))
            {
                emailMsg = User.Email + "###" + emailMsg;
                emailMsg = emailMsg.Replace("【会员名称】", User.Name)
                        .Replace("【订单编号】", OrderNo)
                        .Replace("【订单状态】", strStatusName)
                        .Replace("【商品名称】", ProductNames)
                        .Replace("【状态更改时间】", date);
                // A failed enqueue returns false with 发送邮件失败 and skips the site letter.
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, emailMsg, "订单状态更改发送邮件内容"))
                {
                    erMsg = "发送邮件失败";
                    return false;
                }
            }

            // The letter template uses 【产品名称】 where the SMS and email templates use 【商品名称】 for
            // ProductNames.
            if (!string.IsNullOrEmpty(letterMsg))
            {
                letterMsg = letterMsg.Replace("【会员名称】", User.Name)
                        .Replace("【订单编号】", OrderNo)
                        .Replace("【订单状态】", strStatusName)
                        .Replace("【产品名称】", ProductNames)
                        .Replace("【状态更改时间】", date);

                // The text before the first "###" becomes the title and the text after it the
                // content. Element [1] is read without a check, so the template must contain
                // "###".
                string[] strLetterTitleAndContentArray = Regex.Split(letterMsg, "###");

                InnerLetter letter = InnerLetter.Create();
                letter.Title = strLetterTitleAndContentArray[0].ToString();
                letter.Content = strLetterTitleAndContentArray[1].ToString();
                letter.CreateTime = DateTime.Now;
                // Sent as a system letter from id 0 to this order's UserId in string form.
                letter.IsSystem = true;
                letter.From = 0;
                letter.To = UserId.ToString();

                // Add returns the stored letter. A null result is reported as 发送站内信失败.
                letter = InnerLetterCollection.Create().Add(letter, out erMsg);

                if (letter == null)
                {
                    erMsg = "发送站内信失败";
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// 付款
        /// </summary>
        public bool Pay(out string erMsg)
        {
            // The whole database part runs under the shared payLocked. The status notice is sent
            // after the lock is released.
            lock (payLocked)
            {
                if (!OpenFactory(true))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return false;
                }
                // With option 11002 on, stock is checked before any money moves, so a shortage
                // stops the payment with no balance change.
                bool isClearQuantity = Option.GetBoolean(11002);
                List<OrderDetail> orderDetails = new List<OrderDetail>();
                if (isClearQuantity)
                {

                    orderDetails = this.OrderDetail.ChildrensByObject(string.Empty, string.Empty, 0, 0, out erMsg);
                    for (int i = 0; i < orderDetails.Count; i++)
                    {
                        // Example: a product with Quantity 1 and an order line of 2 fails with
                        // 20028 and the product's AliaName.
                        if (orderDetails[i].Product.Quantity < orderDetails[i].Quantity)
                        {
                            CloseFactory(true);
                            erMsg = SitePublicFunction.BuildReturnMsg(20028, orderDetails[i].Product.AliaName);
                            return false;
                        }
                    }
                }
                //余额消费
                if (!User.ChangeBanlance(-ActualTotalMoney, 0, -1, this, string.Empty, -1, SitePublicEnum.OperType.购物消费, "关联订单号：" + OrderNo, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
                //修改订单状态
                if (!ChangeState(3, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                //清库存
                if (isClearQuantity)
                {
                    // Stock is reduced only after the balance and status steps succeed, using the
                    // detail list already loaded for the check.
                    for (int i = 0; i < orderDetails.Count; i++)
                    {
                        orderDetails[i].Product.Quantity -= orderDetails[i].Quantity;
                        orderDetails[i].Product.SaleCount += orderDetails[i].Quantity;
                        if (!orderDetails[i].Product.Update(out erMsg))
                        {
                            // The in-memory stock and sale counts of lines i down to 0 are put
                            // back before returning false, as in SendGoods.
                            for (int j = i; j >= 0; j--)
                            {
                                orderDetails[j].Product.Quantity += orderDetails[j].Quantity;
                                orderDetails[j].Product.SaleCount -= orderDetails[j].Quantity;
                            }
                            CacheData.Remove("Order." + ID);
                            CloseFactory(true);
                            return false;
                        }
                    }
                }
                CloseFactory(false);
            }
            // Notices go out after the lock is released; their result is ignored and Pay returns
            // true.
            SendOrderStatusMsg(3, out erMsg);
            return true;
        }
        #endregion

        #region public方法
        /// <summary>
        /// 更新
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // Fails with 20002 for an order that was never loaded (ID <= 0) or whose Status is -1.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Column names, in order. The value array below must list its values in the same order
            // and with the same count, because the two collections are paired by position.
            Shove.DatabaseFactory.Factory.FieldCollect fcUpdate = new Shove.DatabaseFactory.Factory.FieldCollect(
                    new string[]{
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

            // Dates are written through FormatDateTimeToString; the enums are passed as enum
            // values.
            Shove.DatabaseFactory.Factory.FieldValueCollect fvcUpate = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                       new object[] {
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
                                SitePublicFunction.FormatDateTimeToString(ReceiveTime),
								});

            // Passed by ref, so the base class can add further columns and values to both
            // collections before the write.
            AddExtendFieldCollect(ref fcUpdate, ref fvcUpate);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // Updates only the row whose Id equals ID, writing every listed column from the
                // current properties.
                Factory.Update(TableName, fcUpdate, fvcUpate, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The cache entry is dropped on both failure and success, so a cached copy never
                // outlives an attempted write.
                CacheData.Remove("Order." + ID);
                erMsg = ex.Message;
                //出错时记录日志
                SitePublicFunction.RecordError(ex);
                return false;
            }

            CloseFactory(false);
            CacheData.Remove("Order." + ID);
            return true;
        }
        /// <summary>
        /// 更新前进行合法性验证
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // Both conditions must be clear for Update to go ahead; a Status of -1 blocks saving.
            if (ID <= 0 || Status == -1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20002);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 添加前进行合法性验证
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // No checks are made before adding: every call returns true with an empty message.
            erMsg = string.Empty;
            return true;
        }
        /// <summary>
        /// JSON字符串表示
        /// </summary>
        public string ToJSONString()
        {
            // An order with no valid id serializes as a quoted empty string, "\"\"", not as an
            // object.
            if (ID <= 0)
            {
                return "\"\"";
            }
            StringBuilder tempBuilder = new StringBuilder();
            tempBuilder.Append("{Id:").Append(ID);
            tempBuilder.Append(",OrderNo:'").Append(OrderNo).Append("'");
            tempBuilder.Append(",Status:").Append(Status);
            // The status name is looked up from the current Status each time, not taken from the
            // cached OrderStatus property.
            tempBuilder.Append(",StatusName:'").Append(OrderStatus.StatusName(Status).FontStatus).Append("'");
            tempBuilder.Append(",OrderType:'").Append(OrderType).Append("'");
            tempBuilder.Append(",CarriageCompanyId:").Append(CarriageCompanyId);
            tempBuilder.Append(",PayType:'").Append(PayType).Append("'");
            tempBuilder.Append(",UseBanlance:").Append(UseBanlance);
            tempBuilder.Append(",UseOnlineMoney:").Append(UseOnlineMoney);
            tempBuilder.Append(",TotalMoney:").Append(TotalMoney);
            tempBuilder.Append(",ActualTotalMoney:").Append(ActualTotalMoney);
            // Both times are written as yyyy/MM/dd HH:mm:ss inside single quotes.
            tempBuilder.Append(",DateTime:'").Append(DateTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            tempBuilder.Append(",ReceiveTime:'").Append(ReceiveTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("'");
            tempBuilder.Append(",DeliveryTime:'").Append(DeliveryTime).Append("'");
            tempBuilder.Append(",CarriageCost:").Append(CarriageCost);
            tempBuilder.Append(",CarriageNo:'").Append(CarriageNo).Append("'");
            // Uses the same negative-id rule as the CarriageCompany property, so the company is
            // loaded only when the id is 0 or above.
            if (CarriageCompanyId < 0)
            {
                tempBuilder.Append(",CarriageCompName:''");
                tempBuilder.Append(",CompanyUrl:''");
            }
            else
            {
                tempBuilder.Append(",CarriageCompName:'").Append(CarriageCompany.Name).Append("'");
                tempBuilder.Append(",CompanyUrl:'").Append(CarriageCompany.CompanyUrl).Append("'");
            }

            tempBuilder.Append(",UsedIntegral:").Append(UsedIntegral);
            tempBuilder.Append(",IntegralToMoney:").Append(IntegralToMoney);
            tempBuilder.Append(",CouponIDs:'").Append(CouponIDs).Append("'");
            tempBuilder.Append(",CouponToMoney:").Append(CouponToMoney);
            tempBuilder.Append(",GiftCouponIDs:'").Append(GiftCouponIDs).Append("'");
            // Free-text fields go through HttpUtility.JavaScriptStringEncode before being put
            // inside single quotes; OrderNo, CarriageNo and the coupon strings are appended as
            // they are.
            tempBuilder.Append(",InvoiceTitle:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(InvoiceTitle)).Append("'");
            tempBuilder.Append(",Address:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Address)).Append("'");
            tempBuilder.Append(",Receiver:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Receiver)).Append("'");
            tempBuilder.Append(",Mobile:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Mobile)).Append("'");
            tempBuilder.Append(",Telephone:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Telephone)).Append("'");
            tempBuilder.Append(",PostCode:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(PostCode)).Append("'");
            tempBuilder.Append(",InvoiceTitle:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(InvoiceTitle)).Append("'");
            tempBuilder.Append(",Description:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Description)).Append("'");
            // AllProducts is appended without quotes as an array literal, and may trigger the
            // detail query if it has not been built yet.
            tempBuilder.Append(",AllProducts:").Append(AllProducts);
            tempBuilder.Append(" }");
            return tempBuilder.ToString();
        }
        #endregion

        #region 静态成员
        /// <summary>
        /// 订单的查询字段
        /// { "Id",//订单的ID
        /// "UserId",//下订单人的Id
        /// "DateTime",//下单时间
        /// "ProductNames",//产品字段冗余（例：A+B+C）
        /// "OrderNo",//订单号
        /// "OrderType",//订单类型
        /// "ExchageOrderId",//订单类型如果是换货订单，此属性为源订单Id
        /// "InvalidType",//作废类型
        /// "IsInvoice",//是否开发票
        /// "InvoiceTitle",//开发票抬头
        /// "TaxInvoiceId",//选择开发票的类型Id
        /// "PayType",//付款方式
        /// "PrintNum",//打印次数
        /// "CarriageWayId",//配送方式Id
        /// "CarriageCompanyId",//物流公司Id
        /// "CarriageCost",//配送费用
        /// "CarriageNo",//物流单号
        /// "CouponIDs",//使用的优惠活动Id串(以','分割)
        /// "CouponToMoney",//优惠掉的金额（优惠活动带来的优惠金额）
        /// "GiftCouponIDs",//订单生成后，奖励的优惠活动Id串(以','分割)
        /// "IntegralToMoney",//使用积分抵扣金额
        /// "ProduceIntegral",//订单完成后产生的积分
        /// 
        /// "DeliveryAddressId",//客户收获地址冗余
        /// "DeliveryTime",//配送时间
        /// "CountryId",//国家ID
        /// "ProvinceId",//省份ID
        /// "CityId",//城市ID
        /// "AreaId",//地区ID
        /// "PostCode",//邮编
        /// "Receiver",//收货人名字
        /// "ReceiveTime",//收货时间
        /// "Address",//地址
        /// "Telephone",//固定电话
        /// "Mobile",//手机
        /// "Email",//E-mail
        /// "Description",//描述
        /// "DepartmentId",//所属部门
        /// "Status",//订单状态
        /// "TotalMoney",//总金额
        /// "TotalPrepaidAmount",//总预付款
        /// "TotalWeight",//总重量
        /// "UseBanlance",//使用余额
        /// "UsedIntegral",//使用积分
        /// "UseOnlineMoney",//使用网络支付额
        /// "ActualTotalMoney",//实际付款
        /// "DeviceType"//订单打印方式
        /// }
        /// </summary>
        public static string[] QueryFields = new string[] { "Id",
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
                                "DeviceType"};
        #endregion
    }
}
