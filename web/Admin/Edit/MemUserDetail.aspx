<%@ Page Language="C#" Inherits="BViewNaviUser, SolteVex.Web" %>
