/*
 * Keeps one DBFactory per HTTP request in the request cache under requestKey: BeginRequest creates
 * it once, and EndFinish or EndError close it with isError false or true. If Factory is still set
 * after that close, a warning is logged with the request method, the URL and, for POST, the form
 * fields with password-like values masked. Closing is then retried a bounded number of times.
 */
using System;
using System.Text;
using System.Web;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Others
{
    /// <summary>
    /// 页面请求数据库操作管理器
    /// </summary>
    public class RequestDBManager
    {
        private const string requestKey = "RequestDBManager";

        /// <summary>
        /// Application开始
        /// </summary>
        public static void BeginRequest()
        {
            // A second call in the same request finds the stored factory and creates no new one.
            if (CacheRequest.Get<DBFactory>(requestKey) != null) return;
            DBFactory dbFactory = DBFactory.Create(false);
            CacheRequest.Set(requestKey, dbFactory);
        }
        /// <summary>
        /// Application正常结束
        /// </summary>
        public static void EndFinish()
        {
            CloseFactory(false);
        }
        /// <summary>
        /// Application发生异常
        /// </summary>
        public static void EndError()
        {
            CloseFactory(true);
        }
        /// <summary>
        /// 关闭数据工厂
        /// </summary>
        /// <param name="isError">是否存在异常发生</param>
        private static void CloseFactory(bool isError)
        {
            if (HttpContext.Current == null) return;
            DBFactory dbFactory = CacheRequest.Get<DBFactory>(requestKey);
            if (dbFactory == null) return;
            dbFactory.CloseFactory(isError);
            // The warning below is written only when Factory is still set after the close.
            if (dbFactory.Factory == null) return;

            StringBuilder sb = new StringBuilder();
            if (HttpContext.Current.Request.RequestType == "POST")
            {
                sb.Append(" -->FORM参数:\r\n");
                foreach (string key in HttpContext.Current.Request.Form.AllKeys)
                {
                    string value = IsSensitiveKey(key) ? "***" : HttpContext.Current.Request.Form[key];
                    sb.Append(key).Append(":").Append(value).Append("\r\n");
                }
            }
            RuntimeLog.Write.Warning("#数据工厂 -->严重 -->未关闭(为保证事务完整性如果存在事务那么将自动回滚) -->方式:" + HttpContext.Current.Request.RequestType + " -->URL:" + HttpContext.Current.Request.Url.ToString() + sb.ToString());

            // count is decremented before each test, so the loop runs at most 9 times (count 9
            // down to 1) and stops sooner once Factory becomes null.
            int count = 10;
            while ((dbFactory.Factory != null) && ((count = count - 1) > 0))
            {
                dbFactory.CloseFactory(true);
            }
        }
        /// <summary>
        /// 是否为敏感参数
        /// </summary>
        /// <param name="key">参数名</param>
        /// <returns></returns>
        private static bool IsSensitiveKey(string key)
        {
            // Null or empty keys, which Form.AllKeys can hold, are never masked; the test is a
            // case-insensitive substring match, so UserPassword or newPwd is logged as ***.
            if (string.IsNullOrEmpty(key)) return false;
            string lower = key.ToLower();
            return lower.Contains("pass") || lower.Contains("pwd");
        }
    }
}
