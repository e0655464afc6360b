/*
 * Adds a two-member verification code kind to the partial Enums class; 对比输入 is 0 and the default.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 验证码类型
        /// </summary>
        public enum CheckCodeType
        {
            对比输入,
            数学运算问题
        }
    }
}
