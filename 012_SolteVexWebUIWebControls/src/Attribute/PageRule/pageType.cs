using System;

namespace SolteVex.Web.UI.WebControls.Attribute.PageRule
{
    /// <summary>
    /// 下载类型
    /// </summary>
   public enum pageType
    {
        /// <summary>
        /// 下载
        /// </summary>
        文件下载,
        /// <summary>
        /// 详情页
        /// </summary>
       详情页面
    }
}
