using SolteVex.Site.Business;

/// <summary>
/// IUserControl 修改 将静态字段构成接口
/// 创建日期：2012-11-1
/// 
/// </summary>
public interface IUserControl {
    /// <summary>
    /// 内容绑定到数据库的表
    /// </summary>
    string[] BindField { get; set; }

    /// <summary>
    /// 数据绑定字段相应的值
    /// </summary>
    string[] BindValue { get; set; }

    /// <summary>
    /// 页面控件初始值
    /// </summary>
    string InitValue { set; }

    /// <summary>
    /// 设置控件的可用性
    /// </summary>
    bool Enabled { get; set;}

    /// <summary>
    /// 如果是多控件时在集合中的第几的位置
    /// </summary>
    int ControlIndex { get; set; }

    /// <summary>
    /// 保存值
    /// </summary>
    /// <returns></returns>
    bool Save();

    /// <summary>
    /// 数据保存好后，是否取得
    /// </summary>
    /// <param name="nId">数据主键ID</param>
    /// <param name="dataType">数据类型</param>
    /// <param name="type">保存数据的类型</param>
    /// <param name="lineId">保存数据的子ID</param>
    /// <param name="erMsg">异常信息</param>
    /// <returns></returns>
    bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg);

    /// <summary>
    /// 最大记载数
    /// </summary>
    int MaxLength { get; set; }
    /// <summary>
    /// 保存文件的目录
    /// </summary>
    string SaveFolder { get; set; }
}
