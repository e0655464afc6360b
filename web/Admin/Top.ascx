<%@ Control Language="C#" AutoEventWireup="true" Inherits="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<div id="menu" runat="server">
    <div id="menu1" runat="server"><asp:HyperLink ID="indexLink" runat="server" Text="首页" /></div>
    <div id="menu6" runat="server"><asp:HyperLink ID="sysMobile" runat="server" Text="手机云网站" /></div>
    <div id="menu2" runat="server"><asp:HyperLink ID="contentLink" runat="server" Text="PC云网站" /></div>
    <div id="menu8" runat="server"><asp:HyperLink ID="sysApp" runat="server" Text="APP云网站" /></div>
    <div id="menu7" runat="server"><asp:HyperLink ID="sysWeixin" runat="server" Text="微信云网站" /></div>
    <div id="menu4" runat="server"><asp:HyperLink ID="usersLink" runat="server" Text="电商运营" /></div>
    <div id="menu9" runat="server"><asp:HyperLink ID="marketLink" runat="server" Text="云营销" /></div>
    <div id="menu3" runat="server"><asp:HyperLink ID="dataLink" runat="server" Text="数据库管理" /></div>
    <div id="menu5" runat="server"><asp:HyperLink ID="sysLink" runat="server" Text="网站设置" /></div>
</div>
