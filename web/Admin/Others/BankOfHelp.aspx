<%@ Page Language="C#" Inherits="Admin_Others_BankOfHelp, SolteVex.Web" %>
