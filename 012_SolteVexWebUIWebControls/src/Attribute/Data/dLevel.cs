using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
  /// <summary>
    /// WebControl_单条数据_dLevel
  /// 统计方式类型
  /// </summary>
  public enum dLevel
  {
    /// <summary>
    /// 第一层
    /// </summary>
    第一层 = 0,
      /// <summary>
      /// 所有层
      /// </summary>
    所有层 = 1 
  }

}
