<%@ Page Language="C#" Inherits="Admin_Edit_VirtualTypeSet, SolteVex.Web" %>
<form runat="server">
内容数量：<asp:TextBox ID="tbItemCount" runat="server"/>
<asp:Button runat="server" Text="保存" OnClick="btOK_Click"/>
</form>
