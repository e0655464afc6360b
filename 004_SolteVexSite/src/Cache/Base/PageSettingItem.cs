/*
 * Holds one page's cache settings: how long to cache, the page name, and the request parameters
 * whose values form the cache key. It also holds an optional SEO parameter, given as a type (table
 * id) plus a parameter name. SEOParamsType starts at -100, which its comment defines as "not
 * used".
 */
using Shove._Web;
using System.Web;

namespace SolteVex.Site.Cache.Base
{
    public class PageSettingItem
    {
        /// <summary>
        /// 缓存时效
        /// </summary>
        public int CacheTime { get; set; }
        public string PageName { get; set; }
        /// <summary>
        /// 页面参数（指定参数范围内的参数最为缓存的键值）
        /// </summary>
        public string[] Params { get; set; }

        private int _SEOParamsType = -100;
        /// <summary>
        /// 特定SEO命名参数（为-100的时候不参与）
        /// SEOParamsType为SEO参数的Type（TableID）
        /// SEOParamsName为SEO参数的参数名
        /// </summary>
        public int SEOParamsType
        {
            get { return _SEOParamsType; }
            set { _SEOParamsType = value; }
        }

        public string SEOParamsName { get; set; }
    }
}
