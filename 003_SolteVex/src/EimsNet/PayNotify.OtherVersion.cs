/*
 * Checks a payment callback by recomputing a signature from its parameters and comparing it with
 * the sign value that came with them. Verify passes the parameters to GetResponseMysign, which
 * filters them through PayCore.FilterPara and signs the rest with the key, sign type and charset
 * from PayConfig. GetPreSignStr applies the same filtering but returns the joined parameter string
 * instead of a signature.
 */
namespace EimsNet
{
    using System.Collections.Generic;

    public class PayNotify
    {
        public PayNotify()
        {
        }

        /// <summary>
        /// 验证回调参数的正确性
        /// </summary>
        /// <param name="inputPara"></param>
        /// <returns>bool</returns>
        public static bool Verify(SortedDictionary<string, string> inputPara, string sign)
        {
            //检验签名
            string preMySign = GetResponseMysign(inputPara);
            string check_result = "true";

            // The string == comparison is ordinal and case-sensitive, so a sign that differs from
            // the computed one only in letter case fails.
            if (check_result == "true" && sign == preMySign)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 根据回调参数生成待验证的字符串
        /// </summary>
        /// <param name="inputPara"></param>
        /// <returns>string</returns>
        private string GetPreSignStr(SortedDictionary<string, string> inputPara)
        {
            Dictionary<string, string> inputParaNotNull = new Dictionary<string, string>();
            //将空值和sign加密方式的签名参数去掉
            inputParaNotNull = PayCore.FilterPara(inputPara);
            //根据参数ASCII码拼接成字符串
            string preBuildMysign = PayCore.CreateLinkString(inputParaNotNull);
            return preBuildMysign;
        }

        /// <summary>
        /// 根据回调参数生成签名
        /// </summary>
        /// <param name="inputPara"></param>
        /// <returns>string</returns>
        private static string GetResponseMysign(SortedDictionary<string, string> inputPara)
        {
            Dictionary<string, string> inputParaNotNull = new Dictionary<string, string>();
            //将空值和sign加密方式的签名参数去掉
            inputParaNotNull = PayCore.FilterPara(inputPara);
            //根据加密方式对预验证签名进行验证
            string resultMysign = PayCore.BuildMysign(inputParaNotNull, PayConfig.Key, PayConfig.Sign_type, PayConfig.Input_charset);
            return resultMysign;
        }
    }

}
