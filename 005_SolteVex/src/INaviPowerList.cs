using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using System.Collections.Generic;
using SolteVex.Site.Business.Navigate.Public;

/// <summary>
/// INaviPowerList 接口
/// </summary>
public interface INaviPowerList
{
    /// <summary>
    /// 系统ID
    /// </summary>
    int NavigateId { get; set; }
    /// <summary>
    /// 默认为0 时初始不选中，1 时初始选中
    /// </summary>
    bool DefaultValue { get; set; }
    /// <summary>
    /// 启用否
    /// </summary>
    bool Enabled { get; set; }
    /// <summary>
    /// 角色ID
    /// </summary>
    long UserId { get; set; }
    /// <summary>
    /// 绑定数据
    /// </summary>
    void BindNaviData();

    /// <summary>
    /// 绑定系统权限数据
    /// </summary>
    /// <param name="powerList"></param>
    void BindSysPower(List<RuleSystem> powerList,int topPowerId);

    /// <summary>
    /// 当前数据的操作模式
    /// </summary>
    SitePublicEnum.Model Option { get; set; }
}
