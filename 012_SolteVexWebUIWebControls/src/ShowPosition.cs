/*
 * Adds two display positions to the partial Enums class: 居左 is 0 and the default, and 居右 is 1.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 展示方式
        /// </summary>
        public enum ShowPosition
        {
            居左,
            居右
        }
    }
}
