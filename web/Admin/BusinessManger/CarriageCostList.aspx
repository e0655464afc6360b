<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.Admin_BusinessManger_CarriageCostList, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="Form1" runat="server">
<div id="title" runat="server"/>
<asp:RadioButton ID="onePriceRadio" runat="server"/>
<asp:RadioButton ID="areaPriceRadio" runat="server"/>
<asp:TextBox ID="onpricemoney" runat="server"/>
<div id="delivery" runat="server"/>
<asp:RadioButton ID="support" runat="server"/>
<asp:RadioButton ID="notsupport" runat="server"/>
<div id="onePriceDiv" runat="server"/>
<table id="areaTable" runat="server"/>
<div id="ateaPriceDiv" runat="server"/>
<asp:Button ID="btnSave" runat="server" OnClick="btnSave_Click"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="chinaselect" runat="server"/>
<asp:HiddenField ID="otherselect" runat="server"/>
</form>
