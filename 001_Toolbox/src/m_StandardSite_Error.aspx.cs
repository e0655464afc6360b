/*
 * Shows the errorInfo query value, or a generic network-error message when it is missing or empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class m_StandardSite_Error : System.Web.UI.Page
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
