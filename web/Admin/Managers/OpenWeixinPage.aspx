<%@ Page Language="C#" Inherits="OpenWeixinPage, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<iframe id="OpenWeixin" runat="server" width="100%" height="700" frameborder="0"></iframe>
</form>
