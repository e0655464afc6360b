/*
 * Handles product records. It inserts a product together with its master row and its
 * device-specific data, lists products through the query cache or by reading the table directly,
 * and runs report queries for category sales and for product counts by status. Every database
 * method pairs OpenFactory with CloseFactory, passing true on each failure path and false on
 * success. Errors come back through erMsg with a null or empty result, and exceptions are logged
 * through RecordError. MuiltFilter builds SQL text from property value ids and a caller condition,
 * runs it against per-device views, and turns the master ids it finds into Product objects through
 * ChildrensByObject. Popularity rankings are cached in CacheData under a key built from type and
 * page size.
 */
namespace SolteVex.Site.Service
{
    using Shove;
    using SolteVex.Site.Business;
    using SolteVex.Site.Business.Navigate.Base;
    using SolteVex.Site.Business.Query;
    using static SolteVex.Site.Business.SiteBackGroundLogic;
    using SolteVex.Site.Cache;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
    using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

    /// <summary>
    /// Product-specific collection over ContentCollection, so the inherited members such as Count,
    /// Remove, OpenFactory and Factory act on the product table chosen in the constructor.
    /// </summary>
    public class ProductCollection : ContentCollection, Base.ICollection<Product>
    {
        /// <summary>
        /// Sets TableID before any query runs, because the inherited members and ChildrensByObject
        /// depend on it to target products; outside code gets instances through Create.
        /// </summary>
        protected ProductCollection()
        {
            base.TableID = Product.TableID;
        }

        public static ProductCollection Create()
        {
            return new ProductCollection();
        }

