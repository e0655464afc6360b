<%@ Page Language="C#" Inherits="Admin_BackGroupList, SolteVex.Web" %>
<form runat="server">
</form>
