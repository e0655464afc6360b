using System;

namespace SolteVex.Web.UI.WebControls.Attribute.Data
{
   /// <summary>
   /// 商品统计类别
   /// </summary>
    public enum BuissnessSummary
    {
        /// <summary>
        /// 售出数量
        /// </summary>
        商品销售数量 = 0,
        
        /// <summary>
        /// 兑换数量
        /// </summary>
        商品兑换数量 = 1,

         /// <summary>
         /// 评论个数
         /// </summary>
        评论个数功能 = 2,
    }
}
