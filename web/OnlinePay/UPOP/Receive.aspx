<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_UPOP_Receive, SolteVex.Site" %>
<form runat="server">
</form>
