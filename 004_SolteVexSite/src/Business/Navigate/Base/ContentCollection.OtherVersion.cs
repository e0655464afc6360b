/*
 * Lists and deletes content records of the table chosen by TableID. Paged lookups get ids from
 * QueryCacheProxy and turn them into content objects through DataFactory, while ChildrensAll reads
 * every Id straight from the table. Removal first resolves the matching ids through the same query
 * cache and deletes the rows inside one OpenFactory/CloseFactory span. It then evicts the
 * per-object cache entries and calls QueryCacheProxy.DeleteUpdate for the table. TableID must be
 * set first, because its setter also sets the TableName used by direct queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Shove;
using static Shove.DatabaseFactory.Factory;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Query;

namespace SolteVex.Site.Business.Navigate.Base
{
    public class ContentCollection : DataCollection
    {


        /// <summary>
        /// Protected so only subclasses build it; each must assign TableID in its own constructor,
        /// as NewsCollection does.
        /// </summary>
        protected ContentCollection() { }


        /// <summary>
        /// Same id-then-object path as the base version, but it builds content objects through
        /// CreateContent; beginIndex and pageSize are passed to the query cache unchanged.
        /// </summary>
        public List<IDataContent> ChildrensByObject(string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(this.TableID, condition, order, beginIndex, pageSize).Result;
            var list = DataFactory.CreateByTable(TableID).CreateContent(ids);
            return list;
        }

        /// <summary>
        /// Variant that also passes dataType to the query cache, together with the other arguments.
        /// </summary>
        public List<IDataContent> ChildrensByObject(SitePublicEnum.DeviceDataType dataType, string condition, string order, int beginIndex, int pageSize)
        {
            long[] ids = QueryCacheProxy.Create(dataType, this.TableID, condition, order, beginIndex, pageSize).Result;
            var list = DataFactory.CreateByTable(TableID).CreateContent(ids);
            return list;
        }



        public virtual List<IDataContent> ChildrensAll()
        {
            DataTable dt = null;
            // If the factory cannot be opened, an empty list is returned rather than null; the
            // same holds for a query error or a null table.
            if (!OpenFactory(false)) { return new List<IDataContent>(); }
            try
            {
                dt = Factory.Open(TableName, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);

            }
            catch (Exception ex)
            {
                CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return new List<IDataContent>();
            }
            CloseFactory(false);

            if (dt == null) { return new List<IDataContent>(); }

            long[] ids = new long[dt.Rows.Count];
            int i = 0; foreach (DataRow row in dt.Rows)
            {
                // An Id that does not parse becomes -1 and is still passed to CreateContent.
                ids[i++] = _Convert.StrToLong(row["Id"].ToString(), -1);
            }

            dt.Dispose();


            var list = DataFactory.CreateByTable(TableID).CreateContent(ids);
            return list;

        }





        public override bool Remove(IService obj, out string erMsg)
        {
            erMsg = string.Empty;
            // Delegates to the condition overload with Id=<ID>; for example, an object with ID 42
            // is deleted by the condition Id=42.
            return this.Remove("Id=" + obj.ID, out erMsg);
        }


        public override bool Remove(string condition, out string erMsg)
        {
            erMsg = string.Empty;
            Type type = null;
            // The table's navigate type must have a registered content type; its Name later forms
            // the cache keys that are evicted after deletion.
            if (!DataClass.Contents.TryGetValue(TableToNavigateType.Create(TableID).NavigateTypeID, out type))
            {
                erMsg = "不支持类型";
                return false;
            }
            
            long extTableID = TableRelation.GetExtendTable(TableID);

            // Ids are resolved from the query cache with no order and 0,0 paging. An empty result
            // counts as success, and nothing is opened or deleted.
            var list = QueryCacheProxy.Create(this.TableID, condition, string.Empty, 0, 0).Result;

            if (list.Length == 0) return true;

            StringBuilder values = new StringBuilder();

            foreach (long id in list)
            {
                values.Append(",").Append(id);
            }

            string idValues = values.ToString().TrimStart(',');
            // For ids 5 and 7 the builder gives ",5,7", which is trimmed to "5,7", so idValues
            // becomes " in (5,7)"; a single id 5 gives "=5".
            idValues = idValues.Contains(",") ? " in (" + idValues + ")" : "=" + idValues;

            string extIdValues = string.Empty;
            // Seeded with the matched ids; the TableID 17 branch appends the ids of the further
            // rows it deletes, so their cache entries are evicted too.
            List<long> removedIds = new List<long>(list);
            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(1);
                return false;
            }

            switch (TableID)
            {
                // For TableID 17 the matched ids are loaded as Product objects and deletion works
                // on their MasterId values, so every row sharing one of those masters is removed,
                // not only the matched rows.
                case 17:

                    //获取所有产品及对应的颜色ID
                    var products = Product.Create(list);
                    values = new StringBuilder();
                    foreach (var pd in products)
                    {
                        values.Append(",").Append(pd.MasterId);
                    }

                    extIdValues = values.ToString().TrimStart(',');
                    extIdValues = extIdValues.Contains(",") ? " in (" + extIdValues + ")" : "=" + extIdValues;

                    string extTableName = Table.Create(extTableID).Name;

                    try
                    {


                        //删除颜色 BEGIN
                        Factory.Delete("T_ProductMaster", "Id" + extIdValues);
                        //删除颜色 END

                        //删除种类 BEGIN
                        var dt = Factory.Open(this.TableName, new FieldCollect("Id"), "MasterId" + extIdValues, string.Empty, 0, 0);
                        // Rows of this table with those MasterIds are read before they are
                        // deleted, because their Ids are needed afterwards for the extension-table
                        // delete and for cache eviction.
                        values = new StringBuilder();
                        foreach (DataRow row in dt.Rows)
                        {
                            values.Append(",").Append(row["Id"].ToString());
                            removedIds.Add(_Convert.StrToLong(row["Id"].ToString(), -1));
                        }
                        Factory.Delete(this.TableName, "MasterId" + extIdValues);
                        Factory.Delete(extTableName, "MasterId in (" + values.ToString().TrimStart(',') + ")");
                        //删除种类 END

                        //删除属性
                        Factory.Delete("T_Propertys", "MasterId" + extIdValues);

                    }
                    catch (Exception ex)
                    {
                        // Any delete failure closes the factory with true and returns the
                        // exception message; none of the later steps run.
                        CloseFactory(true);
                        values = null;
                        erMsg = ex.Message;
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                    // Search properties and discounts are removed through their own helpers while
                    // the factory is still open; if either fails, its message is returned as
                    // erMsg.
                    if (!ProductSearchProperty.RemoveByProduct("MasterId" + extIdValues, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }

                    if (!ProductDiscountCollection.Create().Remove("ProductId"+extIdValues, out erMsg))
                    {
                        CloseFactory(true);
                        return false;
                    }

                    values = null;
                    break;

                default:
                    try
                    {
                        // Other tables delete the matched rows by Id, along with their extension
                        // rows whose MasterId is one of those ids.
                        Factory.Delete(this.TableName, "Id" + idValues);
                        //删除扩展信息
                        Factory.Delete(Table.Create(extTableID).Name, "MasterId" + idValues);
                    }
                    catch (Exception ex)
                    {
                        CloseFactory(true);
                        erMsg = ex.Message;
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                    break;

            }

            // Cache eviction happens only after the factory is closed with false, so a failed
            // delete returns before any cached object is removed.
            CloseFactory(false);

            foreach (long id in removedIds)
            {
                // Keys take the form TypeName.id; if the resolved type were named Foo, id 42 would
                // evict "Foo.42".
                CacheData.Remove(type.Name + "." + id);
            }

            switch (TableID)
            {
                case 17:
                    string[] ids = extIdValues.Split(',');

                    foreach (string eid in ids)
                    {
                        CacheData.Remove("ProductSaleProperty.Master." + eid);
                    }
                    break;
            }

            QueryCacheProxy.DeleteUpdate(this.TableID);

            return true;
        }


    }
}
