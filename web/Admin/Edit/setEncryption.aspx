<%@ Page Language="C#" Inherits="Admin_Edit_setEncryption, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:TextBox ID="tbEncryption" runat="server"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="EditId" runat="server"/>
</form>
