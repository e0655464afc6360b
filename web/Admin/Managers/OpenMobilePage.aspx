<%@ Page Language="C#" Inherits="_OpenMobilePage, SolteVex.Web" %>
<form runat="server">
<div id="OpenMobile" runat="server"/>
</form>
