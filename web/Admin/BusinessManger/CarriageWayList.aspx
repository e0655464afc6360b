<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageWayList, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
</form>
