/*
 * Code-behind for a Web Forms page whose load handler does nothing, so the page shows only what
 * its markup declares and uses none of the imported namespaces.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Shove;
using Shove.DatabaseFactory;

using SolteVex.Business;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using static SolteVex.Site.Business.SitePublicEnum;

public partial class GroupPower : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
     
    }
}
