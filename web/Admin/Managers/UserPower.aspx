<%@ Page Language="C#" Inherits="Managers_UserPower, SolteVex.Web" %>
