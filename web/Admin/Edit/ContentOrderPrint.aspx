<%@ Page Language="C#" Inherits="ContentOrderPrint, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form id="form1" runat="server">
<div id="vDatetime" runat="server"/>
<asp:Label ID="tbDatetime" runat="server"/>
<div id="vOrderNumber" runat="server"/>
<asp:Label ID="tbOrderNumber" runat="server"/>
<div id="vName" runat="server"/>
<asp:Label ID="tbName" runat="server"/>
<div id="vCompany" runat="server"/>
<asp:Label ID="tbCompany" runat="server"/>
<div id="vCompanyUrl" runat="server"/>
<asp:Label ID="tbCompanyUrl" runat="server"/>
<div id="vAddress" runat="server"/>
<asp:Label ID="tbAddress" runat="server"/>
<div id="vDeliverytime" runat="server"/>
<asp:Label ID="tbDeliverytime" runat="server"/>
<div id="vTelephone" runat="server"/>
<asp:Label ID="tbTelephone" runat="server"/>
<div id="vMobile" runat="server"/>
<asp:Label ID="tbMobile" runat="server"/>
<div id="vFax" runat="server"/>
<asp:Label ID="tbFax" runat="server"/>
<div id="vPostCode" runat="server"/>
<asp:Label ID="tbPostCode" runat="server"/>
<div id="vEmail" runat="server"/>
<asp:Label ID="tbEmail" runat="server"/>
<div id="vQQ" runat="server"/>
<asp:Label ID="tbQQ" runat="server"/>
<div id="vMSN" runat="server"/>
<asp:Label ID="tbMSN" runat="server"/>
<div id="vRemark" runat="server"/>
<asp:Label ID="tbRemark" runat="server"/>
<table id="dataTable" runat="server"/>
<asp:PlaceHolder ID="E_PlaceHolder" runat="server"/>
<asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click"/>
<asp:HiddenField ID="hfMsg" runat="server"/>
<asp:HiddenField ID="hfOrderNumber" runat="server"/>
</form>
