/*
 * Lists and deletes rows of a content table by id. Listing gets ids from the query cache or from a
 * direct Id-only read, then turns them into content objects through DataFactory. Deletion first
 * resolves the matching ids through the query cache and builds an "=id" or "in (...)" clause. It
 * then deletes rows inside one open factory: main and extension-table rows in general, and for
 * table 17 rows reached through product master ids plus related property, search-property and
 * discount rows. Per-item cache entries are cleared and the table's query cache is notified only
 * after the factory closes without error, so a failed delete leaves the caches as they were.
 */
using System.Collections.Generic;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate;

namespace SolteVex.Site.Business.Navigate.Base
{
    /// <summary>
    /// 内容数据集
    /// </summary>
    public class ContentCollection : DataCollection
    {
        protected ContentCollection()
        {

        }
        /// <summary>
        /// 通过条件、排序方式和分页获取所有子类，如果用于分页则condition的条件中不能带id等字段需用Table.表名
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">一页显示的数量，如果为小于等于0表示获取所有</param>
        public List<IDataContent> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            // The query cache supplies only the page of ids; unlike the base class, which builds
            // general objects, this builds content objects for them with CreateContent.
            long[] ids = QueryCacheProxy.Create(TableID, condition, order, beginIndex, pageSize).Result;

            return DataFactory.CreateByTable(TableID).CreateContent(ids);
        }
        /// <summary>
        /// 通过条件、排序方式和分页获取所有子类，如果用于分页则condition的条件中不能带id等字段需用Table.表名
        /// </summary>
        /// <param name="dataType">当前访问设备</param>
        /// <param name="condition">查询条件</param>
        /// <param name="order">排序方式</param>
        /// <param name="beginIndex">开始索引</param>
        /// <param name="pageSize">一页显示的数量，如果为小于等于0表示获取所有</param>
        public List<IDataContent> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            // Same as the overload above, but the query cache lookup is also keyed by the visiting
            // device type.
            long[] ids = QueryCacheProxy.Create(dataType, TableID, condition, order, beginIndex, pageSize).Result;

