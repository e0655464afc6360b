<%@ Page Language="C#" Inherits="Admin_Edit_BackAppList, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="filedList" runat="server"/>
</form>
