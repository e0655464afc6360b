<%@ Page Language="C#" Inherits="Admin_Managers_OpenAppPage, SolteVex.Web" %>
<form runat="server">
<div id="OpenApp" runat="server"/>
</form>
