<%@ Page Language="C#" Inherits="GroupPower, SolteVex.Web" %>
