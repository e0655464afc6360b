<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_TenWapPay_Callback, SolteVex.Site" %>
