<%@ Page Language="C#" Inherits="Admin_GateWay, SolteVex.Web" %>
