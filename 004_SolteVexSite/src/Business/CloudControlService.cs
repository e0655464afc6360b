/*
 * Holds a site's switches for its feature modules, flags for which storefront channels were
 * bought, and an opening expiry date and a test-release expiry date for each channel. Every member
 * is a public field of a nested struct, so the whole set is one value with no behaviour of its
 * own.
 */
using System;

namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共信息结构体
    /// </summary>
    public partial class SitePublicStruct
    {
        /// <summary>
        /// Being a struct, assigning or passing this copies every field, so changing a copy leaves
        /// the source unchanged; a default instance has every flag false, every int 0 and every
        /// date DateTime.MinValue.
        /// </summary>
        public struct CloudControlService
        {
            public bool IsOpenComments;                 //评论系统
            public bool IsOpenOrders;                   //订单系统
            /// <summary>
            /// Typed int, unlike most sibling switches, so it can hold values other than on and
            /// off; callers must compare numbers rather than test it as a boolean.
            /// </summary>
            public int IsOpenMobile;                    //手机端
            public bool IsOpenMember;                   //会员系统
            public bool IsOpenPWSView;                  //POS网站代码分析
            public bool IsOpenContentCheck;             //内容校验系统
            public bool IsOpenAspxToHtml;               //HTML静态化生成
            public bool IsOpenVisitStatistics;          //网站访问统计
            public bool IsOpenProductDiscount;          //产品折扣
            public bool IsOpenOrderAssistDetail;        //订单辅助明细
            public bool IsOpenShoppingCar;              //购物车系统
            public bool IsOpenIntegralSet;              //操作积分设置
            public bool IsOpenInnerLetter;              //内部联络系统
            public bool IsOpenFinanceMgr;               //财务管理
            public bool IsOpenFinaceReport;             //财务报表
            public bool IsOpenCps;                      //CPS系统
            public bool IsOpenSalestorage;              //进销存系统
            public bool IsOpenUserGroupLevel;           //用户组级别
            public bool IsOpenDepartment;               //自助服务
            public bool IsOpenAdvisory;                 //在线客服
            public bool IsOpenCashCoupon;               //代金券
            public bool IsOpenGiftCoupon;               //礼品卡
            public bool IsOpenMultiSite;                //是否开启开启多站点Debug模式
            public bool IsOpenInstalment;               //是否开启分期付款模式
            public bool IsOpenPGDiscount;               //是否开启定额定价折扣模式
            /// <summary>
            /// Also an int switch like IsOpenMobile, so the same numeric comparison applies.
            /// </summary>
            public int IsOpenApp;                      //app商城
            public int IsOpenPCSite;                    //PC端
            /// <summary>
            /// The IsBuy flags are separate fields from the IsOpen switches, so a channel can be
            /// bought and not open, or open and not bought.
            /// </summary>
            public bool IsBuyPC;                        //购买PC商城
            public bool IsBuyMobile;                    //购买手机商城
            public bool IsBuyApp;                       //购买App商城
            public bool IsBuyWeixin;                    //购买微信商城
            /// <summary>
            /// Another int switch; treat it the same way as the other int-typed IsOpen fields.
            /// </summary>
            public int IsOpenWeChat;                  //微信系统
            public bool IsOpenMessageNotify;        //是否开放短信消息通知功能
            /// <summary>
            /// The expiry dates come in pairs per channel, one for opening and one for test
            /// release; an unset date stays DateTime.MinValue.
            /// </summary>
            public DateTime PcOpenExpireTime;           //PC商城开通到期日期
            public DateTime PcReleaseTestExpireTime;    //PC商城发布测试到期日期
            public DateTime MobileOpenExpireTime;       //手机商城开通到期日期
            public DateTime MobileReleaseTestExpireTime;//手机商城发布测试到期日期
            public DateTime WeixinOpenExpireTime;       //微信商城开通到期日期
            public DateTime WeixinReleaseTestExpireTime;//微信商城发布测试到期日期
            public DateTime AppOpenExpireTime;          //App商城开通到期日期
            public DateTime AppReleaseTestExpireTime;   //App商城发布测试到期日期
        }


    }
}
