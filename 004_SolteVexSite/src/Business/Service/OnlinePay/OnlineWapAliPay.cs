/*
 * Collects gateway callback parameters from the current request into dictionaries for signature
 * checking. It also supplies the fixed list of payment channel codes with their display names.
 */
using SolteVex.Site.Service;
using System;
using System.Collections.Generic;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    /// <summary>
    /// 支付宝网站支付处理页面
    /// </summary>
    public class OnlineWapAliPay
    {
        /// <summary>
        /// 获取GET请求参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetRequestGet()
        {
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();

            // 获得所有GET参数
            System.Collections.Specialized.NameValueCollection coll;
            coll = System.Web.HttpContext.Current.Request.QueryString;

            // 获得GET请求值的键集并转换为String类型
            String[] requestItem = coll.AllKeys;
            // A parameter named params, in any letter case, is left out. AllKeys lists each name
            // once, so Add meets no duplicates, and a repeated name arrives as one comma-joined
            // value.
            for (i = 0; i < requestItem.Length; i++)
            {
                // A key with no name, from a value given without "name=", comes back as null, so
                // ToLower would throw here.
                if (requestItem[i].ToLower() != "params")
                {
                    // Decoding turns "+" into a space, so spaces are put back as "+" to keep
                    // values such as base64 signatures intact.
                    sArray.Add(requestItem[i], System.Web.HttpContext.Current.Server.UrlDecode(System.Web.HttpContext.Current.Request.QueryString[requestItem[i]]).Replace(" ", "+"));
                }
            }
            return sArray;
        }
        /// <summary>
        /// 获取POST请求参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetRequestPost()
        {
            // Same shape as GetRequestGet, but over the form collection and with no key skipped.
            int i = 0;
            Dictionary<string, string> sArray = new Dictionary<string, string>();

            // 获得所有POST参数
            System.Collections.Specialized.NameValueCollection coll;
            coll = System.Web.HttpContext.Current.Request.Form;

            // 获得POST请求值的键集并转换为String类型
            String[] requestItem = coll.AllKeys;
            for (i = 0; i < requestItem.Length; i++)
            {
                // Form values are taken as ASP.NET decoded them, with no "+" restoring as in the
                // GET version.
                sArray.Add(requestItem[i], System.Web.HttpContext.Current.Request.Form[requestItem[i]]);
            }
            return sArray;
        }
        /// <summary>
        /// 获取网银编码和名称
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> BankCodeAndName()
        {
            // A new dictionary is built on every call, so callers may change it freely. The codes
            // are the keys, and Add would throw if one were listed twice.
            Dictionary<String, String> prodect = new Dictionary<String, String>();
            prodect.Add("ALIPAY", "支付宝");
            prodect.Add("ICBCB2C", "中国工商银行");
            prodect.Add("GDB", "广东发展银行");
            prodect.Add("CEBBANK", "中国光大银行");
            prodect.Add("CCB", "中国建设银行");
            prodect.Add("COMM", "中国交通银行");
            prodect.Add("ABC", "中国农业银行");
            prodect.Add("SPDB", "上海浦发银行");
            prodect.Add("SDB", "深圳发展银行");
            prodect.Add("CIB", "兴业银行");
            prodect.Add("HZCBB2C", "杭州银行");

            prodect.Add("BOCB2C", "中国银行");
            prodect.Add("CMB", "中国招商银行");
            prodect.Add("CITIC", "中信银行");
            prodect.Add("BJRCB", "北京农村商业银行");
            prodect.Add("BJBANK", "北京银行");
            prodect.Add("CMBC", "中国民生银行");
            prodect.Add("SPABANK", "平安银行");
            prodect.Add("POSTGC", "中国邮政储蓄银行");
            prodect.Add("NBBANK", "宁波银行");
            prodect.Add("SHBANK", "上海银行");

            return prodect;
        }
    }
}
