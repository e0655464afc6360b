<%@ Page Language="C#" Inherits="Edit_GroupPower, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="powerName" runat="server"/>
<asp:TextBox ID="powerdesc" runat="server"/>
<div id="powerLists" runat="server"/>
</form>
