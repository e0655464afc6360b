<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_UPOP_Receive, SolteVex.Site" %>
<form runat="server">
</form>
