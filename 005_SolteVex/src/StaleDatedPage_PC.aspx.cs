/*
 * Shows the notice for a PC cloud site that is either not opened or expired. On first load it
 * fills the device label, the company and site name from the site info, and a hint with links for
 * paying and opening the site. The status text comes from the service's IsOpenPCSite flag.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
public partial class Admin_StaleDatedPagePC : System.Web.UI.Page
{
    //===================== ====================

    #region

    //===================== Event ====================

    /// ***********************************************************************************
    /// 名    称：Page_Load
    /// 功    能：页面载入时,显示站点未开通或已过期的提示
    /// 入口参数：sender 事件触发者
    ///           e 事件参数
    /// 出口参数：无
    /// 创建日期：2008-1-16
    /// 调用提示：无
    /// ***********************************************************************************
    protected void Page_Load (object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.labDevice.Text = "PC云网站";
            // The hint is set as raw InnerHtml, so its anchors render as links; the first opens in
            // the parent frame.
            this.content.InnerHtml = "<a href='http://site.example/' target='_parent'>登陆移动云网站销售官网</a>&nbsp;或下载<a href='http://download.example/Download/Setup.rar'>犀牛客户端</a>进行付款开通。";
            this.labCompany.Text = SitePublicValue.SiteInfo.Company;
            this.labSiteName.Text = SitePublicValue.SiteInfo.SiteName;
            // Only 0 shows "not opened" (未开通); any other value of IsOpenPCSite is shown as expired
            // (已过期).
            if (SitePublicValue.Service.IsOpenPCSite==0)
            {
                this.labPastDueHint.Text = "未开通！";
            }
            else
            {
                this.labPastDueHint.Text = "已过期！";
            }
        }
    }
    #endregion
}
