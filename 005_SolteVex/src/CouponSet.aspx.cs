/*
 * Builds the client-side settings for the coupon setup page as an inline script that assigns a
 * JavaScript object named config. The "nId" query value chooses the coupon kind: 42 reads the
 * cash-coupon numbering and template settings from EBOption, and 40 reads the gift-coupon ones.
 * For either kind the object also carries that kind's non-deleted face values. The public
 * couponType field holds the kind's label.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using SolteVex.Site.Business;
using SolteVex.Site.Service;
using static SolteVex.Site.Business.SiteBackGroundLogic;

public partial class CouponSet1 : AdminBasePage
{
    /// <summary>
    /// Label of the chosen coupon kind; it stays empty for any nId other than 42 or 40.
    /// </summary>
    public string couponType=string.Empty;

    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindData();
        }
    }

    #region BindData 绑定数据
    private void BindData()
    {
        int optionId = Request["nId"] == null ? -1 : Shove._Convert.StrToInt(Request["nId"].ToString(), -1);
       
        couponType=optionId==42?"现金优惠券":(optionId==40?"礼品优惠券":string.Empty);
        // Coupon-type code used in the face-value query: nId 42 gives 1, 40 gives 2, anything else
        // -1.
        int CouponType=optionId == 42 ? 1: (optionId == 40 ? 2 : -1);
        string sConfig = "<script type=\"text/javascript\">var config={";
        string error = string.Empty;
        BackLogic logic = new BackLogic();
        //现金或者礼品券面值
        DataTable dtMoney = logic.GetTableByNameWithCondition("F8_CouponMoney", "CouponType=" + (CouponType) + " and IsDelete=0", out error);
        // Any error from the face-value query leaves the page without the config script.
        if (!String.IsNullOrEmpty(error)) { return; }
        string moneys = string.Empty;
        if (dtMoney != null && dtMoney.Rows.Count > 0)
        {
            foreach (DataRow dr in dtMoney.Rows)
            {
                // Face values are joined by commas with no trailing separator; rows 10, 50 and 100
                // give "10,50,100".
                moneys += string.IsNullOrEmpty(moneys)?dr["Money"].ToString():"," + dr["Money"].ToString();
            }
        }
        EBOption ebLogic = new EBOption();
        if (optionId == 42)
        {
            couponType = "现金优惠券";
            // type is written unquoted, so the stored setting is emitted as a raw script literal,
            // while length, includDate, fixChar and eleContent are wrapped in single quotes.
            sConfig += "type:" + ebLogic.GetEBOptionValueByKey("CashCouponNORule_Type", out error);
            sConfig += ",length:'" + ebLogic.GetEBOptionValueByKey("CashCouponNORule_Length", out error) + "'";
            sConfig += ",includDate:'" + ebLogic.GetEBOptionValueByKey("CashCouponNORule_IncludDate", out error) + "'";
            sConfig += ",fixChar:'" + ebLogic.GetEBOptionValueByKey("CashCouponNORule_FixedCode", out error) + "'";
            // Boolean settings fall back to false and are lower-cased so they print as JavaScript
            // true or false.
            sConfig += ",isEleCoupon:" + Shove._Convert.StrToBool(ebLogic.GetEBOptionValueByKey("CashCoupon_BuildEleCoupon", out error), false).ToString().ToLower();
            sConfig += ",isBarCode:" + Shove._Convert.StrToBool(ebLogic.GetEBOptionValueByKey("CashCoupon_BuildBarCode", out error), false).ToString().ToLower();
            sConfig += ",eleContent:'" + ebLogic.GetEBOptionValueByKey("CashCoupon_EleTemplate", out error) + "'";

        }
        else if (optionId == 40)
        {
            couponType = "礼品优惠券";
            sConfig += "type:" + ebLogic.GetEBOptionValueByKey("GiftCouponNORule_Type", out error);
            sConfig += ",length:'" + ebLogic.GetEBOptionValueByKey("GiftCouponNORule_Length", out error) + "'";
            sConfig += ",includDate:'" + ebLogic.GetEBOptionValueByKey("GiftCouponNORule_IncludDate", out error) + "'";
            sConfig += ",fixChar:'" + ebLogic.GetEBOptionValueByKey("GiftCouponNORule_FixedCode", out error) + "'";
            sConfig += ",isEleCoupon:" + Shove._Convert.StrToBool(ebLogic.GetEBOptionValueByKey("GiftCoupon_BuildEleCoupon", out error), false).ToString().ToLower();
            sConfig += ",isBarCode:" + Shove._Convert.StrToBool(ebLogic.GetEBOptionValueByKey("GiftCoupon_BuildBarCode", out error), false).ToString().ToLower();
            sConfig += ",eleContent:'" + ebLogic.GetEBOptionValueByKey("GiftCoupon_EleTemplate", out error) + "'";
        }
        // moneys is appended in every case that reaches here, as one quoted comma-separated
        // string.
        sConfig += ",moneys:'" + moneys + "'";
        sConfig += "}</script>";
        pageConfig.InnerHtml = sConfig;

    }
    #endregion
    #endregion
}
