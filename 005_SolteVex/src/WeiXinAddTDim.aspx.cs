/*
 * Admin page whose load handler is empty, with no server logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class WeiXinAddTDim : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
