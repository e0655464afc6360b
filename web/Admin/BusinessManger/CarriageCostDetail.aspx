<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageCostDetail, SolteVex.Web" %>
<head id="Head1" runat="server"></head>
<form id="Form1" runat="server">
<div id="title" runat="server"/>
<asp:Label ID="companyName" runat="server"/>
<asp:Label ID="address" runat="server"/>
<asp:Label ID="carriageMen" runat="server"/>
<asp:Label ID="carriageTel" runat="server"/>
<asp:Label ID="foundUrl" runat="server"/>
<table id="carriagearea" runat="server"/>
<div id="areadiv" runat="server"/>
<div id="priceType" runat="server"/>
<div id="deliverytitle" runat="server"/>
<div id="cashOnDelivery" runat="server"/>
<div id="content" runat="server"/>
</form>
