<%@ Page Language="C#" Inherits="AdminUserIntegralDetail, SolteVex.Web" %>
<form id="form1" runat="server">
</form>
