/*
 * Checks shop coupon codes against an order and turns them into a discount amount. It checks gift
 * coupon codes the same way but computes no amount, and it lists a signed-in user's coupons with
 * readable tier and scope text. Both order methods follow one path: split the comma list, load the
 * order lines and their ActualPrice total, and load the matching coupons from VF8_Coupons. They
 * reject on the first coupon whose status, owner, end time or product scope fails, then require an
 * F8_CouponDiscount row whose MinFrom–MaxFrom range holds the total. Every method opens its handle
 * through FactoryTranscation with the shared _factory and _isOpenTransaction fields and closes it
 * on each exit; the third CloseConnection argument is true on every failure path and false only on
 * success.
 */
using System;
using System.Data;
using Shove;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 活动相关封装
    /// </summary>
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 优惠券相关类
        /// </summary>
        public partial class Coupon
        {
            /// <summary>
            /// 获取优惠码优惠
            /// </summary>
            /// <param name="orderId">订单ID</param>
            /// <param name="couponNos">优惠券编号</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public double GetCouponDiscount(long orderId, string couponNos, out string erMsg)
            {
                // Returns the coupons' summed face value, capped by the amount the matching
                // F8_CouponDiscount tier allows for the order total. Any failed check returns 0
                // with erMsg set. erMsg starts empty so a caller can tell a plain zero (no codes
                // given) from a rejection.
                erMsg = string.Empty;
                double discount = 0;
                // Empty entries are dropped, so "A1,,B2," yields two codes and a string of only
                // commas yields none.
                string[] aryCouponNo = couponNos.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                //优惠券编号为空的时候
                if (aryCouponNo.Length == 0)
                {
                    // No codes means no discount and no error; erMsg stays empty.
                    return 0;
                }
                #region --检测订单金额是否满足优惠券的使用条件--
                // Checked before the connection is opened, so this early return has nothing to
                // close.
                if (orderId <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.INVALID_PARAM_VALUE);
                    return 0;
                }
                // From here every return must first call CloseConnection on this factory; all
                // queries sit inside the try so an exception also reaches a close in the catch.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                try
                {
                    // The userId from IsLogined is not tested for a signed-in user here; it is
                    // only compared with a received coupon's ReleaseUserId below.
                    User user = new User();
                    //检测到登录
                    long userId = user.IsLogined();
                    // Order shares this factory and transaction flag, so its detail query runs on
                    // the same open connection. erMsg is handed to that query and keeps whatever
                    // it writes unless a later failure overwrites it. The order total is the sum
                    // of ActualPrice over the detail rows; an empty sum is DBNull, whose empty
                    // text converts to the default 0.
                    Order order = new Order(factory, this._isOpenTransaction);
                    //检测订单详情里面的产品是否满足优惠条件
                    DataTable OrderDetail = order.QueryDetailByCondition("OrderId=" + orderId, out erMsg);
                    //获取订单金额
                    double money = Shove._Convert.StrToDouble(OrderDetail.Compute("sum(ActualPrice)", "").ToString(), 0);
                    //判断优惠券没有问题
                    DataTable coupons = factory.Open("VF8_Coupons", null, "CouponNo in ('" + string.Join("','", Array.ConvertAll(aryCouponNo, no => no.Replace("'", "''"))) + "') and CouponType=" + (int)CouponType.Shopping + " and [Status] !=" + (int)CouponStatus.Used, "", 0, 0);
                    // The query above doubles each single quote in the codes, keeps only shopping
                    // coupons and leaves out used ones, so a used code counts as not found here.
                    if (coupons == null || coupons.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NO_EXISTS);
                        return 0;
                    }
                    // Collects each coupon's TypeId wrapped in commas so the tier lookup below can
                    // build an IN list from them.
                    string typeId = string.Empty;
                    // Coupons are checked one at a time and the first failing one ends the method,
                    // naming that coupon's number where the error code takes one.
                    foreach (DataRow row in coupons.Rows)
                    {
                        #region

                        // A received coupon fails only when it carries a ReleaseUserId that
                        // differs from the signed-in user; an empty ReleaseUserId (DBNull prints
                        // as "") passes. Status values not listed in this switch fall through to
                        // the date and scope checks.
                        switch (Shove._Convert.StrToInt(row["Status"].ToString(), 0))
                        {
                            case (int)CouponStatus.Received:
                                if (!string.IsNullOrEmpty(row["ReleaseUserId"].ToString()) && Shove._Convert.StrToLong(row["ReleaseUserId"].ToString(), 0) != userId)
                                {
                                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NO_YOURS, row["CouponNo"].ToString());
                                    return 0;
                                }
                                break;
                            // Passed, Expired, Frozen and Invalid always reject, each with its own
                            // error code and the coupon number.
                            case (int)CouponStatus.Passed:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NO_PASSED, row["CouponNo"].ToString());
                                return 0;
                            case (int)CouponStatus.Expired:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_EXPIRED, row["CouponNo"].ToString());
                                return 0;
                            case (int)CouponStatus.Frozen:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_FROZEN, row["CouponNo"].ToString());
                                return 0;
                            case (int)CouponStatus.Invalid:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_INVALID, row["CouponNo"].ToString());
                                return 0;
                        }
                        // Expiry is also judged by EndTime, not only by Status: an EndTime before
                        // now rejects with the expired code. An unreadable EndTime falls back to
                        // the current time's text.
                        if (Shove._Convert.StrToDateTime(row["EndTime"].ToString(), DateTime.Now.ToString()) < DateTime.Now)
                        {
                            FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                            erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_EXPIRED, row["CouponNo"].ToString());
                            return 0;
                        }
                        // ReleType "1" limits the coupon to the product types listed in ReleIds
                        // and "2" to the products listed there; any other value adds no scope
                        // check.
                        if (row["ReleType"].ToString() == "1")
                        {
                            //检测订单里面是否包含该Id的产品类型
                            bool inProductType = false;
                            // The coupon applies when any order line's product type, or a type in
                            // that type's ParentIDList, appears in ReleIds.
                            foreach (DataRow dr in OrderDetail.Rows)
                            {
                                // One lookup per order line inside the per-coupon loop, so N
                                // coupons on an order of M lines cost up to N×M queries.
                                DataTable producttypes = factory.Open("T_ProductTypes", new Factory.FieldCollect("ParentIDList"), "Id=" + dr["ProductTypeId"].ToString(), "", 0, 0);
                                if (producttypes == null || producttypes.Rows.Count == 0)
                                {
                                    // A line whose product type is not found ends the scan of the
                                    // remaining lines, leaving inProductType as it stood.
                                    break;
                                }
                                string parentIdList = producttypes.Rows[0]["ParentIDList"].ToString();
                                foreach (string s in parentIdList.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    // Wrapping both sides in commas makes this a whole-token
                                    // match. ReleIds "3,12" becomes ",3,12,", which contains
                                    // ",12," but not ",1,", so type 1 does not match on the first
                                    // digit of 12.
                                    if (("," + row["ReleIds"].ToString() + ",").Contains("," + s + ","))
                                    {
                                        inProductType = true;
                                        // This leaves only the inner loop; the outer loop goes on,
                                        // but the flag stays true.
                                        break;
                                    }
                                }
                            }
                            if (!inProductType)
                            {
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NOT_CAN_USE_BY_ORDER);
                                return 0;
                            }
                        }
                        else if (row["ReleType"].ToString() == "2")
                        {
                            //检测订单里面是否包含该Id产品
                            bool inProduct = false;
                            // Same comma-wrapped token match, tested against each line's ProductId
                            // directly.
                            foreach (DataRow dr in OrderDetail.Rows)
                            {
                                if (("," + row["ReleIds"].ToString() + ",").Contains("," + dr["ProductId"].ToString() + ","))
                                {
                                    inProduct = true;
                                    break;
                                }
                            }
                            if (!inProduct)
                            {
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NOT_CAN_USE_BY_ORDER);
                                return 0;
                            }
                        }

                        #endregion
                        // Face values add up across all accepted coupons; Money is read as an
                        // integer and an unreadable value adds 0.
                        discount += Shove._Convert.StrToInt(row["Money"].ToString(), 0);
                        // Removes any earlier ",id," for this TypeId and appends it again, so each
                        // id appears once. Trace: TypeIds 5, 7, 5 give ",5,", then ",5,,7,", then
                        // ",,7,,5,", which splits to 7 and 5.
                        typeId = typeId.Replace("," + row["TypeId"].ToString() + ",", ",") + "," + row["TypeId"].ToString() + ",";
                    }

                    // One lookup covers all collected TypeIds, keeping only tiers whose
                    // MinFrom–MaxFrom range contains the order total; a total of 300 matches a
                    // tier from 200 to 500.
                    DataTable coupondiscount = factory.Open("F8_CouponDiscount", new Factory.FieldCollect("DiscountType", "DiscountValue"), "TypeId in (" + string.Join(",", typeId.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + ") and " + money + " between MinFrom and MaxFrom", "", 0, 0);
                    // No row means the order total lies outside every tier range for these coupon
                    // types.
                    if (coupondiscount == null || coupondiscount.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_NO_DISCOUNT);
                        return 0;
                    }
                    double discountValue = 0;
                    // Only the first returned row is used, and the query gives no sort order. Type
                    // 1 takes DiscountValue as a fixed amount; type 2 multiplies it by the order
                    // total.
                    if (Shove._Convert.StrToInt(coupondiscount.Rows[0]["DiscountType"].ToString(), 0) == 1)
                    {
                        discountValue = Shove._Convert.StrToDouble(coupondiscount.Rows[0]["DiscountValue"].ToString(), 0);
                    }
                    else if (Shove._Convert.StrToInt(coupondiscount.Rows[0]["DiscountType"].ToString(), 0) == 2)
                    {
                        // For example, a total of 300 with DiscountValue 0.1 gives 30.
                        discountValue = money * Shove._Convert.StrToDouble(coupondiscount.Rows[0]["DiscountValue"].ToString(), 0);
                    }
                    else
                    {
                        // Any other DiscountType is reported as a malformed tier.
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_FORMAT_ERROR);
                        return 0;
                    }
                    // The result is the smaller of the summed face values and the tier amount.
                    // Coupons worth 30 and 20 (50) against a fixed tier of 40 give 40; against a
                    // 0.1 tier on a 300 total they give 30.
                    discount = discount > discountValue ? discountValue : discount;
                }
                catch (Exception exc)
                {
                    // Any exception from the queries or conversions lands here: it is logged, the
                    // connection is closed on the failure path, and a general coupon error is
                    // returned with 0.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exc);
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.COUPON_GET_ERROR);
                    return 0;
                }
                // Only this success path passes false as the third argument.
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);

                // The amount goes through FixedPoint as text and back to a double, falling back to
                // 0 if that text cannot be read.
                return Shove._Convert.StrToDouble(SitePublicFunction.FixedPoint(discount), 0);
                #endregion
            }

            /// <summary>
            /// 检测礼品优惠码是否能够使用
            /// </summary>
            /// <param name="orderId">订单ID</param>
            /// <param name="couponNos">优惠券编号</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public bool CheckGiftCoupons(long orderId, string couponNos, out string erMsg)
            {
                // Runs the same status, owner, expiry, scope and tier checks as GetCouponDiscount
                // for gift coupons and reports only pass or fail. It uses the gift error codes,
                // and erMsg is empty on success.
                erMsg = string.Empty;
                double discount = 0;
                string[] aryCouponNo = couponNos.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                //优惠券编号为空的时候
                if (aryCouponNo.Length == 0)
                {
                    // No codes means nothing to reject, so this returns true, where
                    // GetCouponDiscount returns 0.
                    return true;
                }
                #region --检测订单金额是否满足优惠券的使用条件--
                // Checked before the connection is opened, so this early return has nothing to
                // close.
                if (orderId <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.INVALID_PARAM_VALUE);
                    return false;
                }
                // Every return below must first call CloseConnection on this factory, and the
                // catch covers exceptions the same way.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                try
                {
                    // The userId is only compared with a received coupon's ReleaseUserId; a
                    // signed-out caller is not rejected here.
                    User user = new User();
                    //检测到登录
                    long userId = user.IsLogined();
                    Order order = new Order(factory, this._isOpenTransaction);
                    //检测订单详情里面的产品是否满足优惠条件
                    DataTable OrderDetail = order.QueryDetailByCondition("OrderId=" + orderId, out erMsg);
                    //获取订单金额
                    double money = Shove._Convert.StrToDouble(OrderDetail.Compute("sum(ActualPrice)", "").ToString(), 0);
                    //判断优惠券没有问题
                    DataTable coupons = factory.Open("VF8_Coupons", null, "CouponNo in ('" + string.Join("','", Array.ConvertAll(aryCouponNo, no => no.Replace("'", "''"))) + "') and CouponType=" + (int)CouponType.Gift + "", "", 0, 0);
                    // The query above keeps only gift coupons and filters on no status, so a
                    // coupon whose status is not listed in the switch below passes that step. The
                    // order total is again the ActualPrice sum, defaulting to 0 when the sum is
                    // empty.
                    if (coupons == null || coupons.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NO_EXISTS);
                        return false;
                    }
                    // Same comma-wrapped collection of distinct TypeIds as in GetCouponDiscount.
                    string typeId = string.Empty;
                    foreach (DataRow row in coupons.Rows)
                    {
                        #region

                        // Same status rules as the shopping check, reported with the gift error
                        // codes and the coupon number.
                        switch (Shove._Convert.StrToInt(row["Status"].ToString(), 0))
                        {
                            case (int)CouponStatus.Received:
                                if (!string.IsNullOrEmpty(row["ReleaseUserId"].ToString()) && Shove._Convert.StrToLong(row["ReleaseUserId"].ToString(), 0) != userId)
                                {
                                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NO_YOURS, row["CouponNo"].ToString());
                                    return false;
                                }
                                break;
                            case (int)CouponStatus.Passed:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NO_PASSED, row["CouponNo"].ToString());
                                return false;
                            case (int)CouponStatus.Expired:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_EXPIRED, row["CouponNo"].ToString());
                                return false;
                            case (int)CouponStatus.Frozen:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_FROZEN, row["CouponNo"].ToString());
                                return false;
                            case (int)CouponStatus.Invalid:
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_INVALID, row["CouponNo"].ToString());
                                return false;
                        }
                        // An EndTime before now rejects even when Status does not say expired.
                        if (Shove._Convert.StrToDateTime(row["EndTime"].ToString(), DateTime.Now.ToString()) < DateTime.Now)
                        {
                            FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                            erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_EXPIRED, row["CouponNo"].ToString());
                            return false;
                        }
                        // ReleType "1" checks product types with their parents and "2" checks
                        // products. Both scope failures here name the coupon number, which the
                        // shopping version does not.
                        if (row["ReleType"].ToString() == "1")
                        {
                            //检测订单里面是否包含该Id的产品类型
                            bool inProductType = false;
                            foreach (DataRow dr in OrderDetail.Rows)
                            {
                                // One type lookup per order line; a missing type ends the line
                                // scan with the flag unchanged.
                                DataTable producttypes = factory.Open("T_ProductTypes", new Factory.FieldCollect("ParentIDList"), "Id=" + dr["ProductTypeId"].ToString(), "", 0, 0);
                                if (producttypes == null || producttypes.Rows.Count == 0)
                                {
                                    break;
                                }
                                string parentIdList = producttypes.Rows[0]["ParentIDList"].ToString();
                                foreach (string s in parentIdList.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    // Whole-token match against the comma-wrapped ReleIds, as in
                                    // the shopping check.
                                    if (("," + row["ReleIds"].ToString() + ",").Contains("," + s + ","))
                                    {
                                        inProductType = true;
                                        break;
                                    }
                                }
                            }
                            if (!inProductType)
                            {
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NOT_CAN_USE_BY_ORDER, row["CouponNo"].ToString());
                                return false;
                            }
                        }
                        else if (row["ReleType"].ToString() == "2")
                        {
                            //检测订单里面是否包含该Id产品
                            bool inProduct = false;
                            foreach (DataRow dr in OrderDetail.Rows)
                            {
                                // Matches each line's ProductId against the comma-wrapped ReleIds.
                                if (("," + row["ReleIds"].ToString() + ",").Contains("," + dr["ProductId"].ToString() + ","))
                                {
                                    inProduct = true;
                                    break;
                                }
                            }
                            if (!inProduct)
                            {
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NOT_CAN_USE_BY_ORDER, row["CouponNo"].ToString());
                                return false;
                            }
                        }

                        #endregion
                        discount += Shove._Convert.StrToInt(row["Money"].ToString(), 0);
                        typeId = typeId.Replace("," + row["TypeId"].ToString() + ",", ",") + "," + row["TypeId"].ToString() + ",";
                    }

                    // Passing needs only some tier for the collected TypeIds whose range holds the
                    // order total; the tier's type and value are not read.
                    DataTable coupondiscount = factory.Open("F8_CouponDiscount", new Factory.FieldCollect("DiscountType", "DiscountValue"), "TypeId in (" + string.Join(",", typeId.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + ") and " + money + " between MinFrom and MaxFrom", "", 0, 0);
                    if (coupondiscount == null || coupondiscount.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_NO_DISCOUNT);
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    // Logs the exception, closes on the failure path and returns false with the
                    // gift read error.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exc);
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.GIFT_COUPON_GET_ERROR);
                    return false;
                }
                // Success path, the only one passing false to CloseConnection.
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);

                // True only when every coupon passed its checks and a tier was found.
                return true;
                #endregion
            }

            /// <summary>
            /// 获取某个用户的优惠券列表
            /// </summary>
            /// <param name="condition">查询条件</param>
            /// <param name="beginIndex">数据起始行</param>
            /// <param name="pageSize">每页数据量</param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public DataTable GetUserCoupons(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Lists the signed-in user's coupons one page at a time, adding two text columns,
                // ShoppingMoney and Products, that describe each coupon's tiers and scope. It
                // returns null both when nobody is signed in (erMsg set) and when the page is
                // empty (erMsg empty), so callers tell these apart by erMsg.
                erMsg = string.Empty;
                User user = new User();
                long userId = user.IsLogined();
                // The login check runs before any connection is opened, so this return has nothing
                // to close.
                if (userId <= 0)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(ErrorCode.USER_NOT_LOGINED);
                    return null;
                }
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable coupons = null;
                // First sets to Expired this user's coupons with Status 1 or 2 whose EndTime is
                // before now. This runs on the same connection before the read, so the page below
                // already shows them as expired.
                try
                {
                    //如果存在使用中的过期优惠券，更新为过期状态
                    factory.Update("F8_Coupons", new Factory.FieldCollect("Status"), new Factory.FieldValueCollect((int)CouponStatus.Expired), "ReleaseUserId=" + userId + " and Status in (1,2) and EndTime<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now) + "'");

                    // condition is a raw filter fragment joined with "and"; null or empty adds
                    // nothing, and "Status=1" becomes " and Status=1".
                    condition = string.IsNullOrEmpty(condition) ? string.Empty : " and " + condition;
                    // Newest ActiveTime first; beginIndex and pageSize go straight to Open for
                    // paging.
                    coupons = factory.Open("VF8_Coupons", null, "ReleaseUserId=" + userId + condition, "ActiveTime desc", beginIndex, pageSize);
                    if (coupons == null || coupons.Rows.Count == 0)
                    {
                        // An empty page closes on the success path and returns null with no
                        // message.
                        FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);
                        return null;
                    }
                    // Two text columns are added to the loaded table to hold the descriptions
                    // built below.
                    coupons.Columns.Add(new DataColumn("ShoppingMoney", Type.GetType("System.String")));
                    coupons.Columns.Add(new DataColumn("Products", Type.GetType("System.String")));
                    coupons.AcceptChanges();
                    // Message templates are fetched once, outside the row loop, and reused for
                    // every coupon.
                    string full = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FULL_DISCOUNT_INFO);
                    string percent = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FULL_PERCENT_INFO);
                    string usedforall = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_USE_FOR_ALL);
                    string products = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_USE_FOR_PRODUCT);
                    string types = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_USE_FOR_PRODUCTTYPE);
                    string fullprovide = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FULL_PROVIDE_INFO);
                    string fullfreight = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FULL_FREIGHT_INFO);
                    string forprovides = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FOR_PROVIDES);
                    string forproducttypes = SitePublicValue.GetLanguageTip(ErrorCode.COUPON_FOR_PRODUCTTYPES);

                    foreach (DataRow row in coupons.Rows)
                    {
                        #region

                        // Each coupon starts with empty texts; money holds the amount shown for
                        // the current fixed-amount tier.
                        string shoppingmoney = string.Empty;
                        string products2 = string.Empty;
                        int money = 0;
                        int couponType = Shove._Convert.StrToInt(row["CouponType"].ToString(), 0);
                        //获取优惠券的优惠策略
                        DataTable couponDiscount = factory.Open("F8_CouponDiscount", null, "TypeId=" + row["TypeId"].ToString(), "", 0, 0); ;
                        // All tiers for the coupon's TypeId are loaded, one query per coupon. When
                        // that lookup returns null, the row's two new columns are left unset.
                        if (couponDiscount != null)
                        {
                            //遍历优惠策略，设置描述
                            foreach (DataRow dr in couponDiscount.Rows)
                            {
                                // For fixed-amount tiers, the shown amount is capped at the
                                // coupon's own Money.
                                if (Shove._Convert.StrToInt(dr["DiscountType"].ToString(), 0) == (int)DiscountType.Decline)
                                {
                                    if (Shove._Convert.StrToDouble(dr["DiscountValue"].ToString(), 0) > Shove._Convert.StrToDouble(row["Money"].ToString(), 0))
                                    {
                                        // A tier above the face value is shown, as the face value,
                                        // only when it would be the first text. Otherwise it is
                                        // skipped. For a coupon worth 50 with tiers (100, 20) then
                                        // (300, 80), only "100/20" appears. In the reverse order,
                                        // both appear: 300 with 50, then 100 with 20.
                                        if (!string.IsNullOrEmpty(shoppingmoney))
                                        {
                                            continue;
                                        }
                                        money = Shove._Convert.StrToInt(row["Money"].ToString(), 0);
                                    }
                                    else
                                    {
                                        money = Shove._Convert.StrToInt(dr["DiscountValue"].ToString(), 0);
                                    }
                                    //降价
                                    if (couponType == (int)CouponType.Shopping)
                                    {
                                        // Each tier appends ",text" filled with MinFrom and the
                                        // amount; the leading comma is trimmed when the column is
                                        // set. Coupon types other than shopping and gift add no
                                        // text.
                                        shoppingmoney += "," + SitePublicFunction.BuildReturnMsg(full, dr["MinFrom"].ToString(), money.ToString());
                                    }
                                    else if (couponType == (int)CouponType.Gift)
                                    {
                                        shoppingmoney += "," + SitePublicFunction.BuildReturnMsg(fullprovide, dr["MinFrom"].ToString(), money.ToString());
                                    }
                                }
                                else if (Shove._Convert.StrToInt(dr["DiscountType"].ToString(), 0) == (int)DiscountType.Discount)
                                {
                                    //打折
                                    if (couponType == (int)CouponType.Shopping)
                                    {
                                        // The percent text shows DiscountValue times 100, so 0.15
                                        // prints as 15.
                                        shoppingmoney += "," + SitePublicFunction.BuildReturnMsg(percent, dr["MinFrom"].ToString(), (Shove._Convert.StrToDouble(dr["DiscountValue"].ToString(), 0) * 100).ToString());
                                    }
                                    else if (couponType == (int)CouponType.Gift)
                                    {
                                        // Gift coupons use the same fullprovide template for
                                        // percentage tiers as for fixed ones.
                                        shoppingmoney += "," + SitePublicFunction.BuildReturnMsg(fullprovide, dr["MinFrom"].ToString(), (Shove._Convert.StrToDouble(dr["DiscountValue"].ToString(), 0) * 100).ToString());

                                    }
                                }
                            }

                            //获取优惠券的优惠产品
                            int releType = Shove._Convert.StrToInt(row["ReleType"].ToString(), 0);
                            // Scope text: a coupon for everything gets the use-for-all text if it
                            // is a shopping coupon and the full-freight text if it is a gift
                            // coupon.
                            if (releType == (int)ReleType.All)
                            {
                                if (couponType == (int)CouponType.Shopping)
                                {
                                    products2 = usedforall;
                                }
                                else if (couponType == (int)CouponType.Gift)
                                {
                                    products2 = fullfreight;
                                }
                            }
                            else if (releType == (int)ReleType.Product)
                            {
                                // An empty ReleIds is replaced by -1 so the IN clause is never
                                // empty; each product's AliaName is appended with a leading comma.
                                DataTable productsTable = factory.Open("T_Products", new Factory.FieldCollect("AliaName"), "Id in (" + (string.IsNullOrEmpty(row["ReleIds"].ToString()) ? "-1" : row["ReleIds"].ToString()) + ")", "", 0, 0);
                                foreach (DataRow dr in productsTable.Rows)
                                {
                                    products2 += "," + dr["AliaName"].ToString();
                                }
                                if (couponType == (int)CouponType.Shopping)
                                {
                                    // TrimStart drops the comma before the first name, and the
                                    // list fills the template.
                                    products2 = SitePublicFunction.BuildReturnMsg(products, products2.TrimStart(new char[] { ',' }));
                                }
                                else if (couponType == (int)CouponType.Gift)
                                {
                                    products2 = SitePublicFunction.BuildReturnMsg(forprovides, products2.TrimStart(new char[] { ',' }));
                                }
                            }
                            else if (releType == (int)ReleType.ProductType)
                            {
                                // Same as the product case, using product type names and the
                                // product-type templates.
                                DataTable productstypes = factory.Open("T_ProductTypes", new Factory.FieldCollect("Name"), "Id in (" + (string.IsNullOrEmpty(row["ReleIds"].ToString()) ? "-1" : row["ReleIds"].ToString()) + ")", "", 0, 0);
                                foreach (DataRow dr in productstypes.Rows)
                                {
                                    products2 += "," + dr["Name"].ToString();
                                }
                                if (couponType == (int)CouponType.Shopping)
                                {
                                    products2 = SitePublicFunction.BuildReturnMsg(types, products2.TrimStart(new char[] { ',' }));
                                }
                                else if (couponType == (int)CouponType.Gift)
                                {
                                    products2 = SitePublicFunction.BuildReturnMsg(forproducttypes, products2.TrimStart(new char[] { ',' }));
                                }
                            }

                            // Both columns are written only inside the null check on the tier
                            // lookup.
                            row["ShoppingMoney"] = shoppingmoney.TrimStart(new char[] { ',' });
                            row["Products"] = products2;
                        }

                        #endregion
                    }
                }
                catch (Exception exc)
                {
                    // Here erMsg carries the full exception text rather than a coded message.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exc);
                    erMsg = exc.ToString();
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);
                // Marks the filled-in text values as unchanged, so the returned table holds no
                // pending edits.
                coupons.AcceptChanges();
                return coupons;
            }


        }
    }
}
