/*
 * Implements the Cache contract on top of a single static Memcached client shared by every
 * instance. Each key is sent with a "." plus a version-number suffix, so Clear only bumps that
 * number. Earlier entries stay on the server but can no longer be reached, and they expire on
 * their own. Count does not query the server.
 */
using System;
using Enyim.Caching;
using Enyim.Caching.Memcached;

namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// Memcached是一个高性能的分布式的内存对象缓存系统。　
    /// 下载地址：　http://www.enyim.com/default.aspx?p=memcached-client
    /// </summary>
    public class CacheMemcached
        : Cache
    {
        /// <summary>
        /// One static client shared by every CacheMemcached instance.
        /// </summary>
        private static MemcachedClient mc = new MemcachedClient();
        /// <summary>
        /// Appended to every key. For example, "menu" is stored as "menu.1", and after one Clear
        /// the same call uses "menu.2".
        /// </summary>
        private static int _version = 1;


        /// <summary>
        /// 读取一个对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="key">键</param>
        /// <returns>返回对象</returns>
        public override T Get<T>(string key)
        {
            // A null or empty key returns default(T) without contacting the server.
            if (string.IsNullOrEmpty(key))
                return default(T);
            return mc.Get<T>(key + "." + _version.ToString());
        }

        /// <summary>
        /// 移除一个对象
        /// </summary>
        /// <param name="key">键</param>
        public override void Remove(string key)
        {
            if (string.IsNullOrEmpty(key)) return;
            mc.Remove(key + "." + _version.ToString());
        }

        /// <summary>
        /// 存储一个对象，并且指定缓存的秒数
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">缓存值</param>
        /// <param name="cacheTime">多少秒</param>
        public override void Set(string key, object value, int cacheTime)
        {
            // A null value or empty key is silently ignored, so nothing is stored or overwritten.
            if (string.IsNullOrEmpty(key) || value == null)
                return;
            // Absolute expiry measured from UTC now; for example, cacheTime 60 means the entry
            // lives one minute.
            mc.Store(StoreMode.Set, key + "." + _version.ToString(), value, DateTime.UtcNow.AddSeconds(cacheTime));
        }

        /// <summary>
        /// 存储一个对象
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">缓存值</param>
        public override void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key) || value == null)
                return;
            // Without a time, entries are given a 365-day expiry.
            mc.Store(StoreMode.Set, key + "." + _version.ToString(), value, DateTime.UtcNow.AddDays(365));
        }

        /// <summary>
        /// 获取所有缓存对象数量。
        /// </summary>
        /// <returns>返回所有缓存对象总数</returns>
        public override long Count()
        {
            // Always 0; no count is fetched from the server.
            return 0;
        }

        /// <summary>
        /// 清除所有项。
        /// </summary>
        public override bool Clear()
        {
            // Nothing is deleted; raising the version makes every key built afterwards differ from
            // the stored ones.
            _version++;
            return true;
        }
    }
}
