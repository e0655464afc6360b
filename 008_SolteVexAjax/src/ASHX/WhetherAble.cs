namespace SolteVex.Ajax.ASHX
{
    /// <summary>
    /// 是否（Ajax 回执的 result 值：1 成功，0 失败）
    /// </summary>
    public enum WhetherAble
    {
        _否 = 0,
        _是 = 1
    }
}
