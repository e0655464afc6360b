<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Paypal_Receive, SolteVex.Site" %>
<form runat="server">
</form>
