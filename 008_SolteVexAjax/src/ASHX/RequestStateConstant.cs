namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 请求状态（Ajax 回执的 result 值）
    /// </summary>
    public enum RequestStateConstant
    {
        ERROR = 0,
        SUCCESS = 1
    }

    /// <summary>
    /// 公共结果（F8_Language 中的语言编号）
    /// </summary>
    public enum PublicResultConstant
    {
        /// <summary>
        /// 非法参数
        /// </summary>
        ARGUMENT_IS_ERROR = 10032,

        /// <summary>
        /// 参数为空（同为非法参数）
        /// </summary>
        ARGUMENT_EMPTY = 10032
    }

    /// <summary>
    /// 批量调整库存的操作类型
    /// </summary>
    public enum BatchOperationType
    {
        NONE = -1,
        ADD = 1,
        SUBTRACT = 2,
        MODIFY = 3
    }
}
