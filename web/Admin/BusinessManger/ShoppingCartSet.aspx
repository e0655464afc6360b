<%@ Page Language="C#" Inherits="Admin_ShoppingCartSet1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>常规设置</p>
<p><asp:CheckBox ID="general_releproduct" runat="server" Text="下单时关联产品库存数量"/></p>
<p><asp:CheckBox ID="general_noproduct" runat="server" Text="库存无货时不允许下单"/></p>
<p><asp:CheckBox ID="general_nopayMaxMoney" runat="server" Text="开启货到付款订单上限金额限制"/>
货到付款订单上限金额限制：<asp:TextBox ID="general_maxMoney" runat="server"/></p>
<p><asp:CheckBox ID="general_autoconfirm" runat="server" Text="开启超过时间自动确认收货"/>
自动确认收货天数：<asp:TextBox ID="general_autoday" runat="server"/></p>
<p><asp:CheckBox ID="general_selecarriageself" runat="server" Text="开启买家自选物流公司"/></p>
<p><asp:CheckBox ID="general_selectSelfDispatchTime" runat="server" Text="买家自选配送时间"/></p>
<p><asp:CheckBox ID="general_selectSelfInvoiceMessage" runat="server" Text="买家自选发票信息"/></p>
<p><asp:CheckBox ID="general_inventoryAlert" runat="server" Text="开启库存低于数量警告"/>
库存低于数量警告：<asp:TextBox ID="general_inventoryNumber" runat="server"/></p>
<asp:Button ID="btnOftenRuleSubmit" runat="server" Text="保存" OnClick="btnOftenRule_Click"/>
<p>通讯设置</p>
<p><asp:CheckBox ID="userlogin_sendmsg" runat="server" Text="会员注册成功后发送短信通知"/></p>
<p><asp:CheckBox ID="userlogin_sendemail" runat="server" Text="会员注册成功后发送邮件通知"/></p>
<p><asp:CheckBox ID="message_sendmsg" runat="server" Text="订单状态改变发送短信"/></p>
<p><asp:CheckBox ID="message_sendemail" runat="server" Text="订单状态改变发送邮件通知"/></p>
<asp:Button ID="btnCommumicationSubmit" runat="server" Text="保存" OnClick="btnCommumication_Click"/>
<p>订单设置</p>
<p><asp:CheckBox ID="order_openTime" runat="server" Text="开启自动取消订单功能"/></p>
<div id="order_liOpenTime" runat="server">自动取消订单时间：<asp:TextBox ID="order_normalTime" runat="server"/></div>
<asp:Button ID="btnOrderSubmit" runat="server" Text="保存" OnClick="btnOrder_Click"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="hid_discount" runat="server"/>
<asp:HiddenField ID="hid_priceField" runat="server"/>
</form>
