<%@ Page Language="C#" Inherits="OnlineWapUnio.OnlineWapUnioPay+OnlineWapPay_UPOP_Send, SolteVex.Site" %>
