<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Alipay_Receive, SolteVex.Site" %>
