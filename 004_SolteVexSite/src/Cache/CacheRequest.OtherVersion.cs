/*
 * Wraps HttpContext.Current.Items, the per-request item bag, with typed get, set, remove and key
 * listing. Entries last only for the current HTTP request, and every member needs a current
 * HttpContext.
 */
using System;
using System.Web;

namespace SolteVex.Site.Cache
{
    /// <summary>
    /// 当前请求缓存项属性管理技术域，单例模式
    /// </summary>
    /// <remarks>
    /// 请求缓存项属性管理技术域，是集中管理对System.Web.HttpContext.Current.Items的访问的一种技术，以实施访问过程中的统一操作及管理
    /// 解决了原来不能集中管理 System.Web.HttpContext.Current.Items 的弊端
    /// </remarks>
    public class CacheRequest
    {
        /// <summary>
        /// 获取当前请求缓存项属性值，属于强类型的方法
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="key">请求缓存项检索关键字</param>
        /// <returns>请求缓存项对象</returns>
        public static T Get<T>(string key)
        {
            object value = HttpContext.Current.Items[key];

            // A missing key and a stored null both give default(T). A stored value of another type
            // makes the cast throw InvalidCastException.
            if (value == null)
                return default(T);

            return (T)value;
        }
        /// <summary>
        /// 设置当前请求缓存项属性值
        /// </summary>
        /// <param name="key">请求缓存项检索关键字</param>
        /// <param name="value">请求缓存项属性</param>
        public static void Set(string key, object value)
        {
            // Checking first lets Set overwrite an existing key instead of Add throwing on a
            // duplicate.
            if (HttpContext.Current.Items.Contains(key))
                HttpContext.Current.Items[key] = value;
            else
                HttpContext.Current.Items.Add(key, value);
        }
        /// <summary>
        /// 移出指定关键字的请求缓存项
        /// </summary>
        /// <param name="key">请求缓存项检索关键字</param>
        public static void Remove(string key)
        {
            HttpContext.Current.Items.Remove(key);
        }
        /// <summary>
        /// 获取请求中的缓存项关键字集合
        /// </summary>
        public static string[] AllKeys
        {
            get
            {
                string[] keys = new string[HttpContext.Current.Items.Keys.Count];

                System.Collections.IEnumerator e = HttpContext.Current.Items.Keys.GetEnumerator();
                int i = 0;
                
                while (e.MoveNext())
                {
                    // Keys that are not strings keep their slot as an empty string, so the array
                    // length always equals the item count.
                    if (e.Current is string)
                        keys[i] = e.Current.ToString();
                    else
                        keys[i] = string.Empty;

                    i++;
                }

                return keys;
            }
        }
    }
}
