namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举统一
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// Shared status for generated promotion links; 删除 is -1 so deleted rows sort and filter
        /// apart from the positive live states.
        /// </summary>
        public enum CPSUrlStatus
        {
            删除=-1,
            未使用=1,
            已使用=2
        }
        /// <summary>
        /// CPSUrl类别
        /// </summary>
        public enum CPSUrlType
        {
            推广链接=1,
            红包推广=2
        }
        /// <summary>
        /// Scope an exchange request may cover, from same product only up to any product.
        /// </summary>
        public enum ExhangeProductType
        {
            只能换相同产品=1,
            可换同类产品=2,
            可换所有产品=3
        }
        /// <summary>
        /// Source channel of a data record, stored as its integer value.
        /// </summary>
        public enum DeviceDataType
        {
            PC数据 = 1,
            手机数据 = 2,
            微信数据 = 3,
            APP数据 = 4,
            App = 5,
            Default = 6,
            Local = 7
        }

        /// <summary>
        /// 操作类别
        /// </summary>
        public enum OperType
        {
            #region -- 账户充值 -- 账户充值 --
            在线充值 = 1,
            #endregion

            #region -- 账户消费 Begin --
            购物消费 = 101,
            手工充值 = 102,
            无效订单 = 103,
            订单分润 = 104,
            购物预付 = 105,
            取消订单 = 106,
            #endregion

            #region -- 推广奖励 -- 推广奖励 --
            推广积分 = 201,
            #endregion

            #region -- 评论补偿 -- 评论补偿 --
            评论积分 = 301,
            #endregion

            #region -- 问卷投票 -- 问卷投票 --
            问卷投票 = 501,
            #endregion

            #region -- 资料修改 -- 资料修改 --
            会员资料 = 601,
            #endregion

            #region -- 提现操作 -- 提现操作 --
            会员提现 = 701,
            #endregion

            #region -- 退换货操作 --
            退货退款 = 801,
            /// <summary>
            /// Exchange codes start a new hundred (901, 902) after refund 801; stored values must
            /// not be renumbered.
            /// </summary>
            换货补价 = 901,
            换货退款 = 902,
            全额支付 = 903,
            预付支付 = 904
            #endregion
        }

        /// <summary>
        /// 订单类别
        /// </summary>
        public enum OrderType
        {
            普通 = 1,
            团购 = 2,
            秒杀 = 3,
            换货 = 4
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public enum OrderPayType
        {
            账户支付 = 1,
            积分支付 = 2,
            货到付款 = 3,
            在线支付 = 4,
            来款结价 = 5,
            来料结价 = 6,
            上门付款 = 7,
            不需付款 = 8,
            分期支付 = 9,
            公费充值 = 10,
            银联在线 = 11,
            /// <summary>
            /// 余额+线上支付
            /// </summary>
            Combine = 12
        }

        /// <summary>
        /// 支付类别
        /// </summary>
        public enum PayFromType
        {
            销售订单 = 1,
            换货申请单 = 2
        }

        /// <summary>
        /// 微信: 二维码类型
        /// </summary>
        public enum WXTwoDimension
        {
            永久二维码 = 1,
            临时二维码 = 2
        }

        /// <summary>
        /// Follow state of a messaging-platform user; WXUsers.CancelSubscribe sets 取消关注.
        /// </summary>
        public enum WXUserStatus
        {
            已关注 = 1,
            取消关注 = 2
        }

        /// <summary>
        /// How a follower arrived; WXUsers keeps it as a plain int in UserFrom rather than this
        /// enum.
        /// </summary>
        public enum WXUserFrom
        {
            二维码关注 = 1,
            手动关注 = 2
        }

        public enum WXMessageType
        {
            文字 = 1,
            图片 = 2,
            语音 = 3,
            视频 = 4,
            图文 = 5,
            缩略图 = 6,
            News = 7
        }

        /// <summary>
        /// 折扣类别:一口价格定价还是区域折扣定价
        /// </summary>
        public enum DiscountType
        {
            折扣定价 = 1,
            定额定价 = 2
        }

        /// <summary>
        /// 优惠券优惠方式
        /// </summary>
        public enum CouponDiscountType
        {
            定额折扣 = 1,
            比例折扣 = 2
        }

        /// <summary>
        /// 优惠券类别
        /// </summary>
        public enum CouponType
        {
            优惠券 = 1,
            礼品卡 = 2,
        }

        /// <summary>
        /// 优惠券关联类别
        /// </summary>
        public enum CouponReleProductType
        {
            关联指定类别 = 1,
            关联指定产品 = 2,
            关联所有类别=3
        }

        /// <summary>
        /// 优惠券状态
        /// </summary>
        public enum CouponStatus
        {
            未使用=1,
            已发放=2,
            已使用=3,
            过期=4,
            作废=5,
            暂停=6,
            已删除=7,
            已结清 = 8
        }

        /// <summary>
        /// 0 means no invoice at all, so an unset or defaulted column reads as 无.
        /// </summary>
        public enum InvoicesType
        {
            无=0,
            普通单据=1,
            个人发票=2,
            企业发票=3,
            个人普通发票=4,
            企业普通发票=5,
            增值税专用发票=6,
            公司 = 7,
            增值税发票 = 8
        }

        /// <summary>
        /// 验证状态
        /// </summary>
        public enum UserVerifyStatus
        {
            未审核=1,
            通过=2,
            未通过=3
        }

        /// <summary>
        /// 评论状态
        /// </summary>
        public enum CommentStatus
        {
            未审核 = 1,
            通过 = 2,
            未通过 = 3,
            已审核 = 4
        }

        public enum AppDeviceType
        {
            安卓 = 1,
            IOS = 2
        }

        /// <summary>
        /// Response compression choice; none is 0 so the default value means uncompressed.
        /// </summary>
        public enum CompressTypeEnum
        {
            none = 0,
            gzip = 1,
            deflate = 2
        }

        public enum CostType
        {
            一口价 = 1,
            区域定价 = 2
        }

        /// <summary>
        /// 数据缓存时间(秒)
        /// </summary>
        public enum DataCacheTime
        {
            商品 = 10800,
            商品类别 = 104400,
            商品查询属性 = 600,
            优惠券类别 = 104400,
            付款方式 = 104400,
            商品属性关键词 = 104400,
            会员购物车ToJSONString = 60,
            会员组 = 106200,
            默认会员组 = 104400,
            选项缓存时间 = 104400,
            物流方式 = 104400,
            物流公司 = 104400,
            优惠券 = 120,
            优惠券金额 = 3000,
            会员订单 = 20,
            订单详情明细 = 10,
            商品同类别下收藏列表 = 300,
            商品组合套餐 = 3600,
            广告数据 = 300,
            栏目新闻 = 7200,
            栏目文件 = 3600,
            栏目留言 = 120,
            栏目工作 = 120,
            栏目链接 = 120,
            栏目调查问卷 = 120,
            栏目简历 = 120,
            栏目订单 = 120,
            栏目类型 = 104400,
            栏目新闻类型 = 104400,
            栏目简历类型 = 104400,
            栏目调查问卷类型 = 104400,
            栏目订单类型 = 104400,
            友情链接类型 = 104400,
            栏目工作类型 = 104400,
            栏目文件类型 = 104400,
            栏目留言类型 = 104400,
            栏目虚拟内容 = 60,
            栏目虚拟类别 = 104400,
            栏目计划 = 120,
            字段信息 = 104400,
            查询缓存 = 104400,
            门店 = 3000,
            门店类别 = 104400,
            /// <summary>
            /// Used by WXUsers.Create(long) and Create(DataRow): a follower record stays cached for
            /// 30 seconds.
            /// </summary>
            微信会员 = 30,
            微信会员组 = 104400
        }

        public enum DrawMoneyCostType
        {
            标准手续费 = 1,
            非标准手续费 = 2
        }

        public enum DrawMoneySatus
        {
            待审核 = 1,
            待付款 = 2,
            已完成 = 3,
            已退回 = 4
        }

        public enum ExchangeOrderStatus
        {
            审核中 = 1,
            审核通过 = 2,
            买家已发货 = 3,
            卖家已收货 = 4,
            卖家已发货 = 5,
            换货完成 = 6,
            已退回 = 7
        }

        public enum FileType
        {
            none = 0,
            javascript = 1,
            css = 2,
            aspx = 3,
            asmx = 4,
            ashx = 5,
            html = 6
        }

        public enum InnerLetter
        {
            未阅读 = 0,
            已阅读 = 1,
            已回复 = 2,
            已删除 = 3
        }

        /// <summary>
        /// Integer codes are not contiguous: 68, 84 and 85 are unused. Add new modules with fresh
        /// numbers and never reuse one.
        /// </summary>
        public enum Model
        {
            sys = 0,
            index = 1,
            mobile = 2,
            weixin = 3,
            app = 4,
            openMobile = 5,
            operate = 6,
            pc = 7,
            openPC = 8,
            mobiledata = 9,
            openweixin = 10,
            setorderstatus = 11,
            cartset = 12,
            applist = 13,
            bdtype = 14,
            selecttype = 15,
            data = 16,
            type = 17,
            content = 18,
            users = 19,
            usergroups = 20,
            notpayorder = 21,
            waitorder = 22,
            sendorder = 23,
            finishorder = 24,
            invalidorder = 25,
            accountsreceivable = 26,
            carriageway = 27,
            carriagecompany = 28,
            paywayset = 29,
            carriagecostview = 30,
            innerletter = 31,
            cpsregisteruser = 32,
            cpsstatistics = 33,
            prolist = 34,
            financial = 35,
            financereport = 36,
            financeredetail = 37,
            questionnaire = 38,
            visit_datetime = 39,
            visit_areas = 40,
            visit_ip = 41,
            seohtml = 42,
            departmenttype = 43,
            departmentdetail = 44,
            userpwsquestion = 45,
            couponcontent = 46,
            coupontype = 47,
            drawmoney = 48,
            returnorder = 49,
            exchangeorder = 50,
            orderdetail = 51,
            lettersend = 52,
            innerlettertemplate = 53,
            integralset = 54,
            integraltomoneyset = 55,
            cpsset = 56,
            inorder = 57,
            couponout = 58,
            couponset = 59,
            impower_user_list = 60,
            comment = 61,
            modelsendorder = 62,
            modelinvalidorder = 63,
            quantity = 64,
            auxiliary = 65,
            couponbatch = 66,
            couponmoney = 67,
            backgrouplist = 69,
            virtualcontent = 70,
            advisory = 71,
            backuseringrouplist = 72,
            selectcontent = 73,
            userintegral = 74,
            syncfields = 75,
            batchstock = 76,
            advertise = 77,
            payedorder = 78,
            cancelorder = 79,
            couponselect = 80,
            system = 81,
            navigate = 82,
            coldropdowncontent = 83,
            bd_import_content = 86,
            bd_import_type = 87,
            usershoppingdetail = 88,
            weixinuser = 89,
            bdcontent = 90,
            bdgpower = 91,
            bdgusers = 92,
            intervaldate = 93,
            savepath = 94,
            selectuser = 95,
            selectusergroup = 96,
            Commumication = 97,
            内容 = 98,
            类别 = 99,
            // The back office's menu sections (Left.aspx's option); Top.ascx names the same sections
            // under its own names.
            IndexPCContainer = 100,
            SiteTypeManager = 101,
            SiteContentManger = 102,
            SiteUserMgr = 103,
            DataControl = 104,
            SiteSetupPC = 105,
            SiteMobile = 106,
            Weixin = 107,
            APP = 108,
            Handy = 109,
            SiteCompanyPower = 110,
            SitePC = 111,
            SiteLogisticsManager = 112,
            SiteLogisticsWayManager = 113,
            SiteLogisticsCompanyManager = 114,
            SiteUserGroup = 115,
            SitePayManager = 116,
            SiteOrderManage = 117,
            SiteShoppingManage = 118,
            Authorization = 119,
            SEOset = 120,
            Cms = 121,
            CommonTemplate = 122,
            DesignTemplate = 123,
            TemplateCenter = 124,
            Order = 125,
            SysMangerWise = 126,
            Shop = 127,
            LocalApp = 128,
            NewWeixin = 129,
            NewCms = SiteContentManger,
            DataML = DataControl,
            Sys = SiteSetupPC,
            MobileApp = SiteMobile,
            WeiXinCms = Weixin,
            AppCms = APP,
            Market = Handy,
            NewOrder = SiteOrderManage
        }

        /// <summary>
        /// The devices of a site, numbered as DeviceDataType.
        /// </summary>
        public enum Device
        {
            PC = 1,
            Mobile = 2,
            Weixin = 3,
            APP = 4
        }

        /// <summary>
        /// The state of a bought service (Service.IsOpenPCSite ...): 1 opened, 2 on test.
        /// </summary>
        public enum OpenService
        {
            Open = 1,
            Test = 2
        }

        /// <summary>
        /// The device numbers that SitePublicFunction.IsEnabled takes.
        /// </summary>
        public static class BaseData
        {
            public const int PCTypeId = 1;
            public const int MobileTypeId = 2;
            public const int WeixinTypeId = 3;
            public const int AppTypeId = 4;
        }

        public enum NavigateDataType
        {
            产品 = 1,
            新闻 = 2,
            文件 = 3,
            咨询 = 4,
            用户 = 5,
            友情链接 = 6,
            订购 = 7,
            招聘 = 8,
            简历 = 9,
            订购明细 = 10,
            问卷调查 = 11,
            虚拟数据 = 12
        }

        public enum OnlinePayType
        {
            购物车充值 = 1,
            换货充值 = 2,
            会员账户充值 = 3
        }

        public enum OrderDetailStatus
        {
            已退货 = 1,
            已换货 = 2,
            已退换货 = 3
        }

        /// <summary>
        /// Single-value marker; 0 is also the default of the type.
        /// </summary>
        public enum OrderInvalid
        {
            无效订单 = 0
        }

        public enum OrderInvalidType
        {
            默认原因 = 0,
            拒收 = 1,
            无效地址 = 2
        }

        public enum PageName
        {
            index = 1,
            pro = 2
        }

        public enum PayStatus
        {
            未处理 = 0,
            支付成功 = 1
        }

        public enum ProductDiscountType
        {
            百分比折扣 = 1
        }

        public enum ProductDiscountWay
        {
            产品自身折扣 = 1,
            会员组折扣 = 2,
            Multiselect = 3
        }

        public enum ProductStatus
        {
            上架 = 1,
            下架 = 2
        }

        public enum RebateType
        {
            返利百分点 = 1,
            固定返利 = 2,
            单件产品销售数量累积范围返利 = 3
        }

        public enum ReturnOrderStatus
        {
            审核中 = 1,
            审核通过 = 2,
            买家已发货 = 3,
            退货完成 = 4,
            已退回 = 5
        }

        public enum ReturnToType
        {
            退款到网站账户 = 1,
            退款到银行卡 = 2
        }

        /// <summary>
        /// 其他 is -1 so the 0-based table levels 栏目/类别/内容 stay as they are.
        /// </summary>
        public enum TableType
        {
            其他 = -1,
            栏目 = 0,
            类别 = 1,
            内容 = 2,
            未指定 = 3,
            /// <summary>
            /// 页面缓存类别: 动态页, 静态页, 控件
            /// </summary>
            Web = 4,
            File = 5,
            NC = 6
        }

        public enum TravelOrderType
        {
            线路订单 = 1,
            酒店订单 = 2,
            机票订单 = 3,
            签证订单 = 4,
            其他订单 = 5,
            自主订单 = 6
        }

        public enum UserBankType
        {
            银行 = 1,
            支付宝 = 2
        }

        public enum UserOption
        {
            登陆 = 1,
            退出 = 2
        }

    }
}