            return DataFactory.CreateByTable(TableID).CreateContent(ids);
        }
        /// <summary>
        /// 获取所有子类
        /// </summary>
        public virtual List<IDataContent> ChildrensAll()
        {
            System.Data.DataTable dt = null;

            // If the factory cannot be opened, an empty list is returned instead of an error.
            if (!OpenFactory(false))
                return new List<IDataContent>();

            try
            {
                // Only the Id column is read, with empty condition and order and zero begin index
                // and size.
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
            }
            catch (System.Exception exc)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(exc);
                return new List<IDataContent>();
            }

            CloseFactory(false);

            if (dt == null) 
                return new List<IDataContent>();

            long[] ids = new long[dt.Rows.Count];
            int i=0;
            foreach (System.Data.DataRow row in dt.Rows)
                ids[i++] = Shove._Convert.StrToLong(row["Id"].ToString(), -1);

            dt.Dispose();

            return DataFactory.CreateByTable(TableID).CreateContent(ids);
        }
        /// <summary>
        /// 删除过滤器
        /// </summary>
        /// <param name="obj">要删除的对像</param>
        /// <param name="erMsg">出错信息</param>
        public override bool Remove(IService obj, out string erMsg)
        {
            erMsg = string.Empty;

            // Delegates to the condition overload so that single-object removal goes through the
            // same cache clearing.
            return Remove("Id=" + obj.ID, out erMsg);
        }
        /// <summary>
        /// 根据条件删除数据，此方法会到内容中生成缓存 
        /// </summary>
        /// <param name="condition">条件</param>
        /// <param name="erMsg">出错信息</param>
        public override bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;

            System.Type ct = null;
            // The content type is looked up by this table's navigate type; its Name is the prefix
            // for the per-item cache keys cleared at the end, so an unknown type fails before
            // anything is deleted.
            if (!DataClass.Contents.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out ct))
            {
                erMsg = "不支持类型";
                return false;
            }

            long extendTableId = TableRelation.GetExtendTable(TableID);
            // The ids are resolved before the delete so that their cache entries can still be
            // cleared after the rows are gone.
            long[] ids = QueryCacheProxy.Create(TableID, condition, string.Empty, 0, 0).Result;

            // No matching ids means nothing to delete, and no caches are touched.
            if (ids.Length == 0) return true;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            foreach (long id in ids)
                sb.Append("," + id);

            string inStr = sb.ToString().TrimStart(',');
            // With ids {5} this gives "=5"; with {5, 9} it gives " in (5,9)". It is later appended
            // straight after a column name such as "Id".
            inStr = inStr.Contains(",") ? " in (" + inStr + ")" : "=" + inStr;

            string masterIds = string.Empty;
            string masterIn = string.Empty;
            string productIds = string.Empty;

            // The delete opens the factory with true, where the read paths pass false; error paths
            // close with true and success closes with false.
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }
            try
            {
                //产品
                if (TableID == 17)
                {
                    sb = new System.Text.StringBuilder();
                    //删除M表数据
                    foreach (Product product in Product.Create(ids))
                        sb.Append("," + product.MasterId);

                    masterIds = sb.ToString().TrimStart(',');
                    // For masters 3 and 8 the clause is " in (3,8)", and it is reused for the
                    // master, product, property, search-property and discount deletes.
                    masterIn = masterIds.Contains(",") ? " in (" + masterIds + ")" : "=" + masterIds;

                    string tableName = Table.Create(extendTableId).Name;
                    // The master rows are deleted by master id, not by the requested product ids.
                    Factory.Delete("T_ProductMaster", "Id" + masterIn);

                    sb = new System.Text.StringBuilder();

                    //删除产品表数据
                    System.Data.DataTable dt = Factory.Open(TableName, new FieldCollect("Id"), "MasterId" + masterIn, string.Empty, 0, 0);

                    foreach (System.Data.DataRow row in dt.Rows)
                        sb.Append("," + row["Id"].ToString());
                    // The product ids found under these masters are kept so that their cache
                    // entries can be cleared later, beyond the ids that were originally requested.
                    productIds = sb.ToString().TrimStart(',');
                    
                    Factory.Delete(this.TableName, "MasterId" + masterIn);
                    Factory.Delete(tableName, "MasterId in (" + sb.ToString().TrimStart(',') + ")");
                    
                    //**删除关联的属性值
                    Factory.Delete("T_Propertys", "MasterId" + masterIn);
                    // A search-property or discount failure stops the delete, closes the factory
                    // with true and passes that call's message back in erMsg.
                    if (!SolteVex.Site.Service.ProductSearchProperty.RemoveByProduct("MasterId" + masterIn, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                    //删除折扣
                    if (!ProductDiscountCollection.Create().Remove("ProductId" + masterIn, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }
                }
                else
                {
                    // For every other table, main rows are deleted by Id and extension rows by
                    // MasterId, using the same id list.
                    Factory.Delete(TableName, "Id" + inStr);
                    Factory.Delete(Table.Create(extendTableId).Name, "MasterId" + inStr);
                }
            }
            catch (System.Exception exc)
            {
                CloseFactory(true);
                erMsg = exc.Message;
                SitePublicFunction.RecordError(exc);
                return false;
            }
            finally
            {
                sb = null;
            }

            CloseFactory(false);

            // Cache keys take the form "TypeName.id".
            foreach (long id in ids)
                CacheData.Remove(ct.Name + "." + id);

            if (TableID == 17)
            {
                // Sale-property cache entries are keyed per master id.
                foreach (string mId in masterIds.Split(','))
                    CacheData.Remove("ProductSaleProperty.Master." + mId);

                // Every product row deleted through its master has its own entry cleared as well.
                foreach (string pId in productIds.Split(','))
                {
                    if (pId.Length > 0)
                        CacheData.Remove(ct.Name + "." + pId);
                }
            }

            // The table's query cache is notified only after every per-item entry has been
            // cleared.
            QueryCacheProxy.DeleteUpdate(TableID);

            return true;
        }

    }
}
