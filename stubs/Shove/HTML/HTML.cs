// Stand-in for Shove.HTML.HTML (outside library, not served): removes the scripts from an HTML
// text before it is stored.
using System.Text.RegularExpressions;

namespace Shove.HTML
{
    public class HTML
    {
        /// <summary>
        /// Returns the HTML without its &lt;script&gt; elements (with their content) and without
        /// on... event attributes.
        /// </summary>
        public static string ClearScript(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            string result = Regex.Replace(html, @"<script\b[^>]*>[\s\S]*?</script\s*>", "", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<script\b[^>]*/>", "", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"\s+on[a-z]+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)", "", RegexOptions.IgnoreCase);
            return result;
        }
    }
}
