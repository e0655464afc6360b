<%@ Page Language="C#" Inherits="Admin_Business_CouponMoneyAdd, SolteVex.Web" %>
<form id="form1" runat="server">
</form>
