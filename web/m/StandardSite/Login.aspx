<%@ Page Language="C#" Inherits="m_standardSite_Login, CyviZa.Toolbox" %>
<form runat="server">
<asp:TextBox ID="tbUserId" runat="server"/>
<asp:TextBox ID="tbPassWord" runat="server"/>
<asp:Button runat="server" OnClick="btnOK_Click"/>
</form>
