/*
 * Starts an online payment for a logged-in user and sends the browser to the payment gateway.
 * Page_Load checks the login and a site on/off option. It then builds a subject and description
 * from an order, an exchange order or an account top-up, depending on OrderType. Next it adds the
 * configured service charge, creates a pay record to get the merchant trade number, and packs
 * every gateway field into a sorted dictionary. Tenpay.GetPayUrl signs that dictionary and turns
 * it into the redirect URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using Shove;
using Shove._Web;
using Shove._Security;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Service.OnlinePay;
using SolteVex.Site.Service;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 功能：即时到帐交易接口接入页
    /// </summary>
    public partial class OnlinePay_Tenpay_Send : System.Web.UI.Page
    {
        /// <summary>
        /// Used once per request to sign the parameters and build the gateway URL.
        /// </summary>
        private Tenpay tenpay = new Tenpay();

        /// <summary>
        /// Partner id and MD5 signing key; both stay empty until they are read from site options on
        /// the first, non-postback load.
        /// </summary>
        private string bargainor_id = string.Empty;
        private string key = string.Empty;
        //付款方如果选择的是网银直付，则访问该地址
        private string paygateurl = "https://gw.tenpay.com/gateway/pay.htm";
        //交易完成后跳转的URL
        private string return_url = string.Empty;
        //接收财付通返回结果的URL
        private string notify_url = string.Empty;
        private string fee_type = "1";

        //商品名称
        private string desc = string.Empty;
        //买方财付通账号
        private string purchaser_id = string.Empty;
        //用户的公网ip，不是nat地址,Request.UserHostAddress"
        private string spbill_create_ip = string.Empty;
        //商家订单号
        private string out_trade_no = string.Empty;
        //银行类型，财付通支付填 DEFAULT
        private string bankPay = "0";
        private string subject = string.Empty;
        private string orderTime = string.Empty;
        private string custom = string.Empty;
        /// <summary>
        /// Amount sent as total_fee, in hundredths of the money value, after the service charge is
        /// added.
        /// </summary>
        private long total_fee;

        /// <summary>
        /// Starts as the requested PayMoney (0 when missing or unparsable) and has the service
        /// charge added to it in place before the pay record is created.
        /// </summary>
        private double money;

        protected void Page_Load(object sender, EventArgs e)
        {
            User user ;
            
            user = User.Current();
            string erMsg = string.Empty;

            // Anonymous visitors go to the login page; the user ID is needed to own the pay
            // record.
            if (user == null || !user.IsLogin)
            {
                Response.Redirect("Login.aspx",true);
                return;
            }
            long loginUserId = user.ID;
            // A boolean site option switches online payment on or off; when it is false the page
            // ends with an empty response.
            if (!SolteVex.Site.Service.Option.GetBoolean(10005))
            {
                return ;
            }
            money = Shove._Convert.StrToDouble(Shove._Web.Utility.GetRequest("PayMoney"), 0);
            bankPay= Shove._Web.Utility.GetRequest("bankPay");

            int orderType = Shove._Convert.StrToInt(Shove._Web.Utility.GetRequest("OrderType"), -1);
            long orderId = Shove._Convert.StrToLong(Shove._Web.Utility.GetRequest("OrderId"), -1);
            string currUrl = Shove._Web.Utility.GetRequest("ResultURL");
            //--将Url编码，以便与参数分离
            currUrl = SitePublicFunction.MergeUrlParas(currUrl, false, new string[]{"OrderId"},new string[]{orderId.ToString()});

            //将地址参数加密（解密方法：DecryptSES(string xEncode, SitePublicFunction.PublicKey)）
            string strParams = Shove._Security.Encrypt.EncryptSES(currUrl, SitePublicFunction.PublicKey);

            // The order lookup, pay record and redirect run only on the initial request; a
            // postback does nothing after the checks above.
            if (!IsPostBack)
            {
                // OrderType 1 is a regular order, 2 an exchange order and 3 an account top-up. Any
                // other value leaves desc empty, so the parameter check below stops the payment.
                if (orderType == 1)
                {
                    Order order = Order.Create(orderId);
                    if (order.ID < 1)
                    {
                        SitePublicFunction.SysError(new Exception("无效的订单"));
                        return;
                    }
                    desc = "订单编号:" + order.OrderNo + ", 商品名称:" + order.ProductNames;
                    subject = "商品名称:" + order.ProductNames;
                    // Only order type 1 sets orderTime. For the other types time_start stays
                    // empty, and GetSign leaves it out of the signature.
                    orderTime = order.DateTime.ToString("yyyyMMddHHmmss");
                }
                else if (orderType == 2)
                {
                    SiteFrontBaseLogic.ExchangeOrder excOrderLogic = new SiteFrontBaseLogic.ExchangeOrder();
                    System.Data.DataRow rowExcOrder = excOrderLogic.GetExchangeOrderByLineId(orderId, out erMsg);
                    if (rowExcOrder == null)
                    {
                        return;
                    }
                    subject = HttpUtility.HtmlEncode("换货单编号:" + rowExcOrder["ExchangeNo"].ToString());
                    desc = HttpUtility.HtmlEncode("换货单编号:" + rowExcOrder["ExchangeNo"].ToString());
                }
                else if (orderType == 3)
                {
                    subject = HttpUtility.HtmlEncode("会员账户充值");
                    desc = HttpUtility.HtmlEncode("会员账户充值");
                }

                bargainor_id = SolteVex.Site.Service.Option.GetString(10007);
                key = SolteVex.Site.Service.Option.GetString(10008);
                // A bankPay of "0" becomes "DEFAULT"; any other bank code is passed on unchanged.
                bankPay = bankPay == "0" ? "DEFAULT" : bankPay;

                // The option holds a percentage. For example, "2" gives 0.02; a PayMoney of 100
                // then gives sCharge 2.00 and money 102.
                double serviceCharge = Shove._Convert.StrToDouble(SolteVex.Site.Service.Option.GetString(10009), 0) / 100;
                double sCharge = Math.Round(money * serviceCharge,2);
                money = money + sCharge;
                long PayId = -1;
                // Records the pending payment (amount with charge, the charge itself and the order
                // type) and returns its ID; if this fails the page stops with no output.
                if (!UserPayDetail.GetNewPayNumber(loginUserId, orderId, "Tenpay", money, sCharge, orderType, out PayId, out erMsg))
                {
                    return;
                }

                //商家订单号
                out_trade_no = PayId.ToString().PadLeft(14,'0');

                //商品价格（包含运费），以分为单位
                double money1 = money*100;
                // The value is rounded rather than truncated, because money * 100 can come out as
                // 10199.999… for 102.00; rounding gives 10200.
                total_fee = (long)Math.Round(money1, MidpointRounding.AwayFromZero);

                // PayId and user ID are joined as "PayId,userId", encrypted with the site key and
                // URL-encoded, then attached to both callback URLs.
                custom = Shove._Security.Encrypt.EncryptSES(PayId + "," + loginUserId, SitePublicFunction.m_Key);
                custom = HttpUtility.UrlEncode(custom);

                // The return URL also carries the encrypted result URL (with OrderId merged in),
                // encoded again so that it survives as one query value.
                return_url = Utility.GetUrl() + @"/OnlinePay1/Tenpay/Receive.aspx?custom=" + custom + "&params=" + HttpUtility.UrlEncode(strParams);
                notify_url = Utility.GetUrl() + @"/OnlinePay1/Tenpay/Notify.aspx?custom=" + custom;

                //用户的公网ip，不是nat地址,Request.UserHostAddress"
                spbill_create_ip = Request.UserHostAddress;

                // Catches a missing bank code, an unknown order type (empty desc), an unset
                // partner option, and any other missing required field before anything is sent.
                if (string.IsNullOrEmpty(bankPay) || string.IsNullOrEmpty(desc) || string.IsNullOrEmpty(bargainor_id) || string.IsNullOrEmpty(out_trade_no) || string.IsNullOrEmpty(return_url) || string.IsNullOrEmpty(notify_url))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"参数不齐全，无法充值！\"); window.close();</script>");
                    return;
                }

                // A SortedDictionary gives GetSign and GetPayUrl the same key order.
                // transport_desc is empty, so it appears in the URL but GetSign leaves it out of
                // the signature.
                SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();
                sParaTemp.Add("partner", bargainor_id);
                sParaTemp.Add("out_trade_no", out_trade_no);
                sParaTemp.Add("total_fee", total_fee.ToString());
                sParaTemp.Add("return_url", return_url);
                sParaTemp.Add("notify_url", notify_url);
                sParaTemp.Add("body", desc);
                sParaTemp.Add("bank_type", bankPay);
                sParaTemp.Add("fee_type", fee_type);
                sParaTemp.Add("subject", subject);
                sParaTemp.Add("spbill_create_ip", spbill_create_ip);
                sParaTemp.Add("sign_type", "MD5");
                sParaTemp.Add("service_version", "1.0");
                sParaTemp.Add("input_charset", "utf-8");
                sParaTemp.Add("sign_key_index", "1");
                sParaTemp.Add("time_start", orderTime);
                sParaTemp.Add("transport_fee", "0");
                sParaTemp.Add("trade_mode", "1");
                sParaTemp.Add("transport_desc", "");
                sParaTemp.Add("trans_type", "1");

                string sHtmlText = tenpay.GetPayUrl(paygateurl, sParaTemp, key, "utf-8");
                if (string.IsNullOrEmpty(sHtmlText))
                {
                    Response.Write("<script type=\"text/javascript\">alert(\"" + sHtmlText + "\"); window.close();</script>");
                    return;
                }

                // The signed URL is sent as a redirect, so the browser goes straight to the
                // gateway.
                Response.Redirect(sHtmlText);
            }
        }
    }
}
