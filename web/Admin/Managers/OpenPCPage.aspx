<%@ Page Language="C#" Inherits="OpenPCPage, SolteVex.Web" %>
<form runat="server">
<div id="OpenPC" runat="server"/>
</form>
