// Stand-in for Shove._Security.Encrypt (outside library, not served): hashing and symmetric
// encryption as the callers use them. SES is AES-256 keyed by the SHA-256 of the key, with hex
// text; 3DES is TripleDES keyed by the key's hash, with Base64 text. The text charset names the
// encoding of the plain text. Both ends of every exchange are this code, so only the round trip
// matters.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Shove._Security
{
    public class Encrypt
    {
        public static string MD5(string input)
        {
            return MD5(input, Encoding.UTF8);
        }

        public static string MD5(string input, string charset)
        {
            return MD5(input, Encoding.GetEncoding(charset));
        }

        public static string MD5(string input, Encoding encoding)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                return ToHex(md5.ComputeHash(encoding.GetBytes(input ?? "")));
            }
        }

        public static string EncryptSES(string input, string key, string charset)
        {
            using (SymmetricAlgorithm aes = SesAlgorithm(key))
            using (ICryptoTransform t = aes.CreateEncryptor())
            {
                byte[] data = Encoding.GetEncoding(charset).GetBytes(input ?? "");
                return ToHex(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptSES(string input, string key, string charset)
        {
            // An unset value (an empty option) decrypts to an empty text; callers test for that.
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            using (SymmetricAlgorithm aes = SesAlgorithm(key))
            using (ICryptoTransform t = aes.CreateDecryptor())
            {
                byte[] data = FromHex(input);
                return Encoding.GetEncoding(charset).GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Encrypt3DES(string input, string key, string charset)
        {
            using (SymmetricAlgorithm des = TripleDesAlgorithm(key))
            using (ICryptoTransform t = des.CreateEncryptor())
            {
                byte[] data = Encoding.GetEncoding(charset).GetBytes(input ?? "");
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt3DES(string input, string key, string charset)
        {
            using (SymmetricAlgorithm des = TripleDesAlgorithm(key))
            using (ICryptoTransform t = des.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(input);
                return Encoding.GetEncoding(charset).GetString(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string EncryptSES(string input, string key)
        {
            return EncryptSES(input, key, "utf-8");
        }

        public static string DecryptSES(string input, string key)
        {
            return DecryptSES(input, key, "utf-8");
        }

        // EncryptString/UnEncryptString: 3DES text under the given key, or under the library's own
        // key when none is given (called on an instance). The text is hex, so that it can stand in a
        // URL as it is.
        private const string StringKey = "Shove._Security.Encrypt";

        public string EncryptString(string input)
        {
            return EncryptString(StringKey, input);
        }

        public static string EncryptString(string key, string input)
        {
            return ToHex(Convert.FromBase64String(Encrypt3DES(input, key, "utf-8")));
        }

        public string UnEncryptString(string input)
        {
            return UnEncryptString(StringKey, input);
        }

        public static string UnEncryptString(string key, string input)
        {
            return Decrypt3DES(Convert.ToBase64String(FromHex(input)), key, "utf-8");
        }



        private static SymmetricAlgorithm SesAlgorithm(string key)
        {
            byte[] k = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            Aes aes = Aes.Create();
            aes.Key = k;
            aes.IV = System.Security.Cryptography.MD5.Create().ComputeHash(k);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        private static SymmetricAlgorithm TripleDesAlgorithm(string key)
        {
            byte[] h = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            byte[] k = new byte[24];
            Array.Copy(h, k, 24);
            TripleDES des = TripleDES.Create();
            des.Key = k;
            byte[] iv = new byte[8];
            Array.Copy(h, 24, iv, 0, 8);
            des.IV = iv;
            return des;
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        private static byte[] FromHex(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
