<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_Alipay_Send, SolteVex.Site" %>
<form runat="server">
</form>
