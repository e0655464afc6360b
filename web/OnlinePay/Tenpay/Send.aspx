<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePayLogic.OnlinePay_Tenpay_Send, SolteVex.Site" %>
