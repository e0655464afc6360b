/*
 * Issues one unused coupon to a member as a reward for one of three activities, then queues text
 * and email notices about it to the member and to the order's store. DonateCoupon maps the
 * activity type to six option IDs and reads the on/off switch and the tier setting through
 * SiteBackGroundLogic.EBOption. It then opens a transactional connection to gather order, address,
 * order-detail and comment data and chooses a coupon TypeId from the tier setting. Next it claims
 * the first coupon of that type still at Status 1, reads the store and the face value, and closes
 * the connection. Only after that does it read the message templates, fill in their placeholders
 * from the collected strings, and queue each message.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using Shove;
using Enyim.Caching;
using Enyim.Caching.Memcached;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 优惠券-逻辑
        /// </summary>
        public partial class Coupon
        {
            /// <summary>
            /// 自动发放优惠券，从指定类型的优惠券中发放一对象给指定的会员
            /// </summary>
            /// <param name="userId">会员ID</param>
            /// <param name="type">优惠券活动：1产品评分；2产品使用评价；3团购，最低额消费</param>            
            /// <param name="orderDetailId">订单明细ID</param>
            /// <param name="orderId">订单ID</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>发送成功为true</returns>
            public bool DonateCoupon(long userId, int type, long orderDetailId, long orderId, out string erMsg)
            {
                // The Ids below are option keys read through GetEBOptionValueById. Each activity
                // type has its own six: an on/off switch, a tier setting, and templates for the
                // member's text message, the member's email, the store's text message and the
                // store's email.
                erMsg = string.Empty;
                long EBParamId = 0;
                long EBParamBalanceId = 0;
                long EBMessageId = 0;
                long EBEmailId = 0;
                long EBMessageStoreId = 0;
                long EBEmailStoreId = 0;
                // Read only for type 3. When it equals 1, the deposit placeholders in every
                // template are filled with the prepaid and unpaid amounts.
                int EBisHasDa = 0;//是否启用订金模式

                if (type == 1)
                {
                    EBParamId = 11122;
                    EBParamBalanceId = 11123;
                    EBMessageId = 11138;
                    EBEmailId = 11141;
                    EBMessageStoreId = 11144;
                    EBEmailStoreId = 11147;
                }
                else if (type == 2)
                {
                    EBParamId = 11124;
                    EBParamBalanceId = 11125;
                    EBMessageId = 11139;
                    EBEmailId = 11142;
                    EBMessageStoreId = 11145;
                    EBEmailStoreId = 11148;
                }
                else if (type == 3)
                {
                    EBParamId = 11126;
                    EBParamBalanceId = 11127;
                    EBMessageId = 11140;
                    EBEmailId = 11143;
                    EBMessageStoreId = 11146;
                    EBEmailStoreId = 11149;
                }
                else
                {
                    // Any type other than 1, 2 or 3 fails here, before any option is read or any
                    // connection is opened.
                    erMsg = "无效的参数";
                    return false;
                }

                SiteBackGroundLogic.EBOption eBLogic = new SiteBackGroundLogic.EBOption();
                // A switch value that does not parse as true, including an empty one, counts as
                // switched off. The method then reports success without issuing anything, so
                // callers cannot tell a disabled activity from a coupon that was sent.
                if (!_Convert.StrToBool(eBLogic.GetEBOptionValueById(EBParamId, out erMsg), false)) return true;

                string balance = string.Empty;
                balance = eBLogic.GetEBOptionValueById(EBParamBalanceId, out erMsg);
                // An empty tier setting likewise ends the call with success and no coupon. Both
                // early exits happen before the connection is opened, so they have nothing to
                // close.
                if (string.IsNullOrEmpty(balance)) return true;

                string memberName = string.Empty;
                string releaseTime = string.Empty;
                string orderNo = string.Empty;
                string productNames = string.Empty;
                string orderPrice = string.Empty;
                string sms = string.Empty;
                string email = string.Empty;
                string DepartmentSms = string.Empty;
                string DepartmentEmail = string.Empty;
                string Remark = string.Empty;
                string CouponNo = string.Empty;
                string memberMobile = string.Empty;
                string CouponMoneyString = string.Empty;
                string membeEmail = string.Empty;
                string typeId = string.Empty;
                string couponMoneyId = string.Empty;
                string couponTypeString = string.Empty;
                string DepartmentName = string.Empty;
                string DepartmentMobile = string.Empty;
                string CouponEndTime = string.Empty;
                string DepartmentAddress = string.Empty;
                string DepartmentId = string.Empty;
                System.Data.DataTable db_typeTable = null;
                System.Data.DataTable db_OrederTable = null;

                #region 定义
                // The connection is always opened with a transaction, and every later exit path
                // calls CloseConnection on it. The error paths pass true as the third flag, and
                // the normal and "nothing to issue" paths pass false.
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, true);
                SiteFrontBaseLogic.Order orderLogic1 = new SiteFrontBaseLogic.Order(factory, true);
                SiteFrontBaseLogic.User userLogic = new SiteFrontBaseLogic.User();
                System.Data.DataRow userRow = userLogic.QueryByUserId(userId, out erMsg);

                // These member contact details are the defaults for the notices. For type 3 they
                // may be replaced by the order's delivery-address contact further down.
                memberMobile = userRow["Mobile"].ToString();
                membeEmail = userRow["Email"].ToString();
                memberName = userRow["Name"].ToString();
                string TotalPrepaidAmount = string.Empty;
                string UnpaidAmount = string.Empty;
                #endregion

                #region 发送优惠券
                // Type 3 rewards an order whose amount reaches a configured threshold. The tier
                // setting is split on '>' into tiers, and each tier is split on '_' into fields:
                // field 0 is the minimum amount and field 3 is the coupon TypeId.
                if (type == 3)//若为最低消费时
                {
                    if (orderId <= 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                        erMsg = "无效的参数";
                        return false;
                    }

                    // 是否启用订金模式
                    EBisHasDa = _Convert.StrToInt(eBLogic.GetEBOptionValueById(11156, out erMsg), 0);

                    double packetMoney = 0;
                    string addressId = string.Empty;

                    db_OrederTable = orderLogic1.QueryByCondition("Id = " + orderId, out erMsg);
                    if (db_OrederTable != null && db_OrederTable.Rows.Count > 0)
                    {
                        // The order amount comes from ActualTotalMoney. A missing or unparsable
                        // value becomes 0, which then fails every positive threshold.
                        packetMoney = _Convert.StrToDouble(db_OrederTable.Rows[0]["ActualTotalMoney"].ToString(), 0D);
                        DepartmentId = db_OrederTable.Rows[0]["DepartmentId"].ToString();
                        orderNo = db_OrederTable.Rows[0]["OrderNo"].ToString();
                        productNames = db_OrederTable.Rows[0]["ProductNames"].ToString();
                        addressId = db_OrederTable.Rows[0]["DeliveryAddressId"].ToString();
                        orderPrice = db_OrederTable.Rows[0]["ActualTotalMoney"].ToString();
                        TotalPrepaidAmount = db_OrederTable.Rows[0]["TotalPrepaidAmount"].ToString();
                        // The unpaid amount is the order total minus the prepaid amount, with
                        // unparsable values read as 0. For example, 300 and 100 give "200", and
                        // 300 with no prepayment gives "300".
                        double daf = _Convert.StrToDouble(orderPrice, 0D) - _Convert.StrToDouble(TotalPrepaidAmount, 0D);
                        UnpaidAmount = daf.ToString();
                    }

                    DataTable dt_AddressTable = null;
                    if (!string.IsNullOrEmpty(addressId))
                    {
                        try
                        {
                            dt_AddressTable = factory.Open("F8_DeliveryAddress", null
                            , "Id=" + addressId, string.Empty);
                        }
                        catch (Exception er)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            SitePublicFunction.RecordError(er);
                            erMsg = er.ToString();
                            return false;
                        }

                    }
                    // When the delivery address is found, its Mobile and Contacter replace the
                    // member's mobile and name even if they are empty. Only the email falls back
                    // to the member's own address when the delivery address has none.
                    if (dt_AddressTable != null && dt_AddressTable.Rows.Count > 0)
                    {
                        memberMobile = dt_AddressTable.Rows[0]["Mobile"].ToString();
                        membeEmail = dt_AddressTable.Rows[0]["Email"].ToString();
                        if (string.IsNullOrEmpty(membeEmail))
                            membeEmail = userRow["Email"].ToString();
                        memberName = dt_AddressTable.Rows[0]["Contacter"].ToString();
                    }

                    // Tiers are checked in order, and each tier whose minimum the amount reaches
                    // overwrites typeId, so the last such tier wins. With "100_a_b_5>200_a_b_6",
                    // an amount of 250 gives 6 and 150 gives 5. An amount of 50 fails the first
                    // tier, leaves typeId empty and returns true at once.
                    string[] strlvs = balance.Split('>');
                    foreach (string str in strlvs)
                    {
                        string[] info = str.Split('_');
                        // A tier with fewer than four '_' fields aborts the whole call as a bad
                        // setting, even if earlier tiers matched.
                        if (info.Length < 4)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                            erMsg = "无效配置项";
                            return false;
                        }

                        if (packetMoney >= _Convert.StrToDouble(info[0], 0D))
                            typeId = info[3];

                        if (string.IsNullOrEmpty(typeId))
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                            return true;
                        }
                    }//----------------以上代码是发放优惠券类型的-。。。获取typeId-------------
                }
                else
                {
                    // Type 2 is a product-review reward, so it needs both the order and the
                    // specific order line. The order number, store and amount come from the order,
                    // and the product name comes from the order line.
                    if (type == 2)
                    {
                        if (orderId <= 0 || orderDetailId <= 0)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);

                            erMsg = "无效的参数";
                            return false;
                        }
                        db_OrederTable = orderLogic1.QueryByCondition("Id=" + orderId, out erMsg);
                        if (db_OrederTable != null && db_OrederTable.Rows.Count > 0)
                        {
                            DepartmentId = db_OrederTable.Rows[0]["DepartmentId"].ToString();
                            orderNo = db_OrederTable.Rows[0]["OrderNo"].ToString();
                            orderPrice = db_OrederTable.Rows[0]["ActualTotalMoney"].ToString();
                        }

                        DataTable dt_OrderProductTable = null;
                        DataTable dt_ComentsTable = null;
                        try
                        {
                            dt_OrderProductTable = factory.Open("F8_OrderDetails", new Shove.DatabaseFactory.Factory.FieldCollect("ProductName")
                            , "Id=" + orderDetailId);

                            if (dt_OrderProductTable != null && dt_OrderProductTable.Rows.Count > 0)
                            {
                                productNames = dt_OrderProductTable.Rows[0]["ProductName"].ToString();
                            }


                            // Takes the review text from the top-level comment, meaning one whose
                            // ParentId is NULL or -1, on this order for the product of the given
                            // order line. It fills the 【评论内容】 placeholder. When no such comment
                            // exists, Remark stays empty.
                            dt_ComentsTable = factory.Open("T_ProductComments", new Shove.DatabaseFactory.Factory.FieldCollect("Content")
                            , "OrderId=" + orderId + " and (ParentId is NULL OR ParentId=-1) and ProductID = (SELECT ProductId FROM F8_OrderDetails WHERE Id=" + orderDetailId + ")");
                            if (dt_ComentsTable != null && dt_ComentsTable.Rows.Count > 0)
                            {
                                Remark = dt_ComentsTable.Rows[0]["Content"].ToString();
                            }
                        }
                        catch (Exception er)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                            SitePublicFunction.RecordError(er);
                            erMsg = er.ToString();
                            return false;
                        }
                    }

                    // Types 1 and 2 do not use amount tiers: the second '>'-separated segment is
                    // the coupon TypeId. For example, "x>7" gives 7, and a setting without '>' is
                    // rejected as a bad setting.
                    string[] strlvs = balance.Split('>');
                    if (strlvs.Length < 2)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);

                        erMsg = "无效配置项";
                        return false;
                    }

                    typeId = strlvs[1];

                    // The 【注册时间】 placeholder comes from the member's DateTime field. If that field
                    // does not parse, the fallback is the current time, and either way the result
                    // is reformatted into the Chinese date pattern.
                    string userReleaseTime = userRow["DateTime"].ToString();
                    DateTime currentTime = DateTime.Now;
                    currentTime = _Convert.StrToDateTime(userReleaseTime, currentTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    releaseTime = currentTime.ToString("yyyy年MM月dd日HH时mm分ss秒");
                }
                #endregion

                #region 系统参数

                DataTable dt_DepartmentTable = null;

                string DepartmentEmailr = string.Empty;

                // The claim update always sets Status to 2. ReleaseUserId is added to the same
                // update only when the member has neither an email nor a mobile, so the two
                // collections must stay index-aligned.
                string[] fd = { "Status" };
                Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(fd);
                object[] objvs = { 2 };
                Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(objvs);

                if (string.IsNullOrEmpty(membeEmail) && string.IsNullOrEmpty(memberMobile))
                {
                    fieldCollect.Add("ReleaseUserId");
                    fieldValueCollect.Add(userId);
                }

                try
                {
                    // Finds a coupon of the chosen type that is still at Status 1 and uses the
                    // first row returned. typeId is placed into the condition text as it stands.
                    db_typeTable = factory.Open("F8_Coupons"
                        , new Shove.DatabaseFactory.Factory.FieldCollect("CouponNo", "MoneyId", "EndTime")
                        , "TypeId=" + typeId + " and Status=" + 1, string.Empty, 0, 1);

                    // No remaining coupon of this type ends the call with false and a log entry.
                    // erMsg is not assigned here, so it holds whatever the last option or query
                    // call left in it.
                    if (db_typeTable == null || db_typeTable.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                        SitePublicFunction.RecordMsg("操作类型：" + type + ",会员ID:" + userId + ",发放优惠券时失败，原因：优惠券已用完");
                        return false;
                    }

                    CouponNo = db_typeTable.Rows[0]["CouponNo"].ToString();
                    couponMoneyId = db_typeTable.Rows[0]["MoneyId"].ToString();
                    string CouponEndTimeString = db_typeTable.Rows[0]["EndTime"].ToString();
                    DateTime currentTime1 = DateTime.Now;
                    currentTime1 = _Convert.StrToDateTime(CouponEndTimeString, currentTime1.ToString("yyyy-MM-dd HH:mm:ss"));
                    CouponEndTime = currentTime1.ToString("yyyy年MM月dd日HH时mm分ss秒");

                    // Claims the coupon by its number inside the same connection as the read
                    // above. The store and face-value lookups that follow happen before the
                    // connection is closed.
                    factory.Update("F8_Coupons", fieldCollect, fieldValueCollect
                        , "CouponNo='" + CouponNo + "'");

                    // Store details are looked up only when an order supplied a DepartmentId. Type
                    // 1 never reads an order, so its store placeholders stay empty and the store
                    // messages are skipped for lack of a recipient.
                    if (!string.IsNullOrEmpty(DepartmentId))
                    {
                        dt_DepartmentTable = factory.Open("F8_Departments"
                            , new Shove.DatabaseFactory.Factory.FieldCollect("Mobile", "Email", "Name","Address")
                            , "Id=" + DepartmentId);
                        if (dt_DepartmentTable != null && dt_DepartmentTable.Rows.Count > 0)
                        {
                            DepartmentMobile = dt_DepartmentTable.Rows[0]["Mobile"].ToString();
                            DepartmentEmailr = dt_DepartmentTable.Rows[0]["Email"].ToString();
                            DepartmentName = dt_DepartmentTable.Rows[0]["Name"].ToString();
                            DepartmentAddress = dt_DepartmentTable.Rows[0]["Address"].ToString();
                        }
                    }

                    // The coupon's MoneyId points to a face-value row. If that row is missing, the
                    // call returns false after the coupon has already been updated to Status 2.
                    DataTable dt_MoneyTable = factory.Open("F8_CouponMoney", new Shove.DatabaseFactory.Factory.FieldCollect("Money", "CouponType"), "Id=" + couponMoneyId);
                    if (dt_MoneyTable == null || dt_MoneyTable.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);
                        SitePublicFunction.RecordMsg("无效的优惠券面值");
                        return false;
                    }

                    CouponMoneyString = dt_MoneyTable.Rows[0]["Money"].ToString();
                    // A CouponType of 1 is shown as a cash coupon. Any other value, including an
                    // unparsable one read as 0, is shown as a gift coupon.
                    if (_Convert.StrToInt(dt_MoneyTable.Rows[0]["CouponType"].ToString(), 0) == 1)
                    {
                        couponTypeString = "现金优惠券";
                    }
                    else
                    {
                        couponTypeString = "礼品优惠券";
                    }

                }
                catch (Exception err)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true);
                    SitePublicFunction.RecordError(err);
                    erMsg = err.ToString();
                    return false;
                }
                #endregion

                // The connection is closed before the templates are read, so the option lookups
                // and the queuing below run outside it.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, true);

                // ASCII commas in product names become full-width commas before any template is
                // filled, so every message gets the same text.
                productNames = productNames.Replace(',', '，');

                #region 通知发送
                // Each call overwrites erMsg. A template that comes back empty simply skips its
                // message.
                sms = eBLogic.GetEBOptionValueById(EBMessageId, out erMsg);

                email = eBLogic.GetEBOptionValueById(EBEmailId, out erMsg);

                DepartmentSms = eBLogic.GetEBOptionValueById(EBMessageStoreId, out erMsg);

                DepartmentEmail = eBLogic.GetEBOptionValueById(EBEmailStoreId, out erMsg);

                // A message is built only when both its template and its recipient are non-empty.
                // The queued text is the recipient, then "###", then the body with every 【…】
                // placeholder replaced. The deposit placeholders stay literal unless EBisHasDa is
                // 1.
                if (!string.IsNullOrEmpty(sms) && !string.IsNullOrEmpty(memberMobile))
                {
                    sms = memberMobile + "###" + sms;
                    sms = sms.Replace("【会员名】", memberName).Replace("【会员手机号码】", memberMobile).Replace("【评论内容】", Remark)
                        .Replace("【注册时间】", releaseTime).Replace("【订单编号】", orderNo).Replace("【订单金额】", orderPrice).Replace("【收货人手机号码】", memberMobile).Replace("【产品名称】", productNames)
                        .Replace("【门店名称】", DepartmentName).Replace("【门店手机号码】", DepartmentMobile).Replace("【门店地址】", DepartmentAddress).Replace("【优惠券类型】", couponTypeString)
                        .Replace("【优惠券号】", CouponNo).Replace("【优惠券面值】", CouponMoneyString).Replace("【优惠券有效期】", CouponEndTime);
                    if (EBisHasDa == 1)
                    {
                        sms = sms.Replace("【预定金额】", TotalPrepaidAmount).Replace("【未付款金额】", UnpaidAmount);
                    }
                    // If queuing fails, the call returns false and the remaining notices are not
                    // queued, although the coupon has already been updated.
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, sms, "通知会员短信内容"))
                    {
                        erMsg = "发送会员短信失败";
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(membeEmail))
                {
                    email = membeEmail + "###" + email;
                    email = email.Replace("【会员名】", memberName).Replace("【会员手机号码】", memberMobile).Replace("【评论内容】", Remark)
                        .Replace("【注册时间】", releaseTime).Replace("【订单编号】", orderNo).Replace("【订单金额】", orderPrice).Replace("【收货人手机号码】", memberMobile).Replace("【产品名称】", productNames)
                        .Replace("【门店名称】", DepartmentName).Replace("【门店手机号码】", DepartmentMobile).Replace("【门店地址】", DepartmentAddress).Replace("【优惠券类型】", couponTypeString).
                        Replace("【优惠券号】", CouponNo).Replace("【优惠券面值】", CouponMoneyString).Replace("【优惠券有效期】", CouponEndTime);
                    if (EBisHasDa == 1)
                    {
                        email = email.Replace("【预定金额】", TotalPrepaidAmount).Replace("【未付款金额】", UnpaidAmount);
                    }
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, email, "通知会员邮件内容"))
                    {
                        erMsg = "发送会员邮件失败";
                        return false;
                    }
                }

                // The store's text message goes to the mobile number read from F8_Departments.
                // Without a DepartmentId it is never sent.
                if (!string.IsNullOrEmpty(DepartmentSms) && !string.IsNullOrEmpty(DepartmentMobile))
                {
                    DepartmentSms = DepartmentMobile + "###" + DepartmentSms;
                    DepartmentSms = DepartmentSms.Replace("【会员名】", memberName).Replace("【会员手机号码】", memberMobile).Replace("【评论内容】", Remark)
                        .Replace("【注册时间】", releaseTime).Replace("【订单编号】", orderNo).Replace("【订单金额】", orderPrice).Replace("【收货人手机号码】", memberMobile).Replace("【产品名称】", productNames)
                        .Replace("【门店名称】", DepartmentName).Replace("【门店手机号码】", DepartmentMobile).Replace("【门店地址】", DepartmentAddress).Replace("【优惠券类型】", couponTypeString).
                        Replace("【优惠券号】", CouponNo).Replace("【优惠券面值】", CouponMoneyString).Replace("【优惠券有效期】", CouponEndTime);
                    if (EBisHasDa == 1)
                    {
                        DepartmentSms = DepartmentSms.Replace("【预定金额】", TotalPrepaidAmount).Replace("【未付款金额】", UnpaidAmount);
                    }
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送短信, 0, DepartmentSms, "通知门店短信内容"))
                    {
                        erMsg = "发送门店短信失败";
                        return false;
                    }
                }

                // DepartmentEmailr holds the store's address, while DepartmentEmail holds the
                // template and then the finished message. Both must be non-empty for the message
                // to be queued.
                if (!string.IsNullOrEmpty(DepartmentEmail) && !string.IsNullOrEmpty(DepartmentEmailr))
                {
                    DepartmentEmail = DepartmentEmailr + "###" + DepartmentEmail;
                    DepartmentEmail = DepartmentEmail.Replace("【会员名】", memberName).Replace("【会员手机号码】", memberMobile).Replace("【评论内容】", Remark)
                        .Replace("【注册时间】", releaseTime).Replace("【订单编号】", orderNo).Replace("【订单金额】", orderPrice).Replace("【收货人手机号码】", memberMobile).Replace("【产品名称】", productNames)
                        .Replace("【门店名称】", DepartmentName).Replace("【门店手机号码】", DepartmentMobile).Replace("【门店地址】", DepartmentAddress).Replace("【优惠券类型】", couponTypeString).
                        Replace("【优惠券号】", CouponNo).Replace("【优惠券面值】", CouponMoneyString).Replace("【优惠券有效期】", CouponEndTime);
                    if (EBisHasDa == 1)
                    {
                        DepartmentEmail = DepartmentEmail.Replace("【预定金额】", TotalPrepaidAmount).Replace("【未付款金额】", UnpaidAmount);
                    }
                    if (!SitePublicThread.AddThread(SitePublicThread.CommandType.发送邮件, 0, DepartmentEmail, "通知门店邮件内容"))
                    {
                        erMsg = "发送门店邮件失败";
                        return false;
                    }
                }
                #endregion

                // Reached only when the coupon was claimed and every notice that had a template
                // and a recipient was queued.
                return true;
            }
        }
    }
}
