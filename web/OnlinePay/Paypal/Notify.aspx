<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Paypal_Notify, SolteVex.Site" %>
<form runat="server">
</form>
