<%@ Page Language="C#" Inherits="Edit_ChangeColDisplay, SolteVex.Web" %>
<form runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound"/>
</form>
