/*
 * Lists WeChat image materials eight per page, newest first, optionally filtered by a title
 * keyword from the key query value. It counts the matches, lets SitePublicFunction.SplitPage fix
 * the page index and page count, writes both totals into the pager spans, and binds that page of
 * rows to img_repeat.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;
using Shove;
using Shove._Web;

public partial class WeixinChatSImages : AdminBasePage
{
    //====================重写基类函数====================
    #region

    /// ***********************************************************************************
    /// 名    称：Page_Load
    /// 功    能：
    /// 入口参数：sender：对象
    ///           e：事件变量
    /// 出口参数：无
    /// 创建日期：2012/2/17
    /// 调用提示：
    /// ***********************************************************************************
    protected void Page_Load (object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            BindData();
        }
    }

   

    #endregion

    //===================== ====================

    #region
    /// ***********************************************************************************
    /// 名    称：BindData
    /// 功    能：绑定
    /// 入口参数：
    /// 出口参数：无
    /// 创建日期：2012/2/18
    /// 调用提示：
    /// ***********************************************************************************
    private void BindData ()
    {
        string strKeyWord = Page.Request["key"] == null ? string.Empty : Page.Request["key"].ToString();
        // The keyword passes through FilteSqlInfusion before it is placed in the filter.
        strKeyWord = Shove._Web.Utility.FilteSqlInfusion(strKeyWord);

        // The filter always limits rows to the image message type. A keyword adds a LIKE on Title
        // with quotes doubled, so key=news matches any title containing "news".
        string where = "Type=" + (int)SitePublicEnum.WXMessageType.Image;

        if (!string.IsNullOrEmpty(strKeyWord))
        {
            where = where + " and [Title] like '%" + strKeyWord.Replace("'", "''") + "%'";
        }

        WXMaterialCollection wxmc = WXMaterialCollection.Create();

        int totalCount = wxmc.Count(where);

        if (totalCount == 0)
        {
            // With no matches both spans show 0. The row count is written again just below, and
            // the page total comes from SplitPage.
            page_rowCount.InnerText = "0";
            page_totallPage.InnerText = "0";
        }

        page_rowCount.InnerText = totalCount.ToString();

        int pageSize = 8;
        int totalPage = 0;
        // PageIndex defaults to 1 when it is absent or non-numeric. SplitPage takes it by ref, so
        // the value used for the query may be adjusted.
        int pageIndex = _Convert.StrToInt(Page.Request["PageIndex"], 1);
        string strErr = string.Empty;

        // SplitPage returns count and gives back totalPage through out. count and pageSize then
        // select the rows of the current page.
        int count = SitePublicFunction.SplitPage(totalCount, pageSize, ref pageIndex, out totalPage);



        page_totallPage.InnerText = totalPage.ToString();


        // The same where clause is used for the count and the rows, so the totals match the list.
        // Rows are sorted by [DateTime] descending.
        img_repeat.DataSource = wxmc.ChildrensByObject(where, "[DateTime] Desc", count, pageSize, out strErr);
        img_repeat.DataBind();
    }

  
    #endregion

   
}
