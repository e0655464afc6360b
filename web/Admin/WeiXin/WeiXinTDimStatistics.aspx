<%@ Page Language="C#" Inherits="WeiXinTDimStatistics, SolteVex.Web" %>
