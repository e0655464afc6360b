/*
 * Models one site member, loaded from a single row of the user table. It also carries the account
 * actions that change that row. The constructors read the row through the inherited factory, and
 * Init copies its columns into properties; Update writes the same columns back. Balance and
 * integral changes alter the in-memory value, save it with Update, try a group promotion, then add
 * a detail record. Current rebuilds the signed-in user from cookies once per request and caches it
 * under "User.Current", which Create(long) and Update also use. Login writes the _current and
 * CheckedId cookies that Current reads. The Send*Code and activation methods queue
 * "recipient###text" messages on SitePublicThread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using System.Threading;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// ID, TableName, Factory, OpenFactory, CloseFactory, AddExtendFieldCollect and the property
    /// accessors are not declared in this class. Methods here pair each successful OpenFactory with
    /// CloseFactory(false) after success and CloseFactory(true) after a failure.
    /// </summary>
    public class User : SolteVex.Site.Service.Base.Service, IDisposable
    {
        #region 属性

        /// <summary>
        /// When false, PromotionLevel returns true without looking at the next group, so the user
        /// never changes group automatically.
        /// </summary>
        public bool AutoLevelGroup { get; set; }

        /// <summary>
        /// Assigned only in Init and ChangeBanlance, so every balance change after loading goes
        /// through ChangeBanlance and gets a UserBalanceDetail record.
        /// </summary>
        private double _Balance;
        public double Balance
        {
            get { return _Balance; }
        }

        /// <summary>
        /// Loaded from the DateTime column, falling back to the current time when the value can't
        /// be parsed, and written back by Update.
        /// </summary>
        public DateTime DateTime { get; set; }

        private DateTime _DateTime = DateTime.Now;

        /// <summary>
        /// Loaded from FreezeMoney in Init and written back by Update; nothing else in this class
        /// changes it.
        /// </summary>
        public double _FreezeMoney;
        public double FreezeMoney
        {
            get { return _FreezeMoney; }
        }

        /// <summary>
        /// Set by the GroupId setter when the value really changes, and cleared only after a
        /// successful Update. Init assigns GroupId starting from -1, so a loaded user whose TypeId
        /// isn't -1 starts with the flag set, and its first Update also rewrites T_UserInUGroup.
        /// </summary>
        private bool _isChangedGroupId;
        private long _GroupId = -1;
        private UserGroup m_UserGroup;

        public long GroupId
        {
            get
            {
                return _GroupId;
            }
            set
            {
                if (_GroupId != value)
                {
                    _isChangedGroupId = true;
                }
                _GroupId = value;
                // Dropping the cached group on every assignment makes the UserGroup getter rebuild
                // it from the new id on the next read.
                m_UserGroup = null;
            }
        }

        public string Image { get; set; }

        /// <summary>
        /// Assigned only in Init and ChangeIntegral, so integral changes after loading always
        /// produce a UserIntegralDetail record.
        /// </summary>
        private int _Integral;
        public int Integral
        {
            get
            {
                return _Integral;
            }
        }

        /// <summary>
        /// Login refuses with 帐户已锁定 while this is true; Update saves it back to the row.
        /// </summary>
        public bool IsLocked { get; set; }

        public string LastLoginIp { get; set; }

        /// <summary>
        /// Starts at construction time and is replaced by Init from the row, then by Login with the
        /// current time.
        /// </summary>
        private DateTime _LastLoginTime = DateTime.Now;
        public DateTime LastLoginTime
        {
            get { return _LastLoginTime; }
        }

        private int _LoginCount;
        public int LoginCount
        {
            get { return _LoginCount; }
        }

        public string Email
        {
            get { return _Email; }
            set
            {
                // Any real change to the address clears IsEmailValided. Init sets Email before
                // IsEmailValided, so the stored flag survives loading, and ActiveEmail must set
                // the address before setting the flag.
                if (_Email != value)
                {
                    IsEmailValided = false;
                }
                _Email = value;
            }
        }

        public bool IsEmailValided { get; set; }

        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                // Same rule as Email: a new number clears IsMobileValided, so callers set the
                // number first and the flag after it.
                if (_Mobile != value)
                {
                    IsMobileValided = false;
                }
                _Mobile = value;
            }
        }

        public bool IsMobileValided { get; set; }

        public string Telephone { get; set; }

        public string Name { get; set; }

        public string RealityName { get; set; }

        public DateTime BirthDay { get; set; }

        private string _Password;
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                // Null, empty or values shorter than 6 characters throw with the 密码不能为空 message
                // instead of being stored.
                if (string.IsNullOrEmpty(value) || value.Length < 6)
                {
                    throw (new Exception(SitePublicFunction.BuildReturnMsg(ReturnTypes.密码不能为空, new string[0])));
                }
                // The incoming text is compared with the stored hash. Assigning the getter's own
                // value back therefore leaves it alone rather than hashing a hash.
                if (_Password == value)
                {
                    return;
                }
                // Stores the MD5 of the value followed by SitePublicFunction.PublicKey.
                // Login(string) hashes the typed password the same way and compares ignoring case.
                _Password = Shove._Security.Encrypt.MD5(value + SitePublicFunction.PublicKey);
            }
        }

        public string PayPassword
        {
            get
            {
                return _PayPassword;
            }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length < 6)
                {
                    throw (new Exception(SitePublicFunction.BuildReturnMsg(ReturnTypes.密码不能为空, new string[0])));
                }
                // Unlike Password, there is no equal-value check, so every assignment hashes the
                // given text, even a value copied from this getter.
                _PayPassword = Shove._Security.Encrypt.MD5(value + SitePublicFunction.PublicKey);
            }
        }

        public string QQ { get; set; }

        public string PostCode { get; set; }

        public string Address { get; set; }

        public string Sex { get; set; }

        /// <summary>
        /// Returns null for a user not tied to a row (ID below 1). Otherwise it builds the group
        /// from GroupId once and keeps it until GroupId is assigned again or the object is
        /// disposed.
        /// </summary>
        public UserGroup UserGroup
        {
            get
            {
                if (ID < 1)
                {
                    return null;
                }
                if (m_UserGroup == null)
                {
                    m_UserGroup = UserGroup.Create(this.GroupId);
                }
                return m_UserGroup;
            }
        }

        private ShoppingCart m_ShoppingCart;
        /// <summary>
        /// Unlike the collections below, there is no ID check here, so a visitor who isn't signed
        /// in still gets a cart; Login later calls its Merge.
        /// </summary>
        public ShoppingCart ShoppingCart
        {
            get
            {
                if (m_ShoppingCart == null)
                {
                    m_ShoppingCart = ShoppingCart.Create(this);
                }
                return m_ShoppingCart;
            }
        }

        private ProductBrowseRecord m_ProductBrowseRecord;
        /// <summary>
        /// Also built without an ID check, so browsing can be recorded before the user has a row.
        /// </summary>
        public ProductBrowseRecord ProductBrowseRecord
        {
            get
            {
                if (m_ProductBrowseRecord == null)
                {
                    m_ProductBrowseRecord = ProductBrowseRecord.Create(this);
                }
                return m_ProductBrowseRecord;
            }
        }

        private UserDeliveryAddressCollection m_UserDeliveryAddressCollection;
        /// <summary>
        /// Each related collection follows the same pattern. It is null while ID is below 1, built
        /// on first read from this user, and then reused until _Dispose clears it.
        /// </summary>
        public UserDeliveryAddressCollection UserDeliveryAddress
        {
            get
            {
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
        /// <summary>
        /// MoneyCoupon and GiftCoupon share CouponCollection and differ only in the CouponType
        /// passed: 优惠券 here, 礼品卡 below.
        /// </summary>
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

        /// <summary>
        /// Not stored in the table. Current sets it by matching the CheckedId cookie against ID,
        /// and Login sets it true after a successful save.
        /// </summary>
        public bool IsLogin
        {
            get;
            set;
        }

        /// <summary>
        /// Increased by ChangeBanlance for 购物消费 operations and compared with the next group's
        /// ShoppingMoney in PromotionLevel and UpgradeNextLevelNeed.
        /// </summary>
        public double ShoppingSumMoney { get; set; }

        public string QQKey { get; set; }
        public string SinaKey { get; set; }
        public string AlipayKey { get; set; }

        private string _Email = string.Empty;
        private string _Mobile = string.Empty;
        private string _PayPassword = string.Empty;

        public int ProvinceId
        {
            get { return _ProvinceId; }
            set { _ProvinceId = value; }
        }

        public int CityId
        {
            get { return _CityId; }
            set { _CityId = value; }
        }

        public int AreaId
        {
            get { return _AreaId; }
            set { _AreaId = value; }
        }

        /// <summary>
        /// -1 is the default both here and in Init when the column can't be parsed; Update writes
        /// whatever value is held.
        /// </summary>
        private int _ProvinceId = -1;
        private int _CityId = -1;
        private int _AreaId = -1;

        /// <summary>
        /// 是否已婚
        /// </summary>
        public bool IsMarry { get; set; }

        /// <summary>
        /// 兴趣
        /// </summary>
        public string Interest { get; set; }

        /// <summary>
        /// 注册来源
        /// </summary>
        public SitePublicEnum.DeviceDataType RegistFrom { get; set; }

        #endregion 属性

        #region 构造函数

        /// <summary>
        /// Copied into base.TableID by every constructor before any database access.
        /// </summary>
        public static long TableID = 20;
        /// <summary>
        /// Column list for the single-row load in User(long). Init reads each of these names from
        /// the row, so a row without one of them makes the DataRow indexer throw. Rows passed to
        /// User(DataRow) need the same columns.
        /// </summary>
        public static string[] QueryFields = new string[]{"Id", "DateTime", "Name", "RealityName", "BirthDay", "QQ", "PostCode", "Password", "Address", "PayPassword", "Balance", "Integral", "Telephone", "Mobile", "IsMobileValided", "Email", "IsEmailValided", "Image", "Sex", "FreezeMoney", "AutoLevelGroup", "isCanLogin", "LastLoginIp", "LastLoginTime", "LoginCount", "TypeId", "ShoppingSumMoney", "RegistFrom", "QQKey", "SinaKey", "AlipayKey", "ProvinceId", "CityId", "AreaId"};

        /// <summary>
        /// Chains to the id constructor with -1, which sets TableID and returns before any database
        /// access, leaving an unsaved user.
        /// </summary>
        protected User()
            : this(-1)
        { }

        /// <summary>
        /// An id of 0 or less gives an empty object; otherwise exactly one row is read by Id.
        /// </summary>
        protected User(long userId)
        {
            base.TableID = TableID;
            if (userId <= 0)
            {
                return;
            }

            // If the factory can't open, the object stays empty instead of throwing; callers
            // detect this by ID below 1.
            if (!OpenFactory(false))
            {
                return;
            }
            
            DataTable dt = null;

            // A read error is recorded and swallowed, again leaving an empty object.
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + userId, string.Empty);
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ee);

                return;
            }
            CloseFactory(false);

            // A missing row leaves every property at its default, and ID stays unset, so
            // Create(id) never returns null.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                return;
            }

            Init(dt.Rows[0]);

            dt.Dispose();
        }

        protected User(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// Each column is read as a string and converted with a fallback, so a DBNull value becomes
        /// the fallback: 0 for amounts and counts, -1 for GroupId and region ids, false for flags,
        /// and now for dates. A null row leaves the object untouched.
        /// </summary>
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.DateTime = _Convert.StrToDateTime(rowInfo["DateTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.Name = rowInfo["Name"].ToString();
            this.RealityName = rowInfo["RealityName"].ToString();
            this.BirthDay = _Convert.StrToDateTime(rowInfo["BirthDay"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd"));
            this.QQ = rowInfo["QQ"].ToString();
            this.PostCode = rowInfo["PostCode"].ToString();
            this.Address = rowInfo["Address"].ToString();
            // The hashes go straight into the fields, not through the properties. The setters
            // would hash them again and reject any stored value shorter than 6 characters.
            this._Password = rowInfo["Password"].ToString();
            this._PayPassword = rowInfo["PayPassword"].ToString();
            // The TypeId column holds the group id; going through the GroupId property also clears
            // the cached UserGroup.
            this.GroupId = _Convert.StrToLong(rowInfo["TypeId"].ToString(), -1);

            this._Balance = _Convert.StrToDouble(rowInfo["Balance"].ToString(), 0);
            this._Integral = _Convert.StrToInt(rowInfo["Integral"].ToString(), 0);

            this.ShoppingSumMoney = _Convert.StrToDouble(rowInfo["ShoppingSumMoney"].ToString(), 0);

            this.Telephone = rowInfo["Telephone"].ToString();
            this.Mobile = rowInfo["Mobile"].ToString();
            this.IsMobileValided = _Convert.StrToBool(rowInfo["IsMobileValided"].ToString(), false);
            this.Email = rowInfo["Email"].ToString();
            this.IsEmailValided = _Convert.StrToBool(rowInfo["IsEmailValided"].ToString(), false);
            this.Image = rowInfo["Image"].ToString();
            this.Sex = rowInfo["Sex"].ToString();
            this._FreezeMoney = _Convert.StrToDouble(rowInfo["FreezeMoney"].ToString(), 0);
            this.AutoLevelGroup = _Convert.StrToBool(rowInfo["AutoLevelGroup"].ToString(), false);
            this.IsLocked = _Convert.StrToBool(rowInfo["isCanLogin"].ToString(), false);
            this.LastLoginIp = rowInfo["LastLoginIp"].ToString();
            this._LastLoginTime = _Convert.StrToDateTime(rowInfo["LastLoginTime"].ToString(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this._LoginCount = _Convert.StrToInt(rowInfo["LoginCount"].ToString(), 0);

            // A missing or unparsable value becomes DeviceDataType.Local before the int is cast to
            // the enum.
            RegistFrom = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(rowInfo["RegistFrom"].ToString(), (int)SitePublicEnum.DeviceDataType.Local);

            this.QQKey = rowInfo["QQKey"].ToString();
            this.SinaKey = rowInfo["SinaKey"].ToString();
            this.AlipayKey = rowInfo["AlipayKey"].ToString();
            this._ProvinceId = _Convert.StrToInt(rowInfo["ProvinceId"].ToString(), -1);
            this._CityId = _Convert.StrToInt(rowInfo["CityId"].ToString(), -1);
            this._AreaId = _Convert.StrToInt(rowInfo["AreaId"].ToString(), -1);
        }

        #endregion 构造函数

        #region CreateUser

        /// <summary>
        /// 创建一个对象
        /// </summary>
        /// <returns>对象</returns>
        public static new User Create()
        {
            // Returns a user with no row and no database access; Register and Current's visitor
            // path start from such objects.
            return new User();
        }

        /// <summary>
        /// 创建一个对象
        /// </summary>
        /// <param name="id">唯一表示</param>
        /// <returns>对象</returns>
        public static new User Create(long id)
        {
            // Reuses the per-request cached current user when the id matches, so code in one
            // request shares one object and its lazily built collections. Any other id performs a
            // fresh load.
            User user = SolteVex.Site.Cache.CacheRequest.Get<User>("User.Current");
            if (user != null && user.ID == id)
            {
                return user;
            }
            return new User(id);
        }

        /// <summary>
        /// 创建一个对象
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        /// <returns>对象</returns>
        public static new User Create(DataRow rowInfo)
        {
            // Builds directly from a row the caller already has, skipping the database read; the
            // row needs every column named in QueryFields.
            return new User(rowInfo);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Runs the same reference clearing as Dispose when the object is collected without Dispose
        /// being called.
        /// </summary>
        ~User()
        {
            _Dispose();
        }

        /// <summary>
        /// 释放一个对象
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize after clearing means the finalizer won't repeat the work.
            _Dispose();

            GC.SuppressFinalize(this);
        }

        private bool isDispose;

        /// <summary>
        /// Only drops references to lazily built members; it doesn't close the factory or touch the
        /// database. The getters test for null, not isDispose, so reading them after Dispose builds
        /// fresh objects. isDispose makes repeat calls return at once.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            m_UserGroup = null;

            m_ShoppingCart = null;

            m_OrderCollection = null;

            m_FavoriteCollection = null;

            m_ShoppingCart = null;

            m_UserBalanceDetailCollection = null;

            m_UserDeliveryAddressCollection = null;

            m_UserIntegralDetailCollection = null;

            m_MoneyCouponCollection = null;
            m_GiftCouponCollection = null;
            m_CPSURLCollection = null;

            m_ProductBrowseRecord = null;

            isDispose = true;
        }

        #endregion

        #region ChangeBanlance - 改变会员帐户余额

        /// <summary>
        /// 改变会员帐户余额
        /// </summary>
        /// <param name="changeBanlance">改变金额(可为负数)，如果为扣除某项收费则此参数则为负数。</param>
        /// <param name="formalitiesFees">手续费</param>
        /// <param name="userPaydDetailId">用户充值明细编号(-1表示该帐号余额变动不依赖于某个具体充值明细)</param>
        /// <param name="order">关联订单</param>
        /// <param name="payBank">所使用的支付银行</param>
        /// <param name="relatedUserId">相关用户</param>
        /// <param name="operType">操作类型</param>
        /// <param name="description">描述</param>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>True:成功，False:失败</returns>
        public bool ChangeBanlance(double changeBanlance, double formalitiesFees, long userPaydDetailId, Order order, string payBank, long relatedUserId, SitePublicEnum.OperType operType, string description, out string erMsg)
        {
            // Trace: Balance 100 and changeBanlance -30 give a check of 70, which passes. _Balance
            // becomes 70 before Update writes it. If Update or PromotionLevel fails, _Balance goes
            // back to 100.
            erMsg = string.Empty;
            // An ID of 0 passes this check but is then rejected by VerifyUpdate inside Update.
            if (ID < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.找不到记录, new string[0]);
                return false;
            }

            // A withdrawal may take the balance to exactly 0 but not below. With Balance 20, -20
            // passes and -20.01 is refused with 帐户余额不足.
            if (changeBanlance + Balance < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.帐户余额不足, new string[0]);
                return false;
            }

            // Opened with true around the whole operation; the nested Update, PromotionLevel and
            // detail Add each call OpenFactory and CloseFactory inside this outer pair.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.未知错误, new string[0]);
                return false;
            }

            // The balance changes in memory first because Update writes the current _Balance
            // field.
            _Balance += changeBanlance;

            if (SitePublicEnum.OperType.购物消费 == operType)
            {
                // The absolute value is used because purchases arrive as negative amounts: -50
                // adds 50 to ShoppingSumMoney.
                ShoppingSumMoney = ShoppingSumMoney + Math.Abs(changeBanlance);
            }

            // Short-circuit evaluation means PromotionLevel only runs after Update succeeds, and
            // either failure leaves its message in erMsg.
            if (!Update(out erMsg) || !PromotionLevel(out erMsg))
            {
                _Balance -= changeBanlance;
                CloseFactory(true);
                return false;
            }

            UserBalanceDetail userBalanceDetail = SolteVex.Site.Service.UserBalanceDetail.Create();
            userBalanceDetail.DateTime = DateTime.Now;
            userBalanceDetail.FormalitiesFees = formalitiesFees;
            userBalanceDetail.Money = changeBanlance;
            userBalanceDetail.OperType = operType;
            // OrderId and OrderType are filled only for a saved order (ID above 0); otherwise they
            // keep the detail object's defaults.
            if (order != null && order.ID > 0)
            {
                userBalanceDetail.OrderId = order.ID;
                userBalanceDetail.OrderType = order.OrderType;
            }
            userBalanceDetail.PayBank = payBank;
            userBalanceDetail.UserPayDetailId = userPaydDetailId;
            userBalanceDetail.RelatedUserId = relatedUserId;
            userBalanceDetail.UserId = this.ID;
            userBalanceDetail.Description = description;

            // A null result from Add counts as failure and closes the factory with true.
            userBalanceDetail = this.UserBalanceDetail.Add(userBalanceDetail, out erMsg);
            if (userBalanceDetail == null)
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        #endregion

        #region ChangeIntegral - 改变会员帐户积分

        /// <summary>
        /// 改变会员帐户积分
        /// </summary>
        /// <param name="changeintegral">改变积分值(可为负数,如果为负数将扣除积分)</param>
        /// <param name="order">关联订单</param>
        /// <param name="operType">操作类型</param>
        /// <param name="description">描述</param>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>True:成功，False:失败</returns>
        public bool ChangeIntegral(int changeintegral, Order order, SitePublicEnum.OperType operType, string description, out string erMsg)
        {
            erMsg = string.Empty;
            // Trace: Integral 40 with changeintegral -50 gives -10, refused with 会员积分不足; -40 is
            // allowed and leaves 0. There is no ID check here; VerifyUpdate inside Update rejects
            // an unsaved user.
            if (changeintegral + Integral < 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.会员积分不足, new string[0]);
                return false;
            }
            // erMsg stays empty when the factory can't be opened.
            if (!OpenFactory(true))
            {
                return false;
            }

            // Changed in memory first because Update writes _Integral; the value is restored if
            // Update or PromotionLevel fails.
            _Integral += changeintegral;

            if (!Update(out erMsg) || !PromotionLevel(out erMsg))
            {
                _Integral -= changeintegral;
                CloseFactory(true);
                return false;
            }

            UserIntegralDetail userIntegralDetail = SolteVex.Site.Service.UserIntegralDetail.Create();
            userIntegralDetail.DateTime = DateTime.Now;
            userIntegralDetail.Integral = changeintegral;
            userIntegralDetail.OperType = operType;
            userIntegralDetail.UserId = ID;
            // Needs a live HttpContext; outside a web request HttpContext.Current is null and this
            // line throws.
            userIntegralDetail.OperIp = HttpContext.Current.Request.UserHostAddress;
            // Unlike ChangeBanlance, any non-null order is recorded, whatever its ID.
            if (order != null)
            {
                userIntegralDetail.OrderId = order.ID;
                userIntegralDetail.OrderType = order.OrderType;
            }
            userIntegralDetail.Description = description;

            userIntegralDetail = this.UserIntegralDetail.Add(userIntegralDetail, out erMsg);
            if (userIntegralDetail == null)
            {
                CloseFactory(true);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        #endregion

        #region Current - 获取当前访问会话(Session)的用户对象信息

        /// <summary>
        /// 获取当前访问会话(Session)的用户对象信息
        /// </summary>
        /// <returns>用户对象</returns>
        public static User Current()
        {
            // The first call in a request builds the user and stores it under "User.Current";
            // later calls in that request return the same object.
            User user = SolteVex.Site.Cache.CacheRequest.Get<User>("User.Current");
            if (user != null)
            {
                return user;
            }

            // The _current cookie holds "id,time". Fewer than two comma parts or a non-positive id
            // yield an empty visitor user, which is not cached, so each call re-reads the cookie.
            string[] cookieInfo = SitePublicFunction.GetCookieParas("_current").Split(',');

            if (cookieInfo.Length < 2)
            {
                return User.Create();
            }

            long userId = _Convert.StrToLong(cookieInfo[0], -1);

            if (userId <= 0)
            {
                return User.Create();
            }

            // Cached before IsLogin is worked out, so an identified but signed-out user is also
            // reused for the rest of the request.
            user = Create(userId);
            SolteVex.Site.Cache.CacheRequest.Set("User.Current", user);
            // IsLogin needs the first comma part of CheckedId to equal ID. Login writes the id
            // left-padded with zeros, e.g. 42 as "00042", so the parse must ignore leading zeros
            // for the match to hold.
            user.IsLogin = _Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId", true).Split(',')[0], -1) == user.ID;

            if (!user.IsLogin)
            {
                return user;
            }

            // A positive ExpiresMinutes cookie value pushes the CheckedId cookie's expiry forward
            // each time the user is rebuilt, which is once per request.
            int expiresMinutes = _Convert.StrToInt(SitePublicFunction.GetCookieParas("ExpiresMinutes"), 0);
            if (expiresMinutes > 0)
            {
                SitePublicFunction.SetCookieExpires(SitePublicValue.CookieDomain, "CheckedId", expiresMinutes);
            }

            // With RepeatLogin set, each rebuild also refreshes T_UserStatus activity; any error
            // from that refresh is ignored.
            if (_Convert.StrToBool(SitePublicFunction.GetCookieParas("RepeatLogin"), false))
            {
                string erMsg = string.Empty;
                user.RefreshLastActive(out erMsg);
            }
            return user;
        }

        #endregion

        #region CheckLogin - 验证会员是否登陆

        /// <summary>
        /// A visitor who isn't signed in is sent to loginUrl, optionally with the current URL as
        /// ReturnUrl. Response.Redirect with one argument ends the response, so page code after the
        /// call doesn't run. Signed-in users fall through.
        /// </summary>
        public static void CheckLogin(string loginUrl, bool isAutoReturnCurrentPage)
        {
            if (!Current().IsLogin)
            {
                if (isAutoReturnCurrentPage)
                {
                    // The current URL is UrlEncoded before being merged in as ReturnUrl, so its
                    // own query string survives as one parameter value.
                    HttpContext.Current.Response.Redirect(SitePublicFunction.MergeUrlParas(loginUrl, false, new string[] { "ReturnUrl" }, HttpUtility.UrlEncode(HttpContext.Current.Request.Url.ToString())));
                }
                else
                {
                    HttpContext.Current.Response.Redirect(loginUrl);
                }
            }
        }

        #endregion

        #region Refresh - 刷新用户的最近(最后)活动

        /// <summary>
        /// 刷新用户的最近(最后)活动
        /// </summary>
        /// <param name="erMsg">输出错误)</param>
        /// <returns>True:成功，False:失败</returns>
        public bool RefreshLastActive(out string erMsg)
        {
            // Works as an upsert on T_UserStatus: it updates the user's row and inserts one only
            // when the update matched nothing.
            erMsg = string.Empty;
            if (!OpenFactory(true))
            {
                return false;
            }

            FieldCollect fields = new FieldCollect("IsOnline", "LastActivityTime", "LastActivityIp");
            // The client address comes from HttpContext, so this also needs a live request.
            FieldValueCollect fieldValues = new FieldValueCollect(true, SitePublicFunction.FormatDateTimeToString(DateTime.Now), HttpContext.Current.Request.UserHostAddress);
            try
            {
                long count = Factory.Update("T_UserStatus", fields, fieldValues, "UserId=" + this.ID);
                if (count == 0)
                {
                    // UserId is appended to both lists so the insert writes it alongside the three
                    // activity values, keeping names and values in the same order.
                    fields.Add("UserId");
                    fieldValues.Add(this.ID);
                    count = Factory.Insert("T_UserStatus", fields, fieldValues);
                }
            }
            catch (Exception ee)
            {
                CloseFactory(true);

                erMsg = ee.Message;
                SitePublicFunction.RecordError(ee);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        #endregion

        #region Login - 用户登陆

        /// <summary>
        /// 会员登陆
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>true:成功,false:失败</returns>
        private bool Login(out string erMsg)
        {
            // Shared final step for Login(string) and LoginFromOther once they have authenticated.
            // It runs the checks, remote sync, save, cart merge, log row and cookies, in that
            // order, so a failure stops before the cookies are written.
            erMsg = string.Empty;

            if (ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.找不到记录, new string[0]);
                return false;
            }

            if (IsLocked)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.帐户已锁定, new string[0]);
                return false;
            }

            // The same Factory instance is then passed to APISync.User, so the remote sync runs
            // inside this open/close pair.
            if (!OpenFactory(true))
            {
                return false;
            }
            //从服务器同步
            if (!new SolteVex.Site.Business.APISync.User(Factory, true).UserLogin(ID,HttpContext.Current.Request.UserHostAddress, out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            // Login statistics change in memory and are persisted by the following Update: the
            // count goes from 7 to 8, the time and IP are replaced.
            _LastLoginTime = DateTime.Now;
            LastLoginIp = HttpContext.Current.Request.UserHostAddress;
            _LoginCount = _LoginCount + 1;
            if (!Update(out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            // IsLogin is set before the cart merge and reset to false if the merge fails.
            this.IsLogin = true;

            if (!ShoppingCart.Merge(out erMsg))
            {
                this.IsLogin = false;
                CloseFactory(true);
                return false;
            }
            // A failure writing the T_UsersLog row (Type 1 here, 2 in Logout) is only recorded;
            // the login still succeeds.
            try
            {
                Factory.Insert("T_UsersLog", new FieldCollect("UserId", "DateTime", "From", "Type"),
                    new FieldValueCollect(ID, SitePublicFunction.FormatDateTimeToString(DateTime.Now), SolteVex.Site.Cache.CachePage.FromDevice, 1));
            }
            catch(Exception ee)
            {
                SitePublicFunction.RecordError(ee);
            }
       
            CloseFactory(false);

            System.Threading.Thread.Sleep(100);
            // _current holds "id,time" and is saved with 43200 as its last argument; Current reads
            // the id from its first part.
            SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "_current", ID.ToString() + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"), true, true, 43200);
            // CheckedId holds the id left-padded with zeros to a random width from 0 to 14, then
            // the time. Id 42 with width 5 gives "00042,..."; a width at or below the id's length
            // leaves it unpadded.
            SitePublicFunction.SaveCookieParas(SitePublicValue.CookieDomain, "CheckedId", this.ID.ToString().PadLeft(new Random(DateTime.Now.Millisecond).Next(15), '0') + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:SS"), true, true);

            return true;
        }

        /// <summary>
        /// 会员登陆
        /// </summary>
        /// <param name="password">密码</param>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>true:成功,false:失败</returns>
        public bool Login(string password, out string erMsg)
        {
            // Returns true at once when the request's current user is already signed in, before
            // any password check.
            erMsg = string.Empty;
            User loginUser = Current();
            if (loginUser.ID > 0 && loginUser.IsLogin)
            {
                return true;
            }
            if (string.IsNullOrEmpty(password))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.密码为空, new string[0]);
                return false;
            }
            // The typed password is hashed like the Password setter does and compared ignoring
            // case, so upper- and lower-case hex digests both match.
            if (!this.Password.Equals(Shove._Security.Encrypt.MD5(password + SitePublicFunction.PublicKey), StringComparison.InvariantCultureIgnoreCase))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.密码错误, new string[0]);
                return false;
            }
            
            // Authentication is done at this point; account lock, sync, save and cookie steps are
            // left to the private Login.
            if (!Login(out erMsg))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 会员登陆
        /// </summary>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>True:成功，False:失败</returns>
        public bool LoginFromOther(out string erMsg)
        {
            // Same early return as Login(string) when the request already has a signed-in user.
            erMsg = string.Empty;
            User loginUser = Current();
            if (loginUser.ID > 0 && loginUser.IsLogin)
            {
                return true;
            }
            string accessKey = ThirdPartyLogin.Login.GetAccessKey();
            if (string.IsNullOrEmpty(accessKey))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.登录验证失败, new string[0]);
                return false;
            }
            string loginInfo;
            try
            {
                // The access key must decrypt with PublicKey; any decryption error is recorded and
                // reported as 登录验证失败.
                loginInfo = Shove._Security.Encrypt.DecryptSES(accessKey, SitePublicFunction.PublicKey, "utf-8");
            }
            catch (Exception ee)
            {
                SitePublicFunction.RecordError(ee);
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.登录验证失败, new string[0]);
                return false;
            }
            string[] loginInfos = loginInfo.Split('_');
            // The decrypted text must split on '_' into exactly three parts; only the third part,
            // a timestamp, is examined.
            if (loginInfos.Length != 3)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.登录验证失败, new string[0]);
                return false;
            }
            // Timestamps older than one hour are refused, and an unparsable one falls back to 30
            // days ago, so it is refused too. Example: stamp 10:00 and now 11:30 gives 10:00 <
            // 10:30, so 登录已过期.
            if (_Convert.StrToDateTime(loginInfos[2], DateTime.Now.AddDays(-30).ToString("yyyy-MM-dd HH:mm:ss")) < DateTime.Now.AddHours(-1))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.登录已过期, new string[0]);
                return false;
            }

            // The decoded parts don't choose the account; the user this object already holds is
            // signed in.
            return Login(out erMsg);
        }

        /// <summary>
        /// 会员登出
        /// </summary>
        /// <returns>True:成功，False:失败</returns>
        public bool Logout()
        {
            // The remote logout and the cookie removal use the id from the CheckedId cookie, while
            // the log row below uses this object's ID.
            string erMsg = string.Empty;
            long userId = _Convert.StrToLong(SitePublicFunction.GetCookieParas("CheckedId").Split(',')[0], -1);
            if (!OpenFactory(false))
            {
                return false;
            }
            //从服务器同步
            if (!new SolteVex.Site.Business.APISync.User().UserLogout(userId, HttpContext.Current.Request.UserHostAddress, out erMsg))
            {
                return false;
            }
            // -1 means the cookie was missing or unparsable; then no activity refresh or cookie
            // deletion happens.
            if (userId != -1)
            {
                RefreshLastActive(out erMsg);
                SitePublicFunction.DelCookie("CheckedId");
            }
          
            try
            {
                Factory.Insert("T_UsersLog", new FieldCollect("UserId", "DateTime", "From", "Type"),
                    new FieldValueCollect(ID, SitePublicFunction.FormatDateTimeToString(DateTime.Now), SolteVex.Site.Cache.CachePage.FromDevice, 2));
            }
            catch (Exception ee)
            {
                SitePublicFunction.RecordError(ee);
            }
            CloseFactory(false);
            return true;
        }
        #endregion

        #region PromotionLevel - 更新会员级别

        /// <summary>
        /// 更新会员级别
        /// </summary>
        /// <param name="erMsg">输出:提示信息</param>
        /// <returns>是否成功</returns>
        public bool PromotionLevel(out string erMsg) // 更新用户级别
        {
            erMsg = string.Empty;
            // Moves the user up at most one group per call, to UserGroup.Next, when either of that
            // group's thresholds is met.
            if (!AutoLevelGroup)
            {
                return true;
            }

            UserGroup nextUserGroup = UserGroup.Next;
            if (nextUserGroup == null)
            {
                return true;
            }

            bool isSuccess = true;
            // A threshold of 0 or less disables that criterion. Example: with ShoppingMoney 1000,
            // Integral 0 and ShoppingSumMoney 1200, the user is promoted; Integral alone can't
            // promote into that group.
            if (((nextUserGroup.ShoppingMoney > 0) && (ShoppingSumMoney >= nextUserGroup.ShoppingMoney)) || ((nextUserGroup.Integral > 0) && (Integral >= nextUserGroup.Integral)))
            {
                // Assigning GroupId marks it changed, so the Update below also rewrites
                // T_UserInUGroup and the next UserGroup read rebuilds from the new id.
                GroupId = nextUserGroup.ID;
                if (!Update(out erMsg))
                {
                    isSuccess = false;
                }
            }
            return isSuccess;
        }

        #endregion

        #region Register 会员注册

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>会员id,null为错误信息</returns>
        public User Register(string registerFrom, out string erMsg)
        {
            // UserCollection.Add saves this object and returns the stored user. A null result or
            // an ID of 0 or less stops before any CPS use, message or coupon.
            erMsg = string.Empty;
            User user = UserCollection.Create().Add(this, out erMsg);
            if (user == null)
            {
                return null;
            }
            if (user.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.注册失败, new string[0]);
                return null;
            }

            // A cps request parameter is URL-decoded and passed to CPSURLCollection.Use with the
            // new user's id.
            if (HttpContext.Current.Request["cps"] != null)
            {
                string cpsKey = HttpUtility.UrlDecode(HttpContext.Current.Request["cps"].ToString());
                CPSURLCollection col = CPSURLCollection.Create(this);

                col.Use(user.ID, registerFrom, cpsKey, out erMsg);
            }

            // 会员注册时发送提示信息
            string infos = string.Empty;

            // 发送短信
            if (Option.GetBoolean(11084))
            {
                // Each message is a "recipient###text" string queued on SitePublicThread after
                // 【会员名称】 and 【注册时间】 in the template are replaced.
                string str = Option.GetString(11086);
                // Nothing is queued when the template or the mobile number is empty; this check
                // reads Mobile from this object, while the email branch reads the returned user.
                if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(this.Mobile))
                {
                    infos = this.Mobile.ToString() + "###" + str.Replace("【会员名称】", user.Name).Replace("【注册时间】", System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                    SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, infos, "会员注册成功发送短信内容");
                }
            }
            // 发送邮件
            if (Option.GetBoolean(11085))
            {
                string str = Option.GetString(11087);
                if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(user.Email))
                {
                    infos = user.Email + "###" + str.Replace("【会员名称】", user.Name).Replace("【注册时间】", System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒"));
                    SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, infos, "会员注册成功发送邮件内容");
                }
            }

            // 会员注册赠送优惠券
            CouponCollection coupons = CouponCollection.Create(SitePublicEnum.CouponType.优惠券);
            // Coupon donation runs last and its outcome doesn't change the returned user.
            coupons.DonateByRegiste(user, out erMsg);

            return user;
        }

        #endregion

        #region Update - 修改帐户

        /// <summary>
        /// 修改帐户
        /// </summary>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>True:成功，False:失败</returns>
        public bool Update(out string erMsg)
        {
            // Writes every editable column of the in-memory object back to its row, so balance,
            // integral, login statistics and profile fields are persisted together.
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }
            // Names here pair one-for-one with the values below. A new column needs an entry in
            // both lists, in QueryFields and in Init.
            FieldCollect fields = new FieldCollect("Name", "RealityName", "BirthDay",
                "QQ", "PostCode", "Password", "Address", "AutoLevelGroup", "Balance", "DateTime",
                "Email", "IsEmailValided", "FreezeMoney", "Image", "Integral", "isCanLogin", "LastLoginIp", "LastLoginTime",
                "LoginCount", "Telephone", "Mobile", "IsMobileValided", "Sex", "TypeId", "ShoppingSumMoney", "PayPassword", "QQKey", "SinaKey", "AlipayKey", "ProvinceId", "CityId", "AreaId");

            // Password is written from the stored hash field, so an unchanged password keeps its
            // hash; GroupId goes into the TypeId column.
            FieldValueCollect fieldValues = new FieldValueCollect(Name, RealityName, SitePublicFunction.FormatDateTimeToString(BirthDay),
                QQ, PostCode, _Password, Address, AutoLevelGroup, _Balance, SitePublicFunction.FormatDateTimeToString(DateTime),
                Email, IsEmailValided, _FreezeMoney, Image, _Integral, IsLocked, LastLoginIp, _LastLoginTime,
                _LoginCount, Telephone, Mobile, IsMobileValided, Sex, GroupId, ShoppingSumMoney, PayPassword, QQKey, SinaKey, AlipayKey, ProvinceId, CityId, AreaId);

            // Both lists are passed by ref to the inherited AddExtendFieldCollect before the
            // write.
            AddExtendFieldCollect(ref fields, ref fieldValues);

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.未知错误, new string[0]);
                return false;
            }
            try
            {
                Factory.Update(TableName, fields, fieldValues, "Id=" + this.ID);

                // T_UserInUGroup is only touched when GroupId changed since the last successful
                // Update.
                if (_isChangedGroupId)
                {
                    Factory.Update("T_UserInUGroup", new FieldCollect("GroupId"), new FieldValueCollect(GroupId), "UserId=" + ID);
                }
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                // Clearing the cached current user makes the next Current call reload from the
                // database instead of reusing this object's unsaved values.
                SolteVex.Site.Cache.CacheRequest.Set("User.Current", null);
                erMsg = ee.Message;
                SitePublicFunction.RecordError(ee);
                return false;
            }
            CloseFactory(false);
            // Reset only after a successful write, so a failed save retries the group table on the
            // next Update.
            _isChangedGroupId = false;
            return true;
        }

        #endregion

        #region VisiteRight - 验证权限

        /// <summary>
        /// 验证权限
        /// </summary>
        /// <param name="page">页面地址</param>
        /// <param name="erMsg">输出:错误信息</param>
        /// <returns>true:成功，false:失败</returns>
        public bool VisiteRight(string page, out string erMsg)
        {
            erMsg = string.Empty;
            if (OpenFactory(false))
            {
                return false;
            }
            DataTable dt = null;
            try
            {
                // Single quotes in page are doubled before it goes into the filter, so it stays
                // one quoted value.
                dt = Factory.Open("T_PowerList", null, "GroupId=" + ID + " and PowerName='" + (page ?? string.Empty).Replace("'", "''") + "'", string.Empty);
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                erMsg = ee.Message;
                SitePublicFunction.RecordError(ee);
                return false;
            }
            CloseFactory(false);
            if (dt == null || dt.Rows.Count <= 0)
            {
                if (dt != null)
                {
                    dt.Dispose();
                }
                return true; ;
            }
            else
            {
                dt.Dispose();
                return true;
            }
        }
        #endregion

        #region VerifyAdd - 验证是否允许增加

        /// <summary>
        /// 验证是否允许增加
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否成功</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty Name fails before the database is opened.
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.会员名为空, new string[0]);
                return false;
            }

            if (!OpenFactory(false))
            {
                return false;
            }
            DataTable dt = null;
            try
            {
                // Name, then Email, then Mobile are each looked up with single quotes doubled; the
                // first clash decides the message, and an empty Email or Mobile skips its check.
                dt = Factory.Open(TableName, new FieldCollect("Id"), "[Name]='" + Name.Replace("'", "''") + "'", string.Empty);
                if (dt != null && dt.Rows.Count > 0)
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.会员名已被占用, new string[0]);
                    dt.Dispose();
                    return false;
                }

                if (!string.IsNullOrEmpty(Email))
                {
                    dt = Factory.Open(TableName, new FieldCollect("Id"), "[Email]='" + Email.Replace("'", "''") + "'", string.Empty);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.Email已被占用, new string[0]);
                        dt.Dispose();
                        return false;
                    }
                }
                if (!string.IsNullOrEmpty(Mobile))
                {
                    dt = Factory.Open(TableName, new FieldCollect("Id"), "[Mobile]='" + Mobile.Replace("'", "''") + "'", string.Empty);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.手机已被占用, new string[0]);
                        dt.Dispose();
                        return false;
                    }
                }
            }
            catch (Exception ee)
            {
                CloseFactory(true);
                erMsg = ee.Message;
                SitePublicFunction.RecordError(ee);
                return false;
            }
            CloseFactory(false);

            // After the checks, dt refers to the last table opened, which is the only one left to
            // release here.
            if (dt != null)
            {
                dt.Dispose();
            }

            return true;
        }

        #endregion

        #region VerifyUpdate - 验证是否允许修改

        /// <summary>
        /// 验证是否允许修改
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>是否成功</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Only requires the object to be tied to a row; Update, and through it ChangeBanlance,
            // ChangeIntegral and Login, depend on this check.
            if (ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.找不到记录, new string[0]);
                return false;
            }
            return true;
        }
        #endregion

        #region SendEmailCode - 发送邮箱验证码
        /// <summary>
        /// 发送邮箱验证码
        /// </summary>
        /// <param name="email">邮箱地址</param>
        /// <param name="type">0：注册验证 1：找回密码 2：效验邮箱账号 3：修改支付密码</param>
        /// <param name="code">随机产生的验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>结果集</returns>
        public static bool SendEmailCode(string email, int type, out string code, out string erMsg)
        {
            // type 1 works for anonymous visitors and needs an existing address. Types 0, 2 and 3
            // need a signed-in user, and any other value fails with 无效的参数.
            erMsg = string.Empty;
            code = string.Empty;
            string title = string.Empty;
            string option = string.Empty;
            string strEMailInfo = string.Empty;
            if (type == 1)
            {
                List<User> users = UserCollection.Create().ChildrensByObject("Email='" + (email ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0, out erMsg);
                if (users == null || users.Count < 1)
                {
                    erMsg = "您输入的邮箱不存在，请核对后再输入";

                    return false;
                }
                option = Option.GetString(11201);
                if (string.IsNullOrEmpty(option))
                {
                    title = "邮箱找回密码";
                    option = title + "###验证码为：【验证码】";
                }
                // 【会员名称】 is filled now; 【日期】 and 【验证码】 are filled after the code is generated.
                strEMailInfo = option.Replace("【会员名称】", users[0].Name);
            }
            else
            {
                User user = Current();

                if (!user.IsLogin)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.用户尚未登录, new string[0]);
                    return false;
                }
                if (type == 0)
                {
                    DataTable dt = UserCollection.Create().ChildrensByTable("Email='" + (email ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0, out erMsg);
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
                    // An exact, case-sensitive match against the bound address is required.
                    if (!user.Email.Equals(email))
                    {
                        erMsg = "该邮箱账号不是会员绑定邮箱账号";
                        return false;
                    }
                    title = "邮箱效验";
                    strEMailInfo = title + "###验证码为：【验证码】";
                }
                else if (type == 3)
                {
                    title = "修改支付密码";
                    strEMailInfo = title + "###验证码为：【验证码】";
                    // type 3 ignores the email argument and sends to the signed-in user's bound
                    // address.
                    email = user.Email;
                }
                else
                {
                    erMsg = "无效的参数";

                    return false;
                }
            }

            string s;
            string str = "0123456789asdfghjklqwertyuiopzxcvbnmASDFGHJKLQWERTYUIOPZXCVBNM";
            int num = 6;
            // Six characters are drawn from the 62-character alphabet; indexes 0, 10 and 36 would
            // give '0', 'a' and 'A'.
            for (int i = 0; i < num; i++)
            {
                int index = NextSecureIndex(str.Length);
                code += str[index];
            }

            s = System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
            // The queued string is the recipient, then ###, then the filled template.
            strEMailInfo = email + "###" + strEMailInfo.Replace("【日期】", s).Replace("【验证码】", code);

            // code is already set at this point, so it is filled even when queuing fails and false
            // is returned.
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, strEMailInfo, "发送到邮箱的验证码内容"))
            {
                erMsg = "发送邮箱验证码失败";
                return false;
            }

            return true;
        }

        #endregion

        #region SendMobileCode - 发送手机验证码

        /// <summary>
        /// 发送手机验证码
        /// </summary>
        /// <param name="mobile">手机号码</param>
        /// <param name="type">0：激活手机 1：找回密码 2：效验手机号 3：修改支付密码</param>
        /// <param name="code">随机产生的验证码</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>结果集</returns>
        public static bool SendMobileCode(string mobile, int type, out string code, out string erMsg)
        {
            erMsg = string.Empty;
            code = string.Empty;
            string title = string.Empty;
            string option = string.Empty;
            if (type == 1)
            {
                // Password recovery looks the number up first; without a match nothing is queued.
                List<User> users = UserCollection.Create().ChildrensByObject("Mobile='" + (mobile ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0, out erMsg);
                if (users == null || users.Count < 1)
                {
                    erMsg = "您输入的手机号码不存在，请核对后再输入";

                    return false;
                }
                option = Option.GetString(11200);
                if (string.IsNullOrEmpty(option))
                {
                    title = "手机找回密码";
                    option = title + ",验证码为：【验证码】";
                }
                // The template comes from the option, or from the built-in text when the option is
                // empty, and gets 【会员名称】 from the first matching user.
                option = option.Replace("【会员名称】", users[0].Name);
            }
            else
            {
                User user = Current();
                if (!user.IsLogin)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.用户尚未登录, new string[0]);

                    return false;
                }
                if (type == 0)
                {
                    List<User> users = UserCollection.Create().ChildrensByObject("Mobile='" + (mobile ?? string.Empty).Replace("'", "''") + "'", string.Empty, 0, 0, out erMsg);
                    if (users != null && users.Count > 1)
                    {
                        erMsg = "手机号已经存在";
                        return false;
                    }

                    option = Option.GetString(11198);
                    if (string.IsNullOrEmpty(option))
                    {
                        title = "激活手机";
                        option = title + ",验证码为：【验证码】";
                    }
                    option = option.Replace("【会员名称】", user.Name);
                }
                else if (type == 2)
                {
                    // The number must equal the signed-in user's bound number exactly.
                    if (!user.Mobile.Equals(mobile))
                    {
                        erMsg = "该手机号不是会员绑定手机号";
                        return false;
                    }
                    title = "手机效验";
                    option = title + ",验证码为：【验证码】";
                }
                else if (type == 3)
                {
                    title = "修改支付密码";
                    option = title + ",验证码为：【验证码】";
                    // type 3 ignores the mobile argument and texts the bound number.
                    mobile = user.Mobile;
                }
                else
                {
                    erMsg = "无效的参数";

                    return false;
                }
            }
            string strMobileInfo = string.Empty;
            string s;
            string str = "0123456789asdfghjklqwertyuiopzxcvbnmASDFGHJKLQWERTYUIOPZXCVBNM";
            int num = 6;
            for (int i = 0; i < num; i++)
            {
                int index = NextSecureIndex(str.Length);
                code += str[index];
            }

            s = System.DateTime.Now.ToString("yyyy年MM月dd日HH时mm分ss秒");
            // Same "recipient###text" shape as the email path; 【日期】 and 【验证码】 are filled here.
            option = mobile + "###" + option.Replace("【日期】", s).Replace("【验证码】", code);
            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, option, "发送短信通知"))
            {
                erMsg = "发送短信通知失败";

                return false;
            }

            return true;
        }

        /// <summary>
        /// Draws four bytes from a cryptographic generator and reduces the unsigned value modulo
        /// max. Example: 4000000000 % 62 = 2. max must be positive, since a modulo by zero throws.
        /// </summary>
        private static int NextSecureIndex(int max)
        {
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
        }
        #endregion

        #region SendEmailActiveURL - 发送激活邮箱链接

        /// <summary>
        /// 发送激活邮箱链接
        /// </summary>
        /// <param name="url">当前URL地址</param>
        /// <param name="email">需要激活的Email</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns>结果集</returns>
        public static bool SendEmailActiveURL(string url, string email, out string erMsg)
        {
            erMsg = string.Empty;
            // The template must contain "###" between title and body, otherwise reading option1[1]
            // below throws.
            string option = Option.GetString(11199);
            if (string.IsNullOrEmpty(option))
            {
                erMsg = "激活连接为空！";

                return false;
            }
            User user = SolteVex.Site.Service.User.Current();
            if (!user.IsLogin)
            {
                erMsg = "会员未登陆";

                return false;
            }
            string strEMailInfo = string.Empty;
            string time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The link payload is "id,time,email", encrypted with PublicKey; ActiveEmail decrypts
            // and splits it in that order.
            string str = user.ID + "," + time + "," + email;
            str = Shove._Security.Encrypt.EncryptSES(str, SitePublicFunction.PublicKey, "utf-8");

            url = url.StartsWith("http://") || url.StartsWith("https://") ? url : "http://" + url;

            // URL-encoding keeps the encrypted text intact as the active parameter value.
            str = HttpUtility.UrlEncode(str);
            url = SitePublicFunction.MergeUrlParas(url, false, new string[] { "active" }, str);
            url = "<a href=\"" + url + "\" target=\"_blank\">" + url + "</a>";

            string[] option1 = System.Text.RegularExpressions.Regex.Split(option, "###");
            string title = option1[0];
            string titleInfo = option1[1];

            // 【会员名称】 is filled from RealityName here, not Name.
            string cmailinfo = titleInfo.Replace("【会员名称】", user.RealityName).Replace("【日期】", time).Replace("【链接地址】", url);

            strEMailInfo = email + "###" + title + "###激活邮箱链接信息为：" + cmailinfo;

            if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, strEMailInfo, "发送激活链接到邮箱"))
            {
                erMsg = "发送激活链接到邮箱失败";
                return false;
            }

            return true;
        }

        #endregion

        #region ActiveEmail - 激活邮箱账号

        /// <summary>
        /// 激活邮箱帐号
        /// </summary>
        /// <param name="verifyOverTime">激活时间</param>
        /// <param name="alreadyActiveUrl">已经激活</param>
        /// <param name="activeFailedUrl">激活时发生异常</param>
        /// <param name="overTimeUrl">激活超时</param>
        /// <returns>true:成功,false:失败</returns>
        public static bool ActiveEmail(int verifyOverTime, string alreadyActiveUrl, string activeFailedUrl, string overTimeUrl)
        {
            // Reads the active parameter produced by SendEmailActiveURL; no parameter means
            // nothing to activate, and it returns true.
            string activeInfo = HttpContext.Current.Request["active"] == null ? string.Empty : HttpContext.Current.Request["active"].ToString();

            if (string.IsNullOrEmpty(activeInfo))
            {
                return true;
            }

            // Decodes once more only while the value still contains "%2" escapes.
            if (activeInfo.Contains("%2"))
            {
                activeInfo = HttpUtility.UrlDecode(activeInfo);
            }

            try
            {
                activeInfo = Shove._Security.Encrypt.DecryptSES(activeInfo, SitePublicFunction.PublicKey, "UTF-8");
            }
            catch
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }

            string[] infos = activeInfo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            long ID = -1;
            DateTime time;
            string email = string.Empty;
            if (infos.Length <= 3)
            {
                ID = _Convert.StrToLong(infos[0], -1);
                time = _Convert.StrToDateTime(infos[1], System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                email = infos[2];
            }
            else
            {
                SitePublicFunction.SysError(new Exception("无效的参数"));
                return false;
            }


            // The user id comes from the decrypted link, not from the session, so activation works
            // without signing in.
            User user = User.Create(ID);
            if (user.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无会员信息"));

                return false;
            }
            // An already validated address redirects to alreadyActiveUrl when one is given, and
            // returns false either way.
            if (user.IsEmailValided)
            {
                if (!string.IsNullOrEmpty(alreadyActiveUrl))
                {
                    HttpContext.Current.Response.Redirect(alreadyActiveUrl);
                }
                return false;
            }

            string erMsg = string.Empty;
            string str0 = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            DateTime str = _Convert.StrToDateTime(str0, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            TimeSpan str1 = new TimeSpan(time.Ticks);
            TimeSpan str2 = new TimeSpan(str.Ticks);
            // The link's age is the absolute difference between its time and now, compared with
            // verifyOverTime*60 minutes. With 2, a link made 150 minutes ago exceeds 120 and goes
            // to overTimeUrl.
            TimeSpan str3 = str1.Subtract(str2).Duration();
            if (str3.TotalMinutes > (verifyOverTime * 60))
            {
                HttpContext.Current.Response.Redirect(overTimeUrl);
                return false;
            }

            // The address from the link is stored before IsEmailValided is set, because the Email
            // setter clears the flag on any change.
            if (user.Email != email)
            {
                user.Email = email;
            }
            user.IsEmailValided = true;



            if (!user.Update(out erMsg))
            {
                HttpContext.Current.Response.Redirect(activeFailedUrl);
                return false;
            }

            return true;
        }

        #endregion

        #region UpgradeNextLevelNeed - 会员升级新等级所需要的信息

        /// <summary>
        /// 会员升级新等级所需要的信息
        /// </summary>
        ///<param name="type">1:消费,2:积分</param>
        /// <returns>若起所需要的金钱或者积分</returns>
        public double UpgradeNextLevelNeed(int type)
        {
            // type 1 returns the spend still needed for the next group, floored at 0: 1000 - 300
            // gives 700, and 1000 - 1200 gives 0. type 2 throws; any other type and having no next
            // group return 0.
            double needMoneyOrIntegral = 0;
            UserGroup group = UserGroup.Next;
            if (group == null)
            {
                return 0;
            }
            if (type == 1)
            {
                needMoneyOrIntegral = group.ShoppingMoney - ShoppingSumMoney;
            }
            else if (type == 2)
            {
                throw new Exception("此逻辑还未完善");
            }
            if (needMoneyOrIntegral < 0)
            {
                needMoneyOrIntegral = 0;
            }
            return needMoneyOrIntegral;
        }
        #region 后台人工充值

        /// <summary>
        /// 用于后台人工充值
        /// </summary>
        public virtual bool ArtificiallyCZ(long userId, double money, out string erMsg)
        {
            // Adds money to this object's balance through ChangeBanlance, with userId recorded as
            // the related user and 手工充值 as the operation. It then stores a PayByHand pay detail
            // for userId with Status 1.
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(ReturnTypes.未知错误, new string[0]);
                return false;
            }

            try
            {
                //修改会员账户余额
                bool isA = ChangeBanlance(money, 0, -1, null, "", userId, SitePublicEnum.OperType.手工充值, "会员手工充值", out erMsg);
                if (!isA)
                {
                    erMsg = "用户账户余用户账户明细写入失败额更新失败!";
                    return false;
                }

                //添加充值明细
                UserPayDetail userPayDetail = UserPayDetail.Create();

                userPayDetail.UserId = userId;
                userPayDetail.PayType = "PayByHand";
                // Money and RealMoney are equal because no fee is charged: 200 in gives 200
                // recorded.
                userPayDetail.Money = money;
                userPayDetail.FormalitiesFees = 0;
                userPayDetail.RealMoney = money;
                userPayDetail.Status = 1;
                userPayDetail.DateTime = System.DateTime.Now;
                userPayDetail.Description = "手工充值";

                if (!userPayDetail.Add(out erMsg))
                {
                    erMsg = "用户账户充值明细写入失败!";
                    CloseFactory(true);
                    return false;
                }
                CloseFactory(false);
            }
            catch (Exception excep)
            {
                CloseFactory(false);

                SitePublicFunction.RecordError(excep);
                erMsg = excep.ToString();
                return false;
            }

            return true;
        }
        #endregion 后台人工充值

        #region 解决TypeId字段
        /// <summary>
        /// 填充域值
        /// </summary>
        /// <param name="fieldName">域名</param>
        /// <param name="value">域值</param>
        public override void SetProperty(string fieldName, object value)
        {
            // Maps the TypeId column name to the GroupId property for the base class's name-based
            // access, matching Init and Update, which use TypeId for the group.
            if (fieldName == "TypeId")
            {
                fieldName = "GroupId";
            }
            base.SetProperty(fieldName, value);
        }
        public override object GetProperty(string fieldName)
        {
            // Same mapping for reads, so getting "TypeId" returns GroupId.
            if (fieldName == "TypeId")
            {
                fieldName = "GroupId";
            }
            return base.GetProperty(fieldName);
        }
        #endregion 解决TypeId字段
        #endregion
    }
}
