/*
 * Shows the name of one permission group, chosen by the GroupId request value. BindData first asks
 * the cloud sync to fetch the group's user list, then reads the group's row from the local
 * temporary group table and writes its name into groupName. Every failure path reports and returns
 * early, so the name stays blank.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Service.Base;

public partial class BackUserInGroupList : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }

    public void BindData()
    {
        if (Request["GroupId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "请提示权限组ID参数");
            return;
        }
        // A non-numeric GroupId becomes 0, e.g. "abc" gives 0, so the query below runs with
        // [id]=0.
        long groupId = Shove._Convert.StrToLong(Request["GroupId"], 0);
        long siteID = SitePublicValue.SiteId;
        string msg = string.Empty;
        SolteVex.Site.Business.Navigate.AdminRule.SynCloudData syn = SolteVex.Site.Business.Navigate.AdminRule.SynCloudData.Create(siteID);        
         if (!syn.Cloud_Get_UserGroup_UserInList(groupId, out msg))
         {
                SitePublicFunction.SysError(new Exception(msg));
                return; 
         }
         DBFactory dbf = DBFactory.Create(false);
         DataTable dt = null;
         try
         {
             dt = dbf.Factory.Open(SolteVex.Site.Business.Navigate.AdminRule.CloudTempTableName.T_TempSiteUserGroup.ToString(), null, "[id]=" + groupId, "", 0, 0);
         }
         catch (Exception exc)
         {   
             // The factory is closed on both paths, with true passed only after an exception.
             dbf.CloseFactory(true);
             SitePublicFunction.SysError(exc);
             return;
         }
         dbf.CloseFactory(false);
        if (dt == null || dt.Rows.Count == 0)
            return;

        // Only the first matching row is used.
        groupName.InnerText = dt.Rows[0]["name"].ToString();
    }
}
