/*
 * Manages coupons and coupon types for the back office: paged lists and matching counts of types
 * and coupons, issuing a batch of coupons, changing coupon status, and adding types and discount
 * rules. Issuing is the main path. BuildCoupon inserts each coupon row inside one transaction,
 * derives its number from the new row Id through BuildCouponLabelPrefix, GetNewCouponNO and
 * Encryption, then writes the number back. After the commit, a second pass over the batch fills
 * the electronic-coupon text and writes a QR image through CreateBarcode. Methods that call
 * FactoryTranscation join the factory and transaction given to the constructor; the type lists and
 * the second issuing pass open their own connection.
 */
using System;
using System.Data;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Shove.DatabaseFactory;


namespace SolteVex.Site.Business
{
    public partial class SiteBackGroundLogic
    {
        /// <summary>
        /// 优惠券相关
        /// </summary>
        public partial class Coupons
        {
            /// <summary>
            /// Shared connection used by the methods that go through FactoryTranscation; it is null
            /// when the parameterless constructor is used.
            /// </summary>
            private Factory _factory;
            /// <summary>
            /// Can only be true when a non-null factory was supplied, because the constructor
            /// clears it otherwise.
            /// </summary>
            private bool _isOpenTransaction;

            /// <summary>
            /// Leaves _factory null and _isOpenTransaction false.
            /// </summary>
            public Coupons()
            { }
            /// <summary>
            /// BuildCoupon uses this constructor to make a second instance whose option reads share
            /// the open transaction. The flag is forced to false when factory is null, whatever the
            /// caller passed.
            /// </summary>
            public Coupons(Factory factory, bool isOpenTransaction)
            {
                this._factory = factory;
                if (this._factory == null)
                {
                    this._isOpenTransaction = false;
                }
                else
                {
                    this._isOpenTransaction = isOpenTransaction;
                }
            }

