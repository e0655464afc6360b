// Stand-in for the Tenpay WAP payment SDK's ClientResponseHandler (outside billing library, not
// served): reads the gateway's XML answer ("<root><token_id>..</token_id>...</root>") into
// parameters.
using System.Collections;
using System.Xml;

namespace SolteVex.Site.Business.Service.OnlinePay.WapTenpay
{
    public class ClientResponseHandler
    {
        private Hashtable parameters = new Hashtable();

        public void setContent(string content)
        {
            parameters.Clear();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(content);
            if (doc.DocumentElement == null)
            {
                return;
            }
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                parameters[node.Name.ToLower()] = node.InnerText;
            }
        }

        public string getParameter(string parameter)
        {
            string s = (string)parameters[parameter.ToLower()];
            return s ?? "";
        }
    }
}
