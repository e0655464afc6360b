// Stand-in for Com.Alipay.Config of the Alipay WAP payment SDK (outside billing library, not
// served): the merchant settings that the pages set before building a request. Both spellings
// that the callers use name the same setting.
namespace Com.Alipay
{
    public class Config
    {
        private static string partner = "";
        private static string key = "";
        private static string sellerEmail = "";
        private static string inputCharset = "utf-8";
        private static string signType = "MD5";

        public static string private_key = "";
        public static string public_key = "";

        public static string Partner
        {
            get { return partner; }
            set { partner = value; }
        }

        public static string Key
        {
            get { return key; }
            set { key = value; }
        }

        public static string Seller_email
        {
            get { return sellerEmail; }
            set { sellerEmail = value; }
        }

        public static string seller_email
        {
            get { return sellerEmail; }
            set { sellerEmail = value; }
        }

        public static string Input_charset
        {
            get { return inputCharset; }
            set { inputCharset = value; }
        }

        public static string input_charset
        {
            get { return inputCharset; }
            set { inputCharset = value; }
        }

        public static string Sign_type
        {
            get { return signType; }
            set { signType = value; }
        }

        public static string sign_type
        {
            get { return signType; }
            set { signType = value; }
        }
    }
}
