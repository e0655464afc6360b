<%@ Page Language="C#" Inherits="AddUserToGroup, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server">
<p>权限组：<asp:Label ID="groupName" runat="server"/></p>
<p>蓝桥账号：<asp:TextBox ID="inputId" runat="server"/></p>
<asp:Label ID="labelid" runat="server"/>
<asp:Label ID="labelname" runat="server"/>
<asp:Label ID="labeltime" runat="server"/>
<asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click"/>
</div>
</form>
