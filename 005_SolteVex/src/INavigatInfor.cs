using SolteVex.Site.Business;

/// <summary>
/// 系统数据列表
/// 20130131
/// 设置了按照权限显示相应的系统数据列表
/// </summary>
public interface INavigatInfor
{
    /// <summary>
    /// 系统ID
    /// </summary>
    int NaviId { get; set; }

    /// <summary>
    /// 数据类型
    /// </summary>
    SitePublicEnum.DeviceDataType DataType { get; set; }


    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="haveView">是否显示当前系统数据</param>
    void BindData(bool haveView);
}
