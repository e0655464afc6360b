/*
 * Builds the client's server addresses once, when the class is first used, by joining a host name
 * with an optional prefix from the IsBate application setting. It also holds the ports, charsets
 * and key that the rest of the client reads as shared static settings. The static address fields
 * call FormatEimsDomainUrl while they are being initialized.
 */
namespace SolteVex.MessageClient
{
    public class MessageClientFunction
    {

        /// <summary>
        /// 格式化域名 方法
        /// </summary>
        /// <param name="leftUrl">域名左边字符（http:// or ws://）</param>
        /// <param name="rightUrl">域名右边字符</param>
        /// <returns></returns>
        public static string FormatEimsDomainUrl(string leftUrl,string rightUrl)
        {

            string strBate = StrIsBate;

            if (!string.IsNullOrEmpty(strBate))
            {
                strBate = strBate.ToLower();

                if (strBate=="true" || strBate=="false") //如果填写true 或者 false
                {
                    strBate = strBate.Replace("false", "");
                    strBate = strBate.Replace("true", "test-"); //替换 test- 字符
                }

                strBate = string.Format("{0}{1}{2}", leftUrl, strBate.Trim(), rightUrl);   //处理域名
                return strBate;
            }

            return leftUrl + rightUrl;

        }

        #region 选项相关

        /// <summary>
        /// 通信包交换的时间值
        /// </summary>
        public static int timeoutValue = 3;
        /// <summary>
        /// 测试域名字符 Booleans
        /// </summary>
        static string StrIsBate = System.Configuration.ConfigurationManager.AppSettings["IsBate"];
        //=================================================================================//
        //服务器配置 enclosed controller 
        public static string m_ControllerAddress = FormatEimsDomainUrl("", "login.portal.example");
        //登录服务的ip和端口
        public static string m_ServerAddress = FormatEimsDomainUrl("", "login.portal.example");
        public static int m_ServerPort = 3000;
        //web服务地址
        //服务器配置，用于检查更新，执行asp.net页
        public static string m_WebServerAddress = FormatEimsDomainUrl("http://", "isv.portal.example/PublicWebService.asmx");

        //服务器配置，用于通信
        public static int m_ControllerPort = 3002;
      
        //返回数据的字符集方式设置
        public static string SecurityCharset = string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["SecurityCharset"]) ? "utf-8" : System.Configuration.ConfigurationManager.AppSettings["SecurityCharset"];
        //控制台的编码方式
        public static string encode_Server = "GB2312";
        //webService的默认编码方式
        public static string encode_Web = "UTF-8";
        //加密密钥
        public static string m_Key = "YOUR_24_CHARACTER_KEY_XX";
        #endregion


    }
}
