/*
 * Backs the admin form for the site's company profile. On first load it copies the cached
 * SitePublicValue.SiteInfo into the text boxes and hidden region fields, fills the industry list
 * from the cloud industry table and runs the owner-info check. On submit it trims and validates
 * the inputs in a fixed order, stopping at the first failure with an alert. It then sends
 * everything in one CloudBusinessLogic save and refreshes the cached site values only if the save
 * succeeds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;

public partial class Managers_SysManager : AdminBasePage
{
    #region Templete methods

    /// <summary>
    /// Raises the <see cref="E:System.Web.UI.Control.Load"/> event.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first request binds, so on postback the controls keep the user's edits, which
        // lbSubmit_Click then reads.
        if( !IsPostBack )
        {
            this.BindData();//绑定数据
            //检查更新云下载数据库中的未完善信息
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }  
    }

    #endregion

    #region Private methods

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        //绑定网站公司信息
        tbCompanyName.Value = SitePublicValue.SiteInfo.Company;
        tbShortCompanyName.Value = SitePublicValue.SiteInfo.CompanyShortName;
        tbTelephone.Value = SitePublicValue.SiteInfo.Telephone;
        tbFax.Value = SitePublicValue.SiteInfo.Fax;
        tbPostCode.Value = SitePublicValue.SiteInfo.PostCode;
        tbIcpNum.Value = SitePublicValue.SiteInfo.IPC;
        tbSiteName.Value = SitePublicValue.SiteInfo.SiteName;
        tbSiteUrl.Value = SitePublicValue.SiteInfo.Domain;
        tbAddress.Value = SitePublicValue.SiteInfo.Address;//公司地址
        tbMobileSiteUrl.Value = SitePublicValue.SiteInfo.MobileDomain;//手机网站域名
        //绑定行业信息
        int industryId = SitePublicValue.SiteInfo.Industry;
        // The int id is passed as text so GetIndustys can match it against the list item values.
        GetIndustys(industryId.ToString());

        // Region ids go into hidden fields as text; lbSubmit_Click reads them back and treats "-1"
        // or empty as nothing chosen.
        hdProvinceId.Value = SitePublicValue.SiteInfo.ProvinceId.ToString();
        hdCityId.Value = SitePublicValue.SiteInfo.CityId.ToString();
        hdAreaId.Value = SitePublicValue.SiteInfo.AreaId.ToString();
    }

    /// <summary>
    /// 绑定行业
    /// </summary>
    /// <param name="industyId"></param>
    private void GetIndustys(string industyId)
    {
        // Clearing first means a failed query leaves the list empty rather than stale.
        ddlIndustry.Items.Clear();
        DataTable table = null;
        DBFactory rFactory = DBFactory.Create(false);
        try
        {
            // Reads industries with IsUse=1, except any row named 全部, ordered by Order and then
            // Id.
            table = rFactory.Factory.Open(CloudTempTableName.T_TempIndustry.ToString(), null, @"[Name] != '全部' and IsUse=1", "[Order],[Id]", 0, 0);
        }
        catch (Exception error)
        {
            rFactory.CloseFactory(true);
            SitePublicFunction.RecordError(error);
            return;
        }
        rFactory.CloseFactory(false);

        ddlIndustry.DataSource = table;
        ddlIndustry.DataTextField = "name";
        ddlIndustry.DataValueField = "id";
        ddlIndustry.DataBind();
        // For an empty id, a placeholder with value -1 is appended after the bound rows and index
        // 0 is selected; an id that is not in the list leaves the default selection unchanged.
        if (string.IsNullOrEmpty(industyId))
        {
            ddlIndustry.Items.Add(new ListItem("请选择行业", "-1"));
            ddlIndustry.SelectedIndex = 0;
        }
        else if (ddlIndustry.Items.FindByValue(industyId) != null)
        {
            ddlIndustry.SelectedValue = industyId;
        }
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// 提交按钮触发事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void lbSubmit_Click(object sender, EventArgs e)
    {        
        string siteName = tbSiteName.Value.Trim();
        string siteUrl = tbSiteUrl.Value.Trim();
        string icpNumber = tbIcpNum.Value.Trim();
        string company = tbCompanyName.Value.Trim();
        string shortcompany = tbShortCompanyName.Value.Trim();
        string provinceId = hdProvinceId.Value;
        string cityId = hdCityId.Value;
        string areaId = hdAreaId.Value;
        string telephone = tbTelephone.Value.Trim();
        string fax = tbFax.Value.Trim();
        string postCode = tbPostCode.Value.Trim();
        string address = tbAddress.Value.Trim();
        string mobileSiteUrl = tbMobileSiteUrl.Value.Trim();

        // Each failed check alerts and returns before any save, so only one message shows per
        // submit; the short company name and the mobile domain are not checked.
        if (string.IsNullOrEmpty(siteName))
        {
            SitePublicFunction.Alert(this.Page, "请输入网站名称");
            return;
        }
        if (string.IsNullOrEmpty(siteUrl))
        {
            SitePublicFunction.Alert(this.Page, "请输入网站域名");
            return;
        }
        if (!Shove._String.Valid.isUrl(siteUrl))
        {
            SitePublicFunction.Alert(this.Page, "请输入正确的网站域名");
            return;
        } 
        if (string.IsNullOrEmpty(icpNumber))
        {
            SitePublicFunction.Alert(this.Page, "请输入网站ICP号码");
            return;
        }
        if (string.IsNullOrEmpty(company))
        {
            SitePublicFunction.Alert(this.Page, "请输入公司名称");
            return;
        }    
        // City is checked before province, so when nothing is picked the user sees the city
        // message first.
        if (cityId == "-1" || cityId == "")
        {
            SitePublicFunction.Alert(this.Page, "请选择城市");
            return;
        }
        if (provinceId == "-1" || provinceId == "")
        {
            SitePublicFunction.Alert(this.Page, "请选择省份");
            return;
        }
        if (areaId == "-1" || areaId == "")
        {
            SitePublicFunction.Alert(this.Page, "请选择区域");
            return;
        }
        if (string.IsNullOrEmpty(telephone))
        {
            SitePublicFunction.Alert(this.Page, "请输入联系电话");
            return;
        }
        // A number passes if isMobile accepts it or the pattern matches, e.g. 0755-1234567 (a
        // 4-digit area code and 7 digits) or 12345678-12 (a number with an extension).
        if (!Shove._String.Valid.isMobile(telephone) && !(System.Text.RegularExpressions.Regex.IsMatch(telephone, @"((\d{11})|^((\d{7,8})|(\d{4}|\d{3})-(\d{7,8})|(\d{4}|\d{3})-(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1})|(\d{7,8})-(\d{4}|\d{3}|\d{2}|\d{1}))$)")))
        {
            SitePublicFunction.Alert(this.Page, "联系电话格式不正确,请重新输入!");
            return;
        }
        if (string.IsNullOrEmpty(fax))
        {
            SitePublicFunction.Alert(this.Page, "请输入传真号码");
            return;
        }
        // Fax takes an optional 3–4 digit area code with a hyphen, then 7–8 digits, e.g.
        // 010-12345678 or 1234567.
        if (!System.Text.RegularExpressions.Regex.IsMatch(fax, @"^(\d{3,4}-)?\d{7,8}$"))
        {
            SitePublicFunction.Alert(this.Page, "请输入正确的传真号码");
            return;
        }
        if (string.IsNullOrEmpty(postCode))
        {
            SitePublicFunction.Alert(this.Page, "请输入邮编");
            return;
        }
        // Postcodes must be six digits not starting with 0: 100080 passes and 012345 fails.
        if (!System.Text.RegularExpressions.Regex.IsMatch(postCode, @"^[1-9][0-9]{5}$"))
        {
            SitePublicFunction.Alert(this.Page, "请输入正确的邮编");
            return;
        }
        if (string.IsNullOrEmpty(address))
        {
            SitePublicFunction.Alert(this.Page, "请输入公司地址");
            return;
        }
        string errMessage = string.Empty;
        using (SolteVex.Business.CloudBusinessLogic cloudBLL = new SolteVex.Business.CloudBusinessLogic())
        {
            // Owner and site ids fall back to -1 and region ids to -1 when unparseable; an
            // unparseable industry selection falls back to the currently stored industry.
            if (!cloudBLL.Colud_Save_SiteInformation(Shove._Convert.StrToLong(SitePublicValue.SiteInfo.OwnerId.ToString(), -1),
                Shove._Convert.StrToLong(SitePublicValue.SiteId.ToString(), -1), siteName, company, shortcompany, siteUrl,
                mobileSiteUrl, telephone, fax, postCode, icpNumber, address, Shove._Convert.StrToInt(ddlIndustry.SelectedValue, SitePublicValue.SiteInfo.Industry),
                Shove._Convert.StrToInt(provinceId, -1), Shove._Convert.StrToInt(cityId, -1), Shove._Convert.StrToInt(areaId, -1)
                , out errMessage))
            {
                // errMessage comes from the save call and is shown as the reason; returning here
                // skips the cache refresh.
                EIMS3_BPublicFunction.Alert(this.Page, "更新失败,原因:" + errMessage);
                return;
            }
        }

        //刷新站点信息
        SitePublicValue.RefreshService();

        // The refresh runs before this alert, so the cached SiteInfo already holds the new values
        // when the page next binds.
        EIMS3_BPublicFunction.Alert(this.Page, "修改成功!");
    }  
    #endregion
}
