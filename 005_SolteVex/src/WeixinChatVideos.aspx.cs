/*
 * Lists video materials in pages of eight, newest first, optionally filtered by a title key from
 * the query string. The matching videos are bound to videos_repeat, with the row and page counters
 * filled in.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Web.UI.WebControls;

public partial class Admin_WeiXin_WeixinChatVideos : AdminBasePage
{


    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        string key = Page.Request["key"] == null ? string.Empty : Page.Request["key"].ToString();
        key = Utility.FilteSqlInfusion(key);
        // Unlike the news list, no ParentId condition is added, so every video row can match.
        string strWhere = "Type=" + (int)SitePublicEnum.WXMessageType.Video;
        if (!string.IsNullOrEmpty(key))
        {
            // Single quotes are doubled after FilteSqlInfusion so that the key stays inside the
            // quoted LIKE pattern.
            strWhere += " and [Title] like '%" + key.Replace("'", "''") + "%'";
        }

        WXMaterialCollection wxMaterials = WXMaterialCollection.Create();
        int videoNumber = wxMaterials.Count(strWhere);
        if (videoNumber == 0)
        {
            page_rowCount.InnerText = "0";
            page_totallPage.InnerText = "0";
        }
        string strErr = string.Empty;
        page_rowCount.InnerText = videoNumber.ToString();
        int lengthEachPage = 8;
        int PageIndex = 0;
        int PageNo = Shove._Convert.StrToInt(Page.Request["PageIndex"], 1);
        // PageNo comes from the PageIndex query value and defaults to 1. SplitPage may change it
        // through ref, outputs the total page count, and returns the number of rows to skip.
        int skip = SitePublicFunction.SplitPage(videoNumber, lengthEachPage, ref PageNo, out PageIndex);
        page_totallPage.InnerText = PageIndex.ToString();
        videos_repeat.DataSource = wxMaterials.ChildrensByObject(strWhere, "[DateTime] desc", skip, lengthEachPage, out strErr);
        videos_repeat.DataBind();
    }
}
