<%@ Page Language="C#" Inherits="Admin_test, SolteVex.Web" %>
