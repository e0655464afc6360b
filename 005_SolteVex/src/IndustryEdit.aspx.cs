/*
 * Lets an administrator change the site's industry. On the first request, BindData fills the
 * Industry drop-down from T_TempIndustry and preselects the current industry. config_Click saves
 * the chosen id through the cloud business logic, together with the other current site information
 * fields as they are. It then refreshes the site service and closes the dialog on success, or
 * shows the error on failure.
 */
using System;
using Shove;
using SolteVex.Site.Business;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public class Admin_Edit_IndustryEdit : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected DropDownList Industry;
    protected Button config;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.BindData();
        }
    }

    private void BindData()
    {
        SolteVex.Site.Business.SiteBackGroundLogic.BackLogic clsBackLogic = new BackLogic();
        string strErrMsg = string.Empty;
        // Only rows with IsUse=1 are listed, ordered by Order and then Id, leaving out Id 38; the
        // filter passes through ConvertSqlForDbs, and strErrMsg is not shown.
        Industry.DataSource = clsBackLogic.GetTableByNameWithCondition("T_TempIndustry", SitePublicFunction.ConvertSqlForDbs("Id != 38 and IsUse=1 ORDER BY [Order],[Id]"), out strErrMsg);
        Industry.DataValueField = "Id";
        Industry.DataTextField = "Name";
        Industry.DataBind();
        // Setting SelectedValue after DataBind to a value that is not among the bound items
        // throws, so it is set only when the site's current industry is one of the listed rows.
        string strIndustry = SitePublicValue.SiteInfo.Industry.ToString();
        if (Industry.Items.FindByValue(strIndustry) != null)
        {
            Industry.SelectedValue = strIndustry;
        }
    }

    protected void config_Click(object sender, EventArgs e)
    {
        //站点行业
        if (Industry.SelectedIndex < 0)
        {
            SitePublicFunction.Alert(this.Page, "请选择行业");
            return;
        }

        //保存
        SitePublicValue.RefreshService();
        // A non-numeric selection becomes -1 and is sent as it is.
        Int32 iIndustry = _Convert.StrToInt(Industry.SelectedValue, -1);
        string errorMsg = string.Empty;
        using (SolteVex.Business.CloudBusinessLogic clsCloudBussiness = new SolteVex.Business.CloudBusinessLogic())
        {
            // Only the industry argument differs from the current SiteInfo; the owner and site ids
            // are converted to long with -1 as the fallback.
            bool isSuccess = clsCloudBussiness.Colud_Save_SiteInformation(_Convert.StrToLong(SitePublicValue.SiteInfo.OwnerId.ToString(), -1), _Convert.StrToLong(SitePublicValue.SiteId.ToString(), -1),
            SitePublicValue.SiteInfo.SiteName, SitePublicValue.SiteInfo.Company, SitePublicValue.SiteInfo.CompanyShortName, SitePublicValue.SiteInfo.Domain, SitePublicValue.SiteInfo.MobileDomain,
            SitePublicValue.SiteInfo.Telephone, SitePublicValue.SiteInfo.Fax, SitePublicValue.SiteInfo.PostCode, SitePublicValue.SiteInfo.IPC, SitePublicValue.SiteInfo.Address, iIndustry,
            SitePublicValue.SiteInfo.ProvinceId, SitePublicValue.SiteInfo.CityId, SitePublicValue.SiteInfo.AreaId, out errorMsg);

            if (isSuccess)
            {
                // The service is refreshed again after a successful save, so SiteInfo reflects the
                // new industry.
                SitePublicValue.RefreshService();
                EIMS3_BPublicFunction.CloseDialog("更改成功", true);
                return;
            }
            // On failure the dialog stays open, and the returned error text is appended to the
            // alert.
            EIMS3_BPublicFunction.Alert(this.Page, "更改失败,原因:" + errorMsg);
        }
    }
}
