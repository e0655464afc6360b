// Stand-in for Shove._Security.Ses (outside library, not served): the session cipher of the
// message channel. AES-256-CBC with PKCS7 padding, keyed by the SHA-256 of the session key text
// (in the given charset); each result is a fresh random 16-byte IV followed by the cipher text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Shove._Security
{
    public class Ses
    {
        private readonly byte[] key;

        public Ses(string key, string charset)
        {
            using (SHA256 sha = SHA256.Create())
            {
                this.key = sha.ComputeHash(Encoding.GetEncoding(charset).GetBytes(key ?? ""));
            }
        }

        /// <summary>Length of Encrypt's result for this input: IV plus the padded blocks.</summary>
        public int GetEncryptResultLength(byte[] input)
        {
            if (input == null)
            {
                return 0;
            }
            return 16 + (input.Length / 16 + 1) * 16;
        }

        /// <summary>Encrypts input into output (at least GetEncryptResultLength bytes); returns the length written.</summary>
        public int Encrypt(byte[] input, byte[] output)
        {
            using (Aes aes = Create())
            {
                aes.GenerateIV();
                using (ICryptoTransform t = aes.CreateEncryptor())
                {
                    byte[] cipher = t.TransformFinalBlock(input, 0, input.Length);
                    Array.Copy(aes.IV, 0, output, 0, 16);
                    Array.Copy(cipher, 0, output, 16, cipher.Length);
                    return 16 + cipher.Length;
                }
            }
        }

        /// <summary>Decrypts the first inputLength bytes of input into output; outputLength gets the plain length.</summary>
        public void Decrypt(byte[] input, int inputLength, byte[] output, ref int outputLength)
        {
            if (inputLength < 32 || (inputLength - 16) % 16 != 0)
            {
                throw new CryptographicException("Ses: the cipher text has a wrong length.");
            }
            using (Aes aes = Create())
            {
                byte[] iv = new byte[16];
                Array.Copy(input, 0, iv, 0, 16);
                aes.IV = iv;
                using (ICryptoTransform t = aes.CreateDecryptor())
                {
                    byte[] plain = t.TransformFinalBlock(input, 16, inputLength - 16);
                    Array.Copy(plain, 0, output, 0, plain.Length);
                    outputLength = plain.Length;
                }
            }
        }

        private Aes Create()
        {
            Aes aes = Aes.Create();
            aes.Key = key;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
