/*
 * Handles the return after services are opened. It reads the comma-separated service codes in t,
 * reloads the site's service state, and registers a client script that opens the matching admin
 * page through the left menu. It then reruns site-type configuration when either of two options is
 * set and configures the Weixin data when code 2 is present. Last, it refreshes the cached admin
 * menu.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using SolteVex.Site.Log;
using SolteVex.Site.Cache;

public partial class OpenServerCallBack : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The codes are wrapped in commas so that membership tests match whole codes: t="0,2"
            // becomes ",0,2,", which contains ",2,", while ",12," would not. A missing t becomes
            // ",-1,", and so does t="-1".
            string parameter = Page.Request["t"] == null ? ",-1," : "," + Page.Request["t"].ToString().Trim(',') + ",";
            SitePublicFunction.RecordMsg("开通回调参数：" + parameter);           
           
            if (parameter == ",-1,")//未知
            {
                SitePublicFunction.SysError(new Exception("无效的回调参数！"));
                return;
            }            

            
            string[] paramArray = parameter.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
            SitePublicValue.RefreshService();
            string script = string.Empty;
            string url = "Default.aspx";
            // Several codes open the service configuration step on Default.aspx. A single code 0
            // to 3 opens the PC, mobile, Weixin or App page, and any other single code leaves the
            // script empty.
            if (paramArray.Length > 1)//开通多种服务
            {
                script = "LeftHyLink(\"" + url + "\", " + ((int)StepEnum.ServiceConfig).ToString() + ", -1, \"/Admin/left.aspx\", '', '');";
            }
            else if (paramArray[0] == "0")//开通PC端
            {
                script = "LeftHyLink(\"/Admin/Managers/OpenPCPage.aspx\"," + ((int)StepEnum.PC).ToString() + ", -1, \"/Admin/left.aspx\", '', '1');";
            }
            else if (paramArray[0] == "1")//开通手机端
            {
                script = "LeftHyLink(\"/Admin/Managers/MobileManager.aspx\", " + ((int)StepEnum.Mobile).ToString() + ", -1, \"/Admin/left.aspx\", '', '2');";
            }
            else if (paramArray[0] == "2")//开通微信平台
            {
                script = "LeftHyLink(\"/Admin/Managers/OpenWeixinPage.aspx\"," + ((int)StepEnum.Weixin).ToString() + ", -1, \"/Admin/left.aspx\", '', '3');";
            }
            else if (paramArray[0] == "3")//开通APP平台
            {
                script = "LeftHyLink(\"/Admin/Managers/OpenAppPage.aspx\", " + ((int)StepEnum.App).ToString() + ", -1, \"/Admin/left.aspx\", '', '4');";
            }
            ClientScript.RegisterClientScriptBlock(GetType(), Guid.Empty.ToString(), "" + script + "", true);

            string errorInfo = string.Empty;
            SiteTorneniaConfigData configData = new SiteTorneniaConfigData();
            // Site-type configuration runs before the Weixin step; its errorInfo is overwritten by
            // the Weixin call and is not reported.
            if (Option.GetBoolean(11115L) || Option.GetBoolean(11153L))
            {
                configData.TorneniaConfigSiteType(false, false, out errorInfo);
            }
            if (parameter.Contains(",2,"))
            {
                //微信
                if (!configData.TorneniaConfigWeixin(out errorInfo))
                {
                    SitePublicFunction.Alert(Page, "配置微信数据时失败");
                }
            }

            RuntimeLog.Write.Info("刷新后台页面缓存");
            // Runs after every configuration call, so the rebuilt menu cache includes the services
            // just opened.
            CachePage.RefreshAdminPage();//配置好服务后刷新一次后台菜单缓存
        }
    }
}
