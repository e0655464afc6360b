<%@ Page Language="C#" Inherits="Admin_BusinessManger_OrderExportSetup, SolteVex.Web" %>
<form id="Form1" runat="server">
<asp:GridView ID="GridView" runat="server" OnRowDataBound="GridView1_RowDataBound" AutoGenerateColumns="false"><Columns><asp:TemplateField><ItemTemplate>
<asp:TextBox ID="labelOrder" runat="server"/> <asp:TextBox ID="labelText" runat="server"/> <input type="checkbox" id="isEnabled" runat="server"/>
</ItemTemplate></asp:TemplateField></Columns></asp:GridView>
<input type="checkbox" id="displayAll" runat="server"/>
</form>
