/*
 * Creates and checks MD5 signatures for online-payment parameter strings. Sign appends the key to
 * the prepared parameter string, hashes its bytes in the named charset and returns the digest as
 * lowercase hex. Verify computes that signature again and compares it with the received one
 * through FixedTimeEquals.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 的摘要简短描述
/// </summary>
namespace SolteVex.Site.Business.Service.OnlinePay
{
    public sealed class AlipayMD5
    {
        public AlipayMD5()
        {
        }

        /// <summary>
        /// 签名字符串
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>签名结果</returns>
        public static string Sign(string prestr, string key, string _input_charset)
        {
            StringBuilder sb = new StringBuilder(32);

            prestr = prestr + key;

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(prestr));
            for (int i = 0; i < t.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so 0x0A gives "0a". The 16-byte
                // digest therefore yields a 32-character string, which matches the builder's
                // capacity.
                sb.Append(t[i].ToString("x").PadLeft(2, '0'));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 验证签名
        /// </summary>
        /// <param name="prestr">需要签名的字符串</param>
        /// <param name="sign">签名结果</param>
        /// <param name="key">密钥</param>
        /// <param name="_input_charset">编码格式</param>
        /// <returns>验证结果</returns>
        public static bool Verify(string prestr, string sign, string key, string _input_charset)
        {
            string mysign = Sign(prestr, key, _input_charset);
            if (FixedTimeEquals(mysign, sign))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private static bool FixedTimeEquals(string a, string b)
        {
            if (a == null || b == null)
            {
                // If either side is null, only two nulls count as equal.
                return a == b;
            }

            // A length mismatch starts diff at a nonzero value, so a string that is only a prefix
            // of the other still fails. The loop then ORs in every character difference over the
            // shorter length and never returns early.
            int diff = a.Length ^ b.Length;
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                diff |= a[i] ^ b[i];
            }

            return diff == 0;
        }
    }
}
