<%@ Page Language="C#" Inherits="Managers_DataManager, SolteVex.Web" %>
<form runat="server">
<div id="detail" runat="server"/>
<div id="firstSet" runat="server"/>
<div id="logindiv" runat="server">数据库密码：<asp:TextBox ID="inPws" runat="server" TextMode="Password"/>
<asp:Button runat="server" Text="登录" OnClick="loginBtn_Click"/></div>
</form>
