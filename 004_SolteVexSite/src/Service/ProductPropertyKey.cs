/*
 * Represents a product property key in T_PropertyKeys. Keys form a tree through ParentId and are
 * split into kinds by Type. Single keys are built through ServiceFactoryCreator with the argument
 * 3000, and lists by id array. QueryByObject runs filtered queries and always adds a Status of 0
 * to the condition, so removed keys stay hidden. Add and Update write ParentId, Name and Type,
 * while removal is a soft delete that sets Status to 1. Each write drops "ProductPropertyKey.{id}"
 * cache entries for the key and, in several paths, its parent, so later reads rebuild them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Shove;
using System.Data;
using System.Data.Common;
using Shove.DatabaseFactory;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;
using FieldValueCollect = Shove.DatabaseFactory.Factory.FieldValueCollect;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 产品属性键
    /// </summary>
    public class ProductPropertyKey : Service.Base.Service
    {
        #region define service config

        public string Name { get; set; }

        /// <summary>
        /// Defaults to -1, so a key that was never loaded reads as having no parent, and
        /// VerifyDelete treats it as a root.
        /// </summary>
        private long _ParentId = -1;
        public long ParentId
        {
            get { return _ParentId; }
            set { _ParentId = value; }
        }

        public int Type{ get; set; }

        private List<ProductPropertyKey> _Childrens;

        /// <summary>
        /// 子属性
        /// </summary>
        public List<ProductPropertyKey> Childrens
        {
            // An ID of 0 or less returns null and makes no query.
            get
            {
                if (ID <= 0)
                    return null;

                if (_Childrens != null)
                    return _Childrens;

                string erMsg = string.Empty;
                // Selects keys with this key as parent and the same Type, with removed keys left
                // out by QueryByObject. A failed query gives an empty list, which is kept like a
                // real result.
                _Childrens = QueryByObject("ParentId=" + ID + " and " + "Type=" + this.Type, string.Empty, 0, 0, out erMsg);
                return _Childrens;
            }
            // Setting the list replaces the kept children; setting null makes the next read query
            // again.
            set { _Childrens = value; }
        }
        #endregion

        #region define service info

        /// <summary>
        /// 父级属性
        /// </summary>
        public ProductPropertyKey Parent
        {
            get
            {
                // There is no guard here, so Create is called even when ParentId is -1 or 0.
                return Create(this.ParentId);
            }
        }

        #endregion


        #region define construct

        /// <summary>
        /// Passes -1. Unlike the other classes, the id constructor has no id guard, so it still
        /// queries for Id=-1.
        /// </summary>
        protected ProductPropertyKey()
            : this(-1)
        {
        }

        protected ProductPropertyKey(long id)
        {
            // The unqualified TableID names this class's static field, so the base receives 99.
            base.TableID = TableID;
            if (OpenFactory(false) == false)
                return;
            DataTable dataTable = null;
            try
            {
                dataTable = Factory.Open(TableName, new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), ("Id=" + id));
            }
            catch (Exception er)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return;
            }
            CloseFactory();

            if (dataTable == null)
                return;

            // An empty result releases the table before returning, and the instance keeps its
            // defaults.
            if (dataTable.Rows.Count == 0)
            {
                dataTable.Dispose();
                return;
            }

            Init(dataTable.Rows[0]);
            dataTable.Dispose();
        }

        protected ProductPropertyKey(DataRow rowInfo)
        {
            base.TableID = TableID;
            Init(rowInfo);
        }

        protected void Init(DataRow rowInfo)
        {
            if (rowInfo == null)
                return;

            // ID falls back to -1 and Type falls back to 1 when the text cannot be converted.
            ID = Shove._Convert.StrToLong(rowInfo["Id"].ToString(), -1);
            Name = rowInfo["Name"].ToString();
            ParentId = Shove._Convert.StrToLong(rowInfo["ParentId"].ToString(), -1);
            Type = Shove._Convert.StrToInt(rowInfo["Type"].ToString(), 1);
        }


        public static ProductPropertyKey Create()
        {
            return new ProductPropertyKey();
        }

        public static ProductPropertyKey Create(long id)
        {
           // Single keys come from ServiceFactoryCreator. The writes below drop entries under
           // "ProductPropertyKey.{id}".
           return ServiceFactoryCreator.Create<ProductPropertyKey>(id, 3000);
        }

        public static ProductPropertyKey Create(DataRow rowInfo)
        {
           return ServiceFactoryCreator.Create<ProductPropertyKey>(rowInfo, 3000);
        }
        public static List<ProductPropertyKey> Create(long[] ids)
        {
            // Builds every key in ids in one call, reading the QueryFields columns from
            // T_PropertyKeys.
            return ServiceFactoryCreator.Create<ProductPropertyKey, ProductPropertyKey>("T_PropertyKeys", ids, QueryFields);
        }

        ~ProductPropertyKey()
        {
            _Dispose();
        }

        public void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        private bool isDispose = false;
        /// <summary>
        /// Only sets the flag; this class keeps no loaded objects of its own for it to release.
        /// </summary>
        private void _Dispose()
        {
            if (isDispose)
                return;

            isDispose = true;
        }

        #endregion


        #region define method

        /// <summary>
        /// 修改属性键
        /// </summary>
        /// <param name="erMsg">异常信息</param>
        /// <returns></returns>
        public bool Update(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                // The cache entry is dropped even when the update is rejected.
                CacheData.Remove("ProductPropertyKey." + this.ID);
                return false;
            }



            // Field names and values are paired by position.
            FieldCollect fc = new FieldCollect("ParentId", "Name","Type");
            FieldValueCollect fv = new FieldValueCollect(this.ParentId, Name,this.Type);

            if (OpenFactory(false) == false)
            {
                // If the factory cannot be opened, erMsg is built from the system error code and
                // the cache is left unchanged.
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return false;
            }
            try
            {
                Factory.Update(TableName, fc, fv, "Id=" + ID);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return false;
            }
            finally
            {
               // Runs on both success and failure, so the next Create for this id reloads the key
               // from the database.
               CacheData.Remove("ProductPropertyKey." + this.ID);
            }

            CloseFactory();

            return true;
        }

        /// <summary>
        /// 添加属性键
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Add(out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyAdd(out erMsg))
            {
                return false;
            }

            FieldCollect fc = new FieldCollect("ParentId", "Name","Type");
            FieldValueCollect fv = new FieldValueCollect(this.ParentId, Name,this.Type);

            if (OpenFactory(false) == false)
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ErMsgCode.系统错误);
                return false;
            }
            try
            {
                // The new row's id is not read back, so this.ID keeps whatever value it had before
                // the insert.
                Factory.Insert(TableName, fc, fv);
            }
            catch (Exception er)
            {
                CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                // On a failed insert, the entry under the instance's current ID is dropped.
                CacheData.Remove("ProductPropertyKey." + this.ID);
                return false;
            }

            CloseFactory();
            // Drops the parent's entry so its cached state is rebuilt. Example: adding a key with
            // ParentId 12 removes "ProductPropertyKey.12".
            CacheData.Remove("ProductPropertyKey." + this.ParentId);
            return true;
        }

        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;

            // Null or empty names are rejected; a name made only of spaces passes.
            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "名称不能为空";
                return false;
            }


            return true;
        }

        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;

            if (string.IsNullOrEmpty(Name))
            {
                erMsg = "名称不能为空";
                return false;
            }
            return true;
        }

        public bool VerifyDelete(out string erMsg)
        {
            erMsg = string.Empty;

            // A key with no parent is blocked while it has live children. A key with ParentId of 1
            // or more passes even if it has children, and so does one with ID 0 or less, whose
            // Childrens is null.
            if (ParentId < 1 && Childrens != null && Childrens.Count > 0)
            {
                erMsg = "属性'" + Name + "'存在子属性";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根据筛选条件返回产品属性键集合
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">开始条数【0开始】</param>
        /// <param name="pageSize">需要几条</param>
        /// <param name="erMsg">异常信息</param>
        /// <returns></returns>
        public static List<ProductPropertyKey> QueryByObject(string condition, string order, int beginIndex, int pageSize, out string erMsg)
        {
            erMsg = string.Empty;
            DataTable dataTable = null;
            List<ProductPropertyKey> keys = new List<ProductPropertyKey>();

            // A missing condition throws rather than reporting through erMsg.
            if (string.IsNullOrEmpty(condition))
                throw new Exception("条件不能为空");

            //排除删除属性
            condition += " and [Status]=0";

            // Uses its own DBFactory rather than instance state, which is why this method can be
            // static.
            DBFactory dbfactory = DBFactory.Create(false);

            try
            {
                dataTable = dbfactory.Factory.Open("T_PropertyKeys", new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields), condition, order, beginIndex, pageSize);
            }
            catch (Exception er)
            {
                // A failed query returns the empty list and puts the exception text in erMsg.
                dbfactory.CloseFactory(true);
                erMsg = er.Message;
                SitePublicFunction.RecordError(er);
                return keys;
            }

            dbfactory.CloseFactory();

            if (dataTable == null)
                return keys;

            foreach (DataRow r in dataTable.Rows)
            {
              // Each row becomes a key through Create(DataRow).
              keys.Add(Create(r));   
            }
            dataTable.Dispose();
            return keys;
        }

        /// <summary>
        /// 删除属性键
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool Remove(ProductPropertyKey key, out string erMsg)
        {
            erMsg = string.Empty;

            // A key that fails VerifyDelete is left untouched, and the reason is returned in
            // erMsg.
            if (!key.VerifyDelete(out erMsg))
                return false;

            DBFactory dbfactory = DBFactory.Create(false);
            try
            {
                // A soft delete: Status 1 keeps the row in the table but hides it from
                // QueryByObject and so from every Childrens list.
                dbfactory.Factory.Update("T_PropertyKeys", new FieldCollect("Status"), new FieldValueCollect(1), "Id =" + key.ID);
            }
            catch (Exception er)
            {
                dbfactory.CloseFactory(true);
                // A database error returns false with erMsg still empty.
                SitePublicFunction.RecordError(er);
                return false;
            }
            finally
            {
                //清除自己
                CacheData.Remove("ProductPropertyKey." + key.ID);
            }
            dbfactory.CloseFactory();
            //清除父缓存
            if (key.ParentId>0)
            {
                // The parent's entry is dropped only after a successful update, and only for a key
                // that has a parent.
                CacheData.Remove("ProductPropertyKey." + key.ParentId);
            }
            return true;
        }
        public static bool Remove(List<ProductPropertyKey> keys, out string erMsg)
        {
            StringBuilder sb = new StringBuilder();
            erMsg = string.Empty;
            foreach (ProductPropertyKey key in keys)
            {
                // Every key is checked before anything is written, so one failing key stops the
                // whole batch with no change made.
                if (!key.VerifyDelete(out erMsg))
                    return false;

                sb.Append(",").Append(key.ID);
            }
            DBFactory dbfactory = DBFactory.Create(false);
            try
            {
                // Example: ids 3 and 7 build ",3,7", trimmed to "3,7", which gives the filter "Id
                // in (3,7)".
                dbfactory.Factory.Update("T_PropertyKeys", new FieldCollect("Status"), new FieldValueCollect(1), "Id in (" + sb.ToString().TrimStart(',') + ")");
            }
            catch (Exception er)
            {
                dbfactory.CloseFactory(true);
                SitePublicFunction.RecordError(er);
                return false;
            }
            dbfactory.CloseFactory();
            //清除缓存
            foreach (ProductPropertyKey key in keys)
            {
            CacheData.Remove("ProductPropertyKey." + key.ID);
            if (key.ParentId>0)
            {
                CacheData.Remove("ProductPropertyKey." + key.ParentId);
            }
            }
            return true;
        }

        /// <summary>
        /// 已使用的值不允许直接删除
        /// 必须清除本层次中已使用了的数值
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public static bool ClearUsedData(List<ProductPropertyKey> keys)
        {
            return true;
        }

        #endregion

        #region define field
        /// <summary>
        /// Assigned to the base TableID in both row-reading constructors.
        /// </summary>
        public static long TableID = 99;
        /// <summary>
        /// These columns are read by the id constructor, by QueryByObject and by the batch Create,
        /// and they are the columns Init reads.
        /// </summary>
        public static string[] QueryFields = new string[]{
         "Id",
        "Name",
        "ParentId",
        "Type"
         };
        #endregion
    }
}
