<%@ Page Language="C#" Inherits="Admin_Edit_setEncryption, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
访问密码：<asp:TextBox ID="tbEncryption" runat="server"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="EditId" runat="server"/>
<input type="button" value="保存" onclick="SetEncryption()"/>
</form>
