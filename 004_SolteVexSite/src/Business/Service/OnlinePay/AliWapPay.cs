/*
 * Builds the mobile Alipay payment step from two requests to the same gateway. The first sends a
 * direct_trade_create_req XML (order number, amount, subject, notify and return URLs) and reads a
 * request_token from the reply. The second wraps that token in an auth_and_execute_req, and the
 * text Submit.BuildRequest produces for it is returned for the caller to write to the browser.
 * Partner, charset, signing type and seller account are read from Config, and both requests share
 * the gateway, format and version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Com.Alipay;
using SolteVex.Site.Log;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class AliWapPay
    {


        /// <summary>
        /// 生成支付宝支付表单
        /// </summary>
        /// <returns></returns>
        public string CreateAliPayForm(string req_id, string notify_url, string call_back_url, string merchant_url, string out_trade_no, string subject, string total_fee, string partner, string seller_email, string key, string private_key, string public_key, string sign_type)
        {

            string gateway = "http://wappaygw.alipay.com/service/rest.htm?";
            string Format = "xml";
            string V = "2.0";

            // The values are concatenated without escaping, so callers must pass text that is
            // already valid inside XML; the send page HTML-encodes the subject for this reason.
            string req_data = "<direct_trade_create_req>" +
                                "<notify_url>" + notify_url + "</notify_url>" +
                                "<call_back_url>" + call_back_url + "</call_back_url>" +
                                "<seller_account_name>" + Config.Seller_email + "</seller_account_name>" +
                                "<out_trade_no>" + out_trade_no + "</out_trade_no>" +
                                "<subject>" + subject + "</subject>" +
                                "<total_fee>" + total_fee + "</total_fee>" +
                                "<merchant_url>" + merchant_url + "</merchant_url>" +
                        "</direct_trade_create_req>";

            Dictionary<string, string> sParaTemp = new Dictionary<string, string>();
            sParaTemp.Add("partner", Config.Partner);
            // The charset is sent lower-case and sec_id upper-case, and the second request repeats
            // the same normalisation so both are signed alike.
            sParaTemp.Add("_input_charset", Config.Input_charset.ToLower());
            sParaTemp.Add("sec_id", Config.Sign_type.ToUpper());
            sParaTemp.Add("service", "alipay.wap.trade.create.direct");
            sParaTemp.Add("format", Format);
            sParaTemp.Add("v", V);
            sParaTemp.Add("req_id", req_id);
            sParaTemp.Add("req_data", req_data);


            #region 爬坑说明

            //parseresponse 会用urlDecode 解进去。数据会变， 先urlDecode之后，再parse 就ok

            #endregion
            string sHtmlText = Submit.BuildRequest(gateway, sParaTemp);
            // Decoding uses the configured charset so that multibyte text in the reply survives;
            // GetEncoding throws if the configured name is unknown.
            Encoding code = Encoding.GetEncoding(Config.Input_charset);
            sHtmlText = HttpUtility.UrlDecode(sHtmlText, code);
            Dictionary<string, string> dicHtmlText;

            try
            {
                dicHtmlText = Submit.ParseResponse(sHtmlText);
            }
            catch (Exception ex)
            {

                // Only the message is logged, and the bare throw rethrows with the original stack
                // so the calling page sees the failure.
                Log.RuntimeLog.Write.Info("报错了:" + ex.Message);
                throw;
            }
            // If the parsed reply has no request_token, this indexer throws KeyNotFoundException,
            // which is not caught here.
            string request_token = dicHtmlText["request_token"];

            string authAndExecute = "<auth_and_execute_req>" +
                                  "<request_token>" + request_token + "</request_token>" +
                               "</auth_and_execute_req>";

            // Only the first request carries req_id; this one carries just the token inside
            // req_data.
            Dictionary<string, string> sParaTemp1 = new Dictionary<string, string>();
            sParaTemp1.Add("partner", Config.Partner);
            sParaTemp1.Add("_input_charset", Config.Input_charset.ToLower());
            sParaTemp1.Add("sec_id", Config.Sign_type.ToUpper());
            sParaTemp1.Add("service", "alipay.wap.auth.authAndExecute");
            sParaTemp1.Add("format", Format);
            sParaTemp1.Add("v", V);
            sParaTemp1.Add("req_data", authAndExecute);


            // Unlike the first call, this one also passes a method and a label, and its result is
            // returned as is.
            string BuildRequestString = Submit.BuildRequest(gateway, sParaTemp1, "get", "确认"); ;

            return BuildRequestString;
        }

    }
}
