<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlineWapPay_Alipay_Send, SolteVex.Site" %>
