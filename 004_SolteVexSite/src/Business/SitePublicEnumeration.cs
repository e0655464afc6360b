namespace SolteVex.Site.Business
{
    /// <summary>
    /// ProductErr: code tables the site code names under this class.
    /// </summary>
    public static class ProductErr
    {
        public static class ProductError
        {
            public const string productIsNotExitErr = "productIsNotExitErr";
            public const string ProductUpdateErr = "ProductUpdateErr";
            public const string GetPriceByFieldDescriptionErr = "GetPriceByFieldDescriptionErr";
            public const string CannotFindTableByNavigateErr = "CannotFindTableByNavigateErr";
            public const string CannotFindRecordByNavigateIdErr = "CannotFindRecordByNavigateIdErr";
        }
    }

    /// <summary>
    /// EmReturnMsgTypes: message texts (BuildReturnMsg takes them as they are).
    /// </summary>
    public static class EmReturnMsgTypes
    {
        public const string 添加数据失败 = "添加数据失败";
        public const string 修改数据失败 = "修改数据失败";
        public const string 删除数据失败 = "删除数据失败";
    }

    /// <summary>
    /// MessagesReturnValue: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum MessagesReturnValue
    {
        NoProductInfo = 1,
        NoOrderInfo = 2,
        NoPermissionUserId = 3,
        IsNoHaveProductInfo = 4,
        IsNoCancelOrder = 5
    }

    /// <summary>
    /// BuyType: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum BuyType
    {
        SwapIntegral = 1
    }

    /// <summary>
    /// EBSystemEBOPtion: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum EBSystemEBOPtion
    {
        ExtraRegainState = 1,
        ExtraRegain = 2
    }

    /// <summary>
    /// SysEnumerator: code tables the site code names under this class.
    /// </summary>
    public static class SysEnumerator
    {
        public static class OperationResult
        {
            public const string FactoryError = "FactoryError";
            public const string ParameterError = "ParameterError";
        }
    }

    /// <summary>
    /// Error: message texts (BuildReturnMsg takes them as they are).
    /// </summary>
    public static class Error
    {
        public const string Exception = "Exception";
    }

    /// <summary>
    /// APIReturnCode: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum APIReturnCode
    {
        DataError = 1,
        UserNotFound = 2
    }

    /// <summary>
    /// ReturnTypes: message texts (BuildReturnMsg takes them as they are).
    /// </summary>
    public static class ReturnTypes
    {
        public const string 密码不能为空 = "密码不能为空";
        public const string 找不到记录 = "找不到记录";
        public const string 帐户余额不足 = "帐户余额不足";
        public const string 未知错误 = "未知错误";
        public const string 会员积分不足 = "会员积分不足";
        public const string 帐户已锁定 = "帐户已锁定";
        public const string 密码为空 = "密码为空";
        public const string 密码错误 = "密码错误";
        public const string 登录验证失败 = "登录验证失败";
        public const string 登录已过期 = "登录已过期";
        public const string 注册失败 = "注册失败";
        public const string 会员名为空 = "会员名为空";
        public const string 会员名已被占用 = "会员名已被占用";
        public const string Email已被占用 = "Email已被占用";
        public const string 手机已被占用 = "手机已被占用";
        public const string 用户尚未登录 = "用户尚未登录";
    }

    /// <summary>
    /// ReportType: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum ReportType
    {
        Day = 1,
        Week = 2,
        Month = 3
    }

    /// <summary>
    /// MobileOrderFrom: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum MobileOrderFrom
    {
        PC_Browser = 1,
        Mobile_Browser = 2,
        App_Android = 3
    }

    /// <summary>
    /// VistorMark: codes numbered from 1 in the order the code first names them.
    /// </summary>
    public enum VistorMark
    {
        Home = 1,
        Goods = 2
    }

    /// <summary>
    /// MethodReturnMessage: message texts (BuildReturnMsg takes them as they are).
    /// </summary>
    public static class MethodReturnMessage
    {
        public const string KEEP_CONNECTION_FAIL = "KEEP_CONNECTION_FAIL";
        public const string CANNOT_REMOVE_DEFAULT_USER_GROUP = "CANNOT_REMOVE_DEFAULT_USER_GROUP";
        public const string CANNOT_REMOVE_USER_GROUP_WHEN_USER_EXIST = "CANNOT_REMOVE_USER_GROUP_WHEN_USER_EXIST";
    }

    /// <summary>
    /// SiteGlobals: code tables the site code names under this class.
    /// </summary>
    public static class SiteGlobals
    {
        public enum CouponType
        {
            Discount = 1
        }

        public enum CouponStatus
        {
            Invalid = 1,
            Assigned = 2,
            Use = 3,
            OverDate = 4,
            Delete = 5,
            Reply = 6
        }

        public enum CouponDiscountType
        {
            Money = 1,
            Proportion = 2
        }

        public enum MoneyChangeType
        {
            ArtificiallyCz = 1
        }

        public enum OrderStatus
        {
            Pay = 1,
            Confirm = 2
        }
    }

    /// <summary>
    /// OptionManagement: T_Options ids of the option groups, numbered from 1 in the order the code names them.
    /// </summary>
    public static class OptionManagement
    {
        public enum MyWallet
        {
            AppRecharge = 1,
            WapRecharge_UPOP_Name = 2,
            WapRecharge_UPOP_MerchantID = 3,
            WapRecharge_UPOP_Key = 4,
            WapRecharge_UPOP_Currency = 5,
            IsDiscount = 6
        }
    }
}
