// Stand-in for Shove._String (outside library, not served): string helpers.
namespace Shove
{
    public class _String
    {
        /// <summary>Checks of the form of a text: an e-mail address, a mobile number, a web address.</summary>
        public class Valid
        {
            public static bool isEmail(string str)
            {
                return !string.IsNullOrEmpty(str) && System.Text.RegularExpressions.Regex.IsMatch(str, @"^[\w\-\.+]+@[\w\-]+(\.[\w\-]+)+$");
            }

            /// <summary>A mobile number: 11 digits starting with 1.</summary>
            public static bool isMobile(string str)
            {
                return !string.IsNullOrEmpty(str) && System.Text.RegularExpressions.Regex.IsMatch(str, @"^1\d{10}$");
            }

            public static bool isUrl(string str)
            {
                return !string.IsNullOrEmpty(str) && System.Text.RegularExpressions.Regex.IsMatch(str, @"^(https?|ftp)://[^\s/$.?#][^\s]*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
        }

        /// <summary>Replaces the character at index; an index outside the string leaves it as it is.</summary>
        public static string ReplaceAt(string str, char c, int index)
        {
            if (str == null || index < 0 || index >= str.Length)
            {
                return str;
            }
            char[] chars = str.ToCharArray();
            chars[index] = c;
            return new string(chars);
        }

        /// <summary>The string with its characters in reverse order.</summary>
        public static string Reverse(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            char[] chars = str.ToCharArray();
            System.Array.Reverse(chars);
            return new string(chars);
        }

        /// <summary>The first length characters, followed by "..." when the text was longer.</summary>
        public static string Cut(string str, int length)
        {
            if (str == null || length < 0 || str.Length <= length)
            {
                return str;
            }
            return str.Substring(0, length) + "...";
        }

        /// <summary>The text of an HTML fragment (tags removed, entities decoded, white space folded), cut to length.</summary>
        public static string HtmlTextCut(string html, int length)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            string text = System.Text.RegularExpressions.Regex.Replace(html, "<[^>]*>", " ");
            text = System.Web.HttpUtility.HtmlDecode(text);
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " ").Trim();
            return Cut(text, length);
        }
    }
}
