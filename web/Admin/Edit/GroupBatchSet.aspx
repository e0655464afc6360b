<%@ Page Language="C#" Inherits="Admin_Edit_GroupBatchSet, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="groupNames" runat="server"/>
<asp:TextBox ID="textBackUGroupId" runat="server"/>
<asp:Button runat="server" OnClick="btnSave_Click"/>
</form>
