/*
 * Loads one product row into an object, works out what the current user pays for it, and builds
 * JavaScript-style object text for pages. Rows come in through the constructors, which read the
 * QueryFields columns and pass them to Init. The comment average, favourite count, product type
 * and SKU property text are loaded on first read and then kept in fields. GetGeneralPriceByUser
 * starts every price from MemberPrice for signed-in users and guests alike, asks GetDiscount for
 * quantity rules and may fall back to user-group rules, and a running special-price window
 * overrides the result with Price. Text priced for a group is cached under the key from
 * PriceUserKey, and Update writes the fields back in a fixed column order before clearing the
 * related caches and refreshing the popularity ranking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品类
    /// </summary>
    public class Product : SolteVex.Site.Business.Navigate.Base.DataContent, System.IDisposable
    {
        /// <summary>
        /// TableID
        /// </summary>
        public static long TableID = 17;

        /// <summary>
        /// QueryFields
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "MasterId", "AliaName", "Name", "Price", "Valume", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", "ProductCode", "RelatedImages", "Integral", "SwapIntegral", "CouponMoney", "DiscountTypeId", "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "MaxIntegralToMoney", "SaleCount", "CommentCount", "MonthRecommend", "WaterMarkConfig" };

        #region *** 对象属性 ***
        /// <summary>
        /// 别名
        /// </summary>
        public string AliaName { get; set; }

        /// <summary>
        /// 商品简称（母商品名称）
        /// </summary>
        public string ShortName
        {
            get
            {
                // Nothing is kept between reads: each read calls ProductMaster.Create with the
                // current MasterId and returns that master's MasterName.
                return ProductMaster.Create(MasterId).MasterName;
            }

        }

        /// <summary>
        /// 商品母ID
        /// </summary>
        public long MasterId { get; set; }

        /// <summary>
        /// 大图URL
        /// </summary>
        public string BigImageUrl
        {
            get
            {
                // Stored among the extended properties rather than as a QueryFields column, so it
                // is not among the columns that Update names; the setter hands it to
                // SetExtendProperty.
                return GetExtendPropertyToString("BigImageUrl");
            }
            set
            {
                SetExtendProperty("BigImageUrl", value);
            }
        }

        /// <summary>
        /// 积分
        /// </summary>
        public int Integral { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsShow
        {
            get
            {
                // The extended property's text is parsed with false as the fallback; Current()
                // turns away products for which this reads false.
                return Shove._Convert.StrToBool(GetExtendProperty("IsShow").ToString(), false);
            }
            set
            {
                SetExtendProperty("IsShow", value);
            }
        }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 市场价格
        /// </summary>
        public double MarketPrice { get; set; }

        /// <summary>
        /// 会员优惠价格
        /// </summary>
        public double MemberPrice { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// 关联图片
        /// </summary>
        public string RelatedImages { get; set; }

        /// <summary>
        /// 小图URL
        /// </summary>
        public string SmallImageUrl
        {
            get
            {
                // Uses the same extended-property storage as BigImageUrl; ToJSONString and
                // GetFavoritesByCurrentPro pass it through JavaScriptStringEncode.
                return GetExtendPropertyToString("SmallImageUrl");
            }
            set
            {
                SetExtendProperty("SmallImageUrl", value);
            }
        }

        /// <summary>
        /// 积分兑换
        /// </summary>
        public int SwapIntegral { get; set; }

        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 体积
        /// </summary>
        public double Valume { get; set; }
        /// <summary>
        /// 折扣类型
        /// </summary>
        public long DiscountTypeId { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// 优惠券数
        /// </summary>
        public double CouponMoney { get; set; }

        /// <summary>
        /// 是否特价
        /// </summary>
        public bool IsLowerPrices { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime LowerPricesStartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime LowerPricesEndTime { get; set; }

        /// <summary>
        /// 可用积分兑换金额上限
        /// </summary>
        public int MaxIntegralToMoney { get; set; }


        /// <summary>
        /// 月推荐
        /// </summary>
        public bool MonthRecommend { get; set; }

        /// <summary>
        /// 已出售数，上架后+1
        /// </summary>
        public int SaleCount { get; set; }

        /// <summary>
        /// 水印设置信息
        /// </summary>
        public string WaterMarkConfig { get; set; }

        private int _CommentCount = -1;//已评论的数量
        /// <summary>
        /// 评论人数
        /// </summary>
        public int CommentCount
        {
            get
            {
                // Holds -1 until Init fills it from the CommentCount column; unlike CommentLevel,
                // this getter never queries.
                return _CommentCount;
            }
            set
            {
                _CommentCount = value;
            }
        }

        private double _CommentLevel = -1; //平均分
        /// <summary>
        /// 平均评价的得分
        /// </summary>
        public double CommentLevel
        {
            get
            {
                // -1 marks the average as not yet loaded; once a query succeeds, later reads
                // return the stored average from here.
                if (_CommentLevel != -1)
                    return _CommentLevel;
                else
                {
                    // When the connection does not open, the read gives 0 and leaves the field at
                    // -1, so the next read tries again.
                    if (!OpenFactory(false))
                    {
                        return 0;
                    }
                    // Averages CommentStar over shown, audited rows of this product whose ParentId
                    // is -1; rows with any other ParentId are not counted.
                    string commentLevelSql = "select avg(CommentStar) from T_ProductComments where IsShow = 1 and Status=" + (int)SitePublicEnum.CommentStatus.已审核 + " and ParentId=-1 and ProductID=" + ID; //已经审核
                    object commentLeveloObj = null;
                    try
                    {
                        // The text runs after passing through ConvertSqlForDbs; a failure is
                        // recorded and returns 0, leaving the field at -1 for a retry.
                        commentLeveloObj = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(commentLevelSql));
                    }
                    catch (Exception exception)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(exception);
                        return 0;
                    }
                    CloseFactory(false);
                    // A null scalar stores 0, and any other value is parsed with 0 as the
                    // fallback; once stored, later reads skip the query.
                    if (commentLeveloObj == null)
                    {
                        _CommentLevel = 0;
                    }
                    else
                    {
                        _CommentLevel = Shove._Convert.StrToDouble(commentLeveloObj.ToString(), 0); //平均分
                    }
                    // Rounds half away from zero to one decimal for this read, e.g. an average of
                    // 4.25 gives 4.3 and 4.24 gives 4.2.
                    return Math.Round(_CommentLevel, 1, MidpointRounding.AwayFromZero);
                }
            }
        }

        private int _FavoriteCount = -1;  //收藏数
        /// <summary>
        /// 收藏数
        /// </summary>
        public int FavoriteCount
        {
            get
            {
                // -1 marks the count as not yet loaded. The first read counts this product's
                // favourites and keeps the result.
                if (_FavoriteCount < 0)
                {
                    FavoriteCollection favorites = FavoriteCollection.Create();
                    // Counts through FavoriteCollection with a filter such as ProductId=42 for
                    // product 42.
                    _FavoriteCount = favorites.Count("ProductId=" + ID);
                }
                return _FavoriteCount;
            }
        }

        /// <summary>
        /// 是否有属性
        /// </summary>
        public bool ProductProperty { get; set; }

        /// <summary>
        /// 是否可编辑属性
        /// </summary>
        public bool EditProperty { get; set; }

        /// <summary>
        /// 虚拟币
        /// </summary>
        public double PrepaidAmount { get; set; }
        #endregion

        #region *** 引用对象属性 ***

        /// <summary>
        /// 获取商品父类ID
        /// </summary>
        public ProductType Type
        {
            get
            {
                // The type is loaded from TypeId on first read and kept; ClearCache and Dispose
                // drop it, so the next read reloads it, which matters once TypeId has changed.
                if (m_ProductType == null)
                {
                    m_ProductType = ProductType.Create(TypeId);
                }
                return m_ProductType;
            }
        }

        /// <summary>
        /// 获取商品母体对象
        /// </summary>
        public ProductMaster Master
        {
            get
            {
                // Like ShortName, this builds the master afresh on each read instead of keeping
                // it.
                return ProductMaster.Create(MasterId);
            }
        }

        /// <summary>
        /// Backing field for Type; null means not loaded yet.
        /// </summary>
        ProductType m_ProductType;

        /// <summary>
        /// 商品SKU属性(拼接)
        /// </summary>
        public string SalesProperty
        {
            get
            {
                // An unloaded product (ID below 1) yields a JavaScript empty string literal, two
                // quote characters, so it still embeds as a value inside ToJSONString.
                if (ID < 1)
                {
                    return "\"\"";
                }
                // The cached text is reused only when its group key matches the current user's;
                // text built for "group3" is rebuilt when a guest reads it, since the guest key is
                // "guest".
                string userKey = PriceUserKey();
                if (!string.IsNullOrEmpty(_SalesProperty) && _SalesPropertyUserKey == userKey)
                {
                    return _SalesProperty;
                }
                // This failure returns before the placeholder and key are stored below, so an
                // older cached value stays as it was.
                if (!OpenFactory(false))
                {
                    return "\"\"";
                }

                DataTable table = null;
                string sql = string.Empty;
                string errMsg = string.Empty;
                // From here on, every early return leaves this placeholder cached. Because it is
                // non-empty, later reads return it without querying again until the setter clears
                // it or the pricing group changes.
                _SalesProperty = "\"\"";
                _SalesPropertyUserKey = userKey;
                // Product columns read from the joined row b; the loop turns them into a list such
                // as b.[Unit],b.[RelatedImages],… and the trailing comma is trimmed.
                string[] productFields = new string[] { "Unit", "RelatedImages", "Price", "MemberPrice", "MarketPrice", "ProductCode", "AliaName", "Integral", "SwapIntegral", "CouponMoney", "IsLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "Quantity" };
                System.Text.StringBuilder values = new System.Text.StringBuilder();
                foreach (string field in productFields)
                {
                    values.Append("b.[").Append(field).Append("],");
                }
                sql = values.ToString().TrimEnd(',');

                //查询二级级属性 --父级属性
                //查询三级属性
                int tempId; DataRow[] datasub;
                // The two sets hold price outputs for the two row shapes; each is reset before
                // every row so nothing carries over from the row before.
                double discount, groupPrice, buyPrice, discountPrice; double discount2, groupPrice2, buyPrice2, discountPrice2;
                {
                    System.Text.StringBuilder _sql = new System.Text.StringBuilder();
                    // Selects every property row of the master this product belongs to, joined to
                    // the product each row points at; the left join keeps rows with no product,
                    // whose b columns come back empty.
                    _sql.Append(
                        @"select 
                                            a.Id,
	                                        a.[Name],
                                            a.PropertyId,
	                                        a.ParentId,
	                                        a.PropertyLabel,
                                            a.ParentPropertyId,
                                            a.PropertyImage,
                                            a.ProductId,")
                                            .Append(sql)
                                            .Append(
                                            @"
                                            from T_Propertys as a
                                            left join T_Products as b on a.ProductId=b.Id
                                            where a.MasterId in (select MasterId from T_Products where Id=")
                                            .Append(ID.ToString())
                                            .Append(")");
                    {
                        try
                        {
                            // On failure the error is recorded and the placeholder stored above
                            // stays cached for this group.
                            table = Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(_sql.ToString()));
                        }
                        catch (Exception exception)
                        {
                            CloseFactory(true);
                            SitePublicFunction.RecordError(exception);
                            return "\"\"";
                        }
                        // The connection is closed before the rows are walked, since the sibling
                        // Product constructors below open connections of their own.
                        CloseFactory(false);
                        _sql = null;

                        // An empty result also leaves the placeholder cached for this group.
                        if (table == null || table.Rows.Count < 1)
                        {
                            return "\"\"";
                        }

                        // Output shape is {"Pro":[ … ],"Cur":"…"}; keys inside each entry are
                        // written without quotes.
                        values = new System.Text.StringBuilder("{\"Pro\":[");

                        // Ends up naming the property path to this product:
                        // "levelOneId,levelTwoId" for a nested row, or the top-level Id alone;
                        // stays empty when no row points at this ID.
                        string openPro = string.Empty;
                        // Top-level properties are the rows with ParentId -1; all other rows hang
                        // under them by ParentId.
                        DataRow[] levelOneProperys = table.Select("ParentId=-1");
                        foreach (DataRow levelOne in levelOneProperys)
                        {
                            values.Append("{");
                            values.Append("Id:" + levelOne["Id"] + ",");
                            values.Append("PropertyLabel:\"" + levelOne["PropertyLabel"] + "\",");
                            values.Append("Name:\"" + levelOne["Name"] + "\",");
                            values.Append("PropertyImage:\"" + levelOne["PropertyImage"] + "\",");
                            // A top-level row whose ProductId is below 1, including an empty one
                            // that parses to -1, is a grouping with children; otherwise the row
                            // itself is a SKU and is written flat with Sub:null.
                            tempId = Shove._Convert.StrToInt(levelOne["ProductId"].ToString(), -1);
                            if (tempId < 1)
                            {
                                values.Append("Sub:[");
                                // Children are the rows whose ParentId equals the parent's Id,
                                // e.g. parent Id 5 picks rows with ParentId=5; with none, the
                                // output is Sub:[].
                                datasub = table.Select("ParentId=" + levelOne["Id"]);
                                foreach (DataRow levelTwo in datasub)
                                {
                                    values.Append("{");

                                    foreach (DataColumn col in table.Columns)
                                    {
                                        // Each child writes every column of the row as a quoted
                                        // string, joined product columns included, so those prices
                                        // arrive as text while the computed prices below are bare
                                        // numbers.
                                        values.Append(col.ColumnName + ":\"" + levelTwo[col] + "\",");
                                    }
                                    discount = 0;
                                    groupPrice = 1;
                                    buyPrice = 0;
                                    discountPrice = 0;
                                    // Compared as text; the matching child is this product, so it
                                    // is priced from this instance, and parent 5 with child 9
                                    // gives Cur "5,9".
                                    if (levelTwo["ProductId"].ToString() == this.ID.ToString())
                                    {
                                        openPro = levelOne["Id"].ToString() + "," + levelTwo["Id"].ToString();
                                        // The out arguments arrive in the order price, discount,
                                        // discountPrice, so the local named discount receives the
                                        // member price and groupPrice receives the discount
                                        // factor.
                                        buyPrice = GetGeneralPriceByUser(User.Current(), 1, out discount, out groupPrice, out discountPrice, out errMsg);
                                    }
                                    else
                                    {
                                        // Every other SKU is loaded with its own query before
                                        // pricing, so the work grows with the number of sibling
                                        // rows.
                                        buyPrice = new Product(Shove._Convert.StrToLong(levelTwo["ProductId"].ToString(), -1)).GetGeneralPriceByUser(User.Current(), 1, out discount, out groupPrice, out discountPrice, out errMsg);
                                    }
                                    // With the locals as filled above, Discount carries the factor
                                    // and GroupPrice the member price, matching the keys
                                    // ToJSONString writes.
                                    values.Append("Discount:" + groupPrice + ",");
                                    values.Append("BuyPrice:" + buyPrice + ",");
                                    values.Append("GroupPrice:" + discount + ",");
                                    values.Append("DiscountPrice:" + discountPrice);

                                    values.Append("},");
                                }
                                // Drops the comma after the last child; with no children nothing
                                // is trimmed, because the text ends in '['.
                                values = new StringBuilder(values.ToString().TrimEnd(','));
                                values.Append("]");
                            }
                            else
                            {
                                // A SKU at the top level repeats its columns except id, name,
                                // propertyimage and propertylabel, compared case-insensitively,
                                // since those four were already written above.
                                values.Append("Sub:null,");
                                foreach (DataColumn col in table.Columns)
                                {
                                    if (col.ColumnName.ToLower() != "id" && col.ColumnName.ToLower() != "name" && col.ColumnName.ToLower() != "propertyimage" && col.ColumnName.ToLower() != "propertylabel")
                                    {
                                        values.Append(col.ColumnName + ":\"" + levelOne[col] + "\",");
                                    }
                                }
                                discount2 = 0;
                                groupPrice2 = 1;
                                buyPrice2 = 0;
                                discountPrice2 = 0;
                                if (levelOne["ProductId"].ToString() == this.ID.ToString())
                                {
                                    // In this shape Cur holds only the top-level Id.
                                    openPro = levelOne["Id"].ToString();
                                    buyPrice2 = GetGeneralPriceByUser(User.Current(), 1, out discount2, out groupPrice2, out discountPrice2, out errMsg);
                                }
                                else
                                {
                                    buyPrice2 = new Product(Shove._Convert.StrToLong(levelOne["ProductId"].ToString(), -1)).GetGeneralPriceByUser(User.Current(), 1, out discount2, out groupPrice2, out discountPrice2, out errMsg);
                                }
                                values.Append("Discount:" + groupPrice2 + ",");
                                values.Append("BuyPrice:" + buyPrice2 + ",");
                                values.Append("GroupPrice:" + discount2 + ",");
                                values.Append("DiscountPrice:" + discountPrice2);
                            }
                            values.Append("},");
                        }
                        // Removes the comma left by the last top-level entry; with no ParentId -1
                        // rows the result is {"Pro":[],"Cur":""}.
                        values = new StringBuilder(values.ToString().TrimEnd(','));
                        values.Append("]");
                        values.Append(",\"Cur\":\"");
                        values.Append(openPro);
                        values.Append("\"}");
                        table.Dispose();
                        // The cached string carries prices worked out for the pricing group of the
                        // user current when it was built, and is rebuilt for another group.
                        _SalesProperty = values.ToString();
                        values = null;
                        return _SalesProperty;
                    }
                }
            }
            set
            {
                // Assigning any value only clears the cached text so the next read rebuilds it;
                // the assigned value itself is discarded.
                _SalesProperty = null;

            }
        }

        string _SalesProperty;
        /// <summary>
        /// Pricing-group key that the cached _SalesProperty was built for, taken from PriceUserKey.
        /// </summary>
        string _SalesPropertyUserKey;
        /// <summary>
        /// Backing field for Discount; Dispose drops it.
        /// </summary>
        ProductDiscountCollection m_ProductDiscountCollection;

        private static string PriceUserKey()
        {
            User user = User.Current();
            // Anonymous and unsaved users share "guest", and others share by group, e.g. GroupId 3
            // gives "group3", so prices are cached per group rather than per user.
            return (user == null || user.ID <= 0) ? "guest" : "group" + user.GroupId;
        }

        /// <summary>
        /// 搜索属性
        /// </summary>
        public List<ProductSearchProperty> SearchPropertys
        {
            get
            {
                // Loaded through CreateByMasterID on each read, so every product of one master
                // gets the same list.
                return ProductSearchProperty.CreateByMasterID(MasterId);
            }
            set
            {
                {
                    // Any assignment, even null, only evicts the cached list for this master so
                    // the next read reloads it.
                    CacheData.Remove("ProductSearchProperty.Master." + MasterId);
                }
            }
        }

        /// <summary>
        /// 获取当前商品折扣设定
        /// </summary>
        public ProductDiscountCollection Discount
        {
            get
            {
                // Returns null for an unloaded product; GetDiscount checks ID first, so it never
                // reaches this null.
                if (ID <= 0) return null;
                if (m_ProductDiscountCollection == null)
                {
                    // The collection is created without a filter; GetDiscount narrows each query
                    // with quantity, product and type conditions.
                    m_ProductDiscountCollection = ProductDiscountCollection.Create();
                }
                return m_ProductDiscountCollection;
            }
        }

        ProductPackageType m_ProductPackageType;
        /// <summary>
        /// 获取商品虚拟属性类型
        /// </summary>
        public ProductPackageType ProductPackage
        {
            get
            {
                if (ID <= 0) return null;
                if (m_ProductPackageType == null)
                {
                    // Built from ReleVirtualType on first read and kept.
                    m_ProductPackageType = ProductPackageType.Create(ReleVirtualType);
                }
                return m_ProductPackageType;
            }
        }


        ProductCommentCollection m_ProductCommentCollection;
        /// <summary>
        /// 获取商品评论
        /// </summary>
        public ProductCommentCollection Comment
        {
            get
            {
                if (ID <= 0) return null;
                if (m_ProductCommentCollection == null)
                {
                    // The collection is given this product itself and is kept until Dispose drops
                    // it.
                    m_ProductCommentCollection = ProductCommentCollection.Create(this);
                }
                return m_ProductCommentCollection;
            }
        }

        #endregion

        #region *** 构造函数 ***

        /// <summary>
        /// 构造函数
        /// </summary>
        protected Product()
            : this(-1)
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">在数据表中所罚对应的标识</param>
        protected Product(long id)
        {
            // Every constructor path sets the base class's TableID from the static value before
            // doing anything else.
            base.TableID = TableID;
            // A non-positive id, or a connection that does not open, leaves an empty object with
            // ID -1 and no fields loaded.
            if (id <= 0 || !OpenFactory(false))
            {
                ID = -1;
                return;
            }
            System.Data.DataTable table = null;
            try
            {
                // Reads the QueryFields columns of the single row whose Id matches.
                table = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
            }
            catch (System.Exception e)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(e);
                return;
            }
            CloseFactory(false);
            // A missing row returns without calling Init, so the properties keep their defaults.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }
            // Only the first row is used; the table is disposed after Init has copied its values.
            Init(table.Rows[0]);
            table.Dispose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">数据描述</param>
        protected Product(System.Data.DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 初始化当前对象信息
        /// </summary>
        /// <param name="rowInfo">数据描述:可以是任意实现DataRow接口的对象</param>
        protected override void Init(System.Data.DataRow rowInfo)
        {
            // A null row gives ID -1 and skips every field, the base ones included.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }
            // The base class reads its own columns first; the assignments below then cover the
            // product columns, each of which appears in QueryFields.
            base.Init(rowInfo);

            AliaName = rowInfo["AliaName"].ToString();
            Name = rowInfo["Name"].ToString();
            // Numeric columns are parsed from their text with 0 passed as the fallback.
            MasterId = Shove._Convert.StrToLong(rowInfo["MasterId"].ToString(), 0);
            Price = Shove._Convert.StrToDouble(rowInfo["Price"].ToString(), 0);
            MarketPrice = Shove._Convert.StrToDouble(rowInfo["MarketPrice"].ToString(), 0);
            MemberPrice = Shove._Convert.StrToDouble(rowInfo["MemberPrice"].ToString(), 0);
            Unit = rowInfo["Unit"].ToString();
            Valume = Shove._Convert.StrToDouble(rowInfo["Valume"].ToString(), 0);
            Quantity = Shove._Convert.StrToInt(rowInfo["Quantity"].ToString(), 0);
            Weight = Shove._Convert.StrToDouble(rowInfo["Weight"].ToString(), 0);
            ProductCode = rowInfo["ProductCode"].ToString();
            RelatedImages = rowInfo["RelatedImages"].ToString();
            Integral = Shove._Convert.StrToInt(rowInfo["Integral"].ToString(), 0);
            SwapIntegral = Shove._Convert.StrToInt(rowInfo["SwapIntegral"].ToString(), 0);
            CouponMoney = Shove._Convert.StrToDouble(rowInfo["CouponMoney"].ToString(), 0);
            DiscountTypeId = Shove._Convert.StrToLong(rowInfo["DiscountTypeId"].ToString(), 0);
            // The column is spelled isLowerPrices here and in QueryFields; false is the fallback
            // for this parse.
            IsLowerPrices = Shove._Convert.StrToBool(rowInfo["isLowerPrices"].ToString(), false);
            MonthRecommend = Shove._Convert.StrToBool(rowInfo["MonthRecommend"].ToString(), false);
            SaleCount = Shove._Convert.StrToInt(rowInfo["SaleCount"].ToString(), 0);
            // Written straight into the backing field, replacing its -1 start value.
            _CommentCount = Shove._Convert.StrToInt(rowInfo["CommentCount"].ToString(), 0);
            // The fallback for an unreadable date is the time of loading, formatted through
            // FormatDateTimeToString.
            LowerPricesStartTime = Shove._Convert.StrToDateTime(rowInfo["LowerPricesStartTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            LowerPricesEndTime = Shove._Convert.StrToDateTime(rowInfo["LowerPricesEndTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            MaxIntegralToMoney = Shove._Convert.StrToInt(rowInfo["MaxIntegralToMoney"].ToString(), 0);
            WaterMarkConfig = rowInfo["WaterMarkConfig"].ToString();
        }
        #endregion

        #region *** 静态方法 ***

        /// <summary>
        /// 创建商品实例
        /// </summary>
        public static Product Create()
        {
            // Returns an empty product with ID -1, because the parameterless constructor forwards
            // -1.
            return new Product();
        }

        /// <summary>
        /// 创建商品实例,并指定ID
        /// </summary>
        public static Product Create(long id)
        {
            // Products for an id are produced through ServiceFactoryCreator rather than by calling
            // the id constructor here; Current and GetFavoritesByCurrentPro go through this path.
            return ServiceFactoryCreator.Create<Product>(id, 120);
        }

        /// <summary>
        /// 创建商品实例,并指定数据行
        /// </summary>
        public static Product Create(System.Data.DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Product>(rowInfo, 120);
        }

        /// <summary>
        /// 根据标识创建对象集合
        /// </summary>
        /// <param name="ids">标识数组</param>
        /// <returns>Provider对象集合</returns>
        public static List<Product> Create(long[] ids)
        {
            // Loads several products at once from this TableID, using the same QueryFields columns
            // that Init reads.
            return ServiceFactoryCreator.Create<Product, Product>(TableID, ids, QueryFields);
        }
        #endregion

        ~Product()
        {
            // The finalizer and Dispose share _Dispose, which only drops the cached references.
            _Dispose();
        }
        /// <summary>
        /// 回收内存
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            // After an explicit Dispose the finalizer is suppressed, since nothing is left for it
            // to do.
            GC.SuppressFinalize(this);
        }
        void _Dispose()
        {
            // The flag turns repeated calls into no-ops; the product's own values stay readable
            // afterwards.
            if (isDispose) return;
            m_ProductType = null;
            m_ProductDiscountCollection = null;
            m_ProductCommentCollection = null;
            isDispose = true;
        }

        private bool isDispose = false;
        #region *** 公共操作 ***

        /// <summary>
        /// 根据用户获取商品最终价格
        /// </summary>
        /// <param name="user">User</param>
        /// <param name="quantity">数量</param>
        /// <param name="price">返回价格</param>
        /// <param name="discount">商品折扣</param>
        /// <param name="discountPrice">折扣价格</param>
        /// <param name="erMsg">出错时返回返回出错信息</param>
        /// <returns>针对当前用户的价格</returns>
        public double GetGeneralPriceByUser(User user, int quantity, out double price, out double discount, out double discountPrice, out string erMsg)
        {
            // Outputs are set first so every return path, the ID check included, leaves defined
            // values: discount 1, price 0, discountPrice 0.
            erMsg = string.Empty;
            discount = 1;
            price = 0;
            discountPrice = 0;
            if (ID <= 0)
            {
                return 0;
            }

            // A null or unsaved user takes the guest path, which skips the user-group rules.
            if (user == null || user.ID <= 0)
            {
                return GetGeneralPriceNoUser(quantity, out price, out discount, out discountPrice, out erMsg);
            }

            // For a loaded product the out price is the member price; the return value is what the
            // buyer pays.
            price = MemberPrice;
            // A positive CouponMoney wins over every other rule and over the special-price window,
            // e.g. MemberPrice 100 and CouponMoney 15 return 85.
            if (CouponMoney > 0)
            {
                discountPrice = price - CouponMoney;
                return discountPrice;
            }
            SitePublicEnum.DiscountType discountType = SitePublicEnum.DiscountType.折扣定价;
            // Quantity rules come first; a factor of exactly 1 means none matched and lets the
            // group rules below run.
            discount = GetDiscount(quantity, out discountType, out erMsg);
            if (discount != 1)
            {
                if (discountType == SitePublicEnum.DiscountType.折扣定价)
                {
                    // Percentage rules multiply and round half away from zero to cents, e.g. 100 ×
                    // 0.85 gives 85.00; fixed-price rules use the stored amount itself as the
                    // price.
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    discountPrice = discount;
                }
            }
            else
            {
                long userGroupId = user.GroupId;
                // Looks for a member-group discount set on this product's TypeId for the user's
                // GroupId; only the first match is used.
                string filter = "TypeId=" + TypeId + " and UserGroupId=" + userGroupId + " and DiscountWay=" + (int)SitePublicEnum.DiscountWay.会员组;
                List<UserGroupDiscount> groupDiscountList = Type.UserGroupDiscount.ChildrensByObject(filter, string.Empty, 0, 0, out erMsg);
                if (groupDiscountList != null && groupDiscountList.Count > 0)
                {
                    discount = groupDiscountList[0].Discount;  //折扣
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                else if (Option.GetBoolean(11032L))
                {
                    // With no type-level group rule and the site option read by Option.GetBoolean
                    // set, the user group's own Discount factor is applied the same way.
                    discount = user.UserGroup.Discount;
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    // Otherwise the group names the price column it pays, compared
                    // case-insensitively: "price" picks Price, "marketprice" picks MarketPrice,
                    // and empty or any other text picks MemberPrice; the out discount stays 1 on
                    // this path.
                    string priceField = user.UserGroup.PriceField;
                    if (string.IsNullOrEmpty(priceField))
                    {
                        discountPrice = MemberPrice;
                    }
                    else if (priceField.ToLower() == "price")
                    {
                        discountPrice = Price;
                    }
                    else if (priceField.ToLower() == "marketprice")
                    {
                        discountPrice = MarketPrice;
                    }
                    else
                    {
                        discountPrice = MemberPrice;
                    }
                }
            }
            // During an active special-price window, with start before end and now strictly
            // between them, the list Price is returned instead, while the out values keep the
            // discounted figures.
            if (IsLowerPrices && LowerPricesStartTime < LowerPricesEndTime && LowerPricesStartTime < DateTime.Now && LowerPricesEndTime > DateTime.Now)
            {
                return Price;
            }
            return discountPrice;
        }

        /// <summary>
        /// 根据用户获取商品最终价格
        /// </summary>
        /// <param name="quantity">数量</param>
        /// <param name="price">返回价格</param>
        /// <param name="discount">商品折扣</param>
        /// <param name="discountPrice">折扣价格</param>
        /// <param name="erMsg">出错时返回返回出错信息</param>
        /// <returns>针对当前用户的价格</returns>
        private double GetGeneralPriceNoUser(int quantity, out double price, out double discount, out double discountPrice, out string erMsg)
        {
            // Mirrors the signed-in path without the user-group steps.
            erMsg = string.Empty;
            discount = 1;
            price = 0;
            discountPrice = 0;
            if (ID <= 0)
            {
                return 0;
            }
            price = MemberPrice;
            if (CouponMoney > 0)
            {
                discountPrice = price - CouponMoney;
                return discountPrice;
            }
            SitePublicEnum.DiscountType discountType = SitePublicEnum.DiscountType.折扣定价;
            discount = GetDiscount(quantity, out discountType, out erMsg);
            // Here the rule type alone decides: with no matching rule GetDiscount returns 1 as a
            // percentage, so a guest pays MemberPrice rounded to cents, e.g. 99.999 gives 100.00.
            if (discountType == SitePublicEnum.DiscountType.定额定价)
            {
                discountPrice = discount;
            }
            else
            {
                discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
            }
            // Same special-price window check as the signed-in path, with the same override by
            // Price.
            if (IsLowerPrices && LowerPricesStartTime < LowerPricesEndTime && LowerPricesStartTime < DateTime.Now && LowerPricesEndTime > DateTime.Now)
            {
                return Price;
            }
            return discountPrice;
        }

        /// <summary>
        /// 获取秒杀
        /// </summary>
        public double GetSeckill(out string erMsg)
        {
            erMsg = string.Empty;
            return 0;
        }

        /// <summary>
        /// 获取批发减x%或折扣 （读取T_ProductDiscount表）
        /// </summary>
        /// <param name="quantity">购买数量</param>
        /// <param name="discountType">关于折扣商品价格定额还是折扣</param>
        /// <returns>折扣数字</returns>
        public double GetDiscount(int quantity, out SitePublicEnum.DiscountType discountType, out string erMsg)
        {
            erMsg = string.Empty;
            discountType = SitePublicEnum.DiscountType.折扣定价;
            // Every early return gives 1 with the percentage type, which callers read as no
            // quantity discount.
            if (ID < 1)
            {
                return 1;
            }
            // The product type must have discounts switched on before any rule is read.
            if (!Type.IsOpenDiscount)
            {
                return 1;
            }
            List<ProductDiscount> discountList = null;
            // Matches rules whose quantity band holds the quantity, both bounds inclusive, e.g. a
            // 10–49 rule applies at 10 and at 49 but not at 50.
            string filter = "FromQuantity <=" + quantity + " and ToQuantity >= " + quantity;
            if (DiscountTypeId <= 0)//如果商品扩展属性没有指定批发规则，则使用父类集合单价
            {
                // Rules are looked up with the master's id in ProductId, so every product of one
                // master shares them.
                filter = filter + " and ProductId=" + MasterId;  //在子商品疲软下，传入其母商品
                discountList = Discount.ChildrensByObject(filter, string.Empty, 0, 0, out erMsg);
            }
            else
            {
                // With DiscountTypeId set, rules are read by type, and a type with a
                // DiscountParentId uses that parent type's rules instead of its own.
                if (Type.DiscountParentId <= 0)
                {
                    filter = filter + " and TypeId=" + TypeId + " and DiscountWay=" + (int)SitePublicEnum.DiscountWay.物品类型;
                    discountList = Discount.ChildrensByObject(filter, string.Empty, 0, 0, out erMsg);
                }
                else
                {
                    filter = filter + " and TypeId=" + Type.DiscountParentId + " and DiscountWay=" + (int)SitePublicEnum.DiscountWay.物品类型;
                    discountList = Discount.ChildrensByObject(filter, string.Empty, 0, 0, out erMsg);
                }
            }
            if (discountList == null || discountList.Count == 0)
            {
                return 1;
            }
            // Only the first matching row counts; no sort order is passed, so when bands overlap
            // the query decides which rule wins.
            double discount = discountList[0].Discount;
            discountType = discountList[0].DiscountType;
            if (discountType == SitePublicEnum.DiscountType.折扣定价)
            {
                // Percentage rules are stored on a scale of ten, e.g. 8.5 becomes a factor of
                // 0.85; fixed-price rules return the amount unchanged.
                discount = discount / 10;
            }
            return discount;
        }

        /// <summary>
        /// 生成JSON格式商品静态信息
        /// </summary>
        /// <returns>JSON格式字符串</returns>
        public string ToJSONString()
        {
            // An unloaded product returns the empty string literal, as SalesProperty does.
            if (ID < 1) return "\"\"";


            string erMsg = string.Empty;
            double price = 0, discount = 1, discountPrice = 0;
            // Prices are worked out for the current user, so the text differs between pricing
            // groups.
            double gPrice = GetGeneralPriceByUser(User.Current(), 1, out price, out discount, out discountPrice, out erMsg);

            //0、商品Name，商品Name，商品AlisName，商品Code，市场价，会员价格，重量，当前价，积分
            //1、通用参数信息，折扣，积分可抵消现金，积分兑换商品
            StringBuilder values = new System.Text.StringBuilder();
            // Keys are written without quotes, as a JavaScript object literal; SalesProperty is
            // embedded as raw text, either a nested object or an empty string literal.
            values.Append("{Id:").Append(ID)
                .Append(",TypeId:").Append(TypeId)
                .Append(",Name:\"").Append(HttpUtility.JavaScriptStringEncode(Name)).Append("\"")
                .Append(",AliaName:\"").Append(HttpUtility.JavaScriptStringEncode(AliaName)).Append("\"")
                .Append(",ProductCode:\"").Append(ProductCode).Append("\"")
                .Append(",Price:").Append(Price)
                .Append(",MarketPrice:").Append(MarketPrice)
                .Append(",Quantity:").Append(Quantity)
                .Append(",Weight:").Append(Weight)
                .Append(",RelatedImages:\"").Append(RelatedImages).Append("\"")
                .Append(",SmallImageUrl:\"").Append(HttpUtility.JavaScriptStringEncode(SmallImageUrl)).Append("\"")
                .Append(",IsLowerPrices:\"").Append(IsLowerPrices).Append("\"")
                .Append(",MonthRecommend:\"").Append(MonthRecommend).Append("\"")
                .Append(",SaleCount:").Append(SaleCount)
                .Append(",CommentCount:").Append(CommentCount)
                .Append(",LowerPricesStartTime:\"").Append(LowerPricesStartTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("\"")
                .Append(",LowerPricesEndTime:\"").Append(LowerPricesEndTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("\"")
                .Append(",CouponMoney:").Append(CouponMoney)
                .Append(",Discount:").Append(discount)
                .Append(",BuyPrice:").Append(gPrice)
                .Append(",GroupPrice:").Append(price)
                .Append(",DiscountPrice:").Append(discountPrice)
                .Append(",CommentCount:").Append(CommentCount)
                .Append(",SalesProperty:").Append(SalesProperty)
                .Append("}");

            string reString = values.ToString();
            values = null;
            return reString;
        }

        /// <summary>
        /// 根据当前商品获取收藏夹
        /// </summary>
        /// <param name="pageSize">获取排名前几位商品</param>
        /// <param name="erMsg">错误返回信息</param>
        /// <returns>收藏夹JSON</returns>
        public string GetFavoritesByCurrentPro(int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                // Unloaded products return null with a coded message from BuildReturnMsg.
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.没有要查询的商品, new string[] { });
                return null;
            }
            //加载缓存
            string cacheKey = "Product.GetFavoritesByCurrentPro" + this.ID + "." + PriceUserKey();
            // The key combines product id and pricing group, e.g. product 42 read by group 3 gives
            // Product.GetFavoritesByCurrentPro42.group3.
            string cacheStr = CacheData.Get<string>(cacheKey);
            // Any non-empty cached text is returned as it is, including the "[]" stored for an
            // empty result.
            if (!string.IsNullOrEmpty(cacheStr)) return cacheStr;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败, new string[] { });
                return null;
            }
            DataTable ds = null;
            // Ranks the other products of the same TypeId by how many favourites rows name them,
            // most first; this product is left out.
            string newData = "(select ProductId from F8_Favorites \r\n"
                 + "                                    WHERE ProductId in (select Id from T_Products where TypeId = "
                 + this.TypeId + " and Id !=" + this.ID + " ) \r\n "
                 + "                                    GROUP BY ProductId ORDER BY count(ProductId) DESC) as e";
            try
            {
                // pageSize goes to Open with the ranked subquery; a thrown error returns null with
                // the exception message instead of a coded one.
                ds = Factory.Open(newData, null, string.Empty, string.Empty, 0, pageSize);
            }
            catch (Exception exception)
            {
                CloseFactory(true);
                erMsg = exception.Message;
                return null;
            }
            CloseFactory(false);
            if (ds == null || ds.Rows.Count == 0)
            {
                // An empty ranking caches "[]" with 300 as the lifetime argument but returns null
                // this time; calls while that entry lives receive "[]" instead of null.
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.没有设定站推荐收藏商品, new string[] { });
                CacheData.Set(cacheKey, "[]", 300);
                return null;
            }
            int index = 0;
            Product pro = null;
            double price = 0;
            double groupPrice = 0;
            double discount = 1;
            double discountPrice = 0;
            StringBuilder favorite = new StringBuilder("[");

            foreach (DataRow row in ds.Rows)
            {
                // The index only tells the first entry from the rest, so commas fall between
                // entries.
                if (index == 0)
                {
                    favorite.Append("{");
                    index++;
                }
                else
                {
                    favorite.Append(",{");
                }
                groupPrice = 0;
                discount = 1;
                discountPrice = 0;
                // Each ranked id is loaded as a full product before pricing, one load per row.
                pro = Create(Shove._Convert.StrToLong(row[0].ToString(), -1));
                // The out order is price, discount, discountPrice, so groupPrice receives the
                // member price; erMsg is overwritten by each call and ends with the last row's
                // message.
                price = pro.GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discount, out discountPrice, out erMsg);
                favorite.Append("Id:").Append(pro.ID);
                favorite.Append(",TypeId:").Append(pro.TypeId);
                favorite.Append(",Name:\"").Append(HttpUtility.JavaScriptStringEncode(pro.Name)).Append("\"");
                favorite.Append(",AliaName:\"").Append(HttpUtility.JavaScriptStringEncode(pro.AliaName)).Append("\"");
                favorite.Append(",Price:").Append(pro.Price);
                favorite.Append(",MarketPrice:").Append(pro.MarketPrice);
                favorite.Append(",MemberPrice:").Append(pro.MemberPrice);
                favorite.Append(",SmallImageUrl:\"").Append(HttpUtility.JavaScriptStringEncode(pro.SmallImageUrl)).Append("\"");
                favorite.Append(",BuyPrice:").Append(price);
                favorite.Append(",GroupPrice:").Append(groupPrice);
                favorite.Append(",DiscountPrice:").Append(discountPrice);
                favorite.Append("}");
            }
            favorite.Append("]");
            string favoriteStr = favorite.ToString();
            favorite = null;
            ds.Dispose();
            // The key carries the product id and the pricing group, so the prices inside match
            // the group of the user reading them.
            CacheData.Set(cacheKey, favoriteStr, 300);
            return favoriteStr;
        }

        /// <summary>
        /// 获取同时购买当前商品的商品
        /// </summary>
        /// <param name="pageSize">要获取的商品个数</param>
        /// <param name="erMsg">错误返回信息</param>
        /// <returns>List<Product></returns>
        public List<Product> GetSameBuyByCurrentPro(int pageSize, out string erMsg)
        {
            List<Product> sameBuyList = new List<Product>(); //定义返回商品List<Product> 集合
            OrderDetailCollection orderDetail = OrderDetailCollection.Create();
            List<OrderDetail> odList = orderDetail.ChildrensByObject(" OrderId in (select OrderId from F8_OrderDetails where ProductId = " + ID + ") and ProductId != " + ID, "OrderId desc", 0, pageSize, out erMsg);

            foreach (OrderDetail od in odList)
            {
                sameBuyList.Add(od.Product);
            }
            return sameBuyList;
        }

        /// <summary>
        /// 同步更新时，刷新热门排行榜由T_Products同步至索引
        /// </summary>
        /// <param name="erMsg">输出错误信息</param>
        /// <returns>布尔值</returns>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // A failed check evicts the cached entry for this product and returns with the message
            // VerifyUpdate set.
            if (!VerifyUpdate(out erMsg))
            {
                CacheData.Remove("Product." + ID);                
                return false;
            }
            // The columns are QueryFields without Id, plus TypeId; the values on the next line
            // match them by position, so both lists must change together.
            FieldCollect fc = new FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "MasterId", "AliaName", "Name", "Price", "Valume", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", "ProductCode", "RelatedImages", "Integral", "SwapIntegral", "CouponMoney", "DiscountTypeId", "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "MaxIntegralToMoney", "SaleCount", "CommentCount", "MonthRecommend", "WaterMarkConfig", "TypeId" });
            // The four Device columns take IsPc, IsMobile, IsWeixin and IsApp in that order; dates
            // are written through FormatDateTimeToString.
            FieldValueCollect fvc = new FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(DateTime), IsAudited, ReleVirtualType, HtmlFileName, UpdateHTML, HtmlSaveDirectory, LastDevStatus, MasterId, AliaName, Name, Price, Valume, IsPc, IsMobile, IsWeixin, IsApp, MarketPrice, MemberPrice, Unit, Quantity, Weight, ProductCode, RelatedImages, Integral, SwapIntegral, CouponMoney, DiscountTypeId, IsLowerPrices, SitePublicFunction.FormatDateTimeToString(LowerPricesStartTime), SitePublicFunction.FormatDateTimeToString(LowerPricesEndTime), MaxIntegralToMoney, SaleCount, CommentCount, MonthRecommend, WaterMarkConfig, TypeId });
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnCode.打开数据库连接失败, new string[] { });
                return false;
            }
            try
            {
                // Zero affected rows, e.g. no row with this Id, returns false with erMsg left
                // empty.
                if (Factory.Update(TableName, fc, fvc, "Id=" + ID) < 1)
                {
                    CloseFactory(true);
                    return false;
                }
                // Device data is saved on the same open factory right after the row.
                if (!SaveDeviceData(out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }
            }
            catch (System.Exception E)
            {
                CloseFactory(true);
                erMsg = E.Message;
                SitePublicFunction.BuildReturnMsg(E.Message, new string[] { });
                return false;
            }
            finally
            {
                // Runs on every exit from the try, success or failure, so the cached copy of this
                // product is dropped either way.
                CacheData.Remove("Product." + ID);
            }
            // The steps from here on run only after a successful write and close.
            CloseFactory(false);
            //:刷新首页引用缓存对象
            SolteVex.Site.Business.Query.QueryCacheProxy.Update(this);

            // ClearCache also drops the loaded type, so a changed TypeId takes effect on the next
            // Type read.
            ClearCache(); //清除缓存
            // The popularity ranking is refreshed after every successful update.
            ProductCollection.RefreshPopularityRanking((int)SitePublicEnum.PopularityType.热门排行); //更新索引表

            return true;
        }

        /// <summary>
        /// 清除缓存
        /// </summary>
        public override void ClearCache()
        {
            // Only the type reference is dropped here; the discount and comment collections stay
            // until Dispose.
            m_ProductType = null;//清除引用商品父类对象
            base.ClearCache();
        }

        #endregion

        #region *** 方法重载 ***
        /// <summary>
        /// 验证对象是否可更新
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>验证是否通过</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Adds no product-specific checks; the base result decides.
            if (!base.VerifyUpdate(out erMsg))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证是否能添加对象
        /// </summary>
        /// <param name="erMsg">错误信息</param>
        /// <returns>验证是否通过</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Adds no product-specific checks; the base result decides.
            if (!base.VerifyAdd(out erMsg))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region ***扩展、自定义方法***

        /// <summary>
        /// 获取当前商品
        /// </summary>
        /// <returns>Service.Product</returns>
        public static Product Current()
        {
            return Current("Id");
        }

        /// <summary>
        /// 根据指定参数获取商品
        /// </summary>
        public static Product Current(string urlProductParam)
        {
            // Needs HttpContext.Current, so it works only inside a web request; a missing or
            // non-numeric parameter parses to -1.
            long productId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlProductParam], -1);
            if (productId <= 0)
            {
                // Bad parameters are reported through SysError and give null, so callers have to
                // handle null.
                SitePublicFunction.SysError(new Exception("无效的商品URL参数:" + urlProductParam));
                return null;
            }
            Product product = Create(productId);
            // A product that did not load, or whose IsShow extended property is false, is handled
            // the same as a bad id.
            if (product.ID < 1 || !product.IsShow)
            {
                SitePublicFunction.SysError(new Exception("无效的商品:" + urlProductParam));
                return null;
            }
            return product;
        }
        #endregion
    }
}
