<%@ Page Language="C#" Inherits="Admin_VisitSatistics_FlowStatisticsCode, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="txtCode" runat="server"/>
<asp:Button runat="server" OnClick="btnSave_Click"/>
</form>
