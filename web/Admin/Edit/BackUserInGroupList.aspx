<%@ Page Language="C#" Inherits="BackUserInGroupList, SolteVex.Web" %>
<form runat="server">
<div id="groupName" runat="server"/>
</form>
