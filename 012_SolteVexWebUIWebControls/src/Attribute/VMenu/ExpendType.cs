using System;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    /// <summary>
    /// 菜单展开类型
    /// </summary>
   public enum ExpendType
    {
       /// <summary>
       /// 只展开当前顶级
       /// </summary>
        只展开当前顶级 = 1,
        /// <summary>
        /// 同时展开多个顶级
        /// </summary>
       同时展开多个顶级 = 2

    }
}
