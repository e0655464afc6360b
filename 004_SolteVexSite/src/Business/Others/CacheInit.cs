/*
 * Loads the site caches once per process and keeps daily and total visit counters. CacheInit.Load
 * preloads Table objects for a fixed id list and builds Navigate objects from the ids in table 8.
 * It logs how long this took, and any call after the first, or any call made while CancelLoad is
 * set, does nothing. AccessStatistics is a lazily created singleton that reads its counters from
 * Config/AccessStatistics.txt under the application base directory when first created.
 * SaveAccessStatistics writes them back to the same file.
 */
using System;
using System.Data;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Log;
using SolteVex.Site.Service;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;

using SolteVex.Site.Business.Query;
using SolteVex.Site.Cache;
using Shove;
using FieldCollect = Shove.DatabaseFactory.Factory.FieldCollect;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// 缓存初始化
    /// </summary>
    public class CacheInit
    {
        /// <summary>
        /// 初始化实例
        /// </summary>
        private static CacheInit init = new CacheInit();

        protected CacheInit() { }

        /// <summary>
        /// 是否加载
        /// </summary>
        private bool IsLoaded = false;

        /// <summary>
        /// 加载
        /// </summary>
        public static void Load()
        {
            lock (init)
            {
                // A load that is cancelled here leaves IsLoaded false, so a later call made after
                // CancelLoad is cleared can still perform the load.
                if (CancelLoad || init.IsLoaded)
                {
                    return;
                }
                DateTime startTime = DateTime.Now;
                init.IsLoaded = true;
                init.LoadTable();
                init.LoadTypes();
                // The elapsed time covers LoadTable and LoadTypes together and is logged in
                // milliseconds.
                RuntimeLog.Write.Debug("#初始化 -->加载缓存 -->执行时间:" + DateTime.Now.Subtract(startTime).Duration().TotalMilliseconds + " 毫秒");
            }
        }

        /// <summary>
        /// 取消加载
        /// </summary>
        public static bool CancelLoad
        {
            // Cancellation is checked at entry to Load, at entry to LoadTypes and again after the
            // id query, so setting it during a load only skips the work that has not started yet.
            get;
            set;
        }

        /// <summary>
        /// 加载表
        /// </summary>
        private void LoadTable()
        {
            // All listed ids are passed in one call so their Table objects exist before LoadTypes
            // asks table 8 and table 121 for their names and IDs.
            Table.Create(new long[] { 17, 120, 18, 137, 10, 122, 12, 133, 5, 125, 2, 123, 7, 129, 15, 134, 25, 127, 26, 140, 57, 138, 6, 126, 3, 124, 29, 130, 28, 128, 27, 141, 58, 139, 30, 135, 8, 121, 71, 151, 72, 152 });
        }

        /// <summary>
        /// 加载自定义
        /// </summary>
        private void LoadTypes()
        {
            // Nothing is loaded unless table 121 resolves to a positive ID.
            if (CancelLoad || Table.Create(121).ID < 1)
            {
                return;
            }
            DataTable dt = null;
            DBFactory dbFactory = DBFactory.Create(false);
            try
            {
                // Only the Id column of table 8 is read; the Navigate objects are created from
                // these ids without any extend data.
                dt = dbFactory.Factory.Open(Table.Create(8).Name, new FieldCollect("Id"), string.Empty, string.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                dbFactory.CloseFactory(true);
                RuntimeLog.Write.Info("初始化缓存失败,原因:\r\n" + ex.ToString());
                return;
            }
            dbFactory.CloseFactory(false);
            long[] ids;
            int index = 0;
            // The result table is released whether or not cancellation stopped the Navigate
            // objects from being created.
            if (!CancelLoad && dt != null)
            {
                ids = new long[dt.Rows.Count];
                index = 0;
                foreach (DataRow row in dt.Rows)
                {
                    // An Id cell that cannot be parsed becomes -1.
                    ids[index++] = Shove._Convert.StrToLong(row[0].ToString(), -1);
                }
                Navigate.Public.Navigate.Create(ids);
            }
            if (dt != null)
            {
                dt.Rows.Clear();
                dt.Columns.Clear();
                dt.Dispose();
            }
        }

        /// <summary>
        /// 加载搜索条件
        /// </summary>
        private void LoadSearch()
        {
            // Returns without starting QueryCacheProxy when cancellation is requested.
            if (CancelLoad)
            {
                return;
            }

            //加载搜索
            QueryCacheProxy.Run();
        }
    }

    public class AccessStatistics
    {
        /// <summary>
        /// Guards only the creation of the single instance in Create, not later changes to the
        /// counters.
        /// </summary>
        private static readonly object _lockHelper = new object();
        private AccessStatistics()
        {
            ToDayPcCount = 0;
            ToDayWapCoun = 0;
            TotalCount = 0;

            System.IO.FileInfo file = new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "/Config/AccessStatistics.txt");
            if (file.Exists)
            {
                string statistics = string.Empty;
                try
                {
                    statistics = System.IO.File.ReadAllText(file.FullName);
                }
                catch (Exception exp)
                {
                    RuntimeLog.Write.Info("Application_Start-流量统计初始化", exp);
                }

                // If the read failed, statistics is still empty, so Split returns one element and
                // the counters stay at 0 with LastDate left at its default.
                string[] lsst = statistics.Split(new char[] { '|' });
                // 日期|PCIP数|手机IP数|总IP数
                if (lsst.Length >= 4)
                {
                    LastDate = Shove._Convert.StrToDateTime(lsst[0], "1970-01-01");

                    // A file written on an earlier day keeps only the total: "D|10|4|500" read on
                    // a later day gives PC 0, mobile 0 and total 500.
                    if (System.DateTime.Now.Date > LastDate.Date)
                    {
                        ToDayPcCount = 0;
                        ToDayWapCoun = 0;
                    }
                    else
                    {
                        // Unparsable counts become 0.
                        ToDayPcCount = Shove._Convert.StrToInt(lsst[1], 0);
                        ToDayWapCoun = Shove._Convert.StrToInt(lsst[2], 0);
                    }
                    TotalCount = Shove._Convert.StrToLong(lsst[3], 0);
                }
            }
        }

        private static AccessStatistics _instance = null;
        public DateTime LastDate;
        public int ToDayPcCount;
        public int ToDayWapCoun;
        public long TotalCount;

        public static void SaveAccessStatistics()
        {
            System.IO.FileInfo file = new System.IO.FileInfo(AppDomain.CurrentDomain.BaseDirectory + "/Config/AccessStatistics.txt");
            AccessStatistics access = AccessStatistics.Create();
            System.DateTime now = System.DateTime.Now;
            // Daily counts are zeroed only when the file exists and the last recorded day is
            // before today; the line is then written with today's date.
            if (now.Date > access.LastDate.Date && file.Exists)
            {
                access.ToDayPcCount = 0;
                access.ToDayWapCoun = 0;
            }
            try
            {
                // The written line uses the same four-part layout the constructor parses, so the
                // two must change together.
                System.IO.File.WriteAllText(file.FullName, System.DateTime.Now.ToString("yyyy-MM-dd") + "|" + access.ToDayPcCount + "|" + access.ToDayWapCoun + "|" + access.TotalCount);
            }
            catch (Exception exp)
            {
                RuntimeLog.Write.Info("Application_End-流量统计保存", exp);
            }
        }

        public static AccessStatistics Create()
        {
            // The first check avoids taking the lock once the instance exists; the second, inside
            // the lock, keeps two threads from both creating one.
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new AccessStatistics();
                    }
                }
            }
            return _instance;
        }
    }
}
