/*
 * Builds request signatures in three steps called in order. FilterPara drops the sign fields and
 * empty values, CreateLinkString joins the remaining pairs as key=value, and BuildMysign appends
 * the key, hashes the bytes and returns lowercase hex.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace EimsNet
{
    /// <summary>
    /// 请求参数的签名：去掉空值与签名参数，按“参数=参数值”用“&amp;”拼接，再与密钥一起做 MD5。
    /// </summary>
    public class PayCore
    {
        /// <summary>
        /// 除去空值和签名参数（sign、sign_type）
        /// </summary>
        public static Dictionary<string, string> FilterPara(SortedDictionary<string, string> dicArrayPre)
        {
            Dictionary<string, string> dicArray = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> temp in dicArrayPre)
            {
                // The key check goes through ToLower, so "Sign" and "SIGN_TYPE" are dropped as
                // well. Null or empty values are dropped whatever the key.
                if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type" && !string.IsNullOrEmpty(temp.Value))
                {
                    dicArray.Add(temp.Key, temp.Value);
                }
            }
            return dicArray;
        }

        /// <summary>
        /// 按“参数=参数值”的模式用“&amp;”拼接
        /// </summary>
        public static string CreateLinkString(Dictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                // Values are not escaped. With a=1 and b=2 the builder holds "a=1&b=2&", and the
                // trailing ampersand is then removed; an empty dictionary gives an empty string.
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }
            if (prestr.Length > 0) prestr.Remove(prestr.Length - 1, 1);
            return prestr.ToString();
        }

        /// <summary>
        /// 签名结果：拼接串加密钥的摘要（sign_type 为 MD5），小写十六进制
        /// </summary>
        public static string BuildMysign(Dictionary<string, string> dicArray, string key, string sign_type, string _input_charset)
        {
            // The key is appended with no separator, so "a=1&b=2" with key K hashes the text
            // "a=1&b=2K".
            string prestr = CreateLinkString(dicArray) + key;
            byte[] data = Encoding.GetEncoding(_input_charset).GetBytes(prestr);
            byte[] hash;
            // Only "SHA1", in any letter case, selects SHA-1; every other sign_type, including
            // "MD5", uses MD5. The result has two hex digits per byte: 32 for MD5 and 40 for
            // SHA-1.
            using (HashAlgorithm h = sign_type.ToUpper() == "SHA1" ? (HashAlgorithm)SHA1.Create() : MD5.Create())
            {
                hash = h.ComputeHash(data);
            }
            StringBuilder sb = new StringBuilder(32);
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
