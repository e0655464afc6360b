/*
 * Fills the site's in-memory caches once per process. Load first preloads Table objects for a
 * fixed list of table ids. It then builds navigation, product type and news type objects and
 * attaches to each the rows of its extend table. Last, it prunes the persisted query cache table,
 * recreates QueryCache entries from the remaining rows and starts QueryCacheProxy. All three steps
 * run under a lock on the single static instance.
 */
using System;
using System.Data;
using System.Linq;
using SolteVex.Site.Business.Query;
using SolteVex.Site.Business.Navigate.Device;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.Navigate.Base;

using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;

using Shove.DatabaseFactory;
using Shove;

namespace SolteVex.Site.Business.Others
{
    public class CacheInit
    {

        /// <summary>
        /// This single instance is both the holder of the loaded flag and the lock object used by
        /// Load.
        /// </summary>
        private static CacheInit init = new CacheInit();
        private bool IsLoaded;

        public static void Load()
        {
            lock (init)
            {
                if (CacheInit.init.IsLoaded)
                {
                    return;
                }
                // The flag is set before any step runs, so a step that fails or returns early is
                // not retried by later Load calls.
                CacheInit.init.IsLoaded = true;
                CacheInit.init.LoadTable();
                CacheInit.init.LoadTypes();
                CacheInit.init.LoadSearch();
            }
        }

        protected CacheInit()
        {
            
        }

        private void LoadTable()
        {
            // Creating the Table objects for these ids up front lets the later
            // Table.Create(id).Name lookups resolve table names for the reads below.
            Table.Create(new long[] {
				8L,
				17L,
				10L,
				5L,
				2L,
				7L,
				15L,
				25L,
				26L,
				57L,
				18L,
				12L,
				6L,
				3L,
				7L,
				29L,
				28L,
				27L,
                58L
            });
        }


