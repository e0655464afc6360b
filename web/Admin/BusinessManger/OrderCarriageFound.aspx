<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.Admin_BusinessManger_OrderCarriageFound, SolteVex.Web" %>
<form id="form1" runat="server">
<div id="title" runat="server"/>
<div id="title2" runat="server"/>
<asp:Label ID="carriageNo" runat="server"/>
<asp:Label ID="carriagecompanyName" runat="server"/>
<asp:Label ID="carriageUrl" runat="server"/>
<asp:Label ID="carriagePerson" runat="server"/>
<asp:Label ID="carriageEmail" runat="server"/>
<asp:Label ID="carriageTelephone" runat="server"/>
<asp:LinkButton ID="carriageFoundUrl" runat="server"/>
</form>
