<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_Type, SolteVex.Web" %>
<div id="typeList" runat="server">
<asp:DropDownList ID="fristType" runat="server"/>
</div>
<div id="typeButton" runat="server"/>
<asp:HiddenField ID="hdTypeValue" runat="server"/>
<asp:HiddenField ID="hdSelectIds" runat="server"/>
<div id="typeDiv" runat="server"/>
