using System.Web.UI.WebControls;
using System.Drawing.Design;

namespace SolteVex.Web.UI.WebControls
{
    public partial class Enums
    {
        /// <summary>
        /// 公司信息
        /// </summary>
        public enum SiteInfo
        {
            /// <summary>
            /// 网站名称
            /// </summary>
            网站名称 = 1,
            /// <summary>
            /// 公司名称
            /// </summary>
            公司名称 = 2,
            /// <summary>
            /// 域名
            /// </summary>
            域名 = 3,
            /// <summary>
            /// ICP备案号
            /// </summary>
            ICP备案号 = 4,
            /// <summary>
            /// 联系电话
            /// </summary>
            联系电话 = 5,
            /// <summary>
            /// 传真号
            /// </summary>
            传真 = 6,
            /// <summary>
            /// 公司邮编
            /// </summary>
            邮编 = 7,
            /// <summary>
            /// 公司地址
            /// </summary>
            地址 = 8,
            /// <summary>
            /// 公司简称
            /// </summary>
            公司简称 = 9
        }
    }
}
