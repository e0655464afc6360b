/*
 * Implements the site's Cache abstraction on top of the ASP.NET HttpRuntime.Cache, which is shared
 * by the whole application domain. Set stores entries either with a sliding expiration in seconds
 * or with no expiration, Get casts stored values back to the requested type, and Clear empties the
 * cache. The _clearing flag links Set and Clear: while Clear is running, this instance ignores new
 * inserts.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Collections;
namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// Cache类实现（HttpRuntime缓存）
    /// </summary>
    public class CacheHttpRuntime : Cache
    {
        /// <summary>
        /// This flag is set only for the duration of Clear. It is per instance, so inserts made
        /// through other instances are not blocked.
        /// </summary>
        private bool _clearing = false;
        /// <summary>
        /// 获取缓存集合中的值
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="key">键</param>
        /// <returns>缓存对象</returns>
        public override T Get<T>(string key)
        {
            // A missing key returns default(T), such as null or 0. A stored value of a different
            // type makes the cast throw InvalidCastException.
            object obj = HttpRuntime.Cache[key];
            if (obj == null)
            {
                return default(T);
            }
            return (T)HttpRuntime.Cache[key];
        }
        /// <summary>
        /// 移除缓存
        /// </summary>
        /// <param name="key">键</param>
        public override void Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            HttpRuntime.Cache.Remove(key);
        }
        /// <summary>
        /// 插入缓存
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="cacheTime">有效时间（second）</param>
        public override void Set(string key, object value, int cacheTime)
        {
            // Here only a null key is refused. An empty key is accepted, whereas the overload
            // without a time refuses it.
            if (key == null || value == null || this._clearing)
            {
                return;
            }
            // The expiration is sliding with no absolute limit. With cacheTime 60, an entry
            // expires after 60 seconds without any access.
            HttpRuntime.Cache.Insert(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromSeconds((double)cacheTime));
        }
        /// <summary>
        /// 插入缓存
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public override void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key) || value == null || this._clearing)
            {
                return;
            }
            // The entry is inserted without an expiration and stays until it is removed or evicted
            // by the runtime.
            HttpRuntime.Cache.Insert(key, value);
        }
        /// <summary>
        /// 统计缓存中存储的对象总数
        /// </summary>
        /// <returns>缓存对象个数</returns>
        public override long Count()
        {
            return HttpRuntime.Cache.Count;
        }

        /// <summary>
        /// 清除所有缓存
        /// </summary>
        /// <returns>是否成功</returns>
        public override bool Clear()
        {
            // Inserts made through this instance are dropped while the flag is set, so entries
            // cannot be added back during the loop.
            this._clearing = true;
            IDictionaryEnumerator enumerator = HttpRuntime.Cache.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // Each key is removed while the cache is being enumerated. The method returns true
                // in every case.
                HttpRuntime.Cache.Remove(enumerator.Key.ToString());
            }
            this._clearing = false;
            return true;
        }
    }
}
