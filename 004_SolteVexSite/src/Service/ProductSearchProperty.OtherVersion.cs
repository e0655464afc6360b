/*
 * Represents one row of T_SearchPropertys, which ties a product id to a property id and a property
 * value id, and reads, inserts, updates and deletes such rows through the database factory. Single
 * rows load by id in the constructor or from a DataRow through Init. Sets of rows load by product
 * in CreateByMasterID or by a free condition in QueryByObject, and RemoveByProduct deletes them by
 * product. Per-product lists are cached under "SearchProperty.Master" + CacheVersion + "." +
 * product id, and Add, Update, Remove and RemoveByProduct remove the matching key once the factory
 * has closed without error. The two ProductPropertyKey properties load their objects lazily on
 * first read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove;
using System.IO;
using System.Drawing.Imaging;
using Shove.DatabaseFactory;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品的搜索属性
    /// </summary>
    public class ProductSearchProperty : Base.Service, IDisposable
    {
        /// <summary>
        /// Id is unbracketed while the other three names are bracketed in the select list; Init
        /// reads the result columns by their plain names.
        /// </summary>
        public static string[] QueryFields = new string[] {
            "Id", "[ProductId]", "[PropertyValueId]", "[PropertyId]"
        };

        /// <summary>
        /// 商品ID
        /// </summary>
        public long ProductId { get; set; }
        /// <summary>
        /// 属性值ID
        /// </summary>
        public long PropertyValueId { get; set; }
        /// <summary>
        /// Holds the value object after the first load. It is not reset when PropertyValueId
        /// changes, so later reads keep returning the first object.
        /// </summary>
        private ProductPropertyKey _PropertyValue = null;
        /// <summary>
        /// 属性值（搜索属性）
        /// </summary>
        public ProductPropertyKey PropertyValue
        {
            get
            {
                // Ids of 0 or less return null without any lookup and without filling the field.
                if (PropertyValueId <= 0)
                    return null;

                if (_PropertyValue != null)
                    return _PropertyValue;

                _PropertyValue = ProductPropertyKey.Create(PropertyValueId);

                return _PropertyValue;
            }
        }
        private ProductPropertyKey _Property = null;
        /// <summary>
        /// 属性（搜索属性）
        /// </summary>
        public ProductPropertyKey Property
        {
            // Unlike PropertyValue, there is no id guard, so ProductPropertyKey.Create is called
            // even when PropertyId is 0 or less. A null result is not kept, so the lookup repeats
            // on the next read.
            get
            {
                if (_Property != null)
                    return _Property;

                _Property = ProductPropertyKey.Create(PropertyId);

                return _Property;
            }
        }
        /// <summary>
        /// 属性ID
        /// </summary>
        public long PropertyId { get; set; }

        /// <summary>
        /// 缓存版本
        /// </summary>
        public static Int32 CacheVersion { get; set; }

        /// <summary>
        /// 无参数的构造函数（用于创建空的对象实例）
        /// </summary>
        protected ProductSearchProperty()
            : this(-1)
        {
        }
        /// <summary>
        /// 带ID参数的构造函数（用于创建有数据的对象实例）
        /// </summary>
        /// <param name="id">编号</param>
        protected ProductSearchProperty(long id)
            : base()
        {
            this.TableName = "T_SearchPropertys";

            // Because of short-circuit evaluation, OpenFactory is reached only for ids of 1 or
            // more. Either failure marks the instance with ID -1, and no query runs.
            if (id < 1 || (!OpenFactory(false)))
            {
                this.ID = -1;
                return;
            }

            DataTable table = null;

            try
            {
                // Id 15 selects with the filter Id=15.
                table = Factory.Open(
                    this.TableName,
                    new Factory.FieldCollect(QueryFields),
                    "Id=" + id,
                    "",
                    0,
                    0
                );
            }
            catch (Exception ex)
            {
                // A query error closes the factory with true, records the error and returns with
                // the fields unset.
                CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                return;
            }

            CloseFactory(false);

            if (table == null || table.Rows.Count == 0)
            {
                if (table != null)
                    table.Dispose();

                return;
            }

            // Only the first row is used. The id and row constructors share Init, so both fill the
            // fields the same way.
            this.Init(table.Rows[0]);

            table.Dispose();

        }
        /// <summary>
        /// 带数据行的构造函数（用于创建有数据的对象实例）
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        protected ProductSearchProperty(DataRow rowInfo)
            : base()
        {
            this.TableName = "T_SearchPropertys";
            this.Init(rowInfo);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        private void Init(DataRow rowInfo)
        {
            // A null row sets ID to -1, the same marker the id constructor uses when it cannot
            // load.
            if (rowInfo == null)
            {
                this.ID = -1;
                return;
            }

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
            this.ProductId = _Convert.StrToLong(rowInfo["ProductId"].ToString(), 0);
            // Both property ids are parsed with StrToInt and then widened to long, while ProductId
            // uses StrToLong; each falls back to 0.
            this.PropertyValueId = _Convert.StrToInt(rowInfo["PropertyValueId"].ToString(), 0);
            this.PropertyId = _Convert.StrToInt(rowInfo["PropertyId"].ToString(), 0);
        }


        /// <summary>
        /// 创建一个空的对象实例
        /// </summary>
        public static ProductSearchProperty Create()
        {
            return new ProductSearchProperty();
        }
        /// <summary>
        /// 创建数据对象实例
        /// </summary>
        /// <param name="id">编号</param>
        public static ProductSearchProperty Create(long id)
        {
            // Unlike Option, the single-id and single-row overloads call the constructors
            // directly, with no factory creator in between.
            return new ProductSearchProperty(id);
        }
        /// <summary>
        /// 根据商品ID返回
        /// </summary>
        /// <param name="masterID">商品ID</param>
        /// <returns></returns>
        public static List<ProductSearchProperty> CreateByMasterID(long masterID)
        {
            // Ids below 1 get a fresh empty list that is neither queried nor cached.
            if (masterID < 1)
                return new List<ProductSearchProperty>();

            // The key embeds CacheVersion, e.g. version 3 and product 42 give
            // SearchProperty.Master3.42. Changing CacheVersion therefore makes lists stored under
            // the old number stop being read.
            var key = "SearchProperty.Master" + CacheVersion + "." + masterID;

            var cacheList = Cache.CacheData.Get<List<ProductSearchProperty>>(key);

            // A cache hit returns the stored list at once; only a miss goes on to the database.
            if (cacheList == null)
            {
                cacheList = new List<ProductSearchProperty>();
            }
            else
                return cacheList;

            DBFactory db = DBFactory.Create(false);

            DataTable table = null;

            try
            {
                table = db.Factory.Open(
                    "T_SearchPropertys",
                    new Factory.FieldCollect(QueryFields),
                    "ProductId=" + masterID,
                    "",
                    0,
                    0
                );
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                // On a query error an empty list is returned and nothing is cached, so the next
                // call tries the database again.
                return cacheList;
            }

            db.CloseFactory(false);
            if (table != null && table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    cacheList.Add(Create(row));
                }
            }

            if (table != null)
                table.Dispose();

            // The list is cached even when empty, with 10 * 60 = 600 passed to Set as its
            // lifetime. Add, Update, Remove and RemoveByProduct remove this key earlier.
            Cache.CacheData.Set(key, cacheList, 10 * 60);

            return cacheList;
        }
        /// <summary>
        /// 创建数据对象实例
        /// </summary>
        /// <param name="rowInfo">数据行</param>
        public static ProductSearchProperty Create(DataRow rowInfo)
        {
            return new ProductSearchProperty(rowInfo);
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~ProductSearchProperty()
        {
            this._Dispose();
        }
        /// <summary>
        /// 资源无害化标志
        /// </summary>
        private bool isDispose = false;
        /// <summary>
        /// 释放对象资源
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放对象资源
        /// </summary>
        private void _Dispose()
        {
            // Only sets the flag, since there is nothing to release; repeated calls from Dispose
            // or the finalizer return at once.
            if (this.isDispose)
                return;

            this.isDispose = true;
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            // All three ids must be positive before the factory is opened.
            if (!this.VerifyAdd(out erMsg))
            {
                return false;
            }

            Shove.DatabaseFactory.Factory.FieldCollect fc = new Factory.FieldCollect(
                new string[]{
                    "ProductId",
                    "PropertyValueId",
                    "PropertyId"
                }
            );

            Factory.FieldValueCollect fvc = new Factory.FieldValueCollect(
                new object[] {
                    this.ProductId,
                    this.PropertyValueId,
                    this.PropertyId
                }
            );

            if (!OpenFactory(false))
            {
                // If the factory will not open, erMsg gets the message built by BuildReturnMsg(1).
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                // The returned new id becomes this.ID, so the same instance can then be updated or
                // removed.
                this.ID = Factory.Insert(
                    this.TableName,
                    fc,
                    fvc
                );
            }
            catch (Exception ex)
            {
                CloseFactory(true);

                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                return false;
            }

            CloseFactory(false);
            // Only the list for this ProductId is cleared, and only after the factory has closed
            // without error.
            Cache.CacheData.Remove("SearchProperty.Master" + CacheVersion + "." + this.ProductId);
            return true;
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }


            Shove.DatabaseFactory.Factory.FieldCollect fc = new Factory.FieldCollect(
                 new string[] {
                    "ProductId",
                    "PropertyValueId",
                    "PropertyId"
                }
             );

            Factory.FieldValueCollect fvc = new Factory.FieldValueCollect(
                new object[] {
                    this.ProductId,
                    this.PropertyValueId,
                    this.PropertyId
               }
            );

            // Both collections go by ref to the base class method after the three own columns are
            // set up and before the factory opens.
            this.AddExtendFieldCollect(
                 ref fc,
                 ref fvc
             );

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                // The row is matched by this.ID, e.g. ID 9 gives the filter Id=9.
                Factory.Update(
                    this.TableName,
                    fc,
                    fvc,
                    "Id=" + this.ID
                );
            }
            catch (Exception ex)
            {
                CloseFactory(true);

                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                return false;
            }

            CloseFactory(false);
            // The cache key uses the ProductId held by the instance at the time of the write.
            Cache.CacheData.Remove("SearchProperty.Master" + CacheVersion + "." + this.ProductId);
            return true;
        }
        /// <summary>
        /// 移除数据
        /// </summary>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public bool Remove(out string erMsg)
        {
            erMsg = string.Empty;

            // Remove runs no verify step. It deletes by ID and clears the list cached for the
            // current ProductId.
            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);

                return false;
            }

            try
            {
                Factory.Delete(
                    this.TableName,
                    "Id=" + this.ID
                );
            }
            catch (Exception ex)
            {
                CloseFactory(true);

                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                return false;
            }

            CloseFactory(false);
            Cache.CacheData.Remove("SearchProperty.Master" + CacheVersion + "." + this.ProductId);
            return true;
        }


        /// <summary>
        /// 获取数据实例集合
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">检索数量</param>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>数据对象实例集合</returns>
        public static List<ProductSearchProperty> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;

            DataTable table = null;

            List<ProductSearchProperty> list = new List<ProductSearchProperty>();

            DBFactory db = DBFactory.Create(false);

            try
            {
                // condition and order are passed unchanged to Open, together with beginIndex and
                // pageSize for paging, and QueryFields defines the columns.
                table = db.Factory.Open(
                    "T_SearchPropertys",
                    new Factory.FieldCollect(QueryFields),
                    condition,
                    order,
                    beginIndex,
                    pageSize
                );
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);

                erMsg = ex.Message;

                SitePublicFunction.RecordError(ex);

                // On error the empty list is returned and erMsg holds the exception message.
                return list;
            }

            db.CloseFactory(false);

            if (table == null)
            {
                return list;
            }

            // One instance is built per row through Create(DataRow), so each is filled by Init.
            foreach (DataRow rowInfo in table.Rows)
            {
                list.Add(Create(rowInfo));
            }

            return list;
        }
        /// <summary>
        ///  按照商品进行删除
        /// </summary>
        /// <param name="condition">检索条件</param>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public static bool RemoveByProduct(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            List<Product> plist = null;

            // The condition is applied to products, not to search-property rows: the MasterId
            // values of the returned products decide which rows are deleted.
            plist = ProductCollection.Create().ChildrensByObject(condition, string.Empty, 0, 0, out erMsg);
            if (plist == null || plist.Count == 0)
            {
                // No matching product means nothing to delete, which counts as success.
                return true;
            }

            StringBuilder pidlist = new StringBuilder();
            foreach (Product p in plist)
            {
                // Each id is prefixed with a comma, e.g. MasterId 5 and 9 give ",5,9". TrimStart
                // turns that into "5,9", for the filter ProductId in (5,9).
                pidlist.Append(",").Append(p.MasterId);
            }


            // A single delete statement covers all listed products, and the factory is opened with
            // true here.
            DBFactory db = DBFactory.Create(true);
            try
            {
                db.Factory.Delete(
                    "T_SearchPropertys",
                    "ProductId in (" + pidlist.ToString().TrimStart(',') + ")"
                );
            }
            catch (Exception ex)
            {
                db.CloseFactory(true);

                SitePublicFunction.RecordError(ex);

                return false;
            }

            db.CloseFactory(false);

            foreach (Product p in plist)
            {
                // Cache keys are cleared per product only after a successful close.
                Cache.CacheData.Remove("SearchProperty.Master" + CacheVersion + "." + p.MasterId);
            }
            return true;
        }


        /// <summary>
        /// 校验添加数据
        /// </summary>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // Checks run in the order ProductId, PropertyId, PropertyValueId, and the first id
            // that is 0 or less decides the message.
            erMsg = string.Empty;

            if (this.ProductId <= 0)
            {
                erMsg = "无效的商品ID";

                return false;
            }

            if (this.PropertyId <= 0)
            {
                erMsg = "无效的属性ID";

                return false;
            }

            if (this.PropertyValueId <= 0)
            {
                erMsg = "无效的属性值ID";

                return false;
            }


            return true;
        }
        /// <summary>
        /// 校验更新数据
        /// </summary>
        /// <param name="erMsg">操作返回的错误信息</param>
        /// <returns>逻辑值，指示操作是否成功</returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            // Same checks, order and messages as VerifyAdd.
            erMsg = string.Empty;

            if (this.ProductId <= 0)
            {
                erMsg = "无效的商品ID";

                return false;
            }

            if (this.PropertyId <= 0)
            {
                erMsg = "无效的属性ID";

                return false;
            }

            if (this.PropertyValueId <= 0)
            {
                erMsg = "无效的属性值ID";

                return false;
            }


            return true;
        }
    }
}
