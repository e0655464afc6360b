<%@ Page Language="C#" Inherits="Edit_OutToExcel, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<asp:Button ID="OutputData" runat="server" Text="导出Excel" OnClick="OutputData_Click"/>
</form>
