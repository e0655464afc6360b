<%@ Page Language="C#" Inherits="Admin_Business_CouponViewRule, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:Label ID="typeName" runat="server"/>
<asp:Label ID="usingRange" runat="server"/>
<div id="runScript" runat="server"/>
</form>
