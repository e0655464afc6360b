<%@ Page Language="C#" Inherits="Admin_SubManagers_UserGroupManager, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
<asp:DropDownList ID="fieldsList" runat="server"/>
</form>
