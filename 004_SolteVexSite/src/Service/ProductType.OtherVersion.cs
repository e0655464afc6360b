/*
 * Product category record stored through the DataType base, with change tracking on the settings
 * that products and child categories inherit. Init fills the backing fields straight from the row,
 * so loading never raises the isChanged flags; only a later property set that actually changes a
 * value does. Update saves the row, then calls SaveDeviceData, UpdateDeviceContent and SyncParent
 * in order. When any tracked flag is raised, it copies the category's settings to each direct
 * child and saves it, then rewrites or removes product and discount records for this category and
 * its children. Related collections are built lazily and dropped by _Dispose, and Current resolves
 * a category from the request query string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

using Shove;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SitePublicEnum;

using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 类:ProductType
    /// TableID:18
    /// TableName:T_ProductTypes
    /// </summary>
    public class ProductType : DataType, IDisposable
    {
    #region Identity Code

        /// <summary>
        /// 表ID
        /// </summary>
        public static long TableID = 18;
        /// <summary>
        /// 查询所用的相关表字段集合
        /// </summary>
        public static string[] QueryFields = new string[]
        {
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
            "Hierarchy",
            "IsMust",
			"IsHide",
            "HtmlFileName",
            "HtmlSaveDirectory"
        };
        /// <summary>
        /// Raised by the IsOpenDiscount, DiscountParentId and CoverContentDis setters. In Update it
        /// triggers the child copy and, when CoverContentDis is true, the product discount rewrite.
        /// </summary>
        private bool isChangedDiscount = false;
         //因为不是所有的(类别修改的时候)都会去修改商品价格,并且修改商品价格因为数值关系比较需要函数
        //所以与商品同时修改了这项才重新计算,比先计算后比较省资源

        private bool isChangedIntegralToMoney = false;//因为不是所有的类别修改都会去更改价格即 错误的调用进来会浪费资源存在
        //所以与商品同逻辑一样具体判断修改的字段才进行对应的处理

        private bool isChangedGroupDiscount = false;
        /// <summary>
        /// Raised by the SearchPropertyIDS setter. In Update it only counts toward starting the
        /// child copy.
        /// </summary>
        private bool isChangedSearchPropertyIDS = false;
        /// <summary>
        /// Raised by the SalePropertyIDS setter. Like the search flag, it only counts toward
        /// starting the child copy.
        /// </summary>
        private bool isChangedSalePropertyIDS = false;
        private bool isChangedComments = false;//当修改该值时要同时修改其属性下的商品
        private bool isChangedEncryption=false;//当修改该值时要同时修改其属性下的商品 isEncryption SetEncryption字段均属于改值将要更改的范围所以对应一个标志判断就可以了
        private bool isChangedAllowAdvisory=false;//当修改该值时要同时修改其属性下的商品 (是否允许商品咨询) IsAllowAdvisory,(是否允许回复咨询) IsAllowReplyAdvisory 均属于改值将要更改的范围所以对应一个标志判断就可以了

        /// <summary>
        /// Set by _Dispose so that repeated Dispose calls or the finalizer return at once.
        /// </summary>
        private bool isDispose;//是否已经回收资源

        #endregion

        #region 实例变量与属性
        /// <summary>
        /// These backing fields are written directly by Init and only through the setters
        /// elsewhere. As a result, the flags reflect edits made after loading and not the load
        /// itself.
        /// </summary>
        private bool _isOpenDiscount = false;
        private long _DiscountParentId = -1;//商品优惠类别
        private long _GroupDisParentId = -1;//会员组优惠类别
        public long DiscountParentId
        {
            get { return _DiscountParentId; }
            set
            {
                // All flags here are private and only ever assigned true, so once raised a flag
                // stays raised for the life of the instance.
                if (_DiscountParentId != value)
                {
                    isChangedDiscount = true;
                }
                _DiscountParentId = value;
            }
        }

        /// <summary>
        /// A change here raises isChangedIntegralToMoney. In Update that leads to the
        /// MaxIntegralToMoney pass over products when IsCoverContentIntegral is true.
        /// </summary>
        public long GroupDisParentId
        {
            get { return _GroupDisParentId; }
            set
            {
                if (_GroupDisParentId != value)
                {
                    isChangedIntegralToMoney = true;
                }
                _GroupDisParentId = value;
            }
        }
        /// <summary>
        /// 类别图片
        /// </summary>
        public string ImageUrl
        {
            // Read-only here: the value comes from the base's extended properties.
            get
            {
                return GetExtendPropertyToString("ImageUrl");
            }
        }

        /// <summary>
        /// 是否开启优惠
        /// </summary>
        public bool IsOpenDiscount
        {
            get { return _isOpenDiscount; }
            set
            {
                if (_isOpenDiscount != value)
                {
                    isChangedDiscount = true;
                }
                _isOpenDiscount = value;
            }
        }

        //属性评论设置(是否开启商品评论,是否开启回复商品评论)
        private bool _IsAllowComments = false;
        private bool _IsAllowReplyComments = false;

        //是否允许开启商品评论
        public bool IsAllowComments
        {
            get { return _IsAllowComments; }
            set
            {
                // Either comment setting raises the same flag, and Update then copies both values
                // to the children.
                if (_IsAllowComments != value)
                {
                    isChangedComments = true;
                }
                _IsAllowComments = value;
            }
        }
        public bool IsAllowReplyComments
        {
            get { return _IsAllowReplyComments; }
            set
            {
                if (_IsAllowReplyComments != value)
                {
                    isChangedComments = true;
                }
                _IsAllowReplyComments = value;
            }
        }

        //(是否允许文章,和留言信息加密) IsEncryption,(加密数据) SetEncryption 具体怎么处理参看IsAllowComments、IsAllowReplyComments的相关处理过程
        private bool _IsEncryption = false;
        private string _SetEncryption = string.Empty;

        public bool IsEncryption
        {
            get { return _IsEncryption; }
            set
            {
                if (_IsEncryption != value)
                {
                    isChangedEncryption = true;
                }
                _IsEncryption = value;
            }
        }

        public string SetEncryption
        {
            get { return _SetEncryption; }
            set
            {
                // String != compares by value, so assigning an equal string does not raise the
                // flag.
                if (_SetEncryption != value)
                {
                    isChangedEncryption = true;
                }
                _SetEncryption = value;
            }
        }
        //(是否允许商品咨询) IsAllowAdvisory,(是否允许回复咨询) IsAllowReplyAdvisory 
        private bool _IsAllowAdvisory = false;
        private bool _IsAllowReplyAdvisory = false;
        public bool IsAllowAdvisory
        {
            get { return _IsAllowAdvisory; }
            set
            {
                // Both advisory settings share one flag, as the comments above say.
                if (_IsAllowAdvisory != value)
                {
                    isChangedAllowAdvisory = true;
                }
                _IsAllowAdvisory = value;
            }
        }
        public bool IsAllowReplyAdvisory
        {
            get { return _IsAllowReplyAdvisory; }
            set
            {
                if (_IsAllowReplyAdvisory != value)
                {
                    isChangedAllowAdvisory = true;
                }
                _IsAllowReplyAdvisory = value;
            }
        }


        /// <summary>
        /// 获取或设置名称
        /// </summary>
        public string Name
        {
            get
            {
                return GetExtendPropertyToString("Name");
            }
            set
            {
                // Name is kept in the base's extended properties rather than in a field of this
                // class.
                SetExtendProperty("Name", value);
            }
        }

        /// <summary>
        /// 是否开启申请
        /// </summary>
        public bool IsOpenRemark { get; set; }

        private int _MaxIntegralToMoney = 0;
        /// <summary>
        /// 最大抵用货币
        /// </summary>
        public int MaxIntegralToMoney
        {
            get { return _MaxIntegralToMoney; }
            set
            {
                // Raised only on a real change; Update uses it to push the new amount to products
                // when IsCoverContentIntegral is true.
                if (_MaxIntegralToMoney != value)
                {
                    isChangedIntegralToMoney = true;
                }
                _MaxIntegralToMoney = value;
            }
        }

        /// <summary>
        /// 是否在目标内容(文章 | 属性)显示类别信息
        /// </summary>
        public bool IsContentShowDesc { get; set; }

     
        private bool _CoverContentDis = false;
        /// <summary>
        /// 是否覆盖目标内容(商品)优惠,默认为假
        /// </summary>
        public bool CoverContentDis
        {
            get { return _CoverContentDis; }
            set
            {
                // Raises the discount flag, so switching coverage on or off alone is enough to
                // start the product discount pass.
                if (_CoverContentDis != value)
                {
                    isChangedDiscount = true;
                }
                _CoverContentDis = value;
            }
        }

        /// <summary>
        /// 是否覆盖目标内容(商品)货币
        /// </summary>
        public bool IsCoverContentIntegral {get;set;}

        /// <summary>
        /// 商品分期付款(比如 3期|2期)
        /// </summary>
        public string PayInstalment { get; set; }

        private string _SearchPropertyIDS = string.Empty;
        /// <summary>
        /// 搜索属性
        /// </summary>
        public string SearchPropertyIDS
        {
            get { return _SearchPropertyIDS; }
            set
            {
                if (_SearchPropertyIDS != value)
                {
                    isChangedSearchPropertyIDS = true;
                }
                // Assigning the raw list clears the parsed cache, so the next SearchPropertys read
                // parses the new text.
                _SearchPropertyIDS = value;
                _SearchPropertys = new long[] { };
            }
        }

        /// <summary>
        /// Cache of parsed search property ids; an empty array means "not parsed yet" or "no ids".
        /// </summary>
        private long[] _SearchPropertys = new long[] { };
        /// <summary>
        /// 搜索属性
        /// </summary>
        public List<ProductPropertyKey> SearchPropertys
        {
            get
            {
                // The cache is used only when non-empty. An empty id list is reparsed on every
                // read, which again yields an empty array.
                if (_SearchPropertys.Length > 0)
                {
                    return ProductPropertyKey.Create(_SearchPropertys);//首先返回已根据逗号分隔的符串处理过的数组
                }
                // Example: "12,,15,x" splits to "12","15","x" because empty entries are dropped,
                // and becomes 12, 15, -1.
                string[] PropertyIDS = SearchPropertyIDS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                int Num = 0; long[] Pro_IDS = new long[PropertyIDS.Length];
                // An entry that is not a number becomes -1 and is still passed to
                // ProductPropertyKey.Create.
                foreach (string _pro_id in PropertyIDS) { Pro_IDS[Num++] = Shove._Convert.StrToLong(_pro_id, -1); }//置换数组完成
                _SearchPropertys = Pro_IDS;//设置SearchPropertys
                return ProductPropertyKey.Create(Pro_IDS);
            }
        }

        private string _SalePropertyIDS = string.Empty;
        /// <summary>
        /// 销售属性
        /// </summary>
        public string SalePropertyIDS
        {
            get { return _SalePropertyIDS; }
            set
            {
                if (_SalePropertyIDS != value)
                {
                    isChangedSalePropertyIDS = true;
                }
                _SalePropertyIDS = value;
                // Clears the parsed sale cache so SalePropertys reparses after the raw list
                // changes.
                _SalePropertys = new long[] { };
            }
        }

        private long[] _SalePropertys = new long[] { };
        /// <summary>
        /// 获取销售属性
        /// </summary>
        public List<ProductPropertyKey> SalePropertys
        {
            get
            {
                if (_SalePropertys.Length > 0)
                {
                    return ProductPropertyKey.Create(_SalePropertys);//首先返回已根据逗号分隔的符串处理过的数组
                }

                // Parsed the same way as the search list, for example "4,9" to 4 and 9, and cached
                // until SalePropertyIDS is assigned again.
                string[] PropertyIDS = SalePropertyIDS.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                int Num = 0; long[] Pro_IDS = new long[PropertyIDS.Length];
                foreach (string _pro_id in PropertyIDS) { Pro_IDS[Num++] = Shove._Convert.StrToLong(_pro_id, -1); }//置换数组完成
                _SalePropertys = Pro_IDS;//设置SalePropertys
                return ProductPropertyKey.Create(Pro_IDS);
            }
        }
        #endregion

        #region 拥有对象的扩展属性

        /// <summary>
        /// 类别(父实例)
        /// </summary>
        public ProductType Parent
        {
            get
            {
                // A ParentId below 1 means a top-level category. A ParentId equal to the
                // category's own ID is also treated as "no parent", so the getter never returns
                // the category itself.
                if (ParentId < 1 || ParentId == ID) { return null; }
                // Each read loads a new instance through Create.
                return ProductType.Create(ParentId);
            }
        }

        /// <summary>
        /// 类别(子实例集合)
        /// </summary>
        public List<ProductType> Childrens
        {
            get
            {
                string MsgOut = string.Empty;
                // Selects only direct children, whose ParentId equals this ID. Each read of
                // Childrens runs this query again, passing the current request's device and
                // sorting by Order ascending, then Id descending.
                string Query = "ParentId=" + ID;//简单的查询操作
                return SolteVex.Site.Service.ProductTypeCollection.Create().ChildrensByObject(
                  (DeviceDataType)SolteVex.Site.Cache.CachePage.CurrentVisitDevice//页面实际访问的设备
                  , Query, "[Order] asc,[Id] desc", 0, 0, out MsgOut);
            }
        }

        private ProductDiscountCollection m_ProductDiscountCollection;
        /// <summary>
        /// 商品优惠(集合)
        /// </summary>
        public ProductDiscountCollection ProductDiscount
        {
            get
            {
                // Built on first read and kept until _Dispose drops it; the same pattern holds for
                // the two collections below.
                if (m_ProductDiscountCollection == null)
                {
                    m_ProductDiscountCollection = ProductDiscountCollection.Create();
                }
                return m_ProductDiscountCollection;
            }
        }

        private UserGroupDiscountCollection m_UserGroupDiscountCollection;
        /// <summary>
        /// 会员组优惠(集合)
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

        private ProductCollection m_ProductCollection;
        /// <summary>
        /// 商品(集合)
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

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductType()
            : this(-1)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="id">ID</param>
        protected ProductType(long id)
        {
            // The table is identified before anything else, so even an unloaded object knows its
            // table.
            base.TableID = ProductType.TableID;
            // A non-positive id and a factory that cannot be opened both end with ID -1.
            if ((id > 0) && (OpenFactory(false)))
            {
                DataTable _dt = null;
                try
                {
                    _dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, string.Empty, 0);
                }
                catch (Exception _err)
                {
                    // On a query error the factory is closed with true, the error is recorded, and
                    // Init is not run.
                    CloseFactory(true);
                    SitePublicFunction.RecordError(_err);
                    return;
                }
                CloseFactory(false);
                // Only the first row is used; with no matching row, Init is not run.
                if (_dt != null && _dt.Rows.Count > 0)
                {
                    Init(_dt.Rows[0]);
                    _dt.Dispose();
                }
            }
            else
            {
                ID = -1;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="rowInfo">行资源</param>
        protected ProductType(DataRow rowInfo)
        {
            base.TableID = ProductType.TableID;
            Init(rowInfo);
        }

        /// <summary>
        /// 设置配置参数
        /// </summary>
        /// <param name="rowInfo"></param>
        protected override void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1 and skips base.Init as well.
            if (rowInfo == null)
            {
                ID = -1; //无效的ID
                return;
            }
            //设置ID和祖先
            base.Init(rowInfo);
            // Missing or non-numeric values fall back to -1, the same as the field defaults.
            // Because the backing fields are written directly, no change flag is raised.
            _DiscountParentId = Shove._Convert.StrToLong(rowInfo["DiscountParentId"].ToString(), -1);
            _GroupDisParentId = Shove._Convert.StrToLong(rowInfo["GroupDisParentId"].ToString(), -1);
            _isOpenDiscount = Shove._Convert.StrToBool(rowInfo["isOpenDiscount"].ToString(), false);
            IsOpenRemark = Shove._Convert.StrToBool(rowInfo["IsOpenRemark"].ToString(), false);

            // The PropertyKeys column holds the sale property id list and ScreeningKeys the search
            // list; Update writes them back with the same pairing.
            _SalePropertyIDS = rowInfo["PropertyKeys"].ToString();
            _SearchPropertyIDS = rowInfo["ScreeningKeys"].ToString();
            _MaxIntegralToMoney = Shove._Convert.StrToInt(rowInfo["MaxIntegralToMoney"].ToString(), 0);
            IsContentShowDesc = Shove._Convert.StrToBool(rowInfo["IsContentShowDesc"].ToString(), false);
            // CoverContentDis is loaded here, but IsCoverContentIntegral and PayInstalment are
            // not, so after a load they keep their defaults until set.
            _CoverContentDis = Shove._Convert.StrToBool(rowInfo["CoverContentDis"].ToString(), false);

            _IsAllowComments = Shove._Convert.StrToBool(rowInfo["IsAllowComments"].ToString(), false);
            _IsAllowReplyComments = Shove._Convert.StrToBool(rowInfo["IsAllowReplyComments"].ToString(), false);


            //属性加密
            _IsEncryption = Shove._Convert.StrToBool(rowInfo["IsEncryption"].ToString(), false);
            // Stored as the raw column text with no conversion.
            _SetEncryption = rowInfo["SetEncryption"].ToString();

            //允许商品咨询
            _IsAllowAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowAdvisory"].ToString(), false);
            //始终允许回复咨询
            _IsAllowReplyAdvisory = Shove._Convert.StrToBool(rowInfo["IsAllowReplyAdvisory"].ToString(), false);
        }

        /// <summary>
        /// 创建新实例
        /// </summary>
        /// <returns></returns>
        public static ProductType Create()
        {
            // Bypasses ServiceFactoryCreator and returns an object built with id -1.
            return new ProductType();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="id">标识</param>
        /// <returns></returns>
        public static new ProductType Create(long id)
        {
            // Single-id creation goes through ServiceFactoryCreator rather than the constructor.
            return ServiceFactoryCreator.Create<ProductType>(id, 104400);
        }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="rowInfo">配置参数</param>
        /// <returns></returns>
        public static new ProductType Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<ProductType>(rowInfo, 104400);
        }
        /// <summary>
        /// 创建实例集合
        /// </summary>
        /// <param name="ids">标识集合</param>
        /// <returns></returns>
        public static new List<ProductType> Create(long[] ids)
        {
            // Batch load by TableID and id list, using the same QueryFields that Init reads.
            return ServiceFactoryCreator.Create<ProductType, ProductType>(ProductType.TableID, ids, ProductType.QueryFields);
        }

        /// <summary>
        /// 析构函数,安全的回收资源
        /// </summary>
        ~ProductType()
        {
            _Dispose();
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void _Dispose()
        {
            // A repeated call returns at once. Otherwise the method drops the lazy collections and
            // both the raw and parsed property lists, then sets the flag.
            if (isDispose) { return; }
            if (m_ProductDiscountCollection != null)
            {
                m_ProductDiscountCollection = null;
            }
            if (m_UserGroupDiscountCollection != null)
            {
                m_UserGroupDiscountCollection = null;
            }

            if (m_ProductCollection != null)
            {
                m_ProductCollection = null;
            }

            if (_SearchPropertys != null)
            {
                _SearchPropertys = null;
            }
            if (_SalePropertyIDS != null)
            {
                _SalePropertyIDS = null;
            }
            if (_SalePropertys != null)
            {
                _SalePropertys = null;
            }
            if (_SearchPropertyIDS != null)
            {
                _SearchPropertyIDS = null;
            }

            isDispose = true;
        }

        /// <summary>
        /// 修改操作
        /// </summary>
        /// <returns></returns>
        public override bool Update(bool isClearCache, out string erMsg)
        {
            // VerifyUpdate runs before the factory is opened; if it fails, the method returns
            // false with its message and nothing is written.
            erMsg = string.Empty;
            if (!VerifyUpdate(out erMsg)) { return false; }
            // Column names and the value list below are matched by position, so an entry added to
            // one must go in the same place in the other. For example, columns 7 to 10 (DeviceP,
            // DeviceM, DeviceW, DeviceApp) take IsPc, IsMobile, IsWeixin and IsApp.
            FieldCollect _f = new FieldCollect(new string[]{                    
                    "NavigateId",
					"isOpenDiscount",
                    "ParentId",
                    "ParentIDList",
					"DiscountParentId",
					"GroupDisParentId" ,
					"DeviceP" ,
					"DeviceM" ,
					"DeviceW" ,
					"DeviceApp",
                    "LastDevStatus" ,
					"HasChild" ,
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
                    "Hierarchy",
                    "IsMust",
					"IsHide",
                    "HtmlFileName",
                    "HtmlSaveDirectory"});

            FieldValueCollect _v = new FieldValueCollect(
                    new object[]{
                    NavigateId,
                    IsOpenDiscount,
                    ParentId,
                    ParentIDList,
                    DiscountParentId,
                    GroupDisParentId,
                    IsPc,
                    IsMobile,
                    IsWeixin,
                    IsApp,
                    LastDevStatus,
                    HasChild,
                    IsOpenChecked,
                    AuditBrowsePage,
                    IsAllowComments,
                    IsAllowReplyComments,
                    IsEncryption,
                    SetEncryption,
                    IsAllowAdvisory,
                    IsAllowReplyAdvisory,
                    IsOpenRemark,
                    SalePropertyIDS ,
                    SearchPropertyIDS,
                    MaxIntegralToMoney,
                    IsContentShowDesc,
                    CoverContentDis,
                   Hierarchy,
                   IsMust,
				   IsHide ,
                    HtmlFileName,
                    HtmlSaveDirectory});
            // If the factory cannot be opened, the method returns false before writing.
            if (!OpenFactory(true))
            {
                return false;
            }

            try
            {
                // Writes only the row whose Id equals this category's ID.
                Factory.Update(TableName, _f, _v, "Id=" + ID);
            }
            catch (Exception e)
            {
                // From here on, every failure path closes the factory with true, and the single
                // success path closes it with false.
                CloseFactory(true);
                // The cached copy under "ProductType." plus the ID is removed even though the
                // write failed.
                CacheData.Remove("ProductType." + ID);//基类升级操作已经清除缓存
                erMsg = e.Message;
                SitePublicFunction.RecordMsg(erMsg);
                return false;
            }
            // These three steps run in order, and the first to fail stops the rest and the child
            // pass.
            if (!SaveDeviceData(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!UpdateDeviceContent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }
            if (!SyncParent(out erMsg))
            {
                CloseFactory(true);
                return false;
            }


            // The array is sized from one query of Childrens, and the loop below runs the query
            // again; childIDSIndex counts how many entries were actually filled.
            string[] childIDS = new string[Childrens.Count];//子实例ID集合
            int childIDSIndex = 0;

            // With none of these flags raised, Update ends after SyncParent without touching
            // children or products.
            if (isChangedDiscount || isChangedGroupDiscount || isChangedIntegralToMoney || isChangedSalePropertyIDS || isChangedSearchPropertyIDS || isChangedComments || isChangedAllowAdvisory || isChangedEncryption || isChangedAudit || isChangedParentId)
            {
                if (Childrens.Count > 0)
                {
                    // Each child receives the full set of inherited settings, not only the ones
                    // that changed. The assignments go through setters, so a child's own flags
                    // rise only where its value differs.
                    foreach (ProductType _childs in Childrens)
                    {
                        _childs.ResetParent();
                        _childs.SalePropertyIDS = SalePropertyIDS;
                        _childs.SearchPropertyIDS = SearchPropertyIDS;
                        _childs.IsOpenDiscount = IsOpenDiscount;
                        _childs.DiscountParentId = DiscountParentId;
                        _childs.GroupDisParentId = GroupDisParentId;
                        _childs.IsOpenRemark = IsOpenRemark;
                        _childs.MaxIntegralToMoney = MaxIntegralToMoney;
                        _childs.IsContentShowDesc = IsContentShowDesc;
                        _childs.CoverContentDis = CoverContentDis;
                        _childs.IsAllowComments = IsAllowComments;
                        _childs.IsAllowReplyComments = IsAllowReplyComments;
                        _childs.IsEncryption = IsEncryption;
                        _childs.SetEncryption = SetEncryption;
                        _childs.IsAllowAdvisory = IsAllowAdvisory;
                        _childs.IsAllowReplyAdvisory = IsAllowReplyAdvisory;
                        _childs.IsOpenChecked = IsOpenChecked;
                        _childs.AuditBrowsePage = AuditBrowsePage;
                        // A failing child stops the loop at once, and erMsg then carries that
                        // child's message.
                        if (!_childs.Update(out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                        // A child's ID is recorded only after it saved successfully.
                        childIDS[childIDSIndex] = _childs.ID.ToString();
                        childIDSIndex++;
                    }
                }

                    // Example: ID 5 with children 7 and 9 gives "TypeId in (7,9)" here and "TypeId
                    // in (5,7,9)" for products. With no children, this condition is "TypeId in
                    // ()", used only behind childIDSIndex > 0 checks, and the product filter is
                    // "TypeId in (5)".
                    string condition = "TypeId in (" + string.Join(",", childIDS) + ")";
                    // Product filter: this category plus its direct children.
                    string productCondition = "TypeId in (" + ID + (childIDSIndex > 0 ? "," + string.Join(",", childIDS, 0, childIDSIndex) : string.Empty) + ")";
                    //商品优惠
                    if (isChangedDiscount)
                    {
                        // With coverage on, this category's discount takes over the products' own.
                        if (CoverContentDis)
                        {
                            //修改商品优惠类别
                            List<Product> Products = ProductCollection.Create().ChildrensByObject(productCondition, string.Empty, 0, 0, out erMsg);
                            foreach (Product _product in Products)
                            {
                                // Products in the child categories are included, so they too point
                                // at this category as their discount type.
                                _product.DiscountTypeId = ID;//修改使之覆盖
                                if (!_product.Update(out erMsg))
                                {
                                    CloseFactory(true);
                                    return false;
                                }
                            }

                            // Removes product-level discount rows for every product matched by the
                            // same category filter, found through a subquery on T_Products.
                            if (!ProductDiscountCollection.Create().Remove("ProductId in (select Id from T_Products where " + productCondition + ")", out erMsg))
                            {
                                CloseFactory(true);
                                return false;
                            }

                        }
                        // Skipped when there are no children, so the empty "TypeId in ()"
                        // condition is never sent.
                        if (childIDSIndex > 0 && !ProductDiscountCollection.Create().Remove(condition, out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }

                    //会员组优惠(组优惠是通过权限判定的 取消分批原因是时间开销 在取消级联效果
                    if (isChangedGroupDiscount)
                    {
                        // Like the discount removal, this runs only when at least one child was
                        // saved.
                        if (childIDSIndex > 0 && !UserGroupDiscountCollection.Create().Remove(condition, out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }

                    //当积分抵用货币金额有改变时
                    if (isChangedIntegralToMoney)
                    {
                        // IsCoverContentIntegral is not loaded by Init, so this pass runs only
                        // when the caller set it true on this instance before Update.
                        if (IsCoverContentIntegral)
                        {
                            //修改金额
                            List<Product> _products = ProductCollection.Create().ChildrensByObject(productCondition, string.Empty, 0, 0, out erMsg);
                            foreach (Product _product in _products)
                            {
                                // Each product in this category and its direct children gets the
                                // category amount and is saved at once; the first failure ends
                                // Update.
                                _product.MaxIntegralToMoney = MaxIntegralToMoney;
                                if (!_product.Update(out erMsg))
                                {
                                    CloseFactory(true);
                                    return false;
                                }
                            }
                        }
                    }
            }

            // The factory is closed successfully before the cache is cleared.
            CloseFactory(false);
            if (isClearCache) { ClearCache(); }
            return true;//修改成功
        }
        #region 对象成员

        /// <summary>
        /// 当前实例
        /// </summary>
        /// <returns></returns>
        public static ProductType Current()
        {
            // Uses the "TypeId" query string parameter.
            return ProductType.Current("TypeId");
        }
        /// <summary>
        /// 当前实例
        /// </summary>
        /// <param name="urlTypeParam">TypeId或类似标识参数</param>
        /// <returns></returns>
        public static ProductType Current(string urlTypeParam)
        {
            // Needs a live HttpContext; a missing or non-numeric parameter becomes -1.
            long TypeId = Shove._Convert.StrToLong(HttpContext.Current.Request.QueryString[urlTypeParam], -1);
            if (TypeId < 1)
            {
                SitePublicFunction.SysError(new Exception("无效的商品类别URL参数:" + urlTypeParam));
                // An invalid parameter still yields an object, the one built by Create(-1), not
                // null.
                return ProductType.Create(-1);
            }
            ProductType _new = ProductType.Create(TypeId);
            if (_new.ID < 1)
            {
                // An unknown id is logged but the instance is still returned, so callers must
                // check ID < 1 themselves.
                SitePublicFunction.SysError(new Exception("无效的商品类别:" + urlTypeParam));
            }
            return _new;
        }

        #endregion
    }
}
