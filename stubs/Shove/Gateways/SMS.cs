// Stand-in for Shove.Gateways.SMS (outside library Shove, not served): sends a short message
// through the SMS gateway. The gateway's address comes from the appSettings key "SMSGateway"
// (default http://127.0.0.1:8091/sms/send), so runs talk to a local stand-in server. The request
// is a form post (account, password, content, to); the reply is a DataSet whose first table's
// first row holds the status code (0 or more: sent; negative: failed) and the reason.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;

namespace Shove.Gateways
{
    public class SMS
    {
        internal static string GatewayUrl
        {
            get
            {
                string url = ConfigurationManager.AppSettings["SMSGateway"];
                return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8091/sms/send" : url;
            }
        }

        public static DataSet SendSMS(string regCode, string regKey, string content, string to)
        {
            NameValueCollection form = new NameValueCollection();
            form["account"] = regCode;
            form["password"] = regKey;
            form["content"] = content;
            form["to"] = to;
            string reply;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                reply = Encoding.UTF8.GetString(client.UploadValues(GatewayUrl, "POST", form));
            }
            return ReadReply(reply);
        }

        /// <summary>An XML reply is read as a DataSet; a text reply "code,reason" becomes one row.</summary>
        internal static DataSet ReadReply(string reply)
        {
            DataSet ds = new DataSet();
            reply = (reply ?? "").Trim();
            if (reply.StartsWith("<"))
            {
                ds.ReadXml(new StringReader(reply));
                if (ds.Tables.Count > 0)
                {
                    return ds;
                }
            }
            DataTable table = ds.Tables.Add("Result");
            table.Columns.Add("Code");
            table.Columns.Add("Description");
            int comma = reply.IndexOfAny(new char[] { ',', '|' });
            table.Rows.Add(comma < 0 ? reply : reply.Substring(0, comma), comma < 0 ? "" : reply.Substring(comma + 1));
            return ds;
        }
    }
}
