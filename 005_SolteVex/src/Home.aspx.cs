/*
 * Builds the admin home dashboard on the first request: service open and expiry dates, install
 * count, company name, days since two stored dates, and one panel per enabled device type (PC,
 * mobile, WeChat, app). For each panel, BindData fetches the managed navigates and SetDataView
 * adds one info user control per navigate, passing the current admin's rights taken from the
 * adminUser field. BindData also derives a star rating from the enabled device types and copies
 * the language option into a cookie and the selector.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.AdminRule;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using Navigate = SolteVex.Site.Business.Navigate.Public.Navigate;
using SolteVex.Site.Business.Navigate.Base;

public partial class Home : AdminBasePage
{
    /// <summary>
    /// 当前用户权限
    /// </summary>
    AdminUser adminUser = AdminUser.Current();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        #region 版本开始结束日期及用户数
        // Month and day are not zero-padded, so month 3 and day 2 render as 3月2日, followed by a
        // trailing space.
        var openTimer = SitePublicValue.SiteInfo.OpenTime;
        var expireTimer = SitePublicValue.SiteInfo.ExpireTime;
        if (!string.IsNullOrEmpty(openTimer.ToString()))
        {
            spOpenTime.InnerText = openTimer.Year + "年" + openTimer.Month + "月" + openTimer.Day + "日 ";
        }
        else
        {
            spOpenTime.InnerText = "----";
        }
        if (!string.IsNullOrEmpty(expireTimer.ToString()))
        {
            spExpireTime.InnerText = expireTimer.Year + "年" + expireTimer.Month + "月" + expireTimer.Day + "日 ";
        }
        else
        {
            spExpireTime.InnerText = "----";
        }
        spInstallCount.InnerText = SitePublicValue.SiteInfo.AppInstallCount.ToString();
        #endregion
        #region 系统基本信息
        spHomeCompanyName.InnerText = SitePublicValue.SiteInfo.Company;
        String siteIndustry = SitePublicValue.SiteInfo.Industry.ToString();

        // The PC container is cleared before SetDataView adds controls to it.
        this.navisPCList.Controls.Clear();
        #endregion
        #region 备份天数与上次数据提取天数
        // Reads the stored date under option key 11204, then shows it and the whole days since
        // then; the cast truncates, so 3.9 elapsed days displays as 3.
        DateTime LastBackDateTime = Option.GetDateTime(11204);
        TimeSpan TimeSpanTemp = System.DateTime.Now - LastBackDateTime;
        int LastBackDate = (int)TimeSpanTemp.TotalDays;
        string LastBackDataStr = LastBackDate.ToString();
        bottomLastBackdate.InnerText = LastBackDateTime.ToString("yyyy年MM月dd日hh时mm分ss秒");
        bottomSpaceDay.InnerText = LastBackDataStr;

        // The same calculation for option key 11078 fills the second date and day-count pair.
        LastBackDateTime = Option.GetDateTime(11078);
        TimeSpanTemp = System.DateTime.Now - LastBackDateTime;
        LastBackDate = (int)TimeSpanTemp.TotalDays;
        LastBackDataStr = LastBackDate.ToString();
        lastBackdate.InnerText = LastBackDateTime.ToString("yyyy年MM月dd日hh时mm分ss秒");
        spaceDay.InnerText = LastBackDataStr;
        #endregion



        // Gets the managed PC navigates ordered by [Order]. This list is fetched even when PC is
        // disabled, while each device list below is fetched only when its type is enabled.
        List<Navigate> sites = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.PC数据, "IsManage", "[Order]", 0, 0);

        AdminUser.Current();
        if (sites.Count == 0)
        {

            this.navisList.Visible = false;
        }

        // The PC panel stays visible only when the PC type is enabled and has at least one
        // navigate.
        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.PCTypeId))
        {
            if (sites.Count == 0)
            {
                this.navisList.Visible = false;
            }
            else
            {
                SetDataView(SitePublicEnum.DeviceDataType.PC数据, sites, navisPCList);

            }
        }
        else
        {
            this.navisList.Visible = false;
        }


        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.MobileTypeId))
        {
            // The sites variable is reused, so each device block works on its own freshly fetched
            // list.
            sites = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.手机数据, "IsManage", "[Order]", 0, 0);
            if (sites.Count == 0)
            {
                this.divM.Visible = false;
            }
            else
            {

                SetDataView(SitePublicEnum.DeviceDataType.手机数据, sites, navisMobileList);

            }
        }
        else
        {
            this.divM.Visible = false;
        }

        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.WeixinTypeId))
        {
            sites = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.微信数据, "IsManage", "[Order]", 0, 0);
            if (sites.Count == 0)
            {
                this.divWX.Visible = false;
            }
            else
            {

                SetDataView(SitePublicEnum.DeviceDataType.微信数据, sites, navisWeiXinList);
            }
        }
        else
        {
            this.divWX.Visible = false;
        }

        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.AppTypeId))
        {
            sites = NavigateCollection.Create().ChildrensByObject(SitePublicEnum.DeviceDataType.App, "IsManage", "[Order]", 0, 0);
            if (sites.Count == 0)
            {
                this.divAPP.Visible = false;
            }
            else
            {

                SetDataView(SitePublicEnum.DeviceDataType.App, sites, navisAPPList);
            }
        }
        else
        {
            this.divAPP.Visible = false;
        }

        // PC gives three stars and each other enabled type adds one, so PC plus WeChat gives four
        // and all four types give six. With none enabled, the three spans keep their markup text.
        string star = string.Empty;
        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.PCTypeId))
        {
            star = "★★★";
        }
        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.MobileTypeId))
        {
            star += "★";
        }
        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.WeixinTypeId))
        {
            star += "★";
        }
        if (SitePublicFunction.IsEnabled(SitePublicEnum.BaseData.AppTypeId))
        {
            star += "★";
        }
        if (!string.IsNullOrEmpty(star))
        {
            this.spContentQuality.InnerText = star;
            this.spMeshMarketQuality.InnerText = star;
            this.spMeshIntegrateAssess.InnerText = star;
        }
        // The language option defaults to s when empty and is saved to the Language cookie. It
        // selects item 1 only for t, and item 0 otherwise.
        string language = Option.GetString(11197);
        language = string.IsNullOrEmpty(language) ? "s" : language;
        SitePublicFunction.SaveCookieParas("Language", language, false);
        if (language == "t")
        {
            SelectLanguage.SelectedIndex = 1;
        }
        else
        {
            SelectLanguage.SelectedIndex = 0;
        }
    }


    /// <summary>
    /// Adds one EIMS_NaviagateInfo user control per navigate to the given container, skipping
    /// navigates whose DataTypeId is 12.
    /// </summary>
    private void SetDataView(SitePublicEnum.DeviceDataType deviceType, List<Navigate> navigates, HtmlGenericControl container)
    {
        foreach (Navigate site in navigates)
        {
            if ((int)(site.DataTypeId) == 12)
            {
                continue;
            }
            UserControl a = (UserControl)LoadControl("~/Admin/Controls/EIMS_NaviagateInfo.ascx");
            // The loaded control must implement SolteVex.Ajax.Admin.INavigatInfor, or this cast
            // throws.
            SolteVex.Ajax.Admin.INavigatInfor asite = (SolteVex.Ajax.Admin.INavigatInfor)a;
            asite.NaviId = (int)site.ID;
            asite.DataType = (int)deviceType;
            // Passes whether the current admin has a rule for this navigate, using the adminUser
            // field set when the page instance was created.
            asite.BindData(adminUser.HasNavigateRule(site.ID));
            // The ID combines the navigate ID and the device type, so the same navigate in two
            // containers gets distinct IDs; navigate 5 with device value 2 becomes naviInfo5_2.
            a.ID = "naviInfo" + site.ID + "_" + (int)deviceType;
            a.Attributes.Add("BaseClass", "EIMS_NaviagateInfo");
            container.Controls.Add(a);
        }
    }
}
