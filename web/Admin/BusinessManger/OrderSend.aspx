<%@ Page Language="C#" Inherits="Admin_OrderSend, SolteVex.Web" %>
<form id="form1" runat="server">
<div id="title" runat="server"/>
<div id="title2" runat="server"/>
<asp:DropDownList ID="carriageway" runat="server"/>
<asp:DropDownList ID="companyName" runat="server"/>
<asp:TextBox ID="IncarriageNo" runat="server"/>
<tr id="ExpressNo" runat="server"/>
</form>
