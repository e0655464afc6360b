<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Alipay_Send, SolteVex.Site" %>
<form runat="server">
</form>
