/*
 * Adds table kinds numbered 0 to 2 in declaration order; reordering the members would change their
 * numbers.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 表类型
        /// </summary>
        public enum TableType
        {
           类别数据, 
           内容数据,
           栏目数据
        }
    }
}
