<%@ Page Language="C#" Inherits="SolteVex.Site.Business.Service.OnlinePay.OnlinePay_Default, SolteVex.Site" %>
