using System;
using System.Collections.Generic;
using Enyim.Caching;
using System.Web;

namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// Common interface over memcached and in-process caching. On a miss, Get returns default(T),
    /// which is null for reference types and 0 for int.
    /// </summary>
    public abstract class Cache
    {
        /// <summary>
        /// 根据缓存Key值获取缓存对象
        /// </summary>
        /// <typeparam name="T">缓存对象的类型</typeparam>
        /// <param name="key">缓存Key值</param>
        /// <returns>缓存对象（如果没有对应该Key的值，返回null）</returns>
        public abstract T Get<T>(string key);

        /// <summary>
        /// 删除指定的缓存Key值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        public abstract void Remove(string key);

        /// <summary>
        /// 设置缓存值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        /// <param name="value">缓存对象</param>
        /// <param name="cacheTime">缓存时间，单位：【秒】</param>
        public abstract void Set(string key, object value, int cacheTime);

        /// <summary>
        /// 设置静态缓存
        /// </summary>
        /// <param name="key">缓存键值</param>
        /// <param name="value">缓存对象</param>
        public abstract void Set(string key, object value);

        /// <summary>
        /// 构造函数
        /// </summary>
        protected Cache()
        { }
    }

    public class CacheMemcached : Cache
    {
        /// <summary>
        /// One client shared by all instances; its servers are configured in the application
        /// config.
        /// </summary>
        private static MemcachedClient mc = new MemcachedClient();//在web.config中对应好了

        /// <summary>
        /// 根据缓存Key值获取缓存对象
        /// </summary>
        /// <typeparam name="T">缓存对象的类型</typeparam>
        /// <param name="key">缓存Key值</param>
        /// <returns>缓存对象（如果没有对应该Key的值，返回null）</returns>
        public override T Get<T>(string key)
        {
            // An empty key is treated as a miss and never reaches the client.
            if (string.IsNullOrEmpty(key))
            {
                return default(T);
            }

            return mc.Get<T>(key);
        }

        /// <summary>
        /// 删除指定的缓存Key值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        public override void Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            mc.Remove(key);
        }

        /// <summary>
        /// 设置缓存值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        /// <param name="value">缓存对象</param>
        /// <param name="cacheTime">缓存时间，单位：【秒】</param>
        public override void Set(string key, object value, int cacheTime)
        {
            if (string.IsNullOrEmpty(key) || value == null)
            {
                return;
            }

            // StoreMode.Set adds a new key or writes over one that already exists in memcached.
            // Expiry is an absolute UTC time: cacheTime 60 expires one minute
            // from now.
            mc.Store(Enyim.Caching.Memcached.StoreMode.Set, key, value, DateTime.UtcNow.AddSeconds(cacheTime));
        }

        /// <summary>
        /// 设置静态缓存
        /// </summary>
        /// <param name="key">缓存键值</param>
        /// <param name="value">缓存对象</param>
        public override void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key) || value == null)
            {
                return;
            }

            // "Static" entries still expire, 365 days after they are stored.
            mc.Store(Enyim.Caching.Memcached.StoreMode.Set, key, value, DateTime.UtcNow.AddDays(365));
        }
    }

    public class CacheHttpRuntime : Cache
    {
        /// <summary>
        /// 根据缓存Key值获取缓存对象
        /// </summary>
        /// <typeparam name="T">缓存对象的类型</typeparam>
        /// <param name="key">缓存Key值</param>
        /// <returns>缓存对象（如果没有对应该Key的值，返回null）</returns>
        public override T Get<T>(string key)
        {
            // If the stored object is not a T, the cast below throws InvalidCastException.
            object temp = HttpRuntime.Cache[key];

            if (temp == null)
            {
                return default(T);
            }

            return (T)HttpRuntime.Cache[key];
        }

        /// <summary>
        /// 删除指定的缓存Key值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        public override void Remove(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            HttpRuntime.Cache.Remove(key);
        }

        /// <summary>
        /// 设置缓存值
        /// </summary>
        /// <param name="key">缓存Key值</param>
        /// <param name="value">缓存对象</param>
        /// <param name="cacheTime">缓存时间，单位：【秒】</param>
        public override void Set(string key, object value, int cacheTime)
        {
            // Only a null key is rejected here; an empty key passes on to Insert.
            if (key == null || value == null)
            {
                return;
            }

            // Sliding expiration: with cacheTime 300, the entry stays as long as it is read at
            // least every five minutes.
            HttpRuntime.Cache.Insert(key, value, null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                    TimeSpan.FromSeconds(cacheTime));
        }

        /// <summary>
        /// 设置静态缓存
        /// </summary>
        /// <param name="key">缓存键值</param>
        /// <param name="value">缓存对象</param>
        public override void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key) || value == null)
            {
                return;
            }

            // 没有设置过期时间时保存静态缓存
            HttpRuntime.Cache.Insert(key, value);
        }
    }
}
