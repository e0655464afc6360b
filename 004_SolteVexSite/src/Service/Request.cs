/*
 * Gives out one shared instance that reads query-string parameters of the current HTTP request,
 * returning numbers as int and text after passing it through Shove's SQL filter.
 */
using Shove;
using System.Web;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 请求信息操作
    /// </summary>
    public class Request
    {
        /// <summary>
        /// 无参数的构造函数
        /// </summary>
        private Request()
        {
        }
        /// <summary>
        /// Created once when the class is first used; Create hands out this same instance, which
        /// holds no state.
        /// </summary>
        private static Request _Request = new Request();
        public static Request Create()
        {
            return _Request;
        }
        /// <summary>
        /// 根据传入的值获取URL后面
        /// </summary>
        /// <param name="paramName">传入的值</param>
        /// <returns>URL后面拼装的int类型的值</returns>
        public int URLInteger(string paramName)
        {
            // Needs an active request, since HttpContext.Current is read directly. A missing
            // parameter yields 0.
            if (HttpContext.Current.Request.QueryString[paramName] != null)
                return _Convert.StrToInt(HttpContext.Current.Request.QueryString[paramName], 0);
            return 0;
        }
        /// <summary>
        /// 根据传入的值获取URL后面
        /// </summary>
        /// <param name="paramName">传入的值</param>
        /// <returns>URL后面拼装的String类型的值</returns>
        public string URLString(string paramName)
        {
            if (HttpContext.Current.Request.QueryString[paramName] != null)
                return Shove._Web.Utility.FilteSqlInfusion(HttpContext.Current.Request.QueryString[paramName]);
            // A missing parameter yields an empty string.
            return string.Empty;
        }
    }
}
