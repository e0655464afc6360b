<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_Paypal_Notify, SolteVex.Site" %>
<form runat="server">
</form>
