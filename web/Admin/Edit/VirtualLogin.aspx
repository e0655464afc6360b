<%@ Page Language="C#" Inherits="Edit_VirtualLogin, SolteVex.Web" %>
