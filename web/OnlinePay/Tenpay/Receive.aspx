<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Tenpay_Receive, SolteVex.Site" %>
<form runat="server">
</form>
