/*
 * Reads the errorInfo request value into the public errorInfo field for the page markup, and falls
 * back to a fixed default message when it is missing or empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;

public partial class Admin_StandardSite_Error : System.Web.UI.Page
{
    public string errorInfo = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        errorInfo = Shove._Web.Utility.GetRequest("errorInfo");
        if (string.IsNullOrEmpty(errorInfo))
        {
            errorInfo = "网络系统异常，请稍候再试！";
        }
    }
}
