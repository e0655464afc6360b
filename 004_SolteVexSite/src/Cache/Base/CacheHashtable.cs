/*
 * Keeps cached values in one static Hashtable that every instance shares; reads take no lock, and
 * changes are made under a lock on that table. Get casts whatever is stored to the requested type,
 * and a missing key or a stored null gives default(T). Set with a cache time always throws, so
 * entries have no expiry and stay until Remove or Clear.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Shove;
using SolteVex.Site.Log;

namespace SolteVex.Site.Cache.Base
{
    public class CacheHashtable : Cache
    {
        private static Hashtable _CacheInfo = new Hashtable();
        /// <summary>
        /// 缓存数据集
        /// </summary>
        public static Hashtable Datas
        {
            get
            {
                return _CacheInfo;
            }
        }

        /// <summary>
        /// 获取内容
        /// </summary>
        /// <typeparam name="T">缓存内容类</typeparam>
        /// <param name="key">key值</param>
        /// <param name="T">要返回的类型</param>
        /// <returns>值</returns>
        public override T Get<T>(string key)
        {
            object value = _CacheInfo[key];
            if (value == null)
            {
                return default(T);
            }
            else
            {
                // A stored value of another type makes this cast throw InvalidCastException, which
                // Get does not catch.
                return (T)value;
            }
        }


        /// <summary>
        /// 清除缓存
        /// </summary>
        /// <param name="key">key值</param>
        public override void Remove(string key)
        {
            try
            {
                // Any exception from removal, such as for a null key, is swallowed.
                lock (_CacheInfo) _CacheInfo.Remove(key);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 设置内容
        /// </summary>
        /// <param name="key">key值</param>
        /// <param name="value">值</param>
        public override void Set(string key, object value, int cacheTime)
        {
            throw new Exception("暂不支持此方法");
        }

        /// <summary>
        /// 设置内容
        /// </summary>
        /// <param name="key">key值</param>
        /// <param name="value">值</param>
        public override void Set(string key, object value)
        {
            // Replacing an existing key is done under the same lock as adding.
            if (_CacheInfo.ContainsKey(key))
            {
                lock (_CacheInfo)
                {
                    _CacheInfo[key] = value;
                }
            }
            else
            {
                int i;
                lock (_CacheInfo)
                {
                    try
                    {
                        // The ContainsKey check above runs outside the lock, so another thread may
                        // add the same key first and make Add throw. The catch then sleeps 50 to
                        // 99 milliseconds, still holding the lock, and tries once more, dropping
                        // the value silently if that fails too.
                        _CacheInfo.Add(key, value);
                    }
                    catch
                    {
                        try
                        {
                            Random rd = new Random();
                            i = rd.Next(50, 100);
                            System.Threading.Thread.Sleep(i);
                            _CacheInfo.Add(key, value);
                        }
                        catch
                        {
                        }
                    }

                }
            }
        }
        /// <summary>
        /// 缓存情况
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Exit(string key)
        {
            // Reads the table without locking and reports only whether the key is present, not
            // whether its value is null.
            return _CacheInfo.ContainsKey(key);
        }

        public override long Count()
        {
            return _CacheInfo.Count;
        }
        public override bool Clear()
        {
            lock (_CacheInfo) _CacheInfo.Clear();
            return true;
        }
    }
}
