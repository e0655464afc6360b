<%@ Page Language="C#" Inherits="UserOrdersDetail, SolteVex.Web" %>
<form id="form1" runat="server">
</form>
