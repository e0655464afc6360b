<%@ Page Language="C#" Inherits="Admin_Edit_GroupBatchSet, SolteVex.Web" %>
<form runat="server">
<p>会员组：<asp:TextBox ID="groupNames" runat="server"/></p>
<p>绑定管理员账号：<asp:TextBox ID="textBackUGroupId" runat="server"/></p>
<asp:Button runat="server" Text="保存" OnClick="btnSave_Click"/>
</form>
