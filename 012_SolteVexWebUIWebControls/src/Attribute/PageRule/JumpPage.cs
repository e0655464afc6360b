using System;

namespace SolteVex.Web.UI.WebControls.Attribute.PageRule
{
    /// <summary>
    /// 失败后进入的页面
    /// </summary>
    public enum JumpPage
    {
        /// <summary>
        /// 登陆页面
        /// </summary>
        登陆页面 = 0,
        /// <summary>
        /// 错误页面
        /// </summary>
        错误页面 = 1,
    }
}
