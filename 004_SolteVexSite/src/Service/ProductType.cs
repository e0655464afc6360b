/*
 * Represents a product category on top of DataType: it loads one row by id or from a supplied row,
 * exposes the category's discount, member-group discount, points-to-money, comment, advisory,
 * encryption and property-list settings, and saves them in Update. Most setters raise an isChanged
 * flag only when the value differs, while Init writes the backing fields directly, so the flags
 * reflect edits made after loading. Update writes the row, then device data and the parent sync.
 * When any flag is raised, it copies the settings to each direct child and calls that child's
 * Update, which repeats the process down the tree, and then deletes child discount rows and
 * rewrites products.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Linq;
using Shove;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品类别管理类
    /// </summary>
    public class ProductType : DataType, IDisposable
    {
        /// <summary>
        /// Both parent ids start at -1 and are replaced by Init, which also passes -1 as the
        /// fallback when reading them.
        /// </summary>
        private long _DiscountParentId = -1;
        private long _GroupDisParentId = -1;

        /// <summary>
        /// Each flag is shared by a group of settings. Discount covers DiscountParentId,
        /// IsOpenDiscount and CoverContentDis; comments covers both comment switches; encryption
        /// covers the switch and the URL; advisory covers both advisory switches. The remaining
        /// flags each belong to one property.
        /// </summary>
        private bool isChangedDiscount;
        private bool isChangedIntegralToMoney;
        private bool isChangedGroupDiscount;
        private bool isChangedSearchPropertyIDS;
        private bool isChangedSalePropertyIDS;
        private bool isChangedComments;
        private bool isChangedEncryption;
        private bool isChangedAllowAdvisory;

        private int _MaxIntegralToMoney;

        /// <summary>
        /// Created on first access by ProductDiscount, UserGroupDiscount and Products, and dropped
        /// by _Dispose.
        /// </summary>
        private ProductDiscountCollection m_ProductDiscountCollection;
        private UserGroupDiscountCollection m_UserGroupDiscountCollection;
        private ProductCollection m_ProductCollection;

        /// <summary>
        /// 级联父Id (信息套用 级联父ID)
        /// </summary>
        public long DiscountParentId
        {
            set
            {
                // Setting the current value again leaves the flag as it is: going from 5 to 5
                // raises nothing, while going from 5 to 8 raises isChangedDiscount.
                if (_DiscountParentId != value)
                {
                    this.isChangedDiscount = true;
                }
                _DiscountParentId = value;
            }
            get
            {
                return _DiscountParentId;
            }
        }

        /// <summary>
        /// 级联父Id (会员组优惠套用 级联父ID)
        /// </summary>
        public long GroupDisParentId
        {
            set
            {
                // Only this property raises isChangedGroupDiscount, which makes Update delete the
                // direct children's member-group discount rows.
                if (_GroupDisParentId != value)
                {
                    this.isChangedGroupDiscount = true;
                }
                _GroupDisParentId = value;
            }
            get
            {
                return _GroupDisParentId;
            }
        }
        /// <summary>
        /// 图片
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return GetExtendPropertyToString("ImageUrl");
            }
        }

        bool _isOpenDiscount;
        /// <summary>
        /// 是否自定义折扣
        /// </summary>
        public bool IsOpenDiscount
        {
            set
            {
                // Shares isChangedDiscount with DiscountParentId and CoverContentDis, so a change
                // to any of the three starts the discount clean-up in Update.
                if (this._isOpenDiscount != value)
                {
                    this.isChangedDiscount = true;
                }
                this._isOpenDiscount = value;
            }
            get
            {
                return this._isOpenDiscount;
            }
        }

        bool _IsAllowComments;

        /// <summary>
        /// 是否允许商品评论
        /// </summary>
        public bool IsAllowComments
        {
            set
            {
                // IsAllowComments and IsAllowReplyComments share isChangedComments. In Update that
                // flag only triggers copying the settings to children; it has no content clean-up
                // of its own.
                if (this._IsAllowComments != value)
                {
                    this.isChangedComments = true;
                }
                this._IsAllowComments = value;
            }
            get
            {
                return this._IsAllowComments;
            }
        }

        bool _IsAllowReplyComments;
        /// <summary>
        /// 评论列表是否显示回复
        /// </summary>
        public bool IsAllowReplyComments
        {
            set
            {
                if (this._IsAllowReplyComments != value)
                {
                    this.isChangedComments = true;
                }
                this._IsAllowReplyComments = value;
            }
            get
            {
                return this._IsAllowReplyComments;
            }
        }

        /// <summary>
        /// 是否开启商品详情加密
        /// </summary>
        bool _IsEncryption;
        public bool IsEncryption
        {
            set 
            {
                // IsEncryption and SetEncryption share isChangedEncryption. As with comments, the
                // flag only starts propagation to children.
                if (this._IsEncryption != value)
                {
                    this.isChangedEncryption = true;
                }
                this._IsEncryption = value;
            }
            get 
            {
                return this._IsEncryption;
            }
        }

        string _SetEncryption = string.Empty;
        /// <summary>
        /// 详情加密URL
        /// </summary>
        public string SetEncryption
        {
            set
            {
                // String != compares ordinally, so a change in letter case alone counts as a
                // change.
                if (this._SetEncryption != value)
                {
                    this.isChangedEncryption = true;
                }
                this._SetEncryption = value;
            }
            get
            {
                return this._SetEncryption;
            }
        }

        bool _CoverContentDis;

        /// <summary>
        /// 覆盖商品折扣(子分类)
        /// </summary>
        public bool CoverContentDis
        {
            set
            {
                // Also raises isChangedDiscount. When true at Update, the products of this
                // category and its direct children take DiscountTypeId from this category.
                if (this._CoverContentDis != value)
                {
                    this.isChangedDiscount = true;
                }
                this._CoverContentDis = value;
            }
            get
            {
                return this._CoverContentDis;
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get
            {
                // Name is read and written through the extended-property store and is not in
                // Update's column list.
                return GetExtendPropertyToString("Name");
            }
            set
            {
                SetExtendProperty("Name", value);
            }
        }

        /// <summary>
        /// IsOpenRemark, IsContentShowDesc, IsCoverContentIntegral and PayInstalment have no change
        /// flag. Editing only these writes this row but does not push them to child categories.
        /// </summary>
        public bool IsOpenRemark { get; set; }

        public int MaxIntegralToMoney
        {
            set
            {
                // Raises isChangedIntegralToMoney. Update rewrites products with this cap only
                // when IsCoverContentIntegral is also true.
                if (this._MaxIntegralToMoney != value)
                {
                    this.isChangedIntegralToMoney = true;
                }
                this._MaxIntegralToMoney = value;
            }
            get
            {
                return this._MaxIntegralToMoney;
            }
        }

        public bool IsContentShowDesc { get; set; }

        /// <summary>
        /// Init does not load this value and Update does not save it, so it is false on each new
        /// instance unless the caller sets it before calling Update.
        /// </summary>
        public bool IsCoverContentIntegral { get; set; }

        public string PayInstalment { get; set; }

        private string _SearchPropertyIDS = string.Empty;
        /// <summary>
        /// 用于搜索的商品属性ID列表,其他ID间使用逗号分隔.
        /// </summary>
        public string SearchPropertyIDS
        {
            set
            {
                if (_SearchPropertyIDS != value)
                {
                    this.isChangedSearchPropertyIDS = true;
                }
                this._SearchPropertyIDS = value;
                // The cached list is cleared on every set, even when the value is unchanged, so
                // the next read of SearchPropertys rebuilds it.
                this._SearchPropertys = null;
            }
            get { return this._SearchPropertyIDS; }
        }
        private List<ProductPropertyKey> _SearchPropertys = null;
        /// <summary>
        /// 用于搜索的商品属性集合
        /// </summary>
        public List<ProductPropertyKey> SearchPropertys
        {
            get
            {
                // Builds the list once and caches it until SearchPropertyIDS is set or Init
                // reloads. The string is split on commas with empty pieces dropped, and each piece
                // is parsed to a long with -1 as the fallback given to StrToLong. For example,
                // "3,,12" yields the ids 3 and 12, and an empty string yields an empty id array.
                if (_SearchPropertys != null) return _SearchPropertys;
                else
                {
                    string[] propertyValues = SearchPropertyIDS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    int i = 0;
                    long[] propertyValueIds = new long[propertyValues.Length];
                    foreach (string propertyValue in propertyValues)
                    {
                        propertyValueIds[i++] = Shove._Convert.StrToLong(propertyValue, -1);
                    }
                    _SearchPropertys = ProductPropertyKey.Create(propertyValueIds);
                    return _SearchPropertys;
                }
            }
        }

        private string _SalePropertyIDS = string.Empty;
        /// <summary>
        /// 销售属性值ID
        /// </summary>
        public string SalePropertyIDS
        {
            set
            {
                if (_SalePropertyIDS != value)
                {
                    this.isChangedSalePropertyIDS = true;
                }
                this._SalePropertyIDS = value;
                this._SalePropertys = null;
            }
            get { return this._SalePropertyIDS; }
        }
        private List<ProductPropertyKey> _SalePropertys = null;
        /// <summary>
        /// 销售属性
        /// </summary>
        public List<ProductPropertyKey> SalePropertys
        {
            get
            {
                // Uses the same cached build as SearchPropertys, over SalePropertyIDS, which Init
                // reads from the PropertyKeys column and Update writes back there.
                if (_SalePropertys != null) return _SalePropertys;
                else
                {
                    string[] propertyValues = SalePropertyIDS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    int i = 0;
                    long[] propertyValueIds = new long[propertyValues.Length];
                    foreach (string propertyValue in propertyValues)
                    {
                        propertyValueIds[i++] = Shove._Convert.StrToLong(propertyValue, -1);
                    }
                    _SalePropertys = ProductPropertyKey.Create(propertyValueIds);
                    return _SalePropertys;
                }
            }
        }

        /// <summary>
        /// 父级类别
        /// </summary>
        public ProductType Parent
        {
            get
            {
                // Returns null for a ParentId below 1 or equal to this ID, so a category pointing
                // at itself is not followed. Otherwise a new instance is created on each access.
                if (this.ParentId < 1 || this.ParentId == this.ID)
                {
                    return null;
                }
                return ProductType.Create(this.ParentId);
            }
        }

        /// <summary>
        /// 初级类型
        /// </summary>
        public List<ProductType> Childrens
        {
            get
            {
                string erMsg = string.Empty;
                // Each access calls ChildrensByObject again for direct children, meaning rows
                // whose ParentId equals this ID, for the current visit device. They are ordered by
                // [Order] ascending and then Id descending, and the error message is discarded.
                // Update reads this property several times, so each read is a separate call.
                string condition = "ParentId=" + this.ID;
                return ProductTypeCollection.Create().ChildrensByObject((SitePublicEnum.DeviceDataType)CachePage.CurrentVisitDevice, condition, "[Order] asc,[Id] desc", 0, 0, out erMsg);
            }
        }

        /// <summary>
        /// 产品折扣集合
        /// </summary>
        public ProductDiscountCollection ProductDiscount
        {
            get
            {
                // Created on first access and reused until _Dispose clears the reference.
                if (m_ProductDiscountCollection == null)
                {
                    m_ProductDiscountCollection = ProductDiscountCollection.Create();
                }
                return m_ProductDiscountCollection;
            }
        }
        /// <summary>
        /// 用户组优惠集合
        /// </summary>
        public UserGroupDiscountCollection UserGroupDiscount
        {
            get
            {
                if (m_UserGroupDiscountCollection == null)
                {
                    m_UserGroupDiscountCollection = UserGroupDiscountCollection.Create();
                }
                return m_UserGroupDiscountCollection;
            }
        }


        /// <summary>
        /// 产品集合
        /// </summary>
        public ProductCollection Products
        {
            get
            {
                if (m_ProductCollection == null)
                {
                    m_ProductCollection = ProductCollection.Create();
                }
                return m_ProductCollection;

            }
        }

        bool _IsAllowReplyAdvisory;
        public bool IsAllowReplyAdvisory
        {
            get { return _IsAllowReplyAdvisory; }
            set 
            {
                // IsAllowReplyAdvisory and IsAllowAdvisory share isChangedAllowAdvisory, which
                // only starts propagation to children in Update.
                if (this._IsAllowReplyAdvisory != value)
                {
                    this.isChangedAllowAdvisory = true;
                }
                this._IsAllowReplyAdvisory = value;
            }
        }

        bool _IsAllowAdvisory;
        public bool IsAllowAdvisory
        {
            get { return _IsAllowAdvisory; }
            set 
            {
                if (this._IsAllowAdvisory != value)
                {
                    this.isChangedAllowAdvisory = true;
                }
                this._IsAllowAdvisory = value; 
            }
        }

        protected ProductType()
            : this(-1)
        {
        }

        protected ProductType(long id)
        {
            base.TableID = ProductType.TableID;
            // An id of 0 or less, or a factory that fails to open, gives ID -1 without a query. A
            // query exception or an empty result returns before Init and does not set ID.
            if (id > 0 && this.OpenFactory(false))
            {
                DataTable dt = null;
                try
                {
                    dt = this.Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(ProductType.QueryFields), "Id=" + id, string.Empty, 0, 0);
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return;
                }
                this.CloseFactory(false);
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                this.Init(dt.Rows[0]);
                dt.Dispose();
            }
            else
            {
                this.ID = -1;
            }
        }

        protected ProductType(DataRow rowInfo)
        {
            base.TableID = ProductType.TableID;
            this.Init(rowInfo);
        }

        protected override void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1. Otherwise base.Init runs first and the category columns
            // are read next, each with a fallback: -1 for parent ids, false for switches and 0 for
            // the points cap. DataRow throws for a column name it lacks, so rows given to
            // Create(DataRow) must carry all of these columns.
            if (rowInfo != null)
            {
                base.Init(rowInfo);
                this._DiscountParentId = Shove._Convert.StrToLong(rowInfo["DiscountParentId"].ToString(), -1);
                this._GroupDisParentId = Shove._Convert.StrToLong(rowInfo["GroupDisParentId"].ToString(), -1);
                
                this._isOpenDiscount = Shove._Convert.StrToBool(rowInfo["isOpenDiscount"].ToString(), false);
                // Backing fields are written directly, so loading does not raise the property
                // flags; the cached property lists are cleared.
                this._SalePropertyIDS = rowInfo["PropertyKeys"].ToString();
                this._SalePropertys = null;
                this._SearchPropertyIDS = rowInfo["ScreeningKeys"].ToString();
                this._SearchPropertys = null;

                // IsOpenRemark and IsContentShowDesc are auto-properties, so assigning them here
                // has no flag side effect either.
                this.IsOpenRemark = Shove._Convert.StrToBool(rowInfo["IsOpenRemark"].ToString(), false);
                // Each value goes through ToString first, so a DBNull column arrives as an empty
                // string before conversion.
                this._MaxIntegralToMoney = Shove._Convert.StrToInt(rowInfo["MaxIntegralToMoney"].ToString(), 0);

                this.IsContentShowDesc = Shove._Convert.StrToBool(rowInfo["IsContentShowDesc"].ToString(), false);
                this._CoverContentDis = Shove._Convert.StrToBool(rowInfo["CoverContentDis"].ToString(), false);
                this.PayInstalment = rowInfo["PayInstalment"].ToString();


                // These write the backing fields directly, so loading does not raise the
                // comments, encryption or advisory flags.
                this._IsAllowComments = Shove._Convert.StrToBool(rowInfo["IsAllowComments"].ToString(), false);
                this._IsAllowReplyComments = Shove._Convert.StrToBool(rowInfo["IsAllowReplyComments"].ToString(), false);
                // DataRow looks up a column name without regard to case when there is no exact
                // match, so "IsEncryption" here finds the isEncryption column listed in
                // QueryFields.
                this._IsEncryption = Shove._Convert.StrToBool(rowInfo["IsEncryption"].ToString(), false);
                this._SetEncryption = rowInfo["SetEncryption"].ToString();
                this._IsAllowAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowAdvisory"].ToString(), false);
                this._IsAllowReplyAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowReplyAdvisory"].ToString(), false);
            }
            else
            {
                ID = -1;
            }
        }


        /// <summary>
        /// 初始化ProductType 类新的实例
        /// </summary>
        /// <returns>ProductType实例</returns>
        public static ProductType Create()
        {
            // The parameterless constructor passes -1, so the instance has ID -1 and no row is
            // read.
            return new ProductType();
        }

        /// <summary>
        /// 用指定的ID创建ProductType的新实例
        /// </summary>
        /// <param name="id">产品类型编号</param>
        /// <returns>ProductType实例</returns>
        public static ProductType Create(long id)
        {
            // Create(long) and Create(DataRow) go through ServiceFactoryCreator rather than
            // calling the constructors directly.
            return ServiceFactoryCreator.Create<ProductType>(id, 600);
        }

        /// <summary>
        /// 用指定数据行创建ProductType的新实例
        /// </summary>
        /// <param name="rowInfo">产品类型的数据</param>
        /// <returns>ProductType实例</returns>
        public static ProductType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<ProductType>(rowInfo, 600);
        }

        /// <summary>
        /// 用指定编号集合初始化ProductType实例集合
        /// </summary>
        /// <param name="ids">ProductType编号的集合</param>
        /// <returns>ProductType实例集合</returns>
        public static List<ProductType> Create(long[] ids)
        {
            // Builds the list for TableID from the given ids using the same QueryFields column
            // list.
            return ServiceFactoryCreator.Create<ProductType, ProductType>(TableID, ids, QueryFields);
        }

        /// <summary>
        /// 用指定编号集合初始化ProductType实例集合（DataFactory.CreateGeneral 所取的形式）
        /// </summary>
        public static List<SolteVex.Site.Business.Navigate.Base.IService> CreateGeneral(long[] ids)
        {
            return ServiceFactoryCreator.Create<ProductType, SolteVex.Site.Business.Navigate.Base.IService>(TableID, ids, QueryFields);
        }

        private bool isDispose;
        public static long TableID = 18;
        /// <summary>
        /// Column list for the id constructor and batch creation. It has to cover every column Init
        /// reads, and Update writes the same columns except Id.
        /// </summary>
        public static string[] QueryFields = new string[] { 
                "Id", 
                "NavigateId", 
                "isOpenDiscount", 
                "ParentId", 
                "ParentIDList", 
                "DiscountParentId",
                "GroupDisParentId",
                "DeviceP", 
                "DeviceM", 
                "DeviceW", 
                "DeviceApp", 
                "LastDevStatus",
                "HasChild",
                "isOpenChecked",
                "AuditBrowsePage",
                "IsAllowComments",
                "IsAllowReplyComments",
                "isEncryption",
                "SetEncryption",
                "IsAllowAdvisory",
                "IsAllowReplyAdvisory",
                "IsOpenRemark", 
                "PropertyKeys",
                "ScreeningKeys", 
                "MaxIntegralToMoney",
                "IsContentShowDesc",
                "CoverContentDis",
                "PayInstalment",
                "Hierarchy",
                "IsMust",
                "IsHide",
                "HtmlFileName",
                "HtmlSaveDirectory"
            };


        ~ProductType()
        {
        }

        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Public and idempotent through isDispose. It only drops the references to the three
        /// collections, and their getters would create new ones on the next access.
        /// </summary>
        public void _Dispose()
        {
            if (isDispose)
            {
                return;
            }

            this.m_ProductDiscountCollection = null;
            this.m_UserGroupDiscountCollection = null;
            this.m_ProductCollection = null;

            isDispose = true;
        }

        /// <summary>
        /// 更新信息类型，调度修改子类对应的折扣
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            // Verification runs before any database work. When it fails, its message is returned
            // through erMsg and nothing is written.
            if (!this.VerifyUpdate(out erMsg)) return false;

            // fields and values are paired by position: values[k] is written to fields[k], so both
            // arrays must keep the same order and length (32 each). The pairings include DeviceP
            // with IsPc, DeviceM with IsMobile, DeviceW with IsWeixin, DeviceApp with IsApp,
            // PropertyKeys with SalePropertyIDS and ScreeningKeys with SearchPropertyIDS. Id is
            // not written; it only forms the where clause.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(
                new string[] { "NavigateId", 
                    "isOpenDiscount", 
                    "ParentId", 
                    "ParentIDList", 
                    "DiscountParentId",
                    "GroupDisParentId",
                    "DeviceP",
                    "DeviceM",
                    "DeviceW", 
                    "DeviceApp",
                    "LastDevStatus",
                    "HasChild",
                    "isOpenChecked",
                    "AuditBrowsePage",
                    "IsAllowComments",
                    "IsAllowReplyComments",
                    "isEncryption",
                    "SetEncryption",
                    "IsAllowAdvisory",
                    "IsAllowReplyAdvisory",
                    "IsOpenRemark", 
                    "PropertyKeys",
                    "ScreeningKeys", 
                    "MaxIntegralToMoney",
                    "IsContentShowDesc",
                    "CoverContentDis",
                    "PayInstalment",
                    "Hierarchy",
                    "IsMust",
                    "IsHide",
                    "HtmlFileName",                   
                    "HtmlSaveDirectory"
                });
            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(
               new object[] {
                    this.NavigateId,
                    this.IsOpenDiscount,
                    this.ParentId,
                    this.ParentIDList,
                    this.DiscountParentId,
                    this.GroupDisParentId,
                    this.IsPc,
                    this.IsMobile,
                    this.IsWeixin,
                    this.IsApp,
                    this.LastDevStatus,
                    this.HasChild,
                    this.IsOpenChecked,
                    this.AuditBrowsePage,
                    this.IsAllowComments,
                    this.IsAllowReplyComments,
                    this.IsEncryption,
                    this.SetEncryption,                    
                    this.IsAllowAdvisory,
                    this.IsAllowReplyAdvisory,
                    this.IsOpenRemark,
                    this.SalePropertyIDS,
                    this.SearchPropertyIDS,
                    this.MaxIntegralToMoney,
                    this.IsContentShowDesc,
                    this.CoverContentDis,
                    this.PayInstalment,
                    this.Hierarchy,
                    this.IsMust,
                    this.IsHide,
                    this.HtmlFileName,                    
                    this.HtmlSaveDirectory
                });

            // If the factory cannot be opened, Update returns false without setting erMsg here.
            if (!this.OpenFactory(true))
            {
                return false;
            }

            try
            {
                // The steps run in this order: the row update, SaveDeviceData,
                // UpdateDeviceContent, SyncParent, then propagation to children. Each failing step
                // closes the factory with true before returning false.
                this.Factory.Update(this.TableName,
                    fields,
                    values,
                    "Id=" + this.ID);

                if (!this.SaveDeviceData(out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }

                if (!this.UpdateDeviceContent(out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }

                if (!this.SyncParent(out erMsg))
                {
                    this.CloseFactory(true);
                    return false;
                }


                // 获取所有下级类别
                string[] ids = new string[Childrens.Count];
                // ids is sized from one Childrens call and filled by the loop below, with i
                // counting the entries written. i stays 0 when no flag is raised or there are no
                // children.
                int i = 0;
                // Besides this class's flags, the base flags isChangedAudit and isChangedParentId
                // also start propagation. When none is raised, the child loop and the clean-up
                // below are skipped entirely.
                if (this.isChangedDiscount || this.isChangedGroupDiscount || this.isChangedIntegralToMoney || this.isChangedSalePropertyIDS || this.isChangedSearchPropertyIDS
                    || isChangedComments || isChangedAllowAdvisory || isChangedEncryption || isChangedAudit || isChangedParentId)
                {
                    if (Childrens.Count > 0)
                    {
                        foreach (ProductType _productType in Childrens)
                        {
                            // Each child is reset through ResetParent and then given this
                            // category's settings through its setters, so the child's own flags
                            // rise only where its value differs. The child's Update then repeats
                            // the whole process for its own children. For example, turning
                            // CoverContentDis on here sets it on a child that had it off, which
                            // raises that child's isChangedDiscount and makes it rewrite its own
                            // products.
                            _productType.ResetParent();
                            _productType.SalePropertyIDS = this.SalePropertyIDS;
                            _productType.SearchPropertyIDS = this.SearchPropertyIDS;
                            _productType.IsOpenDiscount = this.IsOpenDiscount;
                            _productType.DiscountParentId = this.DiscountParentId;
                            _productType.GroupDisParentId = this.GroupDisParentId;
                            _productType.IsOpenRemark = this.IsOpenRemark;
                            _productType.MaxIntegralToMoney = this.MaxIntegralToMoney;
                            _productType.IsContentShowDesc = this.IsContentShowDesc;
                            _productType.CoverContentDis = this.CoverContentDis;
                            _productType.IsAllowComments = this.IsAllowComments;
                            _productType.IsAllowReplyComments = this.IsAllowReplyComments;
                            _productType.IsEncryption = this.IsEncryption;
                            _productType.SetEncryption = this.SetEncryption;
                            _productType.IsAllowAdvisory = this.IsAllowAdvisory;
                            _productType.IsAllowReplyAdvisory = this.IsAllowReplyAdvisory;
                            _productType.IsOpenChecked = this.IsOpenChecked;
                            _productType.AuditBrowsePage = this.AuditBrowsePage;
                            // The first child that fails to save stops the loop, and erMsg then
                            // carries that child's message.
                            if (!_productType.Update(out erMsg))
                            {
                                this.CloseFactory(true);
                                return false;
                            }
                            ids[i] = _productType.ID.ToString();
                            i++;
                        }
                    }
                        // 修改所有下级类别中的内容 商品折扣/限制积分/会员折扣
                        #region 修改所有下级类别中的内容 商品折扣/限制积分/会员折扣
                        string condition = "TypeId in (" + string.Join(",", ids) + ")";
                        // Example: children 3 and 7 give "TypeId in (3,7)". Only direct children
                        // are matched; grandchildren are handled by the children's own Update.
                        // Without children the list is empty, so the category-level removals below
                        // are skipped. Products are matched in this category and its direct
                        // children.
                        string productCondition = "TypeId in (" + this.ID + (i > 0 ? "," + string.Join(",", ids, 0, i) : string.Empty) + ")";
                        // Runs when DiscountParentId, IsOpenDiscount or CoverContentDis changed
                        // through a setter. With ID 10 and children 3 and 7, productCondition is
                        // "TypeId in (10,3,7)".
                        if (this.isChangedDiscount)
                        {
                            // With CoverContentDis set, products in this and the child categories
                            // take their discount from this category, and their per-product
                            // discount rows are deleted.
                            if (CoverContentDis)
                            {
                                // Every product in this category or a direct child gets
                                // DiscountTypeId set to this ID and is saved one at a time. The
                                // first failed save returns false.
                                List<Product> list = ProductCollection.Create().ChildrensByObject(productCondition, string.Empty, 0, 0, out erMsg);
                                foreach (Product pArticle in list)
                                {
                                    pArticle.DiscountTypeId = this.ID;
                                    if (!pArticle.Update(out erMsg))
                                    {
                                        this.CloseFactory(true);
                                        return false;
                                    }
                                }
                                // Deletes discount rows for every product whose TypeId is this or
                                // one of the child categories.
                                if (!ProductDiscountCollection.Create().Remove("ProductId in (select Id from T_Products where " + productCondition + ")", out erMsg))
                                {
                                    this.CloseFactory(true);
                                    return false;
                                }
                            }

                            // Runs whether or not CoverContentDis is set, and deletes the
                            // product-discount rows whose TypeId is a direct child.
                            if (i > 0 && !ProductDiscountCollection.Create().Remove(condition, out erMsg))
                            {
                                this.CloseFactory(true);
                                return false;
                            }
                        }

                        if (this.isChangedGroupDiscount)
                        {
                            // Deletes the direct children's member-group discount rows, using the
                            // same child-id condition.
                            if (i > 0 && !UserGroupDiscountCollection.Create().Remove(condition, out erMsg))
                            {
                                this.CloseFactory(true);
                                return false;
                            }
                        }
                        // Requires both a changed cap and IsCoverContentIntegral. Each product in
                        // this category and its direct children gets the cap and is saved, and a
                        // failed save returns false.
                        if (isChangedIntegralToMoney && IsCoverContentIntegral)
                        {
                            List<Product> list = ProductCollection.Create().ChildrensByObject(productCondition, string.Empty, 0, 0, out erMsg);
                            foreach (Product pArticle in list)
                            {
                                pArticle.MaxIntegralToMoney = this.MaxIntegralToMoney;
                                if (!pArticle.Update(out erMsg))
                                {
                                    this.CloseFactory(true);
                                    return false;
                                }
                            }
                        }

                        #endregion
                }
            }
            catch (Exception efException)
            {
                // Any exception from the steps or the child updates lands here. The factory is
                // closed with true, the cached entry keyed "ProductType." plus the ID (for example
                // "ProductType.10") is removed, and the exception message becomes erMsg.
                this.CloseFactory(true);
                CacheData.Remove("ProductType." + this.ID);
                erMsg = efException.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            // Reached only when every step succeeded. The query cache and this instance's cache
            // are refreshed after the factory is closed, and the paths that return false above
            // skip both.
            this.CloseFactory(false);

            SolteVex.Site.Business.Query.QueryCacheProxy.Update(this);
            this.ClearCache();

            return true;
        }

        /// <summary>
        /// 获取当前信息操作类
        /// </summary>
        /// <returns></returns>
        public static ProductType Current()
        {
            // Reads the category id from the query-string key "TypeId".
            return Current("TypeId");
        }

        /// <summary>
        /// 按指定const.UrlParams参数获取当前信息操作类的实例
        /// </summary>
        /// <param name="urlTypeParam">urlInfoParam如const.UrlParams.Shove_CEID</param>
        /// <returns>指定NavigateId信息操作类</returns>
        public static ProductType Current(string urlTypeParam)
        {
            // HttpContext.Current is only set while a request is being handled, so calling this
            // outside a request throws. The value is parsed with -1 as the fallback given to
            // StrToLong, and any id of 0 or less is reported through SysError with null returned.
            long id = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlTypeParam], -1);
            if (id <= 0)
            {
                SitePublicFunction.SysError(new Exception("无效的商品类别URL参数:" + urlTypeParam));
                return null;
            }
            // An id that produces a category with ID below 1 is reported the same way. Callers get
            // null in both cases and must check for it before use.
            ProductType business = ProductType.Create(id);
            if (business.ID < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的商品类别:" + urlTypeParam));
                return null;
            }
            return business;
        }
    }
}
