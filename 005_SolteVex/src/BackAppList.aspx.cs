/*
 * Fills the filedList drop-down with the field definitions of the applist model for one device
 * data type, and does this only on the first load, followed by the owner-info check. BindData
 * first calls GetAppList on a SynCloudData object scoped to the current site. It then queries the
 * fields with an empty condition, adds each one as an item whose text is FiledsText and whose
 * value is FieldsName, and selects the first item.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.AdminRule;
using DataHelper;

public partial class Admin_Edit_BackAppList : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {

            this.BindData();

            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }

    #region // BindData
    public void BindData()
    {
      
        // The query-string dataType is cast straight to DeviceDataType, with 1 as the default.
        int dataType = _Convert.StrToInt(this.Page.Request["dataType"], 1);
        long siteId = SitePublicValue.SiteId;

        SynCloudData sql = SynCloudData.Create(siteId);
        sql.GetAppList();

        string condition = string.Empty;

        SolteVex.Site.Business.Navigate.Field.Field[] fields = FieldCustomer.Create(SolteVex.Site.Business.SitePublicEnum.Model.applist,
            (SolteVex.Site.Business.SitePublicEnum.DeviceDataType)dataType, 0, condition).Execute();

        // With no field result the method returns at once, so the list stays empty and nothing is
        // selected.
        if (fields == null)
        {
            return;
        }
        foreach (SolteVex.Site.Business.Navigate.Field.Field field in fields)
        {
            this.filedList.Items.Add(new ListItem(field.FiledsText, field.FieldsName));
        }

        this.filedList.SelectedIndex = 0;
    }
    #endregion

}
