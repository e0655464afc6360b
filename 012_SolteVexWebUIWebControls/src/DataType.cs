/*
 * Adds data source kinds numbered 1 to 4 explicitly; an unset value holds 0, which names no
 * member.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public enum DataType
        {
            PC数据 = 1,
            手机数据 = 2,
            微信数据 = 3,
            APP数据 = 4
        }
    }
}
