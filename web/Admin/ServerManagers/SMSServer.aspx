<%@ Page Language="C#" Inherits="Admin_ServerManagers_SMSServer, SolteVex.Web" %>
<form runat="server">
<input type="text" id="tbSMSAccount" runat="server"/>
<asp:TextBox ID="tbSMSpws" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
