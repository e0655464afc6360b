<%@ Page Language="C#" Inherits="Edit_UserPower, SolteVex.Web" %>
<form runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate>
<asp:Label ID="powerName" runat="server"/> <input type="checkbox" id="powerGroup" runat="server"/>
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<div id="okBtn" runat="server"/>
<div id="container" runat="server"/>
</form>
