// Stand-in for Com.Alipay.Notify of the Alipay WAP payment SDK (outside billing library, not
// served). No gateway's key pair is held, so no return or notify is ever verified: the pages
// treat every call as not paid.
using System.Collections.Generic;

namespace Com.Alipay
{
    public class Notify
    {
        public bool VerifyReturn(Dictionary<string, string> inputPara, string sign)
        {
            return false;
        }

        public bool VerifyNotify(Dictionary<string, string> inputPara, string sign)
        {
            return false;
        }

        /// <summary>No private key to decrypt with: the parameters are handed back as they came.</summary>
        public Dictionary<string, string> Decrypt(Dictionary<string, string> inputPara)
        {
            return inputPara;
        }
    }
}
