/*
 * Represents one product property key stored in T_PropertyKeys, with a name, a type and a ParentId
 * that links keys into a tree. The Create overloads build objects from an id, a row or a list of
 * ids, and child lists are queried lazily. Add, Update and Remove write through the database
 * factory, then drop CacheData entries keyed ProductPropertyKey.<id>. Add, Update and VerifyDelete
 * bump ProductSearchProperty.CacheVersion. Removal sets Status to 1, and queries skip such rows by
 * default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Shove;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 商品属性键
    /// </summary>
    public class ProductPropertyKey : Service.Base.Service
    {
        #region 属性
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 父级属性
        /// </summary>
        public long ParentId
        {
            get {
                return _ParentId; 
            }
            set { 
                _ParentId = value; 
            }
        } private long _ParentId = -1;

        /// <summary>
        /// 是否为系统内置属性
        /// </summary>
        public int Type
        {
            get;
            set;
        }
        /// <summary>
        /// 属性节点的子节点
        /// </summary>
        public List<ProductPropertyKey> Childrens
        {
            get
            {
                // Objects with ID 0 or less have no children. The first read queries live keys
                // whose ParentId is this ID and whose Type matches, then keeps the list on this
                // instance until the setter replaces it.
                if (this.ID <= 0) return null;
                if (_Childrens != null) return _Childrens;
                string erMsg = string.Empty;
                _Childrens = QueryByObject("ParentId=" + this.ID + " and Type=" + this.Type, string.Empty, 0, 0, out erMsg);
                return _Childrens;
            }
            set
            {
                _Childrens = value;
            }
        }
        /// <summary>
        /// 上级
        /// </summary>
        public ProductPropertyKey Parent
        {
            get
            {
                // Not cached: each access calls Create(ParentId) again.
                return Create(ParentId);
            }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductPropertyKey()
            : this(-1)
        { }
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductPropertyKey(long id)
        {
            // Loads one row by Id. An id below 1, or a factory that fails to open, sets ID to -1
            // without any database access.
            base.TableID = TableID;
            if (id < 1 || !this.OpenFactory(false))
            {
                this.ID = -1;
                return;
            }

            DataTable dataSource = null;
            try
            {
                dataSource = this.Factory.Open(
                    this.TableName,
                    new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), "Id=" + id,
                    string.Empty, 0, 0
                    );
            }
            catch (System.Exception ex)
            {
                // The error path closes the factory with true and the normal path with false.
                // After an exception no properties are filled.
                this.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return;
            }
            this.CloseFactory(false);

            // No matching row also leaves the properties unfilled; only a found row goes through
            // Init.
            if (dataSource == null || dataSource.Rows.Count == 0)
            {
                if (dataSource != null) dataSource.Dispose();
                return;
            }

            this.Init(dataSource.Rows[0]);
            dataSource.Dispose();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductPropertyKey(DataRow rowInfo)
        {
            base.TableID = TableID;
            this.Init(rowInfo);
        }
        /// <summary>
        /// 初始化属性
        /// </summary>
        /// <param name="rowInfo"></param>
        protected void Init(DataRow rowInfo)
        {
            // Unparseable values fall back: Id and ParentId to -1, Type to 1. A null row changes
            // nothing.
            if (rowInfo == null)
                return;

            this.ID = _Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            this.Name = rowInfo["Name"].ToString();
            this.ParentId = _Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
            this.Type = _Convert.StrToInt(rowInfo["Type"].ToString(), 1);
        }

        #endregion

        #region 工厂
        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static ProductPropertyKey Create()
        {
            return new ProductPropertyKey();
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static ProductPropertyKey Create(long id)
        {
            // Creation by id goes through ServiceFactoryCreator with the id and 104400. Create()
            // bypasses it and returns an empty object whose ID is -1.
            return ServiceFactoryCreator.Create<ProductPropertyKey>(id, 104400);
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static ProductPropertyKey Create(DataRow rowInfo)
        {
            return ServiceFactoryCreator.Create<ProductPropertyKey>(rowInfo, 104400);
        }
        /// <summary>
        /// 创建多个
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<ProductPropertyKey> Create(long[] ids)
        {
            // Loads the QueryFields columns from T_PropertyKeys for the given ids.
            return ServiceFactoryCreator.Create<ProductPropertyKey, ProductPropertyKey>("T_PropertyKeys", ids, QueryFields);
        }

        #endregion
        
        #region 实现IDispose接口

        /// <summary>
        /// 析构
        /// </summary>
        ~ProductPropertyKey()
        {
            this._Dispose();
        }
        /// <summary>
        /// 产品释放(外部请调用)
        /// </summary>
        public void Dispose()
        {
            this._Dispose();
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// 产品释放(内部调用)
        /// </summary>
        private void _Dispose()
        {
            // The flag makes the disposal body run once, whether reached from Dispose or the
            // finalizer.
            if (isDispose) return;

            this.isDispose = true;
        }

        #endregion

        #region 属性操作
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;
            // A failed check still drops the cached copy of this key before returning the
            // validation message.
            if (!VerifyUpdate(out erMsg))
            {
                CacheData.Remove("ProductPropertyKey." + this.ID);
                return false;
            }

            // Only ParentId, Name and Type are written, matched on Id; Status is not touched.
            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ParentId", "Name", "Type" });

            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                new object[] { this.ParentId, this.Name, this.Type }
                );

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                this.Factory.Update(this.TableName, fields, values, "Id=" + this.ID);
            }
            catch (System.Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            finally
            {
                // The cache entry is removed in finally, whether the update succeeded or threw.
                // CacheVersion is bumped only on success.
                CacheData.Remove("ProductPropertyKey." + this.ID);
            }
            this.CloseFactory(false);

            ProductSearchProperty.CacheVersion++;

            return true;
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyAdd(out erMsg))
                return false;

            Shove.DatabaseFactory.Factory.FieldCollect fields = new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "ParentId", "Name", "Type" });

            Shove.DatabaseFactory.Factory.FieldValueCollect values = new Shove.DatabaseFactory.Factory.FieldValueCollect(
                new object[] { this.ParentId, this.Name, this.Type }
                );

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                // The new row's Id is not read back, so this.ID is unchanged after Add.
                this.Factory.Insert(this.TableName, fields, values);
            }
            catch (System.Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                CacheData.Remove("ProductPropertyKey." + this.ID);
                return false;
            }
            // On success the parent's cache entry is removed, since its set of children changed,
            // and CacheVersion is bumped.
            this.CloseFactory(false);
            //移除 父节点
            CacheData.Remove("ProductPropertyKey." + this.ParentId);

            ProductSearchProperty.CacheVersion++;
            return true;
        }

        /// <summary>
        /// 验证添加
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            // Add and update validation only require a non-empty Name.
            if (string.IsNullOrEmpty(this.Name))
            {
                erMsg = "名称不能为空";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 验证更新
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (string.IsNullOrEmpty(this.Name))
            {
                erMsg = "名称不能为空";
                return false;
            }
            return true;
        }
        /// <summary>
        /// 验证删除
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool VerifyDelete(out string erMsg)
        {
            erMsg = string.Empty;
            // Only a top-level key (ParentId below 1) with live children is refused; a child key
            // passes even if it has children. Reading Childrens here may run its query.
            if (this.ParentId < 1 && this.Childrens != null && this.Childrens.Count > 0)
            {
                erMsg = "属性'" + this.Name + "'存在子属性";
                return false;
            }
            // Passing has side effects before any delete runs: the child list on the object
            // returned by Parent is cleared and CacheVersion is bumped.
            this.Parent._Childrens = null;

            ProductSearchProperty.CacheVersion++;
            return true;
        }

        /// <summary>
        /// 根据条件取得对象(Status!=1)
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static List<ProductPropertyKey> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dataSource = null;
            List<ProductPropertyKey> encys = new List<ProductPropertyKey>();

            // An empty condition throws. Unless the condition contains the text Status anywhere,
            // only live rows are returned; for example, ParentId=5 becomes ParentId=5 and
            // [Status]=0.
            if (string.IsNullOrEmpty(condition))
                throw new Exception("条件不能为空");
            if (!condition.Contains("Status"))
                condition += " and [Status]=0";

            DBFactory pagerDBFactory = DBFactory.Create(false);
            try
            {
                dataSource = pagerDBFactory.Factory.Open(
                    "T_PropertyKeys",
                    new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),
                    condition, order, beginIndex, pageSize
                    );
            }
            catch (System.Exception ex)
            {
                // On error the empty list is returned with the message in erMsg, so a failure
                // differs from no rows only by erMsg.
                pagerDBFactory.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return encys;
            }
            pagerDBFactory.CloseFactory(false);

            if (dataSource == null)
                return encys;

            // Each row becomes an object through Create(DataRow).
            foreach (DataRow encyRow in dataSource.Rows)
                encys.Add(Create(encyRow));
            dataSource.Dispose();

            return encys;
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="key"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool Remove(ProductPropertyKey key, out string erMsg)
        {
            erMsg = string.Empty;
            if (!key.VerifyDelete(out erMsg))
                return false;

            DBFactory pagerDBFactory = DBFactory.Create(false);
            try
            {
                // Soft delete: Status becomes 1, which QueryByObject's default filter then hides.
                pagerDBFactory.Factory.Update(
                    "T_PropertyKeys",
                    new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Status" }),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { 1 }), "Id =" + key.ID);
            }
            catch (System.Exception ex)
            {
                pagerDBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            finally
            {
                // The key's entry is dropped whether the update ran or threw. The parent's entry
                // is dropped only after success and only when ParentId is above 0.
                CacheData.Remove("ProductPropertyKey." + key.ID);
            }
            pagerDBFactory.CloseFactory(false);

            if (key.ParentId > 0)
            {
                CacheData.Remove("ProductPropertyKey." + key.ParentId);
            }

            return true;
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="keys"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public static bool Remove(List<ProductPropertyKey> keys, out string erMsg)
        {
            erMsg = string.Empty;
            StringBuilder ids = new StringBuilder();
            foreach (var key in keys)
            {
                // Every key is verified before any write, so one refusal returns its message and
                // nothing is updated. Keys checked earlier have still had VerifyDelete's side
                // effects.
                if (!key.VerifyDelete(out erMsg))
                    return false;
                // Ids are joined with leading commas and the first comma is trimmed: keys 3 and 7
                // give ,3,7 and then Id in (3,7). An empty list yields Id in ().
                ids.Append(",").Append(key.ID);
            }
            DBFactory pagerDBFactory = DBFactory.Create(false);
            try
            {
                pagerDBFactory.Factory.Update(
                    "T_PropertyKeys",
                    new Shove.DatabaseFactory.Factory.FieldCollect(new string[] { "Status" }),
                    new Shove.DatabaseFactory.Factory.FieldValueCollect(new object[] { 1 }), "Id in (" + ids.ToString().TrimStart(',') + ")");
            }
            catch (System.Exception ex)
            {
                pagerDBFactory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            pagerDBFactory.CloseFactory(false);
            // Cache entries are removed only after the batch update succeeds.
            foreach (var key in keys)
            {
                CacheData.Remove("ProductPropertyKey." + key.ID);
                if (key.ParentId > 0)
                {
                    CacheData.Remove("ProductPropertyKey." + key.ParentId);
                }
            }

            return true;
        }


        /// <summary>
        /// 清除无用数据
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static bool ClearUsedData(List<ProductPropertyKey> keys)
        {
            return true;
        }

        #endregion

        #region 静态变量
        /// <summary>
        /// 用于级联的CODE
        /// </summary>
        public static long TableID = 99;
        /// <summary>
        /// 查询字段
        /// </summary>
        public static string[] QueryFields = new string[] { "Id", "Name", "ParentId", "Type" };
        #endregion

        #region 变量
        /// <summary>
        /// 属性节点的子节点
        /// </summary>
        private List<ProductPropertyKey> _Childrens;

        /// <summary>
        /// 是否释放
        /// </summary>
        private bool isDispose;
        #endregion
    }
}
