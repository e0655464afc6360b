/*
 * Wraps a QueryCache entry behind read-only properties and static factory methods, and runs a
 * background loop that saves cached query entries and invalidates them when a table changes.
 * Create builds the underlying QueryCache and hands it to the protected constructor. Run starts a
 * single background thread that executes DoSave, and Stop aborts that thread. Update sets State 2
 * on every cached query touching a table and refreshes the page caches of the matching table type.
 * All static paths share QueryCache.SearchCache and the OpenQueryCache switch, so nothing is saved
 * or invalidated while that switch is off.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using IService = SolteVex.Site.Service.Base.IService;
namespace SolteVex.Site.Business.Query
{
    /// <summary> 查询缓存代理类 </summary>
    public class QueryCacheProxy
    {
        #region 构造函数及变量
        /// <summary>
        /// The wrapped cache entry. Every property reads through to it, so the proxy holds no state
        /// of its own.
        /// </summary>
        private QueryCache _QueryCache;
        public static bool _UpdateError;
        /// <summary> 构造新的查询缓存代理类的一个实例 </summary>
        /// <param name="queryCache">查询缓存</param>
        protected QueryCacheProxy(QueryCache queryCache)
        {
            _QueryCache = queryCache;
        }
        #endregion
        #region 属性
        /// <summary> 获取查询记录标识 </summary>
        public long ID
        {
            get
            {
                return _QueryCache.ID;
            }
        }
        /// <summary> 获取查询缓存标识 </summary>
        public string Identify
        {
            get
            {
                return _QueryCache.Identify;
            }
        }
        /// <summary> 获取查询结果 </summary>
        public long[] Result
        {
            get
            {
                return _QueryCache.Result;
            }
        }
        /// <summary> 获取查询记录集总行数 </summary>
        public List<IService> RowCount
        {
            get
            {
                return _QueryCache.RowCount;
            }
        }
        #endregion
        #region 公共方法
        /// <summary> 创建查询缓存代理类的一个实例 </summary>
        /// <param name="tableID">表标识</param>
        /// <param name="condition">设置条件</param>
        /// <param name="order">设置排序</param>
        /// <param name="beginIndex">设置记录集的起始位置</param>
        /// <param name="pageSize">设置记录集的最大行数</param>
        /// <returns>查询缓存代理类的实例</returns>
        public static QueryCacheProxy Create(
            long tableID,
            string condition,
            string order,
            int beginIndex,
            int pageSize)
        {
            return new QueryCacheProxy(QueryCache.Create(tableID, condition, order, beginIndex, pageSize));
        }
        public static QueryCacheProxy Create(
            SitePublicEnum.DeviceDataType deviceType,
            long tableID,
            string condition,
            string order,
            int beginIndex,
            int pageSize)
        {
            return new QueryCacheProxy(QueryCache.Create(deviceType, tableID, condition, order, beginIndex, pageSize));
        }
        public static QueryCacheProxy Create(
            SitePublicEnum.DeviceDataType deviceType,
            long tableID,
            string condition,
            string[] groupby)
        {
            // The grouped variant takes no order or paging arguments and passes the grouping
            // columns straight to QueryCache.Create.
            return new QueryCacheProxy(QueryCache.Create(deviceType, tableID, condition, groupby));
        }
        /// <summary> 启动查询缓存服务 </summary>
        public static void Run()
        {
            // Only one saver thread is kept: a call made while _Thread is set returns at once.
            // IsBackground lets the process exit without waiting for the endless loop.
            if (_Thread != null)
                return;
            _Thread = new Thread(new ThreadStart(DoSave)) { IsBackground = true };
            _Thread.Start();
        }
        #endregion
        #region 私有方法
        private static Thread _Thread;
        private static void DoSave()
        {
            // Waits 60000 ms before the first pass, then 180000 ms between passes at the bottom of
            // the loop.
            Thread.Sleep(60000);
            QueryCache c = null;
            while (true)
            {
                if (QueryCache.OpenQueryCache)
                {
                    // Keys are copied into an array sized beforehand, and the loop runs over that
                    // copy rather than over SearchCache. If entries were added between sizing and
                    // CopyTo, the copy throws and the pass is retried after 10000 ms.
                    string[] ss = new string[QueryCache.SearchCache.Keys.Count];
                    try
                    {
                        QueryCache.SearchCache.Keys.CopyTo(ss, 0);
                    }
                    catch
                    {
                        Thread.Sleep(10000);
                        continue;
                    }
                    // An entry is skipped when it has left the cache since the snapshot, has State
                    // 4, or has BeginIndex above 2, so only entries starting near the front of a
                    // result set are saved.
                    foreach (string s in ss)
                        if (QueryCache.SearchCache.TryGetValue(s, out c)
                            && c.State != 4
                            && c.BeginIndex <= 2
                        )
                        {
                            // An ID below 1 means the entry has no stored record yet, so Add is
                            // called; otherwise the existing record is updated.
                            if (c.ID < 1)
                            {
                                string s1 = c.Condition.ToLower();
                                // New entries whose condition tests equality on clientip, id or
                                // dataversion are not added. For example " [id]=5" matches and is
                                // skipped, while entries already stored are still updated.
                                if (Regex.IsMatch(s1, @"[\s\[]+(clientip|id|dataversion)[\s\]]*="))
                                    continue;
                                c.Add();
                            }
                            else
                                c.Update();
                            // Spaces consecutive saves 10 ms apart.
                            Thread.Sleep(10);
                            continue;
                        }
                    ss = null;
                }
                Thread.Sleep(180000);
            }
        }

        public static void Stop()
        {
            if (_Thread == null)
                return;
            try
            {
                // Any exception from Abort is swallowed and _Thread is cleared either way, so a
                // later Run starts a fresh thread.
                _Thread.Abort();
            }
            catch { }
            _Thread = null;
        }
        #endregion
        public static bool ClearCache()
        {
            CachePage.Refresh();
            return true;
        }
        /// <summary>
        /// Invalidates queries on the object's table and removes its cached copy, keyed by type
        /// name and ID (for example "TypeName.12"). It then clears the object's ChangedAttribute.
        /// </summary>
        public static void Update(SolteVex.Site.Service.Base.Service obj)
        {
            Update(obj.TableID);
            CacheData.Remove(obj.GetType().Name+"."+ obj.ID);
            obj.ChangedAttribute.Clear();
        }
        public static void DeleteUpdate(SitePublicEnum.DeviceDataType deviceType, long tableID)
        {
            Update(tableID);

        }
        public static void DeleteUpdate(long tableID)
        {
            Update(tableID);

        }
        public static void Update(long tableID)
        {
            if (!QueryCache.OpenQueryCache)
                return;
            // An extension table ID is first mapped to its master table, so cached queries are
            // matched on the master table ID.
            if (TableRelation.MasterToExtend.ContainsValue(tableID))
                tableID = TableRelation.GetMasterTable(tableID);

            QueryCache[] queryCaches;
            // Values are copied under a lock on SearchCache and scanned after the lock is
            // released. State 2 is then set on each query whose ContainTable returns true.
            lock (QueryCache.SearchCache)
            {
                queryCaches = new QueryCache[QueryCache.SearchCache.Count];
                QueryCache.SearchCache.Values.CopyTo(queryCaches, 0);
            }
            for (int i = 0; i < queryCaches.Length; i++)
                if (queryCaches[i].ContainTable(tableID))
                    queryCaches[i].State = 2;
            queryCaches = null;
            // The table type selects which page caches refresh. The checks run in order: ID 8
            // gives 栏目, a key of TypeToContent gives 类别, a value of TypeToContent gives 内容, and
            // anything else stays 其他.
            SitePublicEnum.TableType tableType = SitePublicEnum.TableType.其他;
            if (tableID == 8)
                tableType = SitePublicEnum.TableType.栏目;
            else
                if (TableRelation.TypeToContent.ContainsKey(tableID))
                    tableType = SitePublicEnum.TableType.类别;
                else
                    if (TableRelation.TypeToContent.ContainsValue(tableID))
                        tableType = SitePublicEnum.TableType.内容;
            CachePage.Refresh(tableType);
        }
    }
}
