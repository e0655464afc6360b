<%@ Control Language="C#" AutoEventWireup="true" Inherits="MenuNav" %>
<div id="menu" runat="server">
    <asp:HyperLink ID="indexLink" runat="server" />
    <asp:HyperLink ID="contentLink" runat="server" />
    <asp:HyperLink ID="sysMobile" runat="server" />
    <asp:HyperLink ID="sysApp" runat="server" />
    <asp:HyperLink ID="sysWeixin" runat="server" />
    <asp:HyperLink ID="usersLink" runat="server" />
    <asp:HyperLink ID="marketLink" runat="server" />
    <asp:HyperLink ID="dataLink" runat="server" />
    <asp:HyperLink ID="sysLink" runat="server" />
</div>
