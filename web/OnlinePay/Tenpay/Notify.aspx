<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Tenpay_Notify, SolteVex.Site" %>
<form runat="server">
</form>
