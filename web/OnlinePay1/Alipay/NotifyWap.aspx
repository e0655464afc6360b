<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_Alipay_Notify, SolteVex.Site" %>
<form runat="server">
</form>
