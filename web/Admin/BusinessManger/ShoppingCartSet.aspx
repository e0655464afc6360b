<%@ Page Language="C#" Inherits="Admin_ShoppingCartSet1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:CheckBox ID="general_releproduct" runat="server"/>
<asp:CheckBox ID="general_noproduct" runat="server"/>
<asp:CheckBox ID="general_nopayMaxMoney" runat="server"/>
<asp:TextBox ID="general_maxMoney" runat="server"/>
<asp:CheckBox ID="general_autoconfirm" runat="server"/>
<asp:TextBox ID="general_autoday" runat="server"/>
<asp:CheckBox ID="general_selecarriageself" runat="server"/>
<asp:CheckBox ID="general_selectSelfDispatchTime" runat="server"/>
<asp:CheckBox ID="general_selectSelfInvoiceMessage" runat="server"/>
<asp:CheckBox ID="general_inventoryAlert" runat="server"/>
<asp:TextBox ID="general_inventoryNumber" runat="server"/>
<asp:Button ID="btnOftenRuleSubmit" runat="server"/>
<asp:CheckBox ID="userlogin_sendmsg" runat="server"/>
<asp:CheckBox ID="userlogin_sendemail" runat="server"/>
<asp:CheckBox ID="message_sendmsg" runat="server"/>
<asp:CheckBox ID="message_sendemail" runat="server"/>
<asp:Button ID="btnCommumicationSubmit" runat="server"/>
<asp:CheckBox ID="order_openTime" runat="server"/>
<asp:TextBox ID="order_normalTime" runat="server"/>
<div id="order_liOpenTime" runat="server"/>
<asp:Button ID="btnOrderSubmit" runat="server"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="hid_discount" runat="server"/>
<asp:HiddenField ID="hid_priceField" runat="server"/>
<asp:Button runat="server" OnClick="btnOftenRule_Click"/>
<asp:Button runat="server" OnClick="btnCommumication_Click"/>
<asp:Button runat="server" OnClick="btnOrder_Click"/>
</form>
