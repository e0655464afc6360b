<%@ Page Language="C#" Inherits="Admin_Edit_SelectType, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:DropDownList ID="naviList" runat="server"/>
</form>
