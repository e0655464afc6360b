// Stand-in for Shove._Web.Utility (outside library, not served): request helpers of a web page:
// a request value by name, the site's base URL, and SQL-text filtering of user input.
using System.Web;

namespace Shove._Web
{
    public class Utility
    {
        /// <summary>The request value (query string, form, cookie or server variable), trimmed; "" when missing.</summary>
        public static string GetRequest(string name)
        {
            return GetRequest(HttpContext.Current, name);
        }

        public static string GetRequest(HttpContext context, string name)
        {
            if (context == null || string.IsNullOrEmpty(name))
            {
                return "";
            }
            string value = context.Request[name];
            return value == null ? "" : value.Trim();
        }

        /// <summary>The base URL of the site, e.g. http://127.0.0.1:8080/site, without a closing slash.</summary>
        public static string GetUrl()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
            {
                return "";
            }
            System.Uri url = context.Request.Url;
            string app = context.Request.ApplicationPath ?? "/";
            return (url.Scheme + "://" + url.Authority + app).TrimEnd('/');
        }

        /// <summary>
        /// Makes user input safe inside a quoted SQL string: quotes are doubled, and statement
        /// separators and comment marks are dropped.
        /// </summary>
        public static string FilteSqlInfusion(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            return input.Replace("'", "''").Replace(";", "").Replace("--", "").Replace("/*", "").Replace("*/", "");
        }
    }
}
