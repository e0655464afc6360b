<%@ Page Language="C#" Inherits="Edit_AddUserGroup, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>权限组名称：<asp:TextBox ID="groupName" runat="server"/></p>
<p>描述：<asp:TextBox ID="groupdesc" runat="server"/></p>
<p>详细页：<asp:TextBox ID="detailPage" runat="server"/></p>
<div>图片：<span id="spanImage" runat="server"/></div>
<p><asp:Button runat="server" Text="确定" OnClick="addBtn_Click"/></p>
</form>
