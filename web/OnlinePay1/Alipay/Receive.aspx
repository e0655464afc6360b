<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_Alipay_Receive, SolteVex.Site" %>
