<%@ Page Language="C#" Inherits="WeiXinHerdText, SolteVex.Web" %>
