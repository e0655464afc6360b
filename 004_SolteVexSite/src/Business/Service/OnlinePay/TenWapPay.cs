/*
 * Gets a gateway payment address for a mobile payment in two steps. First it builds a signed init
 * request with RequestHandler from the order values and sends it with TenpayHttpClient, using a
 * timeout of 5. Then it reads token_id from the reply with ClientResponseHandler and returns the
 * gateway page address that carries that token. On any failure it returns an empty string and
 * explains why in Msg.
 */
using System;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    using System;
    using System.Web;
    using System.Security.Cryptography;
    using SolteVex.Site.Business.Service.OnlinePay.WapTenpay;

    public class TenWapPay
    {
        /// <summary>
        /// TenWapPay
        /// </summary>
        ///  <param name="sp_billno">商户网站唯一订单号</param>
        ///  <param name="desc">订单描述</param>
        ///   <param name="total_fee">总金额</param>
        ///    <param name="callback_url">返回URL</param>
        ///     <param name="notify_url">通知URL</param>
        ///      <param name="bargainor_id">商家编号</param>
        ///       <param name="key">财付通交易密钥</param>
        /// <returns>返回支付URL</returns>
        public string CreateTenWapUrl(string sp_billno, string desc, string total_fee, string callback_url, string notify_url, string bargainor_id, string key, string orderTime, out string Msg)
        {

            RequestHandler reqHandler = new RequestHandler(System.Web.HttpContext.Current);

            WapTenpay.TenpayHttpClient httpClient = new WapTenpay.TenpayHttpClient();

            WapTenpay.ClientResponseHandler resHandler = new WapTenpay.ClientResponseHandler();

            // Without a merchant order number, one is built from the time of day (HHmmss) plus 4
            // random characters. OnlinePay_TenWapPay_Send always passes a non-empty one.
            if (string.IsNullOrEmpty(sp_billno))
                sp_billno = System.DateTime.Now.ToString("HHmmss") + TenpayUtil.BuildRandomStr(4);//系统时间HHmmss + 4位随机数

            //init
            reqHandler.init();
            //set private key
            reqHandler.setKey(key);
            //set remote url
            reqHandler.setGateUrl("https://wap.tenpay.com/cgi-bin/wappayv2.0/wappay_init.cgi");

            //set request params
            reqHandler.setParameter("ver", "2.0");
            reqHandler.setParameter("charset", "1");
            reqHandler.setParameter("bank_type", "0");
            reqHandler.setParameter("desc", desc);
            reqHandler.setParameter("bargainor_id", bargainor_id);
            reqHandler.setParameter("sp_billno",sp_billno);
            // total_fee is passed through as the caller's string, in hundredths of the currency
            // unit.
            reqHandler.setParameter("total_fee", total_fee);
            reqHandler.setParameter("fee_type", "1");
            reqHandler.setParameter("notify_url", notify_url);
            reqHandler.setParameter("callback_url", callback_url);
            reqHandler.setParameter("attach", "attach");
            reqHandler.setParameter("time_start", orderTime);

            //get token_id by http
            string requestUrl = reqHandler.getRequestURL();

            httpClient.setReqContent(requestUrl);
            httpClient.setTimeOut(5);

            string tokenId = "";

            string URL = "";

            // When call() fails, the HTTP client's error text and response code go into Msg and an
            // empty string is returned.
            if (httpClient.call())
            {


                tokenId = httpClient.getResContent();
                resHandler.setContent(tokenId);


                // An empty token_id means the gateway refused the init request. Its err_info text
                // is then reported in Msg.
                string token_id = resHandler.getParameter("token_id");

                if (token_id != "")
                {
                    // The token is URL-encoded with the current request's content encoding before
                    // being appended to the gateway page address.
                    URL = "https://wap.tenpay.com/cgi-bin/wappayv2.0/wappay_gate.cgi?token_id="
     + TenpayUtil.UrlEncode(token_id, HttpContext.Current.Request.ContentEncoding.BodyName);


                    Msg = "URL创建成功！";
                    return URL;
                }
                else
                {
                    Msg = "支付初始化错误:" + resHandler.getParameter("err_info");
                }
            }
            else
            {
                Msg = "call err:" + httpClient.getErrInfo()
                         + "<br>" + httpClient.getResponseCode()
                         + "<br>";
            }
            // Reached on every failure path. The empty string is the value that callers test for.
            return "";
        }
    }
}
