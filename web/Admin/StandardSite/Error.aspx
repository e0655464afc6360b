<%@ Page Language="C#" Inherits="Admin_StandardSite_Error, CyviZa.Toolbox" %>
<p><%= Server.HtmlEncode(errorInfo) %></p>
