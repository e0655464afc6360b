namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共信息结构体
    /// </summary>
    public partial class SitePublicStruct
    {
        /// <summary>
        /// In a default-constructed struct every flag starts false, which means nothing has been
        /// loaded yet. Setting a flag on a copy does not mark the original.
        /// </summary>
        public struct InitedValues
        {
            /// <summary>
            /// 是否从服务中加载站点权限
            /// </summary>
            public bool IsLoadedService;
            /// <summary>
            /// 是否已经从配置文件和数据库中加载了站点ID
            /// </summary>
            public bool IsLoadedSiteId;
            /// <summary>
            /// 是否已经从配置文件中加载了运行环境
            /// </summary>
            public bool IsLoadedRunEnvironment;
            /// <summary>
            /// 是否已经加载了eplus配置信息
            /// </summary>
            public bool IsLoadedEPlus;
            /// <summary>
            /// 是否已经加载了eplus数据库的配置信息
            /// </summary>
            public bool IsLoadedEPlusConfig;
            /// <summary>
            /// 是否已经加载了apiconfig配置信息
            /// </summary>
            public bool IsLoadedApiConfig;
            /// <summary>
            /// 是否已经加载了SiteConfig配置信息
            /// </summary>
            public bool IsLoaedSiteConfig;

        }


    }
}
