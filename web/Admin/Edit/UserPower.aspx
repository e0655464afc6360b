<%@ Page Language="C#" Inherits="Edit_UserPower, SolteVex.Web" %>
<form runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound"/>
<div id="okBtn" runat="server"/>
<div id="container" runat="server"/>
</form>
