/*
 * Adds client-side check options to the partial Enums class; 无 is 0 and the default, and the
 * others count up to 9 in order.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 客户端检查
        /// </summary>
        public enum ClientCheck
        {
            无,
            不能为空,
            邮箱验证,
            用户名验证,
            密码验证,
            手机验证,
            电话号码验证,
            邮政编码验证,
            身份证号验证,
            是否全部为数字
        }
    }
}
