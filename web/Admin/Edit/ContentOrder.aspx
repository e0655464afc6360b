<%@ Page Language="C#" Inherits="ContentOrder, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<asp:PlaceHolder ID="E_PlaceHolder" runat="server"/>
<table id="dataTable" runat="server"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<input type="hidden" id="hfId" runat="server"/>
<asp:HiddenField ID="hfMsg" runat="server"/>
<input type="hidden" id="hfnId" runat="server"/>
<asp:Label ID="tbAddress" runat="server"/>
<asp:Label ID="tbCompany" runat="server"/>
<asp:Label ID="tbCompanyUrl" runat="server"/>
<asp:Label ID="tbDatetime" runat="server"/>
<asp:Label ID="tbDeliverytime" runat="server"/>
<asp:Label ID="tbEmail" runat="server"/>
<asp:Label ID="tbFax" runat="server"/>
<asp:Label ID="tbMSN" runat="server"/>
<asp:Label ID="tbMobile" runat="server"/>
<asp:Label ID="tbName" runat="server"/>
<asp:Label ID="tbOrderNumber" runat="server"/>
<asp:Label ID="tbPostCode" runat="server"/>
<asp:Label ID="tbQQ" runat="server"/>
<asp:Label ID="tbRemark" runat="server"/>
<asp:Label ID="tbTelephone" runat="server"/>
会员：<asp:TextBox ID="tbUserId" runat="server"/>
<div id="vAddress" runat="server"/>
<div id="vCompany" runat="server"/>
<div id="vCompanyUrl" runat="server"/>
<div id="vDatetime" runat="server"/>
<div id="vDeliverytime" runat="server"/>
<div id="vEmail" runat="server"/>
<div id="vFax" runat="server"/>
<div id="vMSN" runat="server"/>
<div id="vMobile" runat="server"/>
<div id="vName" runat="server"/>
<div id="vOrderNumber" runat="server"/>
<div id="vPostCode" runat="server"/>
<div id="vQQ" runat="server"/>
<div id="vRemark" runat="server"/>
<div id="vTelephone" runat="server"/>
<div id="vUserId" runat="server"/>
<asp:Button runat="server" Text="返回" OnClick="btnBack_Click"/>
<asp:Button runat="server" Text="导出" OnClick="Export_Click"/>
</form>
