// Stand-in for the Tenpay WAP payment SDK's TenpayHttpClient (outside billing library, not
// served). It reaches no payment gateway: a call fails with an error text and no response code,
// so no payment is ever started.
namespace SolteVex.Site.Business.Service.OnlinePay.WapTenpay
{
    public class TenpayHttpClient
    {
        private string reqContent = "";
        private string resContent = "";
        private string errInfo = "";
        private int timeOut = 60;
        private int responseCode = 0;

        public void setReqContent(string reqContent)
        {
            this.reqContent = reqContent;
        }

        public void setTimeOut(int timeOut)
        {
            this.timeOut = timeOut;
        }

        public string getResContent()
        {
            return resContent;
        }

        public string getErrInfo()
        {
            return errInfo;
        }

        public int getResponseCode()
        {
            return responseCode;
        }

        public bool call()
        {
            resContent = "";
            errInfo = "payment gateway not reachable (stand-in)";
            return false;
        }
    }
}
