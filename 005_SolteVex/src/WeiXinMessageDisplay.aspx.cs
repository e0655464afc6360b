/*
 * Shows a stored item's title and body on a plain page, picking the source from the nType query
 * value. 1 reads a Product, 2 reads News, and -1000 reads a WXMaterial's Title and Description.
 * Any other value shows a fixed message instead. The body becomes the page content and the title
 * becomes the page title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove._Web;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Public;
using SolteVex.Site.Business.WeiXin;
using SolteVex.Site.Service;
using Product = SolteVex.Site.Service.Product;

public partial class Admin_WeiXin_WeiXinMessageDisplay : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if ( !IsPostBack )
        {
            BindData();
        }
    }

    public void BindData()
    {
        // A missing or non-numeric nType or Id falls back to -1, so a missing nType lands in the
        // final else branch.
        int iType = Shove._Convert.StrToInt(Request["nType"], -1);
        int id = Shove._Convert.StrToInt(Request["Id"], -1);
        string strErr = string.Empty;
        string content = string.Empty;
        string title = string.Empty;
        if (iType == 1)
        {
            Product o = Product.Create( id );
            title = o.GetPropertyToString( SitePublicEnum.DeviceDataType.ValueBefore , "Name" );
            content = o.GetPropertyToString(SitePublicEnum.DeviceDataType.ValueBefore, "Introduce");
        }
        else if (iType == 2)
        {
            News o = News.Create( id );
            title = o.GetPropertyToString( SitePublicEnum.DeviceDataType.ValueBefore , "Title" );
            content = o.GetPropertyToString( SitePublicEnum.DeviceDataType.ValueBefore , "Content" );
        }
        else if (iType == -1000)
        {//动态生成
            WXMaterial m = WXMaterial.Create(id);
            title = m.Title;
            content = m.Description;
        }
        else
        {
            this.content.InnerText = "无效的数据！";
            return;
        }
        // The body is assigned to InnerHtml, so markup in the stored content is rendered rather
        // than shown as text.
        this.content.InnerHtml = content;
        this.Page.Title = title;
    }
}
