/// <summary>
/// 后台权限编号：系统权限为 T_BPList.ID（与 AdminStruct.EnumSystemRule 一致），
/// 退换货订单菜单沿用 SitePublicEnum.Model 的编号，栏目权限为栏目 ID
/// </summary>
public class SitePublicRules
{
    /// <summary>
    /// 系统权限
    /// </summary>
    public enum SystemRule
    {
        /// <summary>批量信息添加</summary>
        BachInforAdd = 1,
        /// <summary>图片导入</summary>
        ImportPic = 2,
        /// <summary>页面元素管理</summary>
        EditPageElement = 6,
        /// <summary>会员管理</summary>
        EBuyUserManager = 7,
        /// <summary>购物车管理</summary>
        EBuyOrderManager = 8,
        /// <summary>财务管理</summary>
        EBuyFinanceManager = 13,
        /// <summary>图片水印</summary>
        EditImageWater = 15,
        /// <summary>权限管理</summary>
        EBuyUserAuThority = 25,
        /// <summary>权限组管理</summary>
        EBuyUserGroup = 26,
        /// <summary>会员权限管理</summary>
        EBuyUserGrant = 32,
        /// <summary>编辑会员协议</summary>
        EBuyUserRegistered = 34,
        /// <summary>退货订单（SitePublicEnum.Model.returnorder）</summary>
        DvalreturnOrder = 49,
        /// <summary>换货订单（SitePublicEnum.Model.exchangeorder）</summary>
        DvalexchangeOrder = 50
    }

    /// <summary>
    /// 栏目权限
    /// </summary>
    public enum NavigateRule
    {
        /// <summary>首页</summary>
        Index = 1
    }
}
