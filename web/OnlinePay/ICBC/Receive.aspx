<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePay_ICBC_Receive, SolteVex.Site" %>
<form runat="server">
</form>
