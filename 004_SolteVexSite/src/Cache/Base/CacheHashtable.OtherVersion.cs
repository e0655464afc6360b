/*
 * Keeps cached objects in a single static Hashtable that every instance shares for the life of the
 * process, with no expiry. Writes and removals lock the table, while reads and key checks access
 * it directly.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using Shove._Web;

using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// 内存缓存
    /// </summary>
    public class CacheHashtable : Cache
    {
        #region 变量

        /// <summary>
        /// Being static, the table is shared by all instances; it also serves as the lock object.
        /// </summary>
        private static Hashtable _CacheInfo = new Hashtable();

        #endregion

        #region 构造函数

        public CacheHashtable()
        {

        }


        #endregion

        #region 功能函数
        /// <summary>
        /// 得到缓存数据
        /// </summary>
        /// <typeparam name="T">重载数据类型</typeparam>
        /// <param name="key">键</param>
        public override T Get<T>(string key)
        {
            object buffer;
            buffer = _CacheInfo[key];
            // A missing key and a stored null both give default(T). A stored value of another type
            // makes the cast throw.
            if (buffer == null) return default(T);
            else return (T)buffer;
        }


        /// <summary>
        /// 从缓存中移除数据
        /// </summary>
        /// <param name="key">键</param>
        public override void Remove(string key)
        {
            try
            {
                // Removing an absent key does nothing in a Hashtable, and any exception is
                // swallowed.
                lock (_CacheInfo) _CacheInfo.Remove(key);
            }
            catch
            { }
        }

        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="key">键名</param>
        /// <param name="value">键值</param>
        /// <param name="cacheTime">过期时间 单位：分钟</param>
        public override void Set(string key, object value, int cacheTime)
        {
            throw new Exception("暂不支持此方法");
        }


        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="key">键名</param>
        /// <param name="value">键值</param>
        public override void Set(string key, object value)
        {
            // An existing key is overwritten under the lock.
            if (_CacheInfo.ContainsKey(key))
            {
                lock (_CacheInfo) _CacheInfo[key] = value;
                return;
            }
            else
            {
                Monitor.Enter(_CacheInfo);
                try
                {
                    // Add throws if another writer inserted the key between the check and taking
                    // the lock. The code then sleeps 50 to 99 ms while still holding the lock and
                    // retries Add once. A second failure is ignored, so the first writer's value
                    // stays.
                    _CacheInfo.Add(key, value);
                }
                catch
                {
                    try
                    {
                        Int32 rand = new Random().Next(50, 100);
                        System.Threading.Thread.Sleep(rand);
                        _CacheInfo.Add(key, value);
                    }
                    catch
                    { }
                }
                finally
                {
                    Monitor.Exit(_CacheInfo);
                }
            }
        }

        /// <summary>
        /// 键是否存在
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>存在则返回true，否则返回false</returns>
        public bool Exit(string key)
        {
            return _CacheInfo.ContainsKey(key);
        }


        #endregion
    }
}
