// Stand-in for Shove._String (outside library, not served): string helpers.
namespace Shove
{
    public class _String
    {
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
    }
}
