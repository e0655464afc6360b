namespace Const
{
    /// <summary>
    /// Numeric error codes for admin responses; callers compare them by value, so renumbering one
    /// changes what clients see.
    /// </summary>
    public class AdminErrorNumber
    {
        /// <summary>
        /// 严重错误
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
        public const short NotEnoughCompetence =4;

        /// <summary>
        /// 数据读写错误
        /// </summary>
        public const short DataReadWrite = 5;

        /// <summary>
        /// 点数不足
        /// </summary>
        public const short NotEnoughBalance = 6;

        /// <summary>
        /// 时期过了
        /// </summary>
        public const short Period = 7;

        /// <summary>
        /// 未找到数据
        /// </summary>
        public const short NoData = 8;

        /// <summary>
        /// Url参数错误
        /// </summary>
        public const short UrlParamError = 9;

        /// <summary>
        /// 转换失败
        /// </summary>
        public const short ConvertError = 10;

        /// <summary>
        /// 登陆用户不存在
        /// </summary>
        public const short NoLoginId = 11;

        /// <summary>
        /// 未提供Id列表
        /// </summary>
        public const short NoIdList = 12;
    }
}