        /// <summary>
        /// Inserts a product and returns it with its new ID, or returns null with erMsg set. Steps
        /// run in a fixed order: verify, derive the discount and device fields, create the master
        /// when needed, insert the row, link the master back to it, then save device data.
        /// </summary>
        public virtual Product Add(Product t, out string erMsg)
        {
            erMsg = string.Empty;
            // VerifyAdd fills erMsg itself, and nothing is opened before this check, so a rejected
            // product leaves no factory to close.
            if (!t.VerifyAdd(out erMsg))
            {
                return null;
            }
            // A category with discounts turned on stores its discount parent when that id is
            // positive, and otherwise its own TypeId. For example, DiscountParentId 0 with TypeId
            // 12 gives DiscountTypeId 12.
            if (t.Type.IsOpenDiscount)
            {
                t.DiscountTypeId = (t.Type.DiscountParentId > 0L) ? t.Type.DiscountParentId : t.TypeId;
            }
            // Four flag characters in the order PC, mobile, Weixin, App; a product shown only on
            // PC and App gets "1001".
            t.LastDevStatus = (t.IsPc ? "1" : "0") + (t.IsMobile ? "1" : "0") + (t.IsWeixin ? "1" : "0") + (t.IsApp ? "1" : "0");
            // Names are matched to values by position with the array built next, so a field added
            // here needs its value at the same index there.
            FieldCollect collect = new FieldCollect(new string[] { 
                "DateTime", 
                "IsAudited", 
                "ReleVirtualType", 
                "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", 
                "LastDevStatus", "AliaName", 
                "Name", "Price", "Valume", 
                "DeviceP", "DeviceM", "DeviceW", "DeviceApp", 
                "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", 
                "ProductCode", "RelatedImages", 
                "Integral", "SwapIntegral", "CouponMoney", 
                "DiscountTypeId", 
                "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", 
                "MaxIntegralToMoney", 
                "SaleCount", "CommentCount", 
                "MonthRecommend","WaterMarkConfig",
                // the category of the device edited also goes on the master row, where the comment list looks for it
                "TypeId"
             });
            // Dates are stored as formatted strings through FormatDateTimeToString, not as
            // DateTime values.
            FieldValueCollect values = new FieldValueCollect(new object[] { 
                SitePublicFunction.FormatDateTimeToString(t.DateTime), 
                t.IsAudited, 
                t.ReleVirtualType, 
                t.HtmlFileName, t.UpdateHTML, t.HtmlSaveDirectory, 
                t.LastDevStatus, t.AliaName, 
                t.Name, t.Price, t.Valume, 
                t.IsPc, t.IsMobile, t.IsWeixin, t.IsApp, 
                t.MarketPrice, t.MemberPrice, t.Unit, t.Quantity, t.Weight, 
                t.ProductCode, t.RelatedImages, 
                t.Integral, t.SwapIntegral, t.CouponMoney, 
                t.DiscountTypeId, 
                t.IsLowerPrices, SitePublicFunction.FormatDateTimeToString(t.LowerPricesStartTime), SitePublicFunction.FormatDateTimeToString(t.LowerPricesEndTime), 
                t.MaxIntegralToMoney, 
                t.SaleCount, t.CommentCount, 
                t.MonthRecommend,t.WaterMarkConfig,
                t.TypeId
             });
            // The factory must be open before the master is created and the row is inserted, since
            // both steps and SaveDeviceData run before the single CloseFactory on success.
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                ProductMaster master = null;
                // A MasterId below 1 means no master exists yet, so one is created and named after
                // the product. An existing MasterId is reused as it is. In both branches MasterId
                // is appended last to both collections, which keeps names and values aligned.
                if (t.MasterId < 1L)
                {
                    master = ProductMaster.Create();
                    master.MasterName = t.Name;
                    if (!master.Add(out erMsg))
                    {
                        base.CloseFactory(true);
                        return null;
                    }
                    t.MasterId = master.ID;
                    collect.Add("MasterId");
                    values.Add(master.ID);
                }
                else
                {
                    collect.Add("MasterId");
                    values.Add(t.MasterId);
                }
                // Insert returns the new row id, which is written straight into t.ID so that the
                // master link and SaveDeviceData can use it.
                t.ID = base.Factory.Insert("T_Products", collect, values);
                // Only a master created in this call gets its SPId pointed at the new product row;
                // MuiltFilter relies on SPId to go from a master back to its product.
                if (master != null)
                {
                    master.SPId = t.ID;
                    if (!master.Update(out erMsg))
                    {
                        base.CloseFactory(true);
                        return null;
                    }
                }
                // An id below 1 is treated as a failed insert.
                if (t.ID < 1L)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    base.CloseFactory(true);
                    return null;
                }
                // Device data is saved after the insert because it needs t.ID. On failure the ID
                // is reset to 0, so the caller is not handed the id of a product whose save did
                // not finish.
                if (!t.SaveDeviceData(out erMsg))
                {
                    t.ID = 0L;
                    base.CloseFactory(true);
                    return null;
                }
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                erMsg = exception.Message;
                SitePublicFunction.RecordError(exception);
                return null;
            }
            // The query cache is refreshed only after a successful close, so a failed insert never
            // reaches QueryCacheProxy.
            base.CloseFactory(false);
            QueryCacheProxy.Update(t);
            return t;
        }

        /// <summary>
        /// Gets the matching ids from QueryCacheProxy for this TableID, condition, order and page,
        /// then turns them into Product objects with Product.Create; erMsg is always empty here.
        /// </summary>
        public virtual List<Product> ChildrensByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            long[] productIds = new long[0];
            productIds = QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;
            return Product.Create(productIds);
        }

        /// <summary>
        /// Reads the Product.QueryFields columns straight from the table for the given condition
        /// and page, with no cache involved, and returns null with erMsg set when opening the
        /// factory or reading the table fails.
        /// </summary>
        public virtual DataTable ChildrensByTable(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable table = null;
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                table = base.Factory.Open(base.TableName, new FieldCollect(Product.QueryFields), condition, string.Empty, beginIndex, pageSize);
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                erMsg = exception.Message;
                SitePublicFunction.RecordError(exception);
                return null;
            }
            base.CloseFactory(false);
            return table;
        }

        /// <summary>
        /// Deletes through the inherited condition-based Remove; a product with ID 42 gives the
        /// condition "ID=42".
        /// </summary>
        public bool Remove(Product obj, out string erMsg)
        {
            erMsg = string.Empty;
            return this.Remove("ID=" + obj.ID, out erMsg);
        }

        /// <summary>
        /// Builds a paged daily sales report per product category. Each row is one category on one
        /// day, with summed quantities and prices, calendar parts split out, and the number of
        /// order lines sold that day in the category or its descendants.
        /// </summary>
        public DataTable ReportTypeSale(string condition, int beginIndex, int pageSize, out int rowCount, out string erMsg)
        {
            rowCount = 0;
            erMsg = string.Empty;
            DataTable table = null;
            // Parentheses are removed and bare column names are qualified with the aliases used in
            // the query below: C for the product extends table and F for the orders table.
            condition = condition.Replace("(", "").Replace(")", "").Replace("[DeviceType]", "C.[DeviceType]").Replace("[DateTime]", "F.[DateTime]").Replace("[TypeId]", "C.[TypeId]");
            // The second comma-separated part, when present, is read as the type level; a missing
            // or non-numeric part gives 1.
            string[] conditionParts = condition.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int typeLevel = (conditionParts.Length > 1) ? Shove._Convert.StrToInt(conditionParts[1], 1) : 1;
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Only orders whose Status is above 1 are counted, and the clause is joined with
                // "and" only when a caller condition already exists.
                condition += string.IsNullOrEmpty(condition) ? "F.[Status]>1" : " and F.[Status]>1";

                // The expression that cuts DateTime down to a day differs by provider:
                // convert(date,...) on mssql, date() with backtick quoting on mysql, and date()
                // with brackets otherwise. The same expression is used both in the select list and
                // in group by.
                string dataProvider = SitePublicFunction.GetDataProvider(out erMsg);
                string dateExpression = string.Empty;
                if (dataProvider == "mssql")
                {
                    dateExpression = "convert(date,F.[DateTime])";
                }
                else if (dataProvider == "mysql")
                {
                    dateExpression = "date(F.`DateTime`)";
                }
                else
                {
                    dateExpression = "date(F.[DateTime])";
                }
                string typeIds = string.Empty;
                if (typeLevel == 1)
                {
                    typeIds = "-1";
                }
                else
                {
                    if (typeLevel > 1)
                    {
                        DataTable topTypes = base.Factory.Open("T_ProductTypes", new FieldCollect(new string[] { "Id" }), "ParentId=-1", "", 0, 0);
                        foreach (DataRow row in topTypes.Rows)
                        {
                            typeIds = typeIds + "," + row["Id"].ToString();
                        }
                    }
                    typeIds = typeIds.TrimStart(new char[] { ',' });
                    if (typeLevel > 2)
                    {
                        string[] parentIds = typeIds.Split(new char[] { ',' });
                        typeIds = string.Empty;
                        foreach (string parentId in parentIds)
                        {
                            DataTable childTypes = base.Factory.Open("T_ProductTypes", new FieldCollect(new string[] { "Id" }), "ParentId=" + parentId, "", 0, 0);
                            foreach (DataRow childType in childTypes.Rows)
                            {
                                typeIds = typeIds + "," + childType["Id"].ToString();
                            }
                        }
                        typeIds = typeIds.TrimStart(new char[] { ',' });
                    }
                }


                // Derived table built from order details joined to products, extends, types and
                // orders. It groups by category id, category name and day, and sums ordered
                // quantity, actual price and product stock quantity. The category name comes from
                // the type extends row whose DeviceType matches the product's.
                string _from = "(\r\n" +
                                   " SELECT sum(A.Quantity) as SumOrderNum,sum(A.ActualPrice) as SumActualPrice, \r\n" +
                                 " sum(B.Quantity) as StockQty ,E.Name as InTypePath,D.Id as ProductTypeId,\r\n" +
                                " D.Id as Id,max(B.MasterId) as MasterId, " + dateExpression + " as DateTime,E.Name as GroupName\r\n" +
                                " from F8_OrderDetails as A\r\n" +
                                " LEFT JOIN T_Products AS B ON A.ProductId=B.Id\r\n" +
                                " LEFT JOIN T_ProductExtends as C on B.Id=C.MasterId\r\n" +
                                " LEFT JOIN T_ProductTypes as D on C.TypeId=D.Id\r\n" +
                                " left join T_ProductTypeExtends AS E ON D.Id=E.MasterId and E.DeviceType=C.DeviceType\r\n" +
                                " INNER JOIN F8_Orders AS F ON A.OrderId=F.Id\r\n" +
                                " where  " + condition + "\r\n" +
                                " group by D.Id,E.Name," + dateExpression + ") as A";

                // Rows come newest day first and then by category id, and paging is done by Open.
                table = base.Factory.Open(_from, null, "", "[DateTime] desc,ProductTypeId", beginIndex, pageSize);
            }
            catch (Exception exception)
            {
                erMsg = exception.ToString();
                base.CloseFactory(true);
                SitePublicFunction.RecordError(exception);
                return null;
            }
            // An empty page returns null with rowCount left at 0.
            if ((table == null) || (table.Rows.Count == 0))
            {
                base.CloseFactory(false);
                return null;
            }
            // rowCount is the number of rows on this page, not the total across all pages.
            rowCount = table.Rows.Count;
            // Calendar and count columns are added after the query, so they start empty and are
            // filled row by row below.
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("Month", typeof(int));
            table.Columns.Add("Day", typeof(int));
            table.Columns.Add("SumProductsNum", typeof(int));
            table.AcceptChanges();
            foreach (DataRow saleRow in table.Rows)
            {
                // A DateTime that cannot be parsed falls back to the current time.
                DateTime time = Shove._Convert.StrToDateTime(saleRow["DateTime"].ToString(), DateTime.Now.ToString());
                saleRow["Year"] = time.Year;
                saleRow["Month"] = time.Month;
                saleRow["Day"] = time.Day;
                // Rounds to two decimals away from zero, so 7.125 becomes 7.13; a non-numeric sum
                // becomes 0.
                saleRow["SumActualPrice"] = Math.Round(Shove._Convert.StrToDouble(saleRow["SumActualPrice"].ToString(), 0.0), 2, MidpointRounding.AwayFromZero);
                //统计
                if (!string.IsNullOrEmpty(saleRow["Id"].ToString()))
                {
                    //获取某产品分类当天的销售数量
                    string start = time.ToString("yyyy-MM-ddT00:00:00");
                    // The window runs from midnight of the row's day to midnight of the next day,
                    // and because it uses between, an order placed exactly at the next midnight is
                    // counted too.
                    DateTime nextDay = time.AddDays(1.0);
                    string end = nextDay.ToString("yyyy-MM-ddT00:00:00");
                    string _condition = "B.[DateTime] between '" + start + "' and '" + end + "'";


                    // Counts order-detail rows, not quantities, for orders with Status above 1 in
                    // the day window. A product qualifies when its type is this category or a type
                    // whose ParentIDList contains ",id,", which also covers descendant categories.
                    DataTable daySales = base.Factory.Open("(\r\n" +
                            "SELECT A.Quantity as Quantity FROM F8_OrderDetails AS A \r\n" +
                            "INNER JOIN F8_Orders AS B ON B.Id=A.OrderId\r\n" +
                        "LEFT JOIN T_Products as C on A.ProductId=C.Id\r\n" +
                        "LEFT JOIN T_ProductExtends as D on c.Id=D.MasterId\r\n" +
                        "LEFT JOIN T_ProductTypes as E on D.TypeId=E.Id\r\n" +
                            "where B.[Status]>1 and " + _condition + " and ProductId in (select Id from T_Products where TypeId in (select Id from T_ProductTypes where Id=" + saleRow["ProductTypeId"].ToString() + " OR ParentIDList like '%," + saleRow["ProductTypeId"].ToString() + ",%'))) as x"

                        , new FieldCollect(new string[] { "count(Quantity) as [RowCount]" }), "", "", 0, 0);
                    //获取某类产品当天的销售记录条数
                    if ((daySales != null) && (daySales.Rows.Count != 0))
                    {
                        // SumProductsNum stays empty for a category with no result row.
                        saleRow["SumProductsNum"] = daySales.Rows[0]["RowCount"].ToString();
                    }

                }

            }
            base.CloseFactory(false);
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Returns one row with six product counts for a dashboard, or null on failure; every count
        /// starts at 0 and is overwritten only when its query returns a row.
        /// </summary>
        public DataTable ReportCountByStatus(out string erMsg)
        {
            erMsg = string.Empty;
            DataTable table = new DataTable();
            table.Columns.Add("ProductSum", typeof(int));
            table.Columns.Add("InventoryWarningSum", typeof(int));
            table.Columns.Add("MonthRecommendSum", typeof(int));
            table.Columns.Add("ProductPromotion", typeof(int));
            table.Columns.Add("ProductHotSell", typeof(int));
            table.Columns.Add("ProductNew", typeof(int));
            table.AcceptChanges();
            DataRow row = table.NewRow();
            row["ProductSum"] = 0;
            row["InventoryWarningSum"] = 0;
            row["MonthRecommendSum"] = 0;
            row["ProductPromotion"] = 0;
            row["ProductHotSell"] = 0;
            row["ProductNew"] = 0;
            if (!base.OpenFactory(false))
            {
                return null;
            }
            DataTable table2 = null;
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Total count over all products, with no isShow filter, unlike the counts that
                // follow.
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["ProductSum"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
                
                EBOption option = new EBOption();
                // The inventory warning threshold is read from an option value, and a missing or
                // non-numeric value gives 0.
                int num = Shove._Convert.StrToInt(option.GetEBOptionValueById(11165L, out erMsg), 0);

                // A shown product is counted as low on stock when its Quantity is at or below the
                // threshold, or when Quantity is null.
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "isShow=1 and (Quantity<=" + num + " or Quantity is null)", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["InventoryWarningSum"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
                // Each remaining count covers shown products with one flag set: isRecommend,
                // isLowerPrices, isHot or isNew, in that order.
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "isShow=1 and isRecommend=1", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["MonthRecommendSum"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "isShow=1 and isLowerPrices=1", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["ProductPromotion"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "isShow=1 and isHot=1", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["ProductHotSell"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
                table2 = base.Factory.Open("T_Products", new FieldCollect(new string[] { "count(*) as SumNumber" }), "isShow=1 and isNew=1", "", 0, 0);
                if ((table2 != null) && (table2.Rows.Count > 0))
                {
                    row["ProductNew"] = Shove._Convert.StrToInt(table2.Rows[0]["SumNumber"].ToString(), 0);
                }
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                erMsg = exception.ToString();
                SitePublicFunction.RecordError(exception);
                return null;
            }
            base.CloseFactory(false);
            // The row is added to the table only after every query has succeeded.
            table.Rows.Add(row);
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Returns the top pageSize products for a ranking type, reading CacheData first unless a
        /// refresh has been requested.
        /// </summary>
        public List<Product> GetPopularityRanking(int type, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable table = null;
            List<Product> list = null;
            if (!_RefreshPopularityRanking)
            {
                // Cache key format: type 1 with pageSize 10 gives
                // "ProductCollection.GetPopularityRanking_1_10".
                list = CacheData.Get<List<Product>>("ProductCollection.GetPopularityRanking_" + type + "_" + pageSize);
            }
            if (list == null)
            {
                list = new List<Product>();
            }
            else
            {
                return list;
            }
            if (!base.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            try
            {
                // Only type 1 fills the list, with products whose SaleCount is not null ordered by
                // SaleCount descending; any other type yields an empty list.
                if (type == 1)
                {
                    list = Create().ChildrensByObject(" SaleCount is not null", "SaleCount desc", 0, pageSize, out erMsg);
                }
                else
                {
                }
            }
            catch (Exception exception)
            {
                base.CloseFactory(true);
                erMsg = exception.Message;
                SitePublicFunction.RecordError(exception);
                return null;
            }
            base.CloseFactory(false);
            // The list is cached even when it is empty, so a later call with the same type and
            // page size returns that cached list.
            CacheData.Set("ProductCollection.GetPopularityRanking_" + type + "_" + pageSize, list);
            if (table == null)
            {
                return list;
            }
            return list;
        }
        /// <summary>
        /// Static flag shared by every instance. Once RefreshPopularityRanking sets it, every later
        /// call skips the cache read and queries again; nothing in this class sets it back to
        /// false.
        /// </summary>
        private static bool _RefreshPopularityRanking = false;
        /// <summary>
        /// 刷新人气排行
        /// </summary>
        /// <param name="type"></param>
        public static void RefreshPopularityRanking(int type)
        {
            _RefreshPopularityRanking = true;
        }

        /// <summary>
        /// 获取猜您喜欢产品分类
        /// </summary>
        /// <param name="type"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public DataTable GetGuessLikeProducts(int type, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            return null;
        }


        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>记录条数</returns>
        public int BCount(string condition)
        {
            return Count(condition);
        }
        /// <summary>
        /// 多条件过滤
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="proPropertyIds"></param>
        /// <param name="salePropertyIds"></param>
        /// <param name="productCondition">搜索条件</param>
        /// <param name="productOrder"></param>
        /// <param name="isSingleProductProperty"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="count"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public List<Product> MuiltFilter(long typeId, string proPropertyIds, string salePropertyIds, string productCondition, string productOrder, bool isSingleProductProperty, int beginIndex, int pageSize, out int count, out string erMsg)
        {
            // Builds the filter in slots. filterParts holds the search-property filter in slot 0,
            // the sale-property filter in slot 1 (only when there are no search ids) and the
            // caller condition in slot 2. saleFilterParts holds the sale-property join filter and
            // the condition for the second half of the intersect query.
            erMsg = string.Empty;
            count = 0;
            string[] filterParts = new string[3];
            string[] saleFilterParts = new string[3];
            List<Product> list = new List<Product>();
            // Both id lists are comma-separated, and empty entries are dropped, so ",5,,9," is
            // read as 5 and 9.
            string[] searchValueIds = proPropertyIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string[] saleValueIds = salePropertyIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (searchValueIds.Length > 0)
            {
                StringBuilder searchFilter = new StringBuilder();
                foreach (string searchValueId in searchValueIds)
                {
                    if (searchFilter.Length > 0)
                    {
                        searchFilter.Append(" and ");
                    }
                    // Each search value adds its own subquery joined by "and", so a product must
                    // carry every chosen value; "5,9" gives two MasterId in (...) clauses, and a
                    // non-numeric id becomes -1.
                    searchFilter.Append("MasterId in (select ProductId from T_SearchPropertys where PropertyValueId=").Append(Shove._Convert.StrToLong(searchValueId, -1L)).Append(")");
                }
                filterParts[0] = searchFilter.ToString();
            }
            if (saleValueIds.Length > 0)
            {
                StringBuilder saleFilter = new StringBuilder();
                StringBuilder saleJoinFilter = new StringBuilder();
                // When search ids are present, the sale filter goes only into the join filter and
                // is applied through the inner join below, not through the plain where clause.
                if (searchValueIds.Length <= 0)
                {
                    saleFilter.Append("MasterId in (select MasterId from T_Propertys where ");
                }
                saleJoinFilter.Append("MasterId in (select MasterId from T_Propertys where ");
                ProductType type = ProductType.Create(typeId);
                // The category's sale property key ids decide which slot each chosen value belongs
                // to; when the category has none, a single "-10" entry is used.
                string[] saleKeyIds = string.IsNullOrEmpty(type.SalePropertyIDS) ? new string[] { "-10" } : type.SalePropertyIDS.Split(new char[] { ',' });
                string firstKeyValueId = string.Empty;
                string secondKeyValueId = string.Empty;
                long firstPickedId = Shove._Convert.StrToLong(saleValueIds[0], -1L);
                // With only one chosen sale value, -10 is used as the second id.
                long secondPickedId = (saleValueIds.Length == 1) ? -10L : Shove._Convert.StrToLong(saleValueIds[1], -1L);
                // Each chosen value is placed by its key rather than by the order it was picked
                // in. For example, with keys "3,4" and picks "41,32", where 32 is a child of key 3
                // and 41 is a child of key 4, first becomes 32 and second becomes 41.
                foreach (ProductPropertyKey key in type.SalePropertys)
                {
                    if (key.ID == Shove._Convert.StrToLong(saleKeyIds[0], 0L))
                    {
                        foreach (ProductPropertyKey child in key.Childrens)
                        {
                            if (child.ID == firstPickedId)
                            {
                                firstKeyValueId = firstPickedId.ToString();
                                break;
                            }
                            if (child.ID == secondPickedId)
                            {
                                firstKeyValueId = secondPickedId.ToString();
                                break;
                            }
                        }
                    }
                    else if (key.ID == Shove._Convert.StrToLong(saleKeyIds[1], 0L))
                    {
                        foreach (ProductPropertyKey child in key.Childrens)
                        {
                            if (child.ID == firstPickedId)
                            {
                                secondKeyValueId = firstPickedId.ToString();
                                break;
                            }
                            if (child.ID == secondPickedId)
                            {
                                secondKeyValueId = secondPickedId.ToString();
                                break;
                            }
                        }
                    }
                }
                // The first value closes the opening subquery with its PropertyId.
                if (!string.IsNullOrEmpty(firstKeyValueId))
                {
                    if (searchValueIds.Length <= 0)
                    {
                        saleFilter.Append("PropertyId=").Append(firstKeyValueId).Append(")");
                    }
                    saleJoinFilter.Append("PropertyId=").Append(firstKeyValueId).Append(")");
                }
                // When both values are found, the second adds a separate subquery so that a
                // product must have both; when only the second is found, it closes the opening
                // subquery instead.
                if (!string.IsNullOrEmpty(secondKeyValueId))
                {
                    if (!string.IsNullOrEmpty(firstKeyValueId))
                    {
                        if (searchValueIds.Length <= 0)
                        {
                            saleFilter.Append(" and MasterId in (select MasterId from T_Propertys where PropertyId=").Append(secondKeyValueId).Append(")");
                        }
                        saleJoinFilter.Append(" and MasterId in (select MasterId from T_Propertys where PropertyId=").Append(secondKeyValueId).Append(")");
                    }
                    else
                    {
                        if (searchValueIds.Length <= 0)
                        {
                            saleFilter.Append("PropertyId=").Append(secondKeyValueId).Append(")");
                        }
                        saleJoinFilter.Append("PropertyId=").Append(secondKeyValueId).Append(")");
                    }
                }
                if (searchValueIds.Length <= 0)
                {
                    filterParts[1] = saleFilter.ToString();
                }
                saleFilterParts[1] = saleJoinFilter.ToString();
            }
            if (!string.IsNullOrEmpty(productCondition))
            {
                StringBuilder productFilter = new StringBuilder();
                StringBuilder saleProductFilter = new StringBuilder();
                // A condition containing " or " or " OR " is wrapped in parentheses so that
                // joining it with "and" cannot change how it groups.
                if (productCondition.Contains(" or ") || productCondition.Contains(" OR "))
                {
                    productFilter.Append("(").Append(productCondition).Append(")");
                    saleProductFilter.Append("(").Append(productCondition).Append(")");
                }
                else
                {
                    productFilter.Append(productCondition);
                    saleProductFilter.Append(productCondition);
                }
                filterParts[2] = productFilter.ToString();
                saleFilterParts[2] = saleProductFilter.ToString();
            }
            // Filled slots are joined with " and ", and empty slots are skipped.
            StringBuilder whereFilter = new StringBuilder();
            foreach (string part in filterParts)
            {
                if (!string.IsNullOrEmpty(part))
                {
                    if (whereFilter.Length > 0)
                    {
                        whereFilter.Append(" and ");
                    }
                    whereFilter.Append(part);
                }
            }
            StringBuilder saleWhereFilter = new StringBuilder();
            // The sale where clause is only needed when both search and sale ids are present,
            // which is when the intersect query is used.
            if ((searchValueIds.Length > 0) && (saleValueIds.Length > 0))
            {
                foreach (string salePart in saleFilterParts)
                {
                    if (!string.IsNullOrEmpty(salePart))
                    {
                        if (saleWhereFilter.Length > 0)
                        {
                            saleWhereFilter.Append(" and ");
                        }
                        saleWhereFilter.Append(salePart);
                    }
                }
            }
                DataTable table = null;
                string commandText = string.Empty;
                string deviceCommandText = string.Empty;
                if (!base.OpenFactory(false))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(1);
                    return new List<Product>();
                }
                // Count query. With both kinds of filter it intersects two MasterId sets through
                // an inner join; otherwise group by MasterId gives one row per master. In both
                // cases count becomes the number of rows returned, that is, the number of matching
                // masters.
                if ((searchValueIds.Length > 0) && (saleValueIds.Length > 0))
                {
                commandText = "select pro1.MasterId from (select MasterId from T_Products where " + whereFilter.ToString() + " ) pro1 inner join (select MasterId from T_Products where " + saleWhereFilter.ToString() + " group by MasterId) pro2 on pro1.MasterId = pro2.MasterId";
                }
                else
                {
                commandText = "select count(1) from T_Products where " + whereFilter.ToString() + " group by MasterId";
                }
                // Table names are switched to the views for the current visiting device, for
                // example T_Products becomes VT_Products_ followed by the device value;
                // T_Propertys and T_SearchPropertys are left as they are.
                deviceCommandText = commandText.Replace("T_Products", "VT_Products_" + CachePage.CurrentVisitDevice).Replace("T_ProductTypes", "VT_ProductTypes_" + CachePage.CurrentVisitDevice);

                table = base.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(deviceCommandText));
                count = table.Rows.Count;
                // No matching master ends the call with an empty list and count 0, before any page
                // query runs.
                if (count <= 0)
                {
                    base.CloseFactory(false);
                    return new List<Product>();
                }
                try
                {
                    // Paging uses "limit offset,size" with offset (beginIndex - 1) * pageSize, so
                    // beginIndex is a 1-based page number; beginIndex 3 with pageSize 20 gives
                    // "limit 40,20". In the intersect form, the order is applied inside the pro2
                    // subquery.
                    if ((searchValueIds.Length > 0) && (saleValueIds.Length > 0))
                    {
                    if (string.IsNullOrEmpty(productOrder))
                    {
                    commandText = "select pro2.MasterId as Mid  from (select MasterId from T_Products where " + whereFilter.ToString() + " ) pro1 INNER JOIN (select MasterId from T_Products where " + saleWhereFilter.ToString() + " group by MasterId) pro2 on pro1.MasterId = pro2.MasterId limit " + ((beginIndex - 1) * pageSize) + "," + pageSize;
                    }
                    else
                    {
                    commandText = "select pro2.MasterId as Mid  from (select MasterId from T_Products where " + whereFilter.ToString() + " ) pro1 INNER JOIN (select MasterId from T_Products where " + saleWhereFilter.ToString() + " group by MasterId order by " + productOrder + ") pro2 on pro1.MasterId = pro2.MasterId limit " + ((beginIndex - 1) * pageSize) + "," + pageSize;
                    }
                    }
                    else if (string.IsNullOrEmpty(productOrder))
                    {
                    commandText = "select MasterId from T_Products where " + whereFilter.ToString() + " group by MasterId limit " + ((beginIndex - 1) * pageSize) + "," + pageSize;
                    }
                    else
                    {
                    commandText = "select MasterId from T_Products where " + whereFilter.ToString() + " group by MasterId order by " + productOrder + " limit " + ((beginIndex - 1) * pageSize) + "," + pageSize;
                    }

                    deviceCommandText = commandText.Replace("T_Products", "VT_Products_" + CachePage.CurrentVisitDevice).Replace("T_ProductTypes", "VT_ProductTypes_" + CachePage.CurrentVisitDevice);

                    table = base.Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(deviceCommandText));
                }
                catch (Exception exception)
                {
                    base.CloseFactory(true);
                    erMsg = exception.Message;
                    SitePublicFunction.RecordError(exception);
                    return new List<Product>();
                }
                base.CloseFactory(false);

                // An empty page resets count to 0 even though the count query found matches.
                if ((table == null) || (table.Rows.Count == 0))
                {
                    if (table != null) table.Dispose();
                    count = 0;
                    return new List<Product>();
                }
                StringBuilder builder = new StringBuilder();
                // The intersect query names its column Mid, while the grouped query returns
                // MasterId.
                if ((searchValueIds.Length > 0) && (saleValueIds.Length > 0))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        builder.Append(",").Append(row["Mid"].ToString());
                    }
                }
                else
                {
                    foreach (DataRow row in table.Rows)
                    {
                        builder.Append(",").Append(row["MasterId"].ToString());
                    }
                }
                table.Dispose();
                // Master ids are turned into products through each master's SPId, which Add sets
                // to the product row. Ids 7 and 9 give "Id in (select SPId from T_ProductMaster
                // where Id in (7,9))". Paging is already applied, so 0 and 0 are passed and
                // productOrder is reused.
                return this.ChildrensByObject("Id in (select SPId from T_ProductMaster where Id in (" + builder.ToString().TrimStart(new char[] { ',' }) + "))", productOrder, 0, 0, out erMsg);
            
        }

    }
}
