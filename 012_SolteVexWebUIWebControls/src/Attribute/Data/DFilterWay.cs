using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    /// <summary>
    /// 过滤方式
    /// </summary>
    public enum DFilterWay
    {
        /// <summary>
        /// 去掉行
        /// </summary>
        去掉行,
        /// <summary>
        /// 替换为
        /// </summary>
        替换为
    }
}
