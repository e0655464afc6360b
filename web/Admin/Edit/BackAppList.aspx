<%@ Page Language="C#" Inherits="Admin_Edit_BackAppList, SolteVex.Web" %>
<form runat="server">
搜索列：<asp:DropDownList ID="filedList" runat="server"/>
</form>
