/*
 * Shows the current site's registration details and fills a dropdown with admin user groups. On
 * the first request Page_Load calls InitPage, which first syncs the site's user list from the
 * cloud, then reads one site row through GetSiteInfo and copies its columns into labels before
 * binding the groups. A request value isFram of "true" strips the body class and hides the
 * navigation menu on every request, postbacks included.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Shove;
using SolteVex.Business;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using static SolteVex.Site.Log.RuntimeLog;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Service;
using SolteVex.Web.UI.WebControls;

public partial class AddAlreadyEimsId : AdminBasePage
{
    /// <summary>
    /// 页面 Load 事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["isFram"] != null && Request["isFram"] == "true")
        {
            body.Attributes.Remove("class");
            NaviMenu1.Visible = false;
        }
        if (!IsPostBack)
        {
            InitPage();
            EIMS3_BPublicFunction.CheckCompleteOwnerInfo(this.Page);
        }
    }

    /// <summary>
    /// 初始化页面
    /// </summary>
    private void InitPage()
    {
        // A failed sync is only logged as a warning; the page still goes on to show the site row
        // and the groups.
        RefreshRemoteData();
        //页面默认显示 新生成站点申请信息
        string strErr = string.Empty;
        // Labels are cleared first so that an early return below leaves them blank.
        label_companyname.Text = string.Empty;
        label_sitename.Text = string.Empty;
        label_url.Text = string.Empty;
        labele_imsid.Text = string.Empty;
        label_cratedate.Text = string.Empty;

        long siteId = SitePublicValue.SiteId;
        DataRow drdJoinApply = GetSiteInfo();
        // Without a site row the method stops here, so the group dropdown is not bound either.
        if (drdJoinApply == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, strErr);
            return;
        }
        try
        {
            label_companyname.Text = drdJoinApply["company_name"].ToString();
            label_sitename.Text = drdJoinApply["name"].ToString();
            label_url.Text = drdJoinApply["domain_name"].ToString();
            labele_imsid.Text = drdJoinApply["creater_id"].ToString();
            label_cratedate.Text = drdJoinApply["create_time"].ToString();
        }
        catch (Exception ex)
        {
            // A missing column or unreadable value is reported through SysError and also skips the
            // group binding below.
            SitePublicFunction.SysError(ex);
            return;
        }
        //绑定会员组
        AdminUserGroup.Refresh();
        List<AdminUserGroup> adminGroupList = AdminUserGroup.QueryByObject(string.Empty, string.Empty, 0, 0, out strErr);//管理员用户组
        // Each group becomes an item whose text is its name and whose value is its ID.
        foreach (AdminUserGroup item in adminGroupList)
        {
            dropdowngrouplist.Items.Add(new ListItem(item.Name, item.ID.ToString()));
        }

    }

    /// <summary>
    /// 刷新入驻用户列表
    /// </summary>
    private void RefreshRemoteData()
    {
        string strErr = string.Empty;
        SynCloudData sd = SynCloudData.Create(SitePublicValue.SiteId);
        //同步站点入驻用户
        if (!sd.Cloud_Get_User_ImpowerList(out strErr))
        {
            SolteVex.Site.Log.RuntimeLog.Write.Warning("初始化站点用户列表失败,原因:" + strErr);
        }
    }
    /// <summary>
    /// 获取站点信息
    /// </summary>
    /// <returns></returns>
    public DataRow GetSiteInfo()
    {
        string strErr = string.Empty;
        long siteId = SitePublicValue.SiteId;
        // The row is returned from inside the using block, so the business object is disposed
        // after the lookup, and any error text in strErr is dropped.
        using(CloudBusinessLogic business=new CloudBusinessLogic())
        {
             DataRow dr = business.Cloud_Get_Site_SiteInfo(siteId, out strErr);
             return dr;
        }
    }
}
