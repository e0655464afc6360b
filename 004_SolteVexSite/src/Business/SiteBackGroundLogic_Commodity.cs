/*
 * Manages coupon rows in F8_Coupons and reads them through the VF8_Coupons view. It releases or
 * deletes coupons, pages per-batch and per-face-value summaries with counts for each status,
 * expires old coupons, and computes the discount a set of coupons gives for a cart. Each paged
 * summary has a count overload that wraps the same grouped query, so page totals line up with the
 * pages. Release, delete, single-row reads and the discount calculation go through
 * FactoryTranscation with the shared _factory and _isOpenTransaction. The summary, count and
 * expiry methods open their own FactoryManager connection instead. Caller conditions are raw SQL
 * where fragments that are appended to the queries.
 */
using System;
using System.Linq;
using System.Data;
using Shove.DatabaseFactory;
using Shove;

namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 优惠卷
        /// </summary>
        public partial class Coupons
        {
            /// <summary>
            /// 释放优惠券
            /// </summary>
            /// <param name="lineId"></param>
            /// <param name="toUserId"></param>
            /// <param name="toMobile"></param>
            /// <returns></returns>
            public virtual bool ReleaseCoupon(long lineId, long toUserId, string toMobile, out string erMsg)
            {
                // Marks one coupon as released by moving it from status 1 to status 2, and records
                // whichever of the user id and mobile are given. Every failure path closes the
                // connection with true as the third argument; only the success path at the end
                // passes false.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long res = -1;
                try
                {
                    // Only Status is used from this read. The row must exist and be in status 1
                    // before it is changed.
                    DataTable dta = factory.Open("F8_Coupons",
                        new Shove.DatabaseFactory.Factory.FieldCollect("CouponNo", "Status"), "Id=" + lineId, "", 0, 0);
                    if (dta == null || dta.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "未知的优惠券";
                        return false;
                    }

                    // A missing or non-numeric Status becomes -1, so it fails this check like any
                    // status other than 1.
                    if (_Convert.StrToInt(dta.Rows[0]["Status"].ToString(), -1) != 1)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "优惠券已发放";
                        return false;
                    }

                    Factory.FieldCollect feild = new Shove.DatabaseFactory.Factory.FieldCollect();
                    Factory.FieldValueCollect vle = new Shove.DatabaseFactory.Factory.FieldValueCollect();
                    // A toUserId of zero or less and a null or empty toMobile are both skipped, so
                    // each recipient field is optional on its own.
                    if (toUserId > 0)
                    {
                        feild.Add("ReleaseUserId");
                        vle.Add(toUserId);
                    }

                    if (!string.IsNullOrEmpty(toMobile))
                    {
                        feild.Add("ReleaseMobile");
                        vle.Add(toMobile);
                    }

                    // Status is always added last, so the field list has at least one entry from
                    // here on.
                    feild.Add("Status");
                    vle.Add(2);

                    // A count of 1 means only Status was collected. With neither a positive user
                    // id nor a mobile, the call is refused and nothing is written.
                    if (feild.Count == 1)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "提供的参数不正确";
                        return false;
                    }

                    // A result below zero is treated as failure after the try block; zero or more
                    // counts as success.
                    res = factory.Update("F8_Coupons", feild, vle, "Id=" + lineId);
                }
                catch (Exception ex)
                {
                    // The exception is logged and its full text is returned in erMsg.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction); 
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }

                if (res < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "发送失败";
                    return false;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction); 
                return true;
            }

            /// <summary>
            /// 获取一张优惠券
            /// </summary>
            /// <param name="lineId"></param>
            /// <returns></returns>
            public virtual DataRow GetCouponByLineId(long lineId, out string erMsg)
            {
                // Reads all columns of the VF8_Coupons row with the given Id. It returns null both
                // on an exception, with erMsg set, and when no row matches, with erMsg left empty,
                // so callers tell the two cases apart by erMsg.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                DataTable res = null;
                try
                {
                    res = factory.Open("VF8_Coupons", null, "Id=" + lineId, "", 0, 0);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction); 
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return null;
                }

                // The connection is closed with false, as on other success paths, before the
                // result is inspected.
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                if (res == null || res.Rows.Count == 0)
                {
                    return null;
                }

                return res.Rows[0];
            }

            /// <summary>
            /// 按优惠券批次生成优惠券信息
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetCouponBatchByCondition(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Returns one paged summary row per batch, then fills in per-batch counts. It uses
                // its own FactoryManager connection, so it never takes part in _isOpenTransaction.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;
                try
                {
                    // The group by is appended to the caller's text, so condition must be a plain
                    // where expression with no grouping or ordering of its own. Because the
                    // grouping also includes TypeName, ReleaseTime and EndTime, one batch with two
                    // different EndTime values appears as two rows.
                    condition += " group by [Batch],TypeName,ReleaseTime,EndTime";
                    // CouponCount and MoneyTotall are aggregates over each group. The column list
                    // goes through ConvertSqlForDbs before it is sent.
                    res = factoryCordis.Open("VF8_Coupons",
                        new Factory.FieldCollect(SitePublicFunction.ConvertSqlForDbs("[Batch] as Batch,TypeName,ReleaseTime,EndTime,count(1) as CouponCount,sum(Money) as MoneyTotall")),
                        condition, "ReleaseTime desc", beginIndex, pageSize);

                    // The added Int32 columns start as DBNull for every row and are filled in the
                    // loop below.
                    res.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("MoneyTypeCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("UsedCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("ReleaseCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("NotUseCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("DeleCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("OverdueCount", System.Type.GetType("System.Int32")));
                    res.AcceptChanges();

                    foreach (DataRow dr in res.Rows)
                    {
                        // Single quotes are doubled because the batch value is placed inside a
                        // quoted SQL literal.
                        string batch = dr["Batch"].ToString().Replace("'", "''");
                        // The number of rows returned by this group by is the number of distinct
                        // MoneyId values in the batch. For example, coupons with MoneyId 3, 3 and
                        // 8 give two rows, so MoneyTypeCount is 2.
                        DataTable dtaTemp = factoryCordis.ExecuteQuery(
                            SitePublicFunction.ConvertSqlForDbs(@"
                                select MoneyId 
                                from F8_Coupons 
                                where [Batch]='"+batch+"' group by MoneyId"));
                        if (dtaTemp == null || dtaTemp.Rows.Count == 0)
                        {
                            dr["MoneyTypeCount"] = 0;
                        }
                        else
                        {
                            dr["MoneyTypeCount"] = dtaTemp.Rows.Count;
                        }

                        // Returns one row per Status with its count for the batch. Both per-batch
                        // queries filter only by batch, so the caller's condition does not narrow
                        // these counts.
                        dtaTemp = factoryCordis.ExecuteQuery(
                            SitePublicFunction.ConvertSqlForDbs(@"
                                select 
                                    count(1) as count,[Status] 
                                from F8_Coupons 
                                where [Batch]='" + batch+"' group by [Batch],[Status]"));

                        // All counters are zeroed first, so a status that is absent from the batch
                        // shows 0 instead of DBNull.
                        dr["UsedCount"] = 0;
                        dr["ReleaseCount"] = 0;
                        dr["NotUseCount"] = 0;
                        dr["OverdueCount"] = 0;
                        dr["DeleCount"] = 0;

                        if (dtaTemp != null && dtaTemp.Rows.Count > 0)
                        {
                            DataRow[] rows = null;
                            // Status 1 fills NotUseCount, 2 ReleaseCount, 3 UsedCount, 4
                            // OverdueCount and 5 DeleCount. For example, rows (count 7, Status 1)
                            // and (count 3, Status 3) give NotUseCount 7, UsedCount 3 and 0 for
                            // the rest. A status outside 1 to 5 is counted in none of them.
                            rows = dtaTemp.Select("Status=1");
                            if (rows.Length > 0)
                            {
                                dr["NotUseCount"] = _Convert.StrToInt(rows[0]["count"].ToString(), 0);
                            }

                            rows = dtaTemp.Select("Status=2");
                            if (rows.Length > 0)
                            {
                                dr["ReleaseCount"] = _Convert.StrToInt(rows[0]["count"].ToString(), 0);
                            }

                            rows = dtaTemp.Select("Status=3");
                            if (rows.Length > 0)
                            {
                                dr["UsedCount"] = _Convert.StrToInt(rows[0]["count"].ToString(), 0);
                            }

                            rows = dtaTemp.Select("Status=4");
                            if (rows.Length > 0)
                            {
                                dr["OverdueCount"] = _Convert.StrToInt(rows[0]["count"].ToString(), 0);
                            }

                            rows = dtaTemp.Select("Status=5");
                            if (rows.Length > 0)
                            {
                                dr["DeleCount"] = _Convert.StrToInt(rows[0]["count"].ToString(), 0);
                            }
                        }

                        // Each batch costs two extra queries, so a page of N batches runs 2N+1
                        // queries in total.
                        res.AcceptChanges();
                    }                    
                }
                catch (Exception ex)
                {
                    // On any exception the partly filled table is dropped and null is returned.
                    factoryCordis.Close();                    
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                factoryCordis.Close();
                res.AcceptChanges();
                return res;                
            }

            /// <summary>
            /// 获取优惠券批次总数
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual long GetCouponBatchByCondition(string condition, out string erMsg)
            {
                // Wraps the same grouped query as a derived table and counts its rows, which gives
                // the number of groups the paged overload pages through. For example, 12 coupons
                // in 3 batches that share type and dates give 3.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;
                try
                {
                    condition += " group by [Batch],TypeName,ReleaseTime,EndTime";
                    // The caller's condition is placed directly after where in the inner select,
                    // unlike the paged overload, so it must be a non-empty expression.
                    res = factoryCordis.Open("(select [Batch] as Batch from VF8_Coupons where "+condition+") as x",
                        new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);

                }
                catch (Exception ex)
                {
                    factoryCordis.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                factoryCordis.Close();
                if (res == null || res.Rows.Count == 0)
                {
                    return 0;
                }

                // Returns 0 on an exception, when no row comes back, or when the count does not
                // parse.
                return _Convert.StrToLong(res.Rows[0]["RowCount"].ToString(), 0);
            }

            
            /// <summary>
            /// 按优惠券面额满足条件分组
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual DataTable GetMoneysDetailByCondion(string condition, int beginIndex, int pageSize, out string erMsg)
            {
                // Returns one paged row per combination of batch, face value and MoneyId, with
                // TotallMoney and AllCount, then adds a count for each status.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;

                try
                {
                    // Grouping by Money and MoneyId means a batch with two face values yields two
                    // rows.
                    condition += " group by [Batch],[Money],[MoneyId]";

                    res = factoryCordis.Open("VF8_Coupons",
                        new Factory.FieldCollect(SitePublicFunction.ConvertSqlForDbs("[Batch] as Batch,[Money] as Money,MoneyId,sum([Money]) as TotallMoney,count(1) as AllCount")), 
                        condition, "[ReleaseTime] desc", beginIndex, pageSize);

                    // Unlike the batch summary, an empty page returns null here with erMsg left
                    // empty, not an empty table.
                    if (res == null || res.Rows.Count == 0)
                    {
                        factoryCordis.Close();                        
                        return null;
                    }

                    res.Columns.Add(new DataColumn("Id", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("UsedCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("ReleaseCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("NotUseCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("OverDateCount", System.Type.GetType("System.Int32")));
                    res.Columns.Add(new DataColumn("DeleCount", System.Type.GetType("System.Int32")));
                    res.AcceptChanges();

                    DataTable dtaTemp = null;
                    foreach (DataRow dr in res.Rows)
                    {
                        // Fetches the Status of every coupon in this batch and MoneyId and counts
                        // them in memory. MoneyId is inserted without quotes, so it is taken as
                        // numeric.
                        dtaTemp = factoryCordis.Open("F8_Coupons",
                            new Shove.DatabaseFactory.Factory.FieldCollect("[Status]"), "[Batch]='" + dr["Batch"].ToString().Replace("'", "''") + "' and MoneyId=" + dr["MoneyId"].ToString(), "", 0, 0);

                        // Uses the same status-to-column mapping as the batch summary, except that
                        // status 4 goes to OverDateCount here. For example, statuses 1, 1, 2 and 5
                        // give NotUseCount 2, ReleaseCount 1 and DeleCount 1.
                        dr["NotUseCount"] = dtaTemp.Select("Status=1").Length;
                        dr["ReleaseCount"] = dtaTemp.Select("Status=2").Length;
                        dr["UsedCount"] = dtaTemp.Select("Status=3").Length;
                        dr["OverDateCount"] = dtaTemp.Select("Status=4").Length;
                        dr["DeleCount"] = dtaTemp.Select("Status=5").Length;
                    }
                    res.AcceptChanges();
                }
                catch (Exception ex)
                {
                    factoryCordis.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return null;
                }

                factoryCordis.Close();
                return res;

            }

            /// <summary>
            /// 获取优惠券批次总数
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual long GetMoneysDetailByCondion(string condition, out string erMsg)
            {
                // Counts the groups of batch, Money and MoneyId that match the condition. An empty
                // condition is refused with an error message and 0.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                DataTable res = null;
                try
                {
                    if (string.IsNullOrEmpty(condition))
                    {
                        factoryCordis.Close();
                        erMsg = "条件为空";
                        return 0;
                    }

                    condition += " group by [Batch],[Money],[MoneyId]";

                    // Uses the same derived-table count as the batch count overload, so totals
                    // match the paged rows.
                    res = factoryCordis.Open("(select MoneyId from VF8_Coupons where " + condition + ") as x",
                        new Factory.FieldCollect("count(1) as [RowCount]"), "", "", 0, 0);
                }
                catch (Exception ex)
                {
                    factoryCordis.Close();
                    erMsg = ex.ToString();
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }

                factoryCordis.Close();

                if (res == null || res.Rows.Count == 0)
                {
                    return 0;
                }

                return _Convert.StrToLong(res.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 按条件删除优惠券
            /// </summary>
            /// <param name="condition"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool DeleteCouponByCondition(string condition, out string erMsg)
            {
                // Refuses the whole delete when any coupon matching condition in VF8_Coupons has
                // Status 3; otherwise it deletes from F8_Coupons with the same condition. The
                // check reads the view and the delete targets the table, so the condition must use
                // columns that are valid in both.
                erMsg = string.Empty;
                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                long res = -1;
                try
                {
                    // With an empty condition, the status check covers every coupon.
                    string temp = string.IsNullOrEmpty(condition) ? "[Status]=3" : condition + " and [Status]=3";
                    DataTable dtaTemp = factory.ExecuteQuery("select count(1) as count from VF8_Coupons where " + temp);
                    if (dtaTemp != null && dtaTemp.Rows.Count > 0 && _Convert.StrToInt(dtaTemp.Rows[0]["count"].ToString(), 0) > 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = "优惠券已使用,不能删除";
                        return false;
                    }

                    res = factory.Delete("F8_Coupons", condition);
                }
                catch (Exception ex)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }

                // A negative delete result is a failure; zero deleted rows still counts as
                // success.
                if (res < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    erMsg = "删除失败";
                    return false;
                }
                
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                return true;
            }

            /// <summary>
            /// 刷新优惠券状态
            /// </summary>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public virtual bool RefreshCouponStatus(out string erMsg)
            {
                // Moves every coupon in status 1 or 2 whose EndTime is earlier than now to status
                // 4. This runs in one transaction on its own connection. The current time is
                // formatted by FormatDateTimeToString and compared as a SQL literal.
                erMsg = string.Empty;
                Factory factoryCordis = new Shove.DatabaseFactory.FactoryManager().factory;
                factoryCordis.BeginTransaction();

                try
                {
                    factoryCordis.ExecuteNonQuery(
                        SitePublicFunction.ConvertSqlForDbs(@"
                                update F8_Coupons 
                                    set [Status]=4 
                                where [Status] in (1,2) and EndTime<'"+SitePublicFunction.FormatDateTimeToString(DateTime.Now)+"'"));
                }
                catch (Exception ex)
                {
                    // On failure it rolls back and then closes; on success it commits and then
                    // closes.
                    factoryCordis.RollbackTranscation();
                    factoryCordis.Close();
                    SitePublicFunction.RecordError(ex);
                    erMsg = ex.ToString();
                    return false;
                }

                factoryCordis.CommitTranscation();
                factoryCordis.Close();
                return true;
            }

            /// <summary>
            /// 获取符合所选优惠券的优惠
            /// </summary>
            /// <param name="userId"></param>
            /// <param name="shoppingMoney"></param>
            /// <param name="pIds"></param>
            /// <param name="couponNos"></param>
            /// <param name="erMsg"></param>
            /// <returns></returns>
            public double GetCouponDiscount(long userId, double shoppingMoney, string pIds, string couponNos, out string erMsg)
            {
                // Checks each listed coupon against the user and the cart, then returns the
                // discount for the cart total. On any failure it returns 0 with an erMsg code.
                // Every loaded coupon must pass, and the first one that fails stops the whole
                // call.
                erMsg = string.Empty;
                double discount = 0;
                // When couponNos is empty or holds only commas, the method returns 0 with erMsg
                // empty and opens no connection.
                string[] noArr = couponNos.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (noArr.Length == 0)
                {
                    return 0;
                }

                Shove.DatabaseFactory.Factory factory = FactoryTranscation.OpenConnection(_factory, _isOpenTransaction);
                try
                {
                    // Only coupons of CouponType.Discount that are not in CouponStatus.Invalid are
                    // loaded. Numbers that match nothing are simply absent, as long as at least
                    // one coupon is found.
                    DataTable dtaTemp = factory.Open("VF8_Coupons", null, "CouponNo in ('" + String.Join("','", noArr.Select(n => n.Replace("'", "''"))) + "') and CouponType=" + ((int)SiteGlobals.CouponType.Discount) + " and [Status] !=" + ((int)SiteGlobals.CouponStatus.Invalid), "", 0, 0);

                    if (dtaTemp == null || dtaTemp.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(50001);
                        return 0;
                    }

                    string idStr = string.Empty;
                    foreach (DataRow dr in dtaTemp.Rows)
                    {
                        int status = _Convert.StrToInt(dr["Status"].ToString(), 0);
                        // Assigned passes when ReleaseUserId is empty or equals userId. Use,
                        // OverDate, Delete and Reply each fail with their own code, and any other
                        // status goes on to the date check.
                        switch (status)
                        {
                            case (int)SiteGlobals.CouponStatus.Assigned:
                                if (!string.IsNullOrEmpty(dr["ReleaseUserId"].ToString()) && _Convert.StrToLong(dr["ReleaseUserId"].ToString(), 0) != userId)
                                {
                                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                    erMsg = SitePublicFunction.BuildReturnMsg(50004, dr["CouponNo"].ToString());
                                    return 0;
                                }
                                break;
                            case (int)SiteGlobals.CouponStatus.Use:
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50005, dr["CouponNo"].ToString());
                                return 0;
                            case (int)SiteGlobals.CouponStatus.OverDate:
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50006, dr["CouponNo"].ToString());
                                return 0;
                            case (int)SiteGlobals.CouponStatus.Delete:
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50007, dr["CouponNo"].ToString());
                                return 0;
                            case (int)SiteGlobals.CouponStatus.Reply:
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50008, dr["CouponNo"].ToString());
                                return 0;
                        }

                        // A coupon whose EndTime has passed fails here even if it was never moved
                        // to OverDate, so this check does not depend on RefreshCouponStatus having
                        // run.
                        string time = dr["EndTime"].ToString();
                        if (_Convert.StrToDateTime(time, DateTime.Now.ToString()) < DateTime.Now)
                        {
                            FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                            erMsg = SitePublicFunction.BuildReturnMsg(50006, dr["CouponNo"].ToString());
                            return 0;
                        }

                        // ReleType 1 limits the coupon to product types. It applies when any entry
                        // in the ParentIDList of any cart product's type is listed in ReleIds.
                        if (dr["ReleType"].ToString() == "1")
                        {//商品类型
                            string[] arr = pIds.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            // Product ids are parsed as long, with 0 for anything unparsable, so
                            // the id list holds only numbers.
                            DataTable dtaArr = factory.Open("T_Products", new Factory.FieldCollect("TypeId"), "Id in (" + String.Join(",", arr.Select(x => _Convert.StrToLong(x, 0).ToString())) + ")", "", 0, 0);
                            bool res = false;
                            foreach (DataRow row in dtaArr.Rows)
                            {
                                DataTable dtaTemp2 = factory.Open("T_ProductTypes", new Factory.FieldCollect("ParentIDList"), "Id=" + row["TypeId"].ToString(), "", 0, 0);
                                if (dtaTemp2 == null || dtaTemp2.Rows.Count == 0)
                                {
                                    // A product whose type row is missing stops the search, so the
                                    // products after it are not checked.
                                    break;
                                }
                                string temp = dtaTemp2.Rows[0]["ParentIDList"].ToString();
                                foreach (string s in temp.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    // Both sides are wrapped in commas so that only whole entries
                                    // match. For example, ReleIds "11,12" becomes ",11,12," and
                                    // does not contain ",1,".
                                    if (("," + dr["ReleIds"].ToString() + ",").Contains("," + s + ","))
                                    {
                                        res = true;
                                        break;
                                    }
                                }
                            }

                            if (!res)
                            {
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50009);
                                return 0;
                            }

                        }
                        else if (dr["ReleType"].ToString() == "2")
                        {//商品
                            // ReleType 2 limits the coupon to products: any cart product id listed
                            // in ReleIds is enough. Any other ReleType applies with no
                            // restriction.
                            string[] arr = pIds.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            bool res = false;
                            foreach (string s in arr)
                            {
                                if (("," + dr["ReleIds"].ToString() + ",").Contains("," + s + ","))
                                {
                                    res = true;
                                    break;
                                }
                            }
                            if (!res)
                            {
                                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                                erMsg = SitePublicFunction.BuildReturnMsg(50009);
                                return 0;
                            }
                        }

                        // idStr collects distinct coupon TypeIds in comma-wrapped form; removing
                        // an existing ",id," before appending keeps each id once. Traced with
                        // TypeIds 5, 7, 5 it becomes ",5,", then ",5,,7,", then ",,7,,5,", which
                        // splits to 7 and 5.
                        idStr = idStr.Replace("," + dr["TypeId"].ToString() + ",", ",") + "," + dr["TypeId"].ToString() + ",";

                        // The discount starts as the sum of each passing coupon's Money, read with
                        // StrToInt and 0 as the fallback.
                        discount += _Convert.StrToInt(dr["Money"].ToString(), 0);
                    }

                    // Looks up discount rules for the collected types whose MinFrom to MaxFrom
                    // range contains shoppingMoney, which is written into the SQL as a number.
                    // Only the first returned row is used.
                    DataTable dtaRes = factory.Open("F8_CouponDiscount", new Factory.FieldCollect("DiscountType", "DiscountValue"),
                        "TypeId in (" + String.Join(",", idStr.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) + ") and " + shoppingMoney + " between MinFrom and MaxFrom", "", 0, 0);
                    if (dtaRes == null || dtaRes.Rows.Count == 0)
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(50010);
                        return 0;
                    }

                    double curDiscount = 0;
                    // With the Money type, the rule value caps the coupon sum. For example,
                    // coupons totalling 30 with a DiscountValue of 25 give min(30, 25) = 25, while
                    // coupons totalling 20 stay at 20.
                    if (_Convert.StrToInt(dtaRes.Rows[0]["DiscountType"].ToString(), 0) == (int)SiteGlobals.CouponDiscountType.Money)
                    {
                        curDiscount = _Convert.StrToDouble(dtaRes.Rows[0]["DiscountValue"].ToString(), 0);
                    }
                    else if (_Convert.StrToInt(dtaRes.Rows[0]["DiscountType"].ToString(), 0) == (int)SiteGlobals.CouponDiscountType.Proportion)
                    {
                        // With the Proportion type, shoppingMoney times DiscountValue replaces the
                        // coupon sum, so the final min leaves it unchanged. For example, 200 × 0.1
                        // = 20.
                        curDiscount = shoppingMoney * _Convert.StrToDouble(dtaRes.Rows[0]["DiscountValue"].ToString(), 0);
                        discount = curDiscount;
                    }
                    else
                    {
                        FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                        erMsg = SitePublicFunction.BuildReturnMsg(50011);
                        return 0;
                    }

                    // Any other DiscountType has already returned with code 50011 before this
                    // point.
                    discount = discount > curDiscount ? curDiscount : discount;
                }
                catch (Exception ex)
                {
                    // The exception is only logged; erMsg carries code 50012, not the exception
                    // text.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, _isOpenTransaction);
                    SitePublicFunction.RecordError(ex);
                    erMsg = SitePublicFunction.BuildReturnMsg(50012);
                    return 0;
                }

                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, _isOpenTransaction);
                // The result goes through SitePublicFunction.FixedPoint and is parsed back to
                // double, falling back to 0 if the text does not parse.
                return _Convert.StrToDouble(SitePublicFunction.FixedPoint(discount), 0);                
            }
        }        
    }
}
