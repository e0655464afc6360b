/*
 * Keeps one DBFactory per request in the request cache under "RequestDBManager". BeginRequest
 * creates it only when none is stored, EndFinish closes it with false and EndError with true, and
 * both end methods do nothing when no factory was stored.
 */
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// Request数据库管理
    /// </summary>
    public class RequestDBManager
    {
        /// <summary>
        /// 请求开始
        /// </summary>
        public static void BeginRequest()
        {
            //如果已经比创建了，就不再创建
            if (CacheRequest.Get<DBFactory>("RequestDBManager") != null)
                return;

            DBFactory factory = DBFactory.Create(false);
            CacheRequest.Set("RequestDBManager", factory);
        }

        /// <summary>
        /// 请求结束
        /// </summary>
        public static void EndFinish()
        {
            // Read back with the same key that BeginRequest used.
            DBFactory factory = CacheRequest.Get<DBFactory>("RequestDBManager");
            if (factory != null)
                factory.CloseFactory(false);
        }

        /// <summary>
        /// 请求出错
        /// </summary>
        public static void EndError()
        {
            DBFactory factory = CacheRequest.Get<DBFactory>("RequestDBManager");
            if (factory != null)
                factory.CloseFactory(true);
        }
    }
}
