/*
 * Loads one row of the F8_Coupons table into properties, either by id (open the inherited Factory,
 * query the QueryFields columns, close) or from a supplied DataRow; both paths go through Init.
 * The linked CouponType and CouponMoney are fetched lazily from TypeId and MoneyId and kept on the
 * instance until Dispose drops them. Update runs VerifyUpdate, writes twenty columns back by Id
 * and removes the "Coupon." + ID cache entry; Active sets the releasing user and status and then
 * calls Update. CheckIsValid tests an order's lines against the coupon's product rules and minimum
 * spend to produce an offset amount. SendDonateMSG fills message templates read from options and
 * queues SMS and email tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// Coupon
    /// </summary>
    public class Coupon : Base.Service, IDisposable
    {
        #region 成员变量

        /// <summary>
        /// Backing field for Status; the Status getter can overwrite it, and Update writes this
        /// field rather than the property.
        /// </summary>
        private SitePublicEnum.CouponStatus _Status;
        private CouponType m_CouponType;
        private CouponMoney m_CouponMoney;
        #endregion

        #region 属性

        #region 外键属性

        #endregion

        #region 从表属性
        public DateTime ActiveTime { get; set; }

        public System.String BarCodeImage { get; set; }

        public System.String Batch { get; set; }

        public System.String CouponNo { get; set; }


        public System.String DeleReason { get; set; }

        public System.String EleCoupon { get; set; }

        public DateTime EndTime { get; set; }

        public long MoneyId { get; set; }

        public long OrderId { get; set; }

        public System.String Password { get; set; }

        public System.String ReleaseMobile { get; set; }


        public DateTime ReleaseTime { get; set; }

        public long ReleaseUserId { get; set; }

        /// <summary>
        /// Reading Status has a side effect: once EndTime is earlier than the current time, _Status
        /// is set to 过期 and stays that way. A later Update then stores 过期 only if Status was read
        /// first, because Update sends _Status directly.
        /// </summary>
        public SitePublicEnum.CouponStatus Status
        {
            get
            {
                if (this.EndTime < DateTime.Now)
                {
                    _Status = SitePublicEnum.CouponStatus.过期;
                }
                return this._Status;
            }
            set { this._Status = value; }
        }

        public long TypeId { get; set; }

        public DateTime UseTime { get; set; }

        public bool DeviceP { get; set; }

        public bool DeviceM { get; set; }

        public bool DeviceApp { get; set; }

        public double MinShoppingMoney { get; set; }

        /// <summary>
        /// 券类型
        /// </summary>
        public CouponType CouponType
        {
            get
            {
                // Loaded once from TypeId on first read and reused afterwards; changing TypeId
                // later does not refresh it until Dispose sets the field back to null.
                if (this.m_CouponType == null)
                {
                    this.m_CouponType = CouponType.Create(this.TypeId);
                }
                return this.m_CouponType;
            }
        }

        /// <summary>
        /// 优惠劵
        /// </summary>
        public CouponMoney CouponMoney
        {
            get
            {
                // Same lazy pattern keyed on MoneyId; CheckIsValid and SendDonateMSG both read
                // Money through this property, so the first of them triggers the load.
                if (this.m_CouponMoney == null)
                {
                    this.m_CouponMoney = CouponMoney.Create(this.MoneyId);
                }
                return this.m_CouponMoney;
            }
        }

        #endregion

        #endregion

        #region 构造函数

        /// <summary>
        /// The finalizer has an empty body; Dispose suppresses it after clearing the cached
        /// objects.
        /// </summary>
        ~Coupon()
        {
        }

        #region IDisposable 成员

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        /// <summary>
        /// The isDispose flag makes repeated calls do nothing. Only the two lazily loaded
        /// references are dropped, so reading CouponType or CouponMoney after Dispose loads them
        /// again.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
            {
                return;
            }
            
            
            this.m_CouponType = null;
            this.m_CouponMoney = null;
            
            isDispose = true;
        }
        #endregion

        /// <summary>
        /// Coupon 构造函数
        /// </summary>
        protected Coupon()
            : this(-1)
        {
        }

        /// <summary>
        /// Coupon 构造函数
        /// </summary>
        /// <param name="id">Id</param>
        protected Coupon(long id)
            : base()
        {
            // Set before the id check so that even an unloaded instance, such as the one Create()
            // builds with id -1, has a table name.
            TableName = "F8_Coupons";

            // A non-positive id leaves every property at its default and never touches the
            // database.
            if (id <= 0)
                return;
            // If the factory cannot be opened, the object stays unpopulated and no error is
            // reported to the caller.
            if (!this.OpenFactory(false))
                return;

            DataTable dtResult = null;

            try
            {
                // Filters by the numeric id with begin index and page size 0; only the QueryFields
                // columns are read, which are exactly the columns Init indexes.
                dtResult = Factory.Open(
                    TableName,
                    new FieldCollect(QueryFields),
                    "Id=" + id,
                    string.Empty,
                    0,
                    0
                    );
            }
            catch (Exception ex)
            {
                // On a query exception the factory is closed with true, the error is recorded, and
                // the object is left unpopulated.
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            // No matching row leaves the object unpopulated; the table is still disposed if it
            // exists.
            if (dtResult == null || dtResult.Rows.Count <= 0)
            {
                if (dtResult != null)
                {
                    dtResult.Dispose();
                }
                return;
            }

            // Only the first row is used; the table is disposed right after Init has copied the
            // values.
            Init(dtResult.Rows[0]);
            dtResult.Dispose();
        }
        /// <summary>
        /// Builds from an already fetched row without opening the factory; the row must carry every
        /// column Init reads.
        /// </summary>
        protected Coupon(DataRow rowInfo)
            : base()
        {
            TableName = "F8_Coupons";
            Init(rowInfo);
        }

        /// <summary>
        /// A null row is ignored. Otherwise each column is read by name, since DataRow throws for
        /// an absent column, turned into a string and converted with a fallback. Unparsable dates
        /// fall back to the current time formatted to whole seconds. ReleaseUserId, TypeId and
        /// Status fall back to 1, Id, OrderId and MoneyId to 0, the device flags to false and
        /// MinShoppingMoney to 0.
        /// </summary>
        private void Init(DataRow rowInfo)
		{
			if (rowInfo == null)
			{
				return;
			}

			this.ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), 0);
			this.CouponNo = rowInfo["CouponNo"].ToString();
			this.ActiveTime = Shove._Convert.StrToDateTime(rowInfo["ActiveTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			this.BarCodeImage = rowInfo["BarCodeImage"].ToString();
			this.Batch = rowInfo["Batch"].ToString();
			this.DeleReason = rowInfo["DeleReason"].ToString();
			this.EleCoupon = rowInfo["EleCoupon"].ToString();
			// An empty EndTime becomes the current time truncated to seconds, e.g. 10:00:00.700
			// gives 10:00:00. That value is already earlier than DateTime.Now, so the Status
			// getter reports 过期 for such a coupon.
			this.EndTime = Shove._Convert.StrToDateTime(rowInfo["EndTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			this.Password = rowInfo["Password"].ToString();
			this.ReleaseMobile = rowInfo["ReleaseMobile"].ToString();
			this.ReleaseTime = Shove._Convert.StrToDateTime(rowInfo["ReleaseTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			this.ReleaseUserId = Shove._Convert.StrToInt(rowInfo["ReleaseUserId"].ToString(), 1);
			this.OrderId = Shove._Convert.StrToLong(rowInfo["OrderId"].ToString(), 0);
			this.MoneyId = Shove._Convert.StrToInt(rowInfo["MoneyId"].ToString(), 0);
			this.TypeId = Shove._Convert.StrToInt(rowInfo["TypeId"].ToString(), 1);
			this.UseTime = Shove._Convert.StrToDateTime(rowInfo["UseTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The stored integer is cast straight to the enum through the setter, so a value with
            // no named member is kept as is.
            this.Status = (SitePublicEnum.CouponStatus)Shove._Convert.StrToInt(rowInfo["Status"].ToString(), 1);
            this.DeviceP = Shove._Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
            this.DeviceM = Shove._Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            this.DeviceApp = Shove._Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
            this.MinShoppingMoney = Shove._Convert.StrToDouble(rowInfo["MinShoppingMoney"].ToString(), 0);
        }

        #endregion

        #region 工厂模式生成

        /// <summary>
        /// Uses the parameterless constructor, which chains to id -1, so the result has TableName
        /// set and no data loaded.
        /// </summary>
        public static Coupon Create()
        {
            return new Coupon();
        }

        /// <summary>
        /// 工厂模式生成Coupon
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>Coupon</returns>
        public static Coupon Create(long id)
        {
            // Passes the id together with 120 to ServiceFactoryCreator; Update and Active
            // afterwards remove the "Coupon." + ID cache entry so the next load sees saved values.
            return Base.ServiceFactoryCreator.Create<Coupon>(id, 120);
        }
        public static List<Coupon> Create(long[] ids)
        {
            // Batch load by ids, using the same table name and QueryFields column list as the
            // single-id constructor.
            return Base.ServiceFactoryCreator.Create<Coupon, Coupon>("F8_Coupons", ids, QueryFields);
        }
        public static Coupon Create(DataRow rowInfo)
        {
            return Base.ServiceFactoryCreator.Create<Coupon>(rowInfo, 120);
        }
        #endregion

        #region Service 成员

        /// <summary>
        /// VerifyUpdate runs first, so an object with ReleaseUserId 0 or less never reaches the
        /// database.
        /// </summary>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            // The field names and the values below are paired by position; adding, removing or
            // reordering one list without the other writes values into the wrong columns.
            FieldCollect fList = new FieldCollect(
                "CouponNo",
                "ActiveTime",
                "BarCodeImage",
                "Batch",
                "DeleReason",
                "EleCoupon",
                "EndTime",
                "MoneyId",
                "OrderId",
                "Password",
                "ReleaseMobile",
                "ReleaseTime",
                "ReleaseUserId",
                "Status",
                "TypeId",
                "UseTime",
                "DeviceP",
                "DeviceM",
                "DeviceApp",
                "MinShoppingMoney");
            // ActiveTime and EndTime are formatted through FormatDateTimeToString, while
            // ReleaseTime and UseTime are passed as DateTime values.
            FieldValueCollect vList = new FieldValueCollect(
                CouponNo,
                SitePublicFunction.FormatDateTimeToString(ActiveTime),
                BarCodeImage,
                Batch,
                DeleReason,
                EleCoupon,
                SitePublicFunction.FormatDateTimeToString(EndTime),
                MoneyId,
                OrderId,
                Password,
                ReleaseMobile,
                ReleaseTime,
                ReleaseUserId,
                _Status,
                TypeId,
                UseTime,
                DeviceP,
                DeviceM,
                DeviceApp,
                MinShoppingMoney
                );

            // The base class may append further field and value pairs by reference before the
            // write.
            AddExtendFieldCollect(ref fList, ref vList);

            if (!this.OpenFactory(true))
			{
				// The factory is opened with true here, unlike the constructor and the collection
				// methods, which pass false.
				erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorOpenFactory);
                return false;
			}
            long result = -1;
            try
            {
                // Updates only the row whose Id equals this instance's ID; the return value is
                // compared with 1 below.
                result = Factory.Update(TableName, fList, vList, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                // The cache entry is dropped even when the write throws, so the next Create(id)
                // reloads from the table.
                CacheData.Remove("Coupon." + ID);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // A result below 1, for example when no row has this Id, is reported as 修改失败 and the
            // cache is left untouched.
            if (result < 1)
            {
                CloseFactory(true);
                erMsg = "修改失败";
                return false;
            }

            CloseFactory(false);
            CacheData.Remove("Coupon." + ID);

            return true;
		}
        /// <summary>
        /// 使券启用
        /// </summary>
        /// <param name="user"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Active(User user, out string erMsg)
        {
            // Requires a user with a positive ID. The release user and 已发放 status are set in
            // memory before Update, and they remain on the object even if Update fails.
            erMsg = string.Empty;

            if (user == null || user.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorUserSessionOverTime);
                return false;
            }

            ReleaseUserId = user.ID;
            _Status = SitePublicEnum.CouponStatus.已发放;

            return Update(out erMsg);
        }

        /// <summary>
        /// 验证优惠券是否可用
        /// </summary>
        /// <param name="details"></param>
        /// <param name="type"></param>
        /// <param name="giftExchangeProductId"></param>
        /// <param name="offsetMoney"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool CheckIsValid(List<OrderDetail> details, SitePublicEnum.CouponType type, long giftExchangeProductId, out double offsetMoney, out string erMsg)
        {
            // Anything whose status sorts after 已结清 in the enum, or whose EndTime has passed, is
            // rejected with an error that names CouponNo.
            erMsg = string.Empty;
            offsetMoney = 0;

            if (this.Status > Business.SitePublicEnum.CouponStatus.已结清
                || this.EndTime < DateTime.Now)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorCouponStatus, new string[] { this.CouponNo });
                return false;
            }

            // Both the id list and each probe are wrapped in commas so that IndexOf matches whole
            // ids only. With ReleIds "3,15" the list becomes ",3,15,"; a type 5 probes ",5," and
            // misses, while a bare "5" would have matched inside "15".
            string ids = "," + this.CouponType.ReleIds + ",";
            string isId = string.Empty;

            bool isHave = false;

            double ActualMoney = 0;
            for(int i = 0; i < details.Count; i++)
            {
                isHave = false;
                if (this.CouponType.ReleType == Business.SitePublicEnum.CouponReleProductType.关联指定类别)
                {
                    if (type == Business.SitePublicEnum.CouponType.优惠券)
                    {
                        isId = "," + details[i].Product.TypeId + ",";
                    }
                    else
                    {
                        // For a gift card only the line whose ProductId equals
                        // giftExchangeProductId is tested; every other line probes ",-1,", which
                        // matches only if -1 is in the list.
                        isId = details[i].ProductId == giftExchangeProductId ? "," + details[i].Product.TypeId + "," : ",-1,";
                    }
                    //如果类别存在该类别中
                    if(ids.IndexOf(isId) >= 0)
                    {
                        isHave = true;
                    }
                }
                else if (this.CouponType.ReleType == Business.SitePublicEnum.CouponReleProductType.关联指定产品)
                {
                    if (type == Business.SitePublicEnum.CouponType.优惠券)
                    {
                        isId = "," + details[i].ProductId + ",";
                    }
                    else
                    {
                        isId = details[i].ProductId == giftExchangeProductId ? "," + details[i].ProductId + "," : ",-1,";
                    }
                    //如果产品类别存在该类别中
                    if (ids.IndexOf(isId) >= 0)
                    {
                        isHave = true;
                    }
                }
                else if (this.CouponType.ReleType == Business.SitePublicEnum.CouponReleProductType.关联所有类别)
                {
                    // With 关联所有类别 every line counts. A ReleType matching none of the three
                    // branches leaves every line unmatched, so ActualMoney stays 0.
                    isHave = true;
                }

                if (isHave)
                {
                    // ActualMoney is the sum of ActualPrice over matching lines only, e.g. lines
                    // of 60 and 50 with only the first matching give 60.
                    ActualMoney += details[i].ActualPrice;
                    if (type == Business.SitePublicEnum.CouponType.礼品卡)
                    {
                        if (details[i].ProductId == giftExchangeProductId)
                        {
                            // The detail is tagged with this coupon's ID and the offset becomes
                            // its PriceVip. If several lines carry the gift product, the last one
                            // sets the offset, and the tags remain even when the method then
                            // returns false.
                            details[i].GiftCouponId = this.ID;
                            offsetMoney = details[i].PriceVip;
                        }
                    }
                }
            }

            // The comparison is strict. With MinShoppingMoney 100, a matching total of exactly 100
            // fails and 100.01 passes. A 优惠券 then takes the face value from CouponMoney; a gift
            // card keeps the offset set in the loop.
            if (ActualMoney > this.MinShoppingMoney)
            {
                if (type == Business.SitePublicEnum.CouponType.优惠券)
                {
                    offsetMoney = this.CouponMoney.Money;
                }
                return true;
            }
            erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorCouponCanNotBeUsed);
            return false;
        }

        /// <summary>
        /// Accepts every object; nothing is checked before an add.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            // The only update rule is a positive ReleaseUserId; failing it reuses the
            // session-timeout error code.
            if (ReleaseUserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErrorCode.ErrorUserSessionOverTime);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// 发送优惠券通知
        /// </summary>
        /// <param name="type">1:新注册会员 2:发表评论 3:下订单</param>
        /// <param name="user"></param>
        /// <param name="order"></param>
        /// <param name="orderDetail"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool SendDonateMSG(int type, User user, Order order, OrderDetail orderDetail, out string erMsg)
        {
            // type must be 1, 2 or 3 and user must be non-null; type 3 and type 2 additionally
            // need an order or an order detail below.
            erMsg = string.Empty;

            if (type < 1 || type > 3 || user == null)
            {
                erMsg = "无效的参数";
                return false;
            }
            // Each option-id array is indexed by type - 1, so type 2 takes the second entry of all
            // five arrays.
            long bActive = new long[] { 11122L, 11124L, 11126L }[type - 1];//是否启用
            long bMSG = new long[] { 11138L, 11139L, 11140L }[type - 1];//短信
            long bEmail = new long[] { 11141L, 11142L, 11143L }[type - 1];//邮箱
            long bShopMSG = new long[] { 11144L, 11145L, 11146L }[type - 1];//门店短信
            long bShopEmail = new long[] { 11147L, 11148L, 11149L }[type - 1];//门店邮箱
            int bOrder = 0;

            // When the per-type switch option is off, nothing is sent and the call still counts as
            // a success.
            if (!Option.GetBoolean(bActive))
            {
                return true;
            }

            string receiver = string.Empty;
            string mobile = string.Empty;
            string email = string.Empty;
            string createTime = string.Empty;
            string orderNo = string.Empty;
            string totalMoney = string.Empty;

            string couponTitle = string.Empty;
            string couponMoney = string.Empty;
            string couponNo = this.CouponNo;
            string couponExpired = this.EndTime.ToString("yyyy-MM-dd HH:mm:ss");

            string productNames = string.Empty;
            string shopNames = string.Empty;
            string shopMobile = string.Empty;
            string shopEmail = string.Empty;
            string shopAdd = string.Empty;
            string commentContent = string.Empty;
            //预定
            string downPayment = string.Empty;
            //未付款
            string unpaidAmount = string.Empty;
            // Type 3 alone fills the member contact fields and reads the option that decides
            // whether deposit placeholders get replaced. Unpaid amount is ActualTotalMoney minus
            // TotalPrepaidAmount, e.g. 500 - 200 gives 300. ASCII commas in product names become
            // full-width commas.
            if (type == 3)
            {
                if (order == null || order.ID <= 0)
                {
                    erMsg = "无效的参数";
                    return false;
                }
                bOrder = Option.GetInt((int)SitePublicEnum.OptionConstInt.InvitedLetterTransactionRequire);
                orderNo = order.OrderNo;//订单编号
                productNames = order.ProductNames.Replace(',', '，');//产品信息
                totalMoney = order.ActualTotalMoney.ToString();
                downPayment = order.TotalPrepaidAmount.ToString();
                unpaidAmount = (order.ActualTotalMoney - order.TotalPrepaidAmount).ToString();

                mobile = order.Mobile;
                email = order.Email;
                receiver = order.Receiver;
            }
            else if (type == 2)
            {
                if (orderDetail == null || orderDetail.ID < 1)
                {
                    erMsg = "无效的参数";
                    return false;
                }
                orderNo = orderDetail.Order.OrderNo;//订单编号
                totalMoney = orderDetail.Order.ActualTotalMoney.ToString();
                productNames = orderDetail.ProductName;//产品名称
                // Only the first returned comment's content is used; an empty list leaves
                // commentContent empty, and erMsg is overwritten by this query.
                List<ProductComment> commentList = ProductCommentCollection.Create().ChildrensByObject("UserId=" + user.ID + " and OrderDetailId=" + orderDetail.ID, string.Empty, 0, 0, out erMsg);
                if (commentList.Count > 0)
                {
                    commentContent = commentList[0].Content;
                }

                createTime = user.DateTime.ToString("yyyy年MM月dd日HH时mm分ss秒");
            }
            // Only types 1 and 2 reach here with both contacts empty. In that case the coupon is
            // bound to the user in memory only, since nothing here saves it.
            if (string.IsNullOrEmpty(email) && string.IsNullOrEmpty(mobile))
            {
                this.ReleaseUserId = user.ID;
            }

            // The face value and a title chosen from the linked CouponMoney's type fill two
            // placeholders in every template.
            couponMoney = this.CouponMoney.Money.ToString();
            if (this.CouponMoney.CouponType == SitePublicEnum.CouponType.优惠券)
            {
                couponTitle = "现金优惠券";
            }
            else
            {
                couponTitle = "礼品优惠券";
            }

            //发送手机短信
            string MSG = Option.GetString(bMSG);
            string MSGEmail = Option.GetString(bEmail);
            string shopMSG = Option.GetString(bShopMSG);
            string shopMSGEmail = Option.GetString(bShopEmail);

            // Sent only when both the template option and the mobile are non-empty. The payload is
            // the recipient, then "###", then the template with each 【…】 placeholder replaced.
            if (!string.IsNullOrEmpty(MSG) && !string.IsNullOrEmpty(mobile))
            {
                MSG = mobile + "###" + MSG;
                MSG = MSG.Replace("【会员名】", receiver)//会员名
                    .Replace("【会员手机号码】", mobile)//会员手机号码
                    .Replace("【评论内容】", commentContent)//最新评论内容
                    .Replace("【注册时间】", createTime)//注册时间
                    .Replace("【订单编号】", orderNo)//订单编号
                    .Replace("【订单金额】", totalMoney)//订单金额
                    .Replace("【收货人手机号码】", mobile)//收货人手机号码
                    .Replace("【产品名称】", productNames)//产品名称
                    .Replace("【门店名称】", shopNames)//门店名称
                    .Replace("【门店手机号码】", shopMobile)//门店手机号码
                    .Replace("【门店地址】", shopAdd)//门店地址
                    .Replace("【优惠券类型】", couponTitle)//优惠券类型
                    .Replace("【优惠券号】", couponNo)//优惠券号
                    .Replace("【优惠券面值】", couponMoney)//优惠券面值
                    .Replace("【优惠券有效期】", couponExpired);//优惠券有效期
                // Deposit and unpaid placeholders are filled only when the order option equals 1,
                // which only type 3 can set; otherwise they stay literally in the text.
                if (bOrder == 1)
                {
                    MSG = MSG.Replace("【预定金额】", downPayment)
                        .Replace("【未付款金额】", unpaidAmount);
                }
                // Queuing failure returns at once, so the later channels are not attempted.
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, MSG, "通知会员短信内容"))
                {
                    erMsg = "发送会员短信失败";
                    return false;
                }
            }
            //发送邮件
            if (!string.IsNullOrEmpty(MSGEmail) && !string.IsNullOrEmpty(email))
            {
                MSGEmail = email + "###" + MSGEmail;
                MSGEmail = MSGEmail.Replace("【会员名】", receiver)//会员名
                .Replace("【会员手机号码】", mobile)//会员手机号码
                .Replace("【评论内容】", commentContent)//最新评论内容
                .Replace("【注册时间】", createTime)//注册时间
                .Replace("【订单编号】", orderNo)//订单编号
                .Replace("【订单金额】", totalMoney)//订单金额
                .Replace("【收货人手机号码】", mobile)//收货人手机号码
                .Replace("【产品名称】", productNames)//产品名称
                .Replace("【门店名称】", shopNames)//门店名称
                .Replace("【门店手机号码】", shopMobile)//门店手机号码
                .Replace("【门店地址】", shopAdd)//门店地址
                .Replace("【优惠券类型】", couponTitle)//优惠券类型
                .Replace("【优惠券号】", couponNo)//优惠券号
                .Replace("【优惠券面值】", couponMoney)//优惠券面值
                .Replace("【优惠券有效期】", couponExpired);//优惠券有效期
                if (bOrder == 1)
                {
                    MSGEmail = MSGEmail.Replace("【预定金额】", downPayment)
                        .Replace("【未付款金额】", unpaidAmount);
                }
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, MSGEmail, "通知会员邮件内容"))
                {
                    erMsg = "发送会员邮件失败";
                    return false;
                }
            }
            //发送门店短信
            if (!string.IsNullOrEmpty(shopMSG) && !string.IsNullOrEmpty(shopMobile))
            {
                shopMSG = shopMobile + "###" + shopMSG;
                shopMSG = shopMSG.Replace("【会员名】", receiver)//会员名
                .Replace("【会员手机号码】", mobile)//会员手机号码
                .Replace("【评论内容】", commentContent)//最新评论内容
                .Replace("【注册时间】", createTime)//注册时间
                .Replace("【订单编号】", orderNo)//订单编号
                .Replace("【订单金额】", totalMoney)//订单金额
                .Replace("【收货人手机号码】", mobile)//收货人手机号码
                .Replace("【产品名称】", productNames)//产品名称
                .Replace("【门店名称】", shopNames)//门店名称
                .Replace("【门店手机号码】", shopMobile)//门店手机号码
                .Replace("【门店地址】", shopAdd)//门店地址
                .Replace("【优惠券类型】", couponTitle)//优惠券类型
                .Replace("【优惠券号】", couponNo)//优惠券号
                .Replace("【优惠券面值】", couponMoney)//优惠券面值
                .Replace("【优惠券有效期】", couponExpired);//优惠券有效期
                if (bOrder == 1)
                {
                    shopMSG = shopMSG.Replace("【预定金额】", downPayment)
                        .Replace("【未付款金额】", unpaidAmount);
                }
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, shopMSG, "通知门店短信内容"))
                {
                    erMsg = "发送门店短信失败";
                    return false;
                }
            }
            // Shop email follows the same pattern; here the 【门店手机号码】 placeholder is filled with
            // shopEmail.
            if (!string.IsNullOrEmpty(shopMSGEmail) && !string.IsNullOrEmpty(shopEmail))
            {
                shopMSGEmail = shopEmail + "###" + shopMSGEmail;
                shopMSGEmail = shopMSGEmail.Replace("【会员名】", receiver)//会员名
                .Replace("【会员手机号码】", mobile)//会员手机号码
                .Replace("【评论内容】", commentContent)//最新评论内容
                .Replace("【注册时间】", createTime)//注册时间
                .Replace("【订单编号】", orderNo)//订单编号
                .Replace("【订单金额】", totalMoney)//订单金额
                .Replace("【收货人手机号码】", mobile)//收货人手机号码
                .Replace("【产品名称】", productNames)//产品名称
                .Replace("【门店名称】", shopNames)//门店名称
                .Replace("【门店手机号码】", shopEmail)
                .Replace("【门店地址】", shopAdd)//门店地址
                .Replace("【优惠券类型】", couponTitle)//优惠券类型
                .Replace("【优惠券号】", couponNo)//优惠券号
                .Replace("【优惠券面值】", couponMoney)//优惠券面值
                .Replace("【优惠券有效期】", couponExpired);//优惠券有效期
                if (bOrder == 1)
                {
                    shopMSGEmail = shopMSGEmail.Replace("【预定金额】", downPayment)
                        .Replace("【未付款金额】", unpaidAmount);
                }
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, shopMSGEmail, "通知门店邮件内容"))
                {
                    erMsg = "发送门店邮件失败";
                    return false;
                }
            }
            // Reached when every enabled channel was queued or skipped for lack of a template or
            // address.
            return true;
        }

        #region Coupon 成员

        /// <summary>
        /// Column list for single and batch loads; Init reads each of these by name, so a column
        /// dropped from here breaks Init.
        /// </summary>
        public static string[] QueryFields = new string[] { 
            "Id",
            "CouponNo",
            "ActiveTime",
            "BarCodeImage",
            "Batch",
            "DeleReason",
            "EleCoupon",
            "EndTime",
            "MoneyId",
            "OrderId",
            "Password",
            "ReleaseMobile",
            "ReleaseTime",
            "ReleaseUserId",
            "Status",
            "TypeId",
            "UseTime",
            "DeviceP",
            "DeviceM",
            "DeviceApp",
            "MinShoppingMoney"
        };
        #endregion
    }
}
