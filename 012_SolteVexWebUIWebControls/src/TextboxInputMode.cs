/*
 * Adds text box input modes numbered 0 to 4 in declaration order, with 单行输入 as the zero and
 * default value.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 文本框输入模式
        /// </summary>
        public enum TextboxInputMode
        {
            单行输入,
            多行输入,
            密码输入,
            日期输入,
            日期输入不带时间
        }
    }
}
