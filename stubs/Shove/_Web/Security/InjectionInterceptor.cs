// Stand-in for Shove._Web.Security.InjectionInterceptor (outside library, not served): looks at the
// current request's query string and cookies for SQL injection (statement keywords followed by
// their object, comment marks, xp_ procedures) and ends such a request with 400 Bad Request.
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;

namespace Shove._Web.Security
{
    public class InjectionInterceptor
    {
        private static readonly Regex Attack = new Regex(
            @"(\b(select|update|delete|insert|drop|truncate|alter|exec|execute|declare|union)\b[\s\S]*\b(from|into|set|table|select|database|@)\b)|(--)|(/\*)|(\bxp_\w+)|(;\s*(shutdown|drop|exec)\b)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static void Run()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                return;
            }
            if (IsAttack(context.Request.QueryString) || IsAttack(CookieValues(context.Request.Cookies)))
            {
                context.Response.Clear();
                context.Response.StatusCode = 400;
                context.Response.Write("Bad Request");
                context.Response.End();
            }
        }

        /// <summary>True when a value (URL-decoded) looks like an injected SQL statement.</summary>
        public static bool IsAttack(string value)
        {
            return !string.IsNullOrEmpty(value) && Attack.IsMatch(HttpUtility.UrlDecode(value));
        }

        private static bool IsAttack(NameValueCollection values)
        {
            foreach (string key in values.AllKeys)
            {
                if (IsAttack(values[key]))
                {
                    return true;
                }
            }
            return false;
        }

        private static NameValueCollection CookieValues(HttpCookieCollection cookies)
        {
            NameValueCollection values = new NameValueCollection();
            foreach (string key in cookies.AllKeys)
            {
                values.Add(key, cookies[key].Value);
            }
            return values;
        }
    }
}
