<%@ Control Language="C#" Inherits="Controls_EIMS_AttributeEdit, SolteVex.Web" %>
<div id="enterElectricity" runat="server"/>
<input type="hidden" id="hidData" runat="server"/>
<div id="liName" runat="server"/>
<div id="oldElectAttribute_1" runat="server"/>
<div id="oldElectAttribute_2" runat="server"/>
<div id="oldElectricity" runat="server"/>
<div id="spAttribute_1" runat="server"/>
<div id="spAttribute_2" runat="server"/>
