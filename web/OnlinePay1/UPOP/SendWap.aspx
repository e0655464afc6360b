<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_UPOP_Send, SolteVex.Site" %>
