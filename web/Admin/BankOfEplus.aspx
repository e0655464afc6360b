<%@ Page Language="C#" Inherits="Admin_BankOfEplus, CyviZa.Toolbox" %>
