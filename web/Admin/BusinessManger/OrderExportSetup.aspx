<%@ Page Language="C#" Inherits="Admin_BusinessManger_OrderExportSetup, SolteVex.Web" %>
<form id="Form1" runat="server">
<asp:GridView ID="GridView" runat="server"/>
<input type="checkbox" id="displayAll" runat="server"/>
<asp:GridView runat="server" OnRowDataBound="GridView1_RowDataBound"/>
</form>