        private void LoadTypes()
        {
            // If table 121, which is read below with the NavigateExtend fields, does not resolve
            // to a positive ID, no type or navigation data is loaded.
            if (Table.Create(121L).ID < 1L)
            {
                return;
            }
            DataTable data = null;
            DataTable productTypeTable = null;
            DataTable newsTypeTable = null;
            DataTable navigateExtendTable = null;
            DataTable productTypeExtendTable = null;
            DataTable newsTypeExtendTable = null;
            Factory.FieldCollect fieldCollect;
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                // All six reads share one try block, so a failure in any of them closes the
                // factory with true, logs the exception and leaves every type cache unloaded.
                data = dBFactory.Factory.Open(Table.Create(8L).Name, new Factory.FieldCollect(new string[]
                {
					"Id"
				}), string.Empty, string.Empty, 0, 0);
                productTypeTable = dBFactory.Factory.Open(Table.Create(ProductType.TableID).Name, new Factory.FieldCollect(new string[]
                {
					"Id"
				}), string.Empty, string.Empty, 0, 0);
                newsTypeTable = dBFactory.Factory.Open(Table.Create(NewsType.TableID).Name, new Factory.FieldCollect(new string[]
                {
					"Id"
				}), string.Empty, string.Empty, 0, 0);
                navigateExtendTable = dBFactory.Factory.Open(Table.Create(121L).Name, new Factory.FieldCollect(NavigateExtend.QueryFields), string.Empty, string.Empty, 0, 0);
                fieldCollect = new Factory.FieldCollect(ProductTypeExtend.QueryFields);
                fieldCollect.Add(ProductTypeExtend.CustomerFields);
                // Extend tables are read with their standard query fields plus their
                // customer-defined fields, so InitExtendData receives both sets of columns.
                productTypeExtendTable = dBFactory.Factory.Open(Table.Create(ProductTypeExtend.TableID).Name, fieldCollect, string.Empty, string.Empty, 0, 0);
                fieldCollect = new Factory.FieldCollect(NewsTypeExtend.QueryFields);
                fieldCollect.Add(NewsTypeExtend.CustomerFields);
                newsTypeExtendTable = dBFactory.Factory.Open(Table.Create(NewsTypeExtend.TableID).Name, fieldCollect, string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                dBFactory.CloseFactory(true);
                RuntimeLog.Write.Info("初始化缓存失败,原因:\r\n" + ex.ToString());
                return;
            }
            dBFactory.CloseFactory(false);
            if (data != null)
            {
                long[] idCol = new long[data.Rows.Count];
                int index = 0;
                foreach (DataRow item in data.Rows)
                {
                    // An Id cell that cannot be parsed becomes -1.
                    idCol[index++] = _Convert.StrToLong(item[0].ToString(), -1L);
                }
                foreach (Navigate.Public.Navigate navigate in Navigate.Public.Navigate.Create(idCol))
                {
                    // Extend rows are matched in memory by MasterId; for a navigation object with
                    // ID 42, Select("MasterId=42") returns all its extend rows, and each is
                    // applied to the object in turn.
                    foreach (DataRow row in navigateExtendTable.Select("MasterId=" + navigate.ID))
                    {
                        navigate.InitExtendData(row);
                    }
                }
                // The master and extend tables are emptied and disposed once their data has been
                // copied into the cached objects.
                data.Rows.Clear();
                data.Columns.Clear();
                data.Dispose();
                navigateExtendTable.Rows.Clear();
                navigateExtendTable.Columns.Clear();
                navigateExtendTable.Dispose();
            }
            // Product types follow the same steps as navigation: collect ids, create the objects,
            // apply the extend rows that match by MasterId, then release both tables.
            if (productTypeTable != null)
            {
                long[] idCol2 = new long[productTypeTable.Rows.Count];
                int index2 = 0;
                foreach (DataRow item2 in productTypeTable.Rows)
                {
                    idCol2[index2++] = _Convert.StrToLong(item2[0].ToString(), -1L);
                }
                foreach (IDataType dataType in Navigate.Public.ProductType.Create(idCol2))
                {
                    foreach (DataRow row2 in productTypeExtendTable.Select("MasterId=" + dataType.ID))
                    {
                        dataType.InitExtendData(row2);
                    }
                }
                productTypeTable.Rows.Clear();
                productTypeTable.Columns.Clear();
                productTypeTable.Dispose();
                productTypeExtendTable.Rows.Clear();
                productTypeExtendTable.Columns.Clear();
                productTypeExtendTable.Dispose();
            }
            // News types repeat the same steps using the news type extend table.
            if (newsTypeTable != null)
            {
                long[] idCol3 = new long[newsTypeTable.Rows.Count];
                int index3 = 0;
                foreach (DataRow item3 in newsTypeTable.Rows)
                {
                    idCol3[index3++] = _Convert.StrToLong(item3[0].ToString(), -1L);
                }
                foreach (IDataType newsType in Navigate.Public.NewsType.Create(idCol3))
                {
                    foreach (DataRow row3 in newsTypeExtendTable.Select("MasterId=" + newsType.ID))
                    {
                        newsType.InitExtendData(row3);
                    }
                }
                newsTypeTable.Rows.Clear();
                newsTypeTable.Columns.Clear();
                newsTypeTable.Dispose();
                newsTypeExtendTable.Rows.Clear();
                newsTypeExtendTable.Columns.Clear();
                newsTypeExtendTable.Dispose();
            }
        }


        private void LoadSearch()
        {
            DataTable data = null;
            // If table 142 does not resolve to a positive ID, the search cache is not loaded and
            // QueryCacheProxy is not started.
            Table table = Table.Create(142L);
            if (table.ID < 1L)
            {
                return;
            }
            DBFactory dBFactory = DBFactory.Create(false);
            try
            {
                string name = Table.Create(142L).Name;
                // If the last cache update is reported as failed, the whole table is deleted and
                // nothing is reloaded. Otherwise only rows with State above 0 are deleted and the
                // rest are read back.
                if (QueryCacheProxy.IsUpdateCacheFail())
                {
                    dBFactory.Factory.Delete(name, string.Empty);
                }
                else
                {
                    dBFactory.Factory.Delete(name, "[State]>0");
                    data = dBFactory.Factory.Open(name, new Factory.FieldCollect(QueryCache.QueryFields), string.Empty, string.Empty, 0, 0);
                }
            }
            catch (Exception ex)
            {
                RuntimeLog.Write.Info("初始化缓存失败" + ex.ToString());
                return;
            }
            finally
            {
                // The factory is closed with false on every path, including after a caught
                // exception; the early return in the catch means QueryCacheProxy.Run is then
                // skipped.
                dBFactory.CloseFactory(false);
            }
            if (data != null)
            {
                foreach (DataRow dataRow in data.Rows)
                {
                    // Each surviving row is turned into a QueryCache entry before the proxy
                    // starts.
                    QueryCache.Create(dataRow);
                }
            }
            QueryCacheProxy.Run();
        }

    }
}
