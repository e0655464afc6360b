<%@ Page Language="C#" Inherits="Admin_BackDataBase, SolteVex.Web" %>
<form runat="server">
<div id="ContentList" runat="server"/>
<div id="restorePanel" runat="server"/>
</form>
