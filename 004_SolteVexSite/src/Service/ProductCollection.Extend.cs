/*
 * Stores, queries and reports on products in the T_Products table and its per-device views
 * VT_Products_n, where n is the number of the current visit device. Each database method follows
 * one pattern: OpenFactory opens a factory, Factory runs the statements, and CloseFactory ends it
 * with true on failure or false on success. Product lists are built by first collecting IDs, from
 * a query or through QueryCacheProxy, and then passing them to Product.Create. The report methods
 * return DataTables built from joined order, product and type tables. The popularity ranking is
 * cached in CacheData per type and page size, and a static flag lets every later call bypass that
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Web;

using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;

using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品集合类。
    /// </summary>
    public class ProductCollection : Business.Navigate.Base.ContentCollection, Service.Base.ICollection<Product>
    {
        /// <summary>
        /// 标识受否是刷新热销商品，防止并发。
        /// </summary>
        private static bool _RefreshPopularityRanking = false;

        /// <summary>
        /// 受保护的构造器。
        /// </summary>
        protected ProductCollection()
            : base()
        {
            // TableID is copied from Product so that the QueryCacheProxy.Create call in
            // ChildrensByObject targets the product table.
            this.TableID = Product.TableID;
        }

        /// <summary>
        /// 创建一个集合。
        /// </summary>
        /// <returns></returns>
        public static ProductCollection Create()
        {
            // GetPopularityRanking also calls this to get a fresh collection for its ranking
            // query.
            return new ProductCollection();
        }

        #region ICollection<Product> 成员
        /// <summary>
        /// 添加商品。
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public virtual Product Add(Product t, out string erMsg)
        {
            // Add returns the stored product with its new ID, or null with erMsg set, and several
            // failure paths close the factory with true before returning.
            erMsg = string.Empty;

            // VerifyAdd fills erMsg itself, so a rejected product returns null before the factory
            // is opened.
            if (!t.VerifyAdd(out erMsg)) return null;

            if (t.Type.IsOpenDiscount)
            {
                // When the type has discounts turned on, a discount parent above 0 wins; otherwise
                // the product's own type is used. For example, DiscountParentId 12 gives 12, while
                // DiscountParentId 0 with TypeId 5 gives 5.
                t.DiscountTypeId = t.Type.DiscountParentId > 0 ? t.Type.DiscountParentId : t.TypeId;
            }

            // Four flag characters in the order PC, mobile, Weixin, App; a product shown on PC and
            // App only gives "1001".
            t.LastDevStatus = (t.IsPc ? "1" : "0") + (t.IsMobile ? "1" : "0") + (t.IsWeixin ? "1" : "0") + (t.IsApp ? "1" : "0");

            // Names and values are paired by position, so an entry added to one array must go at
            // the same index in the other; the four Device columns take the IsPc, IsMobile,
            // IsWeixin and IsApp booleans.
            FieldCollect fieldCol = new FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "AliaName", "Name", "Price", "Valume", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", "ProductCode", "RelatedImages", "Integral", "SwapIntegral", "CouponMoney", "DiscountTypeId", "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "MaxIntegralToMoney", "SaleCount", "CommentCount", "MonthRecommend", "WaterMarkConfig", "UserId" });
            // DateTime and both LowerPrices dates are turned into strings by
            // FormatDateTimeToString before the insert.
            FieldValueCollect valueCol = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(t.DateTime), t.IsAudited, t.ReleVirtualType, t.HtmlFileName, t.UpdateHTML, t.HtmlSaveDirectory, t.LastDevStatus, t.AliaName, t.Name, t.Price, t.Valume, t.IsPc, t.IsMobile, t.IsWeixin, t.IsApp, t.MarketPrice, t.MemberPrice, t.Unit, t.Quantity, t.Weight, t.ProductCode, t.RelatedImages, t.Integral, t.SwapIntegral, t.CouponMoney, t.DiscountTypeId, t.IsLowerPrices, SitePublicFunction.FormatDateTimeToString(t.LowerPricesStartTime), SitePublicFunction.FormatDateTimeToString(t.LowerPricesEndTime), t.MaxIntegralToMoney, t.SaleCount, t.CommentCount, t.MonthRecommend, t.WaterMarkConfig, t.UserId });
			// 打开工厂
			if (!this.OpenFactory(false))
			{
				// BuildReturnMsg(1) is the message this class uses whenever the factory cannot be
				// opened.
				erMsg = SitePublicFunction.BuildReturnMsg(1);
				return null;
			}

            ProductMaster master = null;
            // A MasterId below 1 means the product has no master yet, so a ProductMaster named
            // after the product is added first and its ID becomes the product's MasterId.
            if (t.MasterId < 1)
            {
                master = ProductMaster.Create();
                master.MasterName = t.Name;
                if (!master.Add(out erMsg))
                {
                    this.CloseFactory(true);

                    return null;
                }

                t.MasterId = master.ID;
                // MasterId is appended last in both branches, which keeps the name and value
                // positions aligned.
                fieldCol.Add("MasterId");
                valueCol.Add(master.ID);
            }
            else
            {
                fieldCol.Add("MasterId");
                valueCol.Add(t.MasterId);
            }

            try
            {
                //插入数据库返回主键
                t.ID = Factory.Insert("T_Products", fieldCol, valueCol);
            }
            catch (Exception err)
            {
                //回滚事务
                this.CloseFactory(true);
                // The exception message goes back to the caller, and the full error is recorded.
                erMsg = err.Message;
                SitePublicFunction.RecordError(err);

                return null;
            }

            if (master != null)
            {
                // The new master learns the product ID through SPId only now, because the product
                // did not exist when the master was added.
                master.SPId = t.ID;
                if (!master.Update(out erMsg))
                {
                    //回滚事务
                    this.CloseFactory(true);
                    return null;
                }
            }

            // An ID below 1 from Insert counts as a failed insert.
            if (t.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            } 
            else
            {
                // Device data is saved only once the product has a real ID; if that fails, ID is
                // reset to 0 and the factory is closed with true.
                if (!t.SaveDeviceData(out erMsg))
                {
                    t.ID = 0;
                    this.CloseFactory(true);
                    return null;
                }

            }
            // The query cache is updated with the new product only after the factory has been
            // closed with false.
            this.CloseFactory(false);
			//更新查询缓存
			QueryCacheProxy.Update(t);
			return t;
        }

        /// <summary>
        /// 查询对象集合。
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual List<Product> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // No factory is opened here: the page of IDs comes from QueryCacheProxy,
            // Product.Create turns it into objects, and erMsg always stays empty.
            erMsg = string.Empty;
            QueryResult qr = QueryCacheProxy.Create(this.TableID, condition, order, beginIndex, pageSize);

            long[] ids = new long[0];
            ids = qr.Result;

            // Product.Create builds one Product per ID in the cached result.
            return Product.Create(ids);

        }

        /// <summary>
        /// 查询商品表，返回数据集合。
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // Returns raw rows holding the Product.QueryFields columns for the given condition and
            // page, or null with erMsg set when the open or the query fails.
            erMsg = string.Empty;
            // 打开工厂
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            DataTable dataTable = null;
            try
            {
                dataTable = Factory.Open(this.TableName, new FieldCollect(Product.QueryFields), condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception err)
            {
                this.CloseFactory(true);
                erMsg = err.Message;
                SitePublicFunction.RecordError(err);

                return null;
            }

            this.CloseFactory(false);
            return dataTable;
        }

        /// <summary>
        /// 查询商品表，返回商品集合。
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public virtual List<Product> ChildrensWithAllProperty(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            // 打开工厂
            DataTable dataTable = null;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            // The view depends on the current visit device; for example, a device value of 2 gives
            // VT_Products_2.
            string tableName = "VT_Products_" + ((int)SolteVex.Site.Cache.CachePage.CurrentVisitDevice).ToString();
            try
            {
                // Only IDs are read here; Product.Create below loads the full products.
                dataTable = Factory.Open(tableName, new FieldCollect(new string[] { "Id as Id" }), condition, order, beginIndex, pageSize);

            }
            catch (Exception err)
            {
                // On a query failure, null is returned and erMsg stays empty; only the error
                // record keeps the exception.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(err);

                return null;
            }

            this.CloseFactory(false);

            List<Product> result = new List<Product>();
            // A null table gives an empty list, while a failed open or query gives null.
            if (dataTable == null) return result;
            long[] ids = new long[dataTable.Rows.Count];
            int i = 0;
            foreach (DataRow row in dataTable.Rows)
                ids[i++] = _Convert.StrToLong(row["Id"].ToString(), -1);

            dataTable.Dispose();
            return Product.Create(ids);
        }

        /// <summary>
        /// 根据ID删除一个对象。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Remove(Product obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Deletes by the product's ID through the condition-based Remove overload, which
            // supplies both the result and erMsg.
            return this.Remove("ID=" + obj.ID, out erMsg);
        }	
        #endregion

        /// <summary>
        /// 商品分类销售统计
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="rowCount"></param>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public DataTable ReportTypeSale(string condition, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            // Builds per-day sales figures for each product type. All parentheses are stripped
            // from the incoming condition, and its column names are rewritten to the inner query's
            // aliases: C for the product extension and F for orders.
            rowCount = 0;
            erMsg = string.Empty;

            DataTable dataTable = null;
            condition = condition.Replace("(", "").Replace(")", "").Replace("[DeviceType]", "C.[DeviceType]").Replace("[DateTime]", "F.[DateTime]").Replace("[TypeId]", "C.[TypeId]");
            string[] conList = condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // The text after the first comma is the grouping level; "C.[TypeId]=3,2" gives
            // groupNum 2, and a missing or unparsable second part gives 1.
            int groupNum = conList.Length > 1 ? _Convert.StrToInt(conList[1], 1) : 1;

            // 打开工厂
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }
            try
            {
                // Only orders with Status above 1 are ever counted.
                condition += string.IsNullOrEmpty(condition) ? "F.[Status]>1" : " and F.[Status]>1";
                string currentDBms = SitePublicFunction.GetDataProvider(out erMsg);
                string datetime = string.Empty;
                // The day expression depends on the database: convert(date, ...) for mssql, date()
                // with backtick quoting for mysql, and date() for any other provider.
                if (currentDBms == "mssql")
                {
                    datetime = "convert(date,F.[DateTime])";
                }
                else if (currentDBms == "mysql")
                {
                    datetime = "date(F.`DateTime`)";
                }
                else
                {
                    datetime = "date(F.[DateTime])";
                }
                string typeId = string.Empty;
                if (groupNum == 1)
                {
                    typeId = "-1";
                }
                else
                {
                    if (groupNum > 1)
                    {
                        DataTable group2Table = Factory.Open("T_ProductTypes", (new FieldCollect("Id")), "ParentId=-1", "", 0, 0);
                        foreach (DataRow row in group2Table.Rows)
                        {
                            typeId = typeId + "," + row["Id"].ToString();
                        }
                    }
                    typeId = typeId.TrimStart(new char[] { ',' });
                    if (groupNum > 2)
                    {
                        string[] typeIDs = typeId.Split(new char[] { ',' });
                        typeId = string.Empty;
                        foreach (string id in typeIDs)
                        {
                            DataTable group3Table = Factory.Open("T_ProductTypes", (new FieldCollect("Id")), "ParentId=" + id, "", 0, 0);
                            foreach (DataRow row in group3Table.Rows)
                            {
                                typeId = typeId + "," + row["Id"].ToString();
                            }
                        }
                        typeId = typeId.TrimStart(new char[] { ',' });
                    }
                }

                // The inner query sums ordered quantity and actual price per type and day, with
                // E.Name as the group name. The outer Open call pages the result, sorted newest
                // day first and then by type ID.
                string table = @"(
                                   SELECT sum(A.Quantity) as SumOrderNum,sum(A.ActualPrice) as SumActualPrice, 
                                 sum(B.Quantity) as StockQty ,E.Name as InTypePath,D.Id as ProductTypeId,
                                D.Id as Id,B.MasterId as MasterId, " + datetime +
                                    @" as DateTime,E.Name as GroupName
                                from F8_OrderDetails as A
                                LEFT JOIN T_Products AS B ON A.ProductId=B.Id
                                LEFT JOIN T_ProductExtends as C on B.Id=C.MasterId
                                LEFT JOIN T_ProductTypes as D on C.TypeId=D.Id
                                left join T_ProductTypeExtends AS E ON D.Id=E.MasterId
                                INNER JOIN F8_Orders AS F ON A.OrderId=F.Id
                                where  " + condition + @"
                                group by D.Id,date(F.[DateTime])) as A";
                dataTable = Factory.Open(table, null, "", "[DateTime] desc,ProductTypeId", beginIndex, pageSize);

            }
            catch (Exception err)
            {
                erMsg = err.ToString();
                this.CloseFactory(true);
                SitePublicFunction.RecordError(err);

                return null;
            }

            // An empty page gives null rather than an empty table, with rowCount left at 0.
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                this.CloseFactory(false);
                return null;
            }
            // rowCount is the number of rows on this page, not a total across all pages.
            rowCount = dataTable.Rows.Count;
            // Year, Month, Day and SumProductsNum are filled in per row below from the grouped day
            // and a second count query.
            dataTable.Columns.Add("Year", System.Type.GetType("System.Int32"));
            dataTable.Columns.Add("Month", System.Type.GetType("System.Int32"));
            dataTable.Columns.Add("Day", System.Type.GetType("System.Int32"));
            dataTable.Columns.Add("SumProductsNum", System.Type.GetType("System.Int32"));
            dataTable.AcceptChanges();
            foreach (DataRow row in dataTable.Rows)
            {
                // A DateTime value that does not parse falls back to the current time.
                DateTime date = _Convert.StrToDateTime(row["DateTime"].ToString(), System.DateTime.Now.ToString());
                row["Year"] = date.Year;
                row["Month"] = date.Month;
                row["Day"] = date.Day;
                // Rounds to two decimals with halves going away from zero, so 10.125 becomes
                // 10.13.
                row["SumActualPrice"] = Math.Round(_Convert.StrToDouble(row["SumActualPrice"].ToString(), 0), 2, MidpointRounding.AwayFromZero);
                if (!string.IsNullOrEmpty(row["Id"].ToString()))
                {
                    // Both bounds are midnight, and between includes them both, so the window runs
                    // from the start of the row's day through the start of the next day.
                    string startdate = date.ToString("yyyy-MM-ddT00:00:00");
                    string enddate = date.AddDays(1).ToString("yyyy-MM-ddT00:00:00");
                    // The second query counts order lines in that window whose product type is the
                    // row's type, or whose type lists it in ParentIDList.
                    string conditions = "B.[DateTime] between '" + startdate + "' and '" + enddate + "'";
                    string stable = @"(
                            SELECT  A.Quantity as Quantity FROM F8_OrderDetails AS A 
                            INNER JOIN F8_Orders AS B ON B.Id=A.OrderId
                            LEFT JOIN T_Products as C on A.ProductId=C.Id
                            LEFT JOIN T_ProductExtends as D on c.Id=D.MasterId
                            LEFT JOIN T_ProductTypes as E on D.TypeId=E.Id
                            where B.[Status]>1 and " + conditions + " and ProductId in (select Id from T_Products where TypeId in (select Id from T_ProductTypes where Id=" + row["ProductTypeId"].ToString() + " OR ParentIDList like '%," + row["ProductTypeId"].ToString() + ",%'))) as x";
                    // count(Quantity) counts matching order lines, not summed quantities, and that
                    // figure goes into SumProductsNum.
                    DataTable countTable = this.Factory.Open(stable, new FieldCollect("count(Quantity) as [RowCount]"), string.Empty, string.Empty, 0, 0);
                    if (countTable != null && countTable.Rows.Count != 0)
                    {
                        row["SumProductsNum"] = countTable.Rows[0]["RowCount"].ToString();
                    }
                }
            }
            this.CloseFactory(false);
            dataTable.AcceptChanges();
            return dataTable;
        }

        /// <summary>
        /// 产品状态统计
        /// </summary>
        /// <param name="erMsg">返回的错误信息</param>
        /// <returns></returns>
        public DataTable ReportCountByStatus(out string erMsg)
        {
            // Builds a one-row table of six product counts, each from its own count(*) query over
            // T_Products. Every count starts at 0 and stays 0 when its query returns no row.
            erMsg = string.Empty;

            DataTable rtnTable = new DataTable();
            rtnTable.Columns.Add("ProductSum", typeof(int));
            rtnTable.Columns.Add("InventoryWarningSum", typeof(int));
            rtnTable.Columns.Add("MonthRecommendSum", typeof(int));
            rtnTable.Columns.Add("ProductPromotion", typeof(int));
            rtnTable.Columns.Add("ProductHotSell", typeof(int));
            rtnTable.Columns.Add("ProductNew", typeof(int));
            rtnTable.AcceptChanges();
            DataRow row = rtnTable.NewRow();
            row["ProductSum"] = 0;
            row["InventoryWarningSum"] = 0;
            row["MonthRecommendSum"] = 0;
            row["ProductPromotion"] = 0;
            row["ProductHotSell"] = 0;
            row["ProductNew"] = 0;

            if (!this.OpenFactory(false))
            {
                return null;
            }

            DataTable dataTable = null;
            // 打开工厂
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }
            try
            {
                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    row["ProductSum"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }

                // warnQty comes from Option; a shown product counts as an inventory warning when
                // its Quantity is at or below warnQty, or when it has no quantity.
                int warnQty = Option.GetInt(11165L);
                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "isShow=1 and (Quantity<=" + warnQty + " or Quantity is null)", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {

                    row["InventoryWarningSum"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }


                // MonthRecommendSum counts shown products flagged isRecommend.
                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "isShow=1 and isRecommend=1", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    row["MonthRecommendSum"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }

                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "isShow=1 and isLowerPrices=1", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    row["ProductPromotion"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }

                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "isShow=1 and isHot=1", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    row["ProductHotSell"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }

                dataTable = Factory.Open("T_Products", new FieldCollect("count(*) as SumNumber"), "isShow=1 and isNew=1", "", 0, 0);
                if (dataTable != null && dataTable.Rows.Count > 0)
                {
                    row["ProductNew"] = _Convert.StrToInt(dataTable.Rows[0]["SumNumber"].ToString(), 0);
                }
            }
            catch (Exception err)
            {
                this.CloseFactory(true);
                erMsg = err.ToString();
                SitePublicFunction.RecordError(err);

                return null;
            }

            this.CloseFactory(false);
            // The row is added only after all six queries have succeeded; any exception returns
            // null instead of a partial table.
            rtnTable.Rows.Add(row);
            rtnTable.AcceptChanges();
            return rtnTable;
        }

        /// <summary>
        /// 获取产品销售排行榜
        /// </summary>
        /// <param name="type">产品销售数量为1，评价为2，收藏为3</param>
        /// <param name="pageSize">返回页大小</param>
        /// <param name="erMsg">输出返回信息</param>
        /// <returns></returns>
        public List<Product> GetPopularityRanking(int type, int pageSize, out string erMsg)
        {
            // Results are cached under a key built from type and pageSize, so type 1 with pageSize
            // 10 uses ProductCollection.GetPopularityRanking_1_10.
            erMsg = string.Empty;

            DataTable dataTable = null;
            List<Product> rtn = null;

            // While _RefreshPopularityRanking is set, the cache read is skipped, and the list is
            // rebuilt and stored again.
            if (!_RefreshPopularityRanking)
            {
                rtn = CacheData.Get<List<Product>>("ProductCollection.GetPopularityRanking_" + type + "_" + pageSize);
            }

            if (rtn == null)
            {
                rtn = new List<Product>();
            }
            else
            {
                // A cached list is returned as it is, without opening the factory.
                return rtn;
            }

            // 打开工厂
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return null;
            }

            try
            {
                if (type == 1)
                {
                    // Only type 1 runs a query: the first pageSize products that have a SaleCount,
                    // highest first. Any other type caches and returns an empty list.
                    rtn = Create().ChildrensByObject(" SaleCount is not null", "SaleCount desc", 0, pageSize, out erMsg);
                }
            }
            catch (Exception err)
            {
                this.CloseFactory(true);
                erMsg = err.Message;
                SitePublicFunction.RecordError(err);

                return null;
            }

            this.CloseFactory(false);
            CacheData.Set("ProductCollection.GetPopularityRanking_" + type + "_" + pageSize, rtn);
            if (dataTable == null) return rtn;
            return rtn;
        }

        /// <summary>
        /// 刷新并更新缓存中的刷新热销商品
        /// </summary>
        public static void RefreshPopularityRanking(int type)
        {
            // Sets the static flag that GetPopularityRanking reads, so later calls for every type
            // and page size rebuild their ranking instead of reading the cache.
            _RefreshPopularityRanking = true;
        }


        /// <summary>
        /// 获取猜你喜欢产品(此功能未实现)
        /// </summary>
        /// <param name="type">根据销售数量为1，评价为2，收藏为3排序</param>
        /// <param name="pageSize">返回页大小</param>
        /// <param name="erMsg">输出返回信息</param>
        /// <returns></returns>
        public DataTable GetGuessLikeProducts(int type, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }

        /// <summary>
        /// 统计商品数量
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int BCount(string condition)
        {
            // Passes the condition to the inherited Count.
            return Count(condition);
        }

        /// <summary>
        /// 多属性产品过滤
        /// </summary>
        /// <param name="typeId">要查询的产品分类</param>
        /// <param name="proPropertyIds">产品属性ID，多个属性用逗号分隔</param>
        /// <param name="salePropertyIds">销售属性ID</param>
        /// <param name="productCondition">产品筛选条件，上面两个属性将会添加到此条件后，形如"ID in (select ProductID from ... where (...)) and BrandID in (1,2,3)"</param>
        /// <param name="productOrder">产品排序</param>
        /// <param name="isSingleProductProperty">是否是单产品属性</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">产品页大小</param>
        /// <param name="count">返回总数</param>
        /// <param name="erMsg">错误信息</param>
        /// <returns></returns>
        public List<Product> MuiltFilter(long typeId, string proPropertyIds, string salePropertyIds, string productCondition, string productOrder, bool isSingleProductProperty, int beginIndex, int pageSize, out int count, out string erMsg)
        {
            // Builds up to three condition parts (searchable properties, sale properties and the
            // free product condition) and joins them with and. It counts the matching masters in
            // the device view, fetches one page of MasterIds, and loads products for that page.
            count = 0;
            erMsg = string.Empty;

            List<Product> rtn = new List<Product>();

            string[] conditions = new string[3];

            // Empty entries are dropped, so ",5,,8" gives two IDs.
            string[] proIDs = proPropertyIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] saleIDs = salePropertyIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (proIDs.Length > 0)
            {
                //加入产品属性
                StringBuilder buider = new StringBuilder();
                foreach (string pid in proIDs)
                {
                    if (buider.Length > 0)
                        buider.Append(" and ");
                    // Each property ID adds its own subquery, so "5,8" requires both values 5 and
                    // 8 on the same product; an ID that does not parse becomes -1.
                    buider.Append("MasterId in (select ProductId from T_SearchPropertys where PropertyValueId=").Append(_Convert.StrToLong(pid, -1)).Append(")");
                }
                conditions[0] = buider.ToString();
            }

            if (saleIDs.Length > 0)
            {
                //加入销售属性
                StringBuilder buider = new StringBuilder();
                // Only the first two sale IDs are used, and each is kept only if it is a child of
                // one of the type's sale property keys.
                List<ProductPropertyKey> keys = ProductType.Create(typeId).SalePropertys;
                string saleP1 = string.Empty;
                string saleP2 = string.Empty;

                long id1 = _Convert.StrToLong(saleIDs[0], -1);
                long id2 = (saleIDs.Length > 1) ? _Convert.StrToLong(saleIDs[1], -1) : -1;
                // For each key, id1 is tested first; id2 is tested against that key's children
                // only when id1 is not among them.
                foreach (ProductPropertyKey key in keys)
                {
                    List<ProductPropertyKey> keyChildChildrens = key.Childrens;
                    if (keyChildChildrens.Exists(delegate(ProductPropertyKey item)
                        {
                            return item.ID == id1;
                        }))
                    {
                        saleP1 = id1.ToString();
                    }
                    else if (saleIDs.Length > 1)
                    {
                        if (key.Childrens.Exists(delegate(ProductPropertyKey item)
                        {
                            return item.ID == id2;
                        }))
                        {
                            saleP2 = id2.ToString();
                        }
                    }
                }

                if (!string.IsNullOrEmpty(saleP1))
                {
                    buider.Append("MasterId in (select MasterId from T_Propertys where PropertyId=").Append(saleP1).Append(")");

                }
                // A matched second ID is joined to the first with and; without a first match, it
                // is used only when no product property IDs were given.
                if (!string.IsNullOrEmpty(saleP2))
                {
                    if (!string.IsNullOrEmpty(saleP1))
                    {
                        buider.Append(" and MasterId in (select MasterId from T_Propertys where PropertyId=").Append(saleP2).Append(")");
                    }
                    else if (proIDs.Length <= 0)
                    {
                        buider.Append("MasterId in (select MasterId from T_Propertys where PropertyId=").Append(saleP2).Append(")");
                    }
                }

                conditions[1] = buider.ToString();
            }

            //加入产品查询条件
            if (!string.IsNullOrEmpty(productCondition))
            {
                StringBuilder buider = new StringBuilder();
                // A condition containing " or " or " OR " is wrapped in parentheses so its or
                // cannot bind across the and joins placed around it.
                if (productCondition.Contains(" or ") || productCondition.Contains(" OR "))
                {
                    buider.Append("(").Append(productCondition).Append(")");
                }
                else
                {
                    buider.Append(productCondition);
                }
                conditions[2] = buider.ToString();
            }

            //构造条件
            StringBuilder conditionBuilder = new StringBuilder();
            // Empty parts are skipped, so with only a product condition the result is that
            // condition alone.
            foreach (string c in conditions)
            {
                if (!string.IsNullOrEmpty(c))
                {
                    if (conditionBuilder.Length > 0)
                        conditionBuilder.Append(" and ");
                    conditionBuilder.Append(c);
                }
            }


            DataTable tlist = null, tpageList = null;
            string exp = string.Empty, expSql = string.Empty;
            int viewDevice = (int)CachePage.CurrentVisitDevice;
            string device = viewDevice.ToString();
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return new List<Product>();
            }
            // Grouping by MasterId yields one row per master, so this query's row count is the
            // total number of matching masters.
            exp = "select count(1) from T_Products where " + conditionBuilder.ToString() + " group by MasterId";
            // Table names are swapped for the device views (device 1 reads VT_Products_1), and the
            // text is passed through ConvertSqlForDbs before it is executed.
            expSql = SitePublicFunction.ConvertSqlForDbs(exp.Replace("T_Products", "VT_Products_" + device).Replace("T_ProductTypes", "VT_ProductTypes_" + device));
            tlist = this.Factory.ExecuteQuery(expSql);
            count = tlist.Rows.Count;
            // With no match, the factory is closed and null is returned, while the later failure
            // and empty-page paths return an empty list.
            if (count <= 0)
            {
                CloseFactory(false);
                return null;
            }
            try
            {
                string orders = string.IsNullOrEmpty(productOrder) ? string.Empty : " order by " + productOrder;
                // beginIndex is 1-based here: beginIndex 3 with pageSize 20 gives limit 40,20,
                // which skips the first 40 masters.
                exp = "select MasterId from T_Products where " + conditionBuilder.ToString() + " group by MasterId" + orders + " limit " + ((beginIndex - 1) * pageSize).ToString() + "," + pageSize.ToString();
                expSql = SitePublicFunction.ConvertSqlForDbs(exp.Replace("T_Products", "VT_Products_" + device).Replace("T_ProductTypes", "VT_ProductTypes_" + device));
                tpageList = this.Factory.ExecuteQuery(expSql);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(err);
                return new List<Product>();
                
            }
            CloseFactory(false);

            // An empty page also resets count to 0.
            if (tpageList == null || tpageList.Rows.Count == 0)
            {
                if (tpageList != null)
                {
                    tpageList.Dispose();
                }
                count = 0;
                return new List<Product>();
            }
            StringBuilder pageconditionBuilder = new StringBuilder();
            foreach (DataRow dr in tpageList.Rows)
            {
                // The page's MasterIds are joined into a list such as "12,15" once the leading
                // comma is trimmed.
                pageconditionBuilder.Append(",").Append(dr["MasterId"].ToString());
            }

            tpageList.Dispose();
            // Id is appended as the last sort key, or is used alone when no order was given.
            productOrder = productOrder.Length == 0 ? "Id" : productOrder + ",Id";
            // The master list goes to ChildrensByObject, so products are read through the query
            // cache. The call passes 0 and 0 as begin index and page size, with group by MasterId
            // having min(Id) appended inside the condition text.
            return this.ChildrensByObject("MasterId in (" + pageconditionBuilder.ToString().TrimStart(new char[] { ',' }) + ") group by MasterId having min(Id)", productOrder, 0, 0, out erMsg);

        }
    }
}
