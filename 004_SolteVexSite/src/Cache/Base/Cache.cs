namespace SolteVex.Site.Cache.Base
{
    /// <summary>
    /// Shared cache contract. Set without a time means a long-lived entry, and cacheTime is in
    /// seconds.
    /// </summary>
    public abstract class Cache
    {
        /// <summary>
        /// 读取一个对象
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="key">键</param>
        /// <returns>返回对象</returns>
        public abstract T Get<T>(string key);

        /// <summary>
        /// 移除一个对象
        /// </summary>
        /// <param name="key">键</param>
        public abstract void Remove(string key);

        /// <summary>
        /// 存储一个对象，并且指定缓存的秒数
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">缓存值</param>
        /// <param name="cacheTime">多少秒</param>
        public abstract void Set(string key, object value, int cacheTime);

        /// <summary>
        /// 存储一个对象
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">缓存值</param>
        public abstract void Set(string key, object value);

        /// <summary>
        /// 获取所有缓存对象数量。
        /// </summary>
        /// <returns>返回所有缓存对象总数</returns>
        public abstract long Count();

        /// <summary>
        /// 清除所有项。
        /// </summary>
        public abstract bool Clear();
    }
}
