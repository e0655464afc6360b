/*
 * Adds input restriction choices numbered 0 to 5 in order; 无输入限制 comes first, so an unset value
 * reads as that member.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 文本框输入限制
        /// </summary>
        public enum TextBoxInputLimit
        {
            无输入限制,
            只能输入数字且小数点不能,
            只能输入数字和小数点,
            只能输入数字和小数点且最多两位小数,
            只能输入英文字母和汉字,
            只能输入英文字母和数字
        }
    }
}
