/*
 * Edits one virtual-product price rule in T_Virtuals, for the product given by ProductId and the
 * rule given by Id. On first load BindData fills the reference-price dropdown from the product's
 * three price columns and restores the saved rule. btOk_Click recomputes the price from the chosen
 * discount type and writes four fields back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Shove;
using Shove.DatabaseFactory;
using SolteVex.Site.Business;
using SolteVex.Site.Business.Navigate.Base;
using SolteVex.Site.Business.Navigate.Public;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class Admin_Edit_VirtualConfig : AdminBasePage
{
    /// <summary>
    /// 页面加载(绑定页面)
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">包含事件数据的 EventArgs</param>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    /// <summary>
    /// 对界面的相关数据绑定 已配置的要自动取出相应数据
    /// </summary>
    private void BindData()
    {
        long typeId = Request["ProductId"] == null ? -1 : _Convert.StrToLong(Request["ProductId"].ToString(), -1);
        long ID = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);
        // Both IDs must be positive; otherwise the form stays empty.
        if (ID <= 0 || typeId <= 0)
            return;
        //先把商品的价格绑定到界面 方便查询
        BackLogic goProductInfo = new BackLogic();
        string errorInfo = string.Empty;
        DataTable dtProduct = goProductInfo.GetTableByNameWithCondition("T_Products", "Id=" + typeId.ToString(), out errorInfo);
        if (dtProduct == null || dtProduct.Rows.Count == 0)
            return;
        // Each option's value is a T_Products column name, and its price attribute holds that
        // column's value. btOk_Click uses the selected value as a column index.
        tbSelctPrice.Items.Add(new ListItem("会员价", "MemberPrice"));
        tbSelctPrice.Items[0].Attributes.Add("price", dtProduct.Rows[0]["MemberPrice"].ToString());
        tbSelctPrice.Items.Add(new ListItem("价格", "Price"));
        tbSelctPrice.Items[1].Attributes.Add("price", dtProduct.Rows[0]["Price"].ToString());
        tbSelctPrice.Items.Add(new ListItem("市场价", "MarketPrice"));
        tbSelctPrice.Items[2].Attributes.Add("price", dtProduct.Rows[0]["MarketPrice"].ToString());

        //从数据库中取数据进行绑定
        dtProduct = goProductInfo.GetTableByNameWithCondition("T_Virtuals", "Id=" + ID.ToString(), out errorInfo);
        if (dtProduct == null || dtProduct.Rows.Count == 0)
            return;
        //绑定编辑界面数据
        tbAccount.SelectedValue = dtProduct.Rows[0]["DiscountType"].ToString();
        tbSelctPrice.SelectedValue = dtProduct.Rows[0]["ReferencePrice"].ToString();
        // Type 1 is a percentage discount shown in the scale box and type 2 is a fixed price shown
        // in the fixed box; other types leave both boxes blank.
        if (dtProduct.Rows[0]["DiscountType"].ToString() == "1")
        {
            tbScalePrice.Text = dtProduct.Rows[0]["Discount"].ToString();
        }
        else if (dtProduct.Rows[0]["DiscountType"].ToString() == "2")
            tbFixedPrice.Text = dtProduct.Rows[0]["Price"].ToString();
    }

    /// <summary>
    /// 提交配置的数据(对相关的商品及会员组下针对此商品有可设置项 1少增加 2已编辑的重设)
    /// </summary>
    /// <param name="sender">引发事件的对象</param>
    /// <param name="e">包含事件数据的 EventArgs</param>
    protected void btOk_Click(object sender, EventArgs e)
    {
        long typeId = Request["ProductId"] == null ? -1 : _Convert.StrToLong(Request["ProductId"].ToString(), -1);
        long ID = Request["Id"] == null ? -1 : _Convert.StrToLong(Request["Id"].ToString(), -1);
        //开始组装数据
        int DiscountType = _Convert.StrToInt(tbAccount.SelectedValue, 0);
        string ReferencePrice = tbSelctPrice.SelectedValue;
        double discount = 1;
        double Price = 0;
        //判断优惠类型(已定值为准)
        BackLogic goProductInfo = new BackLogic();
        string errorInfo = string.Empty;
        DataTable dtProduct = goProductInfo.GetTableByNameWithCondition("T_Products", "Id=" + typeId.ToString(), out errorInfo);
        if (dtProduct == null || dtProduct.Rows.Count == 0)
            return;
        if (DiscountType == 1)//百分比优惠
        {
            // Unparsable text falls back to 1. The reference price times the discount gives the
            // price, so a Price column of 200 with a discount of 0.8 gives 160.
            discount = _Convert.StrToDouble(tbScalePrice.Text, 1);
            if (discount < 0 || discount > 1)
            {
                SitePublicFunction.Alert(this.Page, "折扣必须在0和1之间");
                return;
            }
            Price = _Convert.StrToDouble(dtProduct.Rows[0][ReferencePrice].ToString(), 0) * discount;
        }
        else if (DiscountType == 2)//固定价
        {
            // A fixed price keeps discount at its initial value of 1, so the check below passes.
            Price = _Convert.StrToDouble(tbFixedPrice.Text, 0);
        }
        else
        {
            return;
        }
        // A discount of exactly 0 passes the range check but stops here, with no save and no
        // message.
        if(discount<=0)
        { return; }
        Factory fc = new FactoryManager().factory;
        try
        {
            // Only the rule row matching Id is updated, and the factory is closed on both the
            // failure path and the success path.
            fc.Update("T_Virtuals", new Factory.FieldCollect("DiscountType", "Discount", "ReferencePrice", "Price")
                , new Factory.FieldValueCollect(DiscountType, discount, ReferencePrice, Price), "Id=" + ID.ToString());
        }
        catch (Exception ex)
        {
            fc.Close();
            SitePublicFunction.RecordError(ex);
            SitePublicFunction.Alert(this.Page, "操作失败");
            return;
        }
        fc.Close();

        EIMS3_BPublicFunction.CloseDialog("操作成功", true);
    }
}
