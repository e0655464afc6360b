<%@ Page Language="C#" Inherits="Admin_Edit_UserList, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="fieldList" runat="server"/>
</form>
