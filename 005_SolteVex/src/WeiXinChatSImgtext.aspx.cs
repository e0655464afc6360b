/*
 * Handles an admin listing of news-type materials. On first load it may delete a material and its
 * children named in the query string, then counts and binds one page of rows with ParentId -1,
 * newest first, optionally filtered by title keyword. The outer repeater's item handler binds each
 * material's Childrens to its nested repeater.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.WeiXin;

public partial class WeixinChatSImgtext : AdminBasePage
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
        string strErr = string.Empty;
        string op = Page.Request["op"] == null ? string.Empty : Page.Request["op"].ToString();
        if (op == "del")
        {
            // A missing or non-numeric id gives -1, so nothing is deleted and the listing still
            // runs.
            long lId = Shove._Convert.StrToInt(Page.Request["id"], -1);
            // Removes the row and every row whose ParentId equals it; if removal fails the method
            // returns early, leaving counters and repeater unset.
            if (lId > 0 && !WXMaterialCollection.Create().Remove("Id=" + lId + " or ParentId=" + lId, out strErr))
            {
                return;
            }
        }

        int lengthEachPage = 10;
        string strWhere = "Type=" + (int)SitePublicEnum.WXMessageType.News + " and ParentId=-1";
        string key = Page.Request["key"] == null ? string.Empty : Page.Request["key"].ToString();
        key = Utility.FilteSqlInfusion(key);
        int PageIndex = 0;
        // Defaults to page 1; SplitPage takes it by ref, writes the total page count to PageIndex
        // and returns the row offset used as skip.
        int PageNo = Shove._Convert.StrToInt(Page.Request["PageIndex"], 1);
        if (!string.IsNullOrEmpty(key))
        {
            // Doubling single quotes keeps the keyword inside the LIKE string literal.
            strWhere += " and [Title] like '%" + key.Replace("'", "''") + "%'";
        }
        WXMaterialCollection wxMaterials = WXMaterialCollection.Create();
        int imgTextNumber = wxMaterials.Count(strWhere);
        // With no matches both counters show 0 and the repeater stays unbound.
        if (imgTextNumber == 0)
        {
            page_rowCount.InnerText = "0";
            page_totallPage.InnerText = "0";
            return;
        }
        page_rowCount.InnerText = imgTextNumber.ToString();
        int skip = SitePublicFunction.SplitPage(imgTextNumber, lengthEachPage, ref PageNo, out PageIndex);
        page_totallPage.InnerText = PageIndex.ToString();
        imgtext_left.DataSource = wxMaterials.ChildrensByObject(strWhere, "[DateTime] desc", skip, lengthEachPage, out strErr);
        imgtext_left.DataBind();
    }

    /// <summary>
    /// 绑定数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void imgtext_left_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            // DataRowView items are not WXMaterial objects, so they get no child binding.
            if (e.Item.DataItem.GetType().Name == "DataRowView")
            {
                return;
            }

            WXMaterial obj = (WXMaterial)e.Item.DataItem;
            // Only direct child controls are scanned; every nested Repeater found gets the same
            // Childrens list.
            for (int ix = 0; ix < e.Item.Controls.Count; ix++)
            {
                if (e.Item.Controls[ix].GetType().Name == "Repeater")
                {
                    Repeater repeatChild = (Repeater)e.Item.Controls[ix];
                    repeatChild.DataSource = obj.Childrens;
                    repeatChild.DataBind();
                }
            }
        }
    }
}
