<%@ Page Language="C#" Inherits="AddUserToGroup, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:Label ID="groupName" runat="server"/>
<asp:TextBox ID="inputId" runat="server"/>
<asp:Label ID="labelid" runat="server"/>
<asp:Label ID="labelname" runat="server"/>
<asp:Label ID="labeltime" runat="server"/>
<asp:Button ID="btnAdd" runat="server" OnClick="btnAdd_Click"/>
<div id="body" runat="server"/>
</form>
