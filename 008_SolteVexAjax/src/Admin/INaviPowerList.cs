using System.Data;

namespace SolteVex.Ajax.Admin
{
    /// <summary>
    /// 导航权限列表接口
    /// </summary>
    public interface INaviPowerList
    {
        /// <summary>
        /// 导航ID
        /// </summary>
        int NavigateId { get; set; }

        /// <summary>
        /// 默认的权限勾选值
        /// </summary>
        bool DefaultValue { get; set; }

        /// <summary>
        /// 所有权限是否开启
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        int UserId { get; set; }

        /// <summary>
        /// 绑定导航管理相关权限
        /// </summary>
        void BindNaviData();

        /// <summary>
        /// 绑定系统功能权限
        /// </summary>
        /// <param name="powerList">可赋权限数据</param>
        /// <param name="topPowerId">系统功能权限ID</param>
        void BindSysPower(DataTable powerList, int topPowerId);
    }
}
