/*
 * Derives from AdminBasePage and adds no behaviour: Page_Load is empty, so requests only render
 * the page's markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Imaging;
using SolteVex.Site.Business;
using Shove;

public partial class Admin_Others_TrimImages : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

 

}
