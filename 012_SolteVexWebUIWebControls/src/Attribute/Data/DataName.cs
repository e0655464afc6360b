using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
  /// <summary>
    /// WebControl_单条数据_DataName
  /// 数据产生者
  /// </summary>
  public enum DataName
  {
      /// <summary>
      /// 无
      /// </summary>
      无 = 0,
      /// <summary>
      /// 会员数据
      /// </summary>
        会员数据 = 1,
      /// <summary>
      /// 会员组数据
      /// </summary>
    会员组数据 = 2,
  }

}
