// Stand-in for the Tenpay WAP payment SDK's RequestHandler (outside billing library, not
// served): collects the parameters and builds the signed request URL (MD5 over the sorted
// "k=v&..." text with "&key=" appended, upper-case hex), as a merchant request is built.
using System;
using System.Collections;
using System.Text;
using System.Web;

namespace SolteVex.Site.Business.Service.OnlinePay.WapTenpay
{
    public class RequestHandler
    {
        private string gateUrl = "";
        private string key = "";
        private Hashtable parameters = new Hashtable();
        private HttpContext httpContext;

        public RequestHandler(HttpContext httpContext)
        {
            this.httpContext = httpContext;
        }

        private string Charset
        {
            get { return httpContext == null ? "utf-8" : httpContext.Request.ContentEncoding.BodyName; }
        }

        public void init()
        {
        }

        public void setKey(string key)
        {
            this.key = key;
        }

        public void setGateUrl(string gateUrl)
        {
            this.gateUrl = gateUrl;
        }

        public void setParameter(string parameter, string parameterValue)
        {
            if (parameter != null && parameter != "")
            {
                parameters[parameter.ToLower()] = parameterValue;
            }
        }

        public string getParameter(string parameter)
        {
            string s = (string)parameters[parameter.ToLower()];
            return s ?? "";
        }

        protected void createSign()
        {
            ArrayList keys = new ArrayList(parameters.Keys);
            keys.Sort(StringComparer.Ordinal);
            StringBuilder sb = new StringBuilder();
            foreach (string k in keys)
            {
                string v = (string)parameters[k];
                if (v != null && v != "" && k != "sign" && k != "key")
                {
                    sb.Append(k + "=" + v + "&");
                }
            }
            sb.Append("key=" + key);
            parameters["sign"] = TenpayUtil.MD5(sb.ToString(), Charset).ToLower();
        }

        public string getRequestURL()
        {
            createSign();
            ArrayList keys = new ArrayList(parameters.Keys);
            keys.Sort(StringComparer.Ordinal);
            StringBuilder sb = new StringBuilder();
            foreach (string k in keys)
            {
                sb.Append(k + "=" + TenpayUtil.UrlEncode((string)parameters[k], Charset) + "&");
            }
            string query = sb.ToString().TrimEnd('&');
            return gateUrl + "?" + query;
        }
    }
}
