using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
    /// <summary>
    /// 统计类型
    /// </summary>
   public enum SummaryType
    {
        /// <summary>
        /// 统计个数
        /// </summary>
        统计个数=0,
         /// <summary>
        /// 计算总和
        /// </summary>
        计算总和=1
    }
}
