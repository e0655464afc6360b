<%@ Page Language="C#" Inherits="Edit_AddUserGroup, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="detailPage" runat="server"/>
<asp:TextBox ID="groupName" runat="server"/>
<asp:TextBox ID="groupdesc" runat="server"/>
<div id="spanImage" runat="server"/>
<asp:Button runat="server" OnClick="addBtn_Click"/>
</form>
