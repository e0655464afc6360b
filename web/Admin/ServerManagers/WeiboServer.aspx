<%@ Page Language="C#" Inherits="Admin_ServerManagers_WeiboServer, SolteVex.Web" %>
<form runat="server">
<p>账户：<asp:TextBox ID="weiboAccount" runat="server"/></p>
<p>AppKey：<asp:TextBox ID="weiboAppkey" runat="server"/></p>
<p>密码：<asp:TextBox ID="weiboPws" runat="server"/></p>
<p>AppSecret：<asp:TextBox ID="weiboSecret" runat="server"/></p>
<asp:Button runat="server" Text="保存" OnClick="lbSubmit_Click"/>
</form>
