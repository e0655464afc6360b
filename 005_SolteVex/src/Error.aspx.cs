/*
 * Shows the error message and error source passed in the query string, each URL-decoded and then
 * HTML-encoded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;



public partial class Error : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Encoding after decoding makes the text display literally rather than as markup.
        labTip.Text = "错误描述：" + Server.HtmlEncode(Server.UrlDecode(Request["Tip"]));
        // Any exception while setting the source label is swallowed, so the error description
        // still shows.
        try
        {
            labErrorSource.Text = "错误源：" + Server.HtmlEncode(Server.UrlDecode(Request["ClassName"]));
        }
        catch{}
    }
}
