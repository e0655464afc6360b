<%@ Page Language="C#" Inherits="AddSecondaryAttribute, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="txtProperty" runat="server"/>
<asp:Button runat="server" OnClick="Confrim"/>
</form>
