<%@ Control Language="C#" AutoEventWireup="true" Inherits="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<div id="menu" runat="server">
    <div id="menu1" runat="server"><asp:HyperLink ID="indexLink" runat="server" /></div>
    <div id="menu6" runat="server"><asp:HyperLink ID="sysMobile" runat="server" /></div>
    <div id="menu2" runat="server"><asp:HyperLink ID="contentLink" runat="server" /></div>
    <div id="menu8" runat="server"><asp:HyperLink ID="sysApp" runat="server" /></div>
    <div id="menu7" runat="server"><asp:HyperLink ID="sysWeixin" runat="server" /></div>
    <div id="menu4" runat="server"><asp:HyperLink ID="usersLink" runat="server" /></div>
    <div id="menu9" runat="server"><asp:HyperLink ID="marketLink" runat="server" /></div>
    <div id="menu3" runat="server"><asp:HyperLink ID="dataLink" runat="server" /></div>
    <div id="menu5" runat="server"><asp:HyperLink ID="sysLink" runat="server" /></div>
</div>
