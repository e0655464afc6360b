/*
 * Renders the admin list of top-level image-text materials for a WeChat account. On first load it
 * redirects to the setup page unless the app settings are complete. It then either handles a
 * delete request (op=del) or counts and lists materials, optionally filtered by a title keyword,
 * newest first, into the imgtext_left repeater. As each row binds, a nested repeater is filled
 * with that material's Childrens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business.WeiXin;
using Shove;
using SolteVex.Site.Business;

public partial class Admin_WeiXin_WeiXinUploadImgText : AdminBasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            if (!SolteVex.Ajax.Admin.WeiXinData.CheckCompleteAppSet())
                Response.Redirect("WeiXinSetupAPI.aspx");
            BindData();
        }
    }
    private void BindData()
    {
        string strInfo = string.Empty;
        string op = Shove._Web.Utility.FilteSqlInfusion(this.Page.Request["op"]);
        int id;
        if (op == "del")
        {
            id = Shove._Convert.StrToInt(this.Page.Request["id"], -1);
            // Deletes the material and every row whose ParentId is that id, so id=7 builds "Id=7
            // or ParentId=7". A missing or non-positive id falls through to the failure alert.
            if (id > 0 && WXMaterialCollection.Create().Remove("Id=" + id + " or ParentId=" + id, out strInfo))
            {
                SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "删除成功", "WeiXinManagerImgText.aspx?option=3&nId=-12&dataType=3");
                return;
            }
            SolteVex.Site.Business.SitePublicFunction.Alert(this.Page, "删除失败");
            return;
        }
        int ps = 20;
        string key = Shove._Web.Utility.FilteSqlInfusion(this.Page.Request["key"]);
        // Only parent entries are listed: those whose ParentId is null or -1.
        string condition = "Type=" + (int)SitePublicEnum.WXMessageType.ImgText + " and (ParentId is null or ParentId=-1)";
        int totallPages = 0;
        int pi = Shove._Convert.StrToInt(this.Page.Request["PageIndex"], 1);
        if (!string.IsNullOrEmpty(key))
            condition += " and [Title] like '%" + key + "%'";
        WXMaterialCollection wxmc = WXMaterialCollection.Create();
        int tableRows = wxmc.Count(condition);
        // With no matching rows both counters show "0" and the repeater is left unbound.
        if (tableRows == 0)
        {
            page_rowCount.InnerText = "0";
            page_totallPage.InnerText = "0";
            return;
        }
        page_rowCount.InnerText = tableRows.ToString();
        // SplitPage takes the row count and page size of 20, gets pi by ref and returns the total
        // page count shown beside the row count.
        int startIndex = SolteVex.Site.Business.SitePublicFunction.SplitPage(tableRows, ps, ref pi, out totallPages);
        page_totallPage.InnerText = totallPages.ToString();
        List<WXMaterial> list = wxmc.ChildrensByObject(condition, "[DateTime] desc", 0, 0, out strInfo);
        imgtext_left.DataSource = list;
        imgtext_left.DataBind();
    }
    protected void imgtext_left_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
        {
            // The cast below needs WXMaterial items, so DataRowView items are skipped.
            if (e.Item.DataItem.GetType().Name == "DataRowView")
                return;
            WXMaterial wmm_memory = (WXMaterial)e.Item.DataItem;
            // Looks through the item's direct child controls by type name, and binds each Repeater
            // found to the material's children.
            for (int i = 0; i < e.Item.Controls.Count; i++)
            {
                string t = e.Item.Controls[i].GetType().Name;
                if (t == "Repeater")
                {
                    Repeater rptImagList = (Repeater)e.Item.Controls[i];
                    rptImagList.DataSource = wmm_memory.Childrens;
                    rptImagList.DataBind();
                }
            }
        }
    }
}
