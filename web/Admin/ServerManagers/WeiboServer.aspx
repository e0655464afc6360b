<%@ Page Language="C#" Inherits="Admin_ServerManagers_WeiboServer, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="weiboAccount" runat="server"/>
<asp:TextBox ID="weiboAppkey" runat="server"/>
<asp:TextBox ID="weiboPws" runat="server"/>
<asp:TextBox ID="weiboSecret" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
