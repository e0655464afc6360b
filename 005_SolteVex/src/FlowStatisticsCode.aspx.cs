/*
 * Shows and saves the site's visit-statistics script option. On first load the stored script is
 * read into the text box. On save, account details from the query string are stored with the
 * script when all four required values are valid; otherwise only the script entry is updated. The
 * browser is then sent to the external statistics overview for the given user and site ids.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.OleDb;
using SolteVex.Site.Business;
using Shove;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class Admin_VisitSatistics_FlowStatisticsCode : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding only on the first request keeps an edited, posted-back script in the text box
        // from being overwritten before the save handler reads it.
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        EBOption ebOption = new EBOption();
        string info = String.Empty;
        // The out message from the lookup is not used here.
        txtCode.Text = ebOption.GetEBOptionValueById((long)SitePublicValue.OptionType.BaidiVisitScript,out info);
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        string email=String.Empty;
        int bdUserId=0;
        int bdSiteId=0;
        string bdName=String.Empty;
        string bdPassWord=String.Empty;
        string bdStatisticsCode = txtCode.Text.ToString();
        bool hasBaiduInfo = false;
        // StrToInt falls back to -1, so a missing or non-numeric id fails the greater-than-zero
        // test; bdEmail is not required and may be null.
        if (Request.QueryString["bdUserID"]!=null && Shove._Convert.StrToInt(Request.QueryString["bdUserID"],-1)>0 
            && Request.QueryString["bdSiteID"]!=null && Shove._Convert.StrToInt(Request.QueryString["bdSiteID"],-1)>0
            && Request.QueryString["bdName"]!=null && Request.QueryString["bdName"]!="" 
            && Request.QueryString["bdPassWord"]!=null && Request.QueryString["bdPassWord"]!="")
        {
            hasBaiduInfo = true;
            email=Request.QueryString["bdEmail"];
            bdUserId=Shove._Convert.StrToInt(Request.QueryString["bdUserID"],-1);
            bdSiteId=Shove._Convert.StrToInt(Request.QueryString["bdSiteID"],-1);
            bdName=Request.QueryString["bdName"];
            bdPassWord=Request.QueryString["bdPassWord"];
        }
        string info=String.Empty;
        EBOption ebOption = new EBOption();
        EBOption.Option[] options = new EBOption.Option[6];
        options[0].key = "Baidu_Visit_UserName";
        options[0].value = bdName;
        options[1].key = "Baidu_Visit_Password";
        options[1].value = bdPassWord;
        options[2].key = "Baidu_Visit_Email";
        options[2].value = email;
        options[3].key = "Baidu_Visit_UserId";
        options[3].value = bdUserId.ToString();
        options[4].key = "Baidu_Visit_SiteId";
        options[4].value = bdSiteId.ToString();
        options[5].key = "Baidu_Visit_Script";
        options[5].value = bdStatisticsCode.ToString();
        if (!hasBaiduInfo)
        {
            // Keeps only the script entry, so stored account values stay unchanged when the query
            // string lacks them.
            options = new EBOption.Option[] { options[5] };
        }
        if (!ebOption.UpdateValueByKey(options,out info))
        {
            // On failure the message returned by the update is replaced with a fixed alert text.
            info="保存失败！";
            SitePublicFunction.Alert(this.Page,info);
        }
        // With bdUserId 123 and bdSiteId 45 the path holds 123 as the user segment and ends with
        // siteId=45; without account info both values are 0.
        string url = "http://tongji.baidu.com/web/"+bdUserId+"/overview/sole?siteId="+bdSiteId;
        this.Page.Response.Redirect(url);
    }
}
