<%@ Page Language="C#" Inherits="MailServer, SolteVex.Web" %>
<form runat="server">
<input type="text" id="tbEmailLoginAddress" runat="server"/>
<input type="text" id="tbEmailPass" runat="server"/>
<input type="text" id="tbEmailPoP3Host" runat="server"/>
<input type="text" id="tbEmailSTMPHost" runat="server"/>
<input type="text" id="tbEmailUser" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
