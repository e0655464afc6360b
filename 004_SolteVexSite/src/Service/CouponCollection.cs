/*
 * Manages coupon rows of one coupon type, optionally limited to a single member. The type and
 * member given to Create are stored once and appended as filters to the conditions of most
 * queries, deletes and counts. Every database method opens the shared factory, runs its statement,
 * and closes it again on every exit path. The donation methods read a configuration option, fetch
 * one usable coupon through ChildrensByObject and pass it to Coupon.SendDonateMSG. Batch creation
 * in BuildCoupon runs BuildCouponLabelPrefix, inserts rows, numbers each one through
 * GetNewCouponNO and Encryption, then fills templates and QR images through CreateBarcode.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Service
{
    public class CouponCollection : Base.DBFactory, Base.ICollection<Coupon>
    {
        /// <summary>
        /// Coupon type that scopes this collection; most conditions get a subquery restricting
        /// TypeId to F8_CouponTypes rows with this CouponType.
        /// </summary>
        private SolteVex.Site.Business.SitePublicEnum.CouponType m_CouponType;
        /// <summary>
        /// 会员
        /// </summary>
        private User m_User = null;

        /// <summary>
        /// The constructors are protected, so instances come only from the Create factories;
        /// without a user, m_User stays null and no member filter is applied.
        /// </summary>
        protected CouponCollection(SolteVex.Site.Business.SitePublicEnum.CouponType couponType)
        {
            m_CouponType = couponType;
        }

        protected CouponCollection(User user, SolteVex.Site.Business.SitePublicEnum.CouponType couponType)
        {
            m_User = user;
            m_CouponType = couponType;
        }

        /// <summary>
        /// The single-argument overload builds a collection with no member, so Add refuses to
        /// insert and queries cover every member's coupons.
        /// </summary>
        public static CouponCollection Create(SolteVex.Site.Business.SitePublicEnum.CouponType couponType)
        {
            return new CouponCollection(couponType);
        }
        public static CouponCollection Create(User user, SolteVex.Site.Business.SitePublicEnum.CouponType couponType)
        {
            return new CouponCollection(user,couponType);
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public Coupon Add(Coupon t, out string erMsg)
        {
            erMsg = String.Empty;
            // Insertion needs both a member and a logged-in session; each refusal returns null
            // with a message built from a numeric code.
            if (m_User == null)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10001);
                return null;
            }
            if (m_User.IsLogin == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(10011);
                return null;
            }
            // Once the factory is open, every exit below must close it, with true on the failure
            // paths and false on success.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // The lookup result is not kept; only an exception from it stops the insert.
                Factory.Open("F8_Coupons", new Factory.FieldCollect(new string[] { "Id" }), "OrderId=" + t.OrderId + " and ReleaseUserId=" + m_User.ID);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return null;
            }

            // Field names and values are matched by position, so both arrays must keep the same
            // order and length; the two date fields are formatted to strings first.
            Factory.FieldCollect fieldCollect = new Factory.FieldCollect(new string[] {"CouponNo","ActiveTime",
                "BarCodeImage","Batch","DeleReason","EleCoupon","EndTime","MoneyId","OrderId","Password","ReleaseMobile","ReleaseTime",              
                "ReleaseUserId","Status","TypeId","UseTime"});

            Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[] {t.CouponNo,SitePublicFunction.FormatDateTimeToString(t.ActiveTime),
                t.BarCodeImage,t.Batch,t.DeleReason,t.EleCoupon,SitePublicFunction.FormatDateTimeToString(t.EndTime),t.MoneyId,t.OrderId,t.Password,t.ReleaseMobile,t.ReleaseTime,
                t.ReleaseUserId,t.Status,t.TypeId,t.UseTime});


            long couponId = -1;

            try
            {
                couponId = Factory.Insert("F8_Coupons", fieldCollect, values);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return null;
            }

            // The returned object is rebuilt from the new row id, not the instance passed in.
            t = Coupon.Create(couponId);

            CloseFactory(false);

            return t;
        }

        /// <summary>
        /// 根据条件获取核销单(包括未赠送的)
        /// </summary>
        /// <param name="condition">条件：【Id,CouponNo】</param>
        /// <returns></returns>
        public List<Coupon> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User != null)
            {
                // The member filter joins with " and " only when a condition already exists, so an
                // empty input yields a bare "ReleaseUserId=..." clause.
                condition += string.IsNullOrEmpty(condition) ? "ReleaseUserId=" + m_User.ID : " and ReleaseUserId=" + m_User.ID;
            }
            // The request device (1, 2 or 3) selects which device flag column must equal 1, so
            // each channel sees only coupons enabled for it.
            string deviceLabel = string.Empty;
            if (CachePage.RequestDevice == 1)
            {
                deviceLabel = "DeviceP=1";
            }
            else if (CachePage.RequestDevice == 2)
            {
                deviceLabel = "DeviceM=1";
            }
            else if (CachePage.RequestDevice == 3)
            {
                deviceLabel = "DeviceApp=1";
            }
            // The device flag and the coupon type subquery are appended together, so results are
            // always limited to this collection's type.
            condition += string.IsNullOrEmpty(condition) ? deviceLabel + " and TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")" : " and " + deviceLabel + " and TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")";

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<Coupon>();
            }

            try
            {
                // Only the Id column is read; each full Coupon object is built afterwards from
                // these ids by Coupon.Create.
                dt = Factory.Open("F8_Coupons", new Factory.FieldCollect(new string[] { "Id" }), condition,string.Empty, beginIndex, pageSize);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return new List<Coupon>();
            }

            CloseFactory(false);

            if (dt == null)
            {
                return new List<Coupon>();
            }

            int i = 0;
            long[] ids = new long[dt.Rows.Count];

            foreach (DataRow dr in dt.Rows)
            {
                // An Id that does not parse becomes -1 rather than raising.
                ids[i++] = Shove._Convert.StrToLong(dr["Id"].ToString(), -1);
            }

            dt.Dispose();

            return Coupon.Create(ids);
        }

        /// <summary>
        /// 根据条件获取核销单(包括未赠送的)
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Unlike ChildrensByObject, this returns raw rows from the VF8_Coupons view, applies
            // no device filter, honours the order argument, and returns null instead of an empty
            // list on failure.
            erMsg = string.Empty;
            DataTable dt = null;
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReleaseUserId=" + m_User.ID : " and ReleaseUserId=" + m_User.ID;
            }
            // An empty condition gets the type subquery alone; otherwise it is joined with AND.
            condition += string.IsNullOrEmpty(condition) ? "TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")" : " AND TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")";
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }

            try
            {
                // A null field collection asks for all columns of the view.
                dt = Factory.Open("VF8_Coupons", null, condition,order, beginIndex, pageSize);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return null;
            }

            CloseFactory(false);

            return dt;
        }

        /// <summary>
        /// 获取核销券List<string>(Json)
        /// </summary>
        /// <returns>{Id:**,CouponNo:**,EndTime:**,CouponType:**,Name:**,ReleType:**,ReleIds:**,ReleNames:**,Money:**,MinShoppingMoney:**}</returns>
        public string CouponToJSONString()
        {
            bool stop = false;
            // The JSON list is produced only when the type's option flag is true; for any other
            // coupon type the flag stays false and "[]" is returned.
            if (m_CouponType == SolteVex.Site.Business.SitePublicEnum.CouponType.优惠券)
            {
                stop = Option.GetBoolean(11011);
            }
            else if (m_CouponType == SolteVex.Site.Business.SitePublicEnum.CouponType.礼品卡)
            {
                stop = Option.GetBoolean(11051);
            }

            if (!stop)
            {
                return "[]";
            }

            // Anonymous, logged-out or negative-id members always get an empty list.
            if (m_User == null || m_User.ID < 0 || !m_User.IsLogin)
            {
                return "[]";
            }

            string erMsg = string.Empty;
            // Only coupons with status 2 whose EndTime is still after the current time are listed;
            // the paging arguments 0 and 0 are passed through unchanged to ChildrensByObject.
            string condition = "status = 2 AND EndTime > '" + SitePublicFunction.FormatDateTimeToString(System.DateTime.Now) + "'";
            List<Coupon> coupons = ChildrensByObject(condition, string.Empty,0,0, out erMsg);
            if (coupons.Count < 1)
            {
                return "[]";
            }
            // The output is built by hand: keys are written without quotes, string values are
            // wrapped in double quotes, and numeric values are appended bare, matching the shape
            // shown in the summary.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("[");
            try
            {
                for (int i = 0; i < coupons.Count; i++)
                {
                    // Every object after the first is preceded by a comma, so two coupons give
                    // "[{...},{...}]".
                    stringBuilder.Append(i > 0 ? "," : string.Empty).Append("{")
                        .Append("Id:").Append(coupons[i].ID)
                        .Append(",CouponNo:\"").Append(coupons[i].CouponNo).Append("\"")
                        .Append(",EndTime:\"").Append(coupons[i].EndTime.ToString("yyyy-MM-dd")).Append("\"")
                        .Append(",CouponType:\"").Append((int)coupons[i].CouponType.couponType).Append("\"")
                        .Append(",Name:\"").Append(coupons[i].CouponType.Name).Append("\"")
                        .Append(",ReleType:").Append((int)coupons[i].CouponType.ReleType)//发放类型
                        .Append(",ReleIds:\"").Append(coupons[i].CouponType.ReleIds).Append("\"")//发放种类
                        .Append(",ReleNames:\"").Append(coupons[i].CouponType.ReleProductNames).Append("\"")//发放种类
                        .Append(",Money:").Append(coupons[i].CouponMoney.Money)
                        .Append(",MinShoppingMoney:").Append(coupons[i].MinShoppingMoney)
                        .Append("}");

                }
            }
            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                // Any failure while reading coupon properties discards the partial text and
                // returns an empty list.
                return "[]";
            }

            stringBuilder.Append("]");

            string returnString = stringBuilder.ToString();
            stringBuilder = null;
            return returnString;
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool Clear(out string erMsg)
        {
            erMsg = string.Empty;
            // An empty condition makes Remove delete every coupon matching only the member, type
            // and device filters.
            return Remove(string.Empty, out erMsg);
        }

        /// <summary>
        /// 删除核销单
        /// </summary>
        /// <param name="obj">删除核销单</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool Remove(Coupon obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes by id, still limited by the member, type and device filters that Remove
            // appends.
            return Remove("Id=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// 删除优惠券
        /// </summary>
        /// <param name="condition">删除优惠券条件串</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            // Matching coupons are read before the delete because their ids are needed afterwards
            // to evict cache entries; once the rows are gone they can no longer be queried.
            List<Coupon> coupons = ChildrensByObject(condition, string.Empty,0,0, out erMsg);


            // The same member, type and device filters that ChildrensByObject applies are appended
            // here, so the delete targets the rows that were just listed.
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "ReleaseUserId=" + m_User.ID : " and ReleaseUserId=" + m_User.ID;
            }
            condition += (string.IsNullOrEmpty(condition) ? string.Empty : " and ") + "TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")";
            if (CachePage.RequestDevice == 1)
            {
                condition += " and DeviceP=1";
            }
            else if (CachePage.RequestDevice == 2)
            {
                condition += " and DeviceM=1";
            }
            else if (CachePage.RequestDevice == 3)
            {
                condition += " and DeviceApp=1";
            }

            try
            {
                Factory.Delete("F8_Coupons", condition);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }

            CloseFactory(false);

            foreach (Coupon coupon in coupons)
            {
                // Each deleted coupon's cache entry, keyed "Coupon." plus its id, is removed so
                // later reads do not return the deleted row.
                CacheData.Remove("Coupon." + coupon.ID);
            }

            return true;
        }

        /// <summary>
        /// 更新优惠券
        /// <param name="fields">字段集合</param>
        /// <param name="values">对应字段值集合</param>
        /// <param name="condition">优惠券条件集合</param>
        /// <param name="erMsg">错误返回</param>
        /// </summary>
        public bool Update(Factory.FieldCollect fields, Factory.FieldValueCollect values, string condition, out string erMsg)
        {
            erMsg = string.Empty;
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            try
            {
                // The condition is used as given; no member, type or device filter is added, so
                // the caller decides the scope.
                Factory.Update("F8_Coupons", fields, values, condition);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }

            CloseFactory(false);

            return true;
        }

        #region 发放优惠券公用方法

        /// <summary>
        /// 会员在注册成功后赠送优惠券
        /// </summary>
        /// <param name="user">会员</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool DonateByRegiste(User user, out string erMsg)
        {
            erMsg = string.Empty;
            // A null member or an id below 1 is rejected before any configuration is read.
            if (user == null || user.ID < 1)
            {
                erMsg = "无效的参数";
                return false;
            }
            // An empty option means registration donation is not configured, which counts as
            // success with nothing sent.
            string optionStr = Option.GetString(11123);
            if (string.IsNullOrEmpty(optionStr))
            {
                return true;
            }
            // The option is split on '>', and the second part is read as the coupon type id; fewer
            // than two parts is a configuration error.
            string[] couponConfigs = optionStr.Split('>');

            if (couponConfigs.Length < 2)
            {
                erMsg = "无效配置项";
                return false;
            }
            // Requests one usable coupon (paging from index 0, size 1) of the configured type,
            // still limited by this collection's member, type and device filters.
            List<Coupon> coupons = ChildrensByObject("TypeId=" + Shove._Convert.StrToLong(couponConfigs[1], -1) + " and Status=" + (int)SolteVex.Site.Business.SitePublicEnum.CouponItemStatus.Usable, string.Empty,0, 1, out erMsg);
            if (coupons.Count == 0)
            {
                SitePublicFunction.RecordMsg("操作：DonateByRegiste,会员ID:" + user.ID + ",发放优惠券时失败，原因：优惠券已用完");
                return false;
            }
            // Donation type 1 marks registration; the order and order-detail arguments are null
            // here.
            return coupons[0].SendDonateMSG(1, user, null, null, out erMsg);
        }

        /// <summary>
        /// 会员在订单完成后赠送优惠券
        /// </summary>
        /// <param name="user">会员</param>
        /// <param name="order">订单</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool DonateByOrder(User user, Order order, out string erMsg)
        {
            erMsg = string.Empty;
            if (user == null || order == null || user.ID < 1 || order.ID < 1)
            {
                erMsg = "无效的参数";
                return false;
            }
            string optionStr = Option.GetString(11127);
            if (string.IsNullOrEmpty(optionStr))
            {
                return true;
            }
            // Each '>'-separated part is a tier whose '_'-separated fields are read by position:
            // field 0 is the minimum order amount and field 3 is the coupon type id.
            string[] couponConfigs = optionStr.Split('>');

            string[] couponConfig;
            string couponTypeId = string.Empty;
            // Later tiers the order reaches overwrite earlier ones, so the last satisfied tier
            // wins; for example, tiers of 100 and 300 and an order of 350 select the second tier's
            // type.
            foreach (string str in couponConfigs)
            {
                couponConfig = str.Split('_');
                if (couponConfig.Length < 4)
                {
                    erMsg = "无效配置项";
                    return false;
                }
                if (order.ActualTotalMoney >= Shove._Convert.StrToDouble(couponConfig[0], 0))
                {
                    couponTypeId = couponConfig[3];
                }
                // If the first tier is not reached, no type has been chosen yet and the method
                // returns true without donating, so later tiers are not examined.
                if (string.IsNullOrEmpty(couponTypeId))
                {
                    return true;
                }
            }
            List<Coupon> coupons = ChildrensByObject("TypeId=" + Shove._Convert.StrToLong(couponTypeId, -1) + " and Status=" + (int)SolteVex.Site.Business.SitePublicEnum.CouponItemStatus.Usable, string.Empty,0, 1, out erMsg);
            if (coupons.Count == 0)
            {
                SitePublicFunction.RecordMsg("操作：DonateByOrder,会员ID:" + user.ID + ",发放优惠券时失败，原因：优惠券已用完");
                return false;
            }
            // Donation type 3 marks an order donation and passes the order along.
            return coupons[0].SendDonateMSG(3, user, order, null, out erMsg);
        }

        /// <summary>
        /// 会员维护订单产品评价后送优惠券
        /// </summary>
        /// <param name="user">会员</param>
        /// <param name="orderDetail">订单明细</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool DonateByComment(User user, OrderDetail orderDetail, out string erMsg)
        {
            erMsg = string.Empty;
            if (user == null || orderDetail == null || user.ID < 1 || orderDetail.ID < 1)
            {
                erMsg = "无效的参数";
                return false;
            }
            string optionStr = Option.GetString(11125);
            if (string.IsNullOrEmpty(optionStr))
            {
                return true;
            }
            // Same '>' layout as the registration option: the second part holds the coupon type
            // id.
            string[] couponConfigs = optionStr.Split('>');
            if (couponConfigs.Length < 2)
            {
                erMsg = "无效配置项";
                return false;
            }

            List<Coupon> coupons = ChildrensByObject("TypeId=" + Shove._Convert.StrToLong(couponConfigs[1], -1) + " and Status=" + (int)SolteVex.Site.Business.SitePublicEnum.CouponItemStatus.Usable, string.Empty,0, 1, out erMsg);
            if (coupons.Count == 0)
            {
                SitePublicFunction.RecordMsg("操作:DonateByComment,会员ID:" + user.ID + ",发放优惠券时失败，原因：优惠券已用完");
                return false;
            }
            // Donation type 2 marks a comment donation and passes the order detail.
            return coupons[0].SendDonateMSG(2, user, null, orderDetail, out erMsg);
        }

        /// <summary>
        /// 计算优惠券的总数量
        /// </summary>
        /// <returns></returns>
        public int Count(string condition)
        {
            // Here the member filter uses the UserId column, not ReleaseUserId as in the listing
            // methods.
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            condition += string.IsNullOrEmpty(condition) ? "TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")" : " and TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")";

            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return 0;
            }

            try
            {
                // Counting uses "count(1)" as the selected field, so the first cell of the first
                // row holds the total.
                dt = Factory.Open("F8_Coupons", new Factory.FieldCollect(new string[] { "count(1)" }), condition);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return 0;
            }
            CloseFactory(false);
            if (dt.Rows == null || dt.Rows.Count <= 0)
            {
                return 0;
            }
            // A missing or non-numeric count becomes 0, the same value returned on any failure.
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 指定条件的数据记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int BCount(string condition)
        {
            // Builds the same condition and query as Count, so both return the same number for the
            // same input.
            if (m_User != null)
            {
                condition += string.IsNullOrEmpty(condition) ? "UserId=" + m_User.ID : " and UserId=" + m_User.ID;
            }
            condition += string.IsNullOrEmpty(condition) ? "TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")" : " and TypeId in (select Id from F8_CouponTypes where CouponType=" + (int)m_CouponType + ")";

            DataTable dt = null;

            if (!OpenFactory(false))
            {
                return 0;
            }

            try
            {
                dt = Factory.Open("F8_Coupons", new Factory.FieldCollect(new string[] { "count(1)" }), condition);
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return 0;
            }
            CloseFactory(false);
            if (dt.Rows == null || dt.Rows.Count <= 0)
            {
                return 0;
            }
            return _Convert.StrToInt(dt.Rows[0][0].ToString(), 0);
        }

        /// <summary>
        /// 批量生成优惠券(前缀)
        /// </summary>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public string BuildCouponLabelPrefix(SolteVex.Site.Business.SitePublicEnum.CouponType couponType, out string erMsg)
        {
            erMsg = string.Empty;
            string prefix = string.Empty;
            string dateLabel = string.Empty;
            string custoLabel = string.Empty;

            // Each supported type reads three options: a mode switch, a comma-separated list of
            // date parts, and a custom label; other types return an empty prefix with a message.
            if (couponType == SolteVex.Site.Business.SitePublicEnum.CouponType.优惠券)
            {
                prefix = Option.GetString(11036);
                dateLabel = Option.GetString(11038);
                custoLabel = Option.GetString(11039);
            }
            else if (couponType == SolteVex.Site.Business.SitePublicEnum.CouponType.礼品卡)
            {
                prefix = Option.GetString(11043);
                dateLabel = Option.GetString(11045);
                custoLabel = Option.GetString(11046);
            }
            else
            {
                erMsg = "当前代码还未支持该类型";
                return string.Empty;
            }



            string dateStr = string.Empty;
            // Date parts are concatenated in the configured order; for example, "y,M" gives four
            // year digits followed by two month digits, and unknown tokens are skipped.
            foreach (string str in dateLabel.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                switch (str)
                {
                    case "y":
                        dateStr += System.DateTime.Now.ToString("yyyy");
                        break;
                    case "M":
                        dateStr += System.DateTime.Now.ToString("MM");
                        break;
                    case "d":
                        dateStr += System.DateTime.Now.ToString("dd");
                        break;
                    case "h":
                        // The "hh" format is the 12-hour clock, so afternoon hours repeat morning
                        // values.
                        dateStr += System.DateTime.Now.ToString("hh");
                        break;
                    case "m":
                        dateStr += System.DateTime.Now.ToString("mm");
                        break;
                    case "s":
                        dateStr += System.DateTime.Now.ToString("ss");
                        break;
                }
            }

            // A mode of "1" uses the date digits alone; any other mode puts the custom label in
            // front of them.
            if (prefix == "1")
            {
                return dateStr;
            }
            else
            {
                return custoLabel + dateStr;
            }

        }
        /// <summary>
        /// 获取一个编号
        /// </summary>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public string GetNewCouponNO(SolteVex.Site.Business.SitePublicEnum.CouponType couponType, string prefixLabel, long lineId, out string erMsg)
        {
            erMsg = string.Empty;
            // Total code length comes from a per-type option; other types return an empty number
            // with a message.
            int codeLen = -1;
            if (couponType == SolteVex.Site.Business.SitePublicEnum.CouponType.优惠券)
            {
                codeLen = Option.GetInt(11037);
            }
            else if (couponType == SolteVex.Site.Business.SitePublicEnum.CouponType.礼品卡)
            {
                codeLen = Option.GetInt(11044);
            }
            else
            {
                erMsg = "当前代码还未支持该类型";
                return string.Empty;
            }
            // The room left after the prefix must hold the 11 characters that Encryption produces
            // for an 8-digit intermediate value.
            codeLen -= prefixLabel.Length;
            if (codeLen < 11)
            {
                erMsg = "当前设置的长度太短,请更改长度,当前设置至少要" + (prefixLabel.Length + 11) + "位";
                return string.Empty;
            }

            // The encoded id is left-padded with zeros to fill the remaining length; for example,
            // a total of 16 with a 4-character prefix leaves 12, so one '0' precedes the 11
            // characters.
            return prefixLabel + Encryption(lineId).PadLeft(codeLen, '0');
        }

        /// <summary>
        /// 加密编号
        /// </summary>
        /// <param name="number">编号</param>
        /// <returns></returns>
        private string Encryption(long number)
        {
            // The id is shifted by a constant and written as at least 8 digits; the string r
            // lists, for each output position, which digit of that text to take.
            int x = 13579;
            string r = "45270631";
            string m = (number + x).ToString("d8");

            string t = string.Empty;
            long s = 0;

            // The loop runs over the digits of m; when number plus x fits in 8 digits, this is
            // eight steps, one for each entry of r.
            for (int i = 0; i < m.Length; i++)
            {
                string k = m[int.Parse(r[i].ToString())].ToString();
                t += k;
                // Each picked digit k updates the checksum as s = s * (k + 1) + k; for example,
                // digits 3 then 5 give 3, then 3 * 6 + 5 = 23.
                s += s * int.Parse(k) + int.Parse(k);
            }

            // A checksum shorter than three digits is zero-padded, so the slice below always has
            // three characters.
            m = s.ToString();
            if (m.Length < 3)
            {
                m = s.ToString("d3");
            }

            // The result is the 8 reordered digits followed by the checksum's last three digits,
            // 11 characters in all.
            return t + m.Substring(m.Length - 3);

        }

        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="width">生成的二维码宽度</param>
        /// <param name="height">生成的二维码高度</param>
        /// <param name="content">要生成的内容</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns>返回图片的路径</returns>
        public string CreateBarcode(long lineId, int typeId, string batch, int width, int height, string content, out string erMsg)
        {
            erMsg = string.Empty;
            // Files go under Private\BarCode\{typeId}\{batch} in the site root, and the matching
            // URL path is built in parallel for the return value.
            string path = System.Web.HttpContext.Current.Server.MapPath("/");
            string urlPath = string.Empty;
            urlPath = "/Private/BarCode/" + typeId + "/" + batch;
            path = System.IO.Path.Combine(path, @"Private\BarCode\" + typeId + @"\" + batch);
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(path);
                }
                catch (Exception exc)
                {
                    SitePublicFunction.RecordError(exc);
                    erMsg = exc.ToString();
                    return string.Empty;
                }
            }

            com.google.zxing.BarcodeFormat format = com.google.zxing.BarcodeFormat.QR_CODE;
            // The file name is "Coupon" plus the row id, so regenerating a coupon's code targets
            // the same file name.
            path = path + @"\Coupon" + lineId + ".png";
            urlPath = urlPath + @"/Coupon" + lineId + ".png";
            if (System.IO.File.Exists(urlPath))
            {
                try
                {
                    System.IO.File.Delete(urlPath);
                }
                catch { }
            }

            try
            {
                // The QR image is written as PNG at the physical path; any failure is logged and
                // an empty string is returned instead of the URL.
                Shove.InformationCode.QrCode.CreateCode(content, format, width, height, path, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch (Exception exc)
            {
                SitePublicFunction.RecordError(exc);
                return string.Empty;
            }

            return urlPath;

        }

        /// <summary>
        /// 批量生成优惠券
        /// </summary>
        /// <param name="moneyIds">优惠券面额Id集合</param>
        /// <param name="couponCount">优惠券数量集合</param>
        /// <param name="minMoney">最低消费金额集合</param>
        /// <param name="erMsg">错误返回</param>
        /// <returns></returns>
        public bool BuildCoupon(string batch, int typeId, string[] moneyIds, string[] couponCount, string[] minMoney, DateTime endTime, bool deviceP, bool deviceM, bool deviceApp, out string erMsg)
        {
            erMsg = string.Empty;
            // The three arrays are parallel, one entry per denomination line, so they must be the
            // same non-zero length.
            if (moneyIds.Length != couponCount.Length || moneyIds.Length != minMoney.Length || moneyIds.Length == 0)
            {
                erMsg = "提供的参数不正确";
                return false;
            }

            if (!OpenFactory(false))
            {
                return false;
            }
            try
            {
                for (int i = 0; i < moneyIds.Length; i++)
                {
                    // Lines with an empty denomination id or count are skipped; a count that does
                    // not parse creates no coupons.
                    if (!string.IsNullOrEmpty(moneyIds[i]) && !string.IsNullOrEmpty(couponCount[i]))
                    {
                        // The prefix is rebuilt for each line, so a time-based prefix can differ
                        // between lines of one batch; any error in it is caught at the first
                        // insert.
                        string prefixLabel = BuildCouponLabelPrefix(m_CouponType, out erMsg);
                        int count = _Convert.StrToInt(couponCount[i], 0);
                        for (int j = 0; j < count; j++)
                        {
                            string password = string.Empty;

                            if (!string.IsNullOrEmpty(erMsg))
                            {
                                CloseFactory(true);
                                return false;
                            }

                            // Each coupon is inserted with status 1 and an empty password first;
                            // its generated id then feeds the coupon number.
                            long lineId = Factory.Insert("F8_Coupons", new Factory.FieldCollect(new string[] { "TypeId", "Password", "Status", "Batch",
                            "MoneyId", "ReleaseTime", "MinShoppingMoney" ,"EndTime","DeviceP","DeviceM","DeviceApp"}), new Factory.FieldValueCollect(new object[] { typeId, password, 1, batch,
                          _Convert.StrToInt(moneyIds[i],-1), SitePublicFunction.FormatDateTimeToString(System.DateTime.Now),_Convert.StrToInt(minMoney[i],-1),SitePublicFunction.FormatDateTimeToString(endTime),deviceP,deviceM,deviceApp}));

                            // The number depends on the new row id, so it can only be computed
                            // after the insert.
                            string cno = GetNewCouponNO(m_CouponType, prefixLabel, lineId, out erMsg);
                            if (!string.IsNullOrEmpty(erMsg))
                            {
                                CloseFactory(true);
                                return false;
                            }

                            if (string.IsNullOrEmpty(cno))
                            {
                                CloseFactory(true);
                                erMsg = "生成编号失败";
                                return false;
                            }

                            // The number is written back to the row just inserted; a negative
                            // update result stops the whole batch.
                            if (Factory.Update("F8_Coupons", new Factory.FieldCollect(new string[] { "CouponNo" }), new Factory.FieldValueCollect(new object[] { cno }), "Id=" + lineId) < 0)
                            {
                                CloseFactory(true);
                                erMsg = "刷新编号时失败";
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.ToString();
                SitePublicFunction.RecordError(exc);
                return false;
            }

            // Rows inserted so far stay written if a later step fails; an error only stops the
            // remaining inserts.
            CloseFactory(false);

            string template = string.Empty;
            bool codeFlag = true;
            bool eleFlag = true;
            // Per-type options decide whether to fill the text coupon from a template and whether
            // to generate QR images.
            if (m_CouponType == SolteVex.Site.Business.SitePublicEnum.CouponType.优惠券)
            {
                eleFlag = Option.GetBoolean(11040);
                codeFlag = Option.GetBoolean(11041);
                template = Option.GetString(11042);
            }
            else if (m_CouponType == SolteVex.Site.Business.SitePublicEnum.CouponType.礼品卡)
            {
                eleFlag = Option.GetBoolean(11047);
                codeFlag = Option.GetBoolean(11048);
                template = Option.GetString(11049);
            }
            else
            {
                erMsg = "当前代码还未支持该类型";
                return false;
            }

            //重新更新核销单
            if (codeFlag || eleFlag)
            {
                if (!OpenFactory(false))
                {
                    return false;
                }
                DataTable dt = null;
                try
                {
                    // The second pass rereads every row of this batch from the view, which
                    // supplies columns such as Money that the insert did not set; single quotes in
                    // the batch name are doubled.
                    dt = Factory.Open("VF8_Coupons", null, "Batch='" + (batch ?? string.Empty).Replace("'", "''") + "'", "");

                    foreach (DataRow dr in dt.Rows)
                    {
                        Factory.FieldCollect fields = new Factory.FieldCollect(new string[] { });
                        Factory.FieldValueCollect values = new Factory.FieldValueCollect(new object[] { });

                        // Fields and values are collected per row, so a row may update one column,
                        // both, or none.
                        string cno = dr["CouponNo"].ToString();
                        //生成一个字符串的模板值
                        if (eleFlag)
                        {
                            fields.Add("EleCoupon");
                            // The template's #code#, #money# and #endtime# markers are replaced
                            // with the row's values; an end time that does not parse falls back to
                            // today's date.
                            values.Add(template.Replace("#code#", dr["CouponNo"].ToString()).Replace("#money#", dr["Money"].ToString()).Replace("#endtime#", _Convert.StrToDateTime(dr["EndTime"].ToString(), System.DateTime.Now.Date.ToString()).ToString()));
                        }

                        if (codeFlag && !string.IsNullOrEmpty(cno))
                        {
                            // Each QR image is 350 by 350 and encodes the coupon number; a failed
                            // image stores an empty path.
                            string codePath = CreateBarcode(_Convert.StrToLong(dr["Id"].ToString(), -1), typeId, dr["Batch"].ToString(), 350, 350, cno, out erMsg);
                            fields.Add("BarCodeImage");
                            values.Add(codePath);
                        }

                        // Each row is updated by its own id, so one failure stops the remaining
                        // rows without undoing those already updated.
                        Factory.Update("F8_Coupons", fields, values, "Id=" + dr["Id"].ToString());
                    }
                }
                catch (Exception exc)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(exc);
                    return false;
                }

                CloseFactory(false);
            }

            return true;
        }

        #endregion

    }
}
