<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_EquelData, SolteVex.Web" %>
<asp:CheckBox ID="equelApp" runat="server"/>
<asp:CheckBox ID="equelMobile" runat="server"/>
<asp:CheckBox ID="equelPc" runat="server"/>
<asp:CheckBox ID="equelWeixin" runat="server"/>
<input type="hidden" id="hdApp" runat="server"/>
<input type="hidden" id="hdDevice" runat="server"/>
<input type="hidden" id="hdMobile" runat="server"/>
<input type="hidden" id="hdPC" runat="server"/>
<input type="hidden" id="hdWeixin" runat="server"/>
<div id="typesAppSpan" runat="server"/>
<div id="typesMobileSpan" runat="server"/>
<div id="typesPCSpan" runat="server"/>
<div id="typesWeixinSpan" runat="server"/>
