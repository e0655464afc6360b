<%@ Page Language="C#" Inherits="CouponSet1, SolteVex.Web" %>
<form runat="server">
<div id="pageConfig" runat="server"/>
</form>
