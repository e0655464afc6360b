<%@ Page Language="C#" Inherits="Admin_Business_RebateReport, SolteVex.Web" %>
<form runat="server">
<input type="hidden" id="hiddrebateType" runat="server"/>
</form>
