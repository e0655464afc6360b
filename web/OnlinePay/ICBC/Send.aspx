<%@ Page Language="C#" Inherits="SolteVex.Site.Business.OnlinePay_ICBC_Send, SolteVex.Site" %>
