<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.AppStatistics, SolteVex.Web" %>
<form id="form2" runat="server">
</form>
