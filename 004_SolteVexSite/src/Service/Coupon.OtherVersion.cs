/*
 * Loads, saves, validates and announces one coupon row of F8_Coupons. Creation follows the Create
 * overloads, into the constructors, then Init, which fills each property from text with fallbacks.
 * Status reads as 过期 once EndTime has passed, whatever was stored, and CouponType and CouponMoney
 * are looked up from TypeId and MoneyId on first access and cached until Dispose. Active sets the
 * releasing user and status, then calls Update, which requires ReleaseUserId above zero and at
 * least one changed row. CheckIsValid totals the qualifying order lines against MinShoppingMoney
 * and reports the discount, and SendDonateMSG fills message templates from options and queues them
 * through SitePublicThread.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Shove;
using SolteVex.Site.Business;
using Shove.DatabaseFactory;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    #region 优惠券实体
    public class Coupon : Base.Service, IDisposable
    {
        #region 公共字段
        public DateTime ActiveTime { get; set; }
        public string BarCodeImage { get; set; }
        public string Batch { get; set; }
        public string CouponNo { get; set; }
        public string DeleReason { get; set; }
        public string EleCoupon { get; set; }
        public DateTime EndTime { get; set; }
        public long MoneyId { get; set; }
        public long OrderId { get; set; }
        public string Password { get; set; }
        public string ReleaseMobile { get; set; }
        public DateTime ReleaseTime { get; set; }
        public long ReleaseUserId { get; set; }
        private SitePublicEnum.CouponStatus _Status;
        /// <summary>
        /// The getter writes 过期 into _Status once EndTime has passed, and Update saves _Status, so
        /// an expired coupon read before saving is stored as 过期. For example, EndTime yesterday
        /// with a stored 已发放 reads as 过期 from then on.
        /// </summary>
        public SitePublicEnum.CouponStatus Status 
        { 
            get
            {
                if (this.EndTime < DateTime.Now)
                {
                    this._Status = SitePublicEnum.CouponStatus.过期;
                }
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }
        public long TypeId { get; set; }
        public DateTime UseTime { get; set; }
        public bool DeviceP { get; set; }
        public bool DeviceM { get; set; }
        public bool DeviceApp { get; set; }
        public double MinShoppingMoney { get; set; }
        /// <summary>
        /// 优惠券类型
        /// </summary>
        private CouponType m_CouponType;
        public CouponType CouponType
        {
            get
            {
                if (this.m_CouponType == null)
                {
                    // Looked up from TypeId on first access; changing TypeId afterwards does not
                    // refresh the cached object.
                    this.m_CouponType = CouponType.Create(this.TypeId);
                }
                return this.m_CouponType;
            }
        }
        /// <summary>
        /// 面值
        /// </summary>
        private CouponMoney m_CouponMoney;
        public CouponMoney CouponMoney
        {
            get
            {
                if (this.m_CouponMoney == null)
                {
                    // Looked up from MoneyId on first access and kept, so a later MoneyId change
                    // is not reflected until Dispose.
                    this.m_CouponMoney = CouponMoney.Create(this.MoneyId);
                }
                return this.m_CouponMoney;
            }
        }
        /// <summary>
        /// Makes _Dispose clear the cached lookups once, whether Dispose or the finalizer runs
        /// first.
        /// </summary>
        private bool isDispose;
        #endregion
        #region 公共方法
        ~Coupon()
        {
            this._Dispose();
        }
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }
        private void _Dispose()
        {
            if (this.isDispose)
            {
                return;
            }
            this.m_CouponType = null;
            this.m_CouponMoney = null;
            this.isDispose = true;
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 
        /// 构造 Coupon 对象。
        /// </summary>
        protected Coupon()
            : this(-1)
        {
        }
        /// <summary>
        /// 构造 Coupon 对象。数字编号
        /// </summary>
        /// <param name="id">数字编号</param>
        protected Coupon(long id)
        {
            this.TableName = "F8_Coupons";
            // Ids of zero or below skip the query and leave every property at its default.
            if (id <= 0)
            {
                return;
            }
            else
            {
                if (!this.OpenFactory(false))
                {
                    return;
                }
                DataTable dt = null;
                try
                {
                    dt = this.Factory.Open(this.TableName, new FieldCollect(QueryFields), "Id=" + id.ToString());
                }
                catch (Exception oe)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(oe);
                    return;
                }
                // Closed with false on the success path; the error branch above closes with true.
                this.CloseFactory(false);
                // No matching row leaves the object unloaded, and the table is disposed on both
                // branches.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    if (dt != null)
                    {
                        dt.Dispose();
                    }
                    return;
                }
                this.Init(dt.Rows[0]);
                dt.Dispose();
            }
        }
        /// <summary>
        /// 构造 Coupon 对象。
        /// </summary>
        /// <param name="rowInfo">数据行属性</param>
        protected Coupon(DataRow rowInfo)
        {
            this.TableName = "F8_Coupons";
            this.Init(rowInfo);
        }
        private void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                return;
            }
            // Dates that fail to parse fall back to the current time, so an empty UseTime reads as
            // the moment of loading. ReleaseUserId, TypeId and Status fall back to 1, and MoneyId,
            // OrderId and Id to 0.
            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.CouponNo = rowInfo["CouponNo"].ToString();
            this.ActiveTime = _Convert.StrToDateTime(rowInfo["ActiveTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.BarCodeImage = rowInfo["BarCodeImage"].ToString();
            this.Batch = rowInfo["Batch"].ToString();
            this.DeleReason = rowInfo["DeleReason"].ToString();
            this.EleCoupon = rowInfo["EleCoupon"].ToString();
            this.EndTime = _Convert.StrToDateTime(rowInfo["EndTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.Password = rowInfo["Password"].ToString();
            this.ReleaseMobile = rowInfo["ReleaseMobile"].ToString();
            this.ReleaseTime = _Convert.StrToDateTime(rowInfo["ReleaseTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Because the fallback is 1, a row with no release user still passes VerifyUpdate.
            this.ReleaseUserId = _Convert.StrToInt(rowInfo["ReleaseUserId"].ToString(), 1);
            this.OrderId = _Convert.StrToLong(rowInfo["OrderId"].ToString(), 0);
            this.MoneyId = _Convert.StrToInt(rowInfo["MoneyId"].ToString(), 0);
            this.TypeId = _Convert.StrToInt(rowInfo["TypeId"].ToString(), 1);
            this.UseTime = _Convert.StrToDateTime(rowInfo["UseTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Set through the property, which stores the value in _Status; the expiry check
            // happens only on reads.
            this.Status = (SitePublicEnum.CouponStatus)_Convert.StrToInt(rowInfo["Status"].ToString(), 1);
            this.DeviceP = _Convert.StrToBool(rowInfo["DeviceP"].ToString(), false);
            this.DeviceM = _Convert.StrToBool(rowInfo["DeviceM"].ToString(), false);
            this.DeviceApp = _Convert.StrToBool(rowInfo["DeviceApp"].ToString(), false);
            this.MinShoppingMoney = _Convert.StrToDouble(rowInfo["MinShoppingMoney"].ToString(), 0);
        }
        public static Coupon Create()
        {
            return new Coupon();
        }
        public static Coupon Create(long id)
        {
            // The id and 120 go to ServiceFactoryCreator; the DataRow overload passes the same
            // number.
            return ServiceFactoryCreator.Create<Coupon>(id, 120);
        }
        public static List<Coupon> Create(long[] ids)
        {
            // Uses QueryFields directly, so that list must name every column Init reads.
            return ServiceFactoryCreator.Create<Coupon, Coupon>("F8_Coupons", ids, QueryFields);
        }
        public static Coupon Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Coupon>(rowInfo, 120);
        }
        #endregion
        #region DAO 操作
        /// <summary>
        /// 修改操作
        /// </summary>
        /// <param name="erMsg">异常消息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }

            // These 20 names pair by position with the 20 values below; adding a column means
            // adding to both at the same index.
            FieldCollect fc = new FieldCollect(new string[]{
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
            });
            // ActiveTime and EndTime are formatted to text by FormatDateTimeToString; the other
            // dates are passed as DateTime values. Status comes from _Status, not from the getter.
            FieldValueCollect fvc = new FieldValueCollect(new object[]{
                this.CouponNo,
                SitePublicFunction.FormatDateTimeToString(this.ActiveTime),
                this.BarCodeImage,
                this.Batch,
                this.DeleReason,
                this.EleCoupon,
                SitePublicFunction.FormatDateTimeToString(this.EndTime),
                this.MoneyId,
                this.OrderId,
                this.Password,
                this.ReleaseMobile,
                this.ReleaseTime,
                this.ReleaseUserId,
                this._Status,
                this.TypeId,
                this.UseTime,
                this.DeviceP,
                this.DeviceM,
                this.DeviceApp,
                this.MinShoppingMoney
            });
            // Both collections are passed by reference, so any pairs AddExtendFieldCollect adds
            // are written in the same update.
            this.AddExtendFieldCollect(ref fc, ref fvc);
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            long n = -1;
            try
            {
                // n holds the row count the factory reports for the update.
                n = this.Factory.Update(this.TableName, fc, fvc, "Id=" + this.ID);
            }
            catch (Exception e)
            {
                this.CloseFactory(true);
                // The cached entry "Coupon."+ID is removed only on this exception path; the
                // success and zero-row paths leave it in place.
                CacheData.Remove("Coupon." + this.ID);
                erMsg = e.Message;
                SitePublicFunction.RecordError(e);
                return false;
            }
            // Zero changed rows, for example when no row has this Id, counts as failure with the
            // message "修改失败".
            if (n < 1)
            {
                this.CloseFactory(true);
                erMsg = "修改失败";
                return false;
            }
            this.CloseFactory(false);
            return true;
        }
        #endregion
        #region 其他操作
        /// <summary>
        /// 启用
        /// </summary>
        /// <param name="user"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Active(User user, out string erMsg)
        {
            erMsg = string.Empty;
            // Rejects a missing user or one without a positive ID before anything is changed.
            if (user == null || user.ID <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            this.ReleaseUserId = user.ID;
            // Assigned to the field directly; if Update then fails, ReleaseUserId and _Status keep
            // their new values in memory.
            this._Status = SitePublicEnum.CouponStatus.已发放;
            return this.Update(out erMsg);
        }
        /// <summary>
        /// 验证有效性【订单】
        /// </summary>
        /// <returns></returns>
        public bool CheckIsValid(List<OrderDetail> details, SitePublicEnum.CouponType type, long giftExchangeProductId, out double offsetMoney, out string erMsg)
        {
            erMsg = string.Empty;
            offsetMoney = 0;
            // Statuses above 2 and expired coupons are rejected with the message for 50003, which
            // carries the coupon number.
            if ((int)this.Status > 2 || this.EndTime < DateTime.Now)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(50003, this.CouponNo);
                return false;
            }
            // Wrapping the id list in commas makes matching exact: with ReleIds "3,15" the text is
            // ",3,15,", so type 15 matches ",15," while type 5 looks for ",5," and does not match
            // inside 15.
            string ids = "," + this.CouponType.ReleIds + ",";
            string productInfo = string.Empty;
            bool bl = false;
            double costAll = 0;
            for (int i = 0; i < details.Count; i++)
            {
                bl = false;
                // For any type other than 优惠券, only the line whose ProductId equals
                // giftExchangeProductId is tested; every other line becomes ",-1,", which matches
                // only if -1 is in the list.
                if (this.CouponType.ReleType == SitePublicEnum.CouponReleProductType.关联指定类别)
                {
                    if (type == SitePublicEnum.CouponType.优惠券)
                    {
                        productInfo = "," + details[i].Product.TypeId + ",";
                    }
                    else
                    {
                        productInfo = details[i].ProductId == giftExchangeProductId ? "," + details[i].Product.TypeId + "," : ",-1,";
                    }
                    if (ids.IndexOf(productInfo) >= 0)
                    {
                        bl = true;
                    }
                }
                else if (this.CouponType.ReleType == SitePublicEnum.CouponReleProductType.关联指定产品)
                {
                    if (type == SitePublicEnum.CouponType.优惠券)
                    {
                        productInfo = "," + details[i].ProductId + ",";
                    }
                    else
                    {
                        productInfo = details[i].ProductId == giftExchangeProductId ? "," + details[i].ProductId + "," : ",-1,";
                    }
                    if (ids.IndexOf(productInfo) >= 0)
                    {
                        bl = true;
                    }
                }
                else if (this.CouponType.ReleType == SitePublicEnum.CouponReleProductType.关联所有类别)
                {
                    // Every line qualifies here; a ReleType matching none of the three branches
                    // leaves every line unqualified.
                    bl = true;
                }
                if (bl == true)
                {
                    // ActualPrice of each qualifying line adds to the total. For a 礼品卡 the
                    // matching line is tagged with this coupon's ID and its PriceVip becomes the
                    // offset; this changes the caller's detail even if the method later returns
                    // false, and the last matching line wins.
                    costAll += details[i].ActualPrice;
                    if (type == SitePublicEnum.CouponType.礼品卡 && details[i].ProductId == giftExchangeProductId)
                    {
                        details[i].GiftCouponId = this.ID;
                        offsetMoney = details[i].PriceVip;
                    }
                }
            }
            // The total must strictly exceed MinShoppingMoney: 100 against a minimum of 100 fails
            // with the message for 50010. An empty detail list totals 0 and passes only with a
            // negative minimum. Only 优惠券 takes the face value as its offset; other types keep the
            // value set in the loop.
            if (costAll > this.MinShoppingMoney)
            {
                if (type == SitePublicEnum.CouponType.优惠券)
                {
                    offsetMoney = this.CouponMoney.Money;
                }
                return true;
            }
            erMsg = SitePublicFunction.BuildReturnMsg(50010);
            return false;
        }
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        /// <summary>
        /// Only ReleaseUserId is checked here; a missing row is caught later by Update's row count.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ReleaseUserId <= 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return false;
            }
            return true;
        }
        #endregion
        #region 私有方法
        /// <summary>
        /// 发送捐赠信息
        /// </summary>
        /// <returns></returns>
        public bool SendDonateMSG(int type, User user, Order order, OrderDetail orderDetail, out string erMsg)
        {
            // Type must be 1, 2 or 3, and a user is required.
            erMsg = string.Empty;
            if (type < 1 || type > 3 || user == null)
            {
                erMsg = "无效的参数";
                return false;
            }
            // Type selects by position from each of these five option-id arrays, so type 2 takes
            // the second entry of each.
            long enableParameterId = new long[] { 11122, 11124, 11126 }[type - 1];
            long mobileContentParameterId = new long[] { 11138, 11139, 11140 }[type - 1];
            long emailContentParameterId = new long[] { 11141, 11142, 11143 }[type - 1];
            long shopMobileContentParameterId = new long[] { 11144, 11145, 11146 }[type - 1];
            long shopEmailContentParameterId = new long[] { 11147, 11148, 11149 }[type - 1];
            // Stays 0 unless type is 3, so the reserve and unpaid placeholders are filled only for
            // orders whose option read below is 1.
            int sendType = 0;
            if (!Option.GetBoolean(enableParameterId))
            {
                // A disabled notice counts as success and sends nothing.
                return true;
            }
            string toPersonNmae = string.Empty;//收件人姓名
            string sShopEmail = string.Empty;//门店邮箱
            string toEmail = string.Empty;//收件人邮箱  
            string sCommentDate = string.Empty;//会员注册时间
            string sOrderNo = string.Empty;//订单号
            string sTotalMoney = string.Empty;//订单金额
            string sMobiles = string.Empty;//收货人手机号
            string sProductName = string.Empty;//产品名称
            string sShopName = string.Empty;//门店名称
            string sShopMobile = string.Empty;//门店手机
            string sShopAddress = string.Empty;//门店地址
            string sCouponTypeName = string.Empty;
            string sCouponNo = this.CouponNo;
            string sMoneyInfo = string.Empty;
            string sValidDate = this.EndTime.ToString("yyyy-MM-dd HH:mm:ss");
            string sCommentContent = string.Empty;//评论内容
            string sReserveAmount = string.Empty;
            string sNotPayAmount = string.Empty;
            // The shop name, shop mobile and shop e-mail fields are never filled here, so their
            // placeholders are replaced with empty text and both shop notices are skipped.
            if (type == 3)//订单
            {
                if (order == null || order.ID <= 0)
                {
                    erMsg = "无效的参数";
                    return false;
                }
                sendType = Option.GetInt(11156);
                sOrderNo = order.OrderNo;//订单号
                // ASCII commas in the product names become full-width commas.
                sProductName = order.ProductNames.Replace(',', '，');//产品名称
                sTotalMoney = order.ActualTotalMoney.ToString();//订单金额
                sReserveAmount = order.TotalPrepaidAmount.ToString();
                // Unpaid amount is the actual total minus the prepaid amount, for example 300 and
                // 100 give "200".
                sNotPayAmount = (order.ActualTotalMoney - order.TotalPrepaidAmount).ToString();
                sMobiles = order.Mobile;//收货人手机号
                toEmail = order.Email;
                toPersonNmae = order.Receiver;
            }
            else if (type == 2)//订单评论
            {
                // A comment notice needs an order detail with a positive ID.
                if (orderDetail == null || orderDetail.ID < 1)
                {
                    erMsg = "无效的参数";
                    return false;
                }
                sOrderNo = orderDetail.Order.OrderNo;//订单号
                sTotalMoney = orderDetail.Order.ActualTotalMoney.ToString();//订单金额
                sProductName = orderDetail.ProductName;//产品名称
                // Only the first comment found for this user and detail is used; with none the
                // content stays empty.
                List<ProductComment> productComments = ProductCommentCollection.Create().ChildrensByObject("UserId=" + user.ID + " and OrderDetailId=" + orderDetail.ID,
                    string.Empty, 0, 0, out erMsg);
                if (productComments.Count > 0)
                {
                    sCommentContent = productComments[0].Content;
                }
                // Filled from user.DateTime in the Chinese date-time format.
                sCommentDate = user.DateTime.ToString("yyyy年MM月dd日HH时mm分ss秒");
            }
            
            // With neither an e-mail nor a mobile, which is always true for type 1, ReleaseUserId
            // takes the user's ID in memory only; nothing here saves it.
            if (string.IsNullOrEmpty(toEmail) && string.IsNullOrEmpty(sMobiles))
            {
                this.ReleaseUserId = user.ID;
            }
            // Reading CouponMoney triggers its lookup from MoneyId on first use.
            sMoneyInfo = this.CouponMoney.Money.ToString();//优惠券面值
            if (this.CouponMoney.CouponType == SitePublicEnum.CouponType.优惠券)
            {
                sCouponTypeName = "现金优惠券";
            }
            else
            {
                sCouponTypeName = "礼品优惠券";
            }
            //会员短信
            string mobileContent = Option.GetString(mobileContentParameterId);//内容
            string eamilContent = Option.GetString(emailContentParameterId);//内容
            string shopMobileContent = Option.GetString(shopMobileContentParameterId);//内容
            string mailContent = Option.GetString(shopEmailContentParameterId);//内容
            // Each notice is queued only when its template and its recipient are both non-empty;
            // the recipient goes first, separated from the text by "###", then the placeholders
            // are replaced.
            if (!string.IsNullOrEmpty(mobileContent) && !string.IsNullOrEmpty(sMobiles))//会员短信
            {
                mobileContent = sMobiles + "###" + mobileContent;
                mobileContent = mobileContent.Replace("【会员名】", toPersonNmae)
                     .Replace("【会员手机号码】", sMobiles)
                     .Replace("【评论内容】", sCommentContent)
                     .Replace("【注册时间】", sCommentDate)
                     .Replace("【订单编号】", sOrderNo)
                     .Replace("【订单金额】", sTotalMoney)
                     .Replace("【收货人手机号码】", sMobiles)
                     .Replace("【产品名称】", sProductName)
                     .Replace("【门店名称】", sShopName)
                     .Replace("【门店手机号码】", sShopMobile)
                     .Replace("【门店地址】", sShopAddress)
                     .Replace("【优惠券类型】", sCouponTypeName)
                     .Replace("【优惠券号】", sCouponNo)
                     .Replace("【优惠券面值】", sMoneyInfo)
                     .Replace("【优惠券有效期】", sValidDate);
                // Reserve and unpaid amounts replace their placeholders only when sendType is 1;
                // otherwise those placeholders stay in the text.
                if (sendType == 1)
                {
                    mobileContent = mobileContent.Replace("【预定金额】", sReserveAmount)
                                                .Replace("【未付款金额】", sNotPayAmount);
                }
                // A failed queue returns false at once, while notices already queued in this call
                // remain queued.
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, mobileContent, "通知会员短信内容"))
                {
                    erMsg = "发送会员短信失败";
                    return false;
                }
            }
            // Member e-mail follows the same template steps as the member text message, addressed
            // to the order's e-mail.
            if (!string.IsNullOrEmpty(eamilContent) && !string.IsNullOrEmpty(toEmail))//会员邮件
            {
                eamilContent = toEmail + "###" + eamilContent;
                eamilContent = eamilContent.Replace("【会员名】", toPersonNmae)
                .Replace("【会员手机号码】", sMobiles)
                .Replace("【评论内容】", sCommentContent)
                .Replace("【注册时间】", sCommentDate)
                .Replace("【订单编号】", sOrderNo)
                .Replace("【订单金额】", sTotalMoney)
                .Replace("【收货人手机号码】", sMobiles)
                .Replace("【产品名称】", sProductName)
                .Replace("【门店名称】", sShopName)
                .Replace("【门店手机号码】", sShopMobile)
                .Replace("【门店地址】", sShopAddress)
                .Replace("【优惠券类型】", sCouponTypeName)
                .Replace("【优惠券号】", sCouponNo)
                .Replace("【优惠券面值】", sMoneyInfo)
                .Replace("【优惠券有效期】", sValidDate);
                if (sendType == 1)
                {
                    eamilContent = eamilContent.Replace("【预定金额】", sReserveAmount)
                                                .Replace("【未付款金额】", sNotPayAmount);
                }
                // The e-mail is queued the same way; a failure here leaves any member text message
                // already queued.
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, eamilContent, "通知会员邮件内容"))
                {
                    erMsg = "发送会员邮件失败";
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(shopMobileContent) && !string.IsNullOrEmpty(sShopMobile))//门店短信
            {
                shopMobileContent = sShopMobile + "###" + shopMobileContent;
                shopMobileContent = shopMobileContent.Replace("【会员名】", toPersonNmae)
                   .Replace("【会员手机号码】", sMobiles)
                   .Replace("【评论内容】", sCommentContent)
                   .Replace("【注册时间】", sCommentDate)
                   .Replace("【订单编号】", sOrderNo)
                   .Replace("【订单金额】", sTotalMoney)
                   .Replace("【收货人手机号码】", sMobiles)
                   .Replace("【产品名称】", sProductName)
                   .Replace("【门店名称】", sShopName)
                   .Replace("【门店手机号码】", sShopMobile)
                   .Replace("【门店地址】", sShopAddress)
                   .Replace("【优惠券类型】", sCouponTypeName)
                   .Replace("【优惠券号】", sCouponNo)
                   .Replace("【优惠券面值】", sMoneyInfo)
                   .Replace("【优惠券有效期】", sValidDate);
                if (sendType == 1)
                {
                    shopMobileContent = shopMobileContent.Replace("【预定金额】", sReserveAmount)
                                                .Replace("【未付款金额】", sNotPayAmount);
                }
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, shopMobileContent, "通知门店短信内容"))
                {
                    erMsg = "发送门店短信失败";
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(mailContent) && !string.IsNullOrEmpty(sShopEmail))//门店邮件
            {
                mailContent = sShopEmail + "###" + mailContent;
                mailContent = mailContent.Replace("【会员名】", toPersonNmae)
                    .Replace("【会员手机号码】", sMobiles)
                    .Replace("【评论内容】", sCommentContent)
                    .Replace("【注册时间】", sCommentDate)
                    .Replace("【订单编号】", sOrderNo)
                    .Replace("【订单金额】", sTotalMoney)
                    .Replace("【收货人手机号码】", sMobiles)
                    .Replace("【产品名称】", sProductName)
                    .Replace("【门店名称】", sShopName)
                    .Replace("【门店手机号码】", sShopEmail)
                    .Replace("【门店地址】", sShopAddress)
                    .Replace("【优惠券类型】", sCouponTypeName)
                    .Replace("【优惠券号】", sCouponNo)
                    .Replace("【优惠券面值】", sMoneyInfo)
                    .Replace("【优惠券有效期】", sValidDate);
                if (sendType == 1)
                {
                    mailContent = mailContent.Replace("【预定金额】", sReserveAmount).Replace("【未付款金额】", sNotPayAmount);
                }
                if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, mailContent, "通知门店邮件内容"))
                {
                    erMsg = "发送门店邮件失败";
                    return false;
                }
            }
            // True when every applicable notice was queued, including when none applied.
            return true;
        }
        #endregion

        /// <summary>
        /// Id plus the 20 columns written by Update; used by the id constructor and the list
        /// overload of Create, and each name must match a column Init reads.
        /// </summary>
        public static string[] QueryFields =
        {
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
    }
    #endregion
}
