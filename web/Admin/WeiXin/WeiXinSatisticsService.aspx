<%@ Page Language="C#" Inherits="WeiXinSatisticsService, SolteVex.Web" %>
