/*
 * Submits the user's open cart order. It finds the user's order with Status 0, recalculates its
 * totals through UpdateOrderInfo, and reads the shop options. Inside one factory transaction it
 * then works out freight and the integral and coupon deductions, checks the payment method,
 * invoice and stock, and rewrites the order row. It also writes the log, instalment, coupon,
 * integral, balance and stock records. Each early exit after BeginTransaction calls
 * FactoryTranscation.CloseConnection(factory, true, true) and never reaches CommitTranscation.
 * After the commit it sends a status message and may call DonateCoupon. Failures mostly return
 * "negative code,0,message"; success returns "orderId,amount,orderNo,balance".
 */
using System;
using System.Data;
using System.Web;
using Shove;
using Shove._Web;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 购物车
        /// </summary>
        public partial class ShoppingCart
        {
            /// <summary>
            /// 提交订单
            /// </summary>
            /// <param name="orderType">订单类型</param>
            /// <param name="isDivided">是否拆单</param>
            /// <param name="deliveryAddressId">配送地址</param>
            /// <param name="carriageWayId">配送方式ID</param>
            /// <param name="carriageCompanyId">配送公司ID</param>
            /// <param name="receiver">收货人</param>
            /// <param name="receiverMobile">收货人手机号码</param>
            /// <param name="payType">支付方式</param>
            /// <param name="useIntegral">使用积分</param>
            /// <param name="couponIds">优惠ID</param>
            /// <param name="isInvoice">发票类型</param>
            /// <param name="invoiceTitle">发票抬头</param>
            /// <param name="description">订单留言</param>
            /// <param name="deliveryTime">配送时间</param>
            /// <param name="giftCouponIds">礼品券(卡)ID</param>
            /// <param name="isUseBanlance">是否使用余额</param>
            /// <param name="taxinvoiceId">发票ID</param>
            /// <returns>string</returns>
            public string SubmitOrder(int orderType, int isDivided, long deliveryAddressId, int carriageWayId,
                long carriageCompanyId, long departmentId, string receiver, string receiverMobile, int payType, int useIntegral,
                string couponIds, int isInvoice, string invoiceTitle, string description, string deliveryTime,
                string giftCouponIds, string isUseBanlance, string taxinvoiceId)
            {
                // Null optional texts become empty strings, so the values written into the order
                // row later are never null.
                description = string.IsNullOrEmpty(description) ? string.Empty : description;
                deliveryTime = string.IsNullOrEmpty(deliveryTime) ? string.Empty : deliveryTime;
                giftCouponIds = string.IsNullOrEmpty(giftCouponIds) ? string.Empty : giftCouponIds;
                taxinvoiceId = string.IsNullOrEmpty(taxinvoiceId) ? string.Empty : taxinvoiceId;
                // A negative request is clamped, so -50 becomes 0 and can never turn into extra
                // money off the order.
                useIntegral = Math.Max(0, useIntegral);

                receiver = Utility.FilteSqlInfusion(receiver);
                receiverMobile = Utility.FilteSqlInfusion(receiverMobile);
                couponIds = Utility.FilteSqlInfusion(couponIds);
                invoiceTitle = Utility.FilteSqlInfusion(invoiceTitle);
                description = Utility.FilteSqlInfusion(description);
                deliveryTime = Utility.FilteSqlInfusion(deliveryTime);
                giftCouponIds = Utility.FilteSqlInfusion(giftCouponIds);
                // isUseBanlance is normalized to "1" or "0", and text that StrToBool cannot read
                // counts as "0". The Customized pay-type branch later compares against "1".
                isUseBanlance = Shove._Convert.StrToBool(isUseBanlance, false) == true ? "1" : "0";
                taxinvoiceId = Utility.FilteSqlInfusion(taxinvoiceId);

                // This logger is used for the warnings and errors written on the failure paths
                // below.
                Site.Log.OnlinePayLog log = Site.Log.OnlinePayLog.Create("Ajax.ShopCart");

                // These instances run outside any transaction. After BeginTransaction they are
                // replaced by instances built on the shared factory.
                SiteFrontBaseLogic.User user = new User();
                SiteFrontBaseLogic.Order order = new Order();
                SiteFrontBaseLogic.ShoppingCart cart = new ShoppingCart();

                string strErrorInfo = string.Empty;

                // A value of zero or less means no logged-in user. Nothing is open yet, so the
                // method returns directly.
                long userId = user.IsLogined();
                if (userId <= 0)
                {
                    return "-100,0," + SitePublicFunction.BuildReturnMsg(10011);
                }

                // The pay-type filter keeps payType 2 orders apart from all other pay types, so
                // the lookup finds the open order of the matching kind. Only the first row
                // returned is used.
                string ext = payType == 2 ? " and PayType=2" : " and PayType<>2";
                //从购物车中获取一条用户的订单(未提交的)
                DataTable orderTable = order.QueryByCondition(new Factory.FieldCollect("Id", "OrderNo", "Status"), "[Status] = 0 and UserId = " + userId.ToString() + " and OrderType=" + orderType + ext, out strErrorInfo);
                // A null table means the query failed. An empty table means the user has no open
                // order of this type.
                if (orderTable == null)
                {
                    log.Warning("01:数据读写失败");
                    return "-1,0," + SitePublicFunction.BuildReturnMsg(20005);
                }
                if (orderTable.Rows.Count <= 0)
                {
                    log.Warning("02:购物车中无未提交订单");
                    return "-2,0," + SitePublicFunction.BuildReturnMsg(20017);
                }
                //获取购物车ID
                long orderId = Shove._Convert.StrToLong(orderTable.Rows[0]["Id"].ToString(), -1);

                // UpdateOrderInfo fills these accumulators. strIDs and strNumbers are parallel
                // comma lists of product IDs and quantities; integral is the integral cost of the
                // items; Amount feeds the freight calculation; singleMoney replaces
                // actualTotalMoney wherever highcashtype is 1.
                int orderIntegral = 0;
                double totalMoney = 0;
                double Amount = 0;
                int integral = 0;
                int ProduceIntegral = 0;
                string strIDs = string.Empty;
                string strNumbers = string.Empty;
                double singleMoney = 0;

                //检验网站库存并返回总价
                int retUpdateInfo = cart.UpdateOrderInfo(Shove._Convert.StrToLong(orderTable.Rows[0]["Id"].ToString(), -1), userId, out totalMoney, out Amount, out strIDs, out strNumbers, out integral, out ProduceIntegral, out singleMoney, out strErrorInfo);
                // A negative result from UpdateOrderInfo ends the submission. So does an empty ID
                // list, which means the order has no product lines left.
                if (retUpdateInfo < 0)
                {
                    return "-3,0," + SitePublicFunction.BuildReturnMsg(20016);
                }
                if (strIDs.Equals(""))
                {
                    return "-4,0," + SitePublicFunction.BuildReturnMsg(20017);
                }

                // Shop options are read before the transaction opens. A value that cannot be
                // parsed falls back to the default given, which is false or 0, except
                // fixedOrderPaymentTerm, which defaults to true. Percentage options are divided by
                // 100, so a stored 30 becomes 0.3.
                EBOption option = new EBOption();
                bool bolUseIntegral = Shove._Convert.StrToBool(option.GetEBOptionValueById(11010, out strErrorInfo), false);
                double decOffsetLimit = Shove._Convert.StrToDouble(option.GetEBOptionValueById(11014, out strErrorInfo), 0) / 100;
                bool bolUserCoupon = Shove._Convert.StrToBool(option.GetEBOptionValueById(11011, out strErrorInfo), false);
                bool bolUseGiftCoupon = Shove._Convert.StrToBool(option.GetEBOptionValueById(11051, out strErrorInfo), false);
                double decPlusDiscount = Shove._Convert.StrToDouble(option.GetEBOptionValueById(11015, out strErrorInfo), 0) / 100;
                float gainIntegration = Shove._Convert.StrToFloat(option.GetEBOptionValueById(11016, out strErrorInfo), 0);
                bool isGiveIntegration = Shove._Convert.StrToBool(option.GetEBOptionValueById(11017, out strErrorInfo), false);
                float integralTransform = Shove._Convert.StrToFloat(option.GetEBOptionValueById(11018, out strErrorInfo), 0);
                bool fixedOrderPaymentTerm = Shove._Convert.StrToBool(option.GetEBOptionValueById(11004, out strErrorInfo), true);
                double cashOnDeliveryLimit = Shove._Convert.StrToDouble(option.GetEBOptionValueById(11012, out strErrorInfo), 0);
                bool bolReduceOnOrder = Shove._Convert.StrToBool(option.GetEBOptionValueById(11003, out strErrorInfo), false);
                bool bolReduceOnAdmin = Shove._Convert.StrToBool(option.GetEBOptionValueById(11002, out strErrorInfo), false);
                bool bolCheckDelivery = Shove._Convert.StrToBool(option.GetEBOptionValueById(11024, out strErrorInfo), false);
                int freeDeliveryMoneyLimit = Shove._Convert.StrToInt(option.GetEBOptionValueById(11035, out strErrorInfo), 0);
                bool prestoreonline = Shove._Convert.StrToBool(option.GetEBOptionValueById(11021, out strErrorInfo), false);
                float integralToM = Shove._Convert.StrToFloat(option.GetEBOptionValueById(11023, out strErrorInfo), 0);
                int highcashtype = Shove._Convert.StrToInt(option.GetEBOptionValueById(11156, out strErrorInfo), 0);
                // writemoneytype is the OperType written to F8_UserDetails when balance is
                // deducted. It is 105 when highcashtype is 1 and 101 otherwise.
                int writemoneytype = highcashtype == 1 ? 105 : 101;

                #region 事务开始
                // Every model created with this factory shares its connection, so their writes
                // belong to the transaction begun here. Only CommitTranscation near the end
                // completes them.
                Factory factory = new FactoryManager().factory;
                factory.BeginTransaction();
                user = new User(factory, true);
                Carriage carriage = new Carriage(factory, true);
                order = new Order(factory, true);
                Integral integralModel = new Integral(factory, true);
                Coupon coupon = new Coupon(factory, true);
                cart = new ShoppingCart(factory, true);
                #endregion

                //生成订单头
                DataRow userRow = user.QueryByUserId(userId, out strErrorInfo);
                // The user row read here gives the Balance used in the payment checks, the Email
                // copied into the order, and the Integral used in the integral checks.
                if (userRow == null)
                {
                    FactoryTranscation.CloseConnection(factory, true, true);
                    return "-5,0," + SitePublicFunction.BuildReturnMsg(10001);
                }

                double balance = Shove._Convert.StrToDouble(userRow["Balance"].ToString(), 0);
                string userEmail = userRow["Email"].ToString();
                // These defaults are stored when no delivery address is loaded: country 1, regions
                // -1, and empty address, telephone and post code. ip is never filled, so AddIP is
                // stored empty.
                string ip = string.Empty;
                double carriageCost = 0;
                string Mobile = receiverMobile;
                int countryId = 1;
                int provinceId = -1;
                int cityId = -1;
                int areaId = -1;
                string address = string.Empty;
                string telephone = string.Empty;
                string postCode = string.Empty;
                bool booleanCanCash = false;

                //计算运费---------------------------------开始
                DataTable deliveryAddressTable = null;
                // When an address id is given, the address must belong to this user. Its contact
                // name and mobile replace the receiver and receiverMobile passed in. A LastName is
                // joined with "·", so Contacter "A" and LastName "B" give "A·B".
                if (deliveryAddressId >= 0)
                {
                    deliveryAddressTable = user.GetDeliveryAddress(deliveryAddressId, userId, out strErrorInfo);
                    if (deliveryAddressTable == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-6,0," + SitePublicFunction.BuildReturnMsg(20005);
                    }
                    if (deliveryAddressTable.Rows.Count <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-7,0," + SitePublicFunction.BuildReturnMsg(20018);
                    }

                    if (string.IsNullOrEmpty(deliveryAddressTable.Rows[0]["LastName"].ToString()))
                    {
                        receiver = deliveryAddressTable.Rows[0]["Contacter"].ToString();
                    }
                    else
                    {
                        receiver = deliveryAddressTable.Rows[0]["Contacter"].ToString() + "·" + deliveryAddressTable.Rows[0]["LastName"].ToString();
                    }

                    telephone = deliveryAddressTable.Rows[0]["Telephone"].ToString();
                    Mobile = deliveryAddressTable.Rows[0]["Mobile"].ToString();
                    postCode = deliveryAddressTable.Rows[0]["PostCode"].ToString();

                    countryId = Shove._Convert.StrToInt(deliveryAddressTable.Rows[0]["CountryId"].ToString(), -1);
                    provinceId = Shove._Convert.StrToInt(deliveryAddressTable.Rows[0]["ProvinceId"].ToString(), -1);
                    cityId = Shove._Convert.StrToInt(deliveryAddressTable.Rows[0]["CityId"].ToString(), -1);
                    areaId = Shove._Convert.StrToInt(deliveryAddressTable.Rows[0]["AreaId"].ToString(), -1);

                    // All three region ids equal to 0 mark a foreign address, which is built from
                    // the Foreign* name columns. Otherwise the address is province, city and area
                    // names plus Address, prefixed with CountryName when bolCheckDelivery is set.
                    if (provinceId == 0 && cityId == 0 && areaId == 0)
                    {
                        address = deliveryAddressTable.Rows[0]["ForeignCountryName"].ToString() +
                        deliveryAddressTable.Rows[0]["ForeignProvinceName"].ToString() +
                            deliveryAddressTable.Rows[0]["ForeignCityName"].ToString() +
                            deliveryAddressTable.Rows[0]["ForeignAreaName"].ToString() +
                            deliveryAddressTable.Rows[0]["Address"].ToString();
                    }
                    else
                    {
                        address = deliveryAddressTable.Rows[0]["ProvinceName"].ToString() + deliveryAddressTable.Rows[0]["CityName"].ToString() + deliveryAddressTable.Rows[0]["AreaName"].ToString() + deliveryAddressTable.Rows[0]["Address"].ToString();
                        if (bolCheckDelivery)
                        {
                            address = deliveryAddressTable.Rows[0]["CountryName"].ToString() + address;
                        }
                    }
                }

                // A non-zero carriageWayId means shipping, which needs a loaded address. Foreign
                // addresses use GetForeignFreight. Domestic ones use GetFreight, which also sets
                // booleanCanCash. A negative cost ends the submission with the freight call's own
                // error text.
                if (carriageWayId != 0)
                {
                    if (deliveryAddressTable == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-6,0," + SitePublicFunction.BuildReturnMsg(20005);
                    }

                    if (provinceId == 0 && cityId == 0 && areaId == 0)
                        carriageCost = carriage.GetForeignFreight(deliveryAddressId, Amount, out strErrorInfo);
                    else
                        carriageCost = carriage.GetFreight(carriageCompanyId, countryId, provinceId, cityId, areaId, Amount, log, out booleanCanCash, out strErrorInfo);

                    if (carriageCost < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-8,0," + strErrorInfo;
                    }
                }
                else
                {
                    // carriageWayId 0 takes the department path. It needs a department id, a
                    // receiver and a mobile. Freight is the department's DeliveryExpense, or stays
                    // 0 when no department row is found.
                    if (departmentId <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-8,0," + SitePublicFunction.BuildReturnMsg(20033);
                    }
                    else if (string.IsNullOrEmpty(receiver))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-9,0," + SitePublicFunction.BuildReturnMsg(20019);
                    }
                    else if (string.IsNullOrEmpty(Mobile))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-10,0," + SitePublicFunction.BuildReturnMsg(20020);
                    }

                    DataTable tbDepartment = null;
                    // A database exception here is logged in full, but the caller only sees the
                    // generic message.
                    try
                    {
                        tbDepartment = factory.Open("F8_Departments", new Factory.FieldCollect("DeliveryExpense"), "Id=" + departmentId, "", 0, 0);
                    }
                    catch (Exception ex)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        log.Warning("-11,0," + ex.ToString());
                        return "-11,0," + SitePublicFunction.BuildReturnMsg(20005);
                    }

                    if (tbDepartment != null && tbDepartment.Rows.Count > 0)
                    {
                        carriageCost = Shove._Convert.StrToDouble(tbDepartment.Rows[0]["DeliveryExpense"].ToString(), 0);
                    }
                }
                //计算运费---------------------------------结束

                double decCouponToMoney = 0;
                // Orders start as WaitPay. Only the pay-type branches below move the status to
                // WaitAllocated or WaitAccept.
                int intActualPayState = (int)SitePublicEnum.OrderStatus.WaitPay;
                double actualTotalMoney = 0;
                double decIntegralToMoney = 0;
                double decInstalmentMoney = 0;

                // payType 2 pays entirely with integral. The user's Integral must cover the items'
                // integral cost. Freight and every money figure are set to 0, the integral spent
                // equals the item cost, and the order goes straight to WaitAllocated. The coupon,
                // free-delivery and instalment steps are skipped.
                if (payType == 2)
                {
                    if (Shove._Convert.StrToInt(userRow["Integral"].ToString(), 0) < integral)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-12,0,积分不足";
                    }
                    carriageCost = 0;
                    decCouponToMoney = 0;
                    decIntegralToMoney = 0;
                    totalMoney = 0;
                    actualTotalMoney = 0;
                    useIntegral = integral;
                    intActualPayState = (int)SitePublicEnum.OrderStatus.WaitAllocated;
                }
                else
                {
                    // The requested integral is converted to money at gainIntegration per hundred
                    // and rounded by FixedPoint. For example, gainIntegration 1 and useIntegral
                    // 500 give 5. The item integral cost is then added, so useIntegral becomes the
                    // total integral spent. With the option off, only the item cost is counted and
                    // the request is dropped.
                    if (bolUseIntegral)
                    {
                        decIntegralToMoney = gainIntegration / 100 * useIntegral;
                        decIntegralToMoney = Shove._Convert.StrToDouble(SitePublicFunction.FixedPoint(decIntegralToMoney), 0);
                        useIntegral += integral;
                    }
                    else
                    {
                        useIntegral = integral;
                    }

                    // orderIntegral collects the integral this order will award: first the
                    // products' ProduceIntegral, then the purchase bonus added just before the
                    // writes.
                    orderIntegral += ProduceIntegral;
                    // The user's Integral must cover the total integral to be spent. The check is
                    // skipped when nothing is spent.
                    if (useIntegral > 0 && Shove._Convert.StrToInt(userRow["Integral"].ToString(), 0) < useIntegral)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-13,0," + SitePublicFunction.BuildReturnMsg(20021);
                    }
                    // The integral money may not exceed the allowed share of the goods total. For
                    // example, 40 off a total of 100 is 0.4, which is rejected when the limit is
                    // 0.3.
                    if (decIntegralToMoney / totalMoney > decOffsetLimit)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-14,0," + SitePublicFunction.BuildReturnMsg(20022, (decOffsetLimit * 100).ToString());
                    }
                    // GetCouponDiscount signals failure through a non-empty strErrorInfo rather
                    // than its return value. When coupons are off or none are given, couponIds is
                    // cleared, so nothing is stored or used later.
                    if (bolUserCoupon && !string.IsNullOrEmpty(couponIds))
                    {
                        decCouponToMoney = coupon.GetCouponDiscount(orderId, couponIds, out strErrorInfo);
                        if (!string.IsNullOrEmpty(strErrorInfo))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            return "-40,0," + strErrorInfo;
                        }
                    }
                    else
                    {
                        couponIds = string.Empty;
                    }

                    // Gift coupons are only validated here; no amount from them enters
                    // actualTotalMoney. The ids are cleared when the option is off or none are
                    // given.
                    if (bolUseGiftCoupon && !string.IsNullOrEmpty(giftCouponIds))
                    {
                        if (!coupon.CheckGiftCoupons(orderId, giftCouponIds, out strErrorInfo))
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            return "-40,0," + strErrorInfo;
                        }
                    }
                    else
                    {
                        giftCouponIds = string.Empty;
                    }

                    #region 是否免除运费
                    // Freight is waived once the goods total reaches the limit, and a limit of 0
                    // turns this off. For example, limit 99 and total 120 make the freight 0.
                    if (freeDeliveryMoneyLimit > 0 && (totalMoney >= freeDeliveryMoneyLimit))
                    {
                        carriageCost = 0;
                    }
                    #endregion
                    #region 分期付款
                    // Payable amount is goods plus freight, minus coupon and integral money. For
                    // example, 120 + 10 - 20 - 5 = 105. A negative result is rejected.
                    actualTotalMoney = totalMoney + carriageCost - decCouponToMoney - decIntegralToMoney;
                    if (actualTotalMoney < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-15,0," + SitePublicFunction.BuildReturnMsg(20023);
                    }

                    // GetInstalmentMoney returns the first-instalment amount and overwrites
                    // booleanCanCash from the freight call. A negative amount means failure. When
                    // instalments apply, the same freight, coupon and integral adjustments are
                    // made to that first amount, with a floor of 0.
                    decInstalmentMoney = order.GetInstalmentMoney(orderId, 1, out booleanCanCash, out strErrorInfo);
                    if (decInstalmentMoney < 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        log.Warning("40:" + strErrorInfo);
                        return "-21,0," + SitePublicFunction.BuildReturnMsg(20029);
                    }
                    if (booleanCanCash)
                    {
                        decInstalmentMoney = decInstalmentMoney + carriageCost - decCouponToMoney - decIntegralToMoney;
                        if (decInstalmentMoney < 0)
                        {
                            decInstalmentMoney = 0;
                        }
                    }

                    // lastPay is the amount checked against balance and against the
                    // cash-on-delivery limit. It is singleMoney when highcashtype is 1.
                    double lastPay = (highcashtype == 1) ? singleMoney : actualTotalMoney;
                    // payType 1 needs enough balance for the first instalment when instalments
                    // apply, or else for lastPay. Only full payment moves the order to
                    // WaitAllocated; instalment orders stay WaitPay.
                    if (payType == 1)
                    {
                        if (booleanCanCash)
                        {
                            if (balance < decInstalmentMoney)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                return "-17,0," + SitePublicFunction.BuildReturnMsg(20024);
                            }
                        }
                        else
                        {
                            if (balance < lastPay)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                return "-17,0," + SitePublicFunction.BuildReturnMsg(20024);
                            }

                            intActualPayState = (int)SitePublicEnum.OrderStatus.WaitAllocated;
                        }
                    }
                    else if (payType == 3)
                    {
                        // payType 3 requires booleanCanCash. With fixedOrderPaymentTerm on,
                        // lastPay may not exceed cashOnDeliveryLimit. payType 7 moves to
                        // WaitAccept, and any other pay type keeps WaitPay.
                        if (!booleanCanCash)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            return "-16,0," + SitePublicFunction.BuildReturnMsg(20025);
                        }

                        if (fixedOrderPaymentTerm && lastPay > cashOnDeliveryLimit)
                        {
                            FactoryTranscation.CloseConnection(factory, true, true);
                            return "-16,0," + SitePublicFunction.BuildReturnMsg(20026, cashOnDeliveryLimit.ToString());
                        }
                    }
                    else if (payType == 7)
                    {
                        intActualPayState = (int)SitePublicEnum.OrderStatus.WaitAccept;
                    }
                    #endregion
                }

                #region 验证发票信息
                // Invoice types 2 and 3 need a title; other values pass without one.
                if (isInvoice == 2 || isInvoice == 3)
                {
                    if (string.IsNullOrEmpty(invoiceTitle))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-18,0," + SitePublicFunction.BuildReturnMsg(20027);
                    }
                }
                #endregion

                #region 库存是否足够
                // The stock pre-check pairs IDs and Numbers by position. For example, IDs "5,8"
                // with Numbers "2,1" fails when product 8 has Quantity 0, and the error names that
                // product.
                if (bolReduceOnOrder)
                {
                    Proudct product = new Proudct();
                    string strSQL = "Id in (" + strIDs + ")";
                    DataTable tbTemp = product.GetProudctInfo(strSQL, out strErrorInfo);
                    if (tbTemp == null)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-18,0," + SitePublicFunction.BuildReturnMsg(30006);
                    }
                    if (tbTemp.Rows.Count <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        return "-19,0," + SitePublicFunction.BuildReturnMsg(30001);
                    }

                    string[] IDs = strIDs.Split(',');
                    string[] Numbers = strNumbers.Split(',');
                    foreach (DataRow row in tbTemp.Rows)
                    {
                        for (int n = 0; n < IDs.Length; n++)
                        {
                            if (row["Id"].ToString().Equals(IDs[n]))
                            {
                                if (Shove._Convert.StrToInt(row["Quantity"].ToString(), 0) < Shove._Convert.StrToInt(Numbers[n], 0))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    return "-20,0," + SitePublicFunction.BuildReturnMsg(20028, row["Name"].ToString());
                                }
                            }
                        }
                    }
                }
                #endregion
                // The order number is the local time as yyyyMMddHHmmss followed by four random
                // digits from 1000 to 9998, because Next's upper bound is exclusive.
                System.Random ro = new System.Random();
                string strOrderNo = DateTime.Now.ToString("yyyyMMddHHmmss") + ro.Next(1000, 9999).ToString();
                // The purchase bonus is truncated to an int. For example, 105 × 0.5 = 52.5 adds
                // 52. It is skipped when the payable amount is 0, which is always the case for
                // payType 2.
                if (isGiveIntegration && actualTotalMoney > 0)
                {
                    orderIntegral = orderIntegral + (int)(actualTotalMoney * integralTransform);
                }

                // Any exception during the writes below closes the connection, is logged, and
                // returns "-30,message", without the ",0" field the other failures carry.
                try
                {
                    #region 修改订单信息和订单记录
                    // These two amounts fill the UseBanlance and UseOnlineMoney columns of the
                    // order update below. That update rewrites the open row, matched by Id and
                    // UserId, with the number, status, freight, address snapshot, deductions and
                    // awarded integral. A non-numeric taxinvoiceId is stored as 0.
                    double fmPayMoney = 0;
                    double onlinePayMoney = 0;

                    // The Customized pay type splits the bill between balance and online payment.
                    // For example, fmPay 105 with balance 40 and isUseBanlance "1" gives 40 from
                    // balance and 65 online. Without "1", everything is online. Prestore puts the
                    // whole amount on balance, and other pay types store 0 for both.
                    if (payType == (int)SitePublicEnum.PayType.Customized)
                    {
                        double fmPay = (highcashtype == 1) ? singleMoney : actualTotalMoney;
                        if (isUseBanlance == "1")
                        {
                            if (fmPay > balance)
                            {
                                fmPayMoney = balance;
                            }
                            else if (fmPay > 0)
                            {
                                fmPayMoney = fmPay;
                            }
                        }
                        onlinePayMoney = fmPay - fmPayMoney;
                    }
                    else if (payType == (int)SitePublicEnum.PayType.Prestore)
                    {
                        fmPayMoney = (highcashtype == 1) ? singleMoney : actualTotalMoney;
                    }

                    //提单下单的时候就响应优惠卷和礼品卡
                    if (!order.UpdateByCondition(
                        new Factory.FieldCollect("DateTime", "OrderNo", "PayType", "CarriageWayId", "CarriageCompanyId", "CarriageCost", "ActualTotalMoney", "Status", "OrderType", "IsDivided", "CouponIDs", "UsedIntegral", "Receiver", "DeliveryAddressId", "CountryId", "ProvinceId", "CityId", "AreaId", "Address", "Telephone", "Mobile", "PostCode", "Email", "AddIP", "Description", "IsInvoice", "InvoiceTitle", "ProduceIntegral", "DeliveryTime", "DepartmentId", "IntegralToMoney", "CouponToMoney", "GiftCouponIDs", "UseBanlance", "UseOnlineMoney", "TaxInvoiceId"),
                        new Factory.FieldValueCollect(SitePublicFunction.FormatDateTimeToString(DateTime.Now), strOrderNo, payType, carriageWayId, carriageCompanyId, carriageCost, actualTotalMoney, intActualPayState, orderType, isDivided, couponIds, useIntegral, receiver, deliveryAddressId, countryId, provinceId, cityId, areaId, address, telephone, Mobile, postCode, userEmail, ip, description, isInvoice, invoiceTitle, orderIntegral, deliveryTime, departmentId, decIntegralToMoney, decCouponToMoney, giftCouponIds, fmPayMoney, onlinePayMoney, Shove._Convert.StrToInt(taxinvoiceId, 0)),
                        "Id = " + orderId.ToString() + " and UserId = " + userId.ToString(), out strErrorInfo))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        log.Warning("21:" + strErrorInfo);
                        return "-21,0," + SitePublicFunction.BuildReturnMsg(20029);
                    }
                    // The first log row marks the order as Ordered. It is written after the row
                    // update, so a failed update leaves no log entry.
                    if (0 >= factory.Insert("F8_OrdersLog", new Factory.FieldCollect("OptionId", "ReleationId", "Status", "DateTime", "OptionContent"), new Factory.FieldValueCollect(userId, orderId, (int)SitePublicEnum.OrderStatus.Ordered, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "提交订单")))
                    {
                        FactoryTranscation.CloseConnection(factory, true, true);
                        log.Warning("22:订单日志记录写入失败");
                        return "-22,0,订单日志记录写入失败";
                    }
                    //生成分期明细
                    if (booleanCanCash)
                    {

                        // Only payType 1 records the first instalment payment. For payType 1 and
                        // 4, actualTotalMoney becomes that instalment. The stored ActualTotalMoney
                        // is already written in full, but the balance deduction and the payType 4
                        // return value use the instalment.
                        if (payType == 1)
                        {
                            if (0 >= factory.Insert("F8_Instalment", new Factory.FieldCollect("OrderId", "FirstPayTime", "FirstMoney"),
                                new Factory.FieldValueCollect(orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), decInstalmentMoney)))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("41:插入分期付款明细的败");
                                return "-21,0," + SitePublicFunction.BuildReturnMsg(20029);
                            }
                        }
                        if (payType == 1 || payType == 4)
                        {
                            actualTotalMoney = decInstalmentMoney;
                        }
                    }

                    // For the Customized pay type this block is skipped entirely: no coupons are
                    // used and no balance, integral or stock changes are made. A UseCoupon failure
                    // returns strErrorInfo as it is, without a code prefix.
                    if (payType != (int)SitePublicEnum.PayType.Customized)
                    {
                        if (!string.IsNullOrEmpty(couponIds))
                        {
                            if (!coupon.UseCoupon(SitePublicEnum.CouponType.优惠券, userId, orderId, couponIds, out strErrorInfo))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("22:更新优惠券信息失败,原因:" + strErrorInfo);
                                return strErrorInfo;
                            }
                        }
                        if (!string.IsNullOrEmpty(giftCouponIds))
                        {
                            if (!coupon.UseCoupon(SitePublicEnum.CouponType.礼品卡, userId, orderId, giftCouponIds, out strErrorInfo))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("22:更新礼品券(卡)信息失败,原因:" + strErrorInfo);
                                return strErrorInfo;
                            }
                        }

                        // Pay types 1 and 2 settle at once. They write a second log row marked
                        // paid, debit the integral, subtract from balance, and record an account
                        // detail.
                        if (payType == 1 || payType == 2)
                        {
                            #region 记录订单修改时间
                            if (0 >= factory.Insert("F8_OrdersLog", new Factory.FieldCollect("OptionId", "ReleationId", "Status", "DateTime", "OptionContent"),
                                new Factory.FieldValueCollect(userId, orderId, (int)SitePublicEnum.OrderStatus.WaitAllocated, SitePublicFunction.FormatDateTimeToString(DateTime.Now), "已付款")))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("26:订单日志记录写入失败");
                                return "-26,0,订单日志记录写入失败";
                            }
                            #endregion

                            #region 增加积分
                            // The integral record stores the spent integral as a negative value
                            // with OperType 101. For example, 500 used is written as -500 with the
                            // order number in the description.
                            if (useIntegral > 0)
                            {
                                if (!integralModel.AddIntegral(new Factory.FieldCollect("UserId", "OrderType", "OrderId", "DateTime", "OperType", "Integral", "Description"), new Factory.FieldValueCollect(userId, orderType, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), 101, useIntegral * -1, "使用积分,关联订单号" + strOrderNo), out strErrorInfo))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    log.Warning("25:积分明细写入失败,原因:" + strErrorInfo);
                                    return "-25,0," + SitePublicFunction.BuildReturnMsg(20030);
                                }
                            }
                            #endregion

                            // The balance is reduced inside the database by a computed expression.
                            // For example, money 105 writes "Balance - 105". Zero affected rows
                            // count as failure. The account detail row is written only when money
                            // is positive, so payType 2 leaves none.
                            double money = (highcashtype == 1) ? singleMoney : actualTotalMoney;
                            if (0 >= factory.Update("T_Users", new Factory.FieldCollect("Balance"),
                               new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Balance", "Balance - " + money)), "Id = " + userId.ToString()))
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                log.Warning("23:" + strErrorInfo);
                                return "-23,0," + SitePublicFunction.BuildReturnMsg(20030);
                            }

                            if (money > 0)
                            {
                                if (0 >= factory.Insert("F8_UserDetails",
                                    new Factory.FieldCollect("UserId", "OrderType", "OrderId", "DateTime", "OperType", "Money", "FormalitiesFees", "UserPayDetailId", "PayBank", "Description"),
                                    new Factory.FieldValueCollect(userId, orderType, orderId, SitePublicFunction.FormatDateTimeToString(DateTime.Now), writemoneytype, money, 0, -1, "", "关联订单号" + strOrderNo)))
                                {
                                    FactoryTranscation.CloseConnection(factory, true, true);
                                    log.Warning("24:用户账户明细写入失败");
                                    return "-24,0," + SitePublicFunction.BuildReturnMsg(20030);
                                }
                            }
                        }

                        // Stock is deducted from the order's detail lines inside the transaction.
                        // A null Quantity is treated as 0 and becomes minus the ordered amount. An
                        // Update result below 0 fails, but 0 rows does not. payType 3 skips the
                        // deduction.
                        if (bolReduceOnAdmin)
                        {
                            string strSQL = "Id in (" + strIDs + ")";
                            DataTable tbTemp = factory.Open("T_Products", null, strSQL, "", 0, 0);
                            if (tbTemp == null)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                return "-27,0," + SitePublicFunction.BuildReturnMsg(30006);
                            }
                            if (tbTemp.Rows.Count <= 0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                return "-27,0," + SitePublicFunction.BuildReturnMsg(30001);
                            }

                            tbTemp = order.QueryDetailByCondition("OrderId=" + orderId, out strErrorInfo);
                            if (tbTemp == null||tbTemp.Rows.Count==0)
                            {
                                FactoryTranscation.CloseConnection(factory, true, true);
                                return "-27,0," + SitePublicFunction.BuildReturnMsg(20031);
                            }
                            //货到付款不扣减库存
                            if (payType != 3)
                            {
                                foreach (DataRow row in tbTemp.Rows)
                                {
                                    if (0 > factory.Update("T_Products", new Factory.FieldCollect("Quantity"),
                                        new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "case when Quantity is null then -" + row["Quantity"].ToString() + " else Quantity - " + row["Quantity"].ToString() + " end")), "Id = " + row["ProductId"].ToString()))
                                    {
                                        FactoryTranscation.CloseConnection(factory, true, true);
                                        log.Warning("28:商品库存信息更新失败");
                                        return "-28,0," + SitePublicFunction.BuildReturnMsg(30002);
                                    }

                                    // With the order-time check also on, each product is re-read
                                    // after its deduction. A missing row or a negative Quantity
                                    // ends the submission before the commit.
                                    if (bolReduceOnOrder)
                                    {
                                        DataTable tbTempReduceOnOrder = factory.Open("T_Products", new Factory.FieldCollect("Quantity", "Name"), "Id=" + row["ProductId"].ToString(), "", 0, 0);
                                        if (tbTempReduceOnOrder == null || tbTempReduceOnOrder.Rows.Count == 0)
                                        {
                                            FactoryTranscation.CloseConnection(factory, true, true);
                                            return "-20,0," + SitePublicFunction.BuildReturnMsg(20028, tbTempReduceOnOrder.Rows[0]["Name"].ToString());
                                        }

                                        if (Shove._Convert.StrToInt(tbTempReduceOnOrder.Rows[0]["Quantity"].ToString(), 0) < 0)
                                        {
                                            FactoryTranscation.CloseConnection(factory, true, true);
                                            return "-20,0," + SitePublicFunction.BuildReturnMsg(20028, tbTempReduceOnOrder.Rows[0]["Name"].ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, true, true);
                    log.Error("30:" + ex.ToString());
                    return "-30," + SitePublicFunction.BuildReturnMsg(20030);
                }
                #region 事务提交
                // Only this point commits the transaction. Everything after it uses fresh objects
                // outside the transaction, and its results are ignored, so a failure there cannot
                // undo the order.
                factory.CommitTranscation();
                factory.Close();
                #endregion
                order = new Order();
                // The order is re-read after the commit so that SendOrderStatusMsg receives the
                // stored row together with the final status chosen above.
                DataTable dtTemp = order.QueryByCondition("Id = " + orderId.ToString() + " and UserId = " + userId.ToString(), out strErrorInfo);
                if (dtTemp != null && dtTemp.Rows.Count != 0)
                {
                    order.SendOrderStatusMsg(intActualPayState, dtTemp.Rows[0], out strErrorInfo);
                }

                // DonateCoupon is called with the order id unless highcashtype is 1. Its result
                // and strErrorInfo are not checked.
                if (highcashtype != 1)
                {
                    coupon = new Coupon();
                    coupon.DonateCoupon(userId, 3, 0, orderId, out strErrorInfo);
                }

                // Only payType 4 returns an amount to pay: singleMoney when highcashtype is 1,
                // otherwise actualTotalMoney, which may be the first instalment. Every response
                // reports the balance as read before any deduction.
                if (payType == 4)
                {
                    return orderId.ToString() + "," + (highcashtype == 1 ? singleMoney : actualTotalMoney) +
                        "," + strOrderNo + "," + balance.ToString();
                }
                return orderId.ToString() + ",0," + strOrderNo + "," + balance.ToString();
            }
        }
    }
}
