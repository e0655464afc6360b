<%@ Page Language="C#" Inherits="m_standardSite_SiteView, CyviZa.Toolbox" %>
