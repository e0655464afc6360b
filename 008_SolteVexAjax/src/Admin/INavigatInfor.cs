using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 导航接口
    /// </summary>
    public interface INavigatInfor
    {
        /// <summary>
        /// 导航ID
        /// </summary>
        int NaviId { get; set; }

        /// <summary>
        /// 导航类型
        /// </summary>
        int DataType { get; set; }

        /// <summary>
        /// 绑定数据
        /// </summary>
        /// <param name="haveView">是否有查看权限</param>
        void BindData(bool haveView);
    }
}
