/*
 * Checks that PaySubmit.BuildRequestPara signs a request with MD5 over its parameters followed by
 * PayConfig.Key. Md5 computes the expected lowercase hex digest for comparison.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using EimsNet;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    public class PaySubmitTests
    {
        private static string Md5(string s)
        {
            StringBuilder sb = new StringBuilder();
            // Two lowercase hex digits per byte, so the 16-byte hash gives 32 characters.
            foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        [Fact]
        public void RequestIsSignedOverItsNonEmptyParametersInKeyOrder()
        {
            SortedDictionary<string, string> para = new SortedDictionary<string, string>();
            para.Add("user_id", "10001");
            para.Add("action", "803");
            para.Add("explain", "");
            para.Add("sign", "forged");
            para.Add("timestamp", "20260101120000");

            Dictionary<string, string> signed = PaySubmit.BuildRequestPara(para);

            // the empty value and the caller's own sign are not signed; sign is added after signing
            Assert.False(signed.ContainsKey("explain"));
            // Keys in sorted order, leaving out explain and sign:
            // action=803&timestamp=20260101120000&user_id=10001, with the key appended after it
            // without a separator.
            Assert.Equal(Md5("action=803&timestamp=20260101120000&user_id=10001" + PayConfig.Key), signed["sign"]);
        }

        [Fact]
        public void MissingTimestampIsAddedAndSigned()
        {
            SortedDictionary<string, string> para = new SortedDictionary<string, string>();
            para.Add("action", "801");

            Dictionary<string, string> signed = PaySubmit.BuildRequestPara(para);

            // A timestamp of exactly 14 digits must be added, and it is part of the signed string.
            Assert.Matches("^[0-9]{14}$", signed["timestamp"]);
            Assert.Equal(Md5("action=801&timestamp=" + signed["timestamp"] + PayConfig.Key), signed["sign"]);
        }
    }
}
