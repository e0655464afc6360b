<%@ Page Language="C#" Inherits="OnlineWapUnio.OnlineWapUnioPay+OnlinePay_UPOP_Notify, SolteVex.Site" %>
<form runat="server">
</form>
