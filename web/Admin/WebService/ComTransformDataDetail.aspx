<%@ Page Language="C#" Inherits="Admin_WebService_ComTransformDataDetail, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<asp:Literal ID="ltContent" runat="server"/>
</form>
