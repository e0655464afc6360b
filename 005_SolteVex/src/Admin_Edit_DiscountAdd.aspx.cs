/*
 * Adds or edits one quantity-range discount row in a dialog. On first load, BindData fills the
 * discount-type list: Amount is offered only when no TypeId is given, and Ratio is always offered.
 * For op=Edit it loads the row by Id. For op=Add it requires a ProductId or a TypeId. On confirm,
 * confirm_Click checks the quantities, then either updates the loaded row or adds a new one
 * through the collection. It closes the dialog on success and alerts on failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Shove;
using SolteVex.Site.Business;

public class Admin_Edit_DiscountAdd : AdminBasePage
{
    protected TextBox fromquantity;
    protected TextBox toquantity;
    protected DropDownList discounttype;
    protected TextBox discount;
    protected Button confirm;
    protected HtmlForm form1;

    protected System.Web.Profile.DefaultProfile Profile { get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; } }
    protected System.Web.HttpApplication ApplicationInstance { get { return this.Context.ApplicationInstance; } }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    private void BindData()
    {
        // Amount is added first, so it becomes the default choice for product-level discounts.
        // Category-level discounts get only Ratio.
        if (Request["TypeId"] == null)
        {
            discounttype.Items.Add(new ListItem(SolteVex.Site.Business.SitePublicEnum.DiscountType.Amount.ToString(), ((int)SolteVex.Site.Business.SitePublicEnum.DiscountType.Amount).ToString()));
        }
        discounttype.Items.Add(new ListItem(SolteVex.Site.Business.SitePublicEnum.DiscountType.Ratio.ToString(), ((int)SolteVex.Site.Business.SitePublicEnum.DiscountType.Ratio).ToString()));

        // Without op the form stays blank, and confirm_Click then does nothing because op matches
        // neither branch.
        if (Request["op"] == null)
        {
            return;
        }

        string op = Request["op"].ToString();

        if (op == "Edit")
        {
            if (Request["Id"] == null)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "请提供行号参数");
                return;
            }

            // A non-numeric Id becomes -1 before the lookup.
            long oID = Shove._Convert.StrToLong(Request["Id"].ToString(), -1);

            SolteVex.Site.Service.ProductDiscount m_cProduct = SolteVex.Site.Service.ProductDiscount.Create(oID);
            this.fromquantity.Text = m_cProduct.FromQuantity.ToString();
            this.toquantity.Text = m_cProduct.ToQuantity.ToString();
            this.discounttype.SelectedValue = ((int)m_cProduct.DiscountType).ToString();
            this.discount.Text = m_cProduct.Discount.ToString();
        }
        else if (op == "Add")
        {
            // Add mode only alerts when both keys are missing. The form is still shown.
            if (Request["ProductId"] == null && Request["TypeId"] == null)
            {
                EIMS3_BPublicFunction.Alert(this.Page, "请提供参数产品编号或类别编号");
                return;
            }
        }
    }

    protected void confirm_Click(object sender, EventArgs e)
    {
        // Each query value falls back to -1, or to an empty op, when it is absent or not a number.
        long oID = (Request["Id"] == null) ? -1 : Shove._Convert.StrToLong(Request["Id"].ToString(), -1);
        string op = (Request["op"] == null) ? string.Empty : Request["op"].ToString();
        long productID = (Request["ProductId"] == null) ? -1 : Shove._Convert.StrToLong(Request["ProductId"].ToString(), -1);
        long typeID = (Request["TypeId"] == null) ? -1 : Shove._Convert.StrToLong(Request["TypeId"].ToString(), -1);

        // Unparsable entries become 0. For example, "abc" in the to-quantity box gives 0 and is
        // rejected below. The from-quantity is not checked, so 0 is accepted there.
        int fromquantity = Shove._Convert.StrToInt(this.fromquantity.Text.ToString(), 0);
        int toquantity = Shove._Convert.StrToInt(this.toquantity.Text.ToString(), 0);
        double discount = Shove._Convert.StrToDouble(this.discount.Text.ToString(), 0.0f);

        // The to-quantity and the discount must both be greater than zero. Each failure alerts and
        // stops the save.
        if (toquantity <= 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "到数量必须大于零");
            return;
        }

        if (discount <= 0)
        {
            EIMS3_BPublicFunction.Alert(this.Page, "折扣必须大于零");
            return;
        }

        string strErr = string.Empty;
        if (op == "Edit")  //编辑产品折扣
        {
            SolteVex.Site.Service.ProductDiscount nd = SolteVex.Site.Service.ProductDiscount.Create(oID);

            nd.FromQuantity = fromquantity;
            nd.ToQuantity = toquantity;
            // The type comes from the selected list value, or -1 when that value is not numeric.
            nd.DiscountType = (SolteVex.Site.Business.SitePublicEnum.DiscountType)Shove._Convert.StrToInt(this.discounttype.SelectedItem.Value, -1);
            nd.Discount = discount;
            // Both branches store the discount with the Product way.
            nd.DiscountWay = SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay.Product;
            if (nd.Update(out strErr))
            {
                EIMS3_BPublicFunction.CloseDialog("修改成功", true);
                return;
            }
            else
            {
                EIMS3_BPublicFunction.Alert(this.Page, "修改失败");
                return;
            }
        }
        else if (op == "Add")  //增加产品折扣
        {
            // The same key check is repeated on postback. Here it returns without any message.
            if (Request["ProductId"] == null && Request["TypeId"] == null)
            {
                return; //对产品或类别设置折扣
            }

            SolteVex.Site.Service.ProductDiscount discount1 = SolteVex.Site.Service.ProductDiscount.Create();
            // Whichever key is missing stays -1. For example, ProductId=5 with no TypeId stores
            // RelationType -1 and RelationId 5.
            discount1.RelationType = typeID;
            discount1.RelationId = productID;
            discount1.FromQuantity = fromquantity;
            discount1.ToQuantity = toquantity;
            discount1.DiscountType = (SolteVex.Site.Business.SitePublicEnum.DiscountType)Shove._Convert.StrToInt(this.discounttype.SelectedItem.Value, -1);
            discount1.Discount = discount;
            discount1.DiscountWay = SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay.Product;
            // Add returns null on failure. The error text in strErr is not shown to the user.
            if (SolteVex.Site.Service.ProductDiscountCollection.Create().Add(discount1, out strErr) != null)
            {
                EIMS3_BPublicFunction.CloseDialog("添加成功", true);
                return;
            }
            else
            {
                EIMS3_BPublicFunction.Alert(this.Page, "添加失败");
                return;
            }
        }
    }
}
