namespace Const
{
    /// <summary>
    /// 错误状态
    /// </summary>
    public class ErrorNumber
    {
        /// <summary>
        /// 系统致命错误
        /// </summary>
        public const short FatalError = 1;

        /// <summary>
        /// 未知错误
        /// </summary>
        public const short Unknow = 2;

        /// <summary>
        /// 未登录
        /// </summary>
        public const short NoLogin = 3;

        /// <summary>
        /// 权限不足
        /// </summary>
        public const short NotEnoughCompetence = 4;

        /// <summary>
        /// 无法从数据库读写数据
        /// </summary>
        public const short DataReadWrite = 5;

        /// <summary>
        /// 余额不足
        /// </summary>
        public const short NotEnoughBalance = 6;

        /// <summary>
        /// 超时(如会话超时)
        /// </summary>
        public const short Period = 7;

        /// <summary>
        /// 无数据(如当前记录已经被删除)
        /// </summary>
        public const short NoData = 8;

        /// <summary>
        /// URL参数错误
        /// </summary>
        public const short UrlParamError = 9;

        /// <summary>
        /// URL参数转换为整形错误
        /// </summary>
        public const short ConvertError = 10;

        /// <summary>
        /// 无登录号
        /// </summary>
        public const short NoLoginId = 11;

        /// <summary>
        /// 无数据记录ID
        /// </summary>
        public const short NoIdList = 12;
    }
}
