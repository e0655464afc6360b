using System;


namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    /// <summary>
    /// WebControl_单条数据_lineStatus
    /// 排序方式类型
    /// </summary>
    public enum lineStatus
    {
        /// <summary>
        /// 删除
        /// </summary>
        删除 = 0,
        /// <summary>
        /// 保留
        /// </summary>
        保留 = 1
    }
}
