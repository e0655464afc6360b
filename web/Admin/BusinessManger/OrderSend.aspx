<%@ Page Language="C#" Inherits="Admin_OrderSend, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<div id="title" runat="server"/>
<div id="title2" runat="server"/>
<table>
<tr><td>运输方式：</td><td><asp:DropDownList ID="carriageway" runat="server"/></td></tr>
<tr><td>运输公司：</td><td><asp:DropDownList ID="companyName" runat="server"/></td></tr>
<tr id="ExpressNo" runat="server"><td>快递单号：</td><td><asp:TextBox ID="IncarriageNo" runat="server"/></td></tr>
</table>
<p><input type="button" value="发货" onclick="SendOrder()"/></p>
</form>
