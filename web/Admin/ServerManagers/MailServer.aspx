<%@ Page Language="C#" Inherits="MailServer, SolteVex.Web" %>
<form runat="server">
<p>邮箱地址：<input type="text" id="tbEmailLoginAddress" runat="server"/></p>
<p>邮箱用户名：<input type="text" id="tbEmailUser" runat="server"/></p>
<p>邮箱密码：<input type="text" id="tbEmailPass" runat="server"/></p>
<p>POP3服务器：<input type="text" id="tbEmailPoP3Host" runat="server"/></p>
<p>SMTP服务器：<input type="text" id="tbEmailSTMPHost" runat="server"/></p>
<p><asp:Button runat="server" Text="修改" OnClick="lbSubmit_Click"/></p>
</form>
