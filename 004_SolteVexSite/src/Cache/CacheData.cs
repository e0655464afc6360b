/*
 * Routes cache reads, writes, removals, counts and clears to one provider chosen from the
 * DataCacheProvider configuration key. The provider is created on first use and kept in a static
 * field, so the setting is read again only while that field is null. Get, Remove and both Set
 * overloads skip empty keys, and the Set overloads also skip null values before delegating.
 */
using System;
using System.Collections.Generic;
using System.Web;
using SolteVex.Site.Cache.Base;
using SolteVex.Site.Business;

namespace SolteVex.Site.Cache
{
    public class CacheData
    {
        private static Base.Cache _DataCacheProvider;
        private static Base.Cache DataCacheProvider
        {
            get
            {
                if (_DataCacheProvider != null)
                {
                    return _DataCacheProvider;
                }
                // The value memcached selects CacheMemcached; donet and any other value select
                // CacheHttpRuntime, so an unrecognised setting falls back to CacheHttpRuntime.
                string dataCacheProvider = SitePublicFunction.GetConfigKeyValue("DataCacheProvider");
                if (dataCacheProvider.Equals("donet")) _DataCacheProvider = new CacheHttpRuntime();
                else if (dataCacheProvider.Equals("memcached")) { _DataCacheProvider = new CacheMemcached(); return _DataCacheProvider; }
                else _DataCacheProvider = new CacheHttpRuntime();
                return _DataCacheProvider;
            }
        }

        /// <summary>
        /// 获取指定的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(string key)
        {
            // An empty or null key returns default(T), for example null for reference types or 0
            // for int, without touching the provider.
            if (string.IsNullOrEmpty(key)) return default(T);
            return DataCacheProvider.Get<T>(key);
        }

        /// <summary>
        /// 移除缓存
        /// </summary>
        /// <param name="key"></param>
        public static void Remove(string key)
        {
            if (string.IsNullOrEmpty(key)) return;
            DataCacheProvider.Remove(key);
        }

        /// <summary>
        /// 存入缓存对象
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="cacheTime">缓存分钟数</param>
        public static void Set(string key, object value, int cacheTime)
        {
            // Null values and empty keys are skipped silently. Provider errors are logged with
            // RecordError rather than thrown to the caller.
            if (string.IsNullOrEmpty(key) || value == null) return;
            try
            {
                DataCacheProvider.Set(key, value, cacheTime);
            }
            catch (Exception e)
            {
                SitePublicFunction.RecordError(e);
            }
        }

        /// <summary>
        /// 存入缓存对象，不设置缓存时间
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key) || value == null) return;
            // Unlike the timed overload, exceptions from the provider are not caught here and
            // reach the caller.
            DataCacheProvider.Set(key, value);
        }

        /// <summary>
        /// 返回缓存的数据数量
        /// </summary>
        /// <returns></returns>
        public static long Count()
        {
            return DataCacheProvider.Count();
        }

        /// <summary>
        /// 清空缓存
        /// </summary>
        /// <returns></returns>
        public static bool Clear()
        {
            return DataCacheProvider.Clear();
        }
    }
}
