<%@ Page Language="C#" Inherits="WeiXinSatisticsMessage, SolteVex.Web" %>
