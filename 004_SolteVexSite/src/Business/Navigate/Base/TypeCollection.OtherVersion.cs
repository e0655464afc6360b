/*
 * Collection base for type records of the table named by TableID. Lookups turn a condition into
 * ids through QueryCacheProxy and then build objects with DataFactory.CreateType. Remove resolves
 * the ids first, then deletes the type rows and their extend-table rows, the product discounts by
 * TypeId, advisory entries when TableID is 3, and every content under each type. Per-id cache
 * entries and QueryCacheProxy.DeleteUpdate are handled only after CloseFactory(false) on the
 * success path. Every failure path calls CloseFactory(true) and returns at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Shove._Web;
using Shove;
using Shove.DatabaseFactory;
using static Shove.DatabaseFactory.Factory;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 数据集合基类(DataType)
    /// </summary>
    /// <example>
    /// 调用Remove 模型类将实行删除 ，删除依照 类型创建时的编号
    /// <code>
    /// COMTemplate com = COMTemplate.Create(1);
    /// DataFactory.CreateByTable(TableID).Remove(com);
    /// </code>
    /// </example>
    public class TypeCollection : DataCollection
    {
        /// <summary>
        /// 实例化类
        /// </summary>
        protected TypeCollection()
            :
            base()
        {
        }

        /// <summary>
        /// 返回子条数
        /// </summary>
        public List<IDataType> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            // Both overloads resolve ids first and build all IDataType objects in one CreateType
            // call. The second one also hands the device data type to the proxy.
            long[] ids = QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;
            return DataFactory.CreateByTable(TableID).CreateType(ids);
        }

        public List<IDataType> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(dataType, TableID, condition, order, beginIndex, pageSize).Result;
            return DataFactory.CreateByTable(TableID).CreateType(ids);
        }

        /// <summary>
        /// 返回所有子栏目
        /// </summary>
        public virtual List<IDataType> ChildrensAll()
        {
            DataTable dt = null;
            // A failed open, a query error and a null table all give an empty list rather than
            // null, so callers can always iterate the result.
            if (!OpenFactory(false))
            {
                return new List<IDataType>();
            }
            try
            {
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception Exp)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(Exp);
                return new List<IDataType>();
            }
            CloseFactory(false);
            if (dt == null)
            {
                return new List<IDataType>();
            }
            long[] ids = new long[dt.Rows.Count];
            int index = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // An Id that does not parse becomes -1 and is still passed to CreateType.
                ids[index++] = Shove._Convert.StrToLong(dr["Id"].ToString(), -1);
            }
            dt.Dispose();
            return DataFactory.CreateByTable(TableID).CreateType(ids);
        }

        public override bool Remove(IService obj, out string erMsg)
        {
            // Removing one object is the condition overload with Id=<ID>; an ID of 42 gives
            // "Id=42".
            return Remove("Id=" + obj.ID.ToString(), out erMsg);
        }

        public override bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            Type checkType;
            // The table must map through TableToNavigateType to an entry in DataClass.Types, and
            // that Type's Name later prefixes the cache keys. An unknown type fails before
            // anything is deleted.
            if (!DataClass.Types.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out checkType))
            {
                erMsg = "不支持类型";
                return false;
            }
            long content = TableRelation.GetContentTable(TableID);
            long extend = TableRelation.GetExtendTable(TableID);
            long[] ids = QueryCacheProxy.Create(TableID, condition, string.Empty, 0, 0).Result;
            // A condition matching nothing counts as success, with no database work and no cache
            // change.
            if (ids.Length == 0)
            {
                return true;
            }
            IContentCollection collectContent = DataCollectionFactory.CreateByTable(content).CreateContentCollection();
            IDataType type;
            StringBuilder builder = new StringBuilder();
            foreach (long id in ids)
            {
                builder.Append(",").Append(id);
            }
            // One id gives "=5" and several give " in (5,9)". The same suffix then forms "Id in
            // (5,9)", "MasterId in (5,9)" and "TypeId in (5,9)".
            string contentID = builder.ToString().TrimStart(',');
            string contentMatch = contentID.Contains(",") ? " in (" + contentID + ")" : "=" + contentID;
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg((int)SitePublicEnum.ReturnAttribute.DataBaseCannotConnect, new string[] { });
                return false;
            }

            try
            {

                // Type rows go first, then the rows of the extend table TableRelation names for
                // this table, matched by MasterId.
                Factory.Delete(TableName, "Id" + contentMatch);

                Factory.Delete(SolteVex.Site.Business.Navigate.Base.Table.Create(extend).Name, "MasterId" + contentMatch);
            }
            catch (Exception Exp)
            {
                CloseFactory(true);
                erMsg = Exp.Message;
                SitePublicFunction.RecordError(Exp);
                return false;
            }
            if (!SolteVex.Site.Service.ProductDiscountCollection.Create().Remove("TypeId" + contentMatch, out erMsg))
            {
                CloseFactory(true);
                return false;
            }

            foreach (long id in ids)
            {
                if (TableID == 3)
                {
                    type = DataFactory.CreateByTable(TableID).CreateType(id);
                    if (!SolteVex.Site.Business.Navigate.Others.AdvisoryReceiveList.Remove("NavigateId=" + type.NavigateId + " and TypeId=" + type.ID, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }

                // Contents are removed one type id at a time through the content table's
                // collection. The first failure returns false at once, so later ids are not
                // visited.
                if (!collectContent.Remove("TypeId=" + id, out erMsg))
                {
                    CloseFactory(true);
                    return false;
                }

            }
            CloseFactory(false);

            foreach (long id in ids)
            {
                // Cache keys are the type's class name, a dot and the id; a class named X with id
                // 5 gives "X.5".
                SolteVex.Site.Cache.CacheData.Remove(checkType.Name + "." + id);
            }
            QueryCacheProxy.DeleteUpdate(TableID);
            return true;
        }
    }
}
