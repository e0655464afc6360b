namespace SolteVex.Site.Business
{
    public partial class SitePublicFunction
    {
        /// <summary>
        /// 返回信息代码 (message texts that BuildReturnMsg takes as they are)
        /// </summary>
        public static class ReturnMsgCode
        {
            public const string DataBaseException = "DataBaseException";
        }
    }
}
