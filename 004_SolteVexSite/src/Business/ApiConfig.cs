namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共信息结构体
    /// </summary>
    public partial class SitePublicStruct
    {
        /// <summary>
        /// Plain value struct, so a copy carries its own APIUserEnabled flag. Changing a copy
        /// leaves the settings it was taken from unchanged.
        /// </summary>
        public struct ApiConfig
        {
            /// <summary>
            /// 是否开启ApiUser模式
            /// </summary>
            public bool APIUserEnabled;
            /// <summary>
            /// ApiUser使用的验证公钥
            /// </summary>
            public string APIUserPubKey;
        }
    }
}
