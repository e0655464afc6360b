<%@ Page Language="C#" Inherits="AddBackPowerGroup, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server"/>
<asp:Button ID="btnCancel" runat="server"/>
<div id="companyName" runat="server"/>
<input type="hidden" id="groupName" runat="server"/>
<input type="hidden" id="textMarket" runat="server"/>
<div id="titleOption" runat="server"/>
<asp:Button runat="server" OnClick="btnCommit_Click"/>
</form>
