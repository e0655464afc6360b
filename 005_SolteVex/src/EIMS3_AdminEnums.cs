/*
 * Names the integer codes that admin pages use for payment and cart option Ids, request
 * parameters, setup steps, login and comment kinds, sync task states and content types. Every
 * member has an explicit value, so casting to or from a stored integer depends on those exact
 * numbers, not on declaration order.
 */
using System;

/// <summary>
/// 后台页面共用的枚举（值取自各页面所读写的 T_Options 编号、请求参数与数据表状态值）
/// </summary>

/// <summary>
/// 支付方式设置所用的选项编号（T_Options.Id）
/// </summary>
public enum OptionEnum
{
    /// <summary>
    /// The values have gaps, for example 10003 then 10006, so members must not be renumbered to
    /// close them.
    /// </summary>
    AlipayName = 10001,
    AlipayPartner = 10002,
    AlipaySecrityKey = 10003,
    TenPayName = 10006,
    TenPayPartner = 10007,
    TenPaySecrityKey = 10008,
    PaypalId = 10016,
    PaypalKey = 10017,
    PaypalCurrency = 10019,
    IcbcAccount = 11067,
    IcbcCode = 11068,
    IcbcPublicCert = 11069,
    IcbcPrivateCert = 11070,
    IcbcKey = 11071,
    IcbcEncryptCharKey = 11072,
    IsWCarriageNo = 11083,
    UnionAccount = 11117,
    UnionPID = 11118,
    UnionKEY = 11119
}

/// <summary>
/// 购物车设置所用的选项编号（T_Options.Id）
/// </summary>
public enum OptionID
{
    general_releproduct = 11002,
    general_noproduct = 11003,
    general_nopayMaxMoney = 11004,
    general_autoconfirm = 11005,
    general_selecarriageself = 11006,
    message_sendmsg = 11007,
    message_sendemail = 11008,
    general_maxMoney = 11012,
    general_autoday = 11013,
    order_openTime = 11060,
    order_normalTime = 11061,
    /// <summary>
    /// 11084 and 11085 are the Ids of the registration SMS and email options inserted by
    /// RecordsOfT_TableColumns334300.
    /// </summary>
    userlogin_sendmsg = 11084,
    userlogin_sendemail = 11085,
    general_inventoryNumber = 11165,
    general_selectSelfDispatchTime = 11173,
    general_selectSelfInvoiceMessage = 11174,
    general_inventoryAlert = 11178
}

/// <summary>
/// 云链页面（MarketEmbedPage.aspx?nId=）的功能编号，与左侧菜单传入的 nId 相同
/// </summary>
public enum KeyParamMarkEnum
{
    /// <summary>
    /// These values are negative and consecutive, so the next function would take -9.
    /// </summary>
    SearchIndex = -1,
    SearchOuterInnerLinkQuery = -2,
    SearchInnerLink = -3,
    AddOuterInnerLinkPending = -4,
    AddInnerLinkPending = -5,
    AddOuterInnerLink = -6,
    AddInnerLink = -7,
    SearchStatisticsNum = -8
}

/// <summary>
/// 开通服务的步骤
/// </summary>
public enum StepEnum
{
    ServiceConfig = 0,
    PC = 1,
    Mobile = 2,
    Weixin = 3,
    App = 4
}

/// <summary>
/// 共享登录的类型（SharableLoginSet.aspx?type=）
/// </summary>
public enum SharableLoginType
{
    alipay = 1,
    qq = 2,
    weibo = 3
}

/// <summary>
/// 评论表中记录的类别（DataType 列）
/// </summary>
public enum DataCommentEnum
{
    comment = 1,
    advisory = 2
}

/// <summary>
/// 跳转到 E+ 的类型
/// </summary>
public enum EIMS3_JumpEplusType
{
    IM = 1
}

/// <summary>
/// 行业同步任务的状态（T_SyncIndustryTask.Status）
/// </summary>
public enum SyncIndustry
{
    /// <summary>
    /// Wait is 0, the default of any enum, so an unassigned SyncIndustry reads as Wait.
    /// </summary>
    Wait = 0,
    Success = 1,
    Failure = 2
}

/// <summary>
/// 行业同步任务的操作类型（T_SyncIndustryTask.Type）
/// </summary>
public enum SyncIndustryTask
{
    Add = 1,
    Modify = 2,
    Del = 3
}

/// <summary>
/// 后台编辑页面
/// </summary>
public class EIMS3Page
{
    /// <summary>
    /// 页面打开方式（与 FieldFactory.GetColumns 的列类型一致：0 表单列）
    /// </summary>
    public enum OpenType
    {
        /// <summary>
        /// Add is 0, so a default OpenType means Add.
        /// </summary>
        Add = 0,
        Modify = 1
    }
}

/// <summary>
/// 栏目的数据类型（与 SitePublicEnum.NavigateDataType 的编号一致）
/// </summary>
public enum DataTypeEnum
{
    Product = 1,
    News = 2
}
