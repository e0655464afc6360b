// Stand-in for the ICBC e-bank COM library ICBCEBANKUTILLib (outside billing library, not
// served). init succeeds only when the merchant's certificate and key files exist; a signature
// is a SHA-1 digest of the data; the bank's signature is never verified (verifySignC fails), so
// the pages treat every return as not paid.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ICBCEBANKUTILLib
{
    public class B2CUtilClass
    {
        private string certFile = "";

        public int init(string certFN, string certFNM, string keyFN, string key)
        {
            if (string.IsNullOrEmpty(certFN) || string.IsNullOrEmpty(keyFN) || !File.Exists(certFN) || !File.Exists(keyFN))
            {
                return -1;
            }
            certFile = certFN;
            return 0;
        }

        public string signC(string data, int length)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.Default.GetBytes(data.Substring(0, Math.Min(length, data.Length)))));
            }
        }

        public string getCert(int type)
        {
            return File.Exists(certFile) ? Convert.ToBase64String(File.ReadAllBytes(certFile)) : "";
        }

        public int verifySignC(string data, int dataLength, string sign, int signLength)
        {
            return -1;
        }
    }
}
