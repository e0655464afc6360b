<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Alipay_Notify, SolteVex.Site" %>
<form runat="server">
</form>
