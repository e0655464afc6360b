<%@ Page Language="C#" Inherits="Admin_Edit_IndustryEdit, SolteVex.Web" %>
<form id="form1" runat="server">
行业：<asp:DropDownList ID="Industry" runat="server"/>
<asp:Button ID="config" runat="server" Text="确定" OnClick="config_Click"/>
</form>
