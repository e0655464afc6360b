<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinHerdMessage, SolteVex.Web" %>
