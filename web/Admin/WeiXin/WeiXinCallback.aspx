<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinCallback, SolteVex.Web" %>
