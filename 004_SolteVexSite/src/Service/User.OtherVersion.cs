/*
 * Represents a site member loaded from the user table, together with the account operations built
 * on it: login and logout through cookies, balance and points changes that leave ledger rows,
 * automatic group promotion, registration, and e-mail or SMS verification codes. Objects come from
 * the Create factories. These either read one row by id or wrap a given DataRow, then copy its
 * columns through Init; Update writes the same columns back by position. Current finds the
 * signed-in member once per request from cookies and caches it under "User.Current". Most instance
 * methods wrap their database work in OpenFactory and CloseFactory, passing true to CloseFactory
 * on each failure path and false on success. Related collections such as orders, coupons and
 * addresses are built lazily, kept in fields, and dropped by _Dispose.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;

using Shove;
using Shove._Security;

using SolteVex.Site.Business;
using SolteVex.Site.Cache;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 会员对象
    /// </summary>
    public class User : Base.Service, IDisposable
    {
        #region Properties...

        private DateTime _DateTime = DateTime.Now;
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Stays -1 when the object was not loaded from a row or when TypeId did not parse.
        /// </summary>
        private long _GroupId = -1;
        /// <summary>
        /// 会员组
        /// </summary>
        public long GroupId
        {
            get { return _GroupId; }
            set
            {
                // A real change raises _isChangedGroupId, so the next Update also rewrites
                // T_UserInUGroup; assigning the same value leaves the flag alone. Init also goes
                // through this setter, so a freshly loaded member whose TypeId is not -1 already
                // has the flag set.
                if (_GroupId != value)
                {
                    _isChangedGroupId = true;
                }

                _GroupId = value;
                // Clearing the cached group makes the UserGroup property reload the group for the
                // new id on its next read, which the promotion path depends on.
                m_UserGroup = null;
            }
        }

        /// <summary>
        /// Read-only from outside. Only Init and ChangeBanlance change it, and ChangeBanlance also
        /// writes a balance ledger row for each change.
        /// </summary>
        private double _Balance;
        /// <summary>
        /// 账户余额
        /// </summary>
        public double Balance
        {
            get { return _Balance; }
        }

        /// <summary>
        /// Backed by _Integral so that ChangeIntegral can adjust the raw field and restore it on
        /// failure; Update writes _Integral.
        /// </summary>
        private int _Integral;
        /// <summary>
        /// 积分
        /// </summary>
        public int Integral
        {
            get { return _Integral; }
            set { _Integral = value; }
        }

        /// <summary>
        /// 购物总额
        /// </summary>
        public double ShoppingSumMoney { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Telephone { get; set; }

        private string _Mobile = string.Empty;
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                // A changed number clears IsMobileValided, so a verified flag never carries over
                // to a new number.
                if (_Mobile != value)
                {
                    IsMobileValided = false;
                }

                _Mobile = value;
            }
        }

        /// <summary>
        /// 手机验证
        /// </summary>
        public bool IsMobileValided { get; set; }

        private string _Email = string.Empty;
        /// <summary>
        /// 邮件
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set
            {
                // A changed address clears IsEmailValided, the same rule as Mobile; ActiveEmail
                // depends on this order when it swaps in a new address.
                if (_Email != value)
                {
                    IsEmailValided = false;
                }

                _Email = value;
            }
        }

        /// <summary>
        /// 邮件验证
        /// </summary>
        public bool IsEmailValided { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public string Image { get; set; }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// RealityName
        /// </summary>
        public string RealityName { get; set; }

        /// <summary>
        /// 生日
        /// </summary>
        public DateTime BirthDay { get; set; }

        /// <summary>
        /// QQ
        /// </summary>
        public string QQ { get; set; }

        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 登陆密码
        /// </summary>
        private string _Password;

        public string Password
        {
            get { return _Password; }
            set
            {
                // Refuses null, empty or values shorter than six characters with message 10029
                // before any hashing; for example "abc12", five characters, throws.
                if (string.IsNullOrEmpty(value) || value.Length < 6)
                {
                    throw new Exception(SitePublicFunction.BuildReturnMsg(10029));
                }

                if (_Password == value)
                {
                    return;
                }

                // Only the MD5 of the value joined with SitePublicFunction.PublicKey is kept, so
                // the getter returns that hash and Login(string) compares against a hash built the
                // same way. Init fills _Password directly from the row, so the stored hash is not
                // hashed again.
                _Password = Encrypt.MD5(value + SitePublicFunction.PublicKey);
            }
        }

        /// <summary>
        /// 支付密码
        /// </summary>
        private string _PayPassword = string.Empty;
        public string PayPassword
        {
            get { return _PayPassword; }
            set
            {
                // Same length rule and message as Password.
                if (string.IsNullOrEmpty(value) || value.Length < 6)
                {
                    throw new Exception(SitePublicFunction.BuildReturnMsg(10029));
                }

                if (_PayPassword == value)
                {
                    return;
                }


                // Stored as the same MD5-plus-PublicKey hash as the login password; Init copies
                // the stored hash straight into _PayPassword.
                _PayPassword = Encrypt.MD5(value + SitePublicFunction.PublicKey);
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 是否登录
        /// </summary>
        public bool IsLogin { get; set; }

        /// <summary>
        /// Province, city and area ids all default to -1, and Init falls back to -1 when their
        /// columns do not parse.
        /// </summary>
        private int _ProvinceId = -1;
        /// <summary>
        /// ProvinceId
        /// </summary>
        public int ProvinceId
        {
            get { return _ProvinceId; }
            set { _ProvinceId = value; }
        }

        private int _CityId = -1;
        /// <summary>
        /// CityId
        /// </summary>
        public int CityId
        {
            get { return _CityId; }
            set { _CityId = value; }
        }

        private int _AreaId = -1;
        /// <summary>
        /// AreaId
        /// </summary>
        public int AreaId
        {
            get { return _AreaId; }
            set { _AreaId = value; }
        }

        //冻结资金
        public double _FreezeMoney;
        /// <summary>
        /// 冻结资金
        /// </summary>
        public double FreezeMoney
        {
            get { return _FreezeMoney; }
        }

        /// <summary>
        /// 自动升级
        /// </summary>
        public bool AutoLevelGroup { get; set; }

        /// <summary>
        /// 是否锁定
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// 最后一次登录IP
        /// </summary>
        public string LastLoginIp { get; set; }

        /// <summary>
        /// Defaults to the construction time. Only Init and the private Login change it, and Update
        /// writes it back.
        /// </summary>
        private DateTime _LastLoginTime = DateTime.Now;
        /// <summary>
        /// 上次登录时间
        /// </summary>
        public DateTime LastLoginTime
        {
            get { return _LastLoginTime; }
        }

        /// <summary>
        /// Raised by one in the private Login just before Update saves it.
        /// </summary>
        private int _LoginCount;
        /// <summary>
        /// 登录次数
        /// </summary>
        public int LoginCount
        {
            get { return _LoginCount; }
        }

        /// <summary>
        /// 结婚
        /// </summary>
        public bool IsMarry { get; set; } 
        
        /// <summary>
        /// 爱好
        /// </summary>
        public string Interest { get; set; }

        /// <summary>
        /// 注册来源
        /// </summary>
        public SitePublicEnum.DeviceDataType RegistFrom { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 用于表示用户登录时的QQ唯一标示Key，每接收一个用于唯一对应此用户
        /// </summary>
        public string QQKey { get; set; }

        /// <summary>
        /// 用于表示用户登录时的Sina唯一标示Key，每接收一个用于唯一对应此用户
        /// </summary>
        public string SinaKey { get; set; }

        /// <summary>
        /// 用户登录时的Alipay唯一标示Key，每接收一个用于唯一对应此用户
        /// </summary>
        public string AlipayKey { get; set; }
        
        #endregion

        #region Extended Properties...

        #region Set

        private UserGroup m_UserGroup;
        public UserGroup UserGroup
        {
            get
            {
                // A member without a positive ID gets null here. PromotionLevel and
                // UpgradeNextLevelNeed read .Next from this value directly, so they expect a
                // loaded member.
                if (ID < 1)
                {
                    return null;
                }

                // Built once from GroupId and then reused; both the GroupId setter and _Dispose
                // reset it to null.
                if (m_UserGroup == null)
                {
                    m_UserGroup = UserGroup.Create(GroupId);
                }

                return m_UserGroup;
            }
        }

        private ShoppingCart m_ShoppingCart;
        public ShoppingCart ShoppingCart
        {
            get
            {
                // Unlike most related collections there is no ID check here, so an anonymous
                // member still gets a cart. The private Login later calls ShoppingCart.Merge on
                // it.
                if (m_ShoppingCart == null)
                {
                    m_ShoppingCart = ShoppingCart.Create(this);
                }

                return m_ShoppingCart;
            }
        }

        private ProductBrowseRecord m_ProductBrowseRecord;
        public ProductBrowseRecord ProductBrowseRecord
        {
            get
            {
                // Also created without an ID check, once per member object.
                if (m_ProductBrowseRecord == null)
                {
                    m_ProductBrowseRecord = ProductBrowseRecord.Create(this);
                }

                return m_ProductBrowseRecord;
            }
        }

        private UserDeliveryAddressCollection m_UserDeliveryAddressCollection;
        public UserDeliveryAddressCollection UserDeliveryAddress
        {
            get
            {
                // This and the collection properties after it return null for a member without a
                // positive ID. Otherwise each creates its collection once for this member and
                // keeps it until _Dispose clears the field.
                if (ID < 1)
                {
                    return null;
                }

                if (m_UserDeliveryAddressCollection == null)
                {
                    m_UserDeliveryAddressCollection = UserDeliveryAddressCollection.Create(this);
                }

                return m_UserDeliveryAddressCollection;
            }
        }

        private OrderCollection m_OrderCollection;
        /// <summary>
        /// 会员订单集合,减少内存开支（购物车清理不用去获取会员订单）
        /// </summary>
        public OrderCollection Order
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_OrderCollection == null)
                {
                    m_OrderCollection = OrderCollection.Create(this);
                }

                return m_OrderCollection;
            }
        }

        private UserIntegralDetailCollection m_UserIntegralDetailCollection;
        public UserIntegralDetailCollection UserIntegralDetail
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_UserIntegralDetailCollection == null)
                {
                    m_UserIntegralDetailCollection = UserIntegralDetailCollection.Create(this);
                }

                return m_UserIntegralDetailCollection;
            }
        }

        private UserBalanceDetailCollection m_UserBalanceDetailCollection;
        public UserBalanceDetailCollection UserBalanceDetail
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_UserBalanceDetailCollection == null)
                {
                    m_UserBalanceDetailCollection = UserBalanceDetailCollection.Create(this);
                }

                return m_UserBalanceDetailCollection;
            }
        }

        private FavoriteCollection m_FavoriteCollection;
        public FavoriteCollection Favorite
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_FavoriteCollection == null)
                {
                    m_FavoriteCollection = FavoriteCollection.Create(this);
                }

                return m_FavoriteCollection;
            }
        }

        private InnerLetterCollection m_InnerLetterCollection;

        public InnerLetterCollection InnerLetter
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_InnerLetterCollection == null)
                {
                    m_InnerLetterCollection = InnerLetterCollection.Create(this);
                }

                return m_InnerLetterCollection;
            }
        }

        private CouponCollection m_MoneyCouponCollection;
        public CouponCollection MoneyCoupon
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_MoneyCouponCollection == null)
                {
                    // MoneyCoupon and GiftCoupon both use CouponCollection and differ only in the
                    // coupon type passed in; each keeps its own cached field.
                    m_MoneyCouponCollection = CouponCollection.Create(this, SitePublicEnum.CouponType.优惠券);
                }

                return m_MoneyCouponCollection;
            }
        }

        private CouponCollection m_GiftCouponCollection;
        public CouponCollection GiftCoupon
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_GiftCouponCollection == null)
                {
                    m_GiftCouponCollection = CouponCollection.Create(this, SitePublicEnum.CouponType.礼品卡);
                }

                return m_GiftCouponCollection;
            }
        }

        private CPSURLCollection m_CPSURLCollection;
        public CPSURLCollection CPS
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }

                if (m_CPSURLCollection == null)
                {
                    m_CPSURLCollection = CPSURLCollection.Create(this);
                }

                return m_CPSURLCollection;
            }
        }

        #endregion

        #endregion

        #region Construct

        /// <summary>
        /// Constructor
        /// </summary>
        protected User()
            : this(-1L)
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userId"></param>
        protected User(long userId)
        {
            // The unqualified TableID here is this class's static value, which is copied into the
            // base class member so that base operations address the user table.
            base.TableID = TableID;

            // A non-positive id gives an empty member: no query runs and every property keeps its
            // default. Create() relies on this through the -1 passed by the parameterless
            // constructor.
            if (userId <= 0)
            {
                return;
            }

            if (!OpenFactory(false))
            {
                return;
            }

            DataTable dt = null;

            try
            {
                // Reads only the QueryFields columns, filtered by Id. userId is a long, so
                // concatenating it into the filter cannot add quotes.
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + userId, string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                // A failed query closes the factory with true, logs the exception, and leaves the
                // member empty instead of throwing.
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }

            CloseFactory(false);

            // When no row matches, the member is also left empty; callers detect this by testing
            // ID < 1, as ActiveEmail does.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }

                return;
            }

            // Only the first returned row is copied into the object.
            Init(dt.Rows[0]);
            dt.Dispose();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rowInfo"></param>
        protected User(DataRow rowInfo)
        {
            // Wraps a row read elsewhere, for example by a collection query. The row must carry
            // every column Init reads, because the DataRow indexer throws for an unknown column
            // name.
            base.TableID = TableID;

            Init(rowInfo);
        }

        /// <summary>
        /// InitOptions
        /// </summary>
        /// <param name="rowInfo"></param>
        private void Init(DataRow rowInfo)
        {
            // A null row leaves every property at its default.
            if (rowInfo == null)
            {
                return;
            }

            // Every column is turned into a string and passed to a Shove._Convert helper with a
            // fallback. DBNull or unparsable values therefore become the fallback given (0, -1,
            // false or the current time) instead of throwing.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);

            DateTime = Shove._Convert.StrToDateTime(rowInfo["DateTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            Name = rowInfo["Name"].ToString();
            RealityName = rowInfo["RealityName"].ToString();
            // An unparsable birthday falls back to today's date, with no time part.
            BirthDay = Shove._Convert.StrToDateTime(rowInfo["BirthDay"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd"));
            QQ = rowInfo["QQ"].ToString();
            PostCode = rowInfo["PostCode"].ToString();
            Address = rowInfo["Address"].ToString();

            _Password = rowInfo["Password"].ToString();

            _PayPassword = rowInfo["PayPassword"].ToString();

            // TypeId holds the group id. It is assigned through the GroupId setter, which also
            // clears the cached group and may set _isChangedGroupId.
            GroupId = Shove._Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);
            _Balance = Shove._Convert.StrToDouble(rowInfo["Balance"].ToString(), 0);
            _Integral = Shove._Convert.StrToInt(rowInfo["Integral"].ToString(), 0);
            ShoppingSumMoney = Shove._Convert.StrToDouble(rowInfo["ShoppingSumMoney"].ToString(), 0);
            Telephone = rowInfo["Telephone"].ToString();
            // Mobile must be assigned before IsMobileValided, and Email before IsEmailValided,
            // because those setters reset the flags. Reversing either pair would always load the
            // flag as false.
            Mobile = rowInfo["Mobile"].ToString();
            IsMobileValided = Shove._Convert.StrToBool(rowInfo["IsMobileValided"].ToString(), false);
            Email = rowInfo["Email"].ToString();
            IsEmailValided = Shove._Convert.StrToBool(rowInfo["IsEmailValided"].ToString(), false);
            Image = rowInfo["Image"].ToString();
            Sex = rowInfo["Sex"].ToString();
            _FreezeMoney = Shove._Convert.StrToDouble(rowInfo["FreezeMoney"].ToString(), 0);
            AutoLevelGroup = Shove._Convert.StrToBool(rowInfo["AutoLevelGroup"].ToString(), false);
            // IsLocked comes from the isCanLogin column, and Update writes it back to that same
            // column.
            IsLocked = Shove._Convert.StrToBool(rowInfo["isCanLogin"].ToString(), false);
            LastLoginIp = rowInfo["LastLoginIp"].ToString();
            _LastLoginTime = Shove._Convert.StrToDateTime(rowInfo["LastLoginTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            _LoginCount = Shove._Convert.StrToInt(rowInfo["LoginCount"].ToString(), 0);

            // When RegistFrom does not parse, the 电脑站数据 device type is used.
            RegistFrom = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(rowInfo["RegistFrom"].ToString(), (int)SitePublicEnum.DeviceDataType.电脑站数据);

            QQKey = rowInfo["QQKey"].ToString();
            SinaKey = rowInfo["SinaKey"].ToString();
            AlipayKey = rowInfo["AlipayKey"].ToString();

            ProvinceId = Shove._Convert.StrToInt(rowInfo["ProvinceId"].ToString(), -1);
            CityId = Shove._Convert.StrToInt(rowInfo["CityId"].ToString(), -1);
            AreaId = Shove._Convert.StrToInt(rowInfo["AreaId"].ToString(), -1);

            CompanyName = rowInfo["CompanyName"].ToString();
            Interest = rowInfo["Interest"].ToString();
        }
        #endregion

        #region IDispose Members

        /// <summary>
        /// Create
        /// </summary>
        /// <returns></returns>
        public static User Create()
        {
            // The constructors are protected, so outside code builds members through these
            // factories. This one returns an empty member without touching the database.
            return new User();
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static User Create(long id)
        {
            // If a member is already cached for this request under "User.Current", that instance
            // is returned. Otherwise a new object is loaded by id, and this method does not add it
            // to the cache.
            User user = CacheRequest.Get<User>("User.Current");
            if ((user != null))
            {
                return user;
            }
            return new User(id);
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <param name="rowInfo"></param>
        /// <returns></returns>
        public static User Create(DataRow rowInfo)
        {
            // No query runs; Init copies the given row.
            return new User(rowInfo);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~User()
        {
            // The finalizer and Dispose share _Dispose, which only sets the cached related objects
            // to null.
            _Dispose();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            _Dispose();

            // After an explicit Dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        private void _Dispose()
        {
            // isDispose turns any repeated call into an immediate return.
            if (isDispose)
            {
                return;
            }

            if (m_UserGroup != null)
            {
                m_UserGroup = null;
            }

            if (m_ShoppingCart != null)
            {
                m_ShoppingCart = null;
            }

            if (m_OrderCollection != null)
            {
                m_OrderCollection = null;
            }

            if (m_FavoriteCollection != null)
            {
                m_FavoriteCollection = null;
            }

            if (m_UserBalanceDetailCollection != null)
            {
                m_UserBalanceDetailCollection = null;
            }

            if (m_UserDeliveryAddressCollection != null)
            {
                m_UserDeliveryAddressCollection = null;
            }

            if (m_UserIntegralDetailCollection != null)
            {
                m_UserIntegralDetailCollection = null;
            }

            if (m_MoneyCouponCollection != null)
            {
                m_MoneyCouponCollection = null;
            }

            if (m_GiftCouponCollection != null)
            {
                m_GiftCouponCollection = null;
            }

            if (m_CPSURLCollection != null)
            {
                m_CPSURLCollection = null;
            }

            if (m_ProductBrowseRecord != null)
            {
                m_ProductBrowseRecord = null;
            }

            if (m_InnerLetterCollection != null)
            {
                m_InnerLetterCollection = null;
            }

            isDispose = true;
        }

        #endregion

        #region Default Methods...

        #region Class Method...

        /// <summary>
        /// 改变用户余额
        /// </summary>
        /// <param name="changeBanlance">变更金额,增加传正数,扣除传负数</param>
        /// <param name="formalitiesFees">手续费</param>
        /// <param name="order">订单</param>
        /// <param name="relatedUserId">相关用户</param>
        /// <param name="operType">操作类型</param>
        /// <param name="description">备注描述</param>
        /// <param name="erMsg">回返错误信息</param>
        /// <returns></returns>
        public bool ChangeBanlance(double changeBanlance, double formalitiesFees, long userPaydDetailId, Order order, string payBank, long relatedUserId, SitePublicEnum.OperType operType, string description, out string erMsg)
        {
            // Applies changeBanlance to the in-memory balance, saves the whole member with Update,
            // tries PromotionLevel, then adds a UserBalanceDetail ledger row. All of this runs
            // between one OpenFactory(true) and one CloseFactory, with true passed on any failure.
            erMsg = string.Empty;
            // Only a negative ID is refused here; an ID of 0 is refused later by VerifyUpdate
            // inside Update.
            if (ID < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }

            // The balance may not drop below zero. With Balance 50, a change of -80 gives -30 and
            // fails with message 20024, while -50 leaves exactly 0 and passes. formalitiesFees is
            // only recorded in the ledger row, not subtracted.
            if ((changeBanlance + Balance) < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20024);
                return false;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            // The field changes before Update because Update writes _Balance. On the failure paths
            // below, the same amount is subtracted again to restore the in-memory value.
            _Balance = _Balance + changeBanlance;

            // A purchase adds the absolute amount to ShoppingSumMoney, so a -120 purchase raises
            // it by 120. That total is what PromotionLevel compares with the next group's shopping
            // threshold.
            if (SitePublicEnum.OperType.购物消费 == operType)
            {
                ShoppingSumMoney += (Math.Abs(changeBanlance));
            }

            //更新会员余额
            if (!Update(out erMsg))
            {
                //还原
                _Balance = _Balance - changeBanlance;
                CloseFactory(true);
                return false;
            }

            // Promotion runs after the balance is saved, and a failure here fails the whole
            // change.
            if (!PromotionLevel(out erMsg))
            {
                //还原
                _Balance = _Balance - changeBanlance;
                CloseFactory(true);
                return false;
            }

            UserBalanceDetail userBalanceDetail = SolteVex.Site.Service.UserBalanceDetail.Create();

            userBalanceDetail.DateTime = DateTime.Now;
            userBalanceDetail.FormalitiesFees = formalitiesFees;
            userBalanceDetail.Money = changeBanlance;
            userBalanceDetail.OperType = operType;
            // Order fields are filled only for an order with a positive ID; otherwise the ledger
            // row keeps the UserBalanceDetail defaults.
            if (order != null && order.ID > 0)
            {
                userBalanceDetail.OrderId = order.ID;
                userBalanceDetail.OrderType = order.OrderType;
            }
            userBalanceDetail.PayBank = payBank;
            userBalanceDetail.UserPayDetailId = userPaydDetailId;
            userBalanceDetail.RelatedUserId = relatedUserId;
            userBalanceDetail.UserId = ID;
            userBalanceDetail.Description = description;

            // Add returns null on failure, and erMsg then holds its message.
            userBalanceDetail = UserBalanceDetail.Add(userBalanceDetail, out erMsg);
            if (userBalanceDetail == null)
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 改变用户积分
        /// </summary>
        /// <param name="changeintegral">变更积分,增加传正数,扣除传负数</param>
        /// <param name="order">订单</param>
        /// <param name="operType">操作类型</param>
        /// <param name="description">备注描述</param>
        /// <param name="erMsg">回返错误信息</param>
        /// <returns></returns>
        public bool ChangeIntegral(int changeintegral, Order order, SitePublicEnum.OperType operType, string description, out string erMsg)
        {
            // Follows the same sequence as ChangeBanlance, but for points: refuse a negative
            // result, adjust _Integral, Update, PromotionLevel, then add a UserIntegralDetail row.
            // There is no ID check of its own; VerifyUpdate inside Update refuses members without
            // a positive ID.
            erMsg = string.Empty;
            // With Integral 30, a change of -40 gives -10 and fails with message 20021.
            if (changeintegral + Integral < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(20021);
                return false;
            }

            // When the factory does not open, false is returned with erMsg still empty.
            if (!OpenFactory(true))
            {
                return false;
            }

            _Integral = _Integral + changeintegral;

            //更新会员积分
            if (!Update(out erMsg))
            {
                //还原
                _Integral = _Integral - changeintegral;
                CloseFactory(true);
                return false;
            }

            if (!PromotionLevel(out erMsg))
            {
                //还原
                _Integral = _Integral - changeintegral;
                CloseFactory(true);
                return false;
            }

            UserIntegralDetail integralDetail = SolteVex.Site.Service.UserIntegralDetail.Create();
            integralDetail.DateTime = DateTime.Now;
            integralDetail.Integral = changeintegral;
            integralDetail.OperType =operType;
            integralDetail.UserId = ID;
            // The caller's IP is read from HttpContext.Current, so this method needs a live HTTP
            // request.
            integralDetail.OperIp = HttpContext.Current.Request.UserHostAddress;
            // Unlike ChangeBanlance, any non-null order is linked here, whatever its ID.
            if (order != null)
            {
                integralDetail.OrderId = order.ID;
                integralDetail.OrderType = order.OrderType;
            }
            integralDetail.Description = description;

            integralDetail = UserIntegralDetail.Add(integralDetail, out erMsg);
            if (integralDetail == null)
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        #endregion

        #region Static Method...

        /// <summary>
        /// 获取当前登录的会员
        /// </summary>
        /// <returns></returns>
        public static User Current()
        {
            // The member is resolved once per request. The first call builds it and caches it
            // under "User.Current"; later calls return that same instance.
            User user = CacheRequest.Get<User>("User.Current");
            if ((user != null))
            {
                return user;
            }

            // The _current cookie holds "id,time" as written by the private Login. Fewer than two
            // comma parts, or a non-positive id, yields an empty anonymous member that is not
            // cached.
            string[] paras = SitePublicFunction.GetCookieParas("_current").Split(',');
            if (paras.Length < 2)
            {
                return User.Create();
            }

            long id = Shove._Convert.StrToLong(paras[0], -1);
            if (id <= 0)
            {
                return User.Create();
            }

            user = User.Create(id);

            // The member is cached before IsLogin is worked out. Because the cache holds this same
            // instance, the flag set next is visible to later callers in the request.
            CacheRequest.Set("User.Current", user);

            // The member counts as logged in only when the first comma part of the CheckedId
            // cookie parses to this member's ID. A missing or unparsable value becomes -1.
            user.IsLogin = Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId", true).Split(',')[0], -1) == user.ID;

            if (user.IsLogin)
            {
                // When the ExpiresMinutes cookie holds a positive number, the CheckedId expiry is
                // pushed forward by that many minutes on each request that resolves a logged-in
                // member.
                int expiresMinutes = Shove._Convert.StrToInt(SitePublicFunction.GetCookieParas("ExpiresMinutes"), 0);
                if (expiresMinutes > 0)
                {
                    SitePublicFunction.SetCookieExpires(SitePublicValue.CookieDomain, "CheckedId", expiresMinutes);
                }

                // When the RepeatLogin cookie parses as true, each resolution also refreshes the
                // T_UserStatus row; any error message from that is ignored.
                if (Shove._Convert.StrToBool(SitePublicFunction.GetCookieParas("RepeatLogin"), false))
                {
                    string erMsg = string.Empty;
                    user.RefreshLastActive(out erMsg);
                }
            }

            return user;
        }

        /// <summary>
        /// CheckLogin
        /// </summary>
        /// <param name="loginUrl"></param>
        /// <param name="isAutoReturnCurrentPage"></param>
        public static void CheckLogin(string loginUrl, bool isAutoReturnCurrentPage)
        {
            // Uses Current and so shares the request cache. For a visitor who is not logged in,
            // the page is redirected: either to loginUrl with the current URL URL-encoded as
            // ReturnUrl, or to loginUrl alone. A one-argument Response.Redirect ends the response.
            if (!Current().IsLogin)
            {
                //需要登录
                if (isAutoReturnCurrentPage)
                {
                    //生成登录Url
                    HttpContext.Current.Response.Redirect(
                        SitePublicFunction.MergeUrlParas(loginUrl, false, new string[] { "ReturnUrl" }, HttpUtility.UrlEncode(HttpContext.Current.Request.Url.ToString()))
                    );
                }
                else
                {
                    HttpContext.Current.Response.Redirect(loginUrl);
                }
            }
        }

        /// <summary>
        /// 刷新最后活动时间
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool RefreshLastActive(out string erMsg)
        {
            // Upserts the member's row in T_UserStatus. It first updates IsOnline,
            // LastActivityTime and LastActivityIp by UserId, and inserts a new row only when the
            // update affected no rows.
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                return false;
            }

            FieldCollect fields = new FieldCollect(new string[] { "IsOnline", "LastActivityTime", "LastActivityIp" });
            FieldValueCollect values = new FieldValueCollect(new object[] { true, SitePublicFunction.FormatDateTimeToString(DateTime.Now), HttpContext.Current.Request.UserHostAddress });

            try
            {
                long result = Factory.Update("T_UserStatus", fields, values, "UserId=" + ID);
                if (result == 0)
                {
                    // For the insert, UserId is appended to both collections at the same position,
                    // so the column list and value list still line up.
                    fields.Add("UserId");
                    values.Add(ID);

                    result = Factory.Insert("T_UserStatus", fields, values);
                }
            }
            catch (Exception e)
            {
                // On failure erMsg takes the exception text and the error is logged; Current
                // ignores this result.
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);
            return true;
        }

        #endregion

        #region OtherProperty

        /// <summary>
        /// 登录
        /// </summary>
        private bool Login(out string erMsg)
        {
            // The shared final step of both public logins, run after the caller has authenticated
            // the member. It refuses missing or locked members, syncs the login through APISync,
            // updates login statistics, merges the cart, logs the event, and writes the session
            // cookies.
            erMsg = string.Empty;

            if (ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }

            // A locked member, as loaded from isCanLogin, is refused with message 10024.
            if (IsLocked)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10024);
                return false;
            }

            if (!OpenFactory(true))
            {
                return false;
            }

            // The external sync is handed this object's Factory. If it fails, the login stops
            // before any local state has changed.
            if (!new SolteVex.Site.Business.APISync.User(Factory, true).UserLogin(ID,HttpContext.Current.Request.UserHostAddress, out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            // Login time, IP and count change only in memory here; Update then saves them
            // together.
            this._LastLoginTime = DateTime.Now;
            this.LastLoginIp = HttpContext.Current.Request.UserHostAddress;
            this._LoginCount++;

            if (!Update(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            // IsLogin is set before ShoppingCart.Merge runs and is reset if the merge fails, so a
            // failed merge leaves the member logged out.
            IsLogin = true;

            if (!ShoppingCart.Merge(out erMsg))
            {
                IsLogin = false;
                CloseFactory(true);
                return false;
            }

            // A failed log insert is only recorded; the login still succeeds.
            try
            {
                Factory.Insert("T_UsersLog",
                    new FieldCollect(new string[] { "UserId", "DateTime", "From", "Type" }),
                    new FieldValueCollect(new object[] { ID, SitePublicFunction.FormatDateTimeToString(DateTime.Now), CachePage.FromDevice, (int)SitePublicEnum.UserLoginState.登录 })
                );
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
            }

            // The factory is closed before the cookies are written, and cookies are written only
            // after every database step above has succeeded.
            CloseFactory(false);

             #region SaveIntoCookie
             System.Threading.Thread.Sleep(100);


            // The _current cookie stores the id and the time; Current reads the id back from its
            // first comma part.
            SitePublicFunction.SaveCookieParas(
                SitePublicValue.CookieDomain,
                "_current",
                ID + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"),
                true, //全部写入userid+CheckedId
                true,  //是http--仅在http请求中有效，原理是不允许客户端脚本操纵
                24 * 60 * 30//30d * 24h * 60m = 43200
            );

            // CheckedId stores the id left-padded with zeros to a random width below 15, followed
            // by the time. Current compares its first comma part with the member id to decide
            // IsLogin.
            SitePublicFunction.SaveCookieParas(
                    SitePublicValue.CookieDomain,
                    "CheckedId",
                    ID.ToString().PadLeft(new Random(DateTime.Now.Millisecond).Next(15), '0') + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"),
                    true, //全部写入userid+CheckedId
                    true  //是http--仅在http请求中有效，原理是不允许客户端脚本操纵
                );

            #endregion
            return true;
        }

        public bool Login(string password, out string erMsg)
        {
            erMsg = string.Empty;

            // If the request already has a logged-in member, this returns true at once without
            // checking the password given.
            User user = User.Current();
            if (user.ID > 0 && user.IsLogin)
            {
                return true;
            }

            // An empty password is refused with message 10031 before any hashing.
            if (string.IsNullOrEmpty(password))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10031);
                return false;
            }

            // The typed password is hashed the same way as in the Password setter (MD5 of the text
            // plus PublicKey) and compared with the stored hash, ignoring case.
            if (!Password.Equals(Encrypt.MD5(password + SitePublicFunction.PublicKey), StringComparison.InvariantCultureIgnoreCase))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10025);
                return false;
            }

            if (!Login(out erMsg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 跨区域登录:登录无需密码即可登录指定区的帐号(搭配主站已登录用户AccessKey使用)
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool LoginFromOther(out string erMsg)
        {
            // Signs this member in without a password when the request carries an access key from
            // ThirdPartyLogin.Login.GetAccessKey. It returns true at once if a member is already
            // logged in.
            erMsg = string.Empty;

            User user = User.Current();
            if (user.ID > 0 && user.IsLogin)
            {
                return true;
            }

            string accessKey = ThirdPartyLogin.Login.GetAccessKey();
            if (string.IsNullOrEmpty(accessKey))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10032);
                return false;
            }

            string[] accessKeys = null;
            try
            {
                // The key is decrypted with SitePublicFunction.PublicKey and split on '_'. A
                // decrypt error, a missing key, or a result without exactly three parts is
                // reported as message 10032.
                accessKeys = Shove._Security.Encrypt.DecryptSES(accessKey, SitePublicFunction.PublicKey, "utf-8").Split('_');
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
                erMsg = SitePublicFunction.BuildReturnMsg(10032);
                return false;
            }

            if (accessKeys.Length != 3)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10032);
                return false;
            }

            // The third part is a timestamp that must be no older than one hour: a key stamped 20
            // minutes ago passes and one stamped 90 minutes ago fails with message 10033. An
            // unparsable timestamp falls back to thirty days ago and so is rejected.
            if (Shove._Convert.StrToDateTime(accessKeys[2], DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss")) < DateTime.Now.AddHours(-1))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10033);
                return false;
            }

            if (!Login(out erMsg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 登出
        /// </summary>
        public bool Logout()
        {
            // Reads the session id from the CheckedId cookie, tells APISync about the logout,
            // refreshes the status row, deletes CheckedId and logs the event. _current is left in
            // place, so Current still finds the member but with IsLogin false.
            string erMsg = string.Empty;

            // An absent or unparsable cookie gives -1.
            long checkedId = Shove._Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId").Split(',')[0], -1);

            #region 用户会员登录状态化

            if (!OpenFactory(false))
            {
                return false;
            }
            if (!new SolteVex.Site.Business.APISync.User().UserLogout(checkedId, HttpContext.Current.Request.UserHostAddress, out erMsg))
            {
                return false;
            }

            // Without a valid CheckedId there is no session to end, so the status refresh and
            // cookie removal are skipped; the logout is still logged.
            if (checkedId != -1)
            {
                RefreshLastActive(out erMsg);
                SitePublicFunction.DelCookie("CheckedId");
            }

            #endregion

            #region  日志记录
            // A failed log insert is only recorded and does not change the result.
            try
            {
                Factory.Insert("T_UsersLog",
                    new FieldCollect(new string[] { "UserId", "DateTime", "From", "Type" }),
                    new FieldValueCollect(new object[] { ID, SitePublicFunction.FormatDateTimeToString(DateTime.Now), CachePage.FromDevice, (int)SitePublicEnum.UserLoginState.退出 })
                );
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
            }

            #endregion

            CloseFactory(false);
            return true;
        }

        /// <summary>
        /// 升级
        /// </summary>
        public bool PromotionLevel(out string erMsg)
        {
            // Moves the member up at most one group per call, and only when AutoLevelGroup is on
            // and a next group exists. Both "nothing to do" cases return true.
            erMsg = string.Empty;

            //禁止自动升级
            if (!AutoLevelGroup)
            {
                return true;
            }

            // Reads the next group through the cached UserGroup, which is non-null only for a
            // member with a positive ID.
            UserGroup newGroup = this.UserGroup.Next;
            //已经是最高级了
            if (newGroup == null)
            {
                return true;
            }

            // A threshold of zero or less turns that criterion off. Example: the next group has
            // ShoppingMoney 1000 and Integral 0. A member with ShoppingSumMoney 1200 is promoted;
            // one with 900 is not, because the points criterion is off.
            bool result = true;
            //满足升级条件
            if ((newGroup.ShoppingMoney > 0 && this.ShoppingSumMoney >= newGroup.ShoppingMoney) || (newGroup.Integral > 0 && this.Integral >= newGroup.Integral))
            {
                // Setting GroupId flags the group change and clears the cached UserGroup, so this
                // Update also rewrites T_UserInUGroup.
                this.GroupId = newGroup.ID;
                if (!Update(out erMsg))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// 注册
        /// </summary>
        public User Register(string registerFrom, out string erMsg)
        {
            // Saves this unsaved member through UserCollection.Add. For the saved copy it then
            // applies a cps referral, queues welcome SMS and e-mail, and donates registration
            // coupons.
            erMsg = string.Empty;

            User user = UserCollection.Create().Add(this, out erMsg);
            if (user == null)
            {
                return null;
            }

            // Add can return an object without a positive id; that case is reported as message
            // 10007.
            if (user.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10007);
                return null;
            }

            //CPS
            if (HttpContext.Current.Request["cps"] != null)
            {
                // A cps query parameter links the new member to a referral URL through
                // CPSURLCollection.Use. Its error only overwrites erMsg, and registration still
                // succeeds.
                string cps = HttpUtility.UrlDecode(HttpContext.Current.Request["cps"].ToString());

                CPSURLCollection cpsCollection = CPSURLCollection.Create(this);
                cpsCollection.Use(user.ID, registerFrom, cps, out erMsg);
            }

            #region 注册成功发送短信邮件
            string actionMsg = string.Empty;
            //短信
            if (Option.GetBoolean(11084))
            {
                // The SMS is sent only when its switch option is on and both the template and the
                // member's mobile are non-empty; the e-mail block below follows the same pattern.
                string sms = Option.GetString(11086);
                if (!string.IsNullOrEmpty(sms) && !string.IsNullOrEmpty(this.Mobile))
                {
                    // Queued messages use the form "recipient###text". In the template, 【会员名称】
                    // becomes the member name and 【注册时间】 the current time.
                    actionMsg = this.Mobile + "###" + sms.Replace("【会员名称】", user.Name).Replace("【注册时间】", DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                    SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, actionMsg, "会员注册成功发送短信内容");
                }
            }

            //邮件
            if (Option.GetBoolean(11085))
            {
                string email = Option.GetString(11087);
                if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(user.Email))
                {
                    actionMsg = user.Email + "###" + email.Replace("【会员名称】", user.Name).Replace("【注册时间】", DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                    SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, actionMsg, "会员注册成功发送邮件内容");
                }
            }
            #endregion

            //发放优惠券
            CouponCollection.Create(SitePublicEnum.CouponType.优惠券).DonateByRegiste(user, out erMsg);

            // Coupon and cps errors only leave text in erMsg. A non-null return means the member
            // was saved, even when erMsg is not empty.
            return user;
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            // Writes every mapped property back to the member's row, then rewrites the group link
            // when GroupId has changed.
            erMsg = string.Empty;

            // VerifyUpdate refuses members without a positive ID.
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // Field names here and values in the next array are matched by position, so a new
            // column must be added at the same index in both lists.
            FieldCollect fields = new FieldCollect(new string[] {
                "Name",
                "RealityName",
                "BirthDay",
                "QQ",
                "PostCode",
                "Password",
                "Address",
                "AutoLevelGroup",
                "Balance",
                "DateTime",
                "Email",
                "IsEmailValided",
                "FreezeMoney",
                "Image",
                "Integral",
                "isCanLogin",
                "LastLoginIp",
                "LastLoginTime",
                "LoginCount",
                "Telephone",
                "Mobile",
                "IsMobileValided",
                "Sex",
                "TypeId",
                "ShoppingSumMoney",
                "PayPassword",
                "QQKey",
                "SinaKey",
                "AlipayKey",
                "ProvinceId",
                "CityId",
                "AreaId",
                "CompanyName",
                "Interest"});
            // The password entries are the stored hashes, so exactly what Init read is written
            // back. RegistFrom is read by Init but not written here.
            FieldValueCollect values = new FieldValueCollect(new object[] {
                Name,
                RealityName,
                SitePublicFunction.FormatDateTimeToString(BirthDay),
                QQ,
                PostCode,
                _Password,
                Address,
                AutoLevelGroup,
                _Balance,
                SitePublicFunction.FormatDateTimeToString(DateTime),
                Email,
                IsEmailValided,
                _FreezeMoney,
                Image,
                _Integral,
                IsLocked,
                LastLoginIp,
                _LastLoginTime,
                _LoginCount,
                Telephone,
                Mobile,
                IsMobileValided,
                Sex,
                GroupId,
                ShoppingSumMoney,
                PayPassword,
                QQKey,
                SinaKey,
                AlipayKey,
                ProvinceId,
                CityId,
                AreaId,
                CompanyName,
                Interest
            });
            // AddExtendFieldCollect receives both collections by ref, so it can extend them
            // together before the write.
            AddExtendFieldCollect(ref fields, ref values);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                Factory.Update(TableName, fields, values, "Id=" + ID);

                //修改用户等级
                if (_isChangedGroupId)
                {
                    // The membership table is touched only when GroupId changed since the last
                    // successful Update.
                    Factory.Update("T_UserInUGroup", new FieldCollect(new string[] { "GroupId" }), new FieldValueCollect(new object[] { GroupId }), "UserId=" + ID);
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);

                // On failure the per-request cached current member is cleared, so the next Current
                // call reloads it from the database instead of reusing the unsaved values.
                CacheRequest.Set("User.Current", null);

                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            // The flag is cleared only after a successful write, so after a failed Update the
            // group change is tried again next time.
            _isChangedGroupId = false;

            return true;
        }

        /// <summary>
        /// 访问权限
        /// </summary>
        /// <param name="page"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool VisiteRight(string page, out string erMsg)
        {
            // Queries T_PowerList with the page name escaped by EscapeSql. Failure to open the
            // factory or an exception from the query returns false; an exception's text goes into
            // erMsg and is logged.
            erMsg = string.Empty;

            if (!OpenFactory(false))
            {
                return false;
            }

            DataTable dt = null;

            try
            {
                dt = Factory.Open("T_PowerList", null, "GroupId=" + ID + " and PowerName='" + EscapeSql(page) + "'", string.Empty, 0, 0);
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            if (dt == null || dt.Rows.Count <= 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }

                return true;
            }
            dt.Dispose();

            return true;
        }

        #endregion

        #region Verify...

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Checks before insertion that a name is present, and that Name, plus any non-empty
            // Email or Mobile, is not already used by a row. Each case has its own message: 10013
            // for no name, then 10003, 10004 and 10005 for the three clashes in order.
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10013);
                return false;
            }

            if (!OpenFactory(false))
            {
                return false;
            }

            DataTable dt = null;

            try
            {
                // Values are embedded in the filter with single quotes doubled by EscapeSql, so
                // O'Neil is searched as 'O''Neil'.
                dt = Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), "[Name]='" + EscapeSql(Name) + "'", string.Empty, 0, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each clash closes the factory with true before returning false.
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(10003);
                    dt.Dispose();
                    return false;
                }

                if (!string.IsNullOrEmpty(Email))
                {
                    dt = Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), "[Email]='" + EscapeSql(Email) + "'", string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10004);
                        dt.Dispose();
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(Mobile))
                {
                    dt = Factory.Open(TableName, new FieldCollect(new string[] { "Id" }), "[Mobile]='" + EscapeSql(Mobile) + "'", string.Empty, 0, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(10005);
                        dt.Dispose();
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                CloseFactory(true);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }

            CloseFactory(false);

            if (dt != null)
            {
                dt.Dispose();
            }
            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // The gate for Update: a member with ID 0 or below cannot be written.
            if (this.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            return true;
        }

        #endregion

        #region Tools

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal; null
            // passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成安全随机下标
        /// </summary>
        private static int NextSecureIndex(int maxValue)
        {
            // Draws four bytes from the cryptographic generator, reads them as an unsigned 32-bit
            // number, and reduces it modulo maxValue, giving 0 to maxValue - 1. With the
            // 62-character code book, a draw of 125 gives 125 % 62 = 1. maxValue must be positive,
            // because zero would divide by zero.
            byte[] buffer = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }

            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxValue);
        }

        /// <summary>
        /// 发送验证口令--邮箱验证
        /// </summary>
        /// <param name="erMsg"></param>
        /// <param name="code"></param>
        /// <param name="type"></param>
        /// <param name="email">发送对象--邮箱账户(type:1使用，其余使用登录用户账号替代)</param>
        /// <returns></returns>
        public static bool SendEmailCode(string email, int type, out string code, out string erMsg)
        {
            // Checks the target e-mail according to type, builds a six-character code, and queues
            // an e-mail containing it. The code is handed back through the out parameter; this
            // method does not store it.
            erMsg = string.Empty;
            code = string.Empty;
            string title = string.Empty;
            string content = string.Empty;
            string actionMsg = string.Empty;

            // Type 1 needs no login. The address must belong to some member, whose name fills
            // 【会员名称】. The template comes from an option, with a built-in "title###body" default.
            if (type == 1)
            {
                List<User> users = UserCollection.Create().ChildrensByObject("Email='" + EscapeSql(email) + "'", string.Empty, 0, 0, out erMsg);
                if (users == null || users.Count < 1)
                {
                    erMsg = "您输入的邮箱不存在，请核对后再输入";
                    return false;
                }

                content = Option.GetString(11201);
                if (string.IsNullOrEmpty(content))
                {
                    title = "邮箱找回密码";
                    content = title + "###验证码为：【验证码】";
                }
                content = content.Replace("【会员名称】", users[0].Name);
            }
            else
            {
                // Every other type requires a logged-in current member.
                User user = User.Current();
                if (!user.IsLogin)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10011);
                    return false;
                }
                if (type == 0)
                {                   
                    DataTable dt = UserCollection.Create().ChildrensByTable("Email='" + EscapeSql(email) + "'", string.Empty, 0, 0, out erMsg);
                    // Type 0 stops only when more than one row already has the address.
                    if (dt != null && dt.Rows.Count > 1)
                    {
                        erMsg = "邮箱号已经存在";
                        if (dt != null)
                        {
                            dt = null;
                        }
                        return false;
                    }
                    dt = null;
                    title = "";
                }
                else if (type == 2)
                {
                    // Type 2 accepts only the member's own bound address, compared
                    // case-sensitively.
                    if (!user.Email.Equals(email))
                    {
                        erMsg = "该邮箱账号不是会员绑定邮箱账号";
                        return false;
                    }
                    title = "邮箱校验";
                    content = title + "###验证码为：【验证码】";
                }
                else if (type == 3)
                {
                    title = "设置支付密码";
                    content = title + "###验证码为：【验证码】";
                }
                else
                {
                    // Any type other than 0 to 3 is refused with "无效的参数".
                    erMsg = "无效的参数";
                    return false;
                }
            }

            //生成验证码
            string codeBook = "0123456789asdfghjklqwertyuiopzxcvbnmASDFGHJKLQWERTYUIOPZXCVBNM";
            // Six draws from the 62-character code book give a code of digits and mixed-case
            // letters, each index coming from NextSecureIndex.
            int length =6;
            for (int i = 0; i < length; i++)
            {
                int random_select = NextSecureIndex(codeBook.Length);
                code += codeBook[random_select];
            }

            //开始发送邮件
            string nowTime = DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");

            // The queued text is "email###content" with 【日期】 and 【验证码】 filled in. content may
            // itself already hold "###" between its title and body.
            actionMsg = email + "###" + content.Replace("【日期】", nowTime).Replace("【验证码】", code);
            // AddThread queues the message as a send-e-mail command; a false return fails the
            // method.
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, actionMsg, "发送到邮箱的验证码内容"))
            {
                erMsg = "发送邮箱验证码失败";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 发送验证口令-手机验证
        /// </summary>
        /// <param name="mobile">发送对象--手机账户(type:1使用，其余使用登录用户账号替代)</param>
        /// <param name="erMsg"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool SendMobileCode(string mobile, int type, out string code, out string erMsg)
        {
            // Same flow as SendEmailCode but for SMS. It adds type 4 for sign-up, which needs no
            // login, and its default templates separate title and code with a comma rather than
            // "###".
            erMsg = string.Empty;
            code = string.Empty;

            string title = string.Empty;
            string content = string.Empty;
            string actionMsg = string.Empty;
            if (type == 1)
            {
                List<User> users = UserCollection.Create().ChildrensByObject("Mobile='" + EscapeSql(mobile) + "'", string.Empty, 0, 0, out erMsg);
                if (users == null || users.Count < 1)
                {
                    erMsg = "您输入的手机号码不存在，请核对后再输入";
                    return false;
                }

                content = Option.GetString(11200);
                if (string.IsNullOrEmpty(content))
                {
                    title = "手机找回密码";
                    content = title + "," + "验证码为：【验证码】";
                }
                content = content.Replace("【会员名称】", users[0].Name);
            }
            else if (type == 4)
            {
                // Type 4 is the reverse of type 1: it fails when any member already has the
                // number.
                List<User> users = UserCollection.Create().ChildrensByObject("Mobile='" + EscapeSql(mobile) + "'", string.Empty, 0, 0, out erMsg);
                if (users != null && users.Count > 0)
                {
                    erMsg = "该手机号已被注册";
                    return false;
                }

                title = "注册新用户";
                content = title + "," + "验证码为：【验证码】";
            }
            else
            {
                User user = User.Current();

                if (!user.IsLogin)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(10011);
                    return false;
                }

                if (type == 0)
                {
                    List<User> users = UserCollection.Create().ChildrensByObject("Mobile='" + EscapeSql(mobile) + "'", string.Empty, 0, 0, out erMsg);
                    // Type 0 lets the current member reuse their own number and refuses it only
                    // when the first match belongs to someone else.
                    if (users != null && users.Count > 0 && users[0].ID != user.ID)
                    {
                        erMsg = "手机号已经存在";
                        return false;
                    }

                    content = Option.GetString(11198);
                    if (string.IsNullOrEmpty(content))
                    {
                        title = "激活手机";
                        content = title + "," + "验证码为：【验证码】";
                    }
                    content = content.Replace("【会员名称】", user.Name);
                }
                else if (type == 2)
                {
                    // Type 2 accepts only the member's bound number, compared case-sensitively.
                    if (!user.Mobile.Equals(mobile))
                    {
                        erMsg = "该手机号不是会员绑定手机号";
                        return false;
                    }
                    title = "手机校验";
                    content = title + "," + "验证码为：【验证码】";
                }
                else if (type == 3)
                {
                    title = "设置支付密码";
                    content = title + "," + "验证码为：【验证码】";
                }
                else
                {
                    erMsg = "无效的参数";
                    return false;
                }
            }

            //生成验证码
            string codeBook = "0123456789asdfghjklqwertyuiopzxcvbnmASDFGHJKLQWERTYUIOPZXCVBNM";
            int length = 6;
            for (int i = 0; i < length; i++)
            {
                int random_select = NextSecureIndex(codeBook.Length);
                code += codeBook[random_select];
            }            

            string nowTime = DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");

            // The SMS command text is "mobile###content" with the date and code filled in.
            actionMsg = mobile + "###" + content.Replace("【日期】", nowTime).Replace("【验证码】", code);
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, actionMsg, "发送短信通知"))
            {
                erMsg = "发送短信通知失败";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 发送验证口令--邮箱验证
        /// </summary>
        /// <param name="url"></param>
        /// <param name="email">验证邮箱</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool SendEmailActiveURL(string url, string email, out string erMsg)
        {
            // Builds an encrypted activation token for the current member, adds it to url as the
            // active query parameter, and queues an e-mail from a template; ActiveEmail decodes
            // the same token. An empty template or a visitor who is not logged in fails first.
            erMsg = string.Empty;
            string sendMailTemplate = Option.GetString(11199);
            if (string.IsNullOrEmpty(sendMailTemplate))
            {
                erMsg = "激活连接为空！";
                return false;
            }

            User user = User.Current();
            if (!user.IsLogin)
            {
                erMsg = "会员未登陆";
                return false;
            }

            string verifyTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The token is "userId,time,email" encrypted with PublicKey; ActiveEmail splits it on
            // commas in this order.
            string verifyCode = string.Format("{0},{1},{2}", user.ID, verifyTime, email);
            string sendActiveCode = Shove._Security.Encrypt.EncryptSES(verifyCode, SitePublicFunction.PublicKey, "utf-8");

            url = (url.StartsWith("http://") || url.StartsWith("https://")) ? url : "http://" + url;

            // The encrypted text is URL-encoded before it is appended, so characters that are
            // special in a query string survive.
            string supportActiveCode = HttpUtility.UrlEncode(sendActiveCode);
            url = SitePublicFunction.MergeUrlParas(url, false, new string[] { "active" }, supportActiveCode);

            url = "<a href=\"" + url + "\" target=\"_blank\">" + url + "</a>";

            //构建发送邮件内容
            string[] templates = System.Text.RegularExpressions.Regex.Split(sendMailTemplate, "###");
            string title = string.Empty;
            string content = string.Empty;

            // The template must contain "title###content". Without "###" there is no templates[1],
            // and indexing it throws.
            title = templates[0];
            content = templates[1];
            // 【会员名称】 takes the real name, 【日期】 the token time, and 【链接地址】 the HTML link built
            // above.
            string specObject = content.Replace("【会员名称】", user.RealityName).Replace("【日期】", verifyTime).Replace("【链接地址】", url);

            //生成待发送的消息
            string actionMsg = email + "###" + title + "###" + "激活邮箱链接信息为：" + specObject;

            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, actionMsg,"发送激活链接到邮箱"))
            {
                erMsg = "发送激活链接到邮箱失败";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证邮箱激活地址
        /// </summary>
        /// <param name="verifyOverTime">有效时间，单位小时</param>
        /// <param name="alreadyActiveUrl">已经激活，转向URL</param>
        /// <param name="activeFailedUrl">激活失败，转向URL</param>
        /// <param name="overTimeUrl">已经过了有限活期的URL</param>
        /// <returns></returns>
        public static bool ActiveEmail(int verifyOverTime, string alreadyActiveUrl, string activeFailedUrl, string overTimeUrl)
        {
            // Handles the activation request built by SendEmailActiveURL: read the active
            // parameter, decrypt it, check the member and the token's age, then mark the e-mail as
            // verified. A request without the parameter returns true at once.
            string accessKeys = HttpContext.Current.Request["active"] == null ? string.Empty : HttpContext.Current.Request["active"].ToString();

            if (string.IsNullOrEmpty(accessKeys))
            {
                return true;
            }

            // If the value still contains "%2", it is URL-decoded once more before decryption.
            if (accessKeys.Contains("%2"))
            {
                accessKeys = HttpUtility.UrlDecode(accessKeys);
            }

            try
            {
                accessKeys = Shove._Security.Encrypt.DecryptSES(accessKeys, SitePublicFunction.PublicKey, "UTF-8");
            }
            catch
            {
                // A decryption error is reported through SysError as "无效的参数" and returns false.
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }

            // The parts are user id, timestamp and e-mail, in the order SendEmailActiveURL wrote
            // them; empty parts are dropped.
            string[] keys = accessKeys.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);  //用户编号，时间戳，邮箱号;
            long userId = -1;
            DateTime oldVerifyTime = DateTime.Now;
            string email = string.Empty;
            if (keys.Length > 3)
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }
            else  
            {
                // An id that does not parse becomes -1; a timestamp that does not parse falls back
                // to the current time.
                userId = Shove._Convert.StrToLong(keys[0], -1);
                oldVerifyTime= Shove._Convert.StrToDateTime(keys[1], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                email = keys[2];
            }

            User user = User.Create(userId);
            if (user.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无会员信息"));
                return false;
            }

            // An already verified member is redirected to alreadyActiveUrl when one is given, and
            // false is returned in either case.
            if (user.IsEmailValided)
            {
                //已经激活
                if (!string.IsNullOrEmpty(alreadyActiveUrl))
                {
                    HttpContext.Current.Response.Redirect(alreadyActiveUrl); 
                }

                return false;
            }

            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime nowVerifyTime = Shove._Convert.StrToDateTime(time, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            TimeSpan t1 = new TimeSpan(oldVerifyTime.Ticks);     
            TimeSpan t2 = new TimeSpan(nowVerifyTime.Ticks);          
            // The age is the absolute difference between the token time and now, both at
            // whole-second precision. With verifyOverTime 24 the limit is 1440 minutes, so a token
            // issued 25 hours earlier (1500 minutes) goes to overTimeUrl.
            TimeSpan t3 = t1.Subtract(t2).Duration();

            if (t3.TotalMinutes > (verifyOverTime * 60))
            {
                HttpContext.Current.Response.Redirect(overTimeUrl); //过时的激活链接,不能激活!
                return false;
            }            

            string erMsg = string.Empty;
            // The address from the token replaces the stored one. Assigning a different Email
            // clears IsEmailValided, which is why the flag is set to true only afterwards.
            if (user.Email != email)
            {
                user.Email = email;
            }
            user.IsEmailValided = true;
            if (!user.Update(out erMsg))
            {
                HttpContext.Current.Response.Redirect(activeFailedUrl); //激活失败!
                return false;
            }

            return true;
        }   

        /// <summary>
        /// 升级将达金额
        /// </summary>
        /// <returns>
        /// 积分会员升级 返回还需要多少积分变成下一个会员
        /// 购物总量会员升级 返回还需要购物总量为多少变成下一个会员
        /// </returns>
        public double UpgradeNextLevelNeed(int type)
        {
            // Type 1 returns how much more shopping total the next group needs, floored at zero:
            // with ShoppingMoney 1000, ShoppingSumMoney 700 gives 300 and 1200 gives 0. Type 2
            // throws, any other type returns 0, and a member already in the top group also gets 0.
            double need = 0;

            UserGroup newGroup = this.UserGroup.Next;
            //已经是最高级了
            if (newGroup == null)
            {
                return 0;
            }

            if (type == 1)
            {
                need = newGroup.ShoppingMoney - this.ShoppingSumMoney;
            }
            else if (type == 2)
            {
                throw new Exception("此逻辑还未完善");
            }

            if (need < 0)
            {
                need = 0;
            }

            return need;
        }

        /// <summary>
        /// 后台管理员给用户账户手动充钱，并生成相应的记录
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="money"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual bool ArtificiallyCZ(long userId, double money, out string erMsg)
        {
            // Credits money to this member as a manual top-up (手工充值) through ChangeBanlance, then
            // records a successful UserPayDetail with no fees. Both steps run inside one
            // OpenFactory(true), and the factory is closed with true if either fails.
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            //改变用户余额
            bool isChangeBanlance = this.ChangeBanlance(money, 0, -1, null, string.Empty, userId, SitePublicEnum.OperType.手工充值, "会员手工充值", out erMsg);
            // ChangeBanlance's own message is replaced by a fixed text.
            if (!isChangeBanlance)
            {
                this.CloseFactory(true);
                erMsg = "用户账户余用户账户明细写入失败额更新失败!";
                return false;
            }

            //写入充值明细表
            UserPayDetail userPayDetail = UserPayDetail.Create();
            userPayDetail.UserId = userId;
            userPayDetail.PayType = "PayByHand";
            userPayDetail.Money = money;
            userPayDetail.FormalitiesFees = 0;
            // With fees fixed at 0, RealMoney equals Money; crediting 100 records 100 for both.
            userPayDetail.RealMoney = money;
            userPayDetail.Status = (int)SitePublicEnum.UserPayDetailStatus.成功;
            userPayDetail.DateTime = DateTime.Now;
            userPayDetail.Description = "手工充值";
            if (!userPayDetail.Add(out erMsg))
            {
                erMsg = "用户账户充值明细写入失败!";
                this.CloseFactory(true);
                return false;
            }

            this.CloseFactory(false);
            return true;
        }

        #endregion

        #region Set/Get Method...

        public override void SetProperty(string fieldName, object value)
        {
            // The database column is TypeId while the property is GroupId, so generic property
            // access by column name is sent to GroupId, matching Init and Update.
            if (fieldName == "TypeId")
            {
                fieldName = "GroupId";
            }

            base.SetProperty(fieldName, value);
        }

        public override object GetProperty(string fieldName)
        {
            // Same TypeId to GroupId mapping for reads.
            if (fieldName == "TypeId")
            {
                fieldName = "GroupId";
            }

            return base.GetProperty(fieldName);
        }

        #endregion

        #endregion

        #region Static Properties...

        /// <summary>
        /// Set by the GroupId setter and cleared by a successful Update; tells Update whether
        /// T_UserInUGroup must be rewritten.
        /// </summary>
        private bool _isChangedGroupId = false;
        /// <summary>
        /// Copied into the base class by every constructor.
        /// </summary>
        public static long TableID = 20;
        /// <summary>
        /// The columns read by the id constructor. They must include every column Init reads,
        /// because Init indexes the row by name and a missing column throws.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id",
            "DateTime",
            "Name",
            "RealityName",
            "BirthDay",
            "QQ",
            "PostCode",
            "Password",
            "Address",
            "PayPassword",
            "Balance",
            "Integral",
            "Telephone",
            "Mobile",
            "IsMobileValided",
            "Email",
            "IsEmailValided",
            "Image",
            "Sex",
            "FreezeMoney",
            "AutoLevelGroup",
            "isCanLogin",
            "LastLoginIp",
            "LastLoginTime",
            "LoginCount",
            "TypeId",
            "ShoppingSumMoney",
            "RegistFrom",
            "QQKey",
            "SinaKey",
            "AlipayKey",
            "ProvinceId",
            "CityId",
            "AreaId",
            "CompanyName",
            "Interest"
        };

        #endregion
    }
}
