/*
 * Checks a payment notification by recomputing its signature and comparing it with the one
 * received. Verify passes the parameters, held sorted by key in a SortedDictionary, to
 * GetResponseMysign. That method drops entries through PayCore.FilterPara and signs the rest with
 * PayCore.BuildMysign, using the key, sign type and charset from PayConfig. Verify returns true
 * only when the received sign equals that result.
 */
using System.Collections.Generic;
using System.Web;
using System.Security.Cryptography;


namespace EimsNet
{
    public class PayNotify
    {
        public PayNotify()
        {
        }

        /** 
        *针对notify_url验证消息是否是支付宝发出的合法消息
        * @return 验证结果
        */
        public static bool Verify(SortedDictionary<string, string> inputPara, string sign)
        {
            //生成签名结果
            string sResult = GetResponseMysign(inputPara);
            string responseTxt = "true";

            //验证
            if (responseTxt == "true" && sign == sResult)
            {
                // Reached only when sign equals the recomputed signature exactly, compared
                // ordinally and with case, so a sign differing only in letter case fails.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取待签名字符串
        /// </summary>
        /// <param name="inputPara">通知返回参数数组</param>
        /// <returns>待签名字符串</returns>
        private string GetPreSignStr(SortedDictionary<string, string> inputPara)
        {
            // Builds the same filtered parameter set as GetResponseMysign, but returns the joined
            // string from PayCore.CreateLinkString instead of a signature.
            Dictionary<string, string> sPara = new Dictionary<string, string>();

            //除去待签名参数数组中的空值和签名参数
            sPara = PayCore.FilterPara(inputPara);

            //生成签名结果
            string preSignStr = PayCore.CreateLinkString(sPara);

            return preSignStr;
        }

        /// <summary>
        /// 获取返回时的签名验证结果
        /// </summary>
        /// <param name="inputPara">通知返回参数数组</param>
        /// <returns>签名验证结果</returns>
        private static string GetResponseMysign(SortedDictionary<string, string> inputPara)
        {
            Dictionary<string, string> sPara = new Dictionary<string, string>();

            //除去待签名参数数组中的空值和签名参数
            sPara = PayCore.FilterPara(inputPara);

            //生成签名结果
            string mysign = PayCore.BuildMysign(sPara, PayConfig.Key, PayConfig.Sign_type, PayConfig.Input_charset);

            return mysign;
        }
        
    }

}
