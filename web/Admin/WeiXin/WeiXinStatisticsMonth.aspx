<%@ Page Language="C#" Inherits="WeiXinStatisticsMonth, SolteVex.Web" %>
