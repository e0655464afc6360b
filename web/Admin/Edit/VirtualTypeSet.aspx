<%@ Page Language="C#" Inherits="Admin_Edit_VirtualTypeSet, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="tbItemCount" runat="server"/>
<asp:Button runat="server" OnClick="btOK_Click"/>
</form>
