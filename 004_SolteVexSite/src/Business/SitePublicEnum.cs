/*
 * Gathers the site's enumerations as nested types of one partial class, so other code names them
 * as SitePublicEnum.X. Most are short status or category lists. Several enums give a second name
 * to a number that is already taken, so callers that use different spellings still compare equal.
 * Every member has an explicit value, so reordering members changes nothing, but renumbering a
 * member changes what any integer held for it means. Where two names share a number, Enum.ToString
 * returns only one of them, and which one is not specified.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 枚举统一
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// -1 marks a deleted link, so status values are not all positive. No member is 0, so a
        /// default-initialised CPSUrlStatus has no name and ToString gives "0".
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
        /// The numbers rise as the exchange scope widens, from the same product only (1) to any
        /// product (3). A test such as value &gt;= 可换同类产品 therefore covers both wider scopes.
        /// </summary>
        public enum ExhangeProductType
        {
            只能换相同产品=1,
            可换同类产品=2,
            可换所有产品=3
        }
        /// <summary>
        /// Channels 1 to 7 are the base values. The later names either alias one of these or take a
        /// number of their own, and the two kinds are mixed, so check a member's initializer before
        /// treating it as a separate channel.
        /// </summary>
        public enum DeviceDataType
        {
            PC数据 = 1,
            手机数据 = 2,
            微信数据 = 3,
            APP数据 = 4,
            App = 5,
            Default = 6,
            Local = 7,
            // The English and other names that the back office (parts 005, 008) uses for the same
            // channels; 普通数据/Simple/ValueBefore read the base (PC) record: a guess from their callers.
            Pc = PC数据,
            /// <summary>
            /// PC, Pc, 普通数据, Simple and ValueBefore all equal 1. Enum.Parse accepts any of them,
            /// and casting 1 back gives a value equal to all five.
            /// </summary>
            PC = PC数据,
            普通数据 = PC数据,
            Simple = PC数据,
            ValueBefore = PC数据,
            Mobile = 手机数据,
            Wap = 手机数据,
            手机 = 手机数据,
            Weixin = 微信数据,
            WeChat = 微信数据,
            微信 = 微信数据,
            微信端 = 微信数据,
            // No counterpart here; values are new (a guess).
            None = 0,
            /// <summary>
            /// The members from 8 upward are separate channels, not aliases. None sits at 0, so an
            /// unset DeviceDataType field reads as None, not as PC数据.
            /// </summary>
            Andriod = 8,
            IPhone = 9,
            Interface = 10,
            List_Display = 11,
            OrderDetail = 12,
            data_Nemu = 13
        }

        /// <summary>
        /// 操作类别
        /// </summary>
        public enum OperType
        {
            #region -- 账户充值 -- 账户充值 --
            /// <summary>
            /// Operation codes are grouped by region in hundreds: 1 for recharge, 101-106 for
            /// spending, 201 promotion, 301 comments, 501 surveys, 601 profile, 701 withdrawal,
            /// then 801 and 901-904 for returns and exchanges. The 400 band is empty. A new code
            /// should take a free number in its own hundred so that existing values keep their
            /// meaning.
            /// </summary>
            在线充值 = 1,
            #endregion

            #region -- 账户消费 Begin --
            购物消费 = 101,
            /// <summary>
            /// Manual recharge is 102, inside the spending band rather than next to online recharge
            /// at 1, so a range test on 101-199 includes it.
            /// </summary>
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
            /// <summary>
            /// A refund on a return is 801, while the exchange settlements run 901-904, so returns
            /// and exchanges do not share one hundred even though they share a region.
            /// </summary>
            退货退款 = 801,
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
            /// <summary>
            /// Payment methods run 1 to 12 without gaps, with Combine at 12. Forward adds no new
            /// method: it is a second name for 5.
            /// </summary>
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
            Combine = 12,
            // 来款结价 (payment forwarded by the buyer): a guess from AdminOrderDetail
            Forward = 来款结价
        }

        /// <summary>
        /// 支付类别
        /// </summary>
        public enum PayFromType
        {
            /// <summary>
            /// Tells which document a payment belongs to: 1 for a sales order, 2 for an exchange
            /// request.
            /// </summary>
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

        public enum WXUserStatus
        {
            已关注 = 1,
            取消关注 = 2,
            /// <summary>
            /// Unscribe is a second name for 2, so both spellings compare equal to 取消关注.
            /// </summary>
            Unscribe = 取消关注
        }

        public enum WXUserFrom
        {
            二维码关注 = 1,
            手动关注 = 2
        }

        public enum WXMessageType
        {
            /// <summary>
            /// Types 1 to 7 are distinct. News at 7 is a separate value from 图文 at 5, so the two do
            /// not compare equal.
            /// </summary>
            文字 = 1,
            图片 = 2,
            语音 = 3,
            视频 = 4,
            图文 = 5,
            缩略图 = 6,
            News = 7,
            // The English names of parts 005 and 008 for the same types; Material is a piece of a
            // multi-article message (图文), the type the image-text list reads.
            Text = 文字,
            Image = 图片,
            /// <summary>
            /// Image and image differ only in case. C# names are case-sensitive, so both can be
            /// declared, and both equal 2; Enum.Parse with ignoreCase set to true also resolves
            /// either spelling to 2.
            /// </summary>
            image = 图片,
            Voice = 语音,
            Video = 视频,
            ImgText = 图文,
            Thumb = 缩略图,
            Material = 图文
        }

        /// <summary>
        /// 折扣类别:一口价格定价还是区域折扣定价
        /// </summary>
        public enum DiscountType
        {
            折扣定价 = 1,
            定额定价 = 2,
            /// <summary>
            /// Ratio and Amount equal 1 and 2. ProductType at 3 is the only DiscountType value
            /// without a Chinese name.
            /// </summary>
            Ratio = 折扣定价,
            Amount = 定额定价,
            // no counterpart: a new value (a guess)
            ProductType = 3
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
            /// <summary>
            /// Eight states run from 1 to 8. No member is 0, so a default-initialised CouponStatus
            /// names no state.
            /// </summary>
            未使用=1,
            已发放=2,
            已使用=3,
            过期=4,
            作废=5,
            暂停=6,
            已删除=7,
            已结清 = 8
        }

        public enum InvoicesType
        {
            /// <summary>
            /// 无 is 0, so a default-initialised InvoicesType already means no invoice. 公司 and 增值税发票
            /// at 7 and 8 follow the typed invoices at 2-6 and are not ordered with them.
            /// </summary>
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
            /// <summary>
            /// UserVerifyStatus and CommentStatus share 1-3 with the same names. Only CommentStatus
            /// has 已审核 at 4, so converting a comment status to a verify status by number leaves 4
            /// without a name.
            /// </summary>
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

        public enum CompressTypeEnum
        {
            /// <summary>
            /// none is 0 and so is the default; gzip and deflate are 1 and 2.
            /// </summary>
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
            /// <summary>
            /// Worked values in seconds: 10800 is 3 hours, 104400 is 29 hours, 106200 is 29.5
            /// hours, 3000 is 50 minutes and 7200 is 2 hours. The number is read by casting, e.g.
            /// (int)DataCacheTime.商品 gives 10800.
            /// </summary>
            商品 = 10800,
            /// <summary>
            /// Many members share 104400. They are separate names with equal values, so ToString on
            /// a value cast from 104400 may return any of them, which matters wherever a key is
            /// built from the name.
            /// </summary>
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
            /// <summary>
            /// Per-member order data has the shortest lifetimes: 20 s for orders and 10 s for order
            /// detail lines, against 60 s for the cart.
            /// </summary>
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
            /// <summary>
            /// A withdrawal moves from 1 to 2 to 3 when it succeeds. 4 is the end state for one
            /// that is returned.
            /// </summary>
            待审核 = 1,
            待付款 = 2,
            已完成 = 3,
            已退回 = 4
        }

        public enum ExchangeOrderStatus
        {
            /// <summary>
            /// An exchange has two seller steps (4 and 5) that a return lacks. So 已退回 is 7 here but
            /// 5 in ReturnOrderStatus, and the two status enums cannot be converted by number.
            /// </summary>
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
            /// <summary>
            /// The names are lower-case file extensions, so ToString on a member gives the
            /// extension text, e.g. FileType.css gives "css".
            /// </summary>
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
            /// <summary>
            /// 未阅读 is 0, so a letter whose status is never assigned reads as unread.
            /// </summary>
            未阅读 = 0,
            已阅读 = 1,
            已回复 = 2,
            已删除 = 3
        }

        public enum Model
        {
            /// <summary>
            /// The lower-case modules take 0 to 99, with 68, 84 and 85 not assigned. The block from
            /// 100 on mixes new numbers with names that point to other members.
            /// </summary>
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
            // The modules that the back office (parts 005, 008) names and this list lacks: new numbers
            // from 100 on (a guess; they only need to be distinct, being passed as option=<number>
            // and read back). Modules that it names in other letters (BackgroupList, users ...)
            // get no second name here: FieldCustomer finds its methods by the member's text
            // (Option.ToString() + "Fields"), which a second name for one value would change.
            // Product* take the number of the section that their pages open.
            Account = 100,
            MyEnterpriseInfo = 101,
            Add = 102,
            Modify = 103,
            /// <summary>
            /// AppCms refers to APP, which is declared further down at 215. C# resolves references
            /// between enum members regardless of order, so AppCms is 215 and 104 is not assigned.
            /// </summary>
            AppCms = APP,
            AssociationNavContent = 105,
            AssociationNavType = 106,
            Bonus = 107,
            Bonus_Cash = 108,
            Browse = 109,
            CTempl = 110,
            Canceledquery = 111,
            Cms = 112,
            Column = 113,
            Commoditytypesales = 114,
            CommonTemplate = 115,
            Completedquery = 116,
            Completelist = 117,
            CourseCategory = 118,
            CourseEdit = 119,
            /// <summary>
            /// Current equals PowerMangeToCurrentUesr (159), so 120 is skipped. Likewise DataML
            /// repeats DataControl's 121, and 122 is not assigned.
            /// </summary>
            Current = PowerMangeToCurrentUesr,
            DataControl = 121,
            DataML = DataControl,
            DesignTemplate = 123,
            EIMSToHtml = 124,
            ExchangeReport = 125,
            File = 126,
            Handy = 127,
            IDArea = 128,
            IndexPCContainer = 129,
            Information = 130,
            IntegralCash = 131,
            Integraldynamic = 132,
            Invalidquery = 133,
            JoinSite = 134,
            LocalApp = 135,
            /// <summary>
            /// Market equals Handy (127) and MobileApp equals SiteMobile (187), so 136 and 137 are
            /// not assigned.
            /// </summary>
            Market = Handy,
            MobileApp = SiteMobile,
            NavigateApp = 138,
            NavigateContentManage = 139,
            NavigateTableManage = 140,
            NavigateTypeManage = 141,
            /// <summary>
            /// NewCms and Product both resolve to SiteContentManger (183), leaving 142, 143 and 163
            /// without a member. Product_App, Product_Mobile and Product_WeChat equal APP (215),
            /// SiteMobile (187) and Weixin (216).
            /// </summary>
            NewCms = SiteContentManger,
            NewWeixin = 144,
            News = 145,
            None = 146,
            Order = 147,
            OrderActivity = 148,
            OrderCard = 149,
            OrderCreateTemp = 150,
            OrderDetails = 151,
            OrderQuery = 152,
            OrderReport = 153,
            OrderShop = 154,
            Orderplay = 155,
            PayLog = 156,
            Payment = 157,
            PowerMange = 158,
            PowerMangeToCurrentUesr = 159,
            PowerMangeToGroup = 160,
            Pro = 161,
            Processedquery = 162,
            Product = SiteContentManger,
            ProductComment = 164,
            ProductOrders = 165,
            ProductProperty = 166,
            ProductPropertyCategory = 167,
            ProductPropertyKey = 168,
            ProductSort = 169,
            Product_App = APP,
            Product_Mobile = SiteMobile,
            Product_WeChat = Weixin,
            ReturnAndBack = 173,
            SITE_19 = 174,
            SITE_82 = 175,
            SalesAnalysisPror = 176,
            Send = 177,
            SendKindAppManage = 178,
            SetPublicauthority = 179,
            SetPublicauthorityGroup = 180,
            Shop = 181,
            SiteCompanyPower = 182,
            SiteContentManger = 183,
            SiteLogisticsCompanyManager = 184,
            SiteLogisticsManager = 185,
            SiteLogisticsWayManager = 186,
            SiteMobile = 187,
            SiteOrderManage = 188,
            SitePC = 189,
            SitePayManager = 190,
            SiteSetupPC = 191,
            SiteShoppingManage = 192,
            SiteTypeManager = 193,
            SiteUserGroup = 194,
            /// <summary>
            /// 195 is skipped, and the numbers resume at 196.
            /// </summary>
            SysMangerWise = 196,
            TableNavigate_Article = 197,
            TableNavigate_PD = 198,
            TemplateCenter = 199,
            Temps = 200,
            Translation = 201,
            TypeContent = 202,
            UserExtend = 203,
            UserOrderDetail = 204,
            ViewNaviUser = 205,
            WareHouseArea = 206,
            WebSite = 207,
            WeiXinCms = Weixin,
            /// <summary>
            /// 208 and 209 are not assigned, because WeiXinCms takes Weixin's value rather than a
            /// number of its own.
            /// </summary>
            商品 = 210,
            搜索标签 = 211,
            搜索热度 = 212,
            用户模块 = 213,
            菜单模块 = 214,
            /// <summary>
            /// APP and Weixin are the targets of several aliases above. Changing either number also
            /// moves AppCms, Product_App, Product_WeChat and WeiXinCms.
            /// </summary>
            APP = 215,
            Weixin = 216,
            Authorization = 217,
            SEOset = 218,
            内容模块 = 219,
            /// <summary>
            /// Group and User alias PowerMangeToGroup (160) and PowerMange (158). Sys below equals
            /// SiteSetupPC (191), a different number from system at 81.
            /// </summary>
            Group = PowerMangeToGroup,
            User = PowerMange,
            // Top.ascx's sections are Left.aspx's sections (its option) under other names
            Sys = SiteSetupPC
        }


        public enum NavigateDataType
        {
            /// <summary>
            /// Data types 1 to 12 form the base list. 13 and 14 are not assigned, and 15 to 23 are
            /// values of their own.
            /// </summary>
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
            虚拟数据 = 12,
            // The English names of parts 005 and 008 for the same data types
            Product = 产品,
            Products = 产品,
            News = 新闻,
            Order = 订购,
            Questionnaires = 问卷调查,
            // the news list: DataField gives CommonContent and products the 评论 of their rows
            CommonContent = 新闻,
            // the 虚拟数据 lists: DataField gives their categories 设置 (VirtualTypeSet) and 结算 (VirtualAccount)
            ThirdOrder = 虚拟数据,
            // no counterpart here: new values (a guess)
            ArticleScore = 15,
            ECommerce = 16,
            Integral = 17,
            IMagePlayer = 18,
            ListofInformation = 19,
            FlashPlayer = 20,
            VideoPlayer = 21,
            DataCollect = 22,
            /// <summary>
            /// Article is one more alias of 新闻 (2), beside News and CommonContent, so all three
            /// compare equal.
            /// </summary>
            Article = 新闻,
            // ContentManager's image data: no navigate type here has it (a new number)
            Image = 23
        }

        /// <summary>
        /// SiteInfo.IsEBusiness: 1 for a shop site.
        /// </summary>
        public enum IsEBusiness
        {
            /// <summary>
            /// Only EShop is named. A value of 0, or any other number cast to IsEBusiness, has no
            /// name.
            /// </summary>
            EShop = 1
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

        public enum OrderInvalid
        {
            /// <summary>
            /// The single member is 0, which is also the enum's default, so an unset OrderInvalid
            /// already equals 无效订单.
            /// </summary>
            无效订单 = 0
        }

        public enum OrderInvalidType
        {
            /// <summary>
            /// 默认原因 at 0 is also the enum's default value.
            /// </summary>
            默认原因 = 0,
            拒收 = 1,
            无效地址 = 2
        }

        public enum PageName
        {
            index = 1,
            pro = 2,
            // no counterpart: a new value (a guess)
            WapIndex = 3
        }

        public enum PayStatus
        {
            /// <summary>
            /// 未处理 is 0, so a payment status that is never set reads as unhandled. Only 1 marks
            /// success.
            /// </summary>
            未处理 = 0,
            支付成功 = 1
        }

        public enum ProductDiscountType
        {
            百分比折扣 = 1
        }

        public enum ProductDiscountWay
        {
            /// <summary>
            /// There are two discount sources, and every alias below collapses onto one of these
            /// two numbers.
            /// </summary>
            产品自身折扣 = 1,
            会员组折扣 = 2,
            // The quantity tiers, 产品自身折扣 as Logic.CodeConfig copies them: ProductDiscountCollection
            // deletes and copies them as Multiselect, DiscountAdd saves them as Product, 折扣设置
            // (DiscountConfig) lists them as Wholesale, the shop reads them as DiscountWay.物品类型
            Multiselect = 产品自身折扣,
            Product = 产品自身折扣,
            // Productconfig's member-group rows, which the shop reads (DiscountWay.会员组) and Remove deletes as 会员组折扣
            Percent = 会员组折扣,
            /// <summary>
            /// Wholesale, Multiselect and Product all equal 1. C# does not allow two case labels
            /// with the same constant, so a switch over ProductDiscountWay cannot tell them apart.
            /// </summary>
            Wholesale = 产品自身折扣
        }

        public enum ProductStatus
        {
            上架 = 1,
            下架 = 2
        }

        public enum RebateType
        {
            /// <summary>
            /// Three rebate kinds: a percentage, a fixed amount, and a rebate by the accumulated
            /// sales-quantity range of one product.
            /// </summary>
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

        public enum TableType
        {
            /// <summary>
            /// 其他 at -1 relies on the int underlying type, which allows negatives. 栏目 at 0 is the
            /// default, so an unset TableType equals Navigate, NavigateTable and DataNavigate as
            /// well.
            /// </summary>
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
            NC = 6,
            // The names of parts 005 and 008 for the same table levels
            Navigate = 栏目,
            NavigateTable = 栏目,
            DataNavigate = 栏目,
            Type = 类别,
            TypeTable = 类别,
            Content = 内容,
            内容表 = 内容,
            // page-cache groups that CachePage.Refresh is called with; no counterpart: new values (a guess)
            PC = 7,
            Mobile = 8,
            Weixin = 9,
            Product = 10,
            ProductNavigate = 11,
            InfoNavigate = 12,
            NavigateSystem = 13,
            Service = 14,
            PublicParameter = 15,
            DiagramCollection = 16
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
            /// <summary>
            /// Sign-in and sign-out are recorded as 1 and 2.
            /// </summary>
            登陆 = 1,
            退出 = 2
        }

    }
}
