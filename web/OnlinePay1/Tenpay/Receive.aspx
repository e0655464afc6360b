<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_Tenpay_Receive, SolteVex.Site" %>
<form runat="server">
</form>
