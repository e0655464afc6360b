<%@ Page Language="C#" Inherits="m_StandardSite_LoginOut, CyviZa.Toolbox" %>
