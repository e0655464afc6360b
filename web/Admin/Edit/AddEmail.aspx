<%@ Page Language="C#" Inherits="Admin_Edit_AddEmail, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:TextBox ID="tbEmail" runat="server"/>
<asp:DropDownList ID="ddlType" runat="server"/>
<div id="container" runat="server"/>
<asp:HiddenField ID="EditId" runat="server"/>
</form>
