<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_Department, SolteVex.Web" %>
<asp:DropDownList ID="area" runat="server"/>
<div id="areaList" runat="server"/>
<asp:HiddenField ID="hdDepartment" runat="server"/>
