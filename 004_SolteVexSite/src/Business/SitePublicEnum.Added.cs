namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举统一: the enumerations and code tables that the site code names under SitePublicEnum
    /// and that SitePublicEnum.cs does not hold. Members are the ones the code uses. Where the code,
    /// the upgrade SQL or the option rows show a number, the member has it (the enum says where
    /// from); the others are numbered from 1 in the order first met: guesses.
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 运行时错误 (message text)
        /// </summary>
        public const string RuntimeError = "RuntimeError";

        public enum SiteBackGroundMemberOperateType
        {
            订单退款 = 1,
            换货退款 = 2
        }

        public enum SiteBackGroundOrderStatus
        {
            交易成功 = 1
        }

        /// <summary>
        /// F8_Options ids of the pay ways' settings, the ones PayWaySet (OptionEnum) and the gateway
        /// pages read: 支付宝 10001-10003, 财付通 10006-10008, 银联在线 11117-11119, 贝宝 10016/10017/10019
        /// </summary>
        public enum OnLinePayOption
        {
            Pay_Alipay_Account = 10001,
            Pay_Alipay_PID = 10002,
            Pay_Alipay_KEY = 10003,
            Pay_Tenpay_Account = 10006,
            Pay_Tenpay_PID = 10007,
            Pay_Tenpay_KEY = 10008,
            Pay_ChinaBank_PID = 11117,
            Pay_ChinaBank_MerchantCode = 11118,
            Pay_ChinaBank_Key = 11119,
            Pay_Paypal_ID = 10016,
            Pay_Paypal_KEY = 10017,
            Pay_Paypal_Currency = 10019
        }

        public enum DrawMoneyStatus
        {
            已处理 = 1,
            成功 = 2
        }

        public enum UserDetailsOperType
        {
            提现 = 1,
            领取手工积分 = 2
        }

        // F8_Orders.Status, the Identify of F8_OrderStatus: 1 未付款, 2 已付款, 3 待发货, 4 已发货 (待确认),
        // 5 已完成, as the status notices of SiteBackGroundLogic.Order pair them (11088-11091 待付款,
        // 待发货, 待确认, 已完成). Ordered has no use: a guess.
        public enum OrderStatus
        {
            已经下单 = 1,
            物品已经发货 = 3,
            物品已经收货 = 4,
            交易成功 = 5,
            已经支付 = 2,
            等待付款 = 1,
            已付款 = 2,
            WaitPay = 1,
            WaitAllocated = 3,
            WaitAccept = 4,
            Ordered = 11,
            /// <summary>
            /// 待付款状态 and 等待发货状态 are the Identify values of F8_OrderStatus (1 未付款, 3 待发货).
            /// </summary>
            待付款状态 = 1,
            等待发货状态 = 3,
            WaitingPay = 1,
            /// <summary>
            /// The names of the order pages of part 008: F8_OrderStatus Identify 3 待发货, 4 已发货
            /// (待确认), 5 已完成; BeInstalled (待安装) and NoPickUp (待自提) have no row: new values (a guess).
            /// </summary>
            BeDelivered = 等待发货状态,
            BeReceived = 4,
            ServicesClosed = 5,
            BeInstalled = 15,
            NoPickUp = 16
        }

        public enum EBOrderPayMode
        {
            在线支付 = 1,
            货到付款 = 2
        }

        // F8_Options 11017 IsOpenShoppingIntegral, 11018 OneMoneyToManyIntegral
        public enum EBOptionIdType
        {
            订单消费赠送积分开启 = 11017,
            订单消费赠送积分一元兑换数 = 11018
        }

        public enum ProductType
        {
            业务类型 = 1,
            预约订单 = 2
        }

        public enum UserPanelLogType
        {
            订单状态 = 1
        }

        public enum UserMoneyIntegralOperationType
        {
            消费 = 1
        }

        public enum IntegralType
        {
            消费积分 = 1,
            推广返还积分 = 2,
            返还积分 = 3
        }

        // F8_Orders.PayType as SitePublicEnum.OrderPayType numbers it (2 积分支付, 4 在线支付, 1 账户支付):
        // Customized pays online with an optional part from the balance, Prestore from the balance
        public enum PayType
        {
            积分支付 = 2,
            在线支付 = 4,
            Customized = 4,
            Prestore = 1
        }

        // F8_Options 11156 ShoppingChat_OrderIsOpenPrepaidAmount
        public enum EBOptionEnum
        {
            是否在线支付定金 = 11156
        }

        public enum UserOperType
        {
            订单 = 1
        }

        public enum AddCouponType
        {
            购物赠送 = 1
        }

        // F8_CarriageCompany.CostType as CarriageCompany.GetFreight and SiteRefreshView read it:
        // 1 一口价 (one price for the country, province -1), 2 区域定价
        public enum CarriageCompanyCostType
        {
            按省份设置 = 2,
            统一设置 = 1
        }

        public enum IntegralOperType
        {
            推广 = 1
        }

        // The table ids (T_Tables.Id) that SiteRefreshView hands to NavigateView.ViewSQL.
        public enum PublicDataType
        {
            商品信息 = 17,
            新闻资讯 = 10,
            链接推广 = 7,
            人才招聘 = 25,
            商品订单 = 15,
            在线咨询 = 2,
            资料下载 = 5,
            简历中心 = 26,
            在线调查 = 57,
            购物券表 = 71,
            商品信息分类 = 18,
            在线咨询分类 = 3,
            资料下载分类 = 6,
            人才招聘分类 = 28,
            链接推广分类 = 29,
            新闻资讯分类 = 12,
            商品订单分类 = 30,
            调查问卷分类 = 58,
            简历分类 = 27,
            购物券分类 = 72,
            分类导航菜单关联表 = 8
        }

        public enum ConfigPageType
        {
            栏目类别 = 1,
            类别字段 = 2
        }

        public enum TableUtility
        {
            Id = 1
        }

        public enum APIErrorCode
        {
            F8AC_Error_SiteId = 1,
            F8AC_Error_Sign = 2,
            F8AC_Error_TimeFormat = 3,
            F8AC_Error_BadQuery = 4
        }

        public enum TableDataType
        {
            NAVIGATE = 1,
            MESSAGE = 2
        }

        public enum FieldDiffTag
        {
            微信商城 = 1
        }

        public enum InheritParentTypeID
        {
            无父类型 = -1,
            类型上下关系错误 = -2
        }

        public enum DefaultMsg
        {
            systemBusy = 1
        }

        public enum REKey
        {
            SYSY_ERROR = 1
        }

        public enum ReturnMsg
        {
            存储环境错误 = 1
        }

        public enum Error
        {
            FactoryOpenerFail = 1
        }

        // The PayPal options as the PayPal pages read them by number: 10019 currency, 10016 account,
        // 10018 rate
        public enum Option
        {
            启用币种代号 = 10019,
            贝宝帐户 = 10016,
            在线支付汇率 = 10018
        }

        // 财付通 options (10008 OnlinePay_Tenpay_MD5Key, 10009 its fee scale, 10007 its merchant number);
        // 是否允许在线支付 as 财付通's OnlinePay_Tenpay_Status_ON 10005, as the PayPal page checks its
        // own 10015 first: a guess
        public enum SiteOptionEnum
        {
            在线支付配置_财付通_通信密钥 = 10008,
            在线支付配置_财付通_手续费 = 10009,
            下单设置_是否允许在线支付 = 10005,
            在线支付配置_财付通_商户ID = 10007
        }

        // No option row holds a WeChat on/off switch: a guess
        public enum OptionKeys
        {
            微信开启 = 1
        }

        // a guess
        public enum OptionEnabled
        {
            关闭 = 1
        }

        public enum WXContentType
        {
            图文 = 1,
            文本 = 2,
            图片 = 3,
            语音 = 4,
            视频 = 5
        }

        public enum IsReplyAble
        {
            不自动回复 = 1
        }

        public enum ReplyContentType
        {
            图文消息 = 1,
            文字 = 2,
            图片 = 3,
            语音 = 4,
            视频 = 5
        }

        // Message numbers (F8_Language.Number, read by BuildReturnMsg): 1 异常错误, 10033 超时, 50003
        // 优惠券 [XXXX] 已过期或已使用, 50010 当前消费金额不能使用该优惠券, 20042-20044 收货地址; ErrorOpenFactory
        // and 无效的用户ID have no text of their own: guesses
        public enum ErrorCode
        {
            数据库连接失败 = 1,
            ErrorOpenFactory = 2,
            ErrorUserSessionOverTime = 10033,
            ErrorCouponStatus = 50003,
            ErrorCouponCanNotBeUsed = 50010,
            无效的用户ID = 6,
            用户送货地址添加失败 = 20042,
            用户送货地址更新失败 = 20043,
            用户送货地址删除失败 = 20044
        }

        public enum SiteModuleType
        {
            产品展示 = 1,
            新闻列表 = 2
        }

        // F8_Options 11107 WeiXin_AppId, 11108 WeiXin_AppSecret
        public enum SystemConfig
        {
            微信公众号AppId = 11107,
            微信公众号AppSecret = 11108
        }

        public enum OptionConstInt
        {
            InvitedLetterTransactionRequire = 1
        }

        public enum CouponItemStatus
        {
            Usable = 1
        }

        /// <summary>
        /// 缓存秒数 of the entities that ServiceFactoryCreator caches
        /// </summary>
        public static class CacheDependencyKey
        {
            public const int Department = 3000;
        }

        public enum ErrorInfo
        {
            UserNotExist = 1,
            UserNotLogout = 2,
            FactoryOpenerFail = 3,
            FactoryDealFairt = 4
        }

        public enum Success
        {
            ProductExist = 1
        }

        public enum ExcepitonType
        {
            Error_Can_Not_Get_Author_Info = 1
        }

        public enum DBFactoryException
        {
            Error_Open_Proc = 1
        }

        public enum InnerLetterTo
        {
            指定用户 = 1,
            指定用户组 = 2,
            系统信息 = 3
        }

        public enum ReturnAttribute
        {
            DataBaseCannotConnect = 1,
            CheckRolePower = 2
        }

        // The F8_ProductDiscount ways that the shop's prices read (ProductDiscountWay's values)
        public enum DiscountWay
        {
            会员组 = (int)ProductDiscountWay.会员组折扣,
            物品类型 = (int)ProductDiscountWay.产品自身折扣
        }

        public enum ReturnCode
        {
            没有要查询的商品 = 1,
            打开数据库连接失败 = 2,
            没有设定站推荐收藏商品 = 3
        }

        public enum PopularityType
        {
            热门排行 = 1
        }

        public enum ErMsgCode
        {
            系统错误 = 1
        }

        /// <summary>
        /// 返回信息 (message texts; [XXXX] is filled by BuildReturnMsg or by the caller)
        /// </summary>
        public static class ReturnMsgType
        {
            public const string 服务器遇到未知错误 = "服务器遇到未知错误";
            public const string 合并购物车失败 = "合并购物车失败";
            public const string 添加购物车项目有误 = "添加购物车项目有误";
            public const string 不是有效的配送安装套餐 = "不是有效的配送安装套餐";
            public const string 套餐下未关联任何配件 = "套餐下未关联任何配件";
            public const string 相关参数错误 = "相关参数错误";
            public const string 添加购物车详情失败 = "添加购物车详情失败";
            public const string 库存不足 = "[XXXX]库存不足";
            public const string 清空购物车失败 = "清空购物车失败";
            public const string 购物车ID为空 = "购物车ID为空";
            public const string 购物车详情ID为空 = "购物车详情ID为空";
            public const string 更新购物车详情失败 = "更新购物车详情失败";
            public const string 抬头发票为空 = "抬头发票为空";
            public const string 没有有效的发票 = "没有有效的发票";
            public const string 无效的优惠券 = "无效的优惠券";
            public const string 无效礼品卡 = "无效礼品卡";
            public const string 积分不足 = "积分不足";
            public const string 积分金额超限 = "积分金额超限";
            public const string 配送地区有误 = "配送地区有误";
            public const string 没有有效的快递方式 = "没有有效的快递方式";
            public const string 所选地区没有货到付款方式 = "所选地区没有货到付款方式";
            public const string 超出门户设置的货到付款最高额 = "超出门户设置的货到付款最高额";
            public const string 不支持的支付方式 = "不支持的支付方式";
            public const string 支付密码错误 = "支付密码错误";
            public const string 余额不足 = "余额不足";
            public const string 生成订单失败 = "生成订单失败";
        }

        /// <summary>
        /// 选项编号 (F8_Options ids read by Option.GetBoolean / Option.GetInt), as ShoppingCart.2.cs
        /// reads the same settings by number
        /// </summary>
        public static class OptionKey
        {
            public const long 是否开启库存管理 = 11003;
            public const long 购物是否使用会员积分 = 11010;
            public const long 积分可抵现金比例 = 11016;
            public const long 购物车是否显示发票 = 11174;
            public const long 购物车是否显示配送时间 = 11173;
            public const long 购物车是否否显示优惠券 = 11011;
            public const long 购物车是否否显示礼品卡 = 11051;
            public const long 购物是否获取积分 = 11017;
            public const long 积分转换比例 = 11018;
            public const long 是否开启货到付款最高限额 = 11004;
            public const long 货到付款最高限额 = 11012;
            public const long 免保价配送快递费门槛金额 = 11035;
            public const long 是否需要选择配送时间 = 11006;
        }

        // Types that the back office (parts 005, 008) names under SitePublicEnum. Values come from
        // the callers, the F8_* rows of the upgrade SQL and the device numbering of
        // SitePublicFunction.IsEnabled; those marked "guess" have no such source.

        /// <summary>
        /// 设备 (the numbers SitePublicFunction.IsEnabled takes)
        /// </summary>
        public enum Device
        {
            PC = 1,
            Mobile = 2,
            Weixin = 3,
            APP = 4
        }

        /// <summary>
        /// 设备类型编号 (the numbers SitePublicFunction.IsEnabled takes)
        /// </summary>
        public static class BaseData
        {
            public const int PCTypeId = 1;
            public const int MobileTypeId = 2;
            public const int WeixinTypeId = 3;
            public const int AppTypeId = 4;
        }

        /// <summary>
        /// 控件模板选择的设备 (request parameter DataType)
        /// </summary>
        public enum ControlTemplateSelectType
        {
            PCDevice = 1,
            MobileDevice = 2,
            WechatDevice = 3,
            AppDevice = 4
        }

        /// <summary>
        /// 设备类型 (Android: a guess)
        /// </summary>
        public enum DeviceType
        {
            Pc = 1,
            Mobile = 2,
            Weixin = 3,
            Android = 4
        }

        /// <summary>
        /// 支付方式编号 (F8_Banks.Id: 1 支付宝, 2 财付通, 5 工商银行直联, 6 银联在线; no row ships for 贝宝支付,
        /// 4 is the id left free: a guess)
        /// </summary>
        public enum PayWay
        {
            Alipay = 1,
            TenPay = 2,
            PayPal = 4,
            Icbc = 5,
            Unioni = 6
        }

        /// <summary>
        /// 服务开通状态 (SitePublicValue.Service.IsOpenPCSite: 2 is the test release)
        /// </summary>
        public enum OpenService
        {
            Test = 2
        }

        /// <summary>
        /// 微信消息方向 (replies are stored with 2)
        /// </summary>
        public enum WXMsgDirection
        {
            DirectionIn = 1,
            DirectionOut = 2
        }

        /// <summary>
        /// 微信消息是否删除 (column IsDeleted)
        /// </summary>
        public enum WXMsgIsDeleted
        {
            Negative = 0
        }

        /// <summary>
        /// 微信会员状态 (as WXUserStatus: 1 已关注, 2 取消关注)
        /// </summary>
        public enum WXUsersStatus
        {
            Positive = 1,
            Negative = 2
        }

        /// <summary>
        /// 微信客服统计排序 (a guess)
        /// </summary>
        public enum WXMsgGMSortType
        {
            SortByAccountsServed = 1,
            SortByCustomerServiceReplay = 2
        }

        /// <summary>
        /// 微信缩略图类别 (WXThumbnail.Add: 1 reads Private/WeiXin/Thumb/)
        /// </summary>
        public static class WXThumbnailType
        {
            public const int Group = 1;
        }

        /// <summary>
        /// 提示信息编号 (F8_Language.Number)
        /// </summary>
        public enum LanguageIndex
        {
            PageFormFiltHt = 10035,
            PageFormFiltLe = 10036,
            PageAjaxCommonSa = 10037,
            PageAjaxCommonAr = 10038,
            PageFormSend = 10039
        }

        /// <summary>
        /// 电商选项编号 (F8_Options.Id)
        /// </summary>
        public enum EcommerceOption
        {
            IsPickUp = 11025
        }

        /// <summary>
        /// 微信选项编号 (F8_Options.Id; AppAccessToken as WeiXin_Account_Token: a guess)
        /// </summary>
        public enum GeneralWeChatOption
        {
            AppAccessToken = 11106
        }

        /// <summary>
        /// 设备设置页 (option of WeiXinSetupAPI.aspx, as the -16 of its menu entry: a guess)
        /// </summary>
        public enum DeviceSetPublic
        {
            SetupWXAppConn = -16
        }

        /// <summary>
        /// 栏目刷新类别 (a guess)
        /// </summary>
        public enum ColumnType
        {
            NavPath = 1
        }

        // The navigate ids of the two coupon lists (CouponList1): 32 现金优惠券 and 37 礼品优惠券,
        // as the coupon list's tool buttons (part 008 DataField.couponcontentToolCmd) test them.
        public enum CouponID
        {
            CouponID = 32,
            CommissionCardID = 37
        }

        // The member kinds of ContentEdit, by the users list's navigate id: 1 会员资料 (part 008
        // DataField.usersCommands). Org and Supplier have no list in this site: guesses.
        public enum MemberType
        {
            Personal = 1,
            Org = 2,
            Supplier = 4
        }

        // Table ids (T_Tables.Id) that ContentEdit saves to: T_Navigates 8 (it edits a Navigate
        // there), T_Users 20. This site's schema has no org table: -1.
        public enum DbTables
        {
            Customer = 8,
            User = 20,
            UserOrg = -1
        }

        // System rule ids: 21, the right that the member list's add button (part 008
        // DataField.usersToolCmd, which opens ContentEdit) needs; a guess for member editing.
        public enum SystemRuleType
        {
            MemberInfoManger = 21
        }

        // The CommandName of a 微信数据同步 job, as SitePublicThread.WeixinOption reads it:
        // 1 rebuild the WeChat menu, 2 upload the media of "type.id".
        public enum WeiXinCommandType
        {
            SyncMenu = 1,
            SyncMediaV3 = 2
        }

        // T_AppSendMsg.Status: 0 not yet pushed (the push run takes every row whose Status is not 1).
        public enum AppSendStatus
        {
            WaitSending = 0
        }
    }
}
