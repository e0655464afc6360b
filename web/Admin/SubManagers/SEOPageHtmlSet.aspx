<%@ Page Language="C#" Inherits="Admin_SubManagers_SEOPageHtmlSet, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
</form>
