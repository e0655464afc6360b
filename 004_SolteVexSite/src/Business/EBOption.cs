using Shove;
using Enyim.Caching;
using Enyim.Caching.Memcached;

namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 参数配置-逻辑
        /// </summary>
        public class EBOption : SiteBackGroundLogic.EBOption
        {
            /// <summary>
            /// 参数配置-逻辑-构造函数
            /// </summary>
            public EBOption() { }

            /// <summary>
            /// 参数配置-逻辑-构造函数
            /// </summary>
            /// <param name="factory">数据库实例对象</param>
            /// <param name="isOpenTransaction">是否开启事务</param>
            public EBOption(Shove.DatabaseFactory.Factory factory, bool isOpenTransaction)
                : base(factory, isOpenTransaction)
            {
            }
        }
    }
}
