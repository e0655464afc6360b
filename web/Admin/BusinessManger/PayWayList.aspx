<%@ Page Language="C#" Inherits="Admin_BusinessManger_PayWayList, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
</form>
