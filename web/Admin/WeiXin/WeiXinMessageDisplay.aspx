<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinMessageDisplay, SolteVex.Web" %>
<head runat="server"></head>
<form runat="server">
<div id="content" runat="server"/>
</form>
