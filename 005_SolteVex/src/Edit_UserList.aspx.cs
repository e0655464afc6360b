/*
 * On first load, fills the search-field dropdown with the user model's fields for the requested
 * data type, leaving out the register and last-login time fields. It then refreshes the user
 * authorization list from the cloud for this site and shows its message if that fails. Finally it
 * runs an owner-info completeness check on the page.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DataHelper;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Field;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

public partial class Admin_Edit_UserList : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            BindData();
            RefreshRemoteData();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }

    /// <summary>
    /// 绑定数据 
    /// </summary>
    private void BindData()
    {
        //数据类型 可用状态 未支付... 等
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(this.Page.Request["dataType"], 1);
        string keyWord = string.Empty;
        // The keyword is always empty here, so the field lookup depends only on the model and the
        // data type (default 1).
        Field[] fields = FieldCustomer.Create(SitePublicEnum.Model.users, dataType, 0, keyWord).Execute();
        if (fields == null)
        {
            return;
        }
        else
        {
            foreach (Field field in fields)
            {
                // The test is a case-insensitive substring match, so a field name that is only
                // part of this string, such as "Time", is skipped too.
                string filterStr = "Register_Time,Last_Login_Time";
                if (filterStr.ToLower().Contains(field.FieldsName.ToLower()))
                {
                    continue;
                }
                fieldList.Items.Add(new ListItem(field.FiledsText, field.FieldsName));
            }
            fieldList.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// 刷新远程授权信息 
    /// </summary>
    private void RefreshRemoteData()
    {
        string alertMessage = string.Empty;
        long siteID = SitePublicValue.SiteId;
        SynCloudData sync = SynCloudData.Create(siteID);
        // The message is filled through the out parameter and shown only when the call returns
        // false.
        if (!sync.Cloud_Get_User_ImpowerList(out alertMessage))
        {
            EIMS3_BPublicFunction.Alert(this, alertMessage);
        }
    }
}
