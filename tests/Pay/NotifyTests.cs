/*
 * Sends each payment gateway's notify or return page a request with a bad signature through
 * PageRun. Each test then checks the page's log or output and confirms that PayDatabase.PayStatus
 * still reads 0. Custom builds the custom field that some pages read: the pay id and user id
 * joined by a comma, encrypted with the public key and URL-encoded.
 */
using System.Web;
using SolteVex.Site.Business;
using Xunit;

namespace SolteVex.Tests.Pay
{
    /// <summary>
    /// A gateway's notify with a bad signature is refused by each payment family's own page, and
    /// the pay record stays unpaid.
    /// </summary>
    public class NotifyTests
    {
        public NotifyTests()
        {
            PayDatabase.Create();
        }

        private static string Custom()
        {
            // The pair is encrypted with EncryptSES under SitePublicFunction.PublicKey and
            // URL-encoded, because it travels as a request field.
            return HttpUtility.UrlEncode(Shove._Security.Encrypt.EncryptSES(PayDatabase.PayId + "," + PayDatabase.UserId, SitePublicFunction.PublicKey, "utf-8"));
        }

        [Fact]
        public void TenpayNotifyWithBadSignIsRefused()
        {
            // Every trade field claims success, so only the sign, which matches no key, can make
            // the page refuse.
            PageRun run = PageRun.Run(new SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Tenpay_Notify(),
                "custom=" + Custom() + "&trade_state=0&transaction_id=1900000109201&total_fee=10000&partner=1900000109&notify_id=n1&sign=0123456789ABCDEF0123456789ABCDEF", null);

            Assert.Contains("财付通返回通知签名错误", run.Log);
            Assert.Equal(0, PayDatabase.PayStatus());
        }

        [Fact]
        public void AlipayWapNotifyIsNotVerifiedAndFails()
        {
            // The notify data is XML with the pay id as out_trade_no and a successful trade
            // status, URL-encoded into the notify_data field.
            string notify = "<notify><out_trade_no>" + PayDatabase.PayId + "</out_trade_no><trade_no>2020</trade_no><trade_status>TRADE_SUCCESS</trade_status>"
                + "<seller_email>seller@example.com</seller_email><total_fee>100</total_fee></notify>";
            PageRun run = PageRun.Run(new SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_Alipay_Notify(),
                "", "service=alipay.wap.trade.create.direct&v=1.0&sec_id=MD5&notify_data=" + HttpUtility.UrlEncode(notify) + "&sign=bad");

            // The page writes fail as its whole output and leaves the record unpaid.
            Assert.Equal("fail", run.Output);
            Assert.Equal(0, PayDatabase.PayStatus());
        }

        [Fact]
        public void UnionPayWapNotifyWithBadSignatureIsRefused()
        {
            // respCode 00 claims success, but it comes with a signature that cannot match.
            PageRun run = PageRun.Run(new SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_UPOP_Notify(),
                "custom=" + Custom(), "respCode=00&merId=777290058110097&txnAmt=10000&queryId=201&signature=bad");

            Assert.Contains("银联返回通知签名无效", run.Log);
            Assert.Equal(0, PayDatabase.PayStatus());
        }

        [Fact]
        public void IcbcReturnWithBadSignatureIsRefused()
        {
            // The bank data is XML that declares GBK, turned into bytes with the platform default
            // encoding and then into Base64. Its order id is the pay id.
            string tranData = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(
                "<?xml version=\"1.0\" encoding=\"GBK\"?><B2CRes><bank><tranStat>1</tranStat><orderid>" + PayDatabase.PayId + "</orderid><amount>10000</amount></bank></B2CRes>"));
            PageRun run = PageRun.Run(new SolteVex.Site.Business.OnlinePay_ICBC_Receive(),
                "", "notifyData=" + HttpUtility.UrlEncode(tranData) + "&signMsg=bad");

            Assert.Contains("在线支付:数据验证出错", run.Log);
            // Besides writing the log line, the page's output points to the failure page.
            Assert.Contains("/OnlinePay/Fail.aspx", run.Output);
            Assert.Equal(0, PayDatabase.PayStatus());
        }
    }
}
