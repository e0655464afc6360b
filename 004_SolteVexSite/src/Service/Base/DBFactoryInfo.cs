/*
 * Holds per-connection bookkeeping: an open count, the factory, and flags for an opened connection
 * and an active transaction. It also holds one static dictionary shared by every caller.
 */
using System.Collections.Generic;
using System.Web;
using Shove.DatabaseFactory;

namespace SolteVex.Site.Service.Base
{
    public class DBFactoryInfo
    {
        /// <summary>
        /// The getter returns this same instance, so callers change it directly.
        /// </summary>
        private static Dictionary<string, object> _DBFactoryThreadCaches = new Dictionary<string, object>();

        public static Dictionary<string, object> DBFactoryCaches
        {
            get
            {
                return _DBFactoryThreadCaches;
            }
        }

        /// <summary>
        /// 连接数
        /// </summary>
        public int OpenedCount { get; set; }
        /// <summary>
        /// 连接
        /// </summary>
        public Factory DbFactory { get; set; }
        /// <summary>
        /// 表示已经开启过连接
        /// </summary>
        public bool OpenedFactory { get; set; }
        /// <summary>
        /// 表示处于某个事务中
        /// </summary>
        public bool InTranscation { get; set; }

    }
}
