/*
 * On first load, sets the edit-columns link to open the column-display editor for this list's
 * option, nId and dataType in an 800 by 450 dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Site.Service;
using SolteVex.Site.Business;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using Shove;

public partial class Admin_BusinessManger_PayWayList : AdminBasePage
{
    #region 页面载入
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    //绑定数据
    private void BindData()
    {
        int sqlid = _Convert.StrToInt(Request["dataType"], 1);
        // option and nId are read with ToString directly, so the request must carry both.
        string option = System.Web.HttpContext.Current.Request["option"].ToString().ToLower();
        string nId = System.Web.HttpContext.Current.Request["nId"].ToString();
        // The values are URL-encoded for the query, and the URL is then JavaScript-string-encoded
        // for the single-quoted onclick argument.
        string url = "../Edit/ChangeColDisplay.aspx?option=" + HttpUtility.UrlEncode(option) + "&nId=" + HttpUtility.UrlEncode(nId) + "&dataType=" + sqlid;
        editChangeColDisplay.Attributes.Add("onclick", "JqueryDialog.Open('编辑表显示字段', '" + HttpUtility.JavaScriptStringEncode(url) + "', 800, 450)");
    }


    #endregion
}
