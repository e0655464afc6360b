/*
 * On first load, reads option 11103 through EBOption and copies a non-empty value into the
 * hiddrebateType hidden field for page script to use. An empty value leaves the field as the
 * markup set it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;

public partial class Admin_Business_RebateReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        { 
            string type = string.Empty;
            //获取down-up比较类型 SiteBackGroundLogic 
            SiteBackGroundLogic.EBOption eso = new SiteBackGroundLogic.EBOption();

            string isDownUp = eso.GetEBOptionValueById(11103, out type).ToString();
            if (!string.IsNullOrEmpty(isDownUp))
            {
                hiddrebateType.Value = isDownUp;
            }

        }
    }
}
