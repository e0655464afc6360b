<%@ Page Language="C#" Inherits="WeiXinTDimAttentionUsers, SolteVex.Web" %>
