using System;

namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
  /// <summary>
  /// 顶级菜单动画
  /// </summary>
  public enum SubItemSort
  {
    /// <summary>
    /// 类别优先
    /// </summary>
    类别优先 = 1,
    /// <summary>
    /// 栏目优先
    /// </summary>
    栏目优先 = 2  
  }
}
