<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinCallback, SolteVex.Web" %>
<form id="form1" runat="server">
</form>
