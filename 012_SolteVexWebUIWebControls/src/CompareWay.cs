/*
 * Adds the comparison modes, numbered 1 and 2 explicitly, so an unset value of 0 matches no named
 * member.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 比较方式
        /// </summary>
        public enum CompareWay
        {
            精确比较 = 1,
            模糊比较 = 2
        }
    }
}
