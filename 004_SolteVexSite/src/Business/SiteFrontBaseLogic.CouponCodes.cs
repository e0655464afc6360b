/*
 * Holds the fixed numbers the coupon code works with: nested enums for a coupon's kind, its
 * lifecycle state, how its discount rows apply and what it covers, plus an ErrorCode table of
 * message numbers passed to BuildReturnMsg and GetLanguageTip. None of it carries logic; every
 * value is a constant that stored numbers are compared against.
 */
namespace SolteVex.Site.Business
{
    public partial class SiteFrontBaseLogic
    {
        /// <summary>
        /// 券类型, as SitePublicEnum.CouponType numbers them (优惠券 = 1, 礼品卡 = 2)
        /// </summary>
        public enum CouponType
        {
            Shopping = 1,
            Gift = 2
        }

        /// <summary>
        /// 券状态, as SitePublicEnum.CouponStatus numbers them (未使用 1, 已发放 2, 已使用 3, 过期 4, 作废 5, 暂停 6)
        /// </summary>
        public enum CouponStatus
        {
            /// <summary>
            /// Keep these numbers identical to SitePublicEnum.CouponStatus, which the summary ties
            /// them to; renumbering one side alone would make a stored status read as a different
            /// state.
            /// </summary>
            Passed = 1,
            Received = 2,
            Used = 3,
            Expired = 4,
            Invalid = 5,
            Frozen = 6
        }

        /// <summary>
        /// 优惠方式 of a coupon's discount rows
        /// </summary>
        public enum DiscountType
        {
            Decline = 1,
            Discount = 2
        }

        /// <summary>
        /// 券的适用范围
        /// </summary>
        public enum ReleType
        {
            All = 1,
            Product = 2,
            ProductType = 3
        }

        /// <summary>
        /// 券操作的返回信息 (language tip numbers for BuildReturnMsg and GetLanguageTip)
        /// </summary>
        public static class ErrorCode
        {
            /// <summary>
            /// Gift-card codes 12 to 19 are the shopping-coupon codes 2 to 9 plus 10, for example
            /// COUPON_EXPIRED 5 and GIFT_COUPON_EXPIRED 15; COUPON_GET_ERROR 11 pairs with
            /// GIFT_COUPON_GET_ERROR 20, and COUPON_FORMAT_ERROR has no gift counterpart.
            /// </summary>
            public const int INVALID_PARAM_VALUE = 1;
            public const int COUPON_NO_EXISTS = 2;
            public const int COUPON_NO_YOURS = 3;
            public const int COUPON_NO_PASSED = 4;
            public const int COUPON_EXPIRED = 5;
            public const int COUPON_FROZEN = 6;
            public const int COUPON_INVALID = 7;
            public const int COUPON_NOT_CAN_USE_BY_ORDER = 8;
            public const int COUPON_NO_DISCOUNT = 9;
            public const int COUPON_FORMAT_ERROR = 10;
            public const int COUPON_GET_ERROR = 11;
            public const int GIFT_COUPON_NO_EXISTS = 12;
            public const int GIFT_COUPON_NO_YOURS = 13;
            public const int GIFT_COUPON_NO_PASSED = 14;
            public const int GIFT_COUPON_EXPIRED = 15;
            public const int GIFT_COUPON_FROZEN = 16;
            public const int GIFT_COUPON_INVALID = 17;
            public const int GIFT_COUPON_NOT_CAN_USE_BY_ORDER = 18;
            public const int GIFT_COUPON_NO_DISCOUNT = 19;
            public const int GIFT_COUPON_GET_ERROR = 20;
            public const int USER_NOT_LOGINED = 21;
            public const int COUPON_FULL_DISCOUNT_INFO = 22;
            public const int COUPON_FULL_PERCENT_INFO = 23;
            /// <summary>
            /// These three follow ReleType's order, All, Product, ProductType, each one 23 above
            /// its ReleType value.
            /// </summary>
            public const int COUPON_USE_FOR_ALL = 24;
            public const int COUPON_USE_FOR_PRODUCT = 25;
            public const int COUPON_USE_FOR_PRODUCTTYPE = 26;
            public const int COUPON_FULL_PROVIDE_INFO = 27;
            public const int COUPON_FULL_FREIGHT_INFO = 28;
            public const int COUPON_FOR_PROVIDES = 29;
            public const int COUPON_FOR_PRODUCTTYPES = 30;
        }
    }
}
