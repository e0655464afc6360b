<%@ Page Language="C#" Inherits="AdminOrderDetail1, SolteVex.Web" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<form runat="server">
<img id="Orderstate2" runat="server"/>
<img id="Orderstate3" runat="server"/>
<asp:TextBox ID="OrderstateDateTime" runat="server"/>
<asp:TextBox ID="OrderstateDateTime2" runat="server"/>
<asp:TextBox ID="OrderstateDateTime3" runat="server"/>
<cc:CyteNex_Data ID="ShoveWebContrl_Data" runat="server"><ItemTemplate>
<div><img src="/Private/ProductImg/Small/<%# Eval("SmallImageUrl") %>"/> <%# Eval("ProductName") %> <%# Eval("PriceOrig") %> × <%# Eval("Quantity") %> <%# Eval("PreferentialPrice") %> <%# Eval("ActualPrice") %></div>
</ItemTemplate></cc:CyteNex_Data>
<div id="aBankLicence" runat="server"/>
<div id="aBusinessLicense" runat="server"/>
<div id="aTaxRegistration" runat="server"/>
<div id="aTaxpayerCertif" runat="server"/>
<div id="carriageWay" runat="server"/>
<div id="divAddedTaxInvoices" runat="server"/>
<div id="divBussinessInvoices" runat="server"/>
<div id="divInvoicesContent" runat="server"/>
<div id="divInvoicesTitle" runat="server"/>
<div id="divNormalInvoices" runat="server"/>
<div id="divPrintTime" runat="server"/>
<div id="divReciver1" runat="server"/>
<div id="divReciver2" runat="server"/>
<div id="divSendTimeContent" runat="server"/>
<div id="divSendTimeTitle" runat="server"/>
<div id="divSendWay" runat="server"/>
<div id="divUserName" runat="server"/>
<img id="imgBankLicence" runat="server"/>
<img id="imgBusinessLicense" runat="server"/>
<img id="imgTaxRegistration" runat="server"/>
<img id="imgTaxpayerCertif" runat="server"/>
<asp:TextBox ID="inVoiceType" runat="server"/>
<asp:Label ID="lbActualTotalMoney" runat="server"/>
<asp:Label ID="lbBankAccount" runat="server"/>
<asp:Label ID="lbBankName" runat="server"/>
<asp:Label ID="lbCarriageCost" runat="server"/>
<asp:Label ID="lbCouponIds" runat="server"/>
<asp:Label ID="lbCouponToMoney" runat="server"/>
<asp:Label ID="lbFavourableSumMoney" runat="server"/>
<asp:Label ID="lbGiftProducts" runat="server"/>
<asp:Label ID="lbIntegralToMoney" runat="server"/>
<asp:Label ID="lbInvoiceContent" runat="server"/>
<asp:Label ID="lbInvoiceTitle" runat="server"/>
<asp:Label ID="lbNotPayMoney" runat="server"/>
<asp:Label ID="lbOrderNo" runat="server"/>
<asp:Label ID="lbOrderState" runat="server"/>
<asp:Label ID="lbOrderType" runat="server"/>
<asp:Label ID="lbPayInfo" runat="server"/>
<asp:Label ID="lbPayMentState" runat="server"/>
<div id="lbPayMentTitle" runat="server"/>
<asp:Label ID="lbRegisterAddress" runat="server"/>
<asp:Label ID="lbRegisterPhone" runat="server"/>
<asp:Label ID="lbSystemTime" runat="server"/>
<asp:Label ID="lbTakerAddress" runat="server"/>
<asp:Label ID="lbTakerName" runat="server"/>
<asp:Label ID="lbTakerPhone" runat="server"/>
<asp:Label ID="lbTakerProvinceCityCounty" runat="server"/>
<asp:Label ID="lbTaxpayerNumber" runat="server"/>
<asp:Label ID="lbTotalMoney" runat="server"/>
<asp:Label ID="lbUnitName" runat="server"/>
<asp:Label ID="lbUseGiftCouponNo" runat="server"/>
<asp:Label ID="lbUseIntegral" runat="server"/>
<div id="orderMarket" runat="server"/>
</form>
