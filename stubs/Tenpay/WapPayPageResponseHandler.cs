// Stand-in for the Tenpay WAP payment SDK's WapPayPageResponseHandler (outside billing library,
// not served): reads the gateway's callback/notify parameters. No gateway signature is ever
// accepted (isTenpaySign is false), so the pages treat every call as not paid.
using System.Collections;
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay
{
    public class WapPayPageResponseHandler
    {
        private string key = "";
        private Hashtable parameters = new Hashtable();

        public WapPayPageResponseHandler(HttpContext httpContext)
        {
            if (httpContext == null)
            {
                return;
            }
            foreach (string k in httpContext.Request.QueryString.AllKeys)
            {
                if (k != null) parameters[k.ToLower()] = httpContext.Request.QueryString[k];
            }
            if (httpContext.Request.HttpMethod == "POST")
            {
                foreach (string k in httpContext.Request.Form.AllKeys)
                {
                    if (k != null) parameters[k.ToLower()] = httpContext.Request.Form[k];
                }
            }
        }

        public void setKey(string key)
        {
            this.key = key;
        }

        public string getParameter(string parameter)
        {
            string s = (string)parameters[parameter.ToLower()];
            return s ?? "";
        }

        public bool isTenpaySign()
        {
            return false;
        }
    }
}
