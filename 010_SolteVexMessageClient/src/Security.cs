/*
 * Thin static wrappers over Shove._Security.Encrypt that always pass
 * MessageClientFunction.SecurityCharset as the character set. MD5 hashing and SES encryption and
 * decryption therefore encode strings the same way, and each method only forwards its arguments.
 */
namespace SolteVex.MessageClient
{
    /// <summary>
    /// 说明：桌面程序与站点共用的加密方法（SES 加解密、MD5），字符集取 MessageClientFunction.SecurityCharset。
    /// </summary>
    public class Security
    {
        public static string MD5(string input)
        {
            return Shove._Security.Encrypt.MD5(input, MessageClientFunction.SecurityCharset);
        }

        public static string EncryptSES(string input, string key)
        {
            return Shove._Security.Encrypt.EncryptSES(input, key, MessageClientFunction.SecurityCharset);
        }

        public static string DecryptSES(string input, string key)
        {
            return Shove._Security.Encrypt.DecryptSES(input, key, MessageClientFunction.SecurityCharset);
        }
    }
}
