/*
 * Enum of cache periods, one member per kind of cached data. WXUsers.Create casts 微信会员 to int and
 * passes it to the object factory as the cache time. Many members share a value, for example 付款方式
 * and 优惠券类别 both equal 3000. For such members Enum.ToString or Enum.GetName may return either
 * name, so code should use the number and not the member name.
 */
namespace SolteVex.Site.Business
{
    /// <summary>
    /// 网站公共-枚举集
    /// </summary>
    public partial class SitePublicEnum
    {
        /// <summary>
        /// 数据缓存周期
        /// </summary>
        public enum DataCacheTime
        {
            商品 = 120,
            商品类别 = 600,
            优惠券类别 = 3000,
            付款方式 = 3000,
            商品属性关键词 = 3000,
            会员购物车ToJSONString = 60,
            会员组 = 300,
            默认会员组 = 300,
            选项缓存时间 = 3000,
            物流方式 = 300,
            物流公司 = 300,
            优惠券 = 120,
            优惠券金额 = 3000,
            会员订单 = 10,
            订单详情明细 = 10,
            商品同类别下收藏列表 = 300,
            商品组合套餐 = 120,
            /// <summary>
            /// 广告缓存周期
            /// </summary>
            广告数据 = 300,
            /// <summary>
            /// 栏目的缓存周期
            /// </summary>
            栏目新闻 = 120,
            栏目文件 = 120,
            栏目留言 = 120,
            栏目工作 = 120,
            栏目链接 = 120,
            栏目调查问卷 = 120,
            栏目简历 = 120,
            栏目订单 = 120,
            栏目类型 = 120,
            /// <summary>
            /// 栏目类型类型缓存周期
            /// </summary>
            栏目新闻类型 = 600,
            栏目简历类型 = 30,
            栏目调查问卷类型 = 30,
            栏目订单类型 = 600,
            友情链接类型 = 600,
            栏目工作类型 = 600,
            栏目文件类型 = 600,
            栏目留言类型 = 600,
            /// <summary>
            /// Together with 栏目虚拟类别 below, this is one of the few periods under 30, so virtual data
            /// is refreshed much more often than other section data.
            /// </summary>
            栏目虚拟内容 = 15,//虚拟附件缓存周期
            栏目虚拟类别 = 60,//虚拟类别缓存周期
            栏目计划 = 120,
            字段信息 = 120,
            查询缓存 = 3000,//查询缓存
            门店 = 3000,
            门店类别 = 3000,
            微信会员 = 30,
            微信会员组 = 600
        }
    }
}
