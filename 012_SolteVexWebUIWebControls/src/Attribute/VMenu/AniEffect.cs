using System;
namespace SolteVex.Web.UI.WebControls.Attribute.VMenu
{
    ///<summary>
    ///动画效果
    ///</summary>
    public enum AniEffect
    {
        /// <summary>
        /// 无效果
        /// </summary>
        无效果 =1 ,
        /// <summary>
        /// 展开收缩
        /// </summary>
       展开收缩 = 2,
        /// <summary>
        /// 菜单效果
        /// </summary>
       菜单 = 3
    }
}
