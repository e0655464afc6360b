// Stand-in for Shove._Convert.Chinese (outside library, not served): the first pinyin letter of
// each Chinese character (GB2312 level-1 characters, by their code ranges); other characters stay.
using System.Text;

namespace Shove
{
    public partial class _Convert
    {
        public class Chinese
        {
            private static readonly int[] Starts = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
            private const string Letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

            public static string ToPinYinFirstCharacter(string str)
            {
                if (string.IsNullOrEmpty(str))
                {
                    return string.Empty;
                }

                Encoding gb2312 = Encoding.GetEncoding(936);
                StringBuilder sb = new StringBuilder();
                foreach (char c in str)
                {
                    if (c < 128)
                    {
                        sb.Append(c);
                        continue;
                    }
                    byte[] bytes = gb2312.GetBytes(c.ToString());
                    char letter = c;
                    if (bytes.Length == 2)
                    {
                        int code = bytes[0] * 256 + bytes[1];
                        for (int i = 0; i < Letters.Length; i++)
                        {
                            if (code >= Starts[i] && code < Starts[i + 1])
                            {
                                letter = Letters[i];
                                break;
                            }
                        }
                    }
                    sb.Append(letter);
                }
                return sb.ToString();
            }
        }
    }
}
