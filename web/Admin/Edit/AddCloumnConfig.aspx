<%@ Page Language="C#" Inherits="Admin_Edit_AddCloumnConfig, SolteVex.Web" %>
<form id="form1" runat="server">
<div id="dlSavePath" runat="server"/>
<div id="dlIntervalDate" runat="server"/>
</form>
