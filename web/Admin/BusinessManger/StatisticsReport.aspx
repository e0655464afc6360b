<%@ Page Language="C#" Inherits="StatisticsReport1, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
</form>
