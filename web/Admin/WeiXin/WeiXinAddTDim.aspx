<%@ Page Language="C#" Inherits="WeiXinAddTDim, SolteVex.Web" %>
