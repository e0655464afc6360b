<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageArea, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="Form1" runat="server">
<div id="company" runat="server"/>
<p>配送地区：<asp:RadioButton ID="chinaEverwhere" runat="server" GroupName="area" Text="全国"/>
<asp:RadioButton ID="chinaArea" runat="server" GroupName="area" Text="指定省份"/></p>
<table id="chinaAreaTable" runat="server"/>
<div id="areadiv" runat="server"/>
<div id="foreignArea" runat="server"/>
<div id="otherArea" runat="server"/>
<asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="chinaselect" runat="server"/>
<asp:HiddenField ID="otherselect" runat="server"/>
</form>
