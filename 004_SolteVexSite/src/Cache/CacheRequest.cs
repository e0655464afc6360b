/*
 * Stores values in HttpContext.Current.Items, so they last only for the current HTTP request and
 * are shared by all code handling it. Every method needs an active request context; outside one,
 * HttpContext.Current is null and the Items access throws.
 */
using System;
using System.Web;

namespace SolteVex.Site.Cache {

    /// <summary>
    /// 请求生命周期内的缓存
    /// </summary>
    public class CacheRequest {

        #region 获取值

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>返回查询到的值</returns>
        public static T Get<T>( string key ) {
            // A missing key and a stored null both yield default(T), e.g. 0 for int; a stored
            // value of another type makes the cast throw.
            object tempValue = HttpContext.Current.Items[key];

            if ( tempValue == null )
                return default(T);

            return ( T )tempValue;
        }

        #endregion

        #region 设置缓存

        /// <summary>
        /// 存储值
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public static void Set( string key, object value ) {
            // Checking first avoids Add, which throws when the key already exists.
            if ( HttpContext.Current.Items.Contains ( key ) ) {
                HttpContext.Current.Items[key] = value;
            }
            else {
                HttpContext.Current.Items.Add ( key, value );
            }
        }

        #endregion

        #region 移除

        /// <summary>
        /// 移除值
        /// </summary>
        /// <param name="key">键</param>
        public static void Remove ( string key ) {
            // Removing a key that is not present does nothing.
            HttpContext.Current.Items.Remove ( key );
        }

        #endregion
    }
}
