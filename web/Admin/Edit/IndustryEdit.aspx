<%@ Page Language="C#" Inherits="Admin_Edit_IndustryEdit, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:DropDownList ID="Industry" runat="server"/>
<asp:Button ID="config" runat="server" OnClick="config_Click"/>
</form>
