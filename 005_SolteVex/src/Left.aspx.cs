/*
 * Builds the left-hand navigation menu of the admin frame as one HTML string and writes it into
 * the ltMenuHtml literal. Page_Load calls createMenu only on the first request. createMenu checks
 * the nId and option query values, parses them and dataType into fields, and fills the header
 * labels and logo. It then passes one shared StringBuilder by ref to the builder that matches
 * option, and closes the wrapping list afterwards. The column-tree builders must load dtLimitList
 * for one device data type before they call getParentList and getNavItem, because both read that
 * field along with nId, option and dataType. Several builders also register client script
 * (changeNav, processRightUrl, GoRightUrl) that opens a default section or page when the frame
 * loads in the browser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using Shove;
using Shove.Database;
using System.Data.SqlClient;
using System.Data;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Cache;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;


public partial class Left : AdminBasePage
{
    /// <summary>
    /// The menu section that was asked for, parsed from the "option" query value. createMenu
    /// switches on it, and getNavItem uses it to decide whether the default column opens its
    /// content link or its type link. A missing or non-numeric value is parsed as -1 before the
    /// cast.
    /// </summary>
    private SitePublicEnum.Model option;
    /// <summary>
    /// The device data source whose columns and logo are shown. It defaults to PC数据 when "dataType"
    /// is absent or not numeric. Its integer value becomes the last LeftHyLink argument of every
    /// per-column link and the deviceType parameter of the logo dialog URL.
    /// </summary>
    private SitePublicEnum.DeviceDataType dataType;
    /// <summary>
    /// Flat list of navigation columns for one device data type. It is null until a builder loads
    /// it through NavigateCollection, so getParentList and getNavItem may only run after that
    /// assignment. Each builder that renders a column tree reloads it for its own device.
    /// </summary>
    private List<SolteVex.Site.Business.Navigate.Public.Navigate> dtLimitList;
    /// <summary>
    /// Column id from the "nId" query value. -1 means no column was named; getNavItem then picks
    /// the first managed column it renders as the default selection.
    /// </summary>
    private long nId = -1;
    /// <summary>
    /// Captured when the page object is constructed, before Page_Load runs. Every permission check
    /// in this class reads this instance, except HomeManager, which fetches AdminUser.Current()
    /// again for non-owners.
    /// </summary>
    private AdminUser loginUser = AdminUser.Current();

    /// <summary>
    /// Typed view of the request's profile, cast to DefaultProfile.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    /// <summary>
    /// Exposes the HttpApplication serving the current request.
    /// </summary>
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    /// The menu is built only on the initial GET. Postbacks skip createMenu, so query-string
    /// changes on a postback do not rebuild the menu.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            createMenu();
        }

    }

    /// <summary>
    /// Runs the whole page setup in a fixed order: parameter checks, login check, parsing into
    /// fields, header labels, logo resolution, company name, section dispatch, and finally the
    /// logo-edit link. The parsed fields must be set before the switch, because the builders and
    /// getNavItem read them rather than taking parameters.
    /// </summary>
    private void createMenu()
    {
        // Only presence is checked here. A value such as "abc" passes this test and becomes -1
        // when it is parsed further down.
        if (Request["nId"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "未提供栏目ID");
            return;
        }
        if (Request["option"] == null)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "未提供操作项");
            return;
        }
        // The builder is created before the login check. For a user who is not logged in, nothing
        // is appended and ltMenuHtml is never assigned.
        StringBuilder sbMenuHtml = new StringBuilder();
        // The return happens before any label, logo or menu is set, so a user with ID 0 or a
        // negative ID gets none of the generated content.
        if (loginUser.ID < 1)//未登录用户直接返回
        {
            return;
        }
        //被操作的数据来源：1PC 2微网站
        dataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(Request["dataType"], (int)SitePublicEnum.DeviceDataType.PC数据);

        // Reads the same "option" value as the check above through HttpContext.Current. -1 is used
        // when parsing fails, and the switch then hits its default alert unless an enum member has
        // that value.
        option = (SitePublicEnum.Model)(_Convert.StrToInt(HttpContext.Current.Request["option"], -1));
        // ToString is reached only after the null check above. A non-numeric value gives -1, which
        // getNavItem treats the same as "no column selected".
        nId = _Convert.StrToLong(HttpContext.Current.Request["nId"].ToString(), -1);


        // Owners get the 管理权 label and keep the logo-edit link and background element. All other
        // users have both hidden and see the 使用权 label.
        if (loginUser.IsOwer)
        {
            spPrivilegeName.InnerText = "管理权";

        }
        else
        {
            EditLogo.Visible = false;
            pbackground.Visible = false;
            spPrivilegeName.InnerText = "使用权";
        }
        // Shows the numeric ID of the logged-in admin user.
        bPhs.InnerText = loginUser.ID.ToString();
        // Receives the out value of each Option.Update call below.
        string t_SqlWhere = string.Empty;
        // Set to true whenever one of the branches below writes an option, so that
        // SitePublicValue.SiteConfig is replaced only on requests that changed data.
        bool IsOperation = false;
        string url = string.Empty;

        // Logo resolution for each device: read that device's option. If it is empty, seed it
        // under IsEPlus from a fixed image under /Images when the file exists on disk; otherwise
        // copy the PC option 11077 when that path exists. For example, with the mobile option
        // empty, IsEPlus false, and 11077 holding an existing image path, option 11154 is set to
        // that path and url keeps it for the header image.
        if (dataType == SitePublicEnum.DeviceDataType.手机数据)
        {
            // In the IsEPlus path, url stays empty even after the option is seeded, so this
            // request shows the default header image. The seeded value is read from the option on
            // later requests.
            url = SolteVex.Site.Service.Option.GetString(11154);
            if (string.IsNullOrEmpty(url))
            {
                if (SitePublicValue.IsEPlus)
                {
                    // MapPath turns the root-relative path into a physical path on the server.
                    // File.Exists returns false for a missing file, so nothing is written in that
                    // case.
                    if (System.IO.File.Exists(this.Page.MapPath("/Images/m_Logo.png")))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11154);
                        itemnew.Value = "/Images/m_Logo.png";
                        // Persists the new value. The out parameter is filled by Update and not
                        // read afterwards.
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
                else
                {
                    // In this fallback, url keeps the value of option 11077 even when that file
                    // does not exist, and the header image then points at that path.
                    url = SolteVex.Site.Service.Option.GetString(11077);
                    if (!string.IsNullOrEmpty(url) && System.IO.File.Exists(this.Page.MapPath(url)))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11154);
                        itemnew.Value = url;
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
            }
        }
        else if (dataType == SitePublicEnum.DeviceDataType.微信数据)
        {
            // Same seeding pattern as the mobile branch, using option 11155 and
            // /Images/w_logo.png.
            url = SolteVex.Site.Service.Option.GetString(11155);
            if (string.IsNullOrEmpty(url))
            {
                if (SitePublicValue.IsEPlus)
                {
                    if (System.IO.File.Exists(this.Page.MapPath("/Images/w_logo.png")))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11155);
                        itemnew.Value = "/Images/w_logo.png";
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
                else
                {
                    url = SolteVex.Site.Service.Option.GetString(11077);
                    if (!string.IsNullOrEmpty(url) && System.IO.File.Exists(this.Page.MapPath(url)))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11155);
                        itemnew.Value = url;
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
            }
        }
        else if (dataType == SitePublicEnum.DeviceDataType.APP数据)
        {
            // Same seeding pattern for APP data, using option 11158 and /Images/a_logo.png.
            url = SolteVex.Site.Service.Option.GetString(11158);
            if (string.IsNullOrEmpty(url))
            {
                if (SitePublicValue.IsEPlus)
                {
                    if (System.IO.File.Exists(this.Page.MapPath("/Images/a_logo.png")))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11158);
                        itemnew.Value = "/Images/a_logo.png";
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
                else
                {
                    // Logs a message every time this fallback runs, which means on each request
                    // where the APP option is still empty and IsEPlus is false.
                    SitePublicFunction.RecordMsg("EIMS的APP默认Logo地址");
                    url = SolteVex.Site.Service.Option.GetString(11077);
                    if (!string.IsNullOrEmpty(url) && System.IO.File.Exists(this.Page.MapPath(url)))
                    {
                        SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11158);
                        itemnew.Value = url;
                        itemnew.Update(out t_SqlWhere);
                        IsOperation = true;
                    }
                }
            }
        }
        else
        {
            // PC data, and any dataType value not matched above, lands here. This branch only
            // seeds option 11077 under IsEPlus from /Images/Logo.png and has no
            // copy-from-another-option fallback.
            url = SolteVex.Site.Service.Option.GetString(11077);
            if (string.IsNullOrEmpty(url) && SitePublicValue.IsEPlus && System.IO.File.Exists(this.Page.MapPath("/Images/Logo.png")))
            {
                SolteVex.Site.Service.Option itemnew = SolteVex.Site.Service.Option.Create(11077);
                itemnew.Value = "/Images/Logo.png";
                itemnew.Update(out t_SqlWhere);
                IsOperation = true;
            }
        }
        // Assigns a freshly constructed SiteConfig only when an option was written, so requests
        // that change nothing keep the existing instance.
        if (IsOperation)
        {
            SitePublicValue.SiteConfig = new SitePublicStruct.SiteConfig();
        }

        // An empty url, either never stored or not resolved on this request, falls back to the
        // built-in header image.
        if (string.IsNullOrEmpty(url))
        {
            eHead_Img.ImageUrl = "/Admin/Images/left_top_1.jpg";
        }
        else
        {
            eHead_Img.ImageUrl = url;
        }

        // The short company name is preferred. The full name is used only when the short one is
        // null or empty.
        if (!string.IsNullOrEmpty(SitePublicValue.SiteInfo.CompanyShortName))
        {
            spLeftCompanyName.InnerText = SitePublicValue.SiteInfo.CompanyShortName;
        }
        else
        {
            spLeftCompanyName.InnerText = SitePublicValue.SiteInfo.Company;
        }

        // Every builder appends li elements inside this list. Builders that return early because
        // their device is disabled add nothing, which leaves the list empty.
        sbMenuHtml.Append("<div id='MainDiv'><ul>");
        // IndexPCContainer and SiteTypeManager both render the home menu. SiteCompanyPower renders
        // an empty list without an alert, and any other value alerts and still renders the empty
        // wrapper.
        switch (option)
        {
            case SitePublicEnum.Model.IndexPCContainer://首页下面栏目
            case SitePublicEnum.Model.SiteTypeManager:
                HomeManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.SiteContentManger:
                ContentManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.notpayorder:
                UserManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.DataControl:
                DataManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.SiteSetupPC:
                SysManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.SiteMobile: //手机
                MobileManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.Weixin://微信云网站
                WeixinManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.APP:   //APP
                AppManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.Handy:
                MarketManager(ref sbMenuHtml);
                break;
            case SitePublicEnum.Model.SiteCompanyPower:
                break;
            default:
                EIMS3_BPublicFunction.Alert(this.Page, "提供的操作参数不正确");
                break;
        }


        // Closes the wrapper and hands the whole string to the literal in one assignment.
        sbMenuHtml.Append("</ul></div>");
        ltMenuHtml.Text = sbMenuHtml.ToString();

        // Builds a javascript: link that asks the parent window to open ReplaceLogo.aspx in a 563
        // by 420 dialog. The return URL in "p" is URL-encoded so that its own "?deviceType=" query
        // stays inside that one parameter. With dataType 2, for example, both the dialog URL and
        // the encoded return URL carry deviceType=2. The link is set for non-owners too, even
        // though it is hidden for them.
        EditLogo.HRef = "javascript:window.parent.ShowDialog('更改LOGO','/Admin/StandardSite/SubPage/ReplaceLogo.aspx?isShowTitle=1&isAtFrame=0&deviceType=" + (int)dataType + "&p=" + HttpUtility.UrlEncode(EIMS3_BPublicFunction.GetUrl() + "/Admin/Others/ReturnEditLogo.aspx?deviceType=" + (int)dataType) + "',563,420)";
    }


    #region 网站应用类型
    /// <summary>
    /// 首页，PC云网站，微云网站，APP应用，微信应用
    /// </summary>
    private void HomeManager(ref StringBuilder sbHomeMenuHtml)
    {
        // Site URL prefix that is put in front of the admin paths and the left.aspx address passed
        // to LeftHyLink.
        string urlIndex = EIMS3_BPublicFunction.GetUrl();

        // Opens the single top-level item. Every entry below is nested inside it, and it is closed
        // after the branch ends.
        sbHomeMenuHtml.Append(@"
                <li class='topNavi'><span id='datamanager' onclick='return  changeNav(this); '>犀牛云网站管理</span>
                    <ul style='text-indent: 8px; list-style: none;'>");

        // Owners get a working link to every section with no device or rule checks. Non-owners get
        // each entry checked against device enablement or navigate rules, and get alert-only items
        // where access is missing.
        if (loginUser.IsOwer)
        {
            //首页
            sbHomeMenuHtml.Append(@"
                        <li class='selectli'><a href=""javascript:LeftHyLink('Home.aspx'," + (int)SitePublicEnum.Model.IndexPCContainer + @",1)"">首页</a></li>");
            //手机网站
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteMobile + ",-1,'" + urlIndex + "/Admin/left.aspx','','2')\">手机云网站</a></li>");
            //PC网站
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteContentManger + ",-1,'" + urlIndex + "/Admin/left.aspx','','1')\">PC云网站</a></li>");
            //APP网站
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.APP + ",-1,'" + urlIndex + "/Admin/left.aspx','','4')\">APP云网站</a></li>");
            //微信网站
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.Weixin + ",-1,'" + urlIndex + "/Admin/left.aspx','','3')\">微信云网站</a></li>");
            //电商运营
            if (DataListFunction.IsOpenEBuyOneService || SitePublicValue.Service.IsOpenMember)
            {
                // Owners are sent to OrderManger.aspx with third argument 5, while non-owners
                // (below) go to UserManager.aspx with 1. Both pass the notpayorder model value.
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/BusinessManger/OrderManger.aspx'," + (int)SitePublicEnum.Model.notpayorder + ",5,'" + urlIndex + "/Admin/left.aspx','','1')\">电商运营</a></li>");
            }
            else
            {
                // The entry is still rendered when the e-commerce services are off, but clicking
                // it only shows an alert.
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('ERROR，本网站暂未启用此功能，请联系网站管理者或者服务商开启！')\">电商运营</a></li>");
            }
            //云营销
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + ",-1,'" + urlIndex + "/Admin/left.aspx')\">云营销</a></li>");
            //数据库管理    
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",1,'" + urlIndex + "/Admin/left.aspx')\">数据库管理</a></li>");
            //网站设置
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/SysManager.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + ",1,'" + urlIndex + "/Admin/left.aspx')\">网站设置</a></li>");
        }
        else
        {
            // Fetches the current user again instead of reading the loginUser field; both come
            // from AdminUser.Current().
            AdminUser logininfo = AdminUser.Current();

            //首页
            if (logininfo.HasNavigateRule((long)SitePublicRules.NavigateRule.Index))
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('Home.aspx'," + (int)SitePublicEnum.Model.IndexPCContainer + ",1)\">首页</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('对不起，您没有权限访问此功能！')\">首页</a></li>");
            }
            //手机网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Mobile))
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteMobile + ",-1,'" + urlIndex + "/Admin/left.aspx','','2')\">手机云网站</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('本网站暂未开通手机云网站！')\">手机云网站</a></li>");
            }
            //PC网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.PC))
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteContentManger + ",-1,'" + urlIndex + "/Admin/left.aspx','','1')\">PC云网站</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('本网站暂未开通PC云网站！')\">PC云网站</a></li>");
            }
            //APP网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.APP))
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.APP + ",-1,'" + urlIndex + "/Admin/left.aspx','','4')\">APP云网站</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('本网站暂未开通APP云网站！')\">APP云网站</a></li>");
            }
            //微信网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Weixin))
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.Weixin + ",-1,'" + urlIndex + "/Admin/left.aspx','','3')\">微信云网站</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('本网站暂未开通微信云网站！')\">微信云网站</a></li>");
            }
            //电商运营
            if (DataListFunction.IsOpenEBuyOneService || SitePublicValue.Service.IsOpenMember)
            {
                // Uses the same service condition as the owner branch but a different target page
                // and third argument.
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Managers/UserManager.aspx'," + (int)SitePublicEnum.Model.notpayorder + ",1,'" + urlIndex + "/Admin/left.aspx','','1')\">电商运营</a></li>");
            }
            else
            {
                sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('ERROR，本网站暂未启用此功能，请联系网站管理者或者服务商开启！')\">电商运营</a></li>");
            }

            //云营销
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:LeftHyLink('" + urlIndex + "/Admin/Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + ",-1,'" + urlIndex + "/Admin/left.aspx')\">云营销</a></li>");

            // Database management and site settings are always alert-only for non-owners, whatever
            // rules they hold.
            sbHomeMenuHtml.Append("<li class='subli'><a href=\"javascript:alert('对不起，您没有权限访问此功能！')\">数据库管理</a></li>");
            //网站设置
            sbHomeMenuHtml.Append(@"
                        <li class='subli'><a href=""javascript:alert('对不起，您没有权限访问此功能！')"">网站设置</a></li>");
        }

        // Closes the inner list and the top-level item opened at the start of the method.
        sbHomeMenuHtml.Append(@"
                    </ul>
                </li>");
    }

    /// <summary>
    /// Builds the e-commerce menu. Each section is gated by a service flag and, for some, by a
    /// system rule, and they are emitted in a fixed order. subNavId ends up holding the span id of
    /// the first section rendered, because each `IsNullOrEmpty ? id : subNavId` keeps any earlier
    /// value. That section is expanded by script at the end. If no section renders, the user is
    /// sent back with an alert instead.
    /// </summary>
    private void UserManager(ref StringBuilder sbUserMenuHtml)
    {
       
        string subNavId = string.Empty;
        // Service flags taken once from DataListFunction.OpenServiceWithPower and used for all
        // sections below, except message notify, which reads SitePublicValue.Service.
        SitePublicStruct.CloudControlService ceService = DataListFunction.OpenServiceWithPower;

        EIMS3_BPublicFunction.BusinessPath();
        // Orders need both the shopping-cart service and the EBuyOrderManager rule. Logistics sits
        // inside the same block, so it appears only together with orders.
        if (ceService.IsOpenShoppingCar && GetSysPower((long)SitePublicRules.SystemRule.EBuyOrderManager))
        {
            // The return and exchange sub-menus are emitted with display:none, so they are in the
            // markup but not visible. The numeric arguments after each page name are passed
            // through to LeftHyLink as written.
            sbUserMenuHtml.Append(@"
                <li class='topNavi'><span id='orderManage' onclick='return  changeNav(this); '>订单管理</span>
                    <ul style='text-indent: 16px; list-style: none;display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderManger.aspx'," + (int)SitePublicEnum.Model.notpayorder + @",1,'','',1)"">待付款订单</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderManger.aspx',22,4,'','',1)"">待发货订单</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderManger.aspx',23,5,'','',1)"">已发货订单</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderManger.aspx',24,6,'','',1)"">已完成订单</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderManger.aspx',25,7,'','',1)"">无效订单</a></li>

                        <li class='subNav' style='display:none;'><span onclick='return hideSub(this);'>退货订单管理</span>
                            <ul style='text-indent: 24px; list-style: none; display:none'>
                                    <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ReturnOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalreturnOrder + @",33,'','',1)"">待审核退货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ReturnOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalreturnOrder + @",34,'','',1)"">待确认退货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ReturnOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalreturnOrder + @",35,'','',1)"">已完成退货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ReturnOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalreturnOrder + @",36,'','',1)"">已退回退货订单</a></li>
                            </ul>
                        </li>
                        <li class='subNav' style='display:none;'><span onclick='return hideSub(this);'>换货订单管理</span>
                            <ul style='text-indent: 24px; list-style: none; display:none'>
                                    <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExchangeOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalexchangeOrder + @",37,'','',1)"">待审核换货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExchangeOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalexchangeOrder + @",38,'','',1)"">待确认换货退货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExchangeOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalexchangeOrder + @",39,'','',1)"">已完成换货退货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExchangeOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalexchangeOrder + @",40,'','',1)"">已完成换货订单</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExchangeOrderList.aspx'," + (int)SitePublicRules.SystemRule.DvalexchangeOrder + @",41,'','',1)"">已退回换货订单</a></li>
                            </ul>
                        </li>
                    </ul>
                </li>");
            // subNavId is always empty at this point, so the orders section becomes the one
            // expanded whenever it is rendered.
            subNavId = string.IsNullOrEmpty(subNavId) ? "orderManage" : subNavId;

            //物流管理
            sbUserMenuHtml.Append(@"
                <li class='subTopNavi'><span id='logisticManage' onclick='return  changeNav(this); '>物流管理</span>
                    <ul style='text-indent: 16px; list-style: none; display:none;'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/CarriageCostView.aspx'," + (int)SitePublicEnum.Model.SiteLogisticsManager + @",7,'','',1)"">物流运费一览表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/CarriageWayList.aspx'," + (int)SitePublicEnum.Model.SiteLogisticsWayManager + @",8,'','',1)"">物流方式列表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/CarriageCompanyList.aspx'," + (int)SitePublicEnum.Model.SiteLogisticsCompanyManager + @",9,'','',1)"">物流公司列表</a></li>
                    </ul>
                </li>");
            // Keeps orderManage, because subNavId was set just above in the same block.
            subNavId = string.IsNullOrEmpty(subNavId) ? "logisticManage" : subNavId;

        }

        //通知内容设置
        if (SitePublicValue.Service.IsOpenMessageNotify)
        {
            // Message-notify settings check only the global service flag; no system rule is
            // required.
            sbUserMenuHtml.Append(@"
                <li class='subTopNavi'><span id='noticeContentSetup' onclick='return  changeNav(this); '>通知内容设置</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/NotilyUser.aspx',35,26,'','',1)"">注册成功通知设置</a></li>");
            // The order-status notification item is added only when the one-service e-commerce
            // flag is on.
            if (DataListFunction.IsOpenEBuyOneService)
            {
                sbUserMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=\"javascript:LeftHyLink('BusinessManger/NotilyOrder.aspx',35,27,'','',1)\">状态更改通知设置</a></li>");
            }
            sbUserMenuHtml.Append(@"<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ActiveUserCaptcha.aspx',35,28,'','',1)"">账号激活通知设置</a></li>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/FindPassword.aspx',35,29,'','',1)"">密码找回通知设置</a></li>
                    </ul>
                </li>");
            // For example, with orders off and notify on, subNavId becomes noticeContentSetup, and
            // later sections leave it unchanged.
            subNavId = string.IsNullOrEmpty(subNavId) ? "noticeContentSetup" : subNavId;
        }

        //会员管理
        if (ceService.IsOpenMember)
        {
            // The member section container appears whenever the member service is on. Its items
            // are rule-gated, so a user without any of those rules gets an empty list that can
            // still be the expanded section.
            sbUserMenuHtml.Append(@"
                <li class='topNavi'><span id='ebuyuserMgr' onclick='return  changeNav(this); '>会员管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>");
            // The member list and the permission sub-menu both need EBuyUserManager. Group and
            // grant items additionally need EBuyUserAuThority and their own rules.
            if (GetSysPower((long)SitePublicRules.SystemRule.EBuyUserManager))
            {
                sbUserMenuHtml.Append(@"<li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Managers/UserManager.aspx',19,1,'','',1)"">会员列表</a></li>");
                if (GetSysPower((long)SitePublicRules.SystemRule.EBuyUserAuThority))
                {
                    // Opens a nested list that is closed a few lines down, whichever child items
                    // were added to it.
                    sbUserMenuHtml.Append("<li class='subNav'><span onclick='return hideSub(this);'>权限管理</span>\r\n" +
                                                "                <ul style='text-indent: 16px; list-style: none;'>");
                    if (GetSysPower((long)SitePublicRules.SystemRule.EBuyUserGroup))
                    {
                        sbUserMenuHtml.Append(@"<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('SubManagers/UserGroupManager.aspx'," + (int)SitePublicEnum.Model.usergroups + @",2,'','',1)"">权限组管理</a></li>");
                    }
                    if (GetSysPower((long)SitePublicRules.SystemRule.EBuyUserGrant))
                    {
                        sbUserMenuHtml.Append(@"<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Managers/UserManager.aspx',19,3,'','',1)"">会员权限管理</a></li>");
                    }
                    sbUserMenuHtml.Append("</ul>\r\n                        </li>");
                }
            }
            // The registration-agreement item depends only on its own rule, not on
            // EBuyUserManager.
            if (GetSysPower((long)SitePublicRules.SystemRule.EBuyUserRegistered))
            {
                sbUserMenuHtml.Append(@"
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/UserAgreement.aspx',19,4,'','',1)"">编辑会员注册协议</a></li>");
            }

            sbUserMenuHtml.Append(@"</ul>
                </li>");
            subNavId = string.IsNullOrEmpty(subNavId) ? "ebuyuserMgr" : subNavId;
        }
        // Finance needs both the finance service flag and the EBuyFinanceManager rule.
        if (ceService.IsOpenFinanceMgr)
        {
            if (GetSysPower((long)SitePublicRules.SystemRule.EBuyFinanceManager))
            {
                //财务模块
                sbUserMenuHtml.Append(@"
                <li class='subTopNavi'><span id='ebuyfinanceMgr' onclick='return  changeNav(this); '>财务管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/UserCzRecord.aspx',35,23,'','',1)"">充值记录</a></li>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ArtificiallyCz.aspx',35,25,'','',1)"">手工充值</a></li>  
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/UserJyRecord.aspx',35,24,'','',1)"">交易记录</a></li>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/DayReport.aspx',35,26,'','',1)"">日收入明细统计表</a></li>
                          <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/MonthReport.aspx',35,27,'','',1)"">月度收入统计表</a></li>
                    </ul>
                </li>");
                subNavId = string.IsNullOrEmpty(subNavId) ? "ebuyfinanceMgr" : subNavId;
            }
        }
        // Data analysis checks only the IsOpenFinaceReport flag.
        if (ceService.IsOpenFinaceReport)
        {
            //数据分析
            sbUserMenuHtml.Append(@"
                <li class='subTopNavi'><span id='ebuyfinacereport' onclick='return  changeNav(this); '>数据分析</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/StatisticsReport.aspx',36,28,'','',1)"">商品销售统计表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ProductCategoryReport.aspx',36,29,'','',1)"">商品分类销售统计表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/TransactionReport.aspx',36,30,'','',1)"">会员交易统计表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ExpenditureReport.aspx',36,31,'','',1)"">会员消费统计表</a></li>
                        <li class='subli'style='display:none;' ><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/RebateReport.aspx',36,33,'','',1)"">会员返利统计表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/MarketTrendReport.aspx',36,34,'','',1)"">销售走势统计表</a></li>
                    </ul>
                </li>");
            subNavId = string.IsNullOrEmpty(subNavId) ? "ebuyfinacereport" : subNavId;
        }
        // The e-commerce settings section is gated by the same IsOpenFinaceReport flag, so it
        // appears exactly when data analysis does.
        if (ceService.IsOpenFinaceReport)
        {
            //电商设置
            sbUserMenuHtml.Append(@"
                <li class='subTopNavi'><span id='electronicCommerceSet' onclick='return  changeNav(this); '>电商设置</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/PayWayList.aspx'," + (int)SitePublicEnum.Model.SitePayManager + @",10,'','',1)"">支付方式设置</a></li>
                        <li class='subli' style='display:none;' ><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/OrderStatusSet.aspx'," + (int)SitePublicEnum.Model.SiteOrderManage + @",13,'','',1)"">订单状态设置</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/ShoppingCartSet.aspx'," + (int)SitePublicEnum.Model.SiteShoppingManage + @",12,'','',1)"">购物设置</a></li>
                    </ul>
                </li>");
            subNavId = string.IsNullOrEmpty(subNavId) ? "electronicCommerceSet" : subNavId;
        }
        // No section was rendered. An inline script is written straight to the response, ahead of
        // the page markup, to alert and go back one history step. The surrounding empty menu is
        // still rendered.
        if (string.IsNullOrEmpty(subNavId))
        {
            Response.Write("<script language='javascript'>alert('对不起,您没有权限访问当前功能');window.history.go(-1);</script>");
            return;
        }
        // Registers client script that expands the first rendered section by its span id.
        EIMS3_BPublicFunction.runScript("changeNav(document.getElementById('" + subNavId + "'))", this.Page);

    }
    #endregion


    #region PC数据库菜单&&手机数据库菜单
    /// <summary>
    /// 设置逻辑数据库
    /// </summary>
    private void DataManager(ref StringBuilder sbDataMenuHtml)
    {
        // Only owners get the database menu: one logical-database entry per device, each enabled
        // or alert-only depending on device enablement, then physical database, switch database
        // and database password entries.
        if (loginUser.IsOwer) //只有管理员登录才可以查看
        {
            sbDataMenuHtml.Append(@"<li class='topNavi'><span id='datamanager' onclick='return  changeNav(this); '>企业数据库</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>");
            //手机网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Mobile))
            {
                // The trailing LeftHyLink arguments differ for each device entry and are passed
                // through as written. The PC entry below omits the last two and carries the
                // selectli class.
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:LeftHyLink('Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",5,'','',2)\">手机逻辑数据库</a></li>");
            }
            else
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:alert('对不起,您未开通手机网站功能')\">手机逻辑数据库</a></li>");
            }
            //PC网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.PC))
            {
                sbDataMenuHtml.Append("<li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:LeftHyLink('Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",1)\">PC逻辑数据库</a></li>");
            }
            else
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:alert('对不起,您未开通PC网站功能')\">PC逻辑数据库</a></li>");
            }    
            //APP网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.APP))
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:LeftHyLink('Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",7,'','',4)\">APP逻辑数据库</a></li>");
            }
            else
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:alert('对不起,您未开通APP功能')\">APP逻辑数据库</a></li>");
            }    
            //微信网站
            if (SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Weixin))
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:LeftHyLink('Managers/DataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",6,'','',3)\">微信逻辑数据库</a></li>");
            }
            else
            {
                sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:alert('对不起,您未开通微信功能')\">微信逻辑数据库</a></li>");
            }    
            // Adds the physical-database link and closes the list and item opened at the start of
            // the owner branch.
            sbDataMenuHtml.Append("<li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);'  href=\"javascript:LeftHyLink('SubManagers/PhysicsDataManager.aspx'," + (int)SitePublicEnum.Model.DataControl + ",4)\">物理数据库</a></li>\r\n" +
            "                    </ul>\r\n" +
            "                </li>");
            sbDataMenuHtml.Append("<li class='subTopNavi'><span onclick='return  changeNav(this,true); '><a  href=\"javascript:LeftHyLink('SubManagers/ChangeDataBase.aspx'," + (int)SitePublicEnum.Model.DataControl + ",2)\">切换数据库</a></span></li>");
            sbDataMenuHtml.Append("<li class='subTopNavi'><span onclick='return  changeNav(this,true); '><a  href=\"javascript:LeftHyLink('SubManagers/DataPwsSet.aspx'," + (int)SitePublicEnum.Model.DataControl + ",3)\">设置数据库密码</a></span></li>");
            // Expands the enterprise-database section on load, using a jQuery selector for the
            // span created above.
            EIMS3_BPublicFunction.runScript("changeNav($('#datamanager'))", this.Page);
        }
        else
        {
            // Non-owners get two alert-only entries, and a script written straight to the response
            // that alerts and navigates back.
            sbDataMenuHtml.Append("<li class='subTopNavi'><span onclick='return  changeNav(this,true); '><a  href=\"javascript:alert('对不起，您没有此功能的访问权限')\">关联数据库</a></span></li>");
            sbDataMenuHtml.Append("<li class='subTopNavi'><span onclick='return  changeNav(this,true); '><a  href=\"javascript:alert('对不起，您没有此功能的访问权限')\">切换数据库</a></span></li>");
            Response.Write("<script language='javascript'>alert('对不起,您没有权限访问当前功能');window.history.go(-1);</script>");
        }

        sbDataMenuHtml.Append("</ul></li>");
    }
    #endregion


    #region 网站信息设置（基本信息，授权管理，api接口，权限管理等等）
    /// <summary>
    /// Emits fixed sections for site settings, app authorization, third-party services, SEO and
    /// permissions. No rule or service checks are made here, so every caller with option
    /// SiteSetupPC sees all of them.
    /// </summary>
    private void SysManager(ref StringBuilder sbSysMenuHtml)
    {

        sbSysMenuHtml.Append(@"
                <li class='topNavi'><span id='sysinfodata' onclick='return  changeNav(this); '>网站信息设置</span>
                    <ul style='text-indent: 8px; list-style: none;'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('SubManagers/ManagerInfo.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",2)"">管理权联系人</a></li>
                        <li class='subli' id='sys_1'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Managers/SysManager.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",1)"">网站基本资料</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/TDimShowSet.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",15)"">二维码显示设置</a></li>
                    </ul>
                </li>");
        // Opens the manager-contact page in the right frame on load, matching the first entry
        // marked selectli. Here the model value is passed as a quoted string rather than a number.
        EIMS3_BPublicFunction.runScript("LeftHyLink('SubManagers/ManagerInfo.aspx','" + (int)SitePublicEnum.Model.SiteSetupPC + "',2)", this.Page);

        // App authorization. The authorized-user list uses the literal 60 instead of an enum value
        // as its second argument.
        sbSysMenuHtml.Append(@"
                <li class='subTopNavi'><span onclick='return changeNav(this);'>应用授权</span>
                    <ul style='text-indent: 8px; list-style: none;display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/BackAppList.aspx'," + (int)SitePublicEnum.Model.Authorization + @",7)"">应用列表</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/AddAlreadyEimsId.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",8)"">添加授权</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/BackUserList.aspx',60,9)"">授权用户列表</a></li>
                    </ul>
                </li>");
        // Third-party services: the mail channel, the SMS channel, and shared login.
        sbSysMenuHtml.Append(@"
                <li class='subTopNavi'><span onclick='return  changeNav(this); '>第三方服务</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('ServerManagers/MailServer.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",3)"">邮箱通道</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('ServerManagers/SMSServer.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",4)"">短信通道</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('BusinessManger/SharableLogin.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",14)"">共享登录</a></li>
                    </ul>
                </li>");
        // SEO section. The static-page setting passes Model.seohtml, while the title setting
        // passes SiteSetupPC.
        sbSysMenuHtml.Append(@"
                <li class='subTopNavi'><span onclick='return  changeNav(this); '>title设置(SEO设置)</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('SubManagers/seoManager.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",5)"">title设置</a></li>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('SubManagers/SEOPageHtmlSet.aspx'," + (int)SitePublicEnum.Model.seohtml + @",12)"">页面静态化设置</a></li>
                    </ul>
                </li>");
        // The permission-group item is a span with its own hideSub handler that toggles the nested
        // list holding the create and list links.
        sbSysMenuHtml.Append(@"
                <li class='subTopNavi'><span onclick='return  changeNav(this); '>权限设置</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('edit/BackGPower.aspx?UserId=0&viewoption=view'," + (int)SitePublicEnum.Model.SiteSetupPC + @",6)"">权限地图</a></li>
                        <li class='subNav'><span onclick='return hideSub(this);' href=""javascript:LeftHyLink('edit/BackGPower.aspx?UserId=0&viewoption=view'," + (int)SitePublicEnum.Model.SiteSetupPC + @",10)"">权限组</span>
                            <ul style='text-indent: 16px; list-style: none; display:none'>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/AddBackPowerGroup.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",11)"">创建权限组</a></li>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Edit/BackGroupList.aspx'," + (int)SitePublicEnum.Model.SiteSetupPC + @",10)"">权限组列表</a></li>
                            </ul>
                        </li>
                    </ul>
                </li>");
    }
    #endregion


    #region 手机应用菜单：内容管理，类别管理
    /// <summary>
    /// If the mobile device is not enabled, the right frame is sent to the opening page and no
    /// items are added. Otherwise the mobile columns are loaded, the ancestor ids of nId are
    /// computed, and the tree is rendered from the root parent -1 at level 0.
    /// </summary>
    private void MobileManager(ref StringBuilder sbMobileMenuHtml)
    {
        //第二个参数设置为手机
        if (!SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Mobile))
        {
            EIMS3_BPublicFunction.runScript("GoRightUrl('/Admin/Managers/OpenMobilePage.aspx','" + (int)SitePublicEnum.Device.Mobile + "','','',2)", this.Page);
            return;
        }
        // getParentList appends to this string, so it must start empty.
        string parentIdList = "";
        // Loads all mobile columns ordered by [Order]. getParentList and getNavItem below depend
        // on this assignment.
        dtLimitList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.手机数据, string.Empty, "[Order]", 0, 0);
        // Passed as getNavItem's haveDefaultNavi argument, so it becomes true once any column has
        // been picked as the default selection.
        bool IsEle = false;
        //判断栏目选项权限
        bool haveDefaultNavi = false;
        getParentList(ref parentIdList, nId);
        // Renders the column tree starting from top-level columns, whose ParentId is -1.
        sbMobileMenuHtml.Append(getNavItem(-1, 0, ref IsEle, parentIdList, ref haveDefaultNavi));
        // Quick operations are shown for any positive IsOpenMobile value. Each href is chosen by a
        // system rule: a LeftHyLink call when the rule is granted, an alert otherwise.
        if (SitePublicValue.Service.IsOpenMobile > 0)
        {
            sbMobileMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption' onclick='return  changeNav(this); '>快捷辅助操作</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subNav'><span onclick='return hideSub(this);'>数据批量导入(数据导入)</span>
                            <ul style='text-indent: 16px; list-style: none;'>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.BachInforAdd) ? @"javascript:LeftHyLink('SubManagers/ImportProduct.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",3,'','',2)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">批量数据导入</a>
                                </li>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.ImportPic) ? @"javascript:LeftHyLink('Others/ImportImage.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",4,'','',2)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">图片导入</a>
                                </li>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.EditImageWater) ? @"javascript:LeftHyLink('Others/ImageWaterMark.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",4,'','',2)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">图片水印</a>
                                </li>
                            </ul>
                        </li>

                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.EditPageElement) ? @"javascript:LeftHyLink('Managers/PageElementManager.aspx'," + (int)SitePublicEnum.Model.SiteTypeManager + ",-100,'','',2)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">页面元素管理</a></li>
                    </ul>
                </li>
            ");
            // In addition, the open-mobile-site link is shown while the service is in the Test
            // state.
            if (SitePublicValue.Service.IsOpenMobile == (int)SitePublicEnum.OpenService.Test)
            {
                sbMobileMenuHtml.Append(@"
                      <li class='subTopNavi'><span id='shortoption2' onclick='return  changeNav(this); '>
                        <a onclick='return processRightUrl_2(this);' href=""javascript:LeftHyLink('/Admin/Managers/OpenMobilePage.aspx'," + (int)SitePublicEnum.Model.SiteMobile + @",-9,'','',2)"">开通手机云网站</a></span></li> 
                ");
            }
      }

        // When no column was chosen as default, or the user has no navigate rules, the
        // quick-operations section is expanded instead.
        if (!IsEle || loginUser.NavigateRules == null || (loginUser.NavigateRules != null && loginUser.NavigateRules.Count == 0))
        {
            EIMS3_BPublicFunction.runScript("changeNav($('#shortoption'))", this.Page);
        }
    }
    #endregion


    #region 微信菜单
    /// <summary>
    /// Same gate as the mobile menu. If WeChat is not enabled, the right frame goes to the opening
    /// page and nothing is added.
    /// </summary>
    private void WeixinManager(ref StringBuilder sbWeixinMenuHtml)
    {
        //第二个参数设置为微信
        if (!SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.Weixin))
        {
            EIMS3_BPublicFunction.runScript("GoRightUrl('/Admin/Managers/OpenWeixinPage.aspx','" + (int)SitePublicEnum.Device.Weixin + "','','',3)", this.Page);
            return;
        }
        // The cloud user-list call runs only while the cache flag is unset. The flag is set after
        // the call returns, so later requests skip the call until the cache entry is gone.
        if (!CacheData.Get<bool>("WeixinManager.RefreshBackUser"))
        {
            string jsonItems = string.Empty;
            SynCloudData item = SynCloudData.Create(SitePublicValue.SiteId);
            item.Cloud_Get_User_ImpowerList(out jsonItems);

            CacheData.Set("WeixinManager.RefreshBackUser", true);
        }
  

        // Filled by getParentList, although the WeChat path of getNavItem does not split or read
        // it.
        string parentIdList = "";
        bool isIterm = false;

        // Loads the WeChat columns. isIterm is set true right after, so the block below depends
        // only on IsOpenWeChat.
        dtLimitList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, string.Empty, "[Order]", 0, 0);
        isIterm = true;
        //判断栏目选项权限
        bool haveDefaultNavi = false;
        // Passed as getNavItem's haveDefaultNavi argument, so it only records whether some column
        // became the default.
        bool isActive = false;
        getParentList(ref parentIdList, nId);
        // The column tree is rendered only for account types 1 and 2. For any other type,
        // haveDefaultNavi stays false and the settings section is expanded at the end.
        if (SitePublicValue.SiteConfig.WeixinAccountType == 1 || SitePublicValue.SiteConfig.WeixinAccountType == 2)
        {
            sbWeixinMenuHtml.Append(getNavItem(-1, 0, ref haveDefaultNavi, parentIdList, ref isActive));
        }
        if (isIterm && SitePublicValue.Service.IsOpenWeChat > 0)
        {
            // Message, user, material and QR-code sections appear only for account type 1. The
            // settings section below appears for every type.
            if (SitePublicValue.SiteConfig.WeixinAccountType == 1)
            {
                sbWeixinMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption1' onclick='return  changeNav(this); '>微信消息管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinMessageManage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-1,'','',3)"">未读消息</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinMessageManage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-2,'','',3)"">已读消息</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinSatisticsMessage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-3,'','',3)"">消息统计</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinSatisticsService.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-4,'','',3)"">客服统计</a></li>
                    </ul>
                </li>
            ");
                sbWeixinMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption2' onclick='return  changeNav(this); '>用户管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinAttentionUsers.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-5,'','',3)"">关注用户列表</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinGroupsManage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-6,'','',3)"">用户组管理</a></li>
                        <li class='subNav'><span id='ebuyinnerletter' onclick='return hideSub(this); '>用户统计</span>
                            <ul style='text-indent: 16px; list-style: none; display:none'>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinStatisticsMonth.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-7,'','',3)"">按月份统计</a></li>
                                    <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinStatisticsRegion.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-8,'','',3)"">按地区统计</a></li>
                            </ul>
                        </li>
                    </ul>
                </li>
            ");
                sbWeixinMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption3' onclick='return  changeNav(this); '>素材管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinMaterialOperation.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-9,'','',3)"">图片</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinMaterialOperation.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-10,'','',3)"">语音</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinMaterialOperation.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-11,'','',3)"">视频</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('/Admin/Weixin/WeiXinManagerImgText.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-12,'','',3)"">图文</a></li>
                    </ul>
                </li>
            ");
                sbWeixinMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption4' onclick='return  changeNav(this); '>二维码管理</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinTwoDimenManage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-13,'','',3)"">二维码管理</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinTDimStatistics.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-14,'','',3)"">二维码关注统计</a></li>
                    </ul>
                </li>
            ");
            }
            sbWeixinMenuHtml.Append(@"<li class='subTopNavi'><span id='shortoption5' onclick='return  changeNav(this); '>微信设置</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>");
            // The welcome-message item is added for account types 1 and 2 only. The API settings
            // item is always present.
            if (SitePublicValue.SiteConfig.WeixinAccountType == 1 || SitePublicValue.SiteConfig.WeixinAccountType == 2)
            {
                sbWeixinMenuHtml.Append("<li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=\"javascript:LeftHyLink('WeiXin/WeiXinAttentionWelcome.aspx'," + (int)SitePublicEnum.Device.Weixin + ",-15,'','',3)\">关注欢迎语设置</a></li>");
            }
            sbWeixinMenuHtml.Append(@"<li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('WeiXin/WeiXinSetupAPI.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-16,'','',3)"">微信API设置</a></li>
                    </ul>
                </li>
            ");
            // The open-WeChat-site link is shown only while the service is in the Test state.
            if (SitePublicValue.Service.IsOpenWeChat == (int)SitePublicEnum.OpenService.Test)
            {
                sbWeixinMenuHtml.Append(@"
                      <li class='subTopNavi'><span id='shortoption2' onclick='return  changeNav(this); '>
                        <a onclick='return processRightUrl_2(this);' href=""javascript:LeftHyLink('/Admin/Managers/OpenWeixinPage.aspx'," + (int)SitePublicEnum.Device.Weixin + @",-100,'','',3)"">开通微信云网站</a></span></li>
                ");
            }
        }
        // Expands the WeChat settings section when no default column was picked, or when the user
        // holds no system rules.
        if (!haveDefaultNavi || loginUser.SystemRule == null || (loginUser.SystemRule != null && loginUser.SystemRule.Count == 0))
        {
            EIMS3_BPublicFunction.runScript("changeNav($('#shortoption5'))", this.Page);
        }
    }
    #endregion


    #region APP菜单
    /// <summary>
    /// If the APP device is not enabled, the right frame goes to the opening page and nothing is
    /// added. Otherwise the APP column tree is rendered, followed by fixed APP sections.
    /// </summary>
    private void AppManager(ref StringBuilder sbAppMenuHtml)
    {
        //第二个参数设置为APP
        if (!SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.APP))
        {
            EIMS3_BPublicFunction.runScript("GoRightUrl('/Admin/Managers/OpenAppPage.aspx','" + (int)SitePublicEnum.Device.APP + "','','',4)", this.Page);
            return;
        }
        string parentIdList = "";
        // Loads the APP columns. getParentList and getNavItem below read this list.
        dtLimitList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.APP数据, string.Empty, "[Order]", 0, 0);
        // Never changes, so the APP sections below are always added once the device is enabled.
        bool IsEle = true;
        //判断栏目选项权限
        bool haveDefaultNavi = false;
        // Passed in the isActive position of getNavItem.
        bool isActive = false;
        getParentList(ref parentIdList, nId);
        // APP renders through the recursive branch of getNavItem. There, an APP option opens the
        // default column's content link in the first check.
        sbAppMenuHtml.Append(getNavItem(-1, 0, ref haveDefaultNavi, parentIdList, ref isActive));
        if (IsEle)
        {
            EIMS3_BPublicFunction.EncryptString(SitePublicValue.SiteInfo.OwnerId + "," + SitePublicValue.SiteId+",4");
            sbAppMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption5' onclick='return  changeNav(this); '>APP相关</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('App/AppTorneNiaEmbedPage.aspx'," + (int)SitePublicEnum.Device.APP + @",-31,'','',4)"">基本信息</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('App/AppTorneNiaEmbedPage.aspx'," + (int)SitePublicEnum.Device.APP + @",-32,'','',4)"">关于</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('App/AppStatistics.aspx'," + (int)SitePublicEnum.Device.APP + @",-30,'','',4)"">统计</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('App/AppTorneNiaEmbedPage.aspx'," + (int)SitePublicEnum.Device.APP + @",-33,'','',4)"">APP分发</a></li>
                    </ul>
                </li>
            ");
            // Page-element management is the only quick operation for APP, and it is gated by the
            // EditPageElement rule.
            sbAppMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption' onclick='return  changeNav(this); '>快捷辅助操作</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.EditPageElement) ? @"javascript:LeftHyLink('Managers/PageElementManager.aspx'," + (int)SitePublicEnum.Model.SiteTypeManager + ",-100,'','',4)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">页面元素管理</a></li>
                    </ul>
                </li>
            ");
            // The open-APP-site link is shown only while the service is in the Test state.
            if (SitePublicValue.Service.IsOpenApp == (int)SitePublicEnum.OpenService.Test)
            {
                sbAppMenuHtml.Append(@"
                      <li class='subTopNavi'><span id='shortoption2' onclick='return  changeNav(this); '>
                        <a onclick='return processRightUrl_2(this);' href=""javascript:LeftHyLink('/Admin/Managers/OpenAppPage.aspx'," + (int)SitePublicEnum.Device.APP + @",-101,'','',4)"">开通APP云网站</a></span></li>
                ");
            }
        }
        // The changeNav script is registered when no default column was picked, or when the user
        // has no system rules.
        if (!haveDefaultNavi || loginUser.SystemRule == null || (loginUser.SystemRule != null && loginUser.SystemRule.Count == 0))
        {
            EIMS3_BPublicFunction.runScript("changeNav($('#shortoption1'))", this.Page);
        }
    }
    #endregion


    #region 营销服务菜单
    /// <summary>
    /// Emits a fixed list of seven links to the same embed page, told apart by the negative third
    /// argument. It also loads the PC column list and the ancestor ids.
    /// </summary>
    private void MarketManager(ref StringBuilder sbMarketMenuHtml)
    {
        string parentIdList = "";
        dtLimitList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, string.Empty, "[Order]", 0, 0);
        getParentList(ref parentIdList, nId);
        // Called with the owner id, site id and 4 joined by commas. The return value is not kept.
        EIMS3_BPublicFunction.EncryptString(SitePublicValue.SiteInfo.OwnerId + "," + SitePublicValue.SiteId + ",4");
        sbMarketMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption1' onclick='return  changeNav(this); '>云链</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-1,'','',5)"">我的链接管理</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-2,'','',5)"">我的外链列表</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-3,'','',5)"">我的内链列表</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-4,'','',5)"">待审核外链列表</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-5,'','',5)"">待审核内链列表</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-6,'','',5)"">增加外链</a></li>
                        <li class='selectli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=""javascript:LeftHyLink('Market/MarketEmbedPage.aspx'," + (int)SitePublicEnum.Model.Handy + @",-7,'','',5)"">增加内链</a></li>
                    </ul>
                </li>
            ");

        // The section is auto-expanded only when the user holds no system rules.
        if (loginUser.SystemRule == null || (loginUser.SystemRule != null && loginUser.SystemRule.Count == 0))
        {
            EIMS3_BPublicFunction.runScript("changeNav($('#shortoption1'))", this.Page);
        }
    }
    #endregion

    #region PC菜单
    /// <summary>
    /// 内容菜单设置
    /// PC管理、禁用的菜单将不在左侧显示（前台只显示启用状态的菜单）
    /// </summary>
    private void ContentManager(ref StringBuilder sbContentMenuHtml)
    {

        //第二个参数设置为PC
        if (!SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.PC))
        {
            // PC uses Model.SitePC as the second GoRightUrl argument, where the mobile, WeChat and
            // APP menus pass Device values.
            EIMS3_BPublicFunction.runScript("GoRightUrl('/Admin/Managers/OpenPCPage.aspx','" + (int)SitePublicEnum.Model.SitePC + "','','',1)", this.Page);
            return;
        }
        string parentIdList = "";

        bool IsEle = false;
        // Loads the PC columns. IsEle is set true right after, so the quick-operations block
        // depends only on the second condition.
        dtLimitList = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, string.Empty, "[Order]", 0, 0);
        IsEle = true;
        //判断栏目选项权限
        bool haveDefaultNavi = false;
        // Passed in the isActive position of getNavItem.
        bool isActive = false;
        getParentList(ref parentIdList, nId);
        sbContentMenuHtml.Append(getNavItem(-1, 0, ref haveDefaultNavi, parentIdList, ref isActive));
        // IsEnabled for PC is always true here, because the method returned earlier otherwise.
        if (IsEle && SitePublicFunction.IsEnabled((int)SitePublicEnum.Device.PC))
        {
            // Same quick-operation entries as the mobile menu, but with a final LeftHyLink
            // argument of 1 instead of 2.
            sbContentMenuHtml.Append(@"
                <li class='subTopNavi'><span id='shortoption' onclick='return changeNav(this); '>快捷辅助操作</span>
                    <ul style='text-indent: 8px; list-style: none; display:none'>
                        <li class='subNav'><span onclick='return hideSub(this);'>数据批量导入(数据导入)</span>
                            <ul style='text-indent: 16px; list-style: none;'>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.BachInforAdd) ? @"javascript:LeftHyLink('SubManagers/ImportProduct.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",3,'','',1)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">批量数据导入</a>
                                </li>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.ImportPic) ? @"javascript:LeftHyLink('Others/ImportImage.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",4,'','',1)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">图片导入</a>
                                </li>
                                <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.EditImageWater) ? @"javascript:LeftHyLink('Others/ImageWaterMark.aspx'," + (int)(SitePublicEnum.Model.SiteContentManger) + ",4,'','',1)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">图片水印</a>
                                </li>
                            </ul>
                        </li>

                        <li class='subli'><font class='left_Point'>·</font><a onclick='return processRightUrl(this);' href=" + (GetSysPower((long)SitePublicRules.SystemRule.EditPageElement) ? @"javascript:LeftHyLink('Managers/PageElementManager.aspx'," + (int)SitePublicEnum.Model.SiteTypeManager + ",-100,'','',1)" : "javascript:alert('对不起，您没有此功能的访问权限')") + @">页面元素管理</a></li>
                    </ul>
                </li>
            ");
            // The open-PC-site link is shown only while the service is in the Test state.
            if (SitePublicValue.Service.IsOpenPCSite == (int)SitePublicEnum.OpenService.Test)
            {
                sbContentMenuHtml.Append(@"
                      <li class='subTopNavi'><span id='shortoption2' onclick='return  changeNav(this); '>
                        <a onclick='return processRightUrl_2(this);' href=""javascript:LeftHyLink('/Admin/Managers/OpenPCPage.aspx'," + (int)SitePublicEnum.Model.SitePC + @",-101,'','',1)"">开通PC云网站</a></span></li>
                ");
            }
      }
        // Expands quick operations when no column was chosen as default, or when the user has no
        // system rules.
        if (!haveDefaultNavi || loginUser.SystemRule == null || (loginUser.SystemRule != null && loginUser.SystemRule.Count == 0))
        {
            EIMS3_BPublicFunction.runScript("changeNav($('#shortoption'))", this.Page);
        }
    }
    #endregion


    /// <summary>
    /// 菜单导航
    /// 菜单选项列表，取出用户授权组所允许的项目
    /// </summary>
    /// <param name="parentId">上级栏目ID</param>
    /// <param name="Level">菜单层级</param>
    /// <param name="haveDefaultNavi">是否已确定默认栏目</param>
    /// <param name="parentIdList">当前栏目的上级栏目ID列表</param>
    /// <param name="isActive">是否为选中状态</param>
    /// <returns></returns>
    private string getNavItem(long parentId, int Level, ref bool haveDefaultNavi,string parentIdList,ref bool isActive)
    {
        // Returns the markup for the visible columns under parentId at the given level. The
        // haveDefaultNavi flag is shared through ref across the whole recursion: the first column
        // that matches nId, or the first managed column when nId is -1, registers a
        // processRightUrl script for its link and blocks later matches. isActive lets a child mark
        // its parent as selected. For example, with nId 42 under top-level 7, the level-1 call
        // selects 42 and sets 7's IsSelect, so 7 renders as an expanded topNavi.
        StringBuilder sbNavRmtbody = new StringBuilder();
        // Property names read from each Navigate item through GetPropertyToString and
        // GetPropertyToBool.
        string strName = "Name";
        string strIsManage = "IsManage";
        //菜单层级越界
        if (Level >= 15)
        {
            return string.Empty;
        }
        // The WeChat path loops over the whole dtLimitList without filtering by parentId and does
        // not recurse. descendantstring stays empty, so only managed columns render. Callers pass
        // level 0, so each one becomes a top-level entry.
        if (dataType == SitePublicEnum.DeviceDataType.微信数据)
        {
            int z = 0;
            // Counts only the columns the user may see, because the rule check below skips the
            // rest before z is incremented.
            foreach (Navigate item in dtLimitList)
            {
                // Columns the user has no navigate rule for are skipped entirely and do not count
                // towards z.
                if (!loginUser.HasNavigateRule(item.ID)) continue;

                bool IsManage = item.GetPropertyToBool(strIsManage);
                bool IsSelect = false;
                string descendantstring = string.Empty;
                if (!haveDefaultNavi)
                {
                    //栏目选项
                    if (item.ID == nId || (nId == -1 && IsManage))
                    {
                        // The content link is the default for content, mobile and WeChat options;
                        // any other option opens the type link. The script targets the anchor id
                        // generated for this column further down.
                        if (option == SitePublicEnum.Model.SiteContentManger || option == SitePublicEnum.Model.SiteMobile || option == SitePublicEnum.Model.Weixin)
                        {
                            EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_content_" + item.ID + "'))", this.Page);
                        }
                        else
                        {
                            EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_type_" + item.ID + "'))", this.Page);
                        }
                        haveDefaultNavi = true;

                        //左侧选项样式

                        isActive = true;
                        IsSelect = true;
                    }
                }

                //栏目选项
                if (!haveDefaultNavi)
                {
                    // A second chance to pick a default. It also accepts an unmanaged column with
                    // descendant markup, which in this branch is always empty.
                    if (item.ID == nId || ((nId == -1 && IsManage) || (nId == -1 && !IsManage && !string.IsNullOrEmpty(descendantstring))))
                    {

                        if (option == SitePublicEnum.Model.SiteContentManger || option == SitePublicEnum.Model.SiteMobile)
                        {
                            EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_content_" + item.ID + "'))", this.Page);
                        }
                        else
                        {
                            EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_type_" + item.ID + "'))", this.Page);
                        }
                        haveDefaultNavi = true;

                        //左侧选项样式

                        isActive = true;
                        IsSelect = true;
                    }
                }
                // A column is rendered only if it is managed or has rendered descendants.
                // Unmanaged leaf columns produce no markup.
                if (IsManage || (!IsManage && !string.IsNullOrEmpty(descendantstring)))
                {
                    // Top-level entries use topNavi and are expanded when selected or equal to
                    // nId. Otherwise they use subTopNavi and are collapsed.
                    if (Level == 0)//头菜单
                    {
                        if (IsSelect || item.ID == nId)
                        {
                            sbNavRmtbody.Append("<li class=\"topNavi\"><span onclick=\"return changeNav(this); \">" + item.GetPropertyToString(strName) + "</span>");
                            // Indentation grows by 8px per level: for example 8px at level 0 and
                            // 16px at level 1.
                            sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none;display:block; '>");
                        }
                        else
                        {
                            sbNavRmtbody.Append("<li class=\"subTopNavi\"><span onclick=\"return changeNav(this); \">" + item.GetPropertyToString(strName) + "</span>");
                            sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:none;'>");
                        }

                    }
                    else//子菜单
                    {
                        // Below the top level, the first counted child is also expanded when no
                        // nId was given (z == 0).
                        if (IsSelect || item.ID == nId || (nId == -1 && z == 0))
                        {
                            sbNavRmtbody.Append("<li class=\"subNav\"><span onclick=\"return hideSub(this); \">" + item.GetPropertyToString(strName) + "</span>");
                            sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:block'>");
                        }
                        else
                        {
                            sbNavRmtbody.Append("<li class=\"subNav\"><span onclick=\"return hideSub(this); \">" + item.GetPropertyToString(strName) + "</span>");
                            if (item.ID == nId)
                            {
                                sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:block'>");
                            }
                            else
                            {
                                sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:none'>");
                            }
                        }
                    }
                    //内容管理
                    if (IsManage)
                    {
                        // Emits the content and type links whose ids, subli_content_ and
                        // subli_type_ followed by the column id, are the targets of the
                        // default-selection scripts. The last LeftHyLink argument is the current
                        // dataType.
                        sbNavRmtbody.Append("<li class=\"subli\"><font class='left_Point'>·</font><a  id='subli_content_" + item.ID + "'"
                            + "onclick=\"return processRightUrl(this);\" href=\"javascript:LeftHyLink('Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteContentManger
                            + "," + item.ID + ",'','',"
                            + (int)dataType
                            + ")\">内容管理</a></li>"
                    //类别管理
                    + " <li class=\"subli\"><font class='left_Point'>·</font><a  id='subli_type_" + item.ID + "'"
                            + " onclick=\"return processRightUrl(this);\" href=\"javascript:LeftHyLink('Managers/TypeManager.aspx'," + (int)SitePublicEnum.Model.SiteTypeManager
                            + "," + item.ID + ",'','',"
                            + (int)dataType
                            + ")\">类别管理</a></li> ");
                    }

                    sbNavRmtbody.Append(descendantstring);
                    sbNavRmtbody.Append(@"</ul>");
                    sbNavRmtbody.Append("</li>");
                }
                // Counts every column the loop did not skip.
                z++;
            }

        }
        else
        {
            // Ancestor ids of nId from getParentList, nearest parent first. For a chain 99→42→7
            // under root -1, the list is "42,7", so arr[0] is "42". An empty list splits into a
            // single empty string that matches no id.
            string[] arr = parentIdList.Split(',');

            List<SolteVex.Site.Business.Navigate.Public.Navigate> ListDataSource = dtLimitList;
            // Direct children of parentId. FindAll returns an empty list when there are none, and
            // the loop then produces an empty string.
            List<SolteVex.Site.Business.Navigate.Public.Navigate> ListDataSourceNew =
              ListDataSource.FindAll(item => item.ParentId == parentId);
            if (ListDataSourceNew == null && ListDataSourceNew.Count == 0)
            {
                return string.Empty;
            }
            int z = 0;
            // z counts every child in list order, including ones the rule check hides, so the z ==
            // 0 test below refers to the first child in the list even when that child is not
            // rendered.
            foreach (Navigate item in ListDataSourceNew)
            {
                bool IsManage = item.GetPropertyToBool(strIsManage);
                bool IsSelect = false;
                string descendantstring = string.Empty;
                // Columns without a navigate rule produce no markup and are not recursed into, so
                // their descendants are hidden too.
                if (loginUser.HasNavigateRule(item.ID))
                {
                    if (!haveDefaultNavi)
                    {
                        //栏目选项
                        if (item.ID == nId || (nId == -1 && IsManage))
                        {
                            // Unlike the WeChat branch, an APP option also opens the content link
                            // of the default column.
                            if (option == SitePublicEnum.Model.SiteContentManger || option == SitePublicEnum.Model.SiteMobile || option == SitePublicEnum.Model.Weixin || option == SitePublicEnum.Model.APP)
                            {
                                EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_content_" + item.ID + "'))", this.Page);
                            }
                            else
                            {
                                EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_type_" + item.ID + "'))", this.Page);
                            }
                            haveDefaultNavi = true;

                            //左侧选项样式

                            isActive = true;
                            IsSelect = true;
                        }
                    }

                    // Renders the children first. This item's IsSelect is passed as isActive, so a
                    // descendant that becomes the default marks this column as selected before its
                    // own markup is chosen.
                    descendantstring = getNavItem(item.ID, Level + 1, ref haveDefaultNavi, parentIdList, ref IsSelect);

                    //栏目选项
                    if (!haveDefaultNavi)
                    {
                        // After the children are rendered, an unmanaged column can still become
                        // the default when nId is -1 and its descendant markup is not empty. This
                        // happens only if no descendant already took the default.
                        if (item.ID == nId || ((nId == -1 && IsManage) || (nId == -1 && !IsManage && !string.IsNullOrEmpty(descendantstring))))
                        {

                            // In this second check only content and mobile options pick the
                            // content link; WeChat and APP options fall through to the type link.
                            if (option == SitePublicEnum.Model.SiteContentManger || option == SitePublicEnum.Model.SiteMobile)
                            {
                                EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_content_" + item.ID + "'))", this.Page);
                            }
                            else
                            {
                                EIMS3_BPublicFunction.runScript("processRightUrl($('#subli_type_" + item.ID + "'))", this.Page);
                            }
                            haveDefaultNavi = true;

                            //左侧选项样式

                            isActive = true;
                            IsSelect = true;
                        }
                    }
                    if (IsManage || (!IsManage && !string.IsNullOrEmpty(descendantstring)))
                    {
                        if (Level == 0)//头菜单
                        {
                            // The && binds tighter than ||, so a top-level column is expanded when
                            // it is selected, when it equals the ancestor id at index Level, or
                            // when it is nId itself.
                            if (IsSelect || (arr.Length > Level && arr[Level] == item.ID.ToString() || item.ID == nId))
                            {
                                sbNavRmtbody.Append("<li class=\"topNavi\"><span onclick=\"return changeNav(this); \">" + item.GetPropertyToString(strName) + "</span>");
                                sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none;display:block; '>");
                            }
                            else
                            {
                                sbNavRmtbody.Append("<li class=\"subTopNavi\"><span onclick=\"return changeNav(this); \">" + item.GetPropertyToString(strName) + "</span>");
                                sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:none;'>");
                            }

                        }
                        else//子菜单
                        {
                            if (IsSelect || item.ID == nId || (nId == -1 && z == 0))
                            {
                                sbNavRmtbody.Append("<li class=\"subNav\"><span onclick=\"return hideSub(this); \">" + item.GetPropertyToString(strName) + "</span>");
                                sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:block'>");
                            }
                            else
                            {
                                sbNavRmtbody.Append("<li class=\"subNav\"><span onclick=\"return hideSub(this); \">" + item.GetPropertyToString(strName) + "</span>");
                                // A collapsed child still opens its list when it is the ancestor
                                // at this level's index or is nId itself.
                                if ((arr.Length > Level && arr[Level] == item.ID.ToString()) || item.ID == nId)
                                {
                                    sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:block'>");
                                }
                                else
                                {
                                    sbNavRmtbody.Append("<ul style='text-indent: " + (8 * (Level + 1)) + "px; list-style: none; display:none'>");
                                }
                            }
                        }
                        //内容管理
                        if (IsManage)
                        {
                            // Same content and type link pair as in the WeChat branch, with ids
                            // the default-selection scripts depend on.
                            sbNavRmtbody.Append("<li class=\"subli\"><font class='left_Point'>·</font><a  id='subli_content_" + item.ID + "'"
                                + "onclick=\"return processRightUrl(this);\" href=\"javascript:LeftHyLink('Managers/ContentManager.aspx'," + (int)SitePublicEnum.Model.SiteContentManger
                                + "," + item.ID + ",'','',"
                                + (int)dataType
                                + ")\">内容管理</a></li>"
                        //类别管理
                        + " <li class=\"subli\"><font class='left_Point'>·</font><a  id='subli_type_" + item.ID + "'"
                                + " onclick=\"return processRightUrl(this);\" href=\"javascript:LeftHyLink('Managers/TypeManager.aspx'," + (int)SitePublicEnum.Model.SiteTypeManager
                                + "," + item.ID + ",'','',"
                                + (int)dataType
                                + ")\">类别管理</a></li> ");
                        }

                        // Nests the children's markup inside this column's list before closing it.
                        sbNavRmtbody.Append(descendantstring);
                        sbNavRmtbody.Append(@"</ul>");
                        sbNavRmtbody.Append("</li>");
                    }
                }
                z++;
            }
        }
        return sbNavRmtbody.ToString();
    }

    /// <summary>
    /// A true result means the logged-in user holds the given system rule. Menu builders use it to
    /// switch each link between LeftHyLink and an alert.
    /// </summary>
    private bool GetSysPower(long ruleId)
    {
        return loginUser.HasSystemRule(ruleId);
    }

    /// <summary>
    /// Walks up from navId through dtLimitList and appends each parent id with a leading comma. It
    /// stops at a ParentId of -1, at a missing row, or after five steps, and then trims the first
    /// comma. For 99→42→7→-1 the result is "42,7". The string is appended to, so callers must pass
    /// it empty, and dtLimitList must already be loaded.
    /// </summary>
    private void getParentList(ref string parentList, long navId)
    {
        // With navId -1, no column matches unless one has that id, so the result stays empty.
        SolteVex.Site.Business.Navigate.Public.Navigate NavRow = dtLimitList.Find(item => item.ID == navId);
        int j = 0;
        // The step limit caps the list at five ancestor ids, even for deeper trees or cyclic
        // parent links.
        while (NavRow != null && j++ < 5)
        {
            //栏目级别循环
            long parendId = NavRow.ParentId;
            if (parendId == -1)
            {
                break;
            }
            parentList += (NavRow.ParentId == -1 ? string.Empty : "," + NavRow.ParentId);
            NavRow = dtLimitList.Find(item => item.ID == parendId);
        }
        // Removes the comma left before the first appended id.
        parentList = parentList.TrimStart(',');
    }
}
