/*
 * Reads and removes the category records of one table, whose TableID is set by derived
 * collections. The ChildrensByObject overloads run a cached query through QueryCacheProxy and
 * build type objects from the IDs it returns, while ChildrensAll reads every Id from the table
 * directly. Remove deletes the matching categories together with their extension rows, product
 * discounts and content, and for the table with ID 3 also advisory receive entries, all in one
 * factory session. It then clears the per-object cache entries and tells the query cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Log;
using static Shove.DatabaseFactory.Factory;

namespace SolteVex.Site.Business.Navigate.Base
{
    public class TypeCollection : DataCollection
    {
        #region 构造方法
        protected TypeCollection()
        {
        }
        #endregion


        /// <summary>
        /// 获取所有通过Object方式操作的子栏目
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="order"></param>
        /// <param name="beginIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public List<IDataType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            QueryCacheProxy qr = QueryCacheProxy.Create(this.TableID, condition, order, beginIndex, pageSize);

            // Builds the objects through the factory for this same table, from the IDs the cached
            // query returns.
            return DataFactory.CreateByTable(this.TableID).CreateType(qr.Result);
        }

        /// <summary>
        /// 获取所有通过Object方式操作的子栏目
        /// </summary>
        /// <param name="dataType">设备类型</param>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序</param>
        /// <param name="beginIndex">起始索引</param>
        /// <param name="pageSize">页大小</param>
        /// <returns></returns>
        public List<IDataType> ChildrensByObject(SitePublicEnum.DeviceDataType dataType,string condition, string order, int beginIndex, int pageSize)
        {
            // This overload narrows the cached query to one device type and otherwise behaves the
            // same.
            QueryCacheProxy qr = QueryCacheProxy.Create(dataType, this.TableID, condition, order, beginIndex, pageSize);
            return DataFactory.CreateByTable(this.TableID).CreateType(qr.Result);
        }
        /// <summary>
        /// 获取所有子栏目
        /// </summary>
        /// <returns>返回所有子类</returns>
        public virtual List<IDataType> ChildrensAll()
        {
            DataTable dt = null;
            if (!OpenFactory(false))
            {
                // Every failure (factory not opening, query exception, no table) yields an empty
                // list, never null.
                return new List<IDataType>();
            }
            try
            {
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception error)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(error);
                return new List<IDataType>();
            }
            CloseFactory(false);

            if (dt == null)
            {
                return new List<IDataType>();
            }
            long[] ids = new long[dt.Rows.Count];
            int index = 0;
            foreach (DataRow row in dt.Rows)
            {
                // An Id that cannot be parsed becomes -1 in the array instead of being skipped.
                ids[index++] = _Convert.StrToLong(row["Id"].ToString(), -1);
            }
            dt.Dispose();
            return DataFactory.CreateByTable(TableID).CreateType(ids);
        }
        public override bool Remove(IService obj, out string erMsg)
        {
            // Removes just this object's row by turning its ID into an Id condition.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }
        public override bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            Type type;
            // The table must map to a registered navigate type; that type's class name is later
            // used to build the cache keys.
            if (!DataClass.Types.TryGetValue(TableToNavigateType.Create(this.TableID).NavigateTypeID, out type))
            {
                erMsg = "不支持类型";
                return false;
            }

            long contentTableId = TableRelation.GetContentTable(TableID);
            long extendTableId = TableRelation.GetExtendTable(TableID);


            long[] dataIds = QueryCacheProxy.Create(this.TableID, condition, string.Empty, 0, 0).Result;
            if (dataIds.Length == 0)
            {
                // No matching categories means nothing to delete, and this counts as success.
                return true;
            }
            IContentCollection dataContentCollection = DataCollectionFactory.CreateByTable(contentTableId).CreateContentCollection();
            IDataType subType;

            StringBuilder sbId = new StringBuilder();
            foreach (long id in dataIds)
            {
                sbId.Append(",").Append(id);
            }
            string ids = sbId.ToString().TrimStart(',');
            // One ID gives "=5" and several give " in (5,7,9)", so the same suffix can follow Id,
            // MasterId or TypeId.
            string condi = ids.Contains(",") ? " in (" + ids + ")" : "=" + ids;


            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                Factory.Delete(this.TableName, "Id" + condi);
                // Extension rows are matched by MasterId, because each one points at a category
                // row.
                Factory.Delete(Table.Create(extendTableId).Name, "MasterId" + condi);
                //栏目表删除时移除该栏目的产品优惠
                if (!SolteVex.Site.Service.ProductDiscountCollection.Create().Remove("TypeId" + condi, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

                //移除咨询栏目时，移除该栏目的咨询接收列表
                foreach (long tempId in dataIds)
                {
                    if (this.TableID == 3)
                    {
                        subType = DataFactory.CreateByTable(TableID).CreateType(tempId);

                        if (!SolteVex.Site.Business.Navigate.Others.AdvisoryReceiveList.Remove("NavigateId=" + subType.NavigateId + " and TypeId=" + subType.ID, out erMsg))
                        {
                            CloseFactory(true);
                            return false;
                        }
                    }
                    // Content rows are removed per category by TypeId. Any failure in the loop
                    // stops it, closes the factory with true and returns false.
                    if (!dataContentCollection.Remove("TypeId=" + tempId, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
            }
            catch (Exception error)
            {
                CloseFactory(true);
                erMsg = error.Message;
                SitePublicFunction.RecordError(error);
                return false;
            }
            CloseFactory(false);

            foreach (long id in dataIds)
            {
                // Cache keys are the registered type's class name, a dot and the ID, such as
                // TypeName.7. They are removed only after the factory has closed cleanly.
                Cache.CacheData.Remove(type.Name + "." + id);
            }
            QueryCacheProxy.DeleteUpdate(TableID);
            return true;
        }
    }
}
