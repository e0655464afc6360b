// Stand-in for Shove.I3kmSMS_GatewayService.sms_gateway (outside library Shove, not served): the
// client of the SMS gateway's web service. SMSReceive posts the short message (account, time,
// signature, content, receivers) as a form to the SMS gateway named by the appSettings key
// "SMSGateway" (default http://127.0.0.1:8091/sms/send, the local stand-in server) and gives the
// gateway's answer as a DataSet whose first table's first row holds Result (0: sent) and
// Description.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Net;
using System.Text;

namespace Shove.I3kmSMS_GatewayService
{
    public class sms_gateway : IDisposable
    {
        private WebClient client = new WebClient();

        public DataSet SMSReceive(string account, string time, string sign, string content, string to)
        {
            NameValueCollection form = new NameValueCollection();
            form["account"] = account;
            form["time"] = time;
            form["sign"] = sign;
            form["content"] = content;
            form["to"] = to;
            client.Encoding = Encoding.UTF8;
            string reply = Encoding.UTF8.GetString(client.UploadValues(Shove.Gateways.SMS.GatewayUrl, "POST", form)).Trim();

            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Result");
            table.Columns.Add("Result");
            table.Columns.Add("Description");
            int comma = reply.IndexOfAny(new char[] { ',', '|' });
            table.Rows.Add(comma < 0 ? reply : reply.Substring(0, comma), comma < 0 ? "" : reply.Substring(comma + 1));
            return ds;
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
