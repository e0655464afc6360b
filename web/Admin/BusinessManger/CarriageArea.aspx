<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageArea, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="Form1" runat="server">
<div id="company" runat="server"/>
<asp:RadioButton ID="chinaEverwhere" runat="server"/>
<asp:RadioButton ID="chinaArea" runat="server"/>
<table id="chinaAreaTable" runat="server"/>
<div id="areadiv" runat="server"/>
<div id="foreignArea" runat="server"/>
<div id="otherArea" runat="server"/>
<asp:Button ID="btnSave" runat="server" OnClick="btnSave_Click"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="chinaselect" runat="server"/>
<asp:HiddenField ID="otherselect" runat="server"/>
</form>
