/*
 * Tests the signing helpers directly, without a database: AlipayMD5.Sign and Verify, the two
 * Alipay URL builders, UPOP.GetSign, the ICBC request data and TenWapPay.CreateTenWapUrl. The ICBC
 * and Tenpay tests need HttpContext.Current, so they install a SimpleWorkerRequest context and
 * restore the previous one in finally, so that no later test sees it. The temporary files used as
 * ICBC certificate and key paths are deleted in the same finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using SolteVex.Site.Business.Service.OnlinePay;
using Xunit;

namespace SolteVex.Tests.Pay
{
    /// <summary>
    /// The site's own signing rules that the notify pages rest on (Alipay MD5, UnionPay MD5), and
    /// the WAP Tenpay start against the billing stand-in, which answers that nothing is paid.
    /// </summary>
    public class SignatureTests
    {
        /// <summary>
        /// The notify is already in the key=value&amp;... form with keys in alphabetical order, and
        /// Sign and Verify take it as text.
        /// </summary>
        private const string AlipayNotify = "buyer_email=b@example.com&notify_id=n1&out_trade_no=5&total_fee=100.00&trade_no=2020&trade_status=TRADE_SUCCESS";

        [Fact]
        public void AlipayNotifyIsVerifiedOnlyWithItsOwnTextAndKey()
        {
            string sign = AlipayMD5.Sign(AlipayNotify, "md5key", "utf-8");

            // An MD5 digest written in hex is 32 characters long.
            Assert.Equal(32, sign.Length);
            Assert.True(AlipayMD5.Verify(AlipayNotify, sign, "md5key", "utf-8"));
            // Changing one amount, using another key or giving no sign each makes Verify false. A
            // null sign returns false rather than throwing.
            Assert.False(AlipayMD5.Verify(AlipayNotify.Replace("total_fee=100.00", "total_fee=1000.00"), sign, "md5key", "utf-8"));
            Assert.False(AlipayMD5.Verify(AlipayNotify, sign, "otherkey", "utf-8"));
            Assert.False(AlipayMD5.Verify(AlipayNotify, null, "md5key", "utf-8"));
        }

        [Fact]
        public void AlipayPayUrlCarriesAReturnAddressWithItsQueryStringWhole()
        {
            const string returnUrl = "http://127.0.0.1/OnlinePay1/Alipay/Receive.aspx?OrderID=5";
            string url = new Alipay().CreatUrl("https://mapi.alipay.com/gateway.do?", "create_direct_pay_by_user", "2088", "MD5", "5", "order 5", "order 5", "1", "100.00",
                "http://127.0.0.1/product.aspx?id=3", "seller@example.com", "md5key", returnUrl, "utf-8", "http://127.0.0.1/OnlinePay1/Alipay/Notify.aspx", "", "");

            // Everything after the first ? is parsed as the query. ParseQueryString decodes
            // values, so the return address comes back whole, with its own ? and =, only if it was
            // encoded as one value.
            var query = HttpUtility.ParseQueryString(url.Substring(url.IndexOf('?') + 1));
            Assert.Equal(returnUrl, query["return_url"]);
            Assert.Equal("http://127.0.0.1/product.aspx?id=3", query["show_url"]);
        }

        [Fact]
        public void UnionPaySignCoversTheFieldsButNotSignatureOrCustom()
        {
            UPOP upop = new UPOP();
            Dictionary<string, string> notify = new Dictionary<string, string>
            {
                { "orderNumber", "5" }, { "orderAmount", "10000" }, { "respCode", "00" }, { "merId", "777290058110097" }
            };
            // The sign covers the fields and the key. The extras added below must not change it.
            string sign = upop.GetSign(notify, "upopkey", "utf-8");

            Dictionary<string, string> withExtras = new Dictionary<string, string>(notify);
            withExtras["signature"] = sign;
            withExtras["signMethod"] = "MD5";
            withExtras["custom"] = "5,7";
            // signature, signMethod and custom are left out of the signed text, so adding them
            // gives the same sign.
            Assert.Equal(sign, upop.GetSign(withExtras, "upopkey", "utf-8"));

            Dictionary<string, string> tampered = new Dictionary<string, string>(notify);
            tampered["orderAmount"] = "1";
            // Changing an amount or the key changes the sign.
            Assert.NotEqual(sign, upop.GetSign(tampered, "upopkey", "utf-8"));
            Assert.NotEqual(sign, upop.GetSign(notify, "otherkey", "utf-8"));
        }

        [Fact]
        public void AlipayPayUrlCarriesAValueWithAnEqualsSignAsSigned()
        {
            string returnUrl = "http://127.0.0.1/OnlinePay/Alipay/Receive.aspx?OrderID=5";
            // This builder takes the extra fields as name, value pairs after the fixed arguments.
            string url = new SolteVex.Site.Business.OnlinePayLogic.PayLogic.Alipay().Createurl("https://www.alipay.com/cooperate/gateway.do?", "create_direct_pay_by_user", "2088", "md5key", "MD5", "utf-8",
                "return_url", returnUrl, "total_fee", "100.00");

            // The value contains = and ?, so it must appear URL-encoded and be followed by &, that
            // is, as one whole parameter.
            Assert.Contains("return_url=" + HttpUtility.UrlEncode(returnUrl) + "&", url);
        }

        [Fact]
        public void IcbcPayRequestKeepsAGoodsNameWithAnAmpersand()
        {
            // GetTempFileName creates empty files, and the asserts do not depend on their
            // contents.
            string cert = Path.GetTempFileName();
            string key = Path.GetTempFileName();
            HttpContext old = HttpContext.Current;
            // A minimal request context rooted in the temporary folder.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "send.aspx", "", new StringWriter()));
            try
            {
                SolteVex.Site.Business.ICBCOnlinePayLogic.ICBC icbc = new SolteVex.Site.Business.ICBCOnlinePayLogic.ICBC().GetTransData("5", "10000", "Tom & Jerry", "1", "0", "13800000000", "Road 1",
                    "http://127.0.0.1/OnlinePay/ICBC/Receive.aspx", "5", new System.DateTime(2020, 1, 1), "1001", "777290058110097", cert, cert, key, "k");
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // TranData is Base64 of XML in the platform default encoding, so it is decoded the
                // same way here.
                doc.LoadXml(System.Text.Encoding.Default.GetString(System.Convert.FromBase64String(icbc.TranData)));

                // The & must be escaped in the XML, or LoadXml would reject the document.
                // InnerText turns it back into a plain &.
                Assert.Equal("Tom & Jerry", doc.SelectSingleNode("//goodsName").InnerText);
            }
            finally
            {
                HttpContext.Current = old;
                File.Delete(cert);
                File.Delete(key);
            }
        }

        [Fact]
        public void TenpayWapStartGivesNoPayUrlWhenTheGatewayAnswersNothing()
        {
            HttpContext old = HttpContext.Current;
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", Path.GetTempPath(), "send.aspx", "", new StringWriter()));
            try
            {
                string msg;
                // The gateway call gets no usable answer here, so the method returns an empty URL
                // and puts a message starting with call err: into msg.
                string url = new TenWapPay().CreateTenWapUrl("", "order 5", "10000", "http://127.0.0.1/callback.aspx", "http://127.0.0.1/notify.aspx", "1900000109", "tenpaykey", "20200101000000", out msg);

                Assert.Equal("", url);
                Assert.StartsWith("call err:", msg);
            }
            finally
            {
                HttpContext.Current = old;
            }
        }
    }
}
