/*
 * Holds the ISV and online-payment settings as static fields, read once from appSettings. Each
 * falls back to its built-in local address when the key is missing or empty. The key, sign type
 * and charset match the arguments that PayCore.BuildMysign takes.
 */
using System.Configuration;

namespace EimsNet
{
    /// <summary>
    /// 应用服务(ISV)与在线支付请求的设置：请求地址、签名密钥、签名方式和字符集。
    /// 地址与密钥取自程序配置文件（IsvJumpPageUrl、OnlinePayUrl、ISVAlipayUrl、IsvKey），默认指向本机。
    /// </summary>
    public class PayConfig
    {
        public static string IsvJumpPageUrl = Setting("IsvJumpPageUrl", "http://127.0.0.1:8080/isv/JumpPage.aspx");
        public static string OnlinePayUrl = Setting("OnlinePayUrl", "http://127.0.0.1:8080/pay/OnlinePay.aspx");
        public static string ISVAlipayUrl = Setting("ISVAlipayUrl", "http://127.0.0.1:8080/pay/alipay");
        public static string Key = Setting("IsvKey", "");
        public static string Sign_type = "MD5";
        public static string Input_charset = "utf-8";

        private static string Setting(string name, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[name];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