            /// <summary>
            /// 根据条件取得优惠类型列表，分页读取
            /// </summary>
            /// <param name="condition">查询条件，不包括 WHERE 关键字。不指定条件则返回表中记录总数</param>
            /// <param name="couponType">优惠券类型</param>
            /// <param name="beginIndex">起始取数据的索引</param>
            /// <param name="pageSize">返回记录数量</param>
            /// <param name="erMsg">错误信息</param>
            public virtual DataTable GetCouponTypeByCondition(string condition, SitePublicEnum.CouponType couponType, int beginIndex, int pageSize, out string erMsg)
            {
                // Opens its own connection and loads one page of F8_CouponTypes for the given
                // coupon type. For each type row it runs four more queries against the coupons to
                // fill the statistics columns, so a page of N types costs 1 + 4N queries. Returns
                // null when there are no types or when any query throws.
                erMsg = string.Empty;
                Factory factory = new FactoryManager().factory;
                DataTable table = null;
                try
                {
                    // Appends the type filter. For example, condition "Id>10" with a type whose
                    // value is 2 gives "Id>10 and CouponType=2", and a null or empty condition
                    // gives just "CouponType=2". The count overload builds the same text, so its
                    // total matches the page.
                    condition += (string.IsNullOrEmpty(condition)) ? "CouponType=" + ((int)couponType).ToString() : " and CouponType=" + ((int)couponType).ToString();
                    table = factory.Open("F8_CouponTypes", (Factory.FieldCollect)null, condition, "[DateTime] desc", beginIndex, pageSize);
                    if (table == null || table.Rows.Count == 0)
                    {
                        // Closes here because this early return skips the close at the end of the
                        // method.
                        factory.Close();
                        return null;
                    }
                    // The statistics columns exist only in this in-memory table. MoneyTotall is a
                    // string column, so the sum is stored as the database's text for it.
                    table.Columns.Add(new DataColumn("BatchCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("MoneyTypeCount", System.Type.GetType("System.Int32")));

                    table.Columns.Add(new DataColumn("MoneyTotall", System.Type.GetType("System.String")));
                    table.Columns.Add(new DataColumn("CouponCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("UsedCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("ReleaseCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("NotUseCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("DeleCount", System.Type.GetType("System.Int32")));
                    table.Columns.Add(new DataColumn("OverdueCount", System.Type.GetType("System.Int32")));
                    table.AcceptChanges();
                    foreach (DataRow thisRow in table.Rows)
                    {
                        // Gets the coupon count and total Money for this type from VF8_Coupons; an
                        // empty result writes 0 and "0".
                        DataTable table1 = factory.Open("VF8_Coupons",
                            new Factory.FieldCollect("count(1) as count,sum(Money) as Money"),
                            "TypeId=" + thisRow["Id"].ToString(), "", 0, 0);
                        if (table1 == null || table1.Rows.Count == 0)
                        {
                            thisRow["CouponCount"] = 0;
                            thisRow["MoneyTotall"] = "0";
                        }
                        else
                        {
                            thisRow["CouponCount"] = table1.Rows[0]["count"];
                            thisRow["MoneyTotall"] = table1.Rows[0]["Money"].ToString();
                        }

                        // Returns one row per distinct Batch, so the row count is the number of
                        // batches issued for this type.
                        table1 = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                                select [Batch] 
                                from F8_Coupons 
                                where TypeId="+thisRow["Id"].ToString()+" group by [Batch]"));
                        if (table1 == null || table1.Rows.Count == 0)
                        {
                            thisRow["BatchCount"] = 0;
                        }
                        else
                        {
                            thisRow["BatchCount"] = table1.Rows.Count;
                        }

                        // Likewise returns one row per distinct MoneyId, which gives the number of
                        // amount kinds this type's coupons use.
                        table1 = factory.ExecuteQuery(@"
                                select MoneyId 
                                from F8_Coupons 
                                where TypeId=" + thisRow["Id"].ToString() + " group by MoneyId");
                        if (table1 == null || table1.Rows.Count == 0)
                        {
                            thisRow["MoneyTypeCount"] = 0;
                        }
                        else
                        {
                            thisRow["MoneyTypeCount"] = table1.Rows.Count;
                        }

                        // Counts coupons grouped by Status. The Select calls below map status 1 to
                        // NotUseCount, 2 to ReleaseCount, 3 to UsedCount, 4 to OverdueCount and 5
                        // to DeleCount.
                        table1 = factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(@"
                                select count(1) as count,[Status] 
                                from F8_Coupons where TypeId="+thisRow["Id"].ToString()+" group by [Status]"));
                        // Zeros are written only when the type has no coupons at all. When some
                        // statuses are present, the absent ones stay DBNull rather than 0, so
                        // readers must handle both.
                        if (table1 == null || table1.Rows.Count == 0)
                        {
                            thisRow["UsedCount"] = 0;
                            thisRow["ReleaseCount"] = 0;
                            thisRow["NotUseCount"] = 0;
                            thisRow["OverdueCount"] = 0;
                            thisRow["DeleCount"] = 0;
                        }
                        else
                        {
                            DataRow[] rows = table1.Select("Status=1");
                            if (rows.Length > 0)
                            {
                                thisRow["NotUseCount"] = rows[0]["count"];
                            }
                            rows = table1.Select("Status=2");
                            if (rows.Length > 0)
                            {
                                thisRow["ReleaseCount"] = rows[0]["count"];
                            }
                            rows = table1.Select("Status=3");
                            if (rows.Length > 0)
                            {
                                thisRow["UsedCount"] = rows[0]["count"];
                            }
                            rows = table1.Select("Status=4");
                            if (rows.Length > 0)
                            {
                                thisRow["OverdueCount"] = rows[0]["count"];
                            }
                            rows = table1.Select("Status=5");
                            if (rows.Length > 0)
                            {
                                thisRow["DeleCount"] = rows[0]["count"];
                            }
                        }
                        // Accepts this row's written values so the returned table carries no
                        // pending changes.
                        table.AcceptChanges();
                    }
                }
                catch (Exception exp)
                {
                    // A failure in any sub-query discards the whole page and returns null with the
                    // exception text.
                    factory.Close();
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return null;
                }
                factory.Close();
                return table;
            }
            /// <summary>
            /// 按条件取得优惠类型数。
            /// </summary>
            /// <param name="condition">查询条件，不包括 WHERE 关键字。不指定条件则返回表中记录总数</param>
            /// <param name="couponType">优惠券类型</param>
            /// <param name="erMsg">错误信息</param>
            public virtual long GetCouponTypeByCondition(string condition, SitePublicEnum.CouponType couponType, out string erMsg)
            {
                // Counts types on a fresh connection with the same type filter as the paged
                // overload.
                erMsg = string.Empty;
                Factory factory = new FactoryManager().factory;
                DataTable table = null;
                try
                {
                    condition += (string.IsNullOrEmpty(condition)) ? "CouponType=" + ((int)couponType).ToString() : " and CouponType=" + ((int)couponType).ToString();
                    table = factory.Open("F8_CouponTypes", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception exp)
                {
                    factory.Close();
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return 0;
                }
                factory.Close();
                if (table == null || table.Rows.Count == 0)
                {
                    return 0;
                }
                return Shove._Convert.StrToLong(table.Rows[0]["RowCount"].ToString(), 0);
            }

            /// <summary>
            /// 根据条件取得优惠券列表，分页读取
            /// </summary>
            /// <param name="condition">查询条件，不包括 WHERE 关键字。不指定条件则返回表中记录总数</param>
            /// <param name="couponType">优惠券类型</param>
            /// <param name="beginIndex">起始取数据的索引</param>
            /// <param name="pageSize">返回记录数量</param>
            /// <param name="erMsg">错误信息</param>
            public virtual DataTable GetCouponContentByCondition(string condition, SitePublicEnum.CouponType couponType, int beginIndex, int pageSize, out string erMsg)
            {
                // Reads through the shared factory. The type filter is a subquery on
                // F8_CouponTypes, so coupons are matched by their type's CouponType; results come
                // newest ReleaseTime first.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable table = null;
                try
                {
                    // For example, condition "Status=1" with type value 2 becomes "Status=1 and
                    // TypeId in (select Id from F8_CouponTypes where CouponType=2)".
                    condition += (string.IsNullOrEmpty(condition)) ? "TypeId in (select Id from F8_CouponTypes where CouponType=" + ((int)couponType).ToString() + ")" : " and TypeId in (select Id from F8_CouponTypes where CouponType=" + ((int)couponType).ToString() + ")";
                    table = factory.Open("VF8_Coupons", (Factory.FieldCollect)null, condition, "ReleaseTime desc", beginIndex, pageSize);
                }
                catch (Exception exp)
                {
                    // After an exception, table stays null, so execution falls through and the
                    // method returns null with erMsg set. An empty page also returns null, but
                    // with erMsg empty.
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }
                return table;
            }
            /// <summary>
            /// 按条件取得优惠券数量。
            /// </summary>
            /// <param name="condition">查询条件，不包括 WHERE 关键字。不指定条件则返回表中记录总数</param>
            /// <param name="couponType">优惠券类型</param>
            /// <param name="erMsg">错误信息</param>
            public virtual long GetCouponContentByCondition(string condition, SitePublicEnum.CouponType couponType, out string erMsg)
            {
                // Counts coupons with the same condition and type subquery, so the total matches
                // GetCouponContentByCondition's page.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                DataTable table = null;
                try
                {
                    condition += (string.IsNullOrEmpty(condition)) ? "TypeId in (select Id from F8_CouponTypes where CouponType=" + ((int)couponType).ToString() + ")" : " and TypeId in (select Id from F8_CouponTypes where CouponType=" + ((int)couponType).ToString() + ")";
                    table = factory.Open("VF8_Coupons", new Factory.FieldCollect("count(1) as [RowCount]"), condition, "", 0, 0);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return 0;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                if (table == null || table.Rows.Count == 0)
                {
                    return 0;
                }
                return Shove._Convert.StrToLong(table.Rows[0]["RowCount"].ToString(), 0);
            }
            /// <summary>
            /// 发放优惠券
            /// </summary>
            /// <param name="couponType">优惠券类型</param>
            /// <param name="batch">批次号</param>
            /// <param name="typeId">优惠券类型ID</param>
            /// <param name="moneyIds">金额类型ID，多个用逗号隔开</param>
            /// <param name="couponCount">要发放的优惠券数量，多个用逗号隔开</param>
            /// <param name="endTime">结束时间</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>返回是否成功</returns>
            public virtual bool BuildCoupon(SitePublicEnum.CouponType couponType, string batch, int typeId, string[] moneyIds, string[] couponCount,
               DateTime endTime, out string erMsg)
            {
                // moneyIds and couponCount are parallel arrays: entry i says how many coupons of
                // amount kind moneyIds[i] to make. A false result from after the commit below can
                // still leave the coupons stored.
                erMsg = string.Empty;
                //检测入参
                if (moneyIds.Length != couponCount.Length || moneyIds.Length == 0)
                {
                    // Mismatched lengths or empty arrays fail before any connection is opened.
                    erMsg = "提供的参数不正确";
                    return false;
                }
                #region 生成优惠券入库
                // All inserts and number updates of this call run under one transaction, and every
                // failure path below closes it with the failure flag set.
                Factory factory = new FactoryManager().factory;
                factory.BeginTransaction();//开启事务
                // This helper instance shares the transaction, so GetNewCouponNO reads its options
                // on the same connection. BuildCouponLabelPrefix is called on this instance and
                // uses this instance's factory.
                Coupons coupon = new Coupons(factory, true);
                try
                {
                    for (int i = 0; i < moneyIds.Length; i++)
                    {
                        // Pairs with a blank id or a blank count are skipped. A count that does
                        // not parse gives 0 coupons for that pair.
                        if (!string.IsNullOrEmpty(moneyIds[i]) && !string.IsNullOrEmpty(couponCount[i]))
                        {
                            // The prefix is built once per pair, so any date part in it is the
                            // same for every coupon of that pair.
                            string couponNoPrefix = this.BuildCouponLabelPrefix(couponType, out erMsg);//获取编号前缀
                            int count = Shove._Convert.StrToInt(couponCount[i], 0);
                            for (int j = 0; j < count; j++)
                            {
                                // The base GetNewCouponPassword returns an empty string, so
                                // passwords are stored empty unless a subclass overrides it. Any
                                // error text aborts the whole batch.
                                string password = coupon.GetNewCouponPassword(out erMsg);//生成密码
                                if (!string.IsNullOrEmpty(erMsg)) { FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true); return false; }

                                // Each coupon is inserted with Status 1, which the type statistics
                                // count as NotUseCount; a MoneyId that does not parse is stored as
                                // -1. CouponNo is filled only after the insert because it is
                                // derived from the new row Id.
                                long lastId = factory.Insert("F8_Coupons", new Factory.FieldCollect("TypeId", "Password", "Status", "Batch", "MoneyId", "ReleaseTime", "EndTime"),
                                new Factory.FieldValueCollect(new object[] {typeId,password,1,batch
                            ,Shove._Convert.StrToInt(moneyIds[i],-1),SitePublicFunction.FormatDateTimeToString(DateTime.Now)
                            ,SitePublicFunction.FormatDateTimeToString(endTime)}));

                                //生成编号
                                string couponNO = coupon.GetNewCouponNO(couponType, couponNoPrefix, lastId, out erMsg);
                                // The number is written back by a second update. An error text, an
                                // empty number or a negative update result closes with the failure
                                // flag and returns false.
                                if (!string.IsNullOrEmpty(erMsg)) { FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, true); return false; }
                                if (string.IsNullOrEmpty(couponNO)) { FactoryTranscation.CloseConnection(factory, true, true); erMsg = "生成编号失败"; return false; }

                                if (factory.Update("F8_Coupons", new Factory.FieldCollect("CouponNo"), new Factory.FieldValueCollect(new object[] { couponNO }), "Id=" + lastId.ToString()) < 0)
                                { FactoryTranscation.CloseConnection(factory, true, true); erMsg = "刷新编号时失败"; return false; }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, true, true);
                    erMsg = exp.ToString();
                    SitePublicFunction.RecordError(exp);
                    return false;
                }
                #endregion
                // The success close happens here, before any image work, so the coupon rows stay
                // stored even if a later step returns false.
                FactoryTranscation.CloseConnection(factory, false, true);//关闭事务

                #region 生成优惠券条码图片//因数据小，直接在框架中转化就可以了
                EBOption option = new EBOption();
                string EleCoupon = string.Empty;//电子优惠券模板
                bool buildBarCode = true;//是否生成条码
                bool buildEleCoupon = true;//是否生成电子优惠券

                // Each coupon type reads its own three options, and every read overwrites erMsg.
                // An unknown type returns false at this point, after the rows are already
                // committed.
                if (couponType == SitePublicEnum.CouponType.优惠券)
                {
                    buildEleCoupon = Shove._Convert.StrToBool(option.GetEBOptionValueByKey("CashCoupon_BuildEleCoupon", out erMsg), false);
                    buildBarCode = Shove._Convert.StrToBool(option.GetEBOptionValueByKey("CashCoupon_BuildBarCode", out erMsg), false);
                    EleCoupon = option.GetEBOptionValueByKey("CashCoupon_EleTemplate", out erMsg);
                }
                else if (couponType == SitePublicEnum.CouponType.礼品卡)
                {
                    buildEleCoupon = Shove._Convert.StrToBool(option.GetEBOptionValueByKey("GiftCoupon_BuildEleCoupon", out erMsg), false);
                    buildBarCode = Shove._Convert.StrToBool(option.GetEBOptionValueByKey("GiftCoupon_BuildBarCode", out erMsg), false);
                    EleCoupon = option.GetEBOptionValueByKey("GiftCoupon_EleTemplate", out erMsg);
                }
                else
                {
                    erMsg = "当前代码还未支持该类型";
                    return false;
                }

                // The second pass runs on a new connection outside the transaction, and only when
                // at least one output is enabled.
                if (buildBarCode || buildEleCoupon)
                {
                    factory = new FactoryManager().factory;
                    DataTable table = null;
                    try
                    {
                        // Selects every coupon with this batch value, with single quotes doubled.
                        // Coupons from earlier calls that used the same batch are therefore
                        // rewritten too.
                        table = factory.Open("VF8_Coupons", (Factory.FieldCollect)null, "Batch='" + (batch ?? string.Empty).Replace("'", "''") + "'", "", 0, 0);
                        foreach (DataRow row in table.Rows)
                        {
                            Factory.FieldCollect fieldCollectTmp = new Factory.FieldCollect();
                            Factory.FieldValueCollect fieldValueCollectTemp = new Factory.FieldValueCollect();
                            string couponNO = row["CouponNo"].ToString();
                            if (buildEleCoupon)
                            {
                                fieldCollectTmp.Add("EleCoupon");
                                // Replaces the template's #code#, #money# and #endtime#
                                // placeholders with the coupon's number, amount and end time. An
                                // unparsable EndTime falls back to today's date.
                                fieldValueCollectTemp.Add(
                                    EleCoupon.Replace(@"#code#", row["CouponNo"].ToString()).Replace(@"#money#", row["Money"].ToString())
                                    .Replace(@"#endtime#",Shove._Convert.StrToDateTime(row["EndTime"].ToString(),DateTime.Now.Date.ToString()).ToString()));
                            }
                            if (buildBarCode && !string.IsNullOrEmpty(couponNO))
                            {
                                // Images are 350 by 350 and stored under the typeId passed to this
                                // call. An empty return from CreateBarcode is stored as the image
                                // path.
                                string barCode = this.CreateBarcode(Shove._Convert.StrToLong(row["Id"].ToString(), -1), typeId, row["Batch"].ToString(), 350, 350, couponNO, out erMsg);
                                fieldCollectTmp.Add("BarCodeImage");
                                fieldValueCollectTemp.Add(barCode);
                            }
                            // Each row is updated on its own, with only the fields chosen above.
                            factory.Update("F8_Coupons", fieldCollectTmp, fieldValueCollectTemp, "Id=" + row["Id"].ToString());
                        }
                    }
                    catch (Exception exp)
                    {
                        // This failure returns false without setting erMsg, so erMsg may still
                        // hold text from an earlier option read.
                        factory.Close();
                        SitePublicFunction.RecordError(exp);
                        return false;
                    }
                    factory.Close();
                }
                #endregion

                return true;
            }
            /// <summary>
            /// 生成优惠券条形码
            /// </summary>
            /// <param name="lineId">生成的优惠券行ID</param>
            /// <param name="typeId">类型ID</param>
            /// <param name="batch">批次</param>
            /// <param name="width">宽</param>
            /// <param name="height">长</param>
            /// <param name="content">内容</param>
            /// <param name="erMsg">错误信息</param>
            /// <returns>失败返回string.Empty成功返回条码文件名</returns>
            public string CreateBarcode(long lineId, int typeId, string batch, int width, int height, string content, out string erMsg)
            {
                // Needs HttpContext.Current, so it only works while a web request is being served.
                // It writes Coupon{lineId}.png under the site's Private\BarCode\{typeId}\{batch}
                // folder and returns the matching site-relative path, or an empty string on
                // failure.
                erMsg = string.Empty;
                string filePath = System.Web.HttpContext.Current.Server.MapPath("/");//条码生成的路径
                string http_filePath = string.Empty;//网站条码地址
                //建立目录

                http_filePath = "/Private/BarCode/" + typeId.ToString() + "/" + batch;
                try
                {
                    // Both paths are resolved with GetFullPath, and the batch folder must equal or
                    // lie under the type folder. For example, with typeId 5 the batch "..\7"
                    // resolves to Private\BarCode\7, which is outside Private\BarCode\5\ and is
                    // rejected. An empty batch resolves to the type folder itself and is accepted.
                    string baseDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(filePath, @"Private\BarCode\" + typeId.ToString())).TrimEnd('\\');
                    filePath = System.IO.Path.GetFullPath(baseDir + "\\" + batch);
                    string trimmedPath = filePath.TrimEnd('\\');
                    if (!string.Equals(trimmedPath, baseDir, StringComparison.OrdinalIgnoreCase)
                        && !trimmedPath.StartsWith(baseDir + "\\", StringComparison.OrdinalIgnoreCase))
                    {
                        erMsg = "批次号不正确";
                        return string.Empty;
                    }
                }
                catch (Exception exp)
                {
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return string.Empty;
                }
                // The folder is created on demand; if that fails, the error is logged and an empty
                // string is returned.
                if (!System.IO.Directory.Exists(filePath))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(filePath);
                    }
                    catch (Exception exp)
                    {
                        SitePublicFunction.RecordError(exp);
                        erMsg = exp.ToString();
                        return string.Empty;
                    }
                }
                

                //生成
                com.google.zxing.BarcodeFormat bm = com.google.zxing.BarcodeFormat.QR_CODE;//码格式

                //生成图片并且保存
                filePath = filePath + @"\Coupon" + lineId.ToString() + ".png";//图片存储地址
                // The web path uses forward slashes and the disk path backslashes. Both end in the
                // same file name, so the returned path points at the file just written.
                http_filePath = http_filePath + @"/Coupon" + lineId.ToString() + ".png";//图片页面调用地址
                // An existing image for the same row is deleted first, and a failed delete is
                // ignored.
                if (System.IO.File.Exists(filePath))
                {
                    try
                    {
                        System.IO.File.Delete(filePath);
                    }
                    catch { }
                }
                try
                {
                    // Writes a QR_CODE image of content at the given size as a PNG. On failure
                    // erMsg stays empty and an empty string is returned.
                    Shove.InformationCode.QrCode.CreateCode(content, bm, width, height, filePath,ImageFormat.Png);
                }
                catch (Exception exp)
                {
                    SitePublicFunction.RecordError(exp);
                    return string.Empty;
                }
                return http_filePath;
            }
            /// <summary>
            /// 生成新的优惠券编码
            /// </summary>
            /// <param name="couponType">券类型</param>
            /// <param name="prefixLabel">编号前缀标志</param>
            /// <param name="lineId">生成优惠券的行ID或者自增列的值，用于区分编码</param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>返回优惠券编码失败返回string.Empty</returns>
            public virtual string GetNewCouponNO(SitePublicEnum.CouponType couponType, string prefixLabel, long lineId, out string erMsg)
            {
                // Options are read through this instance's factory, so when called from
                // BuildCoupon's helper they share its transaction.
                erMsg = string.Empty;
                EBOption option = new EBOption(this._factory, this._isOpenTransaction);

                int couponNOLength = -1;//优惠券编码长度
                if (couponType == SitePublicEnum.CouponType.优惠券)
                {
                    // The total length defaults to 22 when the option is missing or unparsable.
                    couponNOLength = Shove._Convert.StrToInt(option.GetEBOptionValueByKey("CashCouponNORule_Length", out erMsg), 22);
                }
                else if (couponType == SitePublicEnum.CouponType.礼品卡)
                {
                    couponNOLength = Shove._Convert.StrToInt(option.GetEBOptionValueByKey("GiftCouponNORule_Length", out erMsg), 22);
                }
                else
                {
                    erMsg = "当前代码还未支持该类型";
                    return string.Empty;
                }

                // Only the part after the prefix is padded. For example, length 22 with a
                // 6-character prefix leaves 16, so the 11-character code from Encryption gets 5
                // leading zeros and the number is 22 characters long.
                couponNOLength -= prefixLabel.Length;//减前缀标志的长度，就是当然需要生成自增长的长度
                // 11 is the length Encryption returns: eight reordered digits plus three check
                // digits. A shorter space could not hold the code.
                if (couponNOLength < 11)
                {
                    erMsg = "当前设置的长度太短,请更改长度,当前设置至少要" + (prefixLabel.Length + 11).ToString() + "位";
                    return string.Empty;
                }

                // PadLeft never shortens, so a code longer than the space left keeps its full
                // length.
                return prefixLabel + this.Encryption(lineId).PadLeft(couponNOLength, '0');
            }
            /// <summary>
            /// 加密
            /// 与收银程序算法的一样
            /// </summary>
            /// <param name="number">需加密的id</param>
            /// <returns>返回加密后的id</returns>
            private string Encryption(long number)
            {
                // Adds salt to the id, formats it to at least eight digits, reorders the digits by
                // the positions listed in table, then appends three digits derived from the
                // reordered ones. The output must stay stable: changing salt, table or the formula
                // changes every number generated from then on.
                int salt = 13579;
                string table = @"45270631";

                // d8 pads the sum with leading zeros to eight digits.
                string normalid = (number + salt).ToString("d8");
                string tb = string.Empty;
                long total = 0;
                for (int i = 0; i < normalid.Length; i++)
                {
                    // Each table character is read as a digit and used as an index into normalid,
                    // so tb collects normalid's digits in table order.
                    string positionstr = normalid[int.Parse(table[i].ToString())].ToString();
                    tb += positionstr;
                    // This is equivalent to total = (total + 1) * (d + 1) - 1. For digits 1 then
                    // 2, total goes from 0 to 1, then to 1 + 1*2 + 2 = 5.
                    total = total + total * int.Parse(positionstr) + int.Parse(positionstr);
                }
                normalid = total.ToString();
                // A total under three digits is zero-padded, so the example total 5 becomes "005";
                // a longer total keeps only its last three digits.
                if (normalid.Length < 3)
                {
                    normalid = total.ToString("d3");
                }
                return tb + normalid.Substring(normalid.Length - 3);
            }
            /// <summary>
            /// 根据券类型构建前缀标签
            /// </summary>
            /// <param name="couponType">券类型</param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>失败返回string.Empty</returns>
            public virtual string BuildCouponLabelPrefix(SitePublicEnum.CouponType couponType, out string erMsg)
            {
                // Builds the coupon number prefix from three options per coupon type: a type flag,
                // a comma list of date parts and a fixed code.
                erMsg = string.Empty;
                EBOption option = new EBOption(this._factory, this._isOpenTransaction);


                string typeNO = string.Empty;//取得类型编号
                string includeDate = string.Empty;//取得是否包含日期
                string fixedCode = string.Empty;//取得固定编码标志
                if (couponType == SitePublicEnum.CouponType.优惠券)
                {
                    typeNO = option.GetEBOptionValueByKey("CashCouponNORule_Type", out erMsg);
                    includeDate = option.GetEBOptionValueByKey("CashCouponNORule_IncludDate", out erMsg);
                    fixedCode = option.GetEBOptionValueByKey("CashCouponNORule_FixedCode", out erMsg);
                }
                else if (couponType == SitePublicEnum.CouponType.礼品卡)
                {
                    typeNO = option.GetEBOptionValueByKey("GiftCouponNORule_Type", out erMsg);
                    includeDate = option.GetEBOptionValueByKey("GiftCouponNORule_IncludDate", out erMsg);
                    fixedCode = option.GetEBOptionValueByKey("GiftCouponNORule_FixedCode", out erMsg);
                }
                else
                {
                    erMsg = "当前代码还未支持该类型";
                    return string.Empty;
                }
                string dateCode = string.Empty;//日期编码
                // Date parts are appended in the order listed. For example, "y,M,d" gives a
                // four-digit year, two-digit month and two-digit day, 8 digits in all. "h" uses
                // the 12-hour clock, and unknown or empty entries are ignored.
                foreach (string thisInclu in includeDate.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    switch (thisInclu)
                    {
                        case "y": dateCode += DateTime.Now.ToString("yyyy"); break;
                        case "M": dateCode += DateTime.Now.ToString("MM"); break;
                        case "d": dateCode += DateTime.Now.ToString("dd"); break;
                        case "h": dateCode += DateTime.Now.ToString("hh"); break;
                        case "m": dateCode += DateTime.Now.ToString("mm"); break;
                        case "s": dateCode += DateTime.Now.ToString("ss"); break;
                        default: break;
                    }
                }

                // A type flag of "1" uses the date code alone; any other value puts the fixed code
                // in front. With flag 1 and no date parts the prefix is empty.
                if (typeNO == "1")
                {
                    return dateCode;
                }
                else
                {
                    return fixedCode + dateCode;
                }
            }

            /// <summary>
            /// 生成新的优惠券密码
            /// 该方法就是缺省不做处理的，目前我们对收券收的数据，只是针对券表进行查询的，该处理还是针对个性化处理，比如说加密，然后实现方法
            /// </summary>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>返回优惠券密码失败返回string.Empty</returns>
            public virtual string GetNewCouponPassword(out string erMsg)
            {
                // This is a virtual hook: the base returns an empty password with no error, and
                // BuildCoupon stores whatever an override returns.
                erMsg = string.Empty;
                return string.Empty;
            }

            /// <summary>
            /// 添加优惠券类型
            /// </summary>
            /// <param name="fields">可不填，自动生成日期</param>
            /// <param name="values"></param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>返回行ID，成功。返回－1，失败</returns>
            public virtual long AddCouponType(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // Inserts into F8_CouponTypes through the shared factory and returns the new row
                // id. A thrown exception or a negative insert result closes with the failure flag
                // and returns -1.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long result = -1;
                try
                {
                    result = factory.Insert("F8_CouponTypes", fields, values);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return -1;
                }

                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "添加失败";
                    return -1;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                return result;
            }

            /// <summary>
            /// 添加优惠规则
            /// </summary>
            /// <param name="fields">可不填，自动生成日期</param>
            /// <param name="values"></param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>返回添加的金额类型大于0，成功。返回-1，失败</returns>
            public virtual bool AddCouponTypeRule(Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                // Follows the same flow as AddCouponType but inserts into F8_CouponDiscount and
                // reports only success or failure as a bool.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long result = -1;
                try
                {
                    result = factory.Insert("F8_CouponDiscount", fields, values);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return false;
                }

                if (result < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "添加失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                return true;
            }
            /// <summary>
            /// 更改优惠券状态
            /// </summary>
            /// <param name="lineId">优惠券行ID</param>
            /// <param name="status">更改优惠券的状态</param>
            /// <param name="delReason">作废理由</param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>成功返回true，失败返回false</returns>
            public virtual bool ChangeCouponStatus(long lineId, SitePublicEnum.CouponStatus status, string delReason, out string erMsg)
            {
                // Updates one coupon by Id. DeleReason is written only when the new status is 作废;
                // for any other status, delReason is ignored.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long value = -1;
                try
                {
                    Factory.FieldCollect fields = new Factory.FieldCollect("Status");
                    Factory.FieldValueCollect values = new Factory.FieldValueCollect((int)status);
                    if (status == SitePublicEnum.CouponStatus.作废)
                    {
                        fields.Add("DeleReason");
                        values.Add(delReason);
                    }
                    value = factory.Update("F8_Coupons", fields, values, "Id=" + lineId.ToString());
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return false;
                }

                // Only a negative update result is a failure. Updating zero rows, such as for an
                // Id that does not exist, still returns true.
                if (value < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "更改状态失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                return true;
            }
            /// <summary>
            /// 更改优惠券状态
            /// </summary>
            /// <param name="condition">条件</param>
            /// <param name="status">更改优惠券的状态</param>
            /// <param name="delReason">作废理由</param>
            /// <param name="erMsg">返回错误信息</param>
            /// <returns>成功返回true，失败返回false</returns>
            public virtual bool ChangeCouponStatus(string condition, SitePublicEnum.CouponStatus status, string delReason, out string erMsg)
            {
                // Works like the Id overload, but condition is used unchanged as the WHERE text,
                // so one call can change many coupons.
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long value = -1;
                try
                {
                    Factory.FieldCollect fields = new Factory.FieldCollect("Status");
                    Factory.FieldValueCollect values = new Factory.FieldValueCollect((int)status);
                    if (status == SitePublicEnum.CouponStatus.作废)
                    {
                        fields.Add("DeleReason");
                        values.Add(delReason);
                    }
                    value = factory.Update("F8_Coupons", fields, values, condition);
                }
                catch (Exception exp)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    SitePublicFunction.RecordError(exp);
                    erMsg = exp.ToString();
                    return false;
                }

                if (value < 0)
                {
                    FactoryTranscation.CloseConnection(factory, _isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "更改状态失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, _isOpenTransaction, false, this._isOpenTransaction);
                return true;
            }
        }
    }
}
