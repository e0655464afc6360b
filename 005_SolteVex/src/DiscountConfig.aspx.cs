/*
 * Shows the wholesale discount levels for a product type or for a single product, and for product
 * requests also fills a navigation and type picker. Page_Load works only on the first request.
 * With a TypeId, it hides the picker area and binds discounts directly. Without one, it fills the
 * picker through VirtualBindData and hides the warning title. It then binds discounts only when
 * the nId navigation has a data type above 1, the product content exists and that content's type
 * has product discount switched on. DiscountBindData picks the rows through GetProductDisCount and
 * GetTypeDisCount, which follow product and parent-type links. discountlist_RowDataBound tags each
 * bound row with its record id.
 */
using System;
using System.Web;
using System.Web.Security;
using Shove;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using SolteVex.Ajax.Admin;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SitePublicEnum;
using ProductDiscount = SolteVex.Site.Service.ProductDiscount;

public class DiscountConfig : AdminBasePage, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlGenericControl warningtitle;
    protected GridView discountlist;
    protected HtmlGenericControl datalist;
    protected HtmlGenericControl divDiscount;
    protected DropDownList tdNavi;
    protected DropDownList tdTypeId;
    protected HtmlGenericControl divVirtualData;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup below runs on the first request only; postbacks keep what was bound then.
        if (IsPostBack) return;

        // -1 stands for a missing or non-numeric value in all three query parameters.
        int nId = Shove._Convert.StrToInt(Request["nId"], -1);
        int TypeId = Shove._Convert.StrToInt(Request["TypeId"], -1);
        long ProductId = Shove._Convert.StrToLong(Request["ProductId"],-1);

        // Without a TypeId the page serves a product, and the navigation and content checks below
        // must pass before discounts are shown.
        if (TypeId == -1)
        {
            this.warningtitle.Visible = false;
            this.VirtualBindData();
            int option = Shove._Convert.StrToInt(Request["option"], -1);
            int dataType = Shove._Convert.StrToInt(Request["dataType"], 1);
            SolteVex.Site.Business.Navigate.Public.Navigate navi = SolteVex.Site.Business.Navigate.Public.Navigate.Create((long)nId);
            // A navigation with ID 0, or with a data type of 1 or lower, gets no discount section.
            if (navi.ID > 0 && navi.DataTypeId > 1)
            {
                SolteVex.Site.Business.Navigate.Base.IDataContent content = navi.CreateContent(ProductId);
                // A content ID below 1 means ProductId did not resolve to a record, so an alert is
                // shown and nothing is bound.
                if (content.ID < 1)
                {
                    SitePublicFunction.Alert(this.Page, "无效的参数");
                    return;
                }
                //判断该类别是否开启打折
                if (!DataListFunction.GetTypeOpenService(nId, (int)content.TypeId).IsOpenProductDiscount)
                {
                    this.divDiscount.Visible = false;
                    return;
                }
                this.DiscountBindData();
            }
            else
            {
                this.divDiscount.Visible = false;
                return;
            }
        }
        else
        {
            // When a type is given, the product picker area is hidden and discounts are bound from
            // the type.
            this.divVirtualData.Visible = false;
            this.DiscountBindData();
        }
    }
    private void DiscountBindData()
    {
        // The ids are read again from the request here rather than passed in from Page_Load.
        long TypeId = Shove._Convert.StrToLong(Request["TypeId"], -1);
        long ProductId = Shove._Convert.StrToLong(Request["ProductId"], -1);

        string errorMsg = string.Empty;

        System.Collections.Generic.List<ProductDiscount> dataList = null;
        // TypeId takes precedence when both ids are given, and only wholesale discount rows are
        // fetched in either case.
        if (TypeId>0)
        {
            dataList = GetTypeDisCount(TypeId, ProductDiscountWay.Wholesale);
        }
        else if (ProductId>0)
        {
            dataList = GetProductDisCount(ProductId, ProductDiscountWay.Wholesale);
        }
        else
        {
            // If neither id is positive, the dialog is closed with this message and nothing is
            // bound.
            EIMS3_BPublicFunction.CloseDialog("类别ID和产品ID必须提供其一个", false);
            return;
        }
        // A null or empty result replaces the list area with a red, centered notice instead of
        // showing an empty grid.
        if (dataList == null || dataList.Count == 0)
        {
            datalist.InnerHtml ="<p style=\"text-align:center;color:red;\">当前未设置打折</p>";
            return;
        }
        // Each item gets a 1-based __LineId property in list order before binding, so three levels
        // become 1, 2 and 3.
        int Line = 1;
        foreach (ProductDiscount buyLevel in dataList)
        {
            buyLevel.SetProperty("__LineId", Line);
            Line++;
        }
        this.discountlist.DataSource = dataList;
        this.discountlist.DataBind();
    }
    private System.Collections.Generic.List<SolteVex.Site.Service.ProductDiscount> GetTypeDisCount(long typeId, ProductDiscountWay disWay)
    {
        string errorMsg=string.Empty;
        SolteVex.Site.Service.ProductType discountParentType=SolteVex.Site.Service.ProductType.Create(typeId);
        // A type whose DiscountParentId is 1 or more uses its parent type's discount rows instead
        // of its own.
        if(discountParentType.DiscountParentId<1||discountParentType.DiscountParentId<1)
        {
            // The filter is built as text, so typeId 5 gives TypeId=5 and DiscountWay= followed by
            // the enum's integer value; errorMsg is not read afterwards.
            return ProductDiscountCollection.Create().ChildrensByObject("TypeId=" + typeId + " and DiscountWay=" + (int)disWay, string.Empty, 0, 0, out errorMsg);
        }
        else
        {
            return ProductDiscountCollection.Create().ChildrensByObject("TypeId=" + discountParentType.DiscountParentId + " and DiscountWay=" + (int)disWay, string.Empty, 0, 0, out errorMsg);
        }
    }
    private System.Collections.Generic.List<SolteVex.Site.Service.ProductDiscount> GetProductDisCount(long productid, ProductDiscountWay disWay)
    {
        string errorMsg = string.Empty;
        SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(productid);
        // A product with no DiscountTypeId of its own falls back to its type's discounts, which
        // may in turn come from the parent type; otherwise its own product-level rows are queried.
        if (product.DiscountTypeId < 1)
        {
            return this.GetTypeDisCount(product.TypeId,disWay);
        }
        else
        {
            return ProductDiscountCollection.Create().ChildrensByObject("ProductId=" +product.ID + " and DiscountWay=" + (int)disWay, string.Empty, 0, 0, out errorMsg);
        }
    }
    private void VirtualBindData()
    {
        // 设置导航下拉列表
        System.Collections.Generic.List<SolteVex.Site.Business.Navigate.Public.Navigate> navigates = SolteVex.Site.Business.Navigate.Public.NavigateCollection.Create().ChildrensByObject("TypeID=12", string.Empty, 0, 0);

        this.tdNavi.Items.Add(new ListItem("请选择栏目", "-1"));

        if (navigates == null || navigates.Count == 0)
        {
            return;
        }

        foreach (SolteVex.Site.Business.Navigate.Public.Navigate navigate in navigates)
        {
            this.tdNavi.Items.Add(new ListItem(navigate.Name, navigate.ID.ToString()));
        }

        // The picker is preselected only when the product has a ReleVirtualType that resolves to
        // an existing VirtualType record.
        SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(Shove._Convert.StrToLong(Request["ProductId"], -1));
        if (product.ReleVirtualType < 1)
        {
            return;
        }
        SolteVex.Site.Business.Navigate.Public.VirtualType virtualType = SolteVex.Site.Business.Navigate.Public.VirtualType.Create(product.ReleVirtualType);
        if (virtualType.ID < 1)
        {
            return;
        }
        // Selecting the virtual type's navigation determines which types are loaded into the list
        // below.
        this.tdNavi.SelectedValue = virtualType.NavigateId.ToString();

        // 设置类别下拉列表
        SolteVex.Site.Business.Navigate.AdminRule.AdminUser loginUser = SolteVex.Site.Business.Navigate.AdminRule.AdminUser.Current();

        long naviId = Shove._Convert.StrToLong(this.tdNavi.SelectedValue, -1);

        // Only types of that navigation for which the current admin user holds a navigate rule are
        // offered.
        System.Collections.Generic.List<SolteVex.Site.Business.Navigate.Base.IDataType> types = SolteVex.Site.Business.Navigate.Public.Navigate.Create(naviId).TypeCollection.ChildrensByObject("NavigateId=" + naviId, string.Empty, 0, 0).FindAll(item => (loginUser).HasNavigateRule(item.NavigateId, item.ID));

        foreach (SolteVex.Site.Business.Navigate.Base.IDataType type in types)
        {
            this.tdTypeId.Items.Add(new ListItem(type.GetPropertyToString("Name"), type.ID.ToString()));
        }
        // Assigning a SelectedValue that is not among the items throws, so a ReleVirtualType
        // missing from the filtered list leaves the default selection in place.
        try
        {
            this.tdTypeId.SelectedValue = product.ReleVirtualType.ToString();
        }
        catch
        {
        }
        // The type list is given an empty display style only after a virtual type has been found.
        this.tdTypeId.Style.Add("display", "");
    }

    protected void discountlist_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header and footer rows are skipped; other rows are tagged only when they carry a data
        // item.
        if(e.Row.RowType==DataControlRowType.Header||e.Row.RowType==DataControlRowType.Footer)
        {
            return;
        }
        // Each bound ProductDiscount is read through the IService interface, and its ID becomes
        // the row's BindId attribute.
        SolteVex.Site.Service.Base.IService service = (SolteVex.Site.Service.Base.IService)e.Row.DataItem;
        if (service != null)
        {
            e.Row.Attributes.Add("BindId", service.ID.ToString());
        }
    }
}
