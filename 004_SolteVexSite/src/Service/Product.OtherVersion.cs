/*
 * Represents one row of the product table as a service object and turns it into pricing results
 * and JSON-style strings for pages. A product is built from an id, which reads the row through the
 * database factory, or from an existing DataRow; Init copies the columns into typed properties and
 * falls back to defaults when a value does not parse. Related data is loaded lazily on first
 * access and kept in private fields until Dispose clears them: comment average, favorite count,
 * sales-property tree, discounts, package and comments. Prices come from GetGeneralPriceByUser or
 * its non-member variant, both of which use GetDiscount. The JSON builders and the sales-property
 * tree call that pricing for the current user. Update writes the same column set back, evicts the
 * product's cache entry and refreshes the popularity ranking.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove.DatabaseFactory;
using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using static SolteVex.Site.Business.SitePublicEnum;
using SolteVex.Site.Service.Base;
using Shove._Web;
/// <summary>
/// 商品服务实现
/// </summary>
namespace SolteVex.Site.Service
{
    /// <summary>
    /// Product entity built on DataContent. Members used here but not declared in this class come
    /// from the base chain: ID, TypeId, the factory open/close helpers, the extended-property store
    /// and ClearCache.
    /// </summary>
    public class Product : DataContent, IDisposable
    {
        #region 属性
        //商品别名
        public string AliaName { get; set; }
        //精简名称，去除了 牌、号，保留了尺码
        public string ShortName 
        {
            get 
            { 
                // Builds the master through ProductMaster.Create on every read, so the short name
                // is whatever the linked master currently holds. A MasterId of 0 left by Init is
                // passed through unchanged.
                return ProductMaster.Create(this.MasterId).MasterName;
            }
        }
        //商品主档ID
        public long MasterId { get; set; }
        //商品大图
        public string BigImageUrl 
        {
            get
            {
                // Kept in the extended-property store rather than a table column, which is why it
                // appears neither in QueryFields nor in the Update field list.
                return GetExtendPropertyToString("BigImageUrl");
            }
            set 
            { 
                SetExtendProperty("BigImageUrl",value);
            }
        }
        //返送积分
        public int Integral { get; set; }
        public bool IsShow
        {
            get
            {
                // The stored value is turned into text and parsed, falling back to false when it
                // does not read as a bool. A product whose flag does not parse therefore counts as
                // hidden, and Current reports it as invalid.
                return _Convert.StrToBool(GetExtendProperty("IsShow").ToString(), false);
            }
            set
            {
                SetExtendProperty("IsShow",value);
            }
        }
        //商品定价
        public double Price { get; set; }
        //商品市场价
        public double MarketPrice { get; set; }
        //商品会员价
        public double MemberPrice { get; set; }
        //商品名称
        public string Name { get; set; }
        //商品编号
        public string ProductCode { get; set; }
        //商品库存数量
        public int Quantity { get; set; }
        //商品相关图片
        public string RelatedImages { get; set; }
        //平常图片
        public string SmallImageUrl
        {
            get
            {
                return GetExtendPropertyToString("SmallImageUrl");
            }
            set 
            { 
                SetExtendProperty("SmallImageUrl",value);
            }
        }
        //积分换购所需的积分
        public int SwapIntegral { get; set; }  
        //单位
        public string Unit { get; set; }
        //单位体积
        public double Valume { get; set; }
        //该商品适用的价格区间ID
        public long DiscountTypeId { get; set; }
        //商品重量
        public double Weight { get; set; }
        //购物满减
        public double CouponMoney { get; set; }
        //是否打折
        public bool IsLowerPrices { get; set; }
        //打折开始时间
        public DateTime LowerPricesStartTime { get; set; }
        //打折结束时间
        public DateTime LowerPricesEndTime { get; set; }
        //商品抵扣多少积分，允许使用积分换算金额，对应着 ID为：11025 的设置项
        public int MaxIntegralToMoney { get; set; }
        //是否为月推荐商品
        public bool MonthRecommend { get; set; }
        //销量
        public int SaleCount { get; set; }
        //水印配置
        public string WaterMarkConfig { get; set; }
        //评论数
        private int _CommentCount = -1;
        public int CommentCount
        {
            get
            {
                // Returns what Init read from the CommentCount column, or what the setter
                // assigned. The -1 start value only remains when Init never ran, for example when
                // an id found no row.
                return _CommentCount;
            }
            set
            {
                _CommentCount = value;
            }
        }
        //评论等级
        private Double _CommentLevel = -1;
        public double CommentLevel
        {
            get
            {
                // -1 means not loaded yet. After one successful query the average is kept in the
                // field for the life of the object.
                if (_CommentLevel != -1)
                {
                    return _CommentLevel;
                } 
                // A failed open returns 0 without storing it, so the next read tries the database
                // again.
                if (!OpenFactory(false))
                {
                    return 0;
                }
                // Averages the star rating over this product's comments that are shown, have
                // PostStatus.Into status and sit at the top level (ParentId=-1), which leaves
                // replies out.
                string sql = "select avg(CommentStar) from T_ProductComments where IsShow and Status=" + (int)PostStatus.Into + " and ParentId=-1 and ProductID=" + this.ID;
                object obj = null;
                try
                {
                    obj = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(sql));
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return 0;
                }
                this.CloseFactory(false); 
                // A result that is empty, or that does not parse as a number, ends as 0.
                if (obj == null)
                {
                    _CommentLevel = 0;
                }
                else
                {
                    _CommentLevel = _Convert.StrToDouble(obj.ToString(),0);
                }
                // Rounded to one decimal, away from zero: an average of 4.25 is reported as 4.3.
                return Math.Round(_CommentLevel, 1, MidpointRounding.AwayFromZero);
            }
        }
        //收藏数
        private int _FavoriteCount = -1;
        public int FavoriteCount
        {
            get
            {
                // A negative value means not counted yet. The favorites count for this product is
                // taken once and then reused by this instance.
                if(_FavoriteCount<0)
                {
                    FavoriteCollection FavoriteCollect = FavoriteCollection.Create();
                    _FavoriteCount = FavoriteCollect.Count("ProductId=" + this.ID);
                }
                return _FavoriteCount;
            }
        }
        //是否开启商品属性
        public bool ProductProperty { get; set; }
        //是否开启了区分销售属性
        public bool EditProperty { get; set; }
        //预付金额-PrepaidAmount
        public double PrepaidAmount { get; set; }
        //会员ID
        public long UserId { set; get; }

        //如下属性描述属性ID为10，没有延迟加载，因为该些属性构造基础数据较少且使用较频繁

        //商品类型接口
        public ProductType Type
        {
            get
            {
                // Created anew on every access. GetDiscount and the member pricing read Type
                // several times per call.
                return ProductType.Create(this.TypeId);
            }
        }
        //商品主档接口
        public ProductMaster Master
        {
            get
            {
                return ProductMaster.Create(this.MasterId);
            }
        }
        //销售属性接口
        private string _SalesProperty;
        public string SalesProperty
        {
            get
            {
                
                // A product without a valid id yields the two-character text "" so that
                // ToJSONString can still splice the result in as a value.
                if (this.ID < 1)
                {
                    return "\"\"";
                }   
                // Once built, the string is returned as is; assigning the property clears it and
                // forces a rebuild.
                if (!string.IsNullOrEmpty(_SalesProperty))
                {
                    return _SalesProperty;
                }
                
                 
                DataTable dt = null;
                string strNative = string.Empty;
                string curCls = string.Empty;
                // The field is seeded with the empty literal before the query. If the open or the
                // query fails, or no rows come back, this literal stays in the field, and later
                // reads return it without querying again until the setter clears it.
                _SalesProperty = "\"\"";
                // Columns taken from the joined T_Products row and copied onto every property row.
                // Each one becomes an extra key of the matching entry in the output.
                string[] proFields = new string[] { "Unit", "RelatedImages", "Price", "MemberPrice", "MarketPrice", "ProductCode", "AliaName"
                , "Integral", "SwapIntegral","CouponMoney", "IsLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "Quantity" };
                StringBuilder fields = new StringBuilder();
                foreach (string field in proFields)
                {
                    //特别注意:IsShow此字段必须不存在,否则导致无效
                    fields.Append("b.[").Append(field).Append("],");
                }
                strNative = fields.ToString().TrimEnd(',');
                StringBuilder sql = new StringBuilder();
                // Reads every property row of the same master, joined to the product that row
                // points at. Rows not bound to a product get nulls in the product columns.
                sql.Append(@"select 
                                            a.Id,
	                                        a.[Name],
                                            a.PropertyId,
	                                        a.ParentId,
	                                        a.PropertyLabel,
                                            a.ParentPropertyId,
                                            a.PropertyImage,
                                            a.ProductId,").Append(strNative).Append(@"
                                            from T_Propertys as a
                                            left join T_Products as b on a.ProductId=b.Id
                                            where a.MasterId=").Append(this.MasterId.ToString());
                if (!OpenFactory(false))
                {
                    return "\"\"";
                }
                try
                {
                    dt = Factory.ExecuteQuery(SitePublicFunction.ConvertSqlForDbs(sql.ToString()));
                }
                catch (Exception ex)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return "\"\"";
                }
                CloseFactory(false);
                sql = null;
                if (dt==null || dt.Rows.Count < 1)
                {
                    return "\"\"";
                }
                //转JSON商品销售属性数据，多级
                StringBuilder sbJSON = new StringBuilder("{\"Pro\":[");
                string Cur=String.Empty;
                double groupPrice = 0;
                double buyPrice = 0;
                double discountPrice = 0;
                double discount = 1;
                long addFieldNum = -1;
                long childId = -1;
                //遍历出顶级属性
                DataRow[] topRows = dt.Select("ParentId=-1");
                foreach (DataRow drTop in topRows)
                {
                    sbJSON.Append("{");
                    sbJSON.Append("Id:"+drTop["Id"]+",");
                    sbJSON.Append("PropertyLabel:\""+drTop["PropertyLabel"]+"\",");
                    sbJSON.Append("Name:\"" + drTop["Name"] + "\",");
                    sbJSON.Append("PropertyImage:\"" + drTop["PropertyImage"] + "\",");

                    // A top-level row whose product id is at least 1 points at a product itself.
                    // Otherwise the row is a group, and its children carry the products.
                    addFieldNum = _Convert.StrToInt(drTop["ProductId"].ToString(), -1);
                    if (addFieldNum < 1)
                    {
                        sbJSON.Append("Sub:[");
                        //遍历出顶级属性对应的第二级属性
                        DataRow[] subRows = dt.Select("ParentId=" + drTop["Id"]);
                        foreach (DataRow drSub in subRows)
                        {
                            sbJSON.Append("{");
                            foreach (DataColumn dc in dt.Columns)
                            {
                                // Only Unit and AliaName get their double quotes escaped; every
                                // other column is written as it comes.
                                if (dc.ColumnName == "Unit" || dc.ColumnName == "AliaName")
                                {
                                    sbJSON.Append(dc.ColumnName + ":\"" + (drSub[dc] == null ? string.Empty : drSub[dc].ToString().Replace("\"", "\\\"")) + "\",");
                                }
                                else
                                {
                                    sbJSON.Append(dc.ColumnName + ":\"" + drSub[dc] + "\",");
                                }
                            }
                            //获取价格
                            discountPrice = groupPrice = buyPrice = discount = 0;
                            discount = 1;
                            childId = _Convert.StrToLong(drSub["ProductId"].ToString(), -1);
                            // The child bound to this very product marks the current selection,
                            // and Cur becomes "topId,childId", for example "5,7".
                            if (childId == this.ID)//属性的商品ID为当前商品
                            {
                                Cur = drTop["Id"] + "," + drSub["Id"];
                                buyPrice = this.GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discount, out discountPrice, out strNative);
                            }
                            else
                            {
                                // Any other variant is loaded with the protected constructor, one
                                // database read each. It is priced for the same user at quantity
                                // 1.
                                buyPrice = new Product(childId).GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discount, out discountPrice, out strNative);
                            }
                            sbJSON.Append("Discount:" + discount + ",");
                            sbJSON.Append("BuyPrice:" + buyPrice + ",");
                            sbJSON.Append("GroupPrice:" + groupPrice + ",");
                            sbJSON.Append("DiscountPrice:" + discountPrice);

                            sbJSON.Append("},");
                        }
                        // Rebuilding the builder drops the trailing comma left by the last child.
                        sbJSON = new StringBuilder(sbJSON.ToString().TrimEnd(','));
                        sbJSON.Append("]");
                    }
                    else
                    {
                        //如果第一层属性已经指向的商品，则获取这个商品的价格
                        discountPrice = groupPrice = buyPrice = discount = 0;
                        discount = 1;
                        sbJSON.Append("Sub:null,");
                        foreach (DataColumn dc in dt.Columns)
                        {
                            // The four keys already written from the top row are skipped so they
                            // appear only once. The remaining columns, ProductId included, follow
                            // as quoted strings.
                            if (dc.ColumnName.ToLower() == "id" || dc.ColumnName.ToLower() == "name" || dc.ColumnName.ToLower() == "propertyimage" || dc.ColumnName.ToLower() == "propertylabel")
                            { continue; }
                            if (dc.ColumnName == "Unit" || dc.ColumnName == "AliaName")
                            {
                                sbJSON.Append(dc.ColumnName + ":\"" + (drTop[dc] == null ? string.Empty : drTop[dc].ToString().Replace("\"", "\\\"")) + "\",");
                            }
                            else
                            {
                                sbJSON.Append(dc.ColumnName + ":\"" + drTop[dc] + "\",");
                            }
                        }
                        if (addFieldNum == this.ID)//属性的商品ID为当前商品
                        {
                            // For a top row bound to a product, Cur holds just that row's Id.
                            Cur = drTop["Id"].ToString();
                            buyPrice = this.GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discount, out discountPrice, out strNative);
                        }
                        else
                        {
                            buyPrice = new Product(addFieldNum).GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discount, out discountPrice, out strNative);
                        }
                        sbJSON.Append("Discount:" + discount + ",");
                        sbJSON.Append("BuyPrice:" + buyPrice + ",");
                        sbJSON.Append("GroupPrice:" + groupPrice + ",");
                        sbJSON.Append("DiscountPrice:" + discountPrice);

                    }
                    sbJSON.Append("},");

                }
                sbJSON = new StringBuilder(sbJSON.ToString().TrimEnd(','));//截掉最后多余的逗号
                sbJSON.Append("]");
                // Cur stays empty when no row points at this product.
                sbJSON.Append(",\"Cur\":\"");
                sbJSON.Append(Cur);
                sbJSON.Append("\"}");
                dt.Dispose();
                _SalesProperty = sbJSON.ToString();
                sbJSON = null;

                return _SalesProperty;
            }
            set
            {
                // Any assignment drops the cached string, whatever the value, so the next read
                // rebuilds it from the database.
                _SalesProperty = null;
            }
        }
        //商品搜索属性
        public List<ProductSearchProperty> SearchPropertys
        {
            get
            {
                // Looked up by master, so all variants of one master get the same list.
                return ProductSearchProperty.CreateByMasterID(MasterId);
            }
            // The assigned value is ignored. Assigning only evicts the master's cache entry so the
            // next read reloads it.
            set
            {
                //清空对应主档下搜索属性的缓存
                CacheData.Remove("ProductSearchProperty.Master." + this.MasterId);
            }
        }
        //商品折扣接口
        private ProductDiscountCollection m_ProductDiscountCollection;
        public ProductDiscountCollection Discount
        {
            get
            {
                // A product that is not loaded (ID <= 0) gets null, so callers must check before
                // use.
                if (this.ID <= 0)
                {
                    return null;
                }   
                if (m_ProductDiscountCollection == null)
                {
                    // The collection is created without reference to this product. GetDiscount
                    // narrows it with its own where clause.
                    m_ProductDiscountCollection = ProductDiscountCollection.Create();
                }
                return m_ProductDiscountCollection;
            }
        } 
        //商品绑定的电子卡券接口
        private ProductPackageType m_ProductPackageType;
        public ProductPackageType ProductPackage
        {
            get
            {
                if (this.ID <= 0)
                {
                    return null;
                }
                if (m_ProductPackageType == null)
                {
                    // Keyed by ReleVirtualType, and kept until Dispose clears it.
                    m_ProductPackageType = ProductPackageType.Create(this.ReleVirtualType);
                }   
                return m_ProductPackageType;
            }
        }

        //商品评论接口
        private ProductCommentCollection m_ProductCommentCollection;
        public ProductCommentCollection Comment
        {
            get
            {
                if (this.ID <= 0)
                {
                    return null;
                }
                if (m_ProductCommentCollection == null)
                {
                    // Created for this product on first access and reused afterwards.
                    m_ProductCommentCollection = ProductCommentCollection.Create(this);
                }
                return m_ProductCommentCollection;
            }
        }
        #endregion

        #region 构造

        /// <summary>
        /// Chains to the id constructor with -1, which marks the object as new without touching the
        /// database.
        /// </summary>
        protected Product()
            : this(-1)
        {
           
        }

        protected Product(long id)
        {
            // The instance TableID comes from the static value defined at the end of the class.
            base.TableID = Product.TableID;
            // An invalid id and a failed open both set ID to -1, the value the other members treat
            // as not loaded.
            if (id <= 0 || !OpenFactory(false))
            {
                this.ID = -1;
                return;
            }
            DataTable dt = null;
            try
            {
                // Reads only the QueryFields columns of the row with this id, with no order
                // clause.
                dt = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, String.Empty, 0 , 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                // On a query error the constructor returns without calling Init, so the fields
                // keep their defaults.
                return;
            }
            this.CloseFactory(false);
            // An id that matches no row also skips Init.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            Init(dt.Rows[0]);
            dt.Dispose();
        }
        protected Product(DataRow rowInfo)
        {
            base.TableID = Product.TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// Expects a row holding every QueryFields column, because indexing a DataRow by a column
        /// name it lacks throws.
        /// </summary>
        protected override void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
            {
                // A null row marks the object as not loaded instead of throwing.
                this.ID = -1;
                return;
            }
            // The base reads the shared columns first, including ID. The product columns after it
            // are converted with fallbacks such as 0, false, or the current time for the low-price
            // dates.
            base.Init(rowInfo);
            this.AliaName = rowInfo["AliaName"].ToString();
            this.Name = rowInfo["Name"].ToString();
            this.MasterId = _Convert.StrToLong(rowInfo["MasterId"].ToString(),0);
            this.Price = _Convert.StrToDouble(rowInfo["Price"].ToString(),0);
            this.MarketPrice = _Convert.StrToDouble(rowInfo["MarketPrice"].ToString(),0);
            this.MemberPrice = _Convert.StrToDouble(rowInfo["MemberPrice"].ToString(),0);
            this.Unit = rowInfo["Unit"].ToString();
            this.Valume = _Convert.StrToDouble(rowInfo["Valume"].ToString(),0);
            this.Quantity = _Convert.StrToInt(rowInfo["Quantity"].ToString(),0);
            this.Weight = _Convert.StrToDouble(rowInfo["Weight"].ToString(),0);
            this.ProductCode = rowInfo["ProductCode"].ToString();
            this.RelatedImages = rowInfo["RelatedImages"].ToString();
            this.Integral = _Convert.StrToInt(rowInfo["Integral"].ToString(),0);
            this.SwapIntegral = _Convert.StrToInt(rowInfo["SwapIntegral"].ToString(),0);
            this.CouponMoney = _Convert.StrToDouble(rowInfo["CouponMoney"].ToString(), 0);
            this.DiscountTypeId = _Convert.StrToLong(rowInfo["DiscountTypeId"].ToString(),0);
            this.IsLowerPrices = _Convert.StrToBool(rowInfo["isLowerPrices"].ToString(),false);
            this.MonthRecommend = _Convert.StrToBool(rowInfo["MonthRecommend"].ToString(), false);
            this.SaleCount = _Convert.StrToInt(rowInfo["SaleCount"].ToString(),0);
            // Writes the backing field directly. CommentCount is therefore the stored column,
            // while FavoriteCount is counted from the favorites rows.
            this._CommentCount = _Convert.StrToInt(rowInfo["CommentCount"].ToString(),0);
            //LowerPricesStartTime
            this.LowerPricesStartTime = _Convert.StrToDateTime(rowInfo["LowerPricesStartTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            //LowerPricesEndTime
            this.LowerPricesEndTime = _Convert.StrToDateTime(rowInfo["LowerPricesEndTime"].ToString(), SitePublicFunction.FormatDateTimeToString(DateTime.Now));
            this.MaxIntegralToMoney = _Convert.StrToInt(rowInfo["MaxIntegralToMoney"].ToString(), 0);
            this.WaterMarkConfig = rowInfo["WaterMarkConfig"].ToString();
            // UserId falls back to -1 rather than 0 when the column is empty or does not parse.
            this.UserId = _Convert.StrToLong(rowInfo["UserId"].ToString(), -1);
        }
        #endregion

        #region 静态创建对象
        public static Product Create()
        {
            // Returns an unsaved product with ID -1, built without a database read.
            return new Product();
        }
        //根据ID创建对象
        public static Product Create(long id)
        {
            return ServiceFactoryCreator.Create<Product>(id, 10800);
        }
        //根据数据行信息创建对象
        public static Product Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<Product>(rowInfo, 10800);
        }
        //根据ID数组创建对象集合
        public static List<Product> Create(long[] ids)
        {
            // Builds the list using the product table's TableID and QueryFields, so each row
            // carries the columns Init expects.
            return ServiceFactoryCreator.Create<Product, Product>(Product.TableID, ids, Product.QueryFields);
        }  
        #endregion

        #region 析构
        ~Product()
        {
            // Runs the same release as Dispose when Dispose was never called.
            this._Dispose();
        }
        //主动释放对象
        public void Dispose()
        {
            this._Dispose();
            // After an explicit Dispose the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        private bool isDispose = false;
        private void _Dispose()
        {
            // The flag makes repeated calls do nothing.
            if (this.isDispose)
            {
                return;
            }
            // Only the lazy fields are cleared. Reading those properties afterwards loads them
            // again.
            this.m_ProductDiscountCollection = null;
            this.m_ProductCommentCollection = null;
            this._SalesProperty = null;
            this.m_ProductPackageType = null;
            this.isDispose = true;
        }
        #endregion

        #region 价格方法
        /// <summary>
        /// 获取商品的实际价格(含会员折扣或优惠等),ID必须已经被赋值
        /// </summary>
        /// <param name="user">用户对象，该值可为空(表示非会员)</param>
        /// <param name="quantity">商品数量</param>
        /// <param name="price">商品定价</param>
        /// <param name="discount">【输出】应用的折扣，如果没有应用，则返回:1</param>
        /// <param name="discountPrice">【输出】折扣价，表示折扣后的价格</param> 
        /// <param name="erMsg">【输出】正常返回空，否则为错误描述</param>
        /// <returns>返回结果:正常返回价格，错误返回:0</returns>
        public double GetGeneralPriceByUser(User user,int quantity, out double price, out double discount, out double discountPrice, out string erMsg)
        {
            // Outputs are set first, so every early return leaves discount at 1 and the prices at
            // 0.
            erMsg = string.Empty;
            discount = 1;
            price = 0;
            discountPrice = 0;
            if (this.ID <= 0)
            {
                return 0;
            }
            if (user == null || user.ID <= 0) //user参数会为空则表示非会员
            {
                return GetGeneralPriceNoUser(quantity, out price, out discount, out discountPrice, out erMsg);
            }
            // MemberPrice, not Price, is both the price out value and the base that every rate
            // below is applied to.
            price = this.MemberPrice; //货品原价,如果计价方案开启，则需转换
            // Example: MemberPrice 100 with CouponMoney 15 returns 85 and leaves discount at 1.
            // The low-price window at the end is never checked on this path.
            if (this.CouponMoney > 0) //如果商品满足部分金额减免
            {
                discountPrice = price - this.CouponMoney;//则商品价格为原价 - 满减金额
                return discountPrice; //无需计价方案判断折扣
            }
            DiscountType dType = DiscountType.折扣定价;
            discount = this.GetDiscount(quantity, out dType, out erMsg);//如果存在价格区间折扣，这里得到的就是区间折扣
            if (discount != 1)//存在区间折扣
            {
                // A rate is applied to MemberPrice and rounded to cents away from zero: 99.99 ×
                // 0.85 = 84.9915 gives 84.99. A fixed-price range instead uses the stored amount
                // as the price.
                if (dType == DiscountType.折扣定价)
                {
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    discountPrice = discount;
                }
            }
            else//如果不存在价格区间折扣 则判断是否存在商品的价格类型折扣，该折扣取得不属于区间折扣
            {
                //得到商品的计价方案
                long curUserGroupId = user.GroupId;
                // Looks for a pricing rule for this product type and the user's group. Only the
                // first match is used, and erMsg is replaced by the lookup's message.
                string strWhere = "TypeId=" + this.TypeId + " and UserGroupId=" + curUserGroupId + " and DiscountWay=" + (int)DiscountWay.按商品计价方案折扣;
                List<UserGroupDiscount> udcs = this.Type.UserGroupDiscount.ChildrensByObject(strWhere, string.Empty, 0, 0, out erMsg);
                if (udcs != null && udcs.Count > 0)// 如果有计价方案
                {
                    discount = udcs[0].Discount;
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                //若没有价格区间也没有类型折扣,因该期则应该找无类型区间折扣
                else if (Option.GetBoolean(11032))  //如果支持分类打折
                {
                    // When boolean option 11032 is set, the user group's rate is applied to
                    // MemberPrice for any product type.
                    discount = user.UserGroup.Discount;
                    discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    //按会员等级判断打折
                    string curUserDiscountField = user.UserGroup.PriceField;
                    // With no rate from any source, the group's PriceField names which stored
                    // price to charge, compared case-insensitively. An empty or unknown name falls
                    // back to MemberPrice, and discount stays 1.
                    if (string.IsNullOrEmpty(curUserDiscountField))//默认到会员价
                    {
                        discountPrice = this.MemberPrice;
                    }
                    else if (curUserDiscountField.ToLower() == "price")
                    {
                        discountPrice = this.Price;
                    }
                    else if (curUserDiscountField.ToLower() == "marketprice")
                    {
                        discountPrice = this.MarketPrice;
                    }
                    else
                    {
                        discountPrice = this.MemberPrice;
                    }
                }
            }
            //判断计价方案完成以后 如果商品已经打折 则以折扣价为准
            if (this.IsLowerPrices && (this.LowerPricesStartTime < LowerPricesEndTime) && (LowerPricesStartTime < DateTime.Now && LowerPricesEndTime > DateTime.Now))
            {
                // During an active low-price window the list Price overrides every computed value.
                // The window is active when start is before end and now lies strictly between
                // them. The discountPrice out value still holds the computed figure.
                return  Price;
            }
          
            return discountPrice;
        }
        //获取非会员商品价格
        private double GetGeneralPriceNoUser(int quantity, out double price, out double discount, out double discountPrice, out string erMsg)
        {
            erMsg = string.Empty;
            discount = 1;
            price = 0;
            discountPrice = 0;
            if (this.ID <= 0)
            {
                return 0;
            }
            // Non-members also start from MemberPrice but skip the group rules entirely.
            price = this.MemberPrice;
            if (this.CouponMoney > 0)
            {
                discountPrice = price - this.CouponMoney;
                return discountPrice;
            }
            DiscountType dType = DiscountType.折扣定价;
            discount = this.GetDiscount(quantity, out dType, out erMsg);

            // With no matching range, GetDiscount returns 1 with the rate type, so discountPrice
            // becomes MemberPrice rounded to cents.
            if (dType == DiscountType.定额定价)
            {
                discountPrice = discount;
            }
            else
            {
                discountPrice = Math.Round(price * discount, 2, MidpointRounding.AwayFromZero);
            }
                
            //如果该商品开启了降价服务 并且 本次购买日期在降价期间则使用降价的商品价格
            if (this.IsLowerPrices && (this.LowerPricesStartTime < LowerPricesEndTime) && (LowerPricesStartTime < DateTime.Now && LowerPricesEndTime > DateTime.Now))
            {
                // Same low-price override as on the member path.
                return  Price;
            }
            return discountPrice;

        }

        //获取当前商品的秒杀价格
        public double GetSeckill(out string erMsg)
        {
            erMsg = string.Empty;
            return 0;
        }

        /// <summary>
        /// 获取商品的区间折扣,ID必须在之前已经被赋值
        /// </summary>
        /// <param name="quantity">商品数量</param>
        /// <param name="discountType">【输出】商品应用的折扣类型,非折扣时为非指定类型定价</param>
        /// <param name="erMsg">【输出】正常返回空，否则为错误描述</param>
        /// <returns>返回结果:正常返会折扣,非折扣时返回:1</returns>
        public double GetDiscount(int quantity,out DiscountType discountType, out string erMsg)
        {
            erMsg = string.Empty;
            // The default type is the rate type, so a caller that gets back 1 applies no change.
            discountType = DiscountType.折扣定价;
            if (this.ID < 1)
            {
                return 1;
            }
            if (!this.Type.IsOpenDiscount) //核心参数:是否支持商品折扣
            {
                return 1;
            }
            List<ProductDiscount> productDiscounts = null;
            // Both bounds are inclusive: quantity 5 matches a range of 1–10 and also one of 5–5.
            string strWhere = "FromQuantity <="+quantity+" and ToQuantity >= "+quantity;

            //此价格区间为绑定了商品的价格区间
            if (this.DiscountTypeId <= 0) 
            {
                // Product-bound ranges are matched on ProductId against MasterId, so all variants
                // of one master share them.
                strWhere += " and ProductId=" + this.MasterId;
                productDiscounts = this.Discount.ChildrensByObject(strWhere, string.Empty, 0, 0, out erMsg);
            }
            else //按商品类型的价格区间
            {
                //代表商品类型没有折扣价格区
                if (this.Type.DiscountParentId <= 0)
                {
                    // A type without a discount parent uses its own TypeId; otherwise the branch
                    // below uses the parent type's ranges.
                    strWhere += " and TypeId=" + this.TypeId + " and DiscountWay=" + (int)DiscountWay.按商品类型折扣;
                    productDiscounts = this.Discount.ChildrensByObject(strWhere, string.Empty, 0, 0, out erMsg);
                }
                else
                {
                    strWhere += " and TypeId=" + this.Type.DiscountParentId + " and DiscountWay=" + (int)DiscountWay.按商品类型折扣;
                    productDiscounts = this.Discount.ChildrensByObject(strWhere, string.Empty, 0, 0, out erMsg);
                }
            }
               
            if (productDiscounts == null || productDiscounts.Count == 0)
            {
                return 1;
            }
            // Only the first returned row counts. No order is passed, so with overlapping ranges
            // the row that wins depends on the order the rows come back in.
            double discount = productDiscounts[0].Discount;
            discountType = productDiscounts[0].DiscountType;
            if (discountType == DiscountType.折扣定价)
            {
                // Rates are stored in tenths, so a stored 8.5 becomes 0.85. Amounts of the
                // fixed-price type are returned unchanged.
                discount = discount / 10;
            }
            return discount;
        }
        #endregion

        /// <summary>
        /// 转Json
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // Same empty literal as SalesProperty, so this result can also be embedded as a value.
            if (this.ID < 1)
            {
                return "\"\"";
            }
            string erMsg = string.Empty;
            double groupPrice = 0;
            double discountRate = 1;
            double discountPrice = 0;
            // Priced for the current user at quantity 1. The price out value goes into GroupPrice,
            // so GroupPrice shows MemberPrice.
            double buyPrice = this.GetGeneralPriceByUser(User.Current(), 1, out groupPrice, out discountRate, out discountPrice, out erMsg);
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("Id:").Append(this.ID);
            sb.Append(",TypeId:").Append(this.TypeId);
            sb.Append(",Name:\"").Append(this.Name).Append("\"");
            sb.Append(",AliaName:\"").Append(this.AliaName).Append("\"");
            sb.Append(",ProductCode:\"").Append(this.ProductCode).Append("\"");
            sb.Append(",Price:").Append(this.Price);
            sb.Append(",MarketPrice:").Append(this.MarketPrice);
            sb.Append(",Quantity:").Append(this.Quantity); ;
            sb.Append(",Weight:").Append(this.Weight);
            sb.Append(",RelatedImages:\"").Append(this.RelatedImages).Append("\"");
            sb.Append(",SmallImageUrl:\"").Append(this.SmallImageUrl).Append("\"");
            // Booleans are written as quoted True or False text.
            sb.Append(",IsLowerPrices:\"").Append(this.IsLowerPrices).Append("\"");
            sb.Append(",MonthRecommend:\"").Append(this.MonthRecommend).Append("\"");
            sb.Append(",SaleCount:").Append(this.SaleCount);
            sb.Append(",CommentCount:").Append(this.CommentCount);
            sb.Append(",LowerPricesStartTime:\"").Append(this.LowerPricesStartTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("\"");
            sb.Append(",LowerPricesEndTime:\"").Append(this.LowerPricesEndTime.ToString("yyyy/MM/dd HH:mm:ss")).Append("\"");
            sb.Append(",CouponMoney:").Append(this.CouponMoney);
            sb.Append(",Discount:").Append(discountRate);
            sb.Append(",BuyPrice:").Append(buyPrice);
            sb.Append(",GroupPrice:").Append(groupPrice);
            sb.Append(",DiscountPrice:").Append(discountPrice);
            sb.Append(",CommentCount:").Append(this.CommentCount);
            // Appended without quotes: the value is either the nested sales-property object or the
            // empty literal.
            sb.Append(",SalesProperty:").Append(this.SalesProperty);
            sb.Append("}");
            string str = sb.ToString();
            sb = null;
            return str;
        }
        /// <summary>
        /// 获取当前商品4个搜藏最多的商品记录集
        /// </summary>
        /// <returns>有则返回Json数据串,无则返回[]，错误返回null</returns>
        public string GetFavoritesByCurrentPro(int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(30001);
                return null;
            }
            // Cached per product id, and any non-empty cached string is returned. That includes
            // the "[]" stored when no rows are found, so later calls return "[]" rather than null.
            string data = CacheData.Get<string>("Product.GetFavoritesByCurrentPro" + this.ID);
            if (!string.IsNullOrEmpty(data))
            {
                return data;
            } 
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return null;
            }
            DataTable dt = null;
            // Table expression that ranks other products of the same type by how many favorites
            // rows each has, most first. pageSize caps how many rows are read.
            string sql = @"(select ProductId from F8_Favorites 
                                    WHERE ProductId in (select Id from T_Products where TypeId = "+this.TypeId+" and Id !="+this.ID+@" ) 
                                    GROUP BY ProductId ORDER BY count(ProductId) DESC) as e";
            try
            {
                dt = Factory.Open(sql, null, string.Empty, string.Empty, 0, pageSize);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                return null;
            }
            this.CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(30011);
                CacheData.Set("Product.GetFavoritesByCurrentPro" + this.ID, "[]", 300);
                return null;
            }
            int i = 0;
            Product product = null;
            double buyPrice = 0;
            double gPrice = 0;
            double discount = 1;
            double dPrice = 0;
            StringBuilder sb = new StringBuilder("[");
            foreach (DataRow dr in dt.Rows)
            {
                // The counter only decides whether a comma comes before the object.
                if (i == 0)
                {
                    sb.Append("{");
                    i++;
                }
                else 
                {
                    sb.Append(",{");
                }
                gPrice = 0;
                discount = 1;
                dPrice = 0;
                // Each id is loaded through Product.Create and priced for the current user at
                // quantity 1. erMsg ends up holding the last product's pricing message.
                product = Product.Create(_Convert.StrToLong(dr[0].ToString(), -1));
                buyPrice = product.GetGeneralPriceByUser(User.Current(), 1, out gPrice, out discount, out dPrice, out erMsg);
                sb.Append("Id:").Append(product.ID);
                sb.Append(",TypeId:").Append(product.TypeId);
                sb.Append(",Name:\"").Append(product.Name).Append("\"");
                sb.Append(",AliaName:\"").Append(product.AliaName).Append("\"");
                sb.Append(",Price:").Append(product.Price);
                sb.Append(",MarketPrice:").Append(product.MarketPrice);
                sb.Append(",MemberPrice:").Append(product.MemberPrice);
                sb.Append(",SmallImageUrl:\"").Append(product.SmallImageUrl).Append("\"");
                sb.Append(",BuyPrice:").Append(buyPrice);
                sb.Append(",GroupPrice:").Append(gPrice);
                sb.Append(",DiscountPrice:").Append(dPrice);
                sb.Append("}");
                
            }
            sb.Append("]");
            string resultJson = sb.ToString();
            sb = null;
            dt.Dispose();
            CacheData.Set("Product.GetFavoritesByCurrentPro" + this.ID, resultJson, 300);
            return resultJson;
 
        }

        /// <summary>
        /// 获取相关购买了该商品的商品记录集
        /// </summary>
        /// <param name="pageSize">每页数量大小</param>
        /// <param name="erMsg">输出参数,正常则为空，否则为错误描述</param>
        /// <returns>返回结果:正常返回Product集合列表对象,无则返回集合数量为0的集合对象</returns>
        public List<Product> GetSameBuyByCurrentPro(int pageSize, out string erMsg)
        {
            List<Product> comProducts = new List<Product>();
            OrderDetailCollection container = OrderDetailCollection.Create();
            // Order lines from any order that contains this product, excluding this product's own
            // lines, newest order first and capped at pageSize. A product bought alongside it in
            // several orders appears once per order line.
            List<OrderDetail> orderDetails = container.ChildrensByObject(" OrderId in (select OrderId from F8_OrderDetails where ProductId = "+this.ID+") and ProductId != "+this.ID+"", "OrderId desc", 0, pageSize, out erMsg);
            foreach (OrderDetail items in orderDetails)
            {
                comProducts.Add(items.Product);
            }
            return comProducts;
            
        }

        public override bool Update(bool isClearCache, out string erMsg)
        {
            //更新当前商品的缓存数据
            erMsg = string.Empty;
            // A failed check still evicts the cached copy, so the next Create reads the row again.
            if (!this.VerifyUpdate(out erMsg))
            {
                CacheData.Remove("Product." + ID); //清除商品的数据缓存
                return false;
            }
            // The field and value arrays pair up by position and equal QueryFields without Id; the
            // four Device columns take IsPc, IsMobile, IsWeixin and IsApp. A new column must go
            // into both arrays and QueryFields at the same position.
            Factory.FieldCollect fc = new Factory.FieldCollect(new string[] { "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "MasterId", "AliaName", "Name", "Price", "Valume", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", "ProductCode", "RelatedImages", "Integral", "SwapIntegral", "CouponMoney", "DiscountTypeId", "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "MaxIntegralToMoney", "SaleCount", "CommentCount", "MonthRecommend", "WaterMarkConfig", "UserId" });
            Factory.FieldValueCollect fvc = new Factory.FieldValueCollect(new object[] { SitePublicFunction.FormatDateTimeToString(this.DateTime), this.IsAudited ,this.ReleVirtualType,this.HtmlFileName,this.UpdateHTML,this.HtmlSaveDirectory,this.LastDevStatus, this.MasterId, this.AliaName, this.Name, this.Price, this.Valume, this.IsPc, this.IsMobile, this.IsWeixin, this.IsApp, this.MarketPrice, this.MemberPrice, this.Unit, this.Quantity, this.Weight, this.ProductCode, this.RelatedImages, this.Integral, this.SwapIntegral, this.CouponMoney, this.DiscountTypeId, this.IsLowerPrices, SitePublicFunction.FormatDateTimeToString(this.LowerPricesStartTime), SitePublicFunction.FormatDateTimeToString(this.LowerPricesEndTime), this.MaxIntegralToMoney, this.SaleCount, this.CommentCount, this.MonthRecommend, this.WaterMarkConfig ,this.UserId});
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            
            // Every failure path calls CloseFactory(true). CloseFactory(false) runs only after the
            // row update and SaveDeviceData both succeed.
            try
            {
                // Zero affected rows, such as an id no longer in the table, returns false with an
                // empty erMsg.
                if (Factory.Update(TableName, fc, fvc, "Id=" + this.ID) < 1)
                {
                    CloseFactory(true);
                    return false; 
                }
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.BuildReturnMsg(ex.Message);
                return false;
            }
            finally
            {
                // The finally evicts the cache entry whether the update succeeded, matched no rows
                // or threw.
                CacheData.Remove("Product." + ID); //清除商品的数据缓存
            }
            if (!this.SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false; 
            }
            CloseFactory(false);
            if (isClearCache)
            {
                // Base cache clearing depends on the caller's flag, but the popularity ranking is
                // refreshed after every successful update.
                ClearCache();
            }
            ProductCollection.RefreshPopularityRanking(1);
            return true; 
        }

        //清除当前对象的缓存
        public override void ClearCache()
        {
            base.ClearCache();
           
        }
        //Update前的检查
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Adds no checks of its own; erMsg is whatever the base reports.
            if (!base.VerifyUpdate(out erMsg))
            {
                return false;
            }
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            // Likewise passes the base result through unchanged.
            erMsg = string.Empty;
            if (!base.VerifyAdd(out erMsg))
            {
                return false;
            }
            return true;
        }
        //默认已经限制了参数不能为空
        public static Product Current()
        {
            // Reads the product id from the Id query-string parameter.
            return Product.Current("Id");
        }
        //根据URL特定参数名获取一个当前商品(如果ID无效则返回无效状态)，如果当前商品不存或不在访问周期内或不是已发布状态则当前程序终止，错误处理抛出异常
        public static Product Current(string urlProductParam)
        {
            // Reads the request of the current HTTP context, so this only works inside a web
            // request. A missing or non-numeric value becomes -1.
            long proId = _Convert.StrToLong(System.Web.HttpContext.Current.Request.QueryString[urlProductParam],-1);
            if (proId <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的商品URL参数:" + urlProductParam));
                // If SysError returns, the caller gets an unloaded product with ID -1.
                return Product.Create(-1);
            }
            Product p = Product.Create(proId);
            // A hidden product is reported the same way as a missing one. If SysError returns, the
            // product is still handed back.
            if (p.ID < 1 || !p.IsShow)
            {
                SitePublicFunction.SysError(new Exception("无效的商品:" + urlProductParam));
            }
            return p;
        }
        /// <summary>
        /// Used as this entity's TableID by the constructors and by the array overload of Create.
        /// </summary>
        public static long TableID = 17;
        /// <summary>
        /// Columns read for each product. Init and base.Init index these names, and Update writes
        /// the same list without Id.
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "DateTime", "IsAudited", "ReleVirtualType", "HtmlFileName", "UpdateHTML", "HtmlSaveDirectory", "LastDevStatus", "MasterId", "AliaName", "Name", "Price", "Valume", "DeviceP", "DeviceM", "DeviceW", "DeviceApp", "MarketPrice", "MemberPrice", "Unit", "Quantity", "Weight", "ProductCode", "RelatedImages", "Integral", "SwapIntegral", "CouponMoney", "DiscountTypeId", "isLowerPrices", "LowerPricesStartTime", "LowerPricesEndTime", "MaxIntegralToMoney", "SaleCount", "CommentCount", "MonthRecommend", "WaterMarkConfig", "UserId" };
    }
}
