using System;


namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
  /// <summary>
  /// Sort direction. 从小到大 is 0, so an unset value sorts ascending.
  /// </summary>
  public enum LineOrders
  {
     
    /// <summary>
      /// 从小到大
    /// </summary>
    从小到大 = 0,

    /// <summary>
    /// 从大到小
    /// </summary>
    从大到小 = 1
  }

}
