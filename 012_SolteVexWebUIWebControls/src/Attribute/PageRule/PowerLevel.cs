using System;

namespace SolteVex.Web.UI.WebControls.Attribute.PageRule
{
    /// <summary>
    /// 权限类型
    /// </summary>
    public enum PowerLevel
    {
        /// <summary>
        /// 页面权限
        /// </summary>
        页面权限=0,
        /// <summary>
        /// 行权限
        /// </summary>
        行权限=1,
        /// <summary>
        /// 无限制
        /// </summary>
        无限制=2,
    }
}
