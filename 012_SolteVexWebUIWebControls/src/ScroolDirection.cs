/*
 * Adds scroll directions numbered 0 to 3 in declaration order, so an unset value means 向上.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 滚动方向
        /// </summary>
        public enum ScroolDirection
        {
            向上,
            向下,
            向左,
            向右
        }
    }
}
