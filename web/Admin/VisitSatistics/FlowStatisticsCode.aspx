<%@ Page Language="C#" Inherits="Admin_VisitSatistics_FlowStatisticsCode, SolteVex.Web" %>
<form runat="server">
统计代码：<asp:TextBox ID="txtCode" runat="server"/>
<asp:Button runat="server" Text="保存" OnClick="btnSave_Click"/>
</form>
