/*
 * Renders the top admin navigation bar: it fills in each menu link's target and highlights the
 * menu entry that matches the current request. On each load, BindData runs first and builds every
 * HyperLink's NavigateUrl, then ChangeMenuColor paints one menu container red. Links are either
 * calls to the client-side LeftHyLink function or alert messages, chosen by whether the current
 * admin is the owner and which device data types are enabled. The highlight is decided from the
 * request's "option" and "dataType" query values and from whether the path is the default page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Shove;

using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Ajax.Admin;

public class MenuNav : System.Web.UI.UserControl
{
    /// <summary>
    /// Each HyperLink is paired with the HtmlGenericControl that wraps it in the markup. BindData
    /// sets the links, and ChangeMenuColor styles the wrappers.
    /// </summary>
    protected HyperLink indexLink;
    protected HtmlGenericControl menu1;
    protected HyperLink sysMobile;
    protected HtmlGenericControl menu6;
    protected HyperLink contentLink;
    protected HtmlGenericControl menu2;
    protected HyperLink sysApp;
    protected HtmlGenericControl menu8;
    protected HyperLink sysWeixin;
    protected HtmlGenericControl menu7;
    protected HyperLink usersLink;
    protected HtmlGenericControl menu4;
    protected HyperLink marketLink;
    protected HtmlGenericControl menu9;
    protected HyperLink dataLink;
    protected HtmlGenericControl menu3;
    protected HyperLink sysLink;
    protected HtmlGenericControl menu5;
    protected HtmlGenericControl menu;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// Links are bound before highlighting. The two steps share no state, so the order only matters
    /// for readability.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        BindData();
        ChangeMenuColor();
    }

    /// <summary>
    /// Builds every top-menu link for the current admin. Owners get working LeftHyLink calls for
    /// all sections. Other admins get links only for sections whose data type is enabled, and an
    /// alert for the rest.
    /// </summary>
    private void BindData()
    {
        AdminUser adminUser = AdminUser.Current();
        // Base site URL, prefixed to every page path so the links are absolute.
        string siteUrl = EIMS3_BPublicFunction.GetUrl();

        indexLink.Target = "_parent";
        string defaultUrl = "/Admin/Default.aspx";
        string leftDefaultUrl = "/Admin/left.aspx";

        if (adminUser.IsOwer)
        {
            indexLink.NavigateUrl = siteUrl + defaultUrl;
            contentLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.NewCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','1')";
            dataLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataML + ",1,'" + siteUrl + leftDefaultUrl + "')";
            sysLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/SysManager.aspx'," + (int)SitePublicEnum.Model.Sys + ",1,'" + siteUrl + leftDefaultUrl + "')";

            sysMobile.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.MobileApp + ",-1,'" + siteUrl + leftDefaultUrl + "','','2')";
            sysWeixin.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.WeiXinCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','3')";
            sysApp.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.AppCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','4')";
            marketLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Market + ",-1,'" + siteUrl + leftDefaultUrl + "','','5')";

        }
        else
        {
            // Content management for non-owners is gated on data type 1 being enabled.
            if (SitePublicFunction.IsEnabled(1))
            {
                contentLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.NewCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','1')";
            }
            else
            {
                contentLink.NavigateUrl = "javascript:alert('对不起，您没有权限访问此功能！')";
            }

            indexLink.NavigateUrl = siteUrl + defaultUrl;

            // Non-owners never get the data and system sections; those links only show an alert.
            dataLink.NavigateUrl = "javascript:alert('对不起，您没有权限访问此功能！')";
            sysLink.NavigateUrl = "javascript:alert('对不起，您没有权限访问此功能！')";

            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.手机数据))
            {
                sysMobile.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.MobileApp + ",-1,'" + siteUrl + leftDefaultUrl + "','','2')";
            }
            else
            {
                sysMobile.NavigateUrl = "javascript:alert('本网站暂未开通手机云网站！')";
            }
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.微信数据))
            {
                sysWeixin.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.WeiXinCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','3')";
            }
            else
            {
                sysWeixin.NavigateUrl = "javascript:alert('本网站暂未开通微信云网站！')";
            }
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.DeviceDataType.APP数据))
            {
                sysApp.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.AppCms + ",-1,'" + siteUrl + leftDefaultUrl + "','','4')";
            }
            else
            {
                sysApp.NavigateUrl = "javascript:alert('本网站暂未开通APP云网站！')";
            }
            // The market link is built identically in both branches, so every admin gets it.
            marketLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Market + ",-1,'" + siteUrl + leftDefaultUrl + "','','5')";
            
        }

        // The member/order link is set separately, based on service switches rather than on the
        // admin's role.
        ProcMemberUrl();
    }

    /// <summary>
    /// Highlights the active top menu by setting a red background on one wrapper. The checks run in
    /// a fixed order and the first match returns, so a value listed in several groups (Cms, NewCms)
    /// goes to the first group whose dataType condition also holds.
    /// </summary>
    private void ChangeMenuColor()
    {
        // A missing or unparsable dataType falls back to PC数据.
        SitePublicEnum.DeviceDataType dataType = (SitePublicEnum.DeviceDataType)Shove._Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);

        string url = Request.Url.AbsolutePath.ToLower();

        // Both lists are comma-delimited with leading and trailing commas. The lookup below wraps
        // the enum name the same way, so ",notpayorder," matches whole names only.
        string indexUrlList=",notpayorder,waitorder,sendorder,finishorder,invalidorder,carriagecostview,carriageway,carriagecompany,paywayset,cartset,innerletter,innerletter,lettersend,innerlettertemplate,integralset,integraltomoneyset,cpsregisteruser,cpsstatistics,cpsset,financial,financereport,inorder,returnorder,exchangeorder,setorderstatus,couponcontent,coupontype,couponout,couponset,accountsreceivable,drawmoney,";

        string memberUrlList = ",applist,impower_user_list,";

        // Only menu1 to menu6 are reset before a new highlight is applied.
        this.menu1.Style.Clear();
        this.menu2.Style.Clear();
        this.menu3.Style.Clear();
        this.menu4.Style.Clear();
        this.menu5.Style.Clear();
        this.menu6.Style.Clear();

        // Any path containing default.aspx selects the home menu and skips the option checks.
        if (url.Contains("default.aspx"))
        {
            this.menu1.Style.Add("background", "#CC0000");
            return;
        }
        
        if (HttpContext.Current.Request["option"] == null)
        {
            return;
        }
        // A non-numeric option becomes -1. If -1 is not a named member, ToString yields "-1",
        // which matches neither list.
        SitePublicEnum.Model currentType = (SitePublicEnum.Model)Shove._Convert.StrToInt(HttpContext.Current.Request["option"], -1);
        //内容管理
        if (currentType == SitePublicEnum.Model.Cms || currentType == SitePublicEnum.Model.CommonTemplate || currentType == SitePublicEnum.Model.DesignTemplate || currentType == SitePublicEnum.Model.NewCms)
        {
            if (dataType == SitePublicEnum.DeviceDataType.PC数据)
            {
                this.menu2.Style.Add("background", "#CC0000");
                return;
            }
        }
        //资料管理
        if (currentType == SitePublicEnum.Model.TemplateCenter || currentType == SitePublicEnum.Model.DataML)
        {
            this.menu3.Style.Add("background", "#CC0000");
            return;
        }
        //会员及商城管理
        if (currentType == SitePublicEnum.Model.Order || currentType == SitePublicEnum.Model.SysMangerWise || currentType == SitePublicEnum.Model.Shop || indexUrlList.Contains("," + currentType.ToString() + ","))
        {
            this.menu4.Style.Add("background", "#CC0000");
            return;
        }
        //系统管理
        if (currentType == SitePublicEnum.Model.Sys || memberUrlList.Contains("," + currentType.ToString() + ","))
        {
            this.menu5.Style.Add("background", "#CC0000");
            return;
        }
        //本地应用
        if (currentType == SitePublicEnum.Model.MobileApp || currentType == SitePublicEnum.Model.LocalApp || currentType == SitePublicEnum.Model.Cms || currentType == SitePublicEnum.Model.NewCms)
        {
            if (dataType == SitePublicEnum.DeviceDataType.手机数据)
            {
                this.menu6.Style.Add("background", "#CC0000");
                return;
            }
        }
        //微信应用
        if (currentType == SitePublicEnum.Model.WeiXinCms || currentType == SitePublicEnum.Model.NewWeixin || currentType == SitePublicEnum.Model.Cms || currentType == SitePublicEnum.Model.NewCms)
        {
            if (dataType == SitePublicEnum.DeviceDataType.微信数据)
            {
                this.menu7.Style.Add("background", "#CC0000");
                return;
            }
        }

        //APP引擎
        if (currentType == SitePublicEnum.Model.AppCms || currentType == SitePublicEnum.Model.Cms || currentType == SitePublicEnum.Model.NewCms)
        {
            if (dataType == SitePublicEnum.DeviceDataType.APP数据)
            {
                this.menu8.Style.Add("background", "#CC0000");
                return;
            }
        }
        //商机管理
        if (currentType == SitePublicEnum.Model.Market)
        {
            this.menu9.Style.Add("background", "#CC0000");
            return;
        }
    }


    /// <summary>
    /// 是否显示导航菜单
    /// </summary>
    /// <returns></returns>
    private bool GetIsShowNavigate()
    {
        if (ConfigurationManager.AppSettings["Eims3_Name"] != null && ConfigurationManager.AppSettings["Eims3_Password"] != null && ConfigurationManager.AppSettings["Eims3_IsAllowLogin"] != null && ConfigurationManager.AppSettings["Eims3_IsAllowLogin"].ToLower().Equals("true"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 订单默认地址
    /// </summary>
    private void ProcMemberUrl()
    {
        if (DataListFunction.IsOpenEBuyOneService || SitePublicValue.Service.IsOpenMember)
        {
            string siteUrl = EIMS3_BPublicFunction.GetUrl();
            // Opens the order page with option notpayorder. That name is also in ChangeMenuColor's
            // indexUrlList, so a request carrying that option highlights menu4.
            usersLink.NavigateUrl = "javascript:LeftHyLink('" + siteUrl + "/Admin/BusinessManger/OrderManger.aspx'," + ((int)SitePublicEnum.Model.notpayorder) + ",5,'" + siteUrl + "/Admin/left.aspx')";
        }
        else
        {
            usersLink.NavigateUrl = "javascript:alert('ERROR，本网站暂未启用此功能，请联系网站管理者或者服务商开启！')";
        }
    }
}
