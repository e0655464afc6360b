// Stand-in for the Tenpay WAP payment SDK (outside billing library, not served): helpers for
// random bill numbers and URL encoding in a named charset.
using System;
using System.Text;
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay.WapTenpay
{
    public class TenpayUtil
    {
        private static readonly Random random = new Random();

        public static string BuildRandomStr(int length)
        {
            StringBuilder sb = new StringBuilder();
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append(random.Next(10));
                }
            }
            return sb.ToString();
        }

        public static string UrlEncode(string instr, string charset)
        {
            if (instr == null || instr.Trim() == "")
            {
                return "";
            }
            try
            {
                return HttpUtility.UrlEncode(instr, Encoding.GetEncoding(charset));
            }
            catch
            {
                return HttpUtility.UrlEncode(instr, Encoding.UTF8);
            }
        }

        internal static string MD5(string text, string charset)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.GetEncoding(charset).GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
