/*
 * Declares an AdminBasePage subclass whose Page_Load handler is empty, so this code adds no
 * per-request logic of its own.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove._Web;
using SolteVex.Web.UI.WebControls;
using SolteVex.Site.Business;

public partial class BViewNaviUser : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
