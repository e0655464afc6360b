<%@ Page Language="C#" Inherits="WeiXinTwoDimenManage, SolteVex.Web" %>
