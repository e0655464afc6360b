<%@ Page Language="C#" Inherits="Edit_ChangeColDisplay, SolteVex.Web" %>
<form runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate>
<asp:TextBox ID="labelOrder" runat="server"/> <asp:TextBox ID="labelText" runat="server"/> <asp:TextBox ID="colText" runat="server"/> <asp:TextBox ID="colType" runat="server"/> <input type="checkbox" id="isEnabled" runat="server"/> <input type="checkbox" id="showInList" runat="server"/>
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
</form>
