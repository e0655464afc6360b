<%@ Page Language="C#" Inherits="BackGLinePower, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<table id="allGroupList" runat="server"/>
<table id="allUserList" runat="server"/>
<div id="navigteName" runat="server"/>
<input type="hidden" id="selectedIds" runat="server"/>
<div id="visitUserList" runat="server"/>
<asp:Button runat="server" Text="确定" OnClick="confrim_Click"/>
</form>
