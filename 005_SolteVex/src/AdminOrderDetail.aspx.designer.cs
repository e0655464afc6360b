//------------------------------------------------------------------------------
// Control fields of AdminOrderDetail1 (the page markup's server controls).
//------------------------------------------------------------------------------

public partial class AdminOrderDetail1
{
    protected global::System.Web.UI.HtmlControls.HtmlImage Orderstate2;
    protected global::System.Web.UI.HtmlControls.HtmlImage Orderstate3;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime2;
    protected global::System.Web.UI.WebControls.TextBox OrderstateDateTime3;
    protected global::SolteVex.Web.UI.WebControls.CyteNex_Data ShoveWebContrl_Data;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl aBankLicence;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl aBusinessLicense;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl aTaxRegistration;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl aTaxpayerCertif;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl carriageWay;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divAddedTaxInvoices;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divBussinessInvoices;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divInvoicesContent;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divInvoicesTitle;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNormalInvoices;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divPrintTime;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divReciver1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divReciver2;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSendTimeContent;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSendTimeTitle;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divSendWay;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divUserName;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgBankLicence;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgBusinessLicense;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgTaxRegistration;
    protected global::System.Web.UI.HtmlControls.HtmlImage imgTaxpayerCertif;
    protected global::System.Web.UI.WebControls.TextBox inVoiceType;
    protected global::System.Web.UI.WebControls.Label lbActualTotalMoney;
    protected global::System.Web.UI.WebControls.Label lbBankAccount;
    protected global::System.Web.UI.WebControls.Label lbBankName;
    protected global::System.Web.UI.WebControls.Label lbCarriageCost;
    protected global::System.Web.UI.WebControls.Label lbCouponIds;
    protected global::System.Web.UI.WebControls.Label lbCouponToMoney;
    protected global::System.Web.UI.WebControls.Label lbFavourableSumMoney;
    protected global::System.Web.UI.WebControls.Label lbGiftProducts;
    protected global::System.Web.UI.WebControls.Label lbIntegralToMoney;
    protected global::System.Web.UI.WebControls.Label lbInvoiceContent;
    protected global::System.Web.UI.WebControls.Label lbInvoiceTitle;
    protected global::System.Web.UI.WebControls.Label lbNotPayMoney;
    protected global::System.Web.UI.WebControls.Label lbOrderNo;
    protected global::System.Web.UI.WebControls.Label lbOrderState;
    protected global::System.Web.UI.WebControls.Label lbOrderType;
    protected global::System.Web.UI.WebControls.Label lbPayInfo;
    protected global::System.Web.UI.WebControls.Label lbPayMentState;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbPayMentTitle;
    protected global::System.Web.UI.WebControls.Label lbRegisterAddress;
    protected global::System.Web.UI.WebControls.Label lbRegisterPhone;
    protected global::System.Web.UI.WebControls.Label lbSystemTime;
    protected global::System.Web.UI.WebControls.Label lbTakerAddress;
    protected global::System.Web.UI.WebControls.Label lbTakerName;
    protected global::System.Web.UI.WebControls.Label lbTakerPhone;
    protected global::System.Web.UI.WebControls.Label lbTakerProvinceCityCounty;
    protected global::System.Web.UI.WebControls.Label lbTaxpayerNumber;
    protected global::System.Web.UI.WebControls.Label lbTotalMoney;
    protected global::System.Web.UI.WebControls.Label lbUnitName;
    protected global::System.Web.UI.WebControls.Label lbUseGiftCouponNo;
    protected global::System.Web.UI.WebControls.Label lbUseIntegral;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl orderMarket;
}
