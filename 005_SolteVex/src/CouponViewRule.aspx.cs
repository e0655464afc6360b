/*
 * Shows one coupon type: its name, the range of products it applies to, and its discount tiers
 * serialized for client script. The F8_CouponTypes row decides the range through ReleType. The
 * F8_CouponDiscount rows become a string that the page's script reads as config.rules. An error or
 * a missing type row returns early and leaves the labels and the script empty.
 */
using SolteVex.Site.Business;
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// 优惠券规则配置
/// </summary>
public class Admin_Business_CouponViewRule : AdminBasePage
{
    protected Label typeName;
    protected Label usingRange;
    protected HtmlGenericControl runScript;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            this.BindData();
        }
    }
    /// <summary>
    /// 绑定数据
    /// </summary>
    private void BindData()
    {
        int typeId = Shove._Convert.StrToInt(Request["TypeId"], 1);
        SiteBackGroundLogic.BackLogic blogic = new SiteBackGroundLogic.BackLogic();
        string errMsg = string.Empty;

        DataTable data = blogic.GetTableByNameWithCondition("F8_CouponTypes", "id=" + typeId, out errMsg);
        if (!string.IsNullOrEmpty(errMsg))
        {
            return;
        }

        if (data == null || data.Rows.Count == 0)
        {
            return;
        }

        this.typeName.Text = data.Rows[0]["Name"].ToString(); 

        // ReleType 1 lists product types and 2 lists products, both chosen by the comma-separated
        // ReleIds. ReleType 3 means all products, and any other value leaves usingRange unset. An
        // empty ReleIds becomes -1, so the IN list is never empty.
        if (data.Rows[0]["ReleType"].ToString() == "1")
        {
            data = blogic.GetTableByNameWithCondition("T_ProductTypes", "Id in (" + (string.IsNullOrEmpty(data.Rows[0]["ReleIds"].ToString()) ? "-1" : data.Rows[0]["ReleIds"].ToString()) + ")", out errMsg);
            string names=string.Empty;
            foreach (DataRow row in data.Rows)
            {
                // Names are built with a leading comma that is trimmed afterwards. For example,
                // rows A and B give ",A,B" and then "A,B".
                names+=","+row["Name"].ToString(); 
            }
            usingRange.Text = "指定类别(" + names.TrimStart(',') + ")";
        }
        else if (data.Rows[0]["ReleType"].ToString() == "2")
        {
            data = blogic.GetTableByNameWithCondition("T_Products", "Id in (" + (string.IsNullOrEmpty(data.Rows[0]["ReleIds"].ToString()) ? "-1" : data.Rows[0]["ReleIds"].ToString()) + ")", out errMsg);
            string names=string.Empty;
            foreach (DataRow row in data.Rows)
            {
                names+=","+row["Name"].ToString();
            }

            usingRange.Text = "指定产品(" + names.TrimStart(',') + ")";
        }
        else if (data.Rows[0]["ReleType"].ToString() == "3")
        {
            this.usingRange.Text = "全部类别(所有产品)";
        }

        data = blogic.GetTableByNameWithCondition("F8_CouponDiscount", "TypeId="+typeId, out errMsg);

        // An error here returns before the script is written, so the config variable is then
        // absent from the page.
        if (!string.IsNullOrEmpty(errMsg))
        {
            return;
        }

        string configString = string.Empty;

        if (data != null && data.Rows.Count > 0)
        {
            foreach (DataRow row in data.Rows)
            {
                // Each discount row becomes DiscountType,MinFrom,MaxFrom,DiscountValue, and rows
                // are joined by '|'. For example, two rows give "1,0,100,5|2,100,500,10".
                configString += (String.IsNullOrEmpty(configString) ? row["DiscountType"].ToString() + "," + row["MinFrom"].ToString() + "," + row["MaxFrom"].ToString() + "," + row["DiscountValue"].ToString() : "|" + row["DiscountType"].ToString() + "," + row["MinFrom"].ToString() + "," + row["MaxFrom"].ToString() + "," + row["DiscountValue"].ToString());
            }
        }

        string scriptString = "<script type=\"text/javascript\">";
        scriptString += "var config={rules:'" + configString + "'}";
        scriptString += "</script>";
        this.runScript.InnerHtml=scriptString;

    }
}
