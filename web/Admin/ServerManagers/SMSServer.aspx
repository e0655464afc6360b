<%@ Page Language="C#" Inherits="Admin_ServerManagers_SMSServer, SolteVex.Web" %>
<form runat="server">
<p>短信账号：<input type="text" id="tbSMSAccount" runat="server"/></p>
<p>短信密码：<asp:TextBox ID="tbSMSpws" runat="server"/></p>
<p><asp:Button runat="server" Text="修改" OnClick="lbSubmit_Click"/></p>
</form>
