<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.Admin_BusinessManger_CarriageCostList, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="Form1" runat="server">
<div id="title" runat="server"/>
<p><asp:RadioButton ID="onePriceRadio" runat="server" GroupName="costType" Text="一口价"/>
<asp:RadioButton ID="areaPriceRadio" runat="server" GroupName="costType" Text="按地区设置运费"/></p>
<p>一口价金额：<asp:TextBox ID="onpricemoney" runat="server"/>元</p>
<div id="delivery" runat="server"/>
<p>货到付款：<asp:RadioButton ID="support" runat="server" GroupName="cash" Text="支持"/>
<asp:RadioButton ID="notsupport" runat="server" GroupName="cash" Text="不支持"/></p>
<div id="onePriceDiv" runat="server"/>
<table id="areaTable" runat="server"/>
<div id="ateaPriceDiv" runat="server"/>
<asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="chinaselect" runat="server"/>
<asp:HiddenField ID="otherselect" runat="server"/>
</form>
