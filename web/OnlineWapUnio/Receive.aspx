<%@ Page Language="C#" Inherits="OnlineWapUnio.OnlineWapUnioPay+OnlinePay_UPOP_Receive, SolteVex.Site" %>
<form runat="server">
</form>
