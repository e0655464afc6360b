<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_DateTime, SolteVex.Web" %>
<div id="TDateTime" runat="server"/>
<input type="hidden" id="setting" runat="server"/>
