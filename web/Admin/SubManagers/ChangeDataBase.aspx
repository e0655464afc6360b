<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.ChangeDataBase, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="spanDbs" runat="server"/>
<asp:DropDownList ID="ddlDatabases" runat="server"/>
<tr id="notSqlite1" runat="server"/>
<input type="checkbox" id="cbOver" runat="server"/>
<input type="text" id="tbIP" runat="server"/>
<tr id="notSqlite2" runat="server"/>
<input type="text" id="tbDatabase" runat="server"/>
<tr id="notSqlite3" runat="server"/>
<input type="text" id="tbUid" runat="server"/>
<tr id="notSqlite4" runat="server"/>
<input type="text" id="tbPwd" runat="server"/>
<tr id="notSqlite5" runat="server"/>
<input type="button" id="btnSubmit" runat="server"/>
<tr id="notSqlite6" runat="server"/>
</form>
