<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_UPOP_Notify, SolteVex.Site" %>
<form runat="server">
</form>
