<%@ Page Language="C#" Inherits="PageMove, SolteVex.Web" %>
<form runat="server">
<div id="ulNvgList" runat="server"/>
</form>
