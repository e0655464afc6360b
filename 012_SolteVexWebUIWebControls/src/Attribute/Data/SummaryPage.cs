using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    /// <summary>
    /// 统计页面
    /// </summary>
    public enum SummaryPage
    {
        /// <summary>
        /// 当前页
        /// </summary>
        当前页 = 0,
        /// <summary>
        /// 所有页
        /// </summary>
        所有页 = 1
    }
}
