// Stand-in for Shove._Web.JavaScript (outside library, not served): writes a script into the page
// that shows a message box and, when a URL is given, goes there afterwards.
using System.Web;
using System.Web.UI;

namespace Shove._Web
{
    public class JavaScript
    {
        public static void Alert(Page page, string message)
        {
            Alert(page, message, null);
        }

        public static void Alert(Page page, string message, string url)
        {
            string script = "alert('" + HttpUtility.JavaScriptStringEncode(message ?? "") + "');";
            if (!string.IsNullOrEmpty(url))
            {
                script += "window.location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';";
            }
            page.ClientScript.RegisterStartupScript(page.GetType(), "Shove._Web.JavaScript.Alert", script, true);
        }
    }
}
