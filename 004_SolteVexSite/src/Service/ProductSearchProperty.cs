/*
 * Maps rows of T_SearchPropertys to objects that can be loaded, added, updated and deleted; each
 * row links a product to a property and one of that property's values. CreateByMasterID caches
 * per-product lists under "ProductSearchProperty.Master.<ProductId>". Add, Update, Remove and
 * RemoveByProduct each remove that entry after a successful write, so the next read goes back to
 * the database. Instance methods use the base class's OpenFactory, Factory and CloseFactory, while
 * the static queries create their own DBFactory. Validation requires all three ids to be positive
 * before an insert or update.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Shove;
using SolteVex.Site.Cache;
using static SolteVex.Site.Log.RuntimeLog;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品搜索属性
    /// </summary>
    public class ProductSearchProperty : SolteVex.Site.Service.Base.Service, IDisposable
    {
        /// <summary>
        /// 遍历字段数组
        ///</summary>
        public static string[] QueryFields = new string[]
    		{
    			"Id","[ProductId]","[PropertyValueId]","[PropertyId]"
    		};

        /// <summary>
        /// 初始化一个空的对象
        /// </summary>
        protected ProductSearchProperty()
            : this(-1)
        {
        }

        /// <summary>
        /// 初始化对象,并将对象的各项参数设置为指定记录的值
        /// </summary>
        /// <param name="id">指定记录的ID</param>
        protected ProductSearchProperty(long id)
        {
            // Create() reaches here with -1 and returns right away, so an empty object gets only
            // its table name; no database call is made for ids below 1.
            TableName = "T_SearchPropertys";
            if (id < 1)
                return;

            // If the factory can't be opened, the object stays unloaded and no error is reported.
            if (!OpenFactory(false))
                return;

            DataTable dt = null;
            try
            {
                dt = Factory.Open(TableName, new FieldCollect(QueryFields), "Id=" + id, "", 0, 0);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return;
            }
            CloseFactory(false);

            // When no row is found the object stays unloaded, and the table is disposed before
            // returning.
            if (dt == null || dt.Rows.Count == 0)
            {
                if (dt != null)
                    dt.Dispose();
                return;
            }
            Init(dt.Rows[0]);

            dt.Dispose();
        }

        /// <summary>
        /// 初始对象
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        protected ProductSearchProperty(DataRow rowInfo)
        {
            TableName = "T_SearchPropertys";
            Init(rowInfo);
        }

        /// <summary>
        /// 按数据行初始化对象
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        private void Init(DataRow rowInfo)
        {
            // A null row marks the object invalid with ID -1; otherwise an unparsable ProductId,
            // PropertyId or PropertyValueId becomes 0, which VerifyAdd and VerifyUpdate reject.
            if (rowInfo == null)
            {
                ID = -1;
                return;
            }

            ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            // The two property ids are parsed with StrToInt and widened into the long properties.
            PropertyValueId = _Convert.StrToInt(rowInfo["PropertyValueId"].ToString(), 0);
            PropertyId = _Convert.StrToInt(rowInfo["PropertyId"].ToString(), 0);
        }


        #region 对象属性


        /// <summary>
        /// Hold the PropertyValue and Property keys, filled on first read and kept for the life of
        /// the instance.
        /// </summary>
        private ProductPropertyKey _PropertyValue = null;
        private ProductPropertyKey _Property = null;

        /// <summary>
        /// 商品Id
        /// </summary>
        public long ProductId
        {
            get;
            set;
        }

        /// <summary>
        /// 属性值
        /// </summary>
        public long PropertyValueId
        {
            get;
            set;
        }

        /// <summary>
        /// 属性
        /// </summary>
        public long PropertyId
        {
            get;
            set;
        }

        /// <summary>
        /// 属性值
        /// </summary>
        public ProductPropertyKey PropertyValue
        {
            get
            {
                // Returns null without a lookup when PropertyValueId is 0 or negative; otherwise
                // the key is loaded once and reused.
                if (PropertyValueId <= 0)
                    return null;
                if (_PropertyValue != null) return _PropertyValue;
                _PropertyValue = ProductPropertyKey.Create(PropertyValueId);
                return _PropertyValue;

            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public ProductPropertyKey Property
        {
            get
            {
                // Unlike PropertyValue there is no id check: ProductPropertyKey.Create is called
                // with whatever PropertyId holds, including 0.
                if (_Property != null) return _Property;
                _Property = ProductPropertyKey.Create(PropertyId);
                return _Property;
            }
        }
        #endregion


        #region Create

        /// <summary>
        /// 创建一个对象
        /// </summary>
        public static ProductSearchProperty Create()
        {
            return new ProductSearchProperty();
        }

        /// <summary>
        /// 创建一个对象,并按指定编号初始化对象值为文件库中指定记录的值
        /// </summary>
        /// <param name="id">文件的编号</param>
        public static ProductSearchProperty Create(long id)
        {
            return new ProductSearchProperty(id);
        }

        /// <summary>
        /// Returns every search-property row for one product, read through the cache; masterID 42
        /// uses the key "ProductSearchProperty.Master.42". A masterID below 1 gives an empty list
        /// without touching the cache or the database.
        /// </summary>
        public static List<ProductSearchProperty> CreateByMasterID(long masterID)
        {
            if (masterID < 1)
            {
                return new List<ProductSearchProperty>();
            }
            string cacheKey = "ProductSearchProperty.Master." + masterID.ToString();
            List<ProductSearchProperty> vl = CacheData.Get<List<ProductSearchProperty>>(cacheKey);
            // A cached list is returned as is; only a miss goes to the database.
            if (vl == null)
            {
                vl = new List<ProductSearchProperty>();
            }
            else
            {
                return vl;
            }
            DBFactory t = DBFactory.Create(false);
            DataTable vd = null;
            try
            {
                // masterID is matched against the ProductId column, the same value Add, Update and
                // Remove use when they clear this key.
                vd = t.Factory.Open("T_SearchPropertys", new FieldCollect(QueryFields), "ProductId=" + masterID, "", 0, 0);
            }
            catch (Exception ex)
            {
                t.CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                // On a query error the empty list is returned and not cached, so the next call
                // retries the query.
                return vl;
            }
            t.CloseFactory(false);
            if (vd != null && vd.Rows.Count > 0)
            {
                foreach (DataRow dr in vd.Rows)
                {
                    vl.Add(ProductSearchProperty.Create(dr));
                }
            }
            if (vd != null)
            {
                vd.Dispose();
            }
            // An empty result is cached too, so a product with no rows doesn't hit the database
            // again until the key is removed.
            CacheData.Set(cacheKey, vl);
            return vl;
        }

        /// <summary>
        /// 创建一个对象
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static ProductSearchProperty Create(DataRow rowInfo)
        {
            return new ProductSearchProperty(rowInfo);
        }
        #endregion

        #region 释放非托管资源

        /// <summary>
        /// 释放对象
        /// </summary>
        ~ProductSearchProperty()
        {
            _Dispose();
        }
        #endregion

        #region IDisposable 成员

        private bool isDispose = false;

        private void _Dispose()
        {
            if (isDispose)
                return;
            isDispose = true;
        }
        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }
        #endregion

        #region 函数实现

        #region public bool Add(out string erMsg) 添加
        /// <summary>
        /// 根据指定的属性添加一条新记录,操作成功将修改对象的记录ID
        /// 返回:操作状态
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // All three ids must be positive; otherwise erMsg carries the first failing check.
            if (!VerifyAdd(out erMsg)) return false;

            FieldCollect fc = new FieldCollect(new string[]
            { 
                "ProductId","PropertyValueId","PropertyId" 
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[]
            { 
                ProductId,PropertyValueId,PropertyId 
            });
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                ID = Factory.Insert(TableName, fc, fvc);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            // The per-product list is cleared only after the connection closes cleanly; a failed
            // insert leaves the cache untouched.
            CacheData.Remove("ProductSearchProperty.Master." + ProductId);
            return true;

        }
        #endregion

        #region public bool Update(out string erMsg) 更新
        /// <summary>
        /// 修改当前对象对应的记录
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg)) return false;

            FieldCollect fc = new FieldCollect(new string[] 
            { 
                "ProductId","PropertyValueId","PropertyId"
            });
            FieldValueCollect fvc = new FieldValueCollect(new object[] 
            { 
                ProductId,PropertyValueId,PropertyId 
            });
            // Both collections are passed by ref, so the base class's AddExtendFieldCollect can
            // append columns and values before the write; Add has no such step.
            AddExtendFieldCollect(ref fc, ref fvc);

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The affected-row count isn't checked: the method returns true whenever this call
                // completes without an exception, even if no row has this ID.
                Factory.Update(TableName, fc, fvc, "Id=" + ID);
            }

            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            // Only the cache entry for the current ProductId is removed.
            CacheData.Remove("ProductSearchProperty.Master." + ProductId);
            return true;

        }
        #endregion

        #region public bool Remove(out string erMsg) 删除
        /// <summary>
        /// 删除当前对象对应的记录
        /// </summary>
        /// <param name="erMsg">返回错误信息</param>
        public bool Remove(out string erMsg)
        {
            // No validation runs before the delete; the row is chosen by ID alone, and the cache
            // entry for the object's current ProductId is cleared afterwards.
            erMsg = string.Empty;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Delete(TableName, "Id=" + ID);
            }
            catch (Exception ex)
            {
                CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            CloseFactory(false);
            CacheData.Remove("ProductSearchProperty.Master." + ProductId);
            return true;

        }
        #endregion

        #region public static List<ProductSearchProperty> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg) 查询
        /// <summary>
        /// 根据条件、排序、起始索引返回查询结果,该函数实现了分页功能
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">页大小</param>
        /// <param name="erMsg">返回错误信息</param>
        public static List<ProductSearchProperty> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            // condition and order go straight into the query, and beginIndex and pageSize are
            // passed to Factory.Open unchanged; results are not cached.
            erMsg = string.Empty;
            DataTable dt = null;
            List<ProductSearchProperty> list = new List<ProductSearchProperty>();

            DBFactory factory = DBFactory.Create(false);
            try
            {
                dt = factory.Factory.Open("T_SearchPropertys", new FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception ex)
            {
                factory.CloseFactory(true);
                erMsg = ex.Message;
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                // A failed query returns an empty list with the exception message in erMsg, so
                // callers must check erMsg to tell a failure from no rows.
                return list;
            }
            factory.CloseFactory(false);

            if (dt == null) return list;

            foreach (DataRow dr in dt.Rows)
                list.Add(Create(dr));
            return list;
        }
        #endregion

        #region public static bool RemoveByProduct(string condition, out string erMsg) 删除
        /// <summary>
        /// 根据条件删除查询结果
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="erMsg">返回错误信息</param>
        public static bool RemoveByProduct(string condition, out string erMsg)
        {
            // Finds products matching condition through ProductCollection, then deletes every
            // search-property row whose ProductId is one of their MasterId values. MasterIds 5 and
            // 9 build ",5,9", trimmed to "5,9", which gives "ProductId in (5,9)".
            erMsg = string.Empty;
            List<Product> pList = null;
            DBFactory factory = DBFactory.Create(true);
            try
            {
                pList = ProductCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
                // When no product matches there is nothing to delete, and the method reports
                // success; any error text ChildrensByObject put in erMsg is left there.
                if (pList == null || pList.Count == 0)
                {
                    factory.CloseFactory(false);
                    return true;
                }
                System.Text.StringBuilder sbID = new StringBuilder();
                foreach (Product v in pList)
                {
                    sbID.Append("," + v.MasterId);
                }
                factory.Factory.Delete("T_SearchPropertys", "ProductId in (" + sbID.ToString().TrimStart(',') + ")");
            }
            catch (Exception ex)
            {
                // On an exception the result is false, and erMsg is not filled from the exception,
                // only from the product lookup.
                factory.CloseFactory(true);
                SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
                return false;
            }
            factory.CloseFactory(false);

            // Cache entries are cleared per product only after the delete succeeded and the
            // factory was closed.
            foreach (Product s in pList)
            {
                CacheData.Remove("ProductSearchProperty.Master." + s.MasterId);
            }

            return true;
        }
        #endregion

        #region public override bool VerifyAdd(out string erMsg)
        /// <summary>
        /// 验证添加
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            // Checks run in the order ProductId, PropertyId, PropertyValueId, and the first
            // failure's message is returned.
            erMsg = string.Empty;

            if (ProductId <= 0)
            {
                erMsg = "无效的商品ID";
                return false;
            }
            if (PropertyId <= 0)
            {
                erMsg = "无效的属性ID";
                return false;
            }
            if (PropertyValueId <= 0)
            {
                erMsg = "无效的属性值ID";
                return false;
            }

            return true;
        }
        #endregion 

        #region public override bool VerifyUpdate(out string erMsg)
        /// <summary>
        /// 验证修改
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            // Runs the same three checks as VerifyAdd, in the same order; ID itself is not checked
            // for an update.
            erMsg = string.Empty;

            if (ProductId <= 0)
            {
                erMsg = "无效的商品ID";
                return false;
            }
            if (PropertyId <= 0)
            {
                erMsg = "无效的属性ID";
                return false;
            }
            if (PropertyValueId <= 0)
            {
                erMsg = "无效的属性值ID";
                return false;
            }
            return true;
        }
        #endregion
        #endregion
    }
}
