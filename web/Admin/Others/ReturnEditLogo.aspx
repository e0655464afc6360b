<%@ Page Language="C#" Inherits="Admin_Others_ReturnEditLogo, SolteVex.Web" %>
<form runat="server">
<div id="imgPath" runat="server"/>
</form>
