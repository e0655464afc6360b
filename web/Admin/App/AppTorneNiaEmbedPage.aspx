<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.AppTorneNiaEmbedPage, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="AppEmbedPage" runat="server"/>
</form>
