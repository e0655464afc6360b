<%@ Page Language="C#" Inherits="SelectUserGroup, SolteVex.Web" %>
