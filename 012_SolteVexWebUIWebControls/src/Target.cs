/*
 * Adds link target choices whose names match the HTML target keywords; _blank is 0, so it is the
 * default.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 打开方式
        /// </summary>
        public enum Target
        {
            _blank,
            _parent,
            _self,
            _top
        }
    }
}
