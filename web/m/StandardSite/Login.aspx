<%@ Page Language="C#" Inherits="m_standardSite_Login, CyviZa.Toolbox" %>
<form runat="server">
<p>帐号：<asp:TextBox ID="tbUserId" runat="server"/></p>
<p>密码：<asp:TextBox ID="tbPassWord" runat="server" TextMode="Password"/></p>
<asp:Button runat="server" Text="登录" OnClick="btnOK_Click"/>
</form>
