<%@ Page Language="C#" Inherits="Managers_DataManager, SolteVex.Web" %>
<form runat="server">
<div id="detail" runat="server"/>
<div id="firstSet" runat="server"/>
<asp:TextBox ID="inPws" runat="server"/>
<div id="logindiv" runat="server"/>
<asp:Button runat="server" OnClick="loginBtn_Click"/>
</form>
