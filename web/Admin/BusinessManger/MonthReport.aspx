<%@ Page Language="C#" Inherits="Admin_BusinessManger_MonthReport, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="ddlYear" runat="server"/>
<a id="editChangeColDisplay" runat="server"/>
</form>
