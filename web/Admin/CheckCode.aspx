<%@ Page Language="C#" Inherits="CheckCode, SolteVex.Web" %>
<form id="form1" runat="server">
</form>
