<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.Admin_DataPwsSet, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<uc:MenuNav ID="menu1" runat="server"/>
<asp:DropDownList ID="checkType" runat="server"/>
<div id="checktip" runat="server"/>
<asp:TextBox ID="reciveCode" runat="server"/>
<asp:TextBox ID="newpws" runat="server"/>
<asp:TextBox ID="renewpws" runat="server"/>
<asp:Button ID="checkBtn" runat="server" OnClick="checkBtn_Click"/>
</form>
