// Stand-in for Shove.Gateways.SMS (outside library, not served): the text-message gateway. No
// gateway is reachable from here, so every send is answered as not sent: a table whose first
// cell is the status -1 and whose second cell is the reason.
using System.Data;

namespace Shove.Gateways
{
    public class SMS
    {
        public static DataSet SendSMS(string account, string password, string content, string to)
        {
            DataTable table = new DataTable("Result");
            table.Columns.Add("Status", typeof(int));
            table.Columns.Add("Description", typeof(string));
            table.Rows.Add(-1, "No SMS gateway is configured; the message to " + to + " was not sent.");
            DataSet result = new DataSet();
            result.Tables.Add(table);
            return result;
        }
    }
}
