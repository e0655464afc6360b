<%@ Page Language="C#" Inherits="m_StandardSite_Error, CyviZa.Toolbox" %>
<p><%= Server.HtmlEncode(errorInfo) %></p>
