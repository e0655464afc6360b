<%@ Page Language="C#" Inherits="BackGPower, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="top" runat="server"/>
<asp:DropDownList ID="userList" runat="server" OnSelectedIndexChanged="userList_SelectedIndexChanged" AutoPostBack="true"/>
<div id="selectUser" runat="server"/>
<div id="owenerType" runat="server"/>
<div id="userType" runat="server"/>
<div id="selectType" runat="server"/>
<div id="defaultaspx" runat="server"/>
<div id="powerList" runat="server"/>
<div id="shortCut" runat="server"/>
<asp:CheckBox ID="datamanager" runat="server"/>
<div id="nData" runat="server"/>
<div id="titleUser" runat="server"/>
<div id="eBuy" runat="server"/>
<div id="nUser" runat="server"/>
<asp:CheckBox ID="sysmanager" runat="server"/>
<div id="nSet" runat="server"/>
<div id="sysSet" runat="server"/>
<div id="titleMobile" runat="server"/>
<div id="mobile" runat="server"/>
<div id="nMobel" runat="server"/>
<asp:Button ID="confirm" runat="server" Text="保存" OnClick="confirm_Click"/>
<div id="cmdDiv" runat="server"/>
<div id="warning" runat="server"/>
<asp:HiddenField ID="idList" runat="server"/>
<asp:Literal ID="litJs" runat="server"/>
<div id="body_Main" runat="server"/>
</form>
