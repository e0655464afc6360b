/*
 * Lists voice materials five per page, newest first, optionally filtered by a title keyword. The
 * row count and the PageIndex query value go through SplitPage. SplitPage may adjust pi by ref,
 * and it returns the start index that ChildrensByObject uses to fetch one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;

public partial class WeixinChatSVoice : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }
    private void BindData()
    {
        // The keyword goes through FilteSqlInfusion before entering the LIKE clause. For example,
        // key=abc gives the voice type condition followed by "and [Title] like '%abc%'".
        string key = Shove._Web.Utility.FilteSqlInfusion(this.Page.Request["key"]);
        string condition = "Type=" + (int)SitePublicEnum.WXMessageType.Voice;
        if (!string.IsNullOrEmpty(key))
            condition += " and [Title] like '%" + key + "%'";
        WXMaterialCollection wxmc = WXMaterialCollection.Create();
        int tableRows = wxmc.Count(condition);
        if (tableRows == 0)
        {
            page_rowCount.InnerText = "0";
            page_totallPage.InnerText = "0";
        }
        string errMsgInfo = string.Empty;
        // The count is written again here, so the zero case above ends with the same "0".
        page_rowCount.InnerText = tableRows.ToString();
        int ps = 5;
        int totallPages = 0;
        // A missing or non-numeric PageIndex starts at page 1.
        int pi = Shove._Convert.StrToInt(this.Page.Request["PageIndex"], 1);
        int startIndex = SolteVex.Site.Business.SitePublicFunction.SplitPage(tableRows, ps, ref pi, out totallPages);
        page_totallPage.InnerText = totallPages.ToString();
        List<WXMaterial> list = wxmc.ChildrensByObject(condition, "[DateTime] desc", startIndex, ps, out errMsgInfo);
        voice_repeat.DataSource = list;
        voice_repeat.DataBind();
    }
}
