<%@ Page Language="C#" Inherits="CheckServer, SolteVex.Web" %>
<form id="form1" runat="server">
<div id="resultdiv" runat="server"/>
</form>
