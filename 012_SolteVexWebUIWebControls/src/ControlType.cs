/*
 * Adds control kinds to the partial Enums class, numbered 0 to 5 in order, with 文本框 as the
 * default.
 */
using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 控件类型
        /// </summary>
        public enum ControlType
        {
            文本框,
            下拉框,
            省份城市,
            验证码,
            注册会员名,
            注册密码
        }
    }
}
