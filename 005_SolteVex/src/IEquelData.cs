/*
 * Objects implementing this hold one type ID per device (PC, WeChat, mobile, app) and answer
 * device checks for an integer data type.
 */
using SolteVex.Site.Business;

/// <summary>
/// 构造对应等效的，端数据
/// </summary>
public interface IEquelData {

    /// <summary>
    /// 对象PC端ID
    /// </summary>
    long PCTypeId { get; set; }

    /// <summary>
    /// 对象微信端ID
    /// </summary>
    long WeixinTypeId { get; set; }

    /// <summary>
    /// 对象手机端ID
    /// </summary>
    long MobileTypeId { get; set; }

    /// <summary>
    /// 对象APP端ID
    /// </summary>
    long AppTypeId { get; set; }

    /// <summary>
    /// 判断控件能否继承数据
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    bool IsEquelDevice(int dataType);
    /// <summary>
    /// Takes the same integer data type as IsEquelDevice; how the check works is left to each
    /// implementer.
    /// </summary>
    bool IsOverDevice(int dataType);
}
